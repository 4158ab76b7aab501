// Stands in for the ImageViewer library's RSImageViewer (outside library, not served): one window that
// shows the image named by the DataContext's StrIMContent (a path or URL).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ImageViewer
{
    public class RSImageViewer : Window
    {
        static RSImageViewer staticInstance;

        public static RSImageViewer GetInstance()
        {
            if (staticInstance == null)
            {
                staticInstance = new RSImageViewer();
            }
            return staticInstance;
        }

        public RSImageViewer()
        {
            Width = 800;
            Height = 600;
            var image = new Image();
            image.SetBinding(Image.SourceProperty, new Binding("StrIMContent"));
            Content = image;
            Closed += (s, e) => staticInstance = null;
        }
    }
}
