/*
 * Drives a schedule detail drawer whose DataContext is an RSScheduleDrawerPageViewModel. The
 * accept, tentative and refuse buttons, and a status combo item, each send a response code for
 * vm.ScheduleID through the RSScheduleModel singleton. The page then builds a new view model from
 * the server and assigns it as DataContext. That assignment fires Page_DataContextChanged, which
 * hooks each status item's selection event to _cbBtn_SelectionChanged. Other handlers hide the
 * drawer, start attachment downloads, and create a group after a confirmation box, reporting the
 * outcome in a message window.
 */
using MivaTro;
using onlineClass.MainView.IMModel;
using onlineClass.MainView.SchedulePage.Model;
using onlineClass.MainView.SchedulePage.ViewModel;
using static onlineClass.RSShellData;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace onlineClass.MainView.SchedulePage.DrawerPage
{
    /// <summary>
    /// RSScheduleDrawerPage.xaml 的交互逻辑
    /// </summary>
    public partial class RSScheduleDrawerPage : Page
    {
        public RSScheduleDrawerPage()
        {
            InitializeComponent();
        }
        private void ImgClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only collapses the drawer; the page and its DataContext stay in place.
            Visibility = Visibility.Collapsed;
        }
        private async void BtnAccept_Click(object sender, RoutedEventArgs e)
        {
            RSScheduleDrawerPageViewModel vm = DataContext as RSScheduleDrawerPageViewModel;
            // Awaited so the response is sent before RefreshPage fetches the updated content.
            await RSScheduleModel.GetInstance().HttpDealWithSchedule(vm.ScheduleID, (int)BtnrResType.Accept);
            RefreshPage(vm);
        }
        private async void BtnTentative_Click(object sender, RoutedEventArgs e)
        {
            RSScheduleDrawerPageViewModel vm = DataContext as RSScheduleDrawerPageViewModel;
            await RSScheduleModel.GetInstance().HttpDealWithSchedule(vm.ScheduleID, (int)BtnrResType.Tentative);
            RefreshPage(vm);
        }
        private async void BtnRefuse_Click(object sender, RoutedEventArgs e)
        {
            RSScheduleDrawerPageViewModel vm = DataContext as RSScheduleDrawerPageViewModel;
            await RSScheduleModel.GetInstance().HttpDealWithSchedule(vm.ScheduleID, (int)BtnrResType.Refuse);
            RefreshPage(vm);
        }
        /// <summary>
        /// Fills a fresh view model using the old ScheduleID and assigns it only after loading.
        /// Bindings and DataContextChanged therefore see a new object, not a half-updated one.
        /// </summary>
        private async void RefreshPage(RSScheduleDrawerPageViewModel vm)
        {
            RSScheduleDrawerPageViewModel nvm = new RSScheduleDrawerPageViewModel();
            await RSScheduleModel.GetInstance().HttpGetEditScheduleContent(nvm, vm.ScheduleID);
            DataContext = nvm;
        }
        private void borFile_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            IMResDbDownLoadInfo info = (sender as Border).DataContext as IMResDbDownLoadInfo;
            RSDownloadModel.GetInstance().ScheduleResDownloadBtnClicked(info);
            // Marks the click handled so it does not bubble to parent elements.
            e.Handled = true;
        }
        private async void BtnCreateGroup_Click(object sender, RoutedEventArgs e)
        {
            // Group creation proceeds only when the confirmation box returns true.
            bool ret = CallMessageBox((string)Application.Current.FindResource("CallMessageBoxTitle"), (string)Application.Current.FindResource("CallMessageBoxOk"), (string)Application.Current.FindResource("CallMessageBoxCannel"), (string)Application.Current.FindResource("ScheduleCreateGroupTip"), "../Image/Res/ImgWarningYellow.png");
            if (ret)
            {
                RSScheduleDrawerPageViewModel vm = DataContext as RSScheduleDrawerPageViewModel;
                var result = await RSScheduleModel.GetInstance().HttpScheduleCreateGroup(vm.ScheduleID);
                // Item1 is the success flag; on failure Item2 holds the message shown to the user.
                if (result.Item1)
                {
                    CallMessageWin((string)Application.Current.FindResource("IMCreateGroupSuccTip"), true);
                }
                else
                {
                    CallMessageWin(result.Item2, false);
                }
            }
        }
        /// <summary>
        /// Called through each status item's ComboxBtnScheduleSelectionChanged event; the
        /// Datedict's ID is sent directly as the response code.
        /// </summary>
        public async void _cbBtn_SelectionChanged(object obj)
        {
            Datedict dateDict = obj as Datedict;
            if (dateDict == null)
            {
                return;
            }
            RSScheduleDrawerPageViewModel vm = DataContext as RSScheduleDrawerPageViewModel;
            await RSScheduleModel.GetInstance().HttpDealWithSchedule(vm.ScheduleID, dateDict.ID);
            RefreshPage(vm);
        }
        private void Page_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            RSScheduleDrawerPageViewModel vm = DataContext as RSScheduleDrawerPageViewModel;
            // Unsubscribing before subscribing keeps a handler from being attached twice when the
            // same Datedict appears again.
            foreach (Datedict item in vm.ObsScheduleStatus)
            {
                item.ComboxBtnScheduleSelectionChanged -= _cbBtn_SelectionChanged;
                item.ComboxBtnScheduleSelectionChanged += _cbBtn_SelectionChanged;
            }
        }
        public void CallMessageWin(string content, bool ret)
        {
            RSMessageWindow win = new RSMessageWindow();
            string contentTemp = content;
            win.Init(contentTemp, ret, true, 1);
            Window wp = RSShellFun.GetAncestor<Window>(this);
            // Centres the message horizontally over the owner window, 20 pixels below its top.
            // Example: owner Left 100 and Width 800 with message Width 300 give Left 100 + (800 −
            // 300) / 2 = 350.
            win.Left = wp.Left + ((wp.Width - win.Width) / 2);
            win.Top = wp.Top + 20;
            win.Topmost = true;
            win.ShowDialog();
        }
        /// <summary>
        /// Fills the dialog's view model with the given texts and icon path, shows it modally on
        /// top, and returns its result cast from bool? to bool.
        /// </summary>
        public bool CallMessageBox(string title, string ok, string cannel, string content, string img = "../Image/Res/Imglogo.png")
        {
            RSMessageBoxNormalChanelOk win = new RSMessageBoxNormalChanelOk();
            win.getViewModel().strTitle = title;
            win.getViewModel().strBtnOk = ok;
            win.getViewModel().strBtnCencel = cannel;
            win.getViewModel().strContent = content;
            win.getViewModel().ImgLogoVisibility = Visibility.Visible;
            win.getViewModel().strImgLogoPath = img;
            win.ImgLogo.Stretch = Stretch.None;
            win.Topmost = true;
            return ((bool)win.ShowDialog());
        }
    }
}
