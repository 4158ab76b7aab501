using onlineClass.Cefsharp;

namespace onlineClass.MainView
{
    // 一个网页的显示信息: 标签页中的控件或弹出窗口, 及其浏览器
    public class RSCefsharpShowWindowInfo
    {
        public RSCefsharpShowControl m_Page;
        public RSCefsharpShowWindow m_Win;
        public RSCefsharpBase m_RSCef;
        public string strObjName;
        public string strCloudDesktopTitleName;
        public bool bUse = true;
        public int TabControlSelectedIndex;
        public double Width;
        public double Height;
        public double Left;
        public double Top;
    }
}
