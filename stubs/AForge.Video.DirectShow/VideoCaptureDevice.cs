/*
 * Stands in for the AForge.Video.DirectShow assembly (not served by the package registry). A plain
 * camera stand-in: the device list it enumerates is empty, so the live window finds no camera and
 * shows no frames; a device opened by moniker offers no capabilities and never raises NewFrame.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using AForge.Video;

namespace AForge.Video.DirectShow
{
    public static class FilterCategory
    {
        public static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11D0-BD3B-00A0C911CE86");
    }

    public class FilterInfo
    {
        public string MonikerString { get; }
    }

    public class FilterInfoCollection
    {
        private readonly List<FilterInfo> m_list = new List<FilterInfo>();

        public FilterInfoCollection(Guid category)
        {
        }

        public int Count => m_list.Count;

        public FilterInfo this[int index] => m_list[index];
    }

    public class VideoCapabilities
    {
        public Size FrameSize { get; set; }
    }

    public class VideoCaptureDevice
    {
        public VideoCaptureDevice(string deviceMoniker)
        {
        }

        public event NewFrameEventHandler NewFrame;

        public VideoCapabilities[] VideoCapabilities { get; } = new VideoCapabilities[0];

        public VideoCapabilities VideoResolution { get; set; }

        public bool IsRunning { get; private set; }

        public void Start()
        {
            IsRunning = true;
        }

        public void SignalToStop()
        {
            IsRunning = false;
        }
    }
}
