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

        //  Alt+F4 关闭后忘掉该窗口, 下次点击“更多”时新建
        private void Window_Closed(object sender, EventArgs e)
        {
            m_Instance = null;
        }
    }
}
