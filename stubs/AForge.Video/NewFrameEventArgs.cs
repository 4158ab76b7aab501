/*
 * Stands in for the AForge.Video assembly (not served by the package registry): the frame event
 * arguments and handler that AForge.Video.DirectShow's capture device raises.
 */
using System;
using System.Drawing;

namespace AForge.Video
{
    public delegate void NewFrameEventHandler(object sender, NewFrameEventArgs eventArgs);

    public class NewFrameEventArgs : EventArgs
    {
        public Bitmap Frame { get; }
    }
}
