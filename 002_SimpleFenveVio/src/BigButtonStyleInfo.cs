/*
 * Image data of one image button: the normal and the over image, and CurNormaImg, the one the
 * button's Image binds to. Callers refresh the binding by setting the DataContext to null and back.
 */
using System.Windows.Media;

namespace SimpleFenveVio
{
    public class BigButtonStyleInfo
    {
        public ImageSource NormalImg { get; set; }
        public ImageSource OverImg { get; set; }
        public ImageSource CurNormaImg { get; set; }
    }
}
