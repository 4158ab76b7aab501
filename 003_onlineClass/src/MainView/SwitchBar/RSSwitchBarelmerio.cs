/*
 * Drives the left navigation bar. Two panels of Border buttons get hover and click handlers. A
 * click is mapped by the Border's Name to a selection value and a page, and
 * RSMainViewWindowController is asked to show that page. m_Select holds the highlighted entry, and
 * the hover handlers read it so they never recolour the selected button. SetController must be
 * called before clicks can switch pages; until then, clicks only change the highlight.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using onlineClass.Controller;

namespace onlineClass.MainView.SwitchBar
{
    /// <summary>
    /// RSSwitchBarelmerio.xaml 的交互逻辑
    /// </summary>
    public partial class RSSwitchBarelmerio : UserControl
    {
        public RSShellData.LeftSwitchBar m_Select;
        /// <summary>
        /// Maps only the five selectable entries to their Borders. BtnMore and BtnMail are not in
        /// it, so they are never highlighted and always take the hover colour.
        /// </summary>
        Dictionary<RSShellData.LeftSwitchBar, object> m_DicBtn = new Dictionary<RSShellData.LeftSwitchBar, object>();
        public RSMainViewWindowController m_Controller;

        public RSSwitchBarelmerio()
        {
            InitializeComponent();
            m_DicBtn.Clear();
            m_DicBtn.Add(RSShellData.LeftSwitchBar.SwitchBarWork, BtnWork);
            m_DicBtn.Add(RSShellData.LeftSwitchBar.SwitchBarAddrList, BtnAddrList);
            m_DicBtn.Add(RSShellData.LeftSwitchBar.SwitchBarIM, BtnIM);
            m_DicBtn.Add(RSShellData.LeftSwitchBar.SwitchBarTodo, BtnAgency);
            m_DicBtn.Add(RSShellData.LeftSwitchBar.SwitchBarSchedule, BtnSchedule);
        }

        /// <summary>
        /// A null argument keeps the current controller. Any object that is not an
        /// RSMainViewWindowController throws InvalidCastException.
        /// </summary>
        public void SetController(object ob)
        {
            if(ob != null)
            {
                m_Controller= (RSMainViewWindowController)ob;
            }
        }

        /// <summary>
        /// Hooks every Border child of both panels. The small panel removes the click handler
        /// before adding it, so it stays attached once even though SPSwitchSmallBar_Loaded attaches
        /// it too.
        /// </summary>
        private void SPSwitchBar_Loaded(object sender, RoutedEventArgs e)
        {
            foreach (UIElement ele in SPSwitchBar.Children)
            {
                if (ele is Border)
                {
                    (ele as Border).MouseEnter += Button_DragEnter;
                    (ele as Border).MouseLeave += Button_DragLeave;
                    (ele as Border).MouseLeftButtonDown += Button_MouseLeftButtonDown;
                }
            }
            foreach (UIElement ele in SPSwitchSmallBar.Children)
            {
                if (ele is Border)
                {
                    (ele as Border).MouseEnter += Button_DragEnter;
                    (ele as Border).MouseLeave += Button_DragLeave;
                    (ele as Border).MouseLeftButtonDown -= Button_MouseLeftButtonDown;
                    (ele as Border).MouseLeftButtonDown += Button_MouseLeftButtonDown;
                }
            }
        }

        /// <summary>
        /// Makes the work, address list and IM buttons visible whatever userType is passed.
        /// </summary>
        public void InitBarItem(int userType)
        {
            BtnWork.Visibility = Visibility.Visible;
            BtnAddrList.Visibility = Visibility.Visible;
            BtnIM.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Repaints all five mapped Borders. The selected one gets opaque #FFDCDEE2. The others get
        /// the same RGB at alpha 01, which is almost invisible and also matches the colour used on
        /// mouse leave.
        /// </summary>
        public void SelectSwitchBarByName(RSShellData.LeftSwitchBar sbar)
        {
            m_Select = sbar;
            foreach (KeyValuePair<RSShellData.LeftSwitchBar, object> item in m_DicBtn)
            {
                if (m_Select == item.Key)
                {
                    (item.Value as Border).Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFDCDEE2"));
                }
                else
                {
                    (item.Value as Border).Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#01DCDEE2"));
                }
            }
        }

        /// <summary>
        /// Dispatches on the sender's Name. Work, address list and IM do nothing when already
        /// selected. For example, with m_Select at SwitchBarIM, a click on BtnIM fails its
        /// condition, and no later branch matches that name. Agency and Schedule re-select and
        /// switch on every click. More and Mail switch pages but leave the highlight on the
        /// previous entry.
        /// </summary>
        private void Button_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender as Border).Name == "BtnWork" && m_Select != RSShellData.LeftSwitchBar.SwitchBarWork)
            {
                SelectSwitchBarByName(RSShellData.LeftSwitchBar.SwitchBarWork);

                if (m_Controller != null)
                {
                    m_Controller.MainViewSwitchPage(RSShellData.NavigationPage.PageWorkDesktop);
                }
            }
            else if ((sender as Border).Name == "BtnAddrList" && m_Select != RSShellData.LeftSwitchBar.SwitchBarAddrList)
            {
                SelectSwitchBarByName(RSShellData.LeftSwitchBar.SwitchBarAddrList);

                if (m_Controller != null)
                {
                    m_Controller.MainViewSwitchPage(RSShellData.NavigationPage.PageAddressList);
                }
            }
            else if ((sender as Border).Name == "BtnIM" && m_Select != RSShellData.LeftSwitchBar.SwitchBarIM)
            {
                SelectSwitchBarByName(RSShellData.LeftSwitchBar.SwitchBarIM);

                if (m_Controller != null)
                {
                    m_Controller.MainViewSwitchPage(RSShellData.NavigationPage.PageIM);
                }
            }
            else if ((sender as Border).Name == "BtnMore")
            {
                if (m_Controller != null)
                {
                    m_Controller.MainViewSwitchPage(RSShellData.NavigationPage.PageMore);
                }
            }
            else if ((sender as Border).Name == "BtnAgency")
            {
                SelectSwitchBarByName(RSShellData.LeftSwitchBar.SwitchBarTodo);
                if (m_Controller != null)
                {
                    m_Controller.MainViewSwitchPage(RSShellData.NavigationPage.PageTodoTask);
                }
            }
            else if ((sender as Border).Name == "BtnSchedule")
            {
                SelectSwitchBarByName(RSShellData.LeftSwitchBar.SwitchBarSchedule);
                if (m_Controller != null)
                {
                    m_Controller.MainViewSwitchPage(RSShellData.NavigationPage.PageSchedule);
                }
            }
            else if ((sender as Border).Name == "BtnMail")
            {
                if (m_Controller != null)
                {
                    m_Controller.MainViewSwitchPage(RSShellData.NavigationPage.PageMail);
                }
            }
        }

        /// <summary>
        /// Uses the m_DicBtn indexer, which throws KeyNotFoundException if m_Select is not one of
        /// the five mapped keys. A hovered button other than the selected one turns #FFE1E2E6.
        /// </summary>
        private void Button_DragEnter(object sender, MouseEventArgs e)
        {
            if (m_DicBtn[m_Select] != sender)
            {
                (sender as Border).Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFE1E2E6"));
            }
        }

        /// <summary>
        /// Returns a non-selected button to the same nearly transparent colour that
        /// SelectSwitchBarByName gives unselected entries.
        /// </summary>
        private void Button_DragLeave(object sender, MouseEventArgs e)
        {
            if (m_DicBtn[m_Select] != sender)
            {
                (sender as Border).Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#01DCDEE2"));
            }
        }

        /// <summary>
        /// Attaches only click handling, removing the handler first so the subscription count stays
        /// at one.
        /// </summary>
        private void SPSwitchSmallBar_Loaded(object sender, RoutedEventArgs e)
        {
            foreach (UIElement ele in SPSwitchSmallBar.Children)
            {
                if (ele is Border)
                {
                    (ele as Border).MouseLeftButtonDown -= Button_MouseLeftButtonDown;
                    (ele as Border).MouseLeftButtonDown += Button_MouseLeftButtonDown;
                }
            }
        }
    }
}
