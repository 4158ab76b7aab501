using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using onlineClass.Controller;

namespace onlineClass.MainView
{
    /// <summary>
    /// 3.0教室的左侧切换栏 (课程, 云教室, 消息, 我的, 展示)
    /// </summary>
    public partial class RS3ClassesSwitchBar : UserControl
    {
        public RSShellData.LeftSwitchBar m_Select;
        Dictionary<RSShellData.LeftSwitchBar, Border> m_DicBtn = new Dictionary<RSShellData.LeftSwitchBar, Border>();
        public RSMainViewWindowController m_Controller;

        public RS3ClassesSwitchBar()
        {
            InitializeComponent();
            m_DicBtn.Add(RSShellData.LeftSwitchBar.SwitchBarCourse, BtnCourse);
            m_DicBtn.Add(RSShellData.LeftSwitchBar.SwitchBarClass, BtnClass);
            m_DicBtn.Add(RSShellData.LeftSwitchBar.SwitchBarIM, BtnMessage);
            m_DicBtn.Add(RSShellData.LeftSwitchBar.SwitchBarMy, BtnMy);
        }

        public void SetController(object ob)
        {
            if (ob != null)
            {
                m_Controller = (RSMainViewWindowController)ob;
            }
        }

        public void InitBarItem(int userType)
        {
            BtnExhibition.Visibility = RSShellData.g_PermissionExhibition ? Visibility.Visible : Visibility.Collapsed;
        }

        public void SelectSwitchBarByName(RSShellData.LeftSwitchBar sbar)
        {
            m_Select = sbar;
            foreach (KeyValuePair<RSShellData.LeftSwitchBar, Border> item in m_DicBtn)
            {
                item.Value.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(m_Select == item.Key ? "#FFDCDEE2" : "#01DCDEE2"));
            }
        }

        private void Button_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (m_Controller == null)
                return;
            string strName = (sender as Border).Name;
            if (strName == "BtnCourse")
            {
                SelectSwitchBarByName(RSShellData.LeftSwitchBar.SwitchBarCourse);
                m_Controller.MainViewSwitchPage(RSShellData.NavigationPage.PageCourse);
            }
            else if (strName == "BtnClass")
            {
                SelectSwitchBarByName(RSShellData.LeftSwitchBar.SwitchBarClass);
                m_Controller.MainViewSwitchPage(RSShellData.NavigationPage.PageClass);
            }
            else if (strName == "BtnMessage")
            {
                SelectSwitchBarByName(RSShellData.LeftSwitchBar.SwitchBarIM);
                m_Controller.MainViewSwitchPage(RSShellData.NavigationPage.PageMessage);
            }
            else if (strName == "BtnMy")
            {
                SelectSwitchBarByName(RSShellData.LeftSwitchBar.SwitchBarMy);
                m_Controller.MainViewSwitchPage(RSShellData.NavigationPage.PageMy);
            }
            else if (strName == "BtnExhibition")
            {
                m_Controller.MainViewSwitchPage(RSShellData.NavigationPage.PageExhibition);
            }
        }
    }
}
