using System.Windows;

namespace onlineClass.VLCView
{
    //视频窗口的播放区: 由播放窗口创建并驱动(直播 SDK / Zego / VLC)
    public interface IPlayAreaControllerInterface
    {
        VideoPlayViewModel m_vm { get; }
        UIElement PlayAreaUIControl { get; }
        Window m_PreView { get; }
        void InitControl(VideoPlayWindow win);
        void Run(object obj);
        void UnInit();
        void SizeChanged(double w, double h);
        void LocationChanged(double x, double y);
    }
}
