// Stands in for XamlAnimatedGif's AnimationBehavior (outside library, not served): SetSourceUri shows
// the image's first frame instead of animating it.
using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace XamlAnimatedGif
{
    public static class AnimationBehavior
    {
        public static void SetSourceUri(Image image, Uri uri)
        {
            image.Source = uri == null ? null : new BitmapImage(uri);
        }
    }
}
