using onlineClass.MainView.Model;
using onlineClass.MainView.TodoPage;
using onlineClass.MainView.TodoPage.Model;
using onlineClass.MainView.TodoPage.ViewModel;
using onlineClass.MainView.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace onlineClass.MainView.ModularPage
{
    /// <summary>
    /// RSWorkBenchPage_Ver010304.xaml 的交互逻辑
    /// </summary>
    public partial class RSWorkBenchPage_Ver010304 : Page
    {
        public RSWorkBenchPage_Ver010304()
        {
            InitializeComponent();
            // The collections are created before the DataContext is set and are later filled in
            // place, never replaced, so the bindings stay attached.
            ObsCloudDesktopList = new ObservableCollection<RSCloudDesktopViewModel>();
            ObsCommonlyCloudDesktopList = new ObservableCollection<RSCloudDesktopViewModel>();
            ObsCloudDesktopNoticeItem = new ObservableCollection<RSCloudDesktopNoticeItemViewModel>();
            ObsCloudDesktopTodoItem = new ObservableCollection<RSCloudDesktopTodoItemViewModel>();
            this.DataContext = this;
        }
        #region 数据源
        /// <summary>
        /// 云桌面项
        /// </summary>
        public ObservableCollection<RSCloudDesktopViewModel> ObsCloudDesktopList { get; set; }

        /// <summary>
        /// 常用的云桌面项
        /// </summary>
        public ObservableCollection<RSCloudDesktopViewModel> ObsCommonlyCloudDesktopList { get; set; }

        /// <summary>
        /// 云桌面通知项
        /// </summary>
        public ObservableCollection<RSCloudDesktopNoticeItemViewModel> ObsCloudDesktopNoticeItem { get; set; }

        /// <summary>
        /// 云桌面待办项
        /// </summary>
        public ObservableCollection<RSCloudDesktopTodoItemViewModel> ObsCloudDesktopTodoItem { get; set; }


        #endregion

        private RSWorkBenchModel m_Model = new RSWorkBenchModel();
        private RSWorkBenchItemModel m_FunModel = new RSWorkBenchItemModel();
        private RSTodoTaskModel m_TodoModel = new RSTodoTaskModel();

        /// <summary>
        /// These parameterless delegate types exist only to post NoticeInit and
        /// CloudDesktopIconInit through Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void InitCloudDesktop();
        private delegate void InitNotice();

        #region 初始化
        private void Page_Initialized(object sender, EventArgs e)
        {
            Init();
        }

        /// <summary>
        /// Init is public, so it can be called again to reload; each call starts two fresh threads.
        /// </summary>
        public void Init()
        {
            Thread thracCheckLogin = new Thread(ThreadInitTop);
            thracCheckLogin.IsBackground = true;
            thracCheckLogin.SetApartmentState(ApartmentState.STA);
            thracCheckLogin.Start();

            Thread thracCheckLogin2 = new Thread(ThreadInitBody);
            thracCheckLogin2.IsBackground = true;
            thracCheckLogin2.SetApartmentState(ApartmentState.STA);
            thracCheckLogin2.Start();
        }

        private void ThreadInitTop(object data)
        {
            this.Dispatcher.BeginInvoke(new InitNotice(NoticeInit));
        }

        public async void NoticeInit()
        {
            m_Model.GetCloudDesktopTopInfo(ObsCloudDesktopNoticeItem, null, 6);
            await m_TodoModel.HttpGetTaskTodoList(ObsCloudDesktopTodoItem,2); //获取未完成的任务
        }

        private void ThreadInitBody(object data)
        {
            this.Dispatcher.BeginInvoke(new InitCloudDesktop(CloudDesktopIconInit));
        }

        private void CloudDesktopIconInit()
        {
            // Clearing first keeps a repeated Init from duplicating icons.
            ObsCloudDesktopList.Clear();
            ObsCommonlyCloudDesktopList.Clear();
            m_Model.GetDesktopIcon(ObsCloudDesktopList, ObsCommonlyCloudDesktopList);
        }




        #endregion

        #region 点击事件

        /// <summary>
        /// 修改Icon是弹出选框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SPIcon_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Posting with BeginInvoke lets the current mouse event finish before a dialog opens
            // or navigation happens.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                RSCloudDesktopItemViewModel vm = (sender as System.Windows.Controls.StackPanel).DataContext as RSCloudDesktopItemViewModel;
                // The add-to-common-list item is recognized by comparing its function name with
                // the localized WorkBenchAddInCommonlyAppList resource string.
                if (vm.strFunName == System.Windows.Application.Current.FindResource("WorkBenchAddInCommonlyAppList").ToString())
                {
                    RSSeleteCommonAppWindow sw = RSSeleteCommonAppWindow.GetInstance();
                    sw.Owner = RSShellFun.GetAncestor<Window>(this);
                    // The dialog gets both live collections, so its edits change the common list
                    // directly.
                    sw.setVM(ObsCloudDesktopList, ObsCommonlyCloudDesktopList);

                    // ShowDialog blocks until the dialog closes, so the common list is saved only
                    // after the user has finished editing.
                    sw.ShowDialog();
                    m_Model.SetCommonAppCloudDesktopItem(ObsCommonlyCloudDesktopList);
                }
                else
                {
                    // An OpenUrl containing the "#notice#" marker opens the in-app notice list
                    // page instead of running the item's generic function.
                    if (vm.OpenUrl.Contains("#notice#"))
                    {
                        string title = System.Windows.Application.Current.FindResource("WorkBenchNotice").ToString();
                        string uri = @"pack://application:,,,/MainView/ModularPage/RSNoticesPage.xaml";
                        m_FunModel.CloudDesktopItemJumpWPFPage(title, uri, 100);
                    }
                    else
                        m_FunModel.CloudDesktopItemFunction(vm);
                }
            }));
        }

        /// <summary>
        /// 通知栏点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SPNoticeMore_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                string title = System.Windows.Application.Current.FindResource("WorkBenchNotice").ToString();
                string uri = @"pack://application:,,,/MainView/ModularPage/RSNoticesPage.xaml";
                m_FunModel.CloudDesktopItemJumpWPFPage(title, uri, 100);
            }));
        }

        private void SPNotice_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // The clicked Grid's DataContext is expected to be a notice item view model.
                RSCloudDesktopNoticeItemViewModel vm = (sender as System.Windows.Controls.Grid).DataContext as RSCloudDesktopNoticeItemViewModel;
                // Marking the item read before navigating updates its display, and its id is
                // passed with 101 to the parameterized jump.
                vm.NoticeReaded = true;
                string noticeid = vm.NoticeID;

                string title = System.Windows.Application.Current.FindResource("WorkBenchNotice").ToString();
                string uri = @"pack://application:,,,/MainView/ModularPage/RSNoticeContentPage.xaml";
                m_FunModel.CloudDesktopItemJumpWPFPageByParam(title, uri, 101, noticeid);
            }));
        }



        #endregion

        #region 滚轮
        /// <summary>
        /// 全部的云桌面ICON滚动事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listBoxCloudDesktop_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Both icon lists forward wheel input to the single outer scroll viewer, moving the
            // offset opposite to the delta.
            scrView.ScrollToVerticalOffset(scrView.VerticalOffset - e.Delta);
        }


        /// <summary>
        /// 常用的云桌面ICON滚动事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listBoxCommonlyCloudDesktop_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            scrView.ScrollToVerticalOffset(scrView.VerticalOffset - e.Delta);
        }
        #endregion




        private void Page_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void Page_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }
        /// <summary>
        /// 跳转至任务管理界面
        /// </summary>
        private void JumpTaskTodoPage()
        {
            string title = System.Windows.Application.Current.FindResource("TodoTab").ToString();
            string uri = @"pack://application:,,,/MainView/TodoPage/RSTodoPage.xaml";
            m_FunModel.CloudDesktopItemJumpWPFPage(title, uri, 100);
        }
        //待处理任务区域打开
        private void SPNeedDealty_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                JumpTaskTodoPage();

            }));
        }

        private void TodoNew_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The new-task window is modal and owned by the workbench's window.
            RSPublishTaskWindow addTaskPage = new RSPublishTaskWindow();
            addTaskPage.Owner = RSShellFun.GetAncestor<Window>(this);
            addTaskPage.ShowDialog();
        }

        private void SPTodo_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            string taskid = ((sender as System.Windows.Controls.Grid).DataContext as RSCloudDesktopTodoItemViewModel).TodoTaskID;

            RSTodoTaskForwardModel.GetInstance().ShowTaskDetailPage(taskid);
        }

    }
}
