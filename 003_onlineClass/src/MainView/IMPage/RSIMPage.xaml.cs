using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using onlineClass.Controller;
using onlineClass.IMChatRecord;
using onlineClass.IMChatRecord.ViewModel;
using onlineClass.MainView.IMModel;
using onlineClass.MainView.IMPage.IMUserControl;
using onlineClass.MainView.IMPage.Model;
using onlineClass.MainView.IMPage.SettingsPage;
using onlineClass.MainView.IMPage.ViewModel;
using static onlineClass.RSShellData;

namespace onlineClass.MainView.IMPage
{
    /// <summary>
    /// RSIMPage.xaml 的交互逻辑
    /// </summary>
    public partial class RSIMPage : Page
    {
        private RSIMAndAddrListModel m_Model = RSIMAndAddrListModel.GetInstance();
        private RSOperateModel m_OpModel;

        /// <summary>
        /// 会话列表
        /// </summary>
        public RSChatSessionViewViewModel ChatSessionVM { get; set; }

        public RSIMPage()
        {
            InitializeComponent();
            ChatSessionVM = new RSChatSessionViewViewModel();
            ChatSessionVM.ObsIMChatSession.CollectionChanged += ObsIMChatSession_CollectionChanged;
            ChatSessionView.DataContext = ChatSessionVM;
            ChatSessionView.SessionClicked += ChatSessionView_SessionClicked;
            ChatSessionView.ReMoveSessionClicked += ChatSessionView_ReMoveSessionClicked;
            m_OpModel = new RSOperateModel(m_Model);
            m_OpModel.MainView = this;
            var imController = (Application.Current as App).AppController.m_IMController;
            if (imController != null)
                imController.m_View = this;
            Init();
            if (RSIMController.m_bConnected)   //IM在页面创建前已连接
                GetOffLineMessageIntoSessionViewModel();
        }

        /// <summary>
        /// 初始化：数据库会话列表，服务端同步会话列表（同步和离线消息在IM连接后取）
        /// </summary>
        public async void Init()
        {
            ChatView.Child = null;
            ReloadSessionList();
            if (await m_Model.AddrListGetSessionList())
            {
                ChatSessionVM.ObsIMChatSession.Clear();
                RSSQLLiteController.SyncSessionList(m_Model.m_ListSession, ChatSessionVM);
            }
        }

        private void ReloadSessionList()
        {
            ChatSessionVM.ObsIMChatSession.Clear();
            RSSQLLiteController.SeleteAllSession(ChatSessionVM);
        }

        /// <summary>
        /// IM连接后同步消息和离线消息入库，刷新会话列表
        /// </summary>
        public async void GetOffLineMessageIntoSessionViewModel()
        {
            if (await m_Model.GetSyncMessageList(g_dbtimestampForGetOfflineMessage))
            {
                RSSQLLiteController.SyncIMMessageList(m_Model.m_ListMessage, ChatSessionVM);
                RSSQLLiteController.SyncIMResList(m_Model.m_ListMessage, ChatSessionVM);
                RSSQLLiteController.SyncIMNotificationList(m_Model.m_ListMessage, ChatSessionVM);
            }
            if (await m_Model.GetOffLineMessageList(g_dbtimestampForGetOfflineMessage))
            {
                var list = m_Model.m_ListOfflineMessage;
                RSSQLLiteController.SyncIMOfflineMessageList(list);
                RSSQLLiteController.SyncIMOfflineResList(list);
                if (list.Count > 0)
                {
                    m_OpModel.SendGetOfflineMsgEnd(list.First().StrIMID, list.First().StrIMSendTimeStamp,
                        list.Last().StrIMID, list.Last().StrIMSendTimeStamp);
                }
            }
            if (ChatView.Child == null)
                ReloadSessionList();
            else
            {   //有打开的会话时不重建列表：从数据库更新各会话未读数，补上新会话
                var dbVM = new RSChatSessionViewViewModel();
                RSSQLLiteController.SeleteAllSession(dbVM);
                foreach (var s in dbVM.ObsIMChatSession)
                {
                    var svm = ChatSessionVM.ObsIMChatSession.FirstOrDefault(o => o.SessionId == s.SessionId);
                    if (svm == null)
                        ChatSessionVM.ObsIMChatSession.Add(s);
                    else
                        svm.MessageCount = s.MessageCount;
                }
                m_OpModel.FunOrderSession();
            }
        }

        /// <summary>
        /// 接收消息：入库，显示到会话，更新未读
        /// </summary>
        public void RecvIMMsg(RSIMRecvMessage msg)
        {
            var listRead = m_OpModel.FunAnalysisReadReceipt(msg);
            if (listRead.Count > 0)
            {   //已读回执：已读人数加一，不作为聊天消息
                foreach (var s in ChatSessionVM.ObsIMChatSession)
                    foreach (var c in s.IMVM.ObsIMChatContent.Where(o => listRead.Contains(o.StrIMID)))
                    {
                        c.MsgreadCnt++;
                        c.MsgunreadCnt--;
                    }
                return;
            }
            var svm = ChatSessionVM.ObsIMChatSession.FirstOrDefault(o => o.SessionId == msg.sessionGId);
            bool bSelf = msg.msgFromUserId == g_UserID.ToString();
            if (svm != null && bSelf)
            {   //本端发送消息的回执，本地msgid换为服务端msgGid
                var sent = svm.IMVM.ObsIMChatContent.FirstOrDefault(o => o.StrIMID == msg.msgid);
                if (sent != null)
                {
                    RSSQLLiteController.UpdateMessageListTabel(msg);
                    RSSQLLiteController.UpdateTabelTemplete("ResTable", "msgid", msg.msgGid, "msgid", msg.msgid);
                    sent.StrIMID = msg.msgGid;
                    sent.StrIMMsgCode = msg.msgCode;
                    sent.SendTimeOut = -1;
                    return;
                }
            }
            RSSQLLiteController.InsertToMessageListTabel(msg);
            if (svm == null)
            {
                RSSQLLiteController.RecvMsgToInsertToSessionLsit(msg);
                svm = new RSChatSessionItemViewModel();
                if (!m_Model.AddrListGetSingleSessionInfo(svm, msg.sessionGId, RSShellFun.RecvConterverSessionType(msg.msgCode)))
                {
                    int id;
                    svm.SessionId = msg.sessionGId;
                    svm.ChatSessionType = RSShellFun.ConterverSessionType(msg.msgCode);
                    svm.StrTitle = msg.msgFromUserName;
                    svm.ImgHeader = msg.msgFromUserHead;
                    svm.RecvIMToken = msg.msgTo;
                    svm.SessionStatus = "1";
                    int.TryParse(msg.groupId, out id);
                    svm.GroupId = id;
                    int.TryParse(msg.msgFromUserId, out id);
                    svm.IUserID = id;
                }
                svm.MessageCount = 0;
                ChatSessionVM.ObsIMChatSession.Insert(0, svm);
            }
            if (msg.msgType != "groupTip" && msg.msgType != "groupSetting")
            {   //已移除（隐藏）的会话收到新消息时重新显示，移除时减去的未读数重新计入
                if (svm.BHideSession && !svm.BDisturb)
                    IunReadMsgCount += svm.MessageCount;
                svm.BHideSession = false;
                RSSQLLiteController.UpdateTabelTemplete("SessionListTable", "bHiddenSession", 0, "sessionId", msg.sessionGId);
            }
            if (msg.msgType == "groupSetting")
            {   //群解散、被移出群：记下会话状态，点击会话时提示并移除
                string status = null;
                if (m_OpModel.FunAnalysisGroupStatus(msg) == ((int)RSIMSessionStatus.SessionStatusInvalid).ToString())
                    status = ((int)RSIMSessionStatus.SessionStatusInvalid).ToString();
                else if (m_OpModel.FunAnalysisOutofGroupUserMySelf(msg))
                    status = ((int)RSIMSessionStatus.SessionStatusOutofGroup).ToString();
                if (status != null)
                {
                    svm.SessionStatus = status;
                    RSSQLLiteController.UpdateTabelTemplete("SessionListTable", "sessionStatus", status, "sessionId", svm.SessionId);
                }
            }
            var content = new RSIMContentItemViewModel();
            int senderId;
            int.TryParse(msg.msgFromUserId, out senderId);
            content.StrIMID = msg.msgGid;
            content.StrSessionId = msg.sessionGId;
            content.StrIMContent = string.IsNullOrEmpty(msg.groupSettingTip) ? msg.msg : msg.groupSettingTip;
            content.StrIMMsgType = msg.msgType;
            content.StrIMMsgCode = msg.msgCode;
            content.StrIMSendTimeStamp = msg.sendTime;
            content.StrOwnerHeader = msg.msgFromUserHead;
            content.StrOwnerName = msg.msgFromUserName;
            content.IMSenderID = senderId;
            content.SessionType = svm.ChatSessionType;
            content.StrMsgSource = svm.ChatSessionType == EnumChatSessionType.Group ? msg.groupId : msg.msgTo;
            content.StrMsgFrom = msg.msgTo;
            content.MsgreadCnt = 1;
            content.MsgunreadCnt = -1;
            if (msg.msgType == "file" || msg.msgType == "img" || msg.msgType == "video")
            {   //同数据库读出：图片显示地址，文件显示文件名
                m_OpModel.FunAnalysisAppFileAndImg(content);
                if (!string.IsNullOrEmpty(content.FileInfo.sourcepath))
                    content.StrIMContent = msg.msgType == "img" ? content.FileInfo.sourcepath : content.FileInfo.filename;
            }
            if (msg.msgType == "app" || msg.msgType == "tempt")
            {
                m_OpModel.FunAnalysisAppTemplete(content);
                m_OpModel.FunShowNotifictionWindow(content);
                m_OpModel.FunRefreshWorkBench(content);
            }
            if (svm.ChatSessionType == EnumChatSessionType.Group)
                content.QueryReadedClicked += m_OpModel.QueryReadedClicked;
            //未打开过的会话在点击时从数据库读取
            bool bOpen = svm.UCChatView != null && ChatView.Child == svm.UCChatView;
            if (svm.IMVM.ObsIMChatContent.Count > 0 || bOpen)
                svm.IMVM.ObsIMChatContent.Add(content);
            svm.StrContent = m_OpModel.FunAnalysisAppContent(msg);
            svm.PublicUnixTime = msg.sendTime;
            long sendTime;
            if (long.TryParse(msg.sendTime, out sendTime))
                svm.LastOperateSessionTimeStamp = sendTime;
            if (bOpen)
            {   //当前会话，滚动时发送已读
                RSSQLLiteController.UpdateTabelTemplete("SessionListTable", "unreadMsg", 0, "sessionId", svm.SessionId);
            }
            else if (!bSelf && msg.msgType != "groupTip" && msg.msgType != "groupSetting")
            {
                svm.MessageCount++;
                if (!svm.BDisturb)
                    IunReadMsgCount++;
            }
            m_OpModel.FunOrderSession();
        }

        /// <summary>
        /// 通讯录发起的会话
        /// </summary>
        public void NewSession(object obj)
        {
            var vm = obj as RSChatSessionItemViewModel;
            if (vm == null)
                return;
            var svm = ChatSessionVM.ObsIMChatSession.FirstOrDefault(o => o.SessionId == vm.SessionId);
            if (svm == null)
            {
                svm = vm;
                ChatSessionVM.ObsIMChatSession.Insert(0, svm);
            }
            ChatSessionView.chatlist.SelectedItem = svm;
            m_OpModel.SessionItemClicked(svm);
        }

        /// <summary>
        /// 抽屉显示下载手机App
        /// </summary>
        public void DrawerDownloadApp(object obj)
        {
            if (ChatView.Child is RSChatViewControl)
                m_OpModel.FunShowDrawerToDownloadApp();
        }

        private void ObsIMChatSession_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems == null)
                return;
            foreach (RSChatSessionItemViewModel vm in e.NewItems)
            {   //右键菜单：置顶、移除、免打扰（顺序与RSOperateModel中的下标一致）
                if (vm.ObsMenuItem.Count > 0)
                    continue;
                vm.ObsMenuItem.Add(new RSChatSessionMenuItemViewModel() { MenuItemName = FindResource(vm.TopSessionTimeStamp > 0 ? "IMUnTopMsg" : "IMTopMsg").ToString(), MenuCommand = new RelayCommand(m_OpModel.MenuSessionTop, () => true) });
                vm.ObsMenuItem.Add(new RSChatSessionMenuItemViewModel() { MenuItemName = FindResource("IMRemoveSession").ToString(), MenuCommand = new RelayCommand(m_OpModel.MenuSessionRemove, () => true) });
                vm.ObsMenuItem.Add(new RSChatSessionMenuItemViewModel() { MenuItemName = FindResource(vm.BDisturb ? "IMMsgAllowNotice" : "IMMsgDisturb").ToString(), MenuCommand = new RelayCommand(m_OpModel.MenuSessionDisturb, () => true) });
            }
        }

        private void ChatSessionView_SessionClicked(object sender, MouseButtonEventArgs e)
        {
            m_OpModel.SessionItemClicked((sender as FrameworkElement).DataContext);
        }

        private void ChatSessionView_ReMoveSessionClicked(object sender, MouseButtonEventArgs e)
        {
            m_OpModel.MenuSessionRemove((sender as FrameworkElement).DataContext);
        }

        /// <summary>
        /// 会话设置抽屉
        /// </summary>
        public void BtnSetting_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var chatView = ChatView.Child as RSChatViewControl;
            var vm = chatView.DataContext as RSChatSessionItemViewModel;
            ISettingsItemInterface adapter;
            if (vm.ChatSessionType == EnumChatSessionType.Group)
                adapter = new RSGroupSettingsAdapter();
            else if (vm.ChatSessionType == EnumChatSessionType.User)
                adapter = new RSUserSettingsAdapter();
            else
                adapter = new RSAnnouncementSettingsAdapter();
            adapter.Init(vm);
            var page = new RSSettingsPage();
            page.SettingsItemSelectd += m_OpModel.SettingsItemSelectd;
            page.ReNameClicked += m_OpModel.ReNameEvent;
            page.RemoveUserClicked += m_OpModel.RemoveUsersClicked;
            page.ChangeGroupHeadClicked += m_OpModel.ChangeGroupHeadClicked;
            page.DataContext = vm;
            chatView.Drawer.DataContext = vm;
            chatView.Drawer.FramePage.Navigate(page);
            chatView.Drawer.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// 添加群成员或由单聊创建群
        /// </summary>
        public void BtnAddGroup_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_OpModel.AddUsersBtnClicked((ChatView.Child as RSChatViewControl).DataContext as RSChatSessionItemViewModel);
        }

        /// <summary>
        /// 群公告
        /// </summary>
        public void GroupNoticeBtnClick_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var chatView = ChatView.Child as RSChatViewControl;
            var vm = chatView.DataContext as RSChatSessionItemViewModel;
            var page = new RSGroupNoticePage();
            page.DataContext = vm;
            page.NoticeEditClicked += m_OpModel.NoticeEditButtonClick;
            page.NoticeDeleteClicked += m_OpModel.NoticeDeleteButtonClick;
            page.NoticePublishClicked += m_OpModel.NoticePublishButtonClick;
            chatView.DrawerNotice.FramePage.Navigate(page);
            chatView.DrawerNotice.Visibility = Visibility.Visible;
            m_OpModel.GetGroupInfo(vm);
        }

        /// <summary>
        /// 发起群聊
        /// </summary>
        private void CreateGroup_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_OpModel.CreateGoupClicked();
        }

        /// <summary>
        /// 聊天记录
        /// </summary>
        public void History_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var vm = (ChatView.Child as RSChatViewControl).DataContext as RSChatSessionItemViewModel;
            var win = new RSIMChatRecordWindow();
            var rvm = new RSIMChatRecordWindowViewModel();
            rvm.SessionId = vm.SessionId;
            rvm.SessionType = RSShellFun.ConterverSessionType(vm.ChatSessionType);
            win.DataContext = rvm;
            win.Owner = Window.GetWindow(this);
            win.Show();
        }
    }
}
