/*
 * Drives a vertical navigation bar of three Grid buttons named GridWork, GridAddrList and GridIM,
 * each holding a StackPanel with an Image and a Label. When the control loads, each Grid child of
 * SPSwitchBar gets mouse-enter, mouse-leave and left-button-down handlers. Entering a button first
 * calls ReSetUI to restore the unselected buttons to their normal icon and tint, then paints the
 * hovered one with its highlighted icon and a white label; leaving just calls ReSetUI. Clicking a
 * button that is not already selected calls SelectSwitchBarByName, which records the choice in
 * m_Select and repaints all three, then asks the controller to show the matching page. m_Select is
 * the state these methods share: ReSetUI never touches the selected button, so its highlight
 * survives hovering.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using onlineClass.Controller;

namespace onlineClass.MainView
{
    /// <summary>
    /// RSSwitchBar.xaml 的交互逻辑
    /// </summary>
    public partial class RSSwitchBar : UserControl
    {
        /// <summary>
        /// Currently selected button; ReSetUI skips it and the click handler ignores clicks on it.
        /// Until SelectSwitchBarByName runs it holds the enum's default value.
        /// </summary>
        public RSShellData.LeftSwitchBar m_Select;
        /// <summary>
        /// Receives page-switch requests on click; if it stays null, clicks only repaint the bar.
        /// </summary>
        public RSMainViewWindowController m_Controller;
        public RSSwitchBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Takes the controller as a plain object: null leaves the current controller in place, and
        /// an object of any other type makes the cast throw InvalidCastException.
        /// </summary>
        public void SetController(Object ob)
        {
            if (ob != null)
            {
                m_Controller = (RSMainViewWindowController)ob;
            }
        }

        /// <summary>
        /// Handler for the control's Loaded event; it only wires the mouse handlers, so the buttons
        /// react to the mouse from this point on.
        /// </summary>
        private void SPSwitchBar_Loaded(object sender, RoutedEventArgs e)
        {
            InitSwitchBarButton();
        }

        /// <summary>
        /// Shows or collapses buttons by user type. GridWork is visible in every listed case, and
        /// any unlisted value leaves all three visibilities as they were.
        /// </summary>
        public void InitBarItem(int userType)
        {
            switch (userType)
            {
                // 10 and 99 show only the work button.
                case 10:
                case 99:
                    GridWork.Visibility = Visibility.Visible;
                    GridAddrList.Visibility = Visibility.Collapsed;
                    GridIM.Visibility = Visibility.Collapsed;
                    break;
                // 1 and 11 show all three buttons.
                case 1:
                case 11:
                    GridWork.Visibility = Visibility.Visible;
                    GridAddrList.Visibility = Visibility.Visible;
                    GridIM.Visibility = Visibility.Visible;
                    break;
                // Example: userType 2 shows GridWork and GridIM and collapses GridAddrList.
                case 2:
                    GridWork.Visibility = Visibility.Visible;
                    GridAddrList.Visibility = Visibility.Collapsed;
                    GridIM.Visibility = Visibility.Visible;
                    break;

                default:
                    break;
            }
        }
        #region 导航栏操作
        //初始化鼠标事件
        void InitSwitchBarButton()
        {
            // Only Grid children receive handlers, which is what lets the handlers below cast
            // sender to Grid without a check.
            foreach (UIElement element in SPSwitchBar.Children)
            {
                Grid parent = element as Grid;
                if (parent != null)
                {
                    // The handlers named Drag* are attached to MouseEnter and MouseLeave, not to
                    // drag events.
                    parent.MouseEnter += new MouseEventHandler(GridButton_DragEnter);
                    parent.MouseLeave += new MouseEventHandler(GridButton_DragLeave);
                    // Selection happens on left-button press, not on release.
                    parent.MouseLeftButtonDown += new MouseButtonEventHandler(GridButton_MouseLeftButtonDown);
                }
            }
        }

        /// <summary>
        /// Entering a button resets the unselected ones first, so a button hovered earlier loses
        /// its highlight and only the hovered and the selected button appear lit.
        /// </summary>
        private void GridButton_DragEnter(object sender, MouseEventArgs e)
        {
            ReSetUI();
            // The loops over SPSwitchBar's children and the three passes do not choose which
            // element changes; every pass restyles only the sender, so the result matches a single
            // pass.
            foreach (object item in SPSwitchBar.Children)
            {
                UIElement element = item as UIElement;
                if (element != null)
                {
                    Grid parent = element as Grid;
                    if (parent != null)
                    {
                        for (int i = 0; i < 3; i++)
                        {

                            // Matching is by the Grid's Name; a Grid with any other name is left
                            // in the state ReSetUI gave it.
                            if (((Grid)sender).Name == "GridWork")
                            {

                                // Only StackPanel children are searched, and inside them only
                                // Image and Label elements are restyled; any other element is left
                                // alone.
                                foreach (UIElement uie in ((Grid)sender).Children)
                                {
                                    if (uie is StackPanel)
                                    {

                                        foreach (UIElement uis in ((StackPanel)uie).Children)
                                        {
                                            // Hovered look: the icon without the _N suffix and an
                                            // opaque white label, the same look
                                            // SelectSwitchBarByName gives the selected button.
                                            if (uis is Image)
                                            {
                                                ((Image)uis).Source = new BitmapImage(new Uri("pack://application:,,,/Image/MainView/LeftBar/ImgBarWork.png"));
                                            }
                                            else if (uis is Label)
                                            {

                                                ((Label)uis).Foreground = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0xff, 0xff));
                                            }
                                        }
                                    }
                                }
                            }
                            else if (((Grid)sender).Name == "GridAddrList")
                            {
                                // Same restyle for the address-list button, with its own icon.
                                foreach (UIElement uie in ((Grid)sender).Children)
                                {
                                    if (uie is StackPanel)
                                    {
                                        foreach (UIElement uis in ((StackPanel)uie).Children)
                                        {
                                            if (uis is Image)
                                            {
                                                ((Image)uis).Source = new BitmapImage(new Uri("pack://application:,,,/Image/MainView/LeftBar/ImgBarAddrbook.png"));
                                            }
                                            else if (uis is Label)
                                            {

                                                ((Label)uis).Foreground = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0xff, 0xff));
                                            }
                                        }
                                    }
                                }
                            }
                            else if (((Grid)sender).Name == "GridIM")
                            {
                                // Same restyle for the IM button, with its own icon.
                                foreach (UIElement uie in ((Grid)sender).Children)
                                {
                                    if (uie is StackPanel)
                                    {
                                        foreach (UIElement uis in ((StackPanel)uie).Children)
                                        {
                                            if (uis is Image)
                                            {
                                                ((Image)uis).Source = new BitmapImage(new Uri("pack://application:,,,/Image/MainView/LeftBar/ImgBarIM.png"));
                                            }
                                            else if (uis is Label)
                                            {

                                                ((Label)uis).Foreground = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0xff, 0xff));
                                            }
                                        }
                                    }
                                }

                            }

                        }
                    }
                }


            }
        }
        /// <summary>
        /// Leaving restores every unselected button; the selected one keeps its highlight because
        /// ReSetUI skips it.
        /// </summary>
        private void GridButton_DragLeave(object sender, MouseEventArgs e)
        {
            ReSetUI();
        }

        /// <summary>
        /// A click on the button that is already selected does nothing, so MainViewSwitchPage is
        /// not called again for the current page.
        /// </summary>
        private void GridButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (((Grid)sender).Name == "GridWork" && m_Select != RSShellData.LeftSwitchBar.SwitchBarWork)
            {
                // The bar is repainted before the page switch, and the repaint happens even when
                // no controller is set.
                SelectSwitchBarByName(RSShellData.LeftSwitchBar.SwitchBarWork);
                if (m_Controller != null)
                {
                    // Work maps to PageWorkDesktop; the branches below map the address list to
                    // PageAddressList and IM to PageIM.
                    m_Controller.MainViewSwitchPage(RSShellData.NavigationPage.PageWorkDesktop);
                }
            }
            else if (((Grid)sender).Name == "GridAddrList" && m_Select != RSShellData.LeftSwitchBar.SwitchBarAddrList)
            {
                SelectSwitchBarByName(RSShellData.LeftSwitchBar.SwitchBarAddrList);
                if (m_Controller != null)
                {
                    m_Controller.MainViewSwitchPage(RSShellData.NavigationPage.PageAddressList);
                }
            }
           
            else if (((Grid)sender).Name == "GridIM" && m_Select != RSShellData.LeftSwitchBar.SwitchBarIM)
            {
                SelectSwitchBarByName(RSShellData.LeftSwitchBar.SwitchBarIM);
                if (m_Controller != null)
                {
                    m_Controller.MainViewSwitchPage(RSShellData.NavigationPage.PageIM);
                }
            }

        }
           
        // 重置
        public void ReSetUI()
        {
            // Puts every unselected button back to its normal look: the icon with the _N suffix
            // and a label coloured ARGB ff a6 f2 f3. The selected button is skipped, which is why
            // hover and leave never clear the selection highlight.
            foreach (UIElement item in SPSwitchBar.Children)
            {
                Grid grid = item as Grid;
                if (grid != null)
                {
                    // Both name and selection must match; the selected Work grid also fails the
                    // later branches, which test other names, so nothing is done to it.
                    if (grid.Name == "GridWork" && m_Select != RSShellData.LeftSwitchBar.SwitchBarWork)
                    {
                        foreach (UIElement uie in grid.Children)
                        {
                            if (uie is StackPanel)
                            {
                                foreach (UIElement uis in ((StackPanel)uie).Children)
                                {
                                    // Every restyle creates a new BitmapImage from a pack URI into
                                    // the application's resources, plus a new brush for the label.
                                    if (uis is Image)
                                    {
                                        ((Image)uis).Source = new BitmapImage(new Uri("pack://application:,,,/Image/MainView/LeftBar/ImgBarWork_N.png"));
                                        
                                    }
                                    else if (uis is Label)
                                    {
                                       
                                        ((Label)uis).Foreground = new SolidColorBrush(Color.FromArgb(0xff, 0xa6, 0xf2, 0xf3));
                                    }
                                }
                            }
                        }
                    }
                    else if (grid.Name == "GridAddrList" && m_Select != RSShellData.LeftSwitchBar.SwitchBarAddrList)
                    {
                        // Address-list button, reset only when it is not the selection.
                        foreach (UIElement uie in grid.Children)
                        {
                            if (uie is StackPanel)
                            {
                                foreach (UIElement uis in ((StackPanel)uie).Children)
                                {
                                    if (uis is Image)
                                    {
                                        ((Image)uis).Source = new BitmapImage(new Uri("pack://application:,,,/Image/MainView/LeftBar/ImgBarAddrbook_N.png"));                          
                                    }
                                    else if (uis is Label)
                                    {
                                      
                                        ((Label)uis).Foreground = new SolidColorBrush(Color.FromArgb(0xff, 0xa6, 0xf2, 0xf3));
                                    }
                                }
                            }
                        }
                    }
                    else if (grid.Name == "GridIM" && m_Select != RSShellData.LeftSwitchBar.SwitchBarIM)
                    {
                        // IM button, reset only when it is not the selection.
                        foreach (UIElement uie in grid.Children)
                        {
                            if (uie is StackPanel)
                            {
                                foreach (UIElement uis in ((StackPanel)uie).Children)
                                {
                                    if (uis is Image)
                                    {
                                        ((Image)uis).Source = new BitmapImage(new Uri("pack://application:,,,/Image/MainView/LeftBar/ImgBarIM_N.png"));                          
                                    }
                                    else if (uis is Label)
                                    {                    
                                        ((Label)uis).Foreground = new SolidColorBrush(Color.FromArgb(0xff, 0xa6, 0xf2, 0xf3));
                                    }
                                }
                            }
                        }
                    }
                }
            }

        }
     
        // 选择对应的Bar
        public void SelectSwitchBarByName(RSShellData.LeftSwitchBar sbar)
        {
            // Store the selection before repainting; ReSetUI and the click handler read it on
            // later mouse events.
            m_Select = sbar; 
           

            // Unlike ReSetUI, this repaints all three buttons: the chosen one gets the highlighted
            // icon and white label, the others the _N icon and normal tint. Example: passing
            // SwitchBarIM lights GridIM and resets GridWork and GridAddrList, even one that is
            // currently hovered.
            foreach (UIElement item in SPSwitchBar.Children)
            {
                Grid grid = item as Grid;
                if (grid != null)
                {       
                    //选择工作台
                   
                    if (grid.Name == "GridWork")
                    {
                        foreach (UIElement uie in grid.Children)
                        {
                            if (uie is StackPanel)
                            {
                                foreach (UIElement uis in ((StackPanel)uie).Children)
                                {
                                    // The choice is tested for each child element, so the Image
                                    // and the Label of one button always take the same branch.
                                    if (sbar == RSShellData.LeftSwitchBar.SwitchBarWork)
                                    {
                                        if (uis is Image)
                                        {
                                            ((Image)uis).Source = new BitmapImage(new Uri("pack://application:,,,/Image/MainView/LeftBar/ImgBarWork.png")); 
                                        }
                                        else if (uis is Label)
                                        {
                                            
                                            ((Label)uis).Foreground = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0xff, 0xff));
                                        }
                                    }                                   
                                    else
                                    {
                                        // Any other selection, SwitchBarAddrList or SwitchBarIM,
                                        // gives the Work button its normal look.
                                        if (uis is Image)
                                        {
                                            ((Image)uis).Source = new BitmapImage(new Uri("pack://application:,,,/Image/MainView/LeftBar/ImgBarWork_N.png"));                                    
                                        }
                                        else if (uis is Label)
                                        {
                                           
                                            ((Label)uis).Foreground = new SolidColorBrush(Color.FromArgb(0xff, 0xa6, 0xf2, 0xf3));
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // 选择通讯录
                    else if (grid.Name == "GridAddrList")
                    {
                        // Address-list button: highlighted only when sbar is SwitchBarAddrList.
                        foreach (UIElement uie in grid.Children)
                        {
                            if (uie is StackPanel)
                            {
                                foreach (UIElement uis in ((StackPanel)uie).Children)
                                {
                                    if (sbar == RSShellData.LeftSwitchBar.SwitchBarAddrList)
                                    {
                                        if (uis is Image)
                                        {
                                            ((Image)uis).Source = new BitmapImage(new Uri("pack://application:,,,/Image/MainView/LeftBar/ImgBarAddrbook.png")); 
                                        }
                                        else if (uis is Label)
                                        {
                                           
                                            ((Label)uis).Foreground = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0xff, 0xff));
                                        }
                                    }                                   
                                    else
                                    {
                                        if (uis is Image)
                                        {
                                            ((Image)uis).Source = new BitmapImage(new Uri("pack://application:,,,/Image/MainView/LeftBar/ImgBarAddrbook_N.png"));                                    
                                        }
                                        else if (uis is Label)
                                        {
                                           
                                            ((Label)uis).Foreground = new SolidColorBrush(Color.FromArgb(0xff, 0xa6, 0xf2, 0xf3));
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (grid.Name == "GridIM")
                    {
                        // IM button: highlighted only when sbar is SwitchBarIM.
                        foreach (UIElement uie in grid.Children)
                        {
                            if (uie is StackPanel)
                            {
                                foreach (UIElement uis in ((StackPanel)uie).Children)
                                {
                                    if (sbar == RSShellData.LeftSwitchBar.SwitchBarIM)
                                    {
                                        if (uis is Image)
                                        {
                                            ((Image)uis).Source = new BitmapImage(new Uri("pack://application:,,,/Image/MainView/LeftBar/ImgBarIM.png")); 
                                        }
                                        else if (uis is Label)
                                        {                              
                                            ((Label)uis).Foreground = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0xff, 0xff));
                                        }
                                    }
                                   
                                    else
                                    {
                                        // Normal look for the IM button whenever another button is
                                        // chosen.
                                        if (uis is Image)
                                        {
                                            ((Image)uis).Source = new BitmapImage(new Uri("pack://application:,,,/Image/MainView/LeftBar/ImgBarIM_N.png"));                                    
                                        }
                                        else if (uis is Label)
                                        {
                                           
                                            ((Label)uis).Foreground = new SolidColorBrush(Color.FromArgb(0xff, 0xa6, 0xf2, 0xf3));
                                        }
                                    }
                                }
                            }
                        }

                    }

                }
            }

        }
        #endregion
    }
}
