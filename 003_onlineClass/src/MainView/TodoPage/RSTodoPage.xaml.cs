using onlineClass.MainView.IMPage.ViewModel;
using onlineClass.MainView.TodoPage.DrawerPage;
using onlineClass.MainView.TodoPage.Model;
using onlineClass.MainView.TodoPage.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static onlineClass.MainView.TodoPage.ViewModel.RSCloudDesktopTodoItemViewModel;

namespace onlineClass.MainView.TodoPage
{
    /// <summary>
    /// RSTodoPage.xaml 的交互逻辑
    /// </summary>
    public partial class RSTodoPage : Page
    {
        /// <summary>
        /// Page DataContext. ObsTaskTabList feeds the tab control, and HttpGetTaskTodoTabItemCount
        /// writes its per-tab counts into this object.
        /// </summary>
        private RSTodoTaskViewModel m_vm = new RSTodoTaskViewModel();
        /// <summary>
        /// A single model instance serves every HTTP request this page makes.
        /// </summary>
        private RSTodoTaskModel m_TodoModel = new RSTodoTaskModel();

        /// <summary>
        /// Parameterless delegate type, so ThreadInit can be passed to Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void AddItemDelegate();
        public RSTodoPage()
        {
            InitializeComponent();
            //将ViewModel实例化
            this.DataContext = m_vm;
        }

        //初始化线程处理
        private void ThreadInit()
        {
            // Runs on the UI thread, queued from Page_Loaded, so it can touch UCContent and
            // UCContentNew directly.
            InitTabControl();
        }

        /// <summary>
        /// Left empty; setup happens in Page_Loaded instead.
        /// </summary>
        private void Page_Initialized(object sender, System.EventArgs e)
        {
        }
        private void Page_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // BeginInvoke queues ThreadInit rather than calling it, so Page_Loaded returns before
            // the tabs are rebuilt and the count request starts.
            this.Dispatcher.BeginInvoke(new AddItemDelegate(ThreadInit));
        }

        /// <summary>
        /// Opens one task from an identifier given to the page, read as a string. The item is
        /// marked "READ_ONE" first, and nothing opens unless that call succeeds. An identifier
        /// containing "http" is treated as a URL and raised as a new-work event. Any other
        /// identifier loads detail and read list and shows them in a drawer.
        /// </summary>
        public async void SetExtraData(object ExtraData)
        {
            if (ExtraData != null)
            {
                String TodoTaskID = ExtraData as String;
                // ivm starts with only the ID; the two detail requests below fill in its other
                // fields.
                RSCloudDesktopTodoItemViewModel ivm = new RSCloudDesktopTodoItemViewModel();
                ivm.TodoTaskID = TodoTaskID;

                //标记为已读
                if(await m_TodoModel.HttpTaskTodoItemReadDone(TodoTaskID, "READ_ONE"))
                {
                    if (TodoTaskID.Contains("http"))
                    {
                        if (TodoTaskID.Contains("#AccessToken#"))
                        {
                            // Puts the current RSShellData.g_AccessToken in place of the
                            // "#AccessToken#" placeholder before the URL is handed on.
                            TodoTaskID = TodoTaskID.Replace("#AccessToken#", RSShellData.g_AccessToken);
                        }

                        RSTabItemInfo info = new RSTabItemInfo();
                        info.strUrl = TodoTaskID;
                        // Same openType value that BtnClicked uses when forwarding a URL.
                        info.openType = 2;
                        (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.MainViewCloudDesktopNewWorkEvent, info);
                    }
                    else
                    {
                        //读取任务列表详细信息
                        await m_TodoModel.HttpGetTaskTodoTabItemContentDetail(ivm);

                        //读取谁读谁没读
                        await m_TodoModel.HttpGetTaskTodoTabItemContentReadList(ivm);

                        // The drawer binds to ivm, so the DoneClick and DownloadClick commands on
                        // ivm raise the events wired up below.
                        RSTodoTaskDrawerPage drawerPage = new RSTodoTaskDrawerPage();
                        drawerPage.DataContext = ivm;

                        // Done clicks come back to TaskTodoDoneClicked on this page, and download
                        // clicks go to the RSDownloadModel singleton.
                        ivm.TaskTodoDoneClicked += new TaskTodoDoneClickedExecute(TaskTodoDoneClicked);
                        ivm.DownloadBtnClicked += new DownloadClickedExecute(IMModel.RSDownloadModel.GetInstance().TaskTodoResDownloadBtnClicked);
                        (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.DrawerPageEvent, drawerPage);
                    }
                }
            }
        }


        private async void InitTabControl()
        {
            //初始化TabControl内容
            m_vm.ObsTaskTabList.Clear();

            RSTodoTaskListViewModel tabItem0 = new RSTodoTaskListViewModel();
            tabItem0.TodoTaskTabItemHeader = System.Windows.Application.Current.FindResource("TodoTask").ToString();
            tabItem0.TodoTaskTabItemQueryCondition = "TODO";

            RSTodoTaskListViewModel tabItem1 = new RSTodoTaskListViewModel();
            tabItem1.TodoTaskTabItemHeader = System.Windows.Application.Current.FindResource("ComingTask").ToString();
            // Used as written ("COMMING"); the model receives it unchanged.
            tabItem1.TodoTaskTabItemQueryCondition = "COMMING";

            RSTodoTaskListViewModel tabItem2 = new RSTodoTaskListViewModel();
            tabItem2.TodoTaskTabItemHeader = System.Windows.Application.Current.FindResource("NotdoneTask").ToString();
            tabItem2.TodoTaskTabItemQueryCondition = "NOTDONE";

            RSTodoTaskListViewModel tabItem3 = new RSTodoTaskListViewModel();
            tabItem3.TodoTaskTabItemHeader = System.Windows.Application.Current.FindResource("HasdoneTask").ToString();
            tabItem3.TodoTaskTabItemQueryCondition = "HASDONE";

            RSTodoTaskListViewModel tabItem4 = new RSTodoTaskListViewModel();
            tabItem4.TodoTaskTabItemHeader = System.Windows.Application.Current.FindResource("MyCreateTask").ToString();
            tabItem4.TodoTaskTabItemQueryCondition = "CREATE";

            m_vm.ObsTaskTabList.Add(tabItem0);
            m_vm.ObsTaskTabList.Add(tabItem1);
            m_vm.ObsTaskTabList.Add(tabItem2);
            m_vm.ObsTaskTabList.Add(tabItem3);
            m_vm.ObsTaskTabList.Add(tabItem4);

            //读取各类任务的数量
            await m_TodoModel.HttpGetTaskTodoTabItemCount(m_vm);


            //初始化TodoTaskItemsContentUserControl
            UCContentNew.Visibility = Visibility.Visible;
            UCContentNew.DataContext = m_vm.ObsTaskTabList[0];
            // Removing the handler before adding it keeps one subscription when Page_Loaded fires
            // again and this method reruns.
            UCContentNew.RightBtnClick -= new TodoUserControl.RSTodoTaskItemsContentNewUserControl.ButtonClickedHandle(BtnClicked);
            UCContentNew.RightBtnClick += new TodoUserControl.RSTodoTaskItemsContentNewUserControl.ButtonClickedHandle(BtnClicked);

            // Hidden keeps the control's layout space, unlike Collapsed.
            UCContent.Visibility = Visibility.Hidden;
            UCContent.DataContext = m_vm.ObsTaskTabList[0];
            // Same remove-then-add pattern for each UCContent event, so repeated initialisation
            // never stacks handlers.
            UCContent.PageCtrl.PageChanged -= new EventHandler<CommonUserControl.PageChangedEventArgs>(PageChange);
            UCContent.LeftBtnClick -= new TodoUserControl.RSTodoTaskItemsContentUserControl.ButtonClickedHandle(DelBtnClicked);
            UCContent.RightBtnClick -= new TodoUserControl.RSTodoTaskItemsContentUserControl.ButtonClickedHandle(BtnClicked);
            UCContent.EditBtnClick -= new TodoUserControl.RSTodoTaskItemsContentUserControl.ButtonClickedHandle(EditClicked);

            UCContent.PageCtrl.PageChanged += new EventHandler<CommonUserControl.PageChangedEventArgs>(PageChange);
            UCContent.LeftBtnClick += new TodoUserControl.RSTodoTaskItemsContentUserControl.ButtonClickedHandle(DelBtnClicked);
            UCContent.RightBtnClick += new TodoUserControl.RSTodoTaskItemsContentUserControl.ButtonClickedHandle(BtnClicked);
            UCContent.EditBtnClick += new TodoUserControl.RSTodoTaskItemsContentUserControl.ButtonClickedHandle(EditClicked);
        }

        /// <summary>
        /// Fetches page 1 with 10 items for the selected tab and switches controls only if the
        /// request succeeds. On failure the previous control and its data stay on screen.
        /// </summary>
        private async void tabList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            RSTodoTaskListViewModel vm = (sender as System.Windows.Controls.TabControl).SelectedItem as RSTodoTaskListViewModel;
            // Marks the routed SelectionChanged as handled so ancestors with normal handlers do
            // not react to it.
            e.Handled = true;

            // The selected item can be null, for example while ObsTaskTabList is cleared in
            // InitTabControl.
            if (null == vm)
            {
                return;
            }
            else
            {
                //读取各类对应的任务列表
                if (await m_TodoModel.HttpGetTaskTodoTabItemContent(vm, 1, 10))
                {

                    if (vm.TodoTaskTabItemQueryCondition == "TODO")
                    {
                        UCContentNew.Visibility = Visibility.Visible;
                        UCContent.Visibility = Visibility.Hidden;

                        UCContentNew.DataContext = vm;
                    }
                    else
                    {
                        UCContentNew.Visibility = Visibility.Hidden;
                        UCContent.Visibility = Visibility.Visible;

                        UCContent.DataContext = vm;
                        // 绑定分页控件
                        UCContent.PageCtrl.RecordCount = vm.TodoTaskTabItemCount;
                        // Ceiling division to 10 items per page: 25 records gives (25+9)/10 = 3
                        // pages, 30 gives 3, and 0 gives 0.
                        UCContent.PageCtrl.PageCount = (vm.TodoTaskTabItemCount + 9) / 10;
                        UCContent.PageCtrl.Page = 1;
                    }
                }
             }
        }
        /// <summary>
        /// The sender is a Border in the item template, and its DataContext is the list row. Only
        /// the ID is copied into a new ivm, and the drawer's data comes from the detail requests.
        /// Items that are not "SOURCE_TASK" and have IsAbleEnter open their ForwardUrl; all others
        /// open the drawer.
        /// </summary>
        private async void BtnClicked(object sender, MouseButtonEventArgs e)
        {
            RSCloudDesktopTodoItemViewModel vm = (sender as Border).DataContext as RSCloudDesktopTodoItemViewModel;
            RSCloudDesktopTodoItemViewModel ivm = new RSCloudDesktopTodoItemViewModel();
            ivm.TodoTaskID = vm.TodoTaskID;

            //标记为已读
            if (await m_TodoModel.HttpTaskTodoItemReadDone(ivm.TodoTaskID,"READ_ONE"))
            {
                //判断是否是工作台任务，如果是，这里就跳转页面，否则弹抽屉
                if (vm.SourceType != "SOURCE_TASK" && vm.IsAbleEnter)
                {
                    // Forwards the row's ForwardUrl with openType 2, the same event SetExtraData
                    // raises for "http" identifiers.
                    RSTabItemInfo info = new RSTabItemInfo();
                    info.strUrl = vm.ForwardUrl;
                    info.openType = 2;
                    (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.MainViewCloudDesktopNewWorkEvent, info);
                 }
                else
                {

                    //读取任务列表详细信息
                    await m_TodoModel.HttpGetTaskTodoTabItemContentDetail(ivm);

                    //读取谁读谁没读
                    await m_TodoModel.HttpGetTaskTodoTabItemContentReadList(ivm);


                    // Same drawer setup as in SetExtraData.
                    RSTodoTaskDrawerPage drawerPage = new RSTodoTaskDrawerPage();
                    drawerPage.DataContext = ivm;
                       
                    ivm.TaskTodoDoneClicked += new TaskTodoDoneClickedExecute(TaskTodoDoneClicked);
                    ivm.DownloadBtnClicked += new DownloadClickedExecute(IMModel.RSDownloadModel.GetInstance().TaskTodoResDownloadBtnClicked);
                    (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.DrawerPageEvent, drawerPage);
                }
            }            
        }

        /// <summary>
        /// Raised from the drawer's DoneClick with its item view model. After "DONE_ONE" succeeds
        /// it refreshes counts, reloads whichever content control is visible, then reloads the
        /// drawer's detail and read list. The drawer reload depends only on "DONE_ONE" succeeding,
        /// not on the count refresh.
        /// </summary>
        private async void TaskTodoDoneClicked(object vm)
        {
            RSCloudDesktopTodoItemViewModel ivm = vm as RSCloudDesktopTodoItemViewModel;
            //完成任务
            if (await m_TodoModel.HttpTaskTodoItemReadDone(ivm.TodoTaskID, "DONE_ONE"))
            {

                //读取各类任务的数量
                if(await m_TodoModel.HttpGetTaskTodoTabItemCount(m_vm))
                {

                    if (UCContent.Visibility == Visibility.Visible)
                    {
                        //判断是否需要翻页
                        RSTodoTaskListViewModel tvm = UCContent.DataContext as RSTodoTaskListViewModel;
                       
                        int nPage = UCContent.PageCtrl.Page;
                        // Steps back when the current page no longer exists. Example: on page 3
                        // the count drops to 20, 20 % 10 == 0 and 3*10 = 30 > 20, so page 2 loads.
                        // With a count of 25, page 3 stays. nPage > 1 keeps the page at least 1.
                        if (nPage > 1 && (tvm.TodoTaskTabItemCount % 10 == 0) && ((nPage * 10) > tvm.TodoTaskTabItemCount))
                        {
                            nPage = nPage - 1;
                        }

                        //读取各类对应的任务列表
                        if (await m_TodoModel.HttpGetTaskTodoTabItemContent(tvm, nPage, 10))
                        {
                            UCContent.PageCtrl.RecordCount = tvm.TodoTaskTabItemCount;
                            UCContent.PageCtrl.PageCount = (tvm.TodoTaskTabItemCount + 9) / 10;
                            UCContent.PageCtrl.Page = nPage;
                            UCContent.ScrollPage.ScrollToVerticalOffset(0);
                        }
                    }
             
                    else if (UCContentNew.Visibility == Visibility.Visible)
                    {
                        //读取各类对应的任务列表
                        RSTodoTaskListViewModel nvm = UCContentNew.DataContext as RSTodoTaskListViewModel;

                        await m_TodoModel.HttpGetTaskTodoTabItemContent(nvm, 0, 99999);
                        UCContentNew.DataContext = nvm;
                    }
                }

                //读取任务列表详细信息
                await m_TodoModel.HttpGetTaskTodoTabItemContentDetail(ivm);

                //读取谁读谁没读
                await m_TodoModel.HttpGetTaskTodoTabItemContentReadList(ivm);
            }


           
        }
        /// <summary>
        /// The sender is a Border or StackPanel from the item template; the exact-type checks
        /// ignore any other sender, subclasses included. Delete always reloads UCContent, the paged
        /// control.
        /// </summary>
        private async void DelBtnClicked(object sender, MouseButtonEventArgs e)
        {
            RSCloudDesktopTodoItemViewModel ivm = null;
            if (sender.GetType() == typeof(Border))
            {
                ivm = (sender as Border).DataContext as RSCloudDesktopTodoItemViewModel;
            }
            else if (sender.GetType() == typeof(StackPanel))
            {
                ivm = (sender as StackPanel).DataContext as RSCloudDesktopTodoItemViewModel;
            }
            else
            {
                return;
            }

            //删除
            if (await m_TodoModel.HttpTaskTodoItemDelete(ivm.TodoTaskID))
            {
                //读取各类任务的数量
                if(await m_TodoModel.HttpGetTaskTodoTabItemCount(m_vm))
                {
                    //判断是否需要翻页
                    RSTodoTaskListViewModel tvm = UCContent.DataContext as RSTodoTaskListViewModel;

                    int nPage = UCContent.PageCtrl.Page;
                    // Same step-back rule as TaskTodoDoneClicked: 11 items on page 2 falling to 10
                    // gives 10 % 10 == 0 and 20 > 10, so page 1 loads.
                    if (nPage > 1 && (tvm.TodoTaskTabItemCount % 10 == 0) && ((nPage * 10) > tvm.TodoTaskTabItemCount))
                    {
                        nPage = nPage - 1;
                    }

                    //读取各类对应的任务列表
                    if (await m_TodoModel.HttpGetTaskTodoTabItemContent(tvm, nPage, 10))
                    {
                        UCContent.PageCtrl.RecordCount = tvm.TodoTaskTabItemCount;
                        UCContent.PageCtrl.PageCount = (tvm.TodoTaskTabItemCount + 9) / 10;
                        UCContent.PageCtrl.Page = nPage;
                        UCContent.ScrollPage.ScrollToVerticalOffset(0);
                    }
                }
            }
        }
        /// <summary>
        /// Fired by the pager. It loads the requested page into the current tab's view model and
        /// resets the scroll; RecordCount and PageCount stay as they are.
        /// </summary>
        private async void PageChange(object sender, CommonUserControl.PageChangedEventArgs eventArgs)
        {
            RSTodoTaskListViewModel tvm = UCContent.DataContext as RSTodoTaskListViewModel;
            int nPage = eventArgs.Page;
            //读取各类对应的任务列表
            if (await m_TodoModel.HttpGetTaskTodoTabItemContent(tvm, nPage, 10))
            {
                UCContent.ScrollPage.ScrollToVerticalOffset(0);
            }
        }
        /// <summary>
        /// Opens the publish window in edit mode with the item's TaskID. The dialog is shown only
        /// if the detail request fills its view model. Confirming it refreshes the counts and the
        /// current page.
        /// </summary>
        private async void EditClicked(object sender, MouseButtonEventArgs e)
        {
            RSCloudDesktopTodoItemViewModel vm = (sender as StackPanel).DataContext as RSCloudDesktopTodoItemViewModel;

             RSPublishTaskWindow win = new RSPublishTaskWindow();
            win.Owner = RSShellFun.GetAncestor<Window>(this);
            RSTodoTaskPublishViewModel pvm = win.m_vm;
            pvm.TaskID = vm.TodoTaskID;
            pvm.IsEdit = true;

            if (await m_TodoModel.HttpGetTaskTodoTabItemContentDetail(pvm))
            {
                if (win.ShowDialog().Value)
                {
                    //读取各类任务的数量
                    if(await m_TodoModel.HttpGetTaskTodoTabItemCount(m_vm))
                    {
                        //判断是否需要翻页
                        RSTodoTaskListViewModel tvm = UCContent.DataContext as RSTodoTaskListViewModel;

                        int nPage = UCContent.PageCtrl.Page;
                        // Same step-back check as delete, here without the page-above-1 condition.
                        if ((tvm.TodoTaskTabItemCount % 10 == 0) && ((nPage * 10) > tvm.TodoTaskTabItemCount))
                        {
                            nPage = nPage - 1;
                        }

                        //读取各类对应的任务列表
                        if (await m_TodoModel.HttpGetTaskTodoTabItemContent(tvm, nPage, 10))
                        {
                            // Only the scroll is reset here; the pager's RecordCount, PageCount
                            // and Page are not updated after an edit.
                            UCContent.ScrollPage.ScrollToVerticalOffset(0);
                        }
                    }
                 }
            }
        }

        /// <summary>
        /// Creates a task through the publish window. A confirmed dialog refreshes only the tab
        /// counts; the visible list is not reloaded.
        /// </summary>
        private async void ImgAdd_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            RSPublishTaskWindow win = new RSPublishTaskWindow();
            win.Owner = RSShellFun.GetAncestor<Window>(this);
            
            if (win.ShowDialog().Value)
            {
                await m_TodoModel.HttpGetTaskTodoTabItemCount(m_vm);
            }
        }
    }
}
