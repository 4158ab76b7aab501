using System;
using System.Windows;

namespace onlineClass.MainView
{
    /// <summary>
    /// 左侧栏“更多”弹出窗口, 失去焦点时隐藏
    /// </summary>
    public partial class RSPopupMoreView : Window
    {
        private static RSPopupMoreView m_Instance;

        public static RSPopupMoreView GetInstance()
        {
            if (m_Instance == null)
            {
                m_Instance = new RSPopupMoreView();
            }
            return m_Instance;
        }

        public RSPopupMoreView()
        {
            InitializeComponent();
        }

        private void Window_Deactivated(object sender, EventArgs e)
        {
            Hide();
        }
    }
}
