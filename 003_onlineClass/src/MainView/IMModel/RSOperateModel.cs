/*
 * Handles the user actions of the chat page and passes work between the view, the shared
 * RSIMAndAddrListModel, the local SQLite tables and the app controller's IMSendMsgEvent. Send
 * handlers build an RSIMSendPacket for text, file or read-receipt traffic, add the bubble to the
 * session's list straight away, store the message row and then raise the send event. Group, notice
 * and session operations call the model first, and they change local state and SessionListTable
 * only when that call returns true. Session operations (pin, do-not-disturb, hide, leave, disband)
 * keep ObsIMChatSession order, the global unread counter and SessionListTable in step. Helpers at
 * the end parse JSON from incoming socket messages into template, file and status values. MainView
 * must be assigned before most handlers run, because nearly all of them reach the chat control
 * through MainView.ChatView.Child.
 */
using onlineClass.CutImage;
using onlineClass.MainView.AddressListPage;
using onlineClass.MainView.AddressListPage.ViewModel;
using onlineClass.MainView.IMPage;
using onlineClass.MainView.IMPage.IMUserControl;
using onlineClass.MainView.IMPage.SettingsPage;
using onlineClass.MainView.IMPage.ViewModel;
using onlineClass.MainView.ViewModel;
using onlineClass.SelectUserWin;
using onlineClass.SelectUserWin.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using onlineClass.Controller;
using onlineClass.UploadModel;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Threading;
using onlineClass.CommonUserControl;
using MivaTro;

namespace onlineClass.MainView.IMModel
{
    /// <summary>
    /// Keeps no per-session state of its own: each handler reads the view model it is given or the
    /// RSChatViewControl currently held by MainView.ChatView.Child, so the result depends on which
    /// session is on screen when the event fires.
    /// </summary>
    public class RSOperateModel
    {
        /// <summary>
        /// Gateway for server requests such as GroupDeleteNotice, SetSessionTop and QuitGroupp;
        /// their bool result decides whether local state changes, and QueryMessageRead leaves its
        /// results in m_LsitReadedList for the caller to store.
        /// </summary>
        private RSIMAndAddrListModel model;

        /// <summary>
        /// Assigned from outside after construction; SessionItemClicked returns early while it is
        /// null, but the other handlers use it directly to reach the chat view, the session list
        /// and the owner window.
        /// </summary>
        public RSIMPage MainView { get; set; }

        public RSOperateModel(RSIMAndAddrListModel md)
        {
            // Only the model is stored here; event handlers are attached later, per session in
            // SessionItemClicked and per page in the navigation and notice methods.
            this.model = md;
        }

        /// <summary>
        /// 发布群公告
        /// </summary>
        /// <param name="obj">群聊会话vm</param>
        public void NoticePublishButtonClick(object obj)
        {
            // obj must be the group session view model; its GroupId is copied onto the new notice
            // so the create request targets that group.
            var vm = obj as RSChatSessionItemViewModel;
            var publishpage = new RSGroupNoticeEditPage();
            var vmitem = new RSGroupNoticeItemViewModel();
            // IsPublish true makes NoticePublishSend_MouseLeftButtonDown call GroupCreateNotice
            // instead of the update request.
            vmitem.IsPublish = true;
            vmitem.GroupID = vm.GroupId;
            // A new edit page is built on every click, so each page gets exactly one back and one
            // save subscription.
            publishpage.BackClick += this.BtnSettingBack_MouseLeftButtonDown;
            publishpage.SendPublishClick += this.NoticePublishSend_MouseLeftButtonDown;
            (this.MainView.ChatView.Child as RSChatViewControl).DrawerNotice.FramePage.Navigate(publishpage);
            // The save handler later reads this item back from the save Border's DataContext, so
            // whatever is assigned here is what gets sent.
            publishpage.DataContext = vmitem;
        }

        /// <summary>
        /// 编辑群公告
        /// </summary>
        /// <param name="obj">群公告标签</param>
        /// <param name="e">按下参数</param>
        public void NoticeEditButtonClick(object obj, MouseButtonEventArgs e)
        {
            // The existing notice item from the clicked label is reused as the page's DataContext
            // rather than a copy, so edits are written into that same object.
            var vmitem = (obj as Label).DataContext as RSGroupNoticeItemViewModel;
            var publishpage = new RSGroupNoticeEditPage();
            // IsPublish false routes the save to GroupUpadteNotice, which updates the notice that
            // this item already represents.
            vmitem.IsPublish = false;
            publishpage.BackClick += this.BtnSettingBack_MouseLeftButtonDown;
            publishpage.SendPublishClick += this.NoticePublishSend_MouseLeftButtonDown;
            (this.MainView.ChatView.Child as RSChatViewControl).DrawerNotice.FramePage.Navigate(publishpage);
            publishpage.DataContext = vmitem;
        }

        /// <summary>
        /// 删除群公告
        /// </summary>
        /// <param name="obj">群公告标签</param>
        /// <param name="e">按下参数</param>
        public async void NoticeDeleteButtonClick(object obj, MouseButtonEventArgs e)
        {
            // Deletion runs only after the confirmation box returns true; the yellow warning image
            // is passed as the dialog icon.
            var vmitem = (obj as Label).DataContext as RSGroupNoticeItemViewModel;
            if (CallMessageBox(Application.Current.FindResource("IMGroupNoticeDeleteMessageBoxTitle").ToString(),
                Application.Current.FindResource("IMGroupNoticeDeleteMessageBoxOk").ToString(),
                Application.Current.FindResource("IMGroupNoticeDeleteMessageBoxCannel").ToString(),
                Application.Current.FindResource("IMGroupNoticeDeleteMessageBoxContent").ToString(),
                "../Image/Res/ImgWarningYellow.png"))
            {
                if (await this.model.GroupDeleteNotice(vmitem))
                {   //删除公告成功后，通过群ID获取群信息，刷新公告编辑列表数据
                    // After a successful delete the group info of the session shown in the chat
                    // view is fetched again by id, so the notice list is rebuilt from the server
                    // instead of removing the item locally.
                    var vm = (this.MainView.ChatView.Child as RSChatViewControl).DataContext as RSChatSessionItemViewModel;
                    await this.model.AddrListGetGroupInfoById(vm, vm.GroupId, false);
                }
            }
        }

        /// <summary>
        /// 保存公告发布/编辑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void NoticePublishSend_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The notice is the DataContext of the save Border, which is the item assigned by the
            // publish or edit method.
            var vm = (sender as Border).DataContext as RSGroupNoticeItemViewModel;
            // Text over 2000 characters is refused with a tip before any request; exactly 2000
            // characters still goes through.
            if (vm.NoticeContent.Length > 2000)
            {
                CallMessageWin(Application.Current.FindResource("IMGroupNoticePublicTip").ToString(), false);
                return;
            }
            var result = false;
            // The flag set by the page that opened the editor picks create or update; both
            // requests return a bool that drives the rest.
            if (vm.IsPublish)
            {   //发布
                result = await this.model.GroupCreateNotice(vm);
            }
            else
            {   //编辑
                result = await this.model.GroupUpadteNotice(vm);
            }
            if (result)
            {
                // The result flag is passed to the tip window together with the message, so
                // success and failure share one call shape.
                CallMessageWin(Application.Current.FindResource("IMGroupNoticePublicSuccess").ToString(), result);
                // The notice frame is stepped back and the group reloaded only when the frame has
                // history; otherwise the editor stays open even after a successful save.
                if ((this.MainView.ChatView.Child as RSChatViewControl).DrawerNotice.FramePage.CanGoBack)
                {
                    (this.MainView.ChatView.Child as RSChatViewControl).DrawerNotice.FramePage.GoBack();
                    // The session now on screen provides the group id for the reload, which
                    // refreshes the notice list with the saved text.
                    var chatViewVm = (this.MainView.ChatView.Child as RSChatViewControl).DataContext as RSChatSessionItemViewModel;
                    result = await this.model.AddrListGetGroupInfoById(chatViewVm, chatViewVm.GroupId, false);
                }
            }
            else
            {
                CallMessageWin(Application.Current.FindResource("IMGroupNoticePublicError").ToString(), result);
            }
        }

        /// <summary>
        /// 置顶会话
        /// </summary>
        /// <param name="obj"></param>
        public void MenuSessionTop(object obj)
        {
            var vm = obj as RSChatSessionItemViewModel;
            // Context-menu entry; pinning and unpinning are both handled by FunSessionTop, which
            // toggles on the current TopSessionTimeStamp.
            this.FunSessionTop(vm);
        }

        /// <summary>
        /// 设置消息免打扰
        /// </summary>
        /// <param name="obj"></param>
        public void MenuSessionDisturb(object obj)
        {
            var vm = obj as RSChatSessionItemViewModel;
            // Context-menu entry; FunSessiondisturb flips BDisturb after the server call succeeds.
            this.FunSessiondisturb(vm);
        }

        /// <summary>
        /// 移除会话
        /// </summary>
        /// <param name="obj"></param>
        public void MenuSessionRemove(object obj)
        {
            var vm = obj as RSChatSessionItemViewModel;
            // Passing true makes FunReMoveSession ask the server to hide the session first; if
            // that request fails, the list and database stay unchanged.
            this.FunReMoveSession(vm, true);
        }

        /// <summary>
        /// 会话Item点击事件函数
        /// </summary>
        /// <param name="obj"></param>
        public void SessionItemClicked(object obj)
        {
            // Protects against clicks that arrive before MainView has been assigned.
            if (null == this.MainView)
                return;
            var vm = obj as RSChatSessionItemViewModel;
            // Each terminal status is matched both as its plain number n and as n plus 100, so the
            // strings "n" and "n+100" both take the branch. The user is told the group is gone,
            // the session is hidden, its unread count leaves the global total, and the row is
            // stored with the plain status and zero unread.
            if (vm.SessionStatus == ((uint)RSShellData.RSIMSessionStatus.SessionStatusInvalid).ToString()
                || vm.SessionStatus == (((uint)RSShellData.RSIMSessionStatus.SessionStatusInvalid) + 100).ToString())
            {   //群解散
                this.FunDisbandGroupAndOutGroup(vm, RSShellData.RSIMSessionStatus.SessionStatusInvalid);
                // FunReMoveSession, called above, has already taken the unread count out of the
                // global total, so only the session's own count is cleared here.
                vm.MessageCount = 0;
                var length = new string[] { "sessionStatus", "unreadMsg" };
                var cmd = new object[] { (int)RSShellData.RSIMSessionStatus.SessionStatusInvalid, 0 };
                // Only the plain status value is stored, so a session saved as n plus 100 is saved
                // again as n.
                RSSQLLiteController.UpdateTabelTemplete2Cols("SessionListTable", length, cmd, "sessionId", vm.SessionId);
                return;
            }
            else if (vm.SessionStatus == ((uint)RSShellData.RSIMSessionStatus.SessionStatusOutofGroup).ToString() ||
                vm.SessionStatus == (((uint)RSShellData.RSIMSessionStatus.SessionStatusOutofGroup) + 100).ToString())
            {   //移除群
                // Same steps as the branch above, for a user removed from the group.
                this.FunDisbandGroupAndOutGroup(vm, RSShellData.RSIMSessionStatus.SessionStatusOutofGroup);
                vm.MessageCount = 0;
                var length = new string[] { "sessionStatus", "unreadMsg" };
                var cmd = new object[] { (int)RSShellData.RSIMSessionStatus.SessionStatusOutofGroup, 0 };
                RSSQLLiteController.UpdateTabelTemplete2Cols("SessionListTable", length, cmd, "sessionId", vm.SessionId);
                return;
            }
            else if (vm.SessionStatus == ((uint)RSShellData.RSIMSessionStatus.SessionStatusQuitGroup).ToString() ||
                vm.SessionStatus == (((uint)RSShellData.RSIMSessionStatus.SessionStatusQuitGroup) + 100).ToString())
            {   //退出群
                // Same steps again, for a user who quit the group.
                this.FunDisbandGroupAndOutGroup(vm, RSShellData.RSIMSessionStatus.SessionStatusQuitGroup);
                vm.MessageCount = 0;
                var length = new string[] { "sessionStatus", "unreadMsg" };
                var cmd = new object[] { (int)RSShellData.RSIMSessionStatus.SessionStatusQuitGroup, 0 };
                RSSQLLiteController.UpdateTabelTemplete2Cols("SessionListTable", length, cmd, "sessionId", vm.SessionId);
                return;
            }
            // Group or user details load asynchronously without awaiting, so the view opens at
            // once with the settings already held in the view model.
            this.SessionItemGetInfo(vm);
            // The chat control is created on the first open only and reused afterwards, so it
            // keeps its input content between visits.
            if (null == vm.UCChatView)
                vm.UCChatView = new RSChatViewControl();
            vm.UCChatView.DataContext = vm;
            vm.UCChatView.Visibility = Visibility.Visible;
            vm.UCChatView.DataContext = vm;
            // Every handler is removed before it is added, so clicking the same session repeatedly
            // leaves exactly one subscription per event.
            vm.UCChatView.SendBtnClick -= this.SendBtnClick;
            vm.UCChatView.SendBtnClick += this.SendBtnClick;
            vm.UCChatView.AddFileBtnClickStr -= this.IMAddFileClick;
            vm.UCChatView.AddFileBtnClickStr += this.IMAddFileClick;
            vm.UCChatView.SettingBtnClick -= this.MainView.BtnSetting_MouseLeftButtonDown;
            vm.UCChatView.SettingBtnClick += this.MainView.BtnSetting_MouseLeftButtonDown;
            vm.UCChatView.AddGroupBtnClick -= this.MainView.BtnAddGroup_MouseLeftButtonDown;
            vm.UCChatView.AddGroupBtnClick += this.MainView.BtnAddGroup_MouseLeftButtonDown;
            //添加群公告点击事件
            vm.UCChatView.GroupNoticeBtnClick -= this.MainView.GroupNoticeBtnClick_MouseLeftButtonDown;
            vm.UCChatView.GroupNoticeBtnClick += this.MainView.GroupNoticeBtnClick_MouseLeftButtonDown;
            vm.UCChatView.HistoryBtnClick -= this.MainView.History_MouseLeftButtonDown;
            vm.UCChatView.HistoryBtnClick += this.MainView.History_MouseLeftButtonDown;
            // SendButtonClicked is the command-style send path, separate from the Border-based
            // SendBtnClick wired above.
            vm.ChatViewSendButtonClicked -= this.SendButtonClicked;
            vm.ChatViewSendButtonClicked += this.SendButtonClicked;
            // The session-wide read receipt goes out before the local counters are reset below.
            this.SendChangeSessionClickedUnReadMessageToReaded(vm);
            // Muted sessions are not part of the global unread total, so only unmuted ones
            // subtract from it.
            if (!vm.BDisturb)
                RSShellData.IunReadMsgCount -= vm.MessageCount;
            vm.MessageCount = 0;
            // An empty history means the messages have not been loaded yet: the control is shown
            // and the database read is queued through the dispatcher, so the click returns before
            // the SQLite work runs.
            if (vm.IMVM.ObsIMChatContent.Count == 0)
            {
                this.MainView.ChatView.Child = vm.UCChatView;
                vm.IMVM.ObsIMChatContent.Clear();
                // BeginInvoke queues delegateSessionItemClicked with the same session object
                // through AddItemDelegateObject.
                this.MainView.ChatView.Dispatcher.BeginInvoke(new AddItemDelegateObject(delegateSessionItemClicked), obj);
                return;
            }
            // A session that is already loaded is trimmed from the front to its newest 20 items;
            // for example, 25 items become the last 20.
            while (vm.IMVM.ObsIMChatContent.Count > 20)
            {
                vm.IMVM.ObsIMChatContent.RemoveAt(0);
            }
            this.MainView.ChatView.Child = vm.UCChatView;
            // Scrolls to the end so the newest message is visible after the swap and trim.
            vm.UCChatView.ChatContentView.scrView.ScrollToEnd();
        }

        /// <summary>
        /// 会话Item点击时，异步获取群/私信详情用来更新设置
        /// </summary>
        /// <param name="vm"></param>
        private async void SessionItemGetInfo(RSChatSessionItemViewModel vm)
        {
            // Both stay null for group sessions; they are only filled on the one-to-one branch.
            string chattype = null;
            string userorgid = null;
            if (vm.ChatSessionType == RSShellData.EnumChatSessionType.Group)
            {
                // GetGroupInfo is async void, so this method goes on without waiting for the group
                // data.
                this.GetGroupInfo(vm);
            }
            else if(vm.ChatSessionType == RSShellData.EnumChatSessionType.User)
            {
                // The session type is converted to the string form the organisation request
                // expects, and the other user's id is sent as text.
                chattype = RSShellFun.ConterverSessionType(vm.ChatSessionType);
                userorgid = vm.IUserID.ToString();
                // The returned organisation text becomes the chat subtitle once the request
                // completes.
                vm.StrSubTitle = await this.model.HttpGetUserOrg(userorgid, chattype);
            }
        }

        /// <summary>
        /// 会话Item点击事件
        /// </summary>
        /// <param name="vm"></param>
        private async void delegateSessionItemClicked(object obj)
        {
            // Loads the newest 20 stored messages for the session, starting at offset 0, into the
            // view model's list.
            var vm = obj as RSChatSessionItemViewModel;
            var listmodel = RSSQLLiteController.SyncMessageListBySeesionID(vm, 0, 20);
            // Gives messages whose read and unread counts are both zero their default unread count
            // before the server is asked which ones are read.
            this.FunsyncunReadCnt(vm);
            if (listmodel.Count > 0)
            {
                // Only when messages were loaded and the query succeeds is m_LsitReadedList, which
                // QueryMessageRead fills, written back to the local read table.
                if (await this.model.QueryMessageRead(listmodel))
                {
                    RSSQLLiteController.SyncIMMessageReadList(this.model.m_LsitReadedList);
                }
            }
        }

        /// <summary>
        /// 私信会话Item点击时，异步通过群ID查询数据库，获取所在群公告
        /// </summary>
        /// <param name="vm"></param>
        public async void GetGroupInfo(RSChatSessionItemViewModel vm)
        {
            // A successful reload brings in the member list, which FunsyncunReadCnt needs to give
            // group messages their member-minus-one unread count.
            if (await this.model.AddrListGetGroupInfoById(vm, vm.GroupId, false))
            {
                this.FunsyncunReadCnt(vm);
            }
        }

        /// <summary>
        /// 创建讨论组点击打开创建窗口界面
        /// </summary>
        public void CreateGoupClicked()
        {
            // ShowDialog blocks until the create-group window closes; owning it by the window that
            // contains MainView keeps it in front of that window.
            RSAddressListCreateGroupWindow win = new RSAddressListCreateGroupWindow();
            win.Owner = RSShellFun.GetAncestor<Window>(this.MainView);
            win.ShowDialog();
        }

        /// <summary>
        /// 添加用户
        /// </summary>
        /// <param name="vm"></param>
        public async void AddUsersBtnClicked(RSChatSessionItemViewModel vm)
        {
            // For a group, the member list is fetched from the server first, and the refreshed
            // SettingsVM is then handed to AddUsersClicked.
            if (vm.ChatSessionType == RSShellData.EnumChatSessionType.Group)
            {
                // When the group request fails, the add-member window is never opened.
                if (await this.model.AddrListGetGroupInfoById(vm, vm.GroupId, false))
                {
                    this.AddUsersClicked(vm.SettingsVM);
                }
            }
            else if (vm.ChatSessionType == RSShellData.EnumChatSessionType.User)
            {
                // For a one-to-one chat, the other user's name, avatar and id are wrapped in a
                // user info model and passed to the create-group window through
                // AddUsersToCreateGroupClicked.
                var tvm = new RSIMUsersInfoViewModel();
                tvm.StrName = vm.StrTitle;
                tvm.ImgHeader = vm.ImgHeader;
                tvm.UserID = vm.IUserID;
                this.AddUsersToCreateGroupClicked(tvm);
            }
        }

        /// <summary>
        /// 消息置为已读并发送回执
        /// </summary>
        /// <param name="messages"></param>
        private void SendChangeSessionClickedUnReadMessageToReaded(RSChatSessionItemViewModel vm)
        {
            // The stored unread count is set to zero first; the packet carries no message ids,
            // only readScope "session", so one receipt covers the whole session.
            RSSQLLiteController.UpdateTabelTemplete("SessionListTable", "unreadMsg", 0, "sessionId", vm.SessionId);
            RSShellData.RSIMSendPacket packet = new RSShellData.RSIMSendPacket();
            packet.IMtype = (int)(RSShellData.EnumSocketOpCodeClient.SOCKET_IM);
            packet.IMtypeU = (int)(RSShellData.EnumIMMsgType.RSIMTypeReadReceipt);
            packet.sessionId = vm.SessionId;
            packet.sessionType = RSShellFun.ConterverSessionType(vm.ChatSessionType);
            // "session" marks the receipt as session-wide, in contrast to the per-message
            // "message" receipts built by SendMessageToReaded.
            packet.readScope = "session";
            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.IMSendMsgEvent, packet);
        }

        /// <summary>
        /// 消息置为已读并发送回执
        /// </summary>
        /// <param name="messages"></param>
        public void SendMessageToReaded(RSChatSessionItemViewModel vm, List<RSIMContentItemViewModel> list)
        {
            // Each listed message becomes a {msgGId, msgSender} object and its local row gets
            // readed = 1 in the same pass; an empty list still sends a packet whose msg is an
            // empty JSON array.
            JArray msgs = new JArray();
            foreach (var item in list)
            {
                JObject msginfo = new JObject();
                msginfo["msgGId"] = item.StrIMID;
                msginfo["msgSender"] = item.StrMsgFrom;
                msgs.Add(msginfo);
                RSSQLLiteController.UpdateTabelTemplete("MessageListTable", "readed", 1, "msgid", item.StrIMID);
            }
            RSShellData.RSIMSendPacket packet = new RSShellData.RSIMSendPacket();
            packet.IMtype = (int)(RSShellData.EnumSocketOpCodeClient.SOCKET_IM);
            packet.IMtypeU = (int)(RSShellData.EnumIMMsgType.RSIMTypeReadReceipt);
            packet.sessionId = vm.SessionId;
            packet.sessionType = RSShellFun.ConterverSessionType(vm.ChatSessionType);
            // The array goes out as JSON text in msg, and readScope "message" limits the receipt
            // to these ids.
            packet.msg = msgs.ToString();
            packet.readScope = "message";
            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.IMSendMsgEvent, packet);
        }

        /// <summary>
        /// 所有消息同步完成后，发送离线消息同步完成包
        /// </summary>
        /// <param name="fmsgid"></param>
        /// <param name="fsendtime"></param>
        /// <param name="lmsgid"></param>
        /// <param name="lsendtime"></param>
        public void SendGetOfflineMsgEnd(string fmsgid, string fsendtime, string lmsgid, string lsendtime)
        {
            // Tells the server that offline sync has finished; the first and last message ids and
            // their send times are copied into the packet unchanged.
            RSShellData.RSIMSendPacket packet = new RSShellData.RSIMSendPacket();
            packet.IMtype = (int)(RSShellData.EnumSocketOpCodeClient.SOCKET_IM);
            packet.IMtypeU = (int)(RSShellData.EnumIMMsgType.RSIMTypeGetOfflineMsgEnd);
            // The fixed msgType "offlineMsgSyncFinish" is what separates this packet from ordinary
            // IM packets that share the same IMtypeU family.
            packet.msgType = "offlineMsgSyncFinish";
            packet.fristReadmsgid = fmsgid;
            packet.endReadmsgid = lmsgid;
            packet.fristReadmsgidTimeSp = fsendtime;
            packet.endReadmsgidTimeSp = lsendtime;
            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.IMSendMsgEvent, packet);
        }

        /// <summary>
        /// 消息发送事件函数
        /// </summary>
        /// <param name="obj"></param>
        private void SendButtonClicked(object obj)
        {
            // Text-only send path; unlike SendBtnClick it takes the plain text of the input and
            // also stores the input's XAML on the local bubble.
            var vm = obj as RSChatSessionItemViewModel;
            // "2" is the status FunbannedGroup writes when the mute-all switch is on; while it is
            // set, senders whose GroupPermission converts to more than 1 are refused.
            if (vm.SessionStatus == 2.ToString()
                && (int)vm.SettingsVM.GroupPermission > 1)
            {
                return;
            }
            if (vm.ChatSessionType == RSShellData.EnumChatSessionType.Group)
            {
                // A group session whose status is "0" cannot send on this path either.
                if (vm.SessionStatus == 0.ToString())
                {
                    return;
                }
            }
            // The bubble is built from the session's own header and user name; IMSenderID marks it
            // as this user's message, which ReNameEvent later relies on.
            var content = new RSIMContentItemViewModel();
            content.StrOwnerHeader = vm.ImgUserHeader;
            content.StrOwnerName = vm.StrUserName;
            content.IMSenderID = RSShellData.g_UserID;
            content.StrSessionId = vm.SessionId;
            // The whole input document's plain text is taken and trailing CR/LF removed; text that
            // is empty once spaces are removed returns before anything is queued.
            var textRangeStrItem = new TextRange(vm.UCChatView.RTB_Input.Document.ContentStart, vm.UCChatView.RTB_Input.Document.ContentEnd);
            content.StrIMContent = textRangeStrItem.Text.TrimEnd('\r', '\n');
            if (String.IsNullOrEmpty(content.StrIMContent.Replace(" ", "")))
                return;
            content.SessionType = vm.ChatSessionType;
            content.StrIMSendTimeStamp = RSShellFun.GetStrTimespamoNow();
            var packet = new RSShellData.RSIMSendPacket();
            if (vm.ChatSessionType == RSShellData.EnumChatSessionType.Group)
            {   //群聊
                packet.IMtype = (int)(RSShellData.EnumSocketOpCodeClient.SOCKET_IM);
                packet.IMtypeU = (int)(RSShellData.EnumIMMsgType.RSIMTypeGroupChat);
                // "groups" and the group id are kept on the bubble as StrIMMsgCode and
                // StrMsgSource, so ReSendIMMsgBtnClicked can rebuild the route later.
                packet.msgCode = "groups";
                packet.msgTo = vm.GroupId.ToString();
                content.StrIMMsgCode = "groups";
                // The unread count starts at member count minus one, leaving out the sender; a
                // group of 5 starts with 4 unread.
                content.MsgunreadCnt = vm.SettingsVM.ObsSettingsGroupUsers.Count - 1;
                content.MsgreadCnt = 0;
                // Only group bubbles get the read-list handler, since one-to-one messages have a
                // single reader.
                content.QueryReadedClicked += this.QueryReadedClicked;
            }
            else if (vm.ChatSessionType == RSShellData.EnumChatSessionType.User)
            {   //点对点
                packet.IMtype = (int)(RSShellData.EnumSocketOpCodeClient.SOCKET_IM);
                packet.IMtypeU = (int)(RSShellData.EnumIMMsgType.RSIMTypeP2PChat);
                packet.msgCode = "o2os";
                // One-to-one messages are addressed by the receiver's IM token rather than a
                // numeric id.
                packet.msgTo = vm.RecvIMToken;
                content.StrIMMsgCode = "o2os";
                content.MsgunreadCnt = 1;
                content.MsgreadCnt = 0;
            }
            content.BReaded = true;//拒绝显示送达
            // Resend uses StrMsgSource as its target, so it must equal the packet's msgTo.
            content.StrMsgSource = packet.msgTo;
            content.StrMsgFrom = RSShellData.g_RSIMToken;
            // SendTimeOut is set before SetTimer starts it; ReSendIMMsgBtnClicked is wired so the
            // bubble can send the same message again.
            content.SendTimeOut = 5;
            content.ReSendIMMsgBtnClicked += this.ReSendIMMsgBtnClicked;
            // The bubble is shown before the packet is sent, so it appears even if the network
            // send fails later.
            vm.IMVM.ObsIMChatContent.Add(content);
            content.SetTimer();
            // The session preview and its times are updated from the plain text before
            // StrIMContent is replaced by XAML below.
            vm.StrContent = content.StrIMContent;
            vm.PublicUnixTime = content.StrIMSendTimeStamp;
            // LastOperateSessionTimeStamp is the key FunOrderSession sorts on, so this send moves
            // the session up at the next sort.
            vm.LastOperateSessionTimeStamp = long.Parse(content.StrIMSendTimeStamp);

            // After the preview has been taken, the bubble's content becomes the serialised input
            // document, while the packet below still carries plain text.
            string xaml = System.Windows.Markup.XamlWriter.Save((this.MainView.ChatView.Child as RSChatViewControl).RTB_Input.Document);
            content.StrIMContent = xaml;
            packet.msg = textRangeStrItem.Text.TrimEnd('\r', '\n');//消息内容
            System.Random rd = new System.Random();
            TimeSpan st = DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            //本地msgid该格式用于消息回执并用于当前设备同步，class不变，格式为unixtime+'00000'+rand(0,99999)示例:156456471220505036
            long msgid = (long)st.TotalMilliseconds * 100000 + rd.Next(0, 99999);
            // With 1,600,000,000,000 ms since the epoch the base is 160,000,000,000,000,000, well
            // below the maximum of long; Next(0, 99999) adds 0 to 99,998 because its upper bound
            // is excluded.
            packet.msgid = Convert.ToInt64(msgid).ToString();
            content.StrIMID = msgid.ToString();
            // This path always sends "text"; link detection happens only in SendBtnClick.
            packet.msgType = "text";//消息类型
            packet.sessionId = vm.SessionId;
            // The stored unread count is members minus one, or 1 when the member list is empty, as
            // it is in one-to-one chats.
            var userczntA = vm.SettingsVM.ObsSettingsGroupUsers.Count > 0 ? vm.SettingsVM.ObsSettingsGroupUsers.Count - 1 : 1;
            // The message row is written before the send event, so it exists locally whatever the
            // network result.
            RSSQLLiteController.InsertToMessageListTabel(packet, userczntA);
            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.IMSendMsgEvent, packet);
            
            (this.MainView.ChatView.Child as RSChatViewControl).RTB_Input.Document.Blocks.Clear();
            (this.MainView.ChatView.Child as RSChatViewControl).ChatContentView.scrView.ScrollToEnd();
        }
        /// <summary>
        /// UI事件 监听发送按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SendBtnClick(object sender, MouseButtonEventArgs e)
        {
            // Main send path for the send Border; it walks the rich input's blocks so inline
            // images are sent as bracketed local paths alongside the text.
            var vm = (sender as Border).DataContext as RSChatSessionItemViewModel;
            // Here only plain members are blocked while the status is "2"; the group status "0"
            // check of SendButtonClicked does not apply on this path.
            if (vm.SessionStatus == 2.ToString()
                && vm.SettingsVM.GroupPermission == RSShellData.EnumIMGroupPermission.Member)
            {
                return;
            }
            var content = new RSIMContentItemViewModel();
            content.StrOwnerHeader = vm.ImgUserHeader;
            content.StrOwnerName = vm.StrUserName;
            // The sender name is replaced by the first matching member's group nickname when that
            // nickname is set; otherwise the session user name stays.
            foreach (var item in vm.SettingsVM.ObsSettingsGroupUsers)
            {
                if (item.StrName == content.StrOwnerName && !String.IsNullOrEmpty(item.StrNickName))
                {
                    content.StrOwnerName = item.StrNickName;
                    break;
                }
            }
            content.StrSessionId = vm.SessionId;
            content.IMSenderID = RSShellData.g_UserID;
            var doc = (this.MainView.ChatView.Child as RSChatViewControl).RTB_Input.Document;
            string blockStr = string.Empty;
            // Runs are concatenated; each image becomes "[path]" followed by CRLF, and every block
            // ends with CRLF. A paragraph "hi" with an image a.png gives "hi[a.png]\r\n\r\n",
            // which is trimmed to "hi[a.png]".
            foreach (Block block in doc.Blocks)
            {
                if (block is Paragraph)
                {
                    foreach (Inline inline in ((Paragraph)block).Inlines)
                    {
                        if (inline is Run)
                        {
                            blockStr += ((Run)inline).Text;
                        }
                        else if (inline is InlineUIContainer)
                        {
                            //InlineUIContainer类型对应Image控件类型
                            var temp = ((inline as InlineUIContainer).Child as System.Windows.Controls.Image).Source;
                            // The inline child must be an Image whose source is a BitmapImage with
                            // a UriSource; LocalPath gives the file path on disk.
                            string path = ((temp as BitmapImage).UriSource.LocalPath);
                            //编码后填入blockStr
                            blockStr += "[";
                            blockStr += path;
                            blockStr += "]";
                            blockStr += "\r\n";
                        }
                    }
                }
                blockStr += "\r\n";//段落和段落之间加换行
            }
            // Trailing CR/LF from the block separators is removed; content that is empty once
            // spaces are removed returns without sending.
            content.StrIMContent = blockStr.TrimEnd('\r', '\n');
            if (String.IsNullOrEmpty(content.StrIMContent.Replace(" ", "")))
                return;
            content.SessionType = vm.ChatSessionType;
            content.StrIMSendTimeStamp = RSShellFun.GetStrTimespamoNow();
            // Content accepted by IsRealUrl goes out as "link" and everything else as "text"; both
            // are handled by the text branch of ReSendIMMsgBtnClicked.
            if (RSShellFun.IsRealUrl(content.StrIMContent))
            {   //链接消息
                content.StrIMMsgType = "link";
            }
            else
            {   //文本消息
                content.StrIMMsgType = "text";
            }

            //组装消息发送包
            var packet = new RSShellData.RSIMSendPacket();
            if (vm.ChatSessionType == RSShellData.EnumChatSessionType.Group)
            {   //群聊
                packet.IMtype = (int)(RSShellData.EnumSocketOpCodeClient.SOCKET_IM);
                packet.IMtypeU = (int)(RSShellData.EnumIMMsgType.RSIMTypeGroupChat);
                // Group routing: the group id is the target, and the bubble records "groups" so a
                // resend rebuilds the same route.
                packet.msgCode = "groups";
                packet.msgTo = vm.GroupId.ToString();
                content.StrIMMsgCode = "groups";
                // A group of 5 starts this bubble at 4 unread and 0 read.
                content.MsgunreadCnt = vm.SettingsVM.ObsSettingsGroupUsers.Count - 1;//记录未读人数
                content.MsgreadCnt = 0;//记录已读人数
                content.QueryReadedClicked += this.QueryReadedClicked;
            }
            else if (vm.ChatSessionType == RSShellData.EnumChatSessionType.User)
            {   //点对点
                packet.IMtype = (int)(RSShellData.EnumSocketOpCodeClient.SOCKET_IM);
                packet.IMtypeU = (int)(RSShellData.EnumIMMsgType.RSIMTypeP2PChat);
                packet.msgCode = "o2os";
                // One-to-one routing uses the receiver's IM token, which the bubble also keeps
                // through StrMsgSource.
                packet.msgTo = vm.RecvIMToken;
                content.StrIMMsgCode = "o2os";
                content.MsgunreadCnt = 1;//记录未读人数
                content.MsgreadCnt = 0;//记录已读人数
            }
            content.BReaded = true;
            // StrMsgSource and StrMsgFrom together give the resend path and the read-receipt
            // handling their target and sender.
            content.StrMsgSource = packet.msgTo;
            content.StrMsgFrom = RSShellData.g_RSIMToken;
            content.SendTimeOut = 5;
            content.ReSendIMMsgBtnClicked += this.ReSendIMMsgBtnClicked;
            // On this path the timer is started before the bubble is added to the list, the
            // reverse order of SendButtonClicked.
            content.SetTimer();
            vm.IMVM.ObsIMChatContent.Add(content);
            
            vm.StrContent = content.StrIMContent;
            vm.PublicUnixTime = content.StrIMSendTimeStamp;
            // Setting the last-operation time lets FunOrderSession move this session up.
            vm.LastOperateSessionTimeStamp = long.Parse(content.StrIMSendTimeStamp);//将发送时间赋值最后操作时间戳
            // The packet carries the same block text as the bubble, including the bracketed image
            // paths.
            packet.msg = blockStr.TrimEnd('\r', '\n');//消息内容
            System.Random rd = new System.Random();
            TimeSpan st = DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            //本地msgid该格式用于消息回执并用于当前设备同步，class不变，格式为unixtime+'00000'+rand(0,99999)示例:156456471220505036
            long msgid = (long)st.TotalMilliseconds * 100000 + rd.Next(0, 99999);
            // The local id follows the format in the comment above; the same value is stored on
            // the bubble a few lines down.
            packet.msgid = Convert.ToInt64(msgid).ToString();
            packet.msgType = content.StrIMMsgType;//消息类型
            packet.sessionId = vm.SessionId;
            // The bubble keeps the packet's id, which is how read receipts and resends find this
            // message later.
            content.StrIMID = msgid.ToString();
            // Members minus one, or 1 when no member list is loaded, matching the unread count
            // stored for the row.
            var userczntA = vm.SettingsVM.ObsSettingsGroupUsers.Count > 0 ? vm.SettingsVM.ObsSettingsGroupUsers.Count - 1 : 1;
            RSSQLLiteController.InsertToMessageListTabel(packet, userczntA);
            // Adds a row keyed by msgid to the read table; QueryReadedClicked later looks
            // receivers up by this id.
            RSSQLLiteController.InsertToMessageReadedTable(vm, msgid);//发送结果无返回
            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.IMSendMsgEvent, packet);

            (this.MainView.ChatView.Child as RSChatViewControl).RTB_Input.Document.Blocks.Clear();
            //滚动到底部
            (this.MainView.ChatView.Child as RSChatViewControl).ChatContentView.scrView.ScrollToEnd();
        }

        /// <summary>
        /// UI事件 监听添加文件按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IMAddFileClick(object sender, string filename)
        {
            // The sender is the add-file Image and filename is the chosen local path; the same
            // permission rule as SendBtnClick applies.
            var vm = (sender as Image).DataContext as RSChatSessionItemViewModel;
            if (vm.SessionStatus == 2.ToString()
                && vm.SettingsVM.GroupPermission == RSShellData.EnumIMGroupPermission.Member)
            {
                return;
            }
            // Everything after the permission check runs on a thread-pool thread so the upload
            // does not block the UI; list changes are sent back through the dispatcher.
            System.Threading.ThreadPool.QueueUserWorkItem(s =>
            {
                var content = new RSIMContentItemViewModel();
                content.StrOwnerHeader = vm.ImgUserHeader;
                content.StrOwnerName = vm.StrUserName;
                foreach (var item in vm.SettingsVM.ObsSettingsGroupUsers)
                {
                    if (item.StrName == content.StrOwnerName && !String.IsNullOrEmpty(item.StrNickName))
                    {
                        content.StrOwnerName = item.StrNickName;
                        break;
                    }
                }
                // The send time is taken when the work item starts, before the upload, so it marks
                // when the user chose the file.
                content.StrIMSendTimeStamp = RSShellFun.GetStrTimespamoNow();
                content.IMSenderID = RSShellData.g_UserID;
                content.SessionType = vm.ChatSessionType;
                content.StrSessionId = vm.SessionId;
                // A fresh FileInfo is attached at once so the bubble has an object to show
                // progress against while the upload runs.
                var info = new RSShellData.IMResDbDownLoadInfo();
                content.FileInfo = info;
                // Images get type "img"; other files are "video" or "file" depending on
                // IsRealVideo. The session preview becomes a resource string instead of the file
                // name.
                if (RSShellFun.IsRealImage(filename))
                {
                    content.StrIMMsgType = "img";
                    content.StrIMContent = filename;
                    vm.StrContent = Application.Current.FindResource("IMSendImg").ToString();
                    vm.PublicUnixTime = content.StrIMSendTimeStamp;
                    vm.LastOperateSessionTimeStamp = long.Parse(content.StrIMSendTimeStamp);//将发送时间赋值最后操作时间戳
                }
                else
                {
                    if (RSShellFun.IsRealVideo(filename))
                    {
                        content.StrIMMsgType = "video";
                    }
                    else
                    {
                        content.StrIMMsgType = "file";
                    }
                    content.StrIMContent = filename;
                    vm.StrContent = Application.Current.FindResource("IMSendRes").ToString();
                    vm.PublicUnixTime = content.StrIMSendTimeStamp;
                    vm.LastOperateSessionTimeStamp = long.Parse(content.StrIMSendTimeStamp);//将发送时间赋值最后操作时间戳
                }
                // localpath and sourcepath start as the local file, and a new UUID becomes
                // localid, which identifies the transfer to RSUploadRes.
                info.localpath = filename;
                info.localid = RSShellFun.NewUUID();
                info.sourcepath = filename;
                // Progress starts at 0 for the upload.
                content.Progress = 0;
                var packet = new RSShellData.RSIMSendPacket();
                // Group and one-to-one routing match the text send paths, including member minus
                // one unread for groups.
                if (vm.ChatSessionType == RSShellData.EnumChatSessionType.Group)
                {   //群聊
                    packet.IMtype = (int)(RSShellData.EnumSocketOpCodeClient.SOCKET_IM);
                    packet.IMtypeU = (int)(RSShellData.EnumIMMsgType.RSIMTypeGroupChat);
                    packet.msgCode = "groups";
                    packet.msgTo = vm.GroupId.ToString();
                    content.StrIMMsgCode = "groups";
                    content.MsgunreadCnt = vm.SettingsVM.ObsSettingsGroupUsers.Count - 1;//记录未读人数
                    content.MsgreadCnt = 0;//记录已读人数
                    content.QueryReadedClicked += this.QueryReadedClicked;
                }
                else if (vm.ChatSessionType == RSShellData.EnumChatSessionType.User)
                {   //点对点
                    packet.IMtype = (int)(RSShellData.EnumSocketOpCodeClient.SOCKET_IM);
                    packet.IMtypeU = (int)(RSShellData.EnumIMMsgType.RSIMTypeP2PChat);
                    packet.msgCode = "o2os";
                    packet.msgTo = vm.RecvIMToken;
                    content.StrIMMsgCode = "o2os";
                    content.MsgunreadCnt = 1;//记录未读人数
                    content.MsgreadCnt = 0;//记录已读人数
                }
                content.BReaded = true;
                // StrMsgSource and StrMsgFrom are kept so the file can be resent later.
                content.StrMsgSource = packet.msgTo;
                content.StrMsgFrom = RSShellData.g_RSIMToken;

                // File messages use a SendTimeOut of 3 instead of the 5 used for text.
                content.SendTimeOut = 3;
                content.ReSendIMMsgBtnClicked += this.ReSendIMMsgBtnClicked;

                (this.MainView.ChatView.Child as RSChatViewControl).ChatContentView.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // The bubble is added on the chat view's dispatcher because WPF only lets the
                    // UI thread change a collection bound to the view.
                    vm.IMVM.ObsIMChatContent.Add(content);
                    (this.MainView.ChatView.Child as RSChatViewControl).ChatContentView.scrView.ScrollToEnd();
                }));
                // RSUploadRes runs on this worker thread; a non-null result supplies the server
                // id, URL, type, name, size and icon, and null takes the branch below.
                var UoloadVm = new RSUploadModel().RSUploadRes(content.StrIMContent, content.FileInfo.localid, content);
                if (null != UoloadVm)
                {
                    System.Random rd = new System.Random();
                    TimeSpan st = DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0);
                    //本地msgid该格式用于消息回执并用于当前设备同步，class不变，格式为unixtime+'00000'+rand(0,99999)示例:156456471220505036
                    long msgid = (long)st.TotalMilliseconds * 100000 + rd.Next(0, 99999);
                    // The id uses the same millisecond-times-100000-plus-random scheme as text
                    // messages and becomes both the packet and bubble id.
                    packet.msgid = Convert.ToInt64(msgid).ToString();
                    packet.msgType = content.StrIMMsgType;//消息类型
                    packet.sessionId = vm.SessionId;
                    content.StrIMID = msgid.ToString();
                    // FileInfo is refilled from the upload result, so sourcepath now holds the
                    // server path instead of the local file.
                    info.sourceuid = UoloadVm.m_strid;
                    info.sourcepath = UoloadVm.m_strFilePath;
                    info.filesuffix = UoloadVm.m_strFileType;
                    info.filename = UoloadVm.m_strFileName;
                    info.filesize = UoloadVm.m_iSize;
                    info.sessionId = packet.sessionId;
                    info.msgid = msgid.ToString();
                    info.fileicon = UoloadVm.m_strFileIcon;
                    content.FileInfo = info;
                    // The packet body is JSON with fileUrl, fileName, fileSize, fileIconUrl,
                    // fileExt and id, the keys FunAnalysisAppFileAndImg reads back from received
                    // messages.
                    JObject jtoken = new JObject();
                    jtoken["fileUrl"] = content.FileInfo.sourcepath;
                    jtoken["fileName"] = content.FileInfo.filename;
                    jtoken["fileSize"] = content.FileInfo.filesize;
                    jtoken["fileIconUrl"] = content.FileInfo.fileicon;
                    jtoken["fileExt"] = content.FileInfo.filesuffix;
                    jtoken["id"] = content.FileInfo.sourceuid;
                    packet.msg = jtoken.ToString();
                    // The resource row is written first, then the message row and the session
                    // preview, and only then is the send event raised.
                    RSSQLLiteController.InsertToResTabel(content.FileInfo);
                    // The download handler lets the sender's own bubble fetch the uploaded file
                    // through the shared download model.
                    content.DownloadBtnClicked += RSDownloadModel.GetInstance().IMResDownloadBtnClicked;
                    // Members minus one, or 1 when no member list is loaded.
                    var userczntB = vm.SettingsVM.ObsSettingsGroupUsers.Count > 0 ? vm.SettingsVM.ObsSettingsGroupUsers.Count - 1 : 1;
                    RSSQLLiteController.InsertToMessageListTabel(packet, userczntB);//发送结果无返回
                    // latestContent receives the resource-string preview set earlier, not the file
                    // name.
                    RSSQLLiteController.UpdateTabelTemplete("SessionListTable", "latestContent", vm.StrContent, "sessionId", vm.SessionId);
                    (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.IMSendMsgEvent, packet);
                    (this.MainView.ChatView.Child as RSChatViewControl).ChatContentView.Dispatcher.BeginInvoke(new Action(() =>
                      {
                          (this.MainView.ChatView.Child as RSChatViewControl).ChatContentView.scrView.ScrollToEnd();
                      }));
                }
                else
                {
                    // When the upload returns null, the message is still stored with a new id, the
                    // local path as body and size 0, but no send event is raised.
                    System.Random rd = new System.Random();
                    TimeSpan st = DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0);
                    //本地msgid该格式用于消息回执并用于当前设备同步，class不变，格式为unixtime+'00000'+rand(0,99999)示例:156456471220505036
                    long msgid = (long)st.TotalMilliseconds * 100000 + rd.Next(0, 99999);
                    packet.msgid = Convert.ToInt64(msgid).ToString();
                    packet.msgType = content.StrIMMsgType;//消息类型
                    packet.sessionId = vm.SessionId;
                    // The body stays the local path, which the resend branch reads to upload the
                    // file again.
                    content.StrIMContent = filename;
                    content.StrIMID = msgid.ToString();
                    packet.msg = filename;
                    // SendTimeOut 0 is the same value ReSendIMMsgBtnClicked sets when a retried
                    // upload fails.
                    content.SendTimeOut = 0;
                    info.sourceuid = null;
                    info.sourcepath = null;
                    info.filesuffix = null;
                    // FileInfo is the same info object, so the nulls, the file name and the zero
                    // size set here are what InsertToResTabel stores.
                    info.filename = filename;
                    info.filesize = 0;
                    info.sessionId = packet.sessionId;
                    info.msgid = msgid.ToString();
                    info.fileicon = null;
                    RSSQLLiteController.InsertToResTabel(content.FileInfo);
                    var userczntD = vm.SettingsVM.ObsSettingsGroupUsers.Count > 0 ? vm.SettingsVM.ObsSettingsGroupUsers.Count - 1 : 1;
                    RSSQLLiteController.InsertToMessageListTabel(packet, userczntD);//发送结果无返回
                    RSSQLLiteController.UpdateTabelTemplete("SessionListTable", "latestContent", vm.StrContent, "sessionId", vm.SessionId);
                }
            });
        }

        /// <summary>
        /// 获取查看已读回调
        /// </summary>
        public void QueryReadedClicked(object obj)
        {
            // Only bubbles whose StrIMID parses as a long open the receiver list; any other id
            // returns with nothing shown.
            var vm = obj as RSIMContentItemViewModel;
            long tmpIMID = 0;
            if (!Int64.TryParse(vm.StrIMID, out tmpIMID))
                return;
            // Receiver data comes from the local read table, which InsertToMessageReadedTable
            // fills when a message is sent.
            RSIMMessageReceiverListViewModel model = RSSQLLiteController.GetReadedInfoByMsgIdFromMessageReadedTable(tmpIMID) as RSIMMessageReceiverListViewModel;

            // The window comes from GetInstance and is placed next to the mouse cursor.
            var win = RSIMMessageReceiverListWindow.GetInstance();
            Win32Api.POINT itemp = new Win32Api.POINT();
            // GetCursorPos gives the cursor in screen pixels, and that point anchors the window.
            Win32Api.GetCursorPos(out itemp);
            Point mousePoint = new Point(itemp.X, itemp.Y);
            foreach (var item in Application.Current.Windows)
            {
                if (item.GetType() == typeof(RSMainViewWindow))
                {
                    mousePoint = (item as Window).TranslatePoint(mousePoint, item as Window);
                    break;
                }
            }
            // The window sits left of the cursor, centred on it vertically and clamped at 0; a
            // cursor Y of 100 and a height of 400 give -100, which becomes 0.
            win.Left = mousePoint.X - win.Width;
            win.Top = ((mousePoint.Y - (win.Height / 2)) < 0) ? 0 : (mousePoint.Y - (win.Height / 2));
            // If the bottom would reach the working-area height of the primary screen, Top is
            // pulled up; a working height of 1040 and a window height of 400 give Top 640.
            if (win.Top + win.Height >= System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height)
            {
                win.Top = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - win.Height;
            }
            // The window is bound to the read-table data, kept topmost and shown without blocking.
            win.DataContext = model;
            win.Topmost = true;
            win.Show();
        }

        /// <summary>
        /// 重新发送按钮回调函数
        /// </summary>
        /// <param name="sender"></param>
        public void ReSendIMMsgBtnClicked(object obj)
        {
            // Resend dispatches on the bubble's message type; types other than text, link, img,
            // file and video do nothing.
            var vm = obj as RSIMContentItemViewModel;
            if (vm.StrIMMsgType == "text" || vm.StrIMMsgType == "link")//文本消息、链接消息
            {
                RSShellData.RSIMSendPacket packet = new RSShellData.RSIMSendPacket();
                // The route comes from StrIMMsgCode and the target from StrMsgSource, both saved
                // on the bubble when it was first sent.
                if (vm.StrIMMsgCode.Contains("groups"))
                {
                    packet.IMtype = (int)(RSShellData.EnumSocketOpCodeClient.SOCKET_IM);
                    packet.IMtypeU = (int)(RSShellData.EnumIMMsgType.RSIMTypeGroupChat);
                    packet.msgCode = "groups";
                    packet.msgTo = vm.StrMsgSource;
                }
                else if (vm.StrIMMsgCode.Contains("o2os"))
                {
                    packet.IMtype = (int)(RSShellData.EnumSocketOpCodeClient.SOCKET_IM);
                    packet.IMtypeU = (int)(RSShellData.EnumIMMsgType.RSIMTypeP2PChat);
                    packet.msgCode = "o2os";
                    packet.msgTo = vm.StrMsgSource;
                }
                // The countdown restarts and the send time is renewed, while the original msgid is
                // kept so the server and the local row refer to one message.
                vm.SendTimeOut = 5;
                vm.SetTimer();
                vm.StrIMSendTimeStamp = RSShellFun.GetStrTimespamoNow();
                packet.msg = vm.StrIMContent.TrimEnd('\r', '\n');//消息内容
                packet.msgid = vm.StrIMID;//本地msgid,该格式用于消息回执并用于当前设备同步，class不变，格式为unixtime+'00000'+rand(0,99999)示例:156456471220505036
                packet.msgType = vm.StrIMMsgType;//消息类型
                packet.sessionId = vm.StrSessionId;
                // Only the stored send time changes; the row itself was written on the first send.
                RSSQLLiteController.UpdateTabelTemplete("MessageListTable", "sendTimeStamp", vm.StrIMSendTimeStamp, "msgid", vm.StrIMID);
                (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.IMSendMsgEvent, packet);
                return;
            }
            if (vm.StrIMMsgType == "img" || vm.StrIMMsgType == "file" || vm.StrIMMsgType == "video")
            {
                // Files are uploaded again on a thread-pool thread, with a fresh FileInfo and
                // localid built from the local path kept in StrIMContent.
                System.Threading.ThreadPool.QueueUserWorkItem(s =>
                {
                    var packet = new RSShellData.RSIMSendPacket();
                    if (vm.StrIMMsgCode.Contains("groups"))
                    {
                        packet.IMtype = (int)(RSShellData.EnumSocketOpCodeClient.SOCKET_IM);
                        packet.IMtypeU = (int)(RSShellData.EnumIMMsgType.RSIMTypeGroupChat);
                        packet.msgCode = "groups";
                        packet.msgTo = vm.StrMsgSource;
                    }
                    else if (vm.StrIMMsgCode.Contains("o2os"))
                    {
                        packet.IMtype = (int)(RSShellData.EnumSocketOpCodeClient.SOCKET_IM);
                        packet.IMtypeU = (int)(RSShellData.EnumIMMsgType.RSIMTypeP2PChat);
                        packet.msgCode = "o2os";
                        packet.msgTo = vm.StrMsgSource;
                    }

                    // BReaded true and SendTimeOut 3 match the settings of a first file send.
                    vm.BReaded = true;
                    vm.SendTimeOut = 3;
                    vm.StrIMSendTimeStamp = RSShellFun.GetStrTimespamoNow();
                    var info = new RSShellData.IMResDbDownLoadInfo();
                    vm.FileInfo = info;
                    info.localpath = vm.StrIMContent;
                    info.localid = RSShellFun.NewUUID();
                    info.sourcepath = vm.StrIMContent;
                    vm.Progress = 0;
                    // The retry passes the same bubble to RSUploadRes, so progress shows on the
                    // existing message instead of a new one.
                    var UoloadVm = new RSUploadModel().RSUploadRes(vm.StrIMContent, vm.FileInfo.localid, vm);
                    if (null != UoloadVm)
                    {
                        // On success the packet keeps the original msgid and carries the same JSON
                        // body shape as a first send.
                        packet.msgid = vm.StrIMID;
                        packet.msgType = vm.StrIMMsgType;
                        packet.sessionId = vm.StrSessionId;
                        info.sourceuid = UoloadVm.m_strid;
                        info.sourcepath = UoloadVm.m_strFilePath;
                        info.filesuffix = UoloadVm.m_strFileType;
                        info.filename = UoloadVm.m_strFileName;
                        info.filesize = UoloadVm.m_iSize;
                        info.sessionId = packet.sessionId;
                        info.msgid = vm.StrIMID;
                        info.fileicon = UoloadVm.m_strFileIcon;
                        vm.FileInfo = info;
                        JObject jtoken = new JObject();
                        jtoken["fileUrl"] = vm.FileInfo.sourcepath;
                        jtoken["fileName"] = vm.FileInfo.filename;
                        jtoken["fileSize"] = vm.FileInfo.filesize;
                        jtoken["fileIconUrl"] = vm.FileInfo.fileicon;
                        jtoken["fileExt"] = vm.FileInfo.filesuffix;
                        jtoken["id"] = vm.FileInfo.sourceuid;
                        packet.msg = jtoken.ToString();

                        RSSQLLiteController.InsertToResTabel(vm.FileInfo);
                        vm.DownloadBtnClicked += RSDownloadModel.GetInstance().IMResDownloadBtnClicked;
                        // Only the send time of the existing row is refreshed; no new message row
                        // is inserted on retry.
                        RSSQLLiteController.UpdateTabelTemplete("MessageListTable", "sendTimeStamp", vm.StrIMSendTimeStamp, "msgid", vm.StrIMID);
                        (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.IMSendMsgEvent, packet);
                    }
                    else
                    {
                        // A failed retry sets SendTimeOut to 0 and sends nothing.
                        vm.SendTimeOut = 0;
                    }
                });
            }
        }

        /// <summary>
        /// 移除管理员回调
        /// </summary>
        /// <param name="obj"></param>
        public async void RemoveManagerClicked(object svm)
        {
            // The manager's local MemberWeight changes only after the server removes the role.
            var vm = svm as RSIMUsersInfoViewModel;
            if (await this.model.HttpRemoveManagerFromGroup(vm))
            {
                // MemberWeight 1 is written directly; FunSyncManagerCount then counts only members
                // whose weight equals Manager.
                vm.MemberWeight = 1;//移除管理员
                // The settings model is read from the page currently in the settings drawer, so
                // the manager page must still be shown when the request returns.
                this.FunSyncManagerCount((((this.MainView.ChatView.Child as RSChatViewControl).Drawer.FramePage.Content as Page)).DataContext as RSChatSessionItemSettingsViewModel);
            }
        }

        /// <summary>
        /// 添加管理员点击回调
        /// </summary>
        /// <param name="obj">用户会话设置模块的VM</param>
        public async void AddManagersClicked(object svm)
        {
            // Builds a multi-select list from the group members, with current managers pre-checked
            // and the owner left out.
            var vm = svm as RSChatSessionItemSettingsViewModel;
            var usersWin = new RSSelectUsersWindow();
            usersWin.Owner = RSShellFun.GetAncestor<Window>(this.MainView);
            (usersWin.DataContext as RSSelectUsersViewModel).SelecterTemplate = "listbox";
            (usersWin.DataContext as RSSelectUsersViewModel).WinTitle = Application.Current.FindResource("SelectUsersControlTitleIMAddGroupManage").ToString();
            var pathItem = new RSBreadCrumbItemViewModel();
            // The breadcrumb shows the title of the session currently in the chat content view.
            pathItem.StrPath = (((this.MainView.ChatView.Child as RSChatViewControl).ChatContentView.DataContext as RSChatSessionItemViewModel).StrTitle);
            pathItem.PathEnd = true;
            (usersWin.DataContext as RSSelectUsersViewModel).ObsBreadCrumbPath.Add(pathItem);

            foreach (var item in vm.ObsSettingsGroupUsers)
            {   //群成员
                var uci = new RSSelectUsersItemInfoViewModel();
                uci.ItemInfo.ItemID = item.UserID.ToString();
                uci.ItemInfo.ItemName = item.StrName;
                uci.ItemInfo.UserHead = item.ImgHeader;
                //将管理员设置为选中状态
                if ((int)RSShellData.EnumIMGroupPermission.Manager == item.MemberWeight)
                {
                    uci.BChecked = true;
                    uci.IsRequester = true;
                    (usersWin.DataContext as RSSelectUsersViewModel).ObsSelectItem.Add(uci);
                }
                //屏蔽群主
                if ((int)RSShellData.EnumIMGroupPermission.GroupOwner == item.MemberWeight)
                {
                    continue;
                }
                (usersWin.DataContext as RSSelectUsersViewModel).NodeVM.ObsItemNode.Add(uci);
            }
            var btnRet = usersWin.ShowDialog();
            // Only a dialog closed with a true result continues.
            if (btnRet.Value)
            {
                var retVm = usersWin.DataContext as RSSelectUsersViewModel;
                // More than 12 selected entries is refused with a tip, and exactly 12 is allowed;
                // the preselected existing managers count toward the limit.
                if ((usersWin.DataContext as RSSelectUsersViewModel).SelecterTemplate == "listbox" &&
                    (usersWin.DataContext as RSSelectUsersViewModel).ObsSelectItem.Count > 12)
                {
                    CallMessageWin(Application.Current.FindResource("IMSetManageErr").ToString(), false);
                    return;
                }
                // The whole selection is sent; on success each selected member, matched by UserID
                // text against ItemID, becomes Manager locally.
                if (await this.model.HttpAddManagersToGroup(vm.GroupId,retVm.ObsSelectItem))
                {
                    foreach (var item in retVm.ObsSelectItem)
                    {
                        foreach (var i in vm.ObsSettingsGroupUsers)
                        {
                            if (i.UserID.ToString() == item.ItemInfo.ItemID)
                            {
                                i.MemberWeight = ((int)RSShellData.EnumIMGroupPermission.Manager);//从群员到管理员
                                break;
                            }
                        }
                    }
                    // The count is recomputed from MemberWeight after the local updates.
                    this.FunSyncManagerCount(vm);
                }
            }
        }

        /// <summary>
        /// 添加成员回调函数
        /// </summary>
        /// <param name="obj"></param>
        public void AddUsersClicked(object svm)
        {
            var vm = svm as RSChatSessionItemSettingsViewModel;
            RSAddressListCreateGroupWindow win = new RSAddressListCreateGroupWindow();
            // The group id and current members are handed to the create-group window so it works
            // on this group; the dialog result is not used.
            win.SetIsSelectedUser(vm.GroupId, vm.ObsSettingsGroupUsers);
            win.Owner = RSShellFun.GetAncestor<Window>(this.MainView);
            var ret = win.ShowDialog();
        }

        /// <summary>
        /// 转让群回调
        /// </summary>
        /// <param name="obj"></param>
        public async void TransferGroup(object svm)
        {
            // Single-check selection over every member except the owner.
            var vm = svm as RSChatSessionItemSettingsViewModel;
            var usersWin = new RSSelectUsersWindow();
            usersWin.Owner = RSShellFun.GetAncestor<Window>(this.MainView);
            (usersWin.DataContext as RSSelectUsersViewModel).SelecterTemplate = "listboxSingleCheck";
            (usersWin.DataContext as RSSelectUsersViewModel).WinTitle = Application.Current.FindResource("SelectUsersControlTitleIMTransferGroup").ToString();
            var pathItem = new RSBreadCrumbItemViewModel();
            pathItem.StrPath = (((this.MainView.ChatView.Child as RSChatViewControl).ChatContentView.DataContext as RSChatSessionItemViewModel).StrTitle);
            pathItem.PathEnd = true;
            (usersWin.DataContext as RSSelectUsersViewModel).ObsBreadCrumbPath.Add(pathItem);

            foreach (var item in vm.ObsSettingsGroupUsers)
            {   //群成员
                var uci = new RSSelectUsersItemInfoViewModel();
                uci.ItemInfo.ItemID = item.UserID.ToString();
                uci.ItemInfo.ItemName = item.StrName;
                uci.ItemInfo.UserHead = item.ImgHeader;
                if ((int)RSShellData.EnumIMGroupPermission.GroupOwner == item.MemberWeight)
                {
                    continue;
                }
                (usersWin.DataContext as RSSelectUsersViewModel).NodeVM.ObsItemNode.Add(uci);
            }
            var btnRet = usersWin.ShowDialog();
            if (btnRet.Value)
            {
                // An empty selection after OK sends nothing; only the first selected item's id is
                // passed to HttpTransferGroup.
                if ((usersWin.DataContext as RSSelectUsersViewModel).ObsSelectItem.Count > 0)
                {
                    // Local permissions are not changed here, whatever the request returns.
                    await this.model.HttpTransferGroup(vm.GroupId, (usersWin.DataContext as RSSelectUsersViewModel).ObsSelectItem[0].ItemInfo.ItemID);
                }
            }
        }

        /// <summary>
        /// 移除用户回调函数
        /// </summary>
        /// <param name="obj"></param>
        public void RemoveUsersClicked(object svm)
        {
            // The confirmation text is formatted with the member's name, and removal only starts
            // after the box returns true.
            var vm = svm as RSIMUsersInfoViewModel;
            if (CallMessageBox(Application.Current.FindResource("IMSettingsGroupRemoveUser").ToString()
                , Application.Current.FindResource("IMSettingsCheckMsgBoxOk").ToString()
                , Application.Current.FindResource("IMSettingsCheckMsgBoxCannel").ToString()
                , String.Format(Application.Current.FindResource("IMSettingsGroupRemoveUserCheckMsgBox").ToString(), vm.StrName)
                , "../Image/Res/ImgWarningYellow.png"))
            {
                // FunGroupRemoveUser does the server call and removes the member locally on
                // success.
                this.FunGroupRemoveUser(vm);
            }
        }

        /// <summary>
        /// 更改群头像回调
        /// </summary>
        /// <param name="obj"></param>
        public void ChangeGroupHeadClicked(object svm)
        {
            // Opens the image cutter topmost; only an OK result passes its saved path to
            // ChangeGroupIcon.
            var vm = svm as RSChatSessionItemViewModel;
            RSCutImageWindow win = new RSCutImageWindow();
            win.Topmost = true;
            var ret = win.ShowDialog();
            if (ret.Value)
            {
                this.model.ChangeGroupIcon(vm, win.SavePath);
            }
        }

        /// <summary>
        /// 创建群聊呼出用户数据
        /// </summary>
        public void AddUsersToCreateGroupClicked(object svm)
        {
            // Opens the create-group window with the given user selected in advance, as used from
            // one-to-one chats.
            var vm = svm as RSIMUsersInfoViewModel;
            RSAddressListCreateGroupWindow win = new RSAddressListCreateGroupWindow();
            win.SetIsSelectedUser(vm);
            win.Owner = RSShellFun.GetAncestor<Window>(this.MainView);
            win.ShowDialog();
        }

        /// <summary>
        /// 改名回调
        /// </summary>
        /// <param name="obj"></param>
        public async void ReNameEvent(object sender, RoutedEventArgs e)
        {
            // The control's Name picks the branch: "ReName" changes this user's nickname in the
            // group, "ReNameGroup" renames the group, and any other name does nothing.
            var vmc = sender as RSReNameControl;
            if (vmc.Name == "ReName")
            {   //重命名个人昵称
                var vm = vmc.DataContext as RSChatSessionItemSettingsFunctionButtonViewModel;
                if (await this.model.SettingsGroupUserReNikeName(vm.StrNickName, vm.GroupId))
                {
                    // On success the nickname is applied to the selected session's settings and
                    // user name, its stored messages and its loaded bubbles.
                    var sessionvm = (this.MainView.ChatSessionView.chatlist.SelectedItem as RSChatSessionItemViewModel);
                    sessionvm.SettingsVM.StrNickName = vm.StrNickName;
                    sessionvm.StrUserName = vm.StrNickName;
                    var wherecmd = new string[] { "sessionId", "senderId" };
                    var cmd = new object[] { sessionvm.SessionId, RSShellData.g_UserID };
                    // The update matches both sessionId and senderId, so only this user's rows in
                    // this session change.
                    RSSQLLiteController.UpdateTabelTempleteWhereAnd("MessageListTable", "senderName", sessionvm.StrUserName, wherecmd, cmd);
                    foreach (var item in sessionvm.IMVM.ObsIMChatContent)
                    {   //只改变自己已发送的消息内容
                        // Only bubbles whose IMSenderID is this user are renamed; other people's
                        // messages keep their names.
                        if (item.IMSenderID == RSShellData.g_UserID)
                        {
                            item.StrOwnerName = sessionvm.StrUserName;
                        }
                    }
                }

            }
            else if (vmc.Name == "ReNameGroup")
            {   //重命名讨论组名称
                var vm = vmc.DataContext as RSChatSessionItemViewModel;
                // The title already holds the new name from the control; the request's result is
                // not checked here.
                await this.model.SettingsGroupReName(vm.StrTitle, vm.GroupId);
            }
        }

        /// <summary>
        /// 选择设置列表某一选项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void SettingsItemSelectd(object sender, RoutedEventArgs e)
        {
            // The page's DataContext may be a session or a settings view model, and each handler
            // checks for the type it needs.
            var vm = (sender as Page).DataContext;
            var vm1 = ((RSSettingsPageReportItemClickedRoutedEventArgs)e).ItemDataContent as RSChatSessionItemSettingsFunctionButtonViewModel;

            // NavigationBtn does not return, so the checks below still run but cannot match the
            // same BtnType.
            if (vm1.BtnType == RSShellData.EnumChatSessionSettingsButtonType.NavigationBtn)
            {   //人员管理选项 进入下一层级
                this.SettingsPageNavigationBtn(vm);
            }
            if (vm1.BtnType == RSShellData.EnumChatSessionSettingsButtonType.NavigationBtnNoHeadImg)
            {
                this.NavigationBtnClick(vm, vm1);
                return;
            }
            //选项，第一类同步双端选项开关
            if (vm1.BtnType == RSShellData.EnumChatSessionSettingsButtonType.CheckBoxBtn)
            {
                this.CheckBoxBtnClickADateSync(vm, vm1);
                return;
            }
            if (vm1.BtnType == RSShellData.EnumChatSessionSettingsButtonType.TextBtn)
            {   //按钮
                this.TextBtnClick(vm, vm1);
            }
        }

        /// <summary>
        /// 返回设置列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnSettingBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Both drawer frames are stepped back when they have history, so one handler serves
            // both the settings drawer and the notice drawer.
            if ((this.MainView.ChatView.Child as RSChatViewControl).Drawer.FramePage.CanGoBack)
            {
                (this.MainView.ChatView.Child as RSChatViewControl).Drawer.FramePage.GoBack();
            }
            if ((this.MainView.ChatView.Child as RSChatViewControl).DrawerNotice.FramePage.CanGoBack)
            {
                (this.MainView.ChatView.Child as RSChatViewControl).DrawerNotice.FramePage.GoBack();
            }
        }

        /// <summary>
        /// 选项回调函数-跳转二层设置页面
        /// </summary>
        /// <param name="vm"></param>
        public void SettingsPageNavigationBtn(object svm)
        {
            // Only a session view model opens the permission page; a new settings model is built
            // for it with the session's group id.
            if (svm.GetType() == typeof(RSChatSessionItemViewModel))
            {
                var sgpp = new RSSettingGroupPermissionPage();
                sgpp.SettingsItemSelectd += this.SettingsItemSelectd;
                var siteVm = new RSChatSessionItemSettingsViewModel();
                siteVm.GroupId = (svm as RSChatSessionItemViewModel).GroupId;
                siteVm.ChatSessionType = RSShellData.EnumChatSessionType.Group;
                var sitestvm = new RSChatSessionItemSettingsFunctionButtonViewModel();
                // The switch's display text is also its key, since CheckBoxBtnClickADateSync
                // matches buttons by StrSettingName.
                sitestvm.StrSettingName = Application.Current.FindResource("IMMutedAll").ToString();
                sitestvm.StrSettingTip = Application.Current.FindResource("IMMutedAllTip").ToString();
                // The mute-all switch starts checked when the status is "2", the value
                // FunbannedGroup writes when it is switched on.
                sitestvm.BChecked = (svm as RSChatSessionItemViewModel).SessionStatus == 2.ToString();
                sitestvm.BtnType = RSShellData.EnumChatSessionSettingsButtonType.CheckBoxBtn;
                var sitesvm = new RSChatSessionItemSettingsFunctionButtonViewModel();
                sitesvm.StrSettingName = Application.Current.FindResource("IMSetManage").ToString();
                sitesvm.BChecked = false;
                sitesvm.BtnType = RSShellData.EnumChatSessionSettingsButtonType.NavigationBtnNoHeadImg;
                var sitettvm = new RSChatSessionItemSettingsFunctionButtonViewModel();
                sitettvm.StrSettingName = Application.Current.FindResource("IMTransferGroup").ToString();
                sitettvm.BChecked = false;
                sitettvm.BtnType = RSShellData.EnumChatSessionSettingsButtonType.NavigationBtnNoHeadImg;
                siteVm.ObsPermissionSettingsItem.Add(sitestvm);
                // Owners also get the manage-admins and transfer entries; other roles see only
                // mute-all.
                if ((svm as RSChatSessionItemViewModel).SettingsVM.GroupPermission == RSShellData.EnumIMGroupPermission.GroupOwner)
                {   //群主才有权限，添加8.2.0设置相关功能
                    siteVm.ObsPermissionSettingsItem.Add(sitesvm);
                    siteVm.ObsPermissionSettingsItem.Add(sitettvm);
                }
                // The collection itself is assigned, not copied, so member changes made elsewhere
                // show on this page.
                siteVm.ObsSettingsGroupUsers = (svm as RSChatSessionItemViewModel).SettingsVM.ObsSettingsGroupUsers;
                sgpp.DataContext = siteVm;
                // The page is pushed onto the session's own settings drawer, where the back
                // handler can return from it.
                sgpp.BackClick += BtnSettingBack_MouseLeftButtonDown;
                (svm as RSChatSessionItemViewModel).UCChatView.Drawer.FramePage.Navigate(sgpp);
            }
        }

        /// <summary>
        /// 选项回调函数-选项，第一类同步双端选项开关
        /// </summary>
        /// <param name="vm"></param>
        public void CheckBoxBtnClickADateSync(object vm, RSChatSessionItemSettingsFunctionButtonViewModel btnvm)
        {
            // Switches are matched by their displayed resource text, so these lookups must return
            // the same strings used when the buttons were built.
            if (btnvm.StrSettingName == Application.Current.FindResource("IMTopMsgNavBtn").ToString())
            {   //会话设置 - 会话置顶
                if (vm.GetType() == typeof(RSChatSessionItemViewModel))
                {
                    // Pin and mute act on session view models only; the same call is used by the
                    // context menu.
                    this.FunSessionTop(vm as RSChatSessionItemViewModel);
                }
                return;
            }
            if (btnvm.StrSettingName == Application.Current.FindResource("IMMsgDisturb").ToString())
            {   //会话设置 - 消息免打扰
                if (vm.GetType() == typeof(RSChatSessionItemViewModel))
                {
                    this.FunSessiondisturb(vm as RSChatSessionItemViewModel);
                }
                return;
            }
            // Mute-all is handled only for the settings model built in SettingsPageNavigationBtn.
            if (btnvm.StrSettingName == Application.Current.FindResource("IMMutedAll").ToString())
            {   //群必填 - 全体禁言
                if (vm.GetType() == typeof(RSChatSessionItemSettingsViewModel))
                {
                    this.FunbannedGroup(vm as RSChatSessionItemSettingsViewModel, btnvm);
                }
                return;
            }
            if (btnvm.StrSettingName == Application.Current.FindResource("IMManageBtn").ToString()) //暂时屏蔽按钮
            {   //群必填 - 显示群成员昵称
                return;
            }
        }

        /// <summary>
        /// 选项回调函数-添加群成员
        /// </summary>
        /// <param name="vm"></param>
        public void NavigationBtnClick(object vm, RSChatSessionItemSettingsFunctionButtonViewModel btnvm)
        {
            // Navigation entries are also matched by display text; the add-member window is owned
            // by the main window and opened modally.
            if (btnvm.StrSettingName == Application.Current.FindResource("IMSettingsAddNewUsers").ToString())
            {   //群必填 - 添加新的群成员
                var vmssi = vm as RSChatSessionItemViewModel;
                var winaddnewg = new RSAddressListCreateGroupWindow();
                winaddnewg.SetIsSelectedUser(vmssi);
                winaddnewg.Owner = RSShellFun.GetAncestor<Window>(this.MainView);
                winaddnewg.ShowDialog();
                return;
            }
            if (btnvm.StrSettingName == Application.Current.FindResource("IMSetManage").ToString())
            {   //跳转群管理相关界面
                // FunSetGroupMannagerPage acts only when given a settings view model.
                this.FunSetGroupMannagerPage(vm);
                return;
            }
            if (btnvm.StrSettingName == Application.Current.FindResource("IMTransferGroup").ToString())
            {   //群转让设置
                // TransferGroup is async void, so this returns before the selection window closes.
                this.TransferGroup(vm);
                return;
            }
        }

        /// <summary>
        /// 选项回调函数-按钮4个
        /// </summary>
        /// <param name="vm"></param>
        public void TextBtnClick(object vm, RSChatSessionItemSettingsFunctionButtonViewModel btnvm)
        {
            // vmssi is used for the owner check; the other branches cast vm again.
            var vmssi = vm as RSChatSessionItemViewModel;
            if (btnvm.StrSettingName == Application.Current.FindResource("IMSettingsClearChatRecord").ToString())
            {   //清空聊天记录
                if (CallMessageBox(Application.Current.FindResource("IMSettingsClearChatRecord").ToString()
                    , Application.Current.FindResource("IMSettingsCheckMsgBoxOk").ToString()
                    , Application.Current.FindResource("IMSettingsCheckMsgBoxCannel").ToString()
                    , Application.Current.FindResource("IMSettingsClearChatRecordCheckMsgBox").ToString()
                    , "../Image/Res/ImgWarningYellow.png"))
                {
                    // History is cleared only after the confirmation box returns true.
                    this.FunClearMessageList(vm as RSChatSessionItemViewModel);
                }
                return;
            }
            if (btnvm.StrSettingName == Application.Current.FindResource("IMSettingsLeaveGroup").ToString())
            {   //退出讨论组 - 群主需要转让群才可以退出群

                // Owners are stopped with a tip before any dialog, because they must transfer the
                // group first.
                if (vmssi.SettingsVM.GroupPermission == RSShellData.EnumIMGroupPermission.GroupOwner)
                {
                    CallMessageWin(Application.Current.FindResource("IMSettingsLeaveGroupMustTransferGroupFirst").ToString()
                        , false);
                    return;
                }
                if (CallMessageBox(Application.Current.FindResource("IMSettingsLeaveGroup").ToString()
                    , Application.Current.FindResource("IMSettingsLeaveGroup").ToString()
                    , Application.Current.FindResource("IMSettingsCheckMsgBoxCannel").ToString()
                    , Application.Current.FindResource("IMSettingsLeaveGroupCheckMsgBox").ToString()
                    , "../Image/Res/ImgWarningYellow.png"))
                {
                    (vm as RSChatSessionItemViewModel).OperateQuiteOrBannedGroup = true;//退出群操作，防止list选中操作
                    // The flag is set before the request so that
                    // FunDisbandGroupAndOutGroup(string), when called for this selected session,
                    // skips its own dialog.
                    this.FunLeaveGroup(vm as RSChatSessionItemViewModel);
                }
                return;
            }
            if (btnvm.StrSettingName == Application.Current.FindResource("IMSettingsDisbandGroup").ToString())
            {   //解散讨论组
                if (CallMessageBox(Application.Current.FindResource("IMSettingsDisbandGroup").ToString()
                    , Application.Current.FindResource("IMSettingsDisbandGroup").ToString()
                    , Application.Current.FindResource("IMSettingsCheckMsgBoxCannel").ToString()
                    , Application.Current.FindResource("IMSettingsDisbandGroupCheckMsgBox").ToString()
                    , "../Image/Res/ImgWarningYellow.png"))
                {
                    (vm as RSChatSessionItemViewModel).OperateQuiteOrBannedGroup = true;//解散群操作，防止list选中操作
                    // Same flag, so the disband notice for this session does not raise a second
                    // dialog.
                    this.FunDisbandGroup(vm as RSChatSessionItemViewModel);
                }
                return;
            }
        }

        /// <summary>
        /// 群管理界面跳转
        /// </summary>
        /// <param name="vm"></param>
        private void FunSetGroupMannagerPage(object svm)
        {
            // Only a settings view model opens the manager page; its member list is replaced by
            // the one from the session on screen.
            if (svm.GetType() == typeof(RSChatSessionItemSettingsViewModel))
            {
                var gsmp = new RSGroupSetManagerPage();
                var chatViewVm = (this.MainView.ChatView.Child as RSChatViewControl).DataContext as RSChatSessionItemViewModel;
                (svm as RSChatSessionItemSettingsViewModel).ObsSettingsGroupUsers = chatViewVm.SettingsVM.ObsSettingsGroupUsers;
                (svm as RSChatSessionItemSettingsViewModel).AddManagersClicked -= this.AddManagersClicked;
                (svm as RSChatSessionItemSettingsViewModel).AddManagersClicked += this.AddManagersClicked;
                (svm as RSChatSessionItemSettingsViewModel).RemoveManagerClicked -= this.RemoveManagerClicked;
                (svm as RSChatSessionItemSettingsViewModel).RemoveManagerClicked += this.RemoveManagerClicked;
                // The manager count is computed before the page binds to the model.
                this.FunSyncManagerCount(svm as RSChatSessionItemSettingsViewModel);
                gsmp.DataContext = svm;
                // Handlers are removed before being added above, so repeated visits keep one
                // subscription each; the page itself is new every time.
                gsmp.BackClick += BtnSettingBack_MouseLeftButtonDown;
                chatViewVm.UCChatView.Drawer.FramePage.Navigate(gsmp);
            }
        }

        /// <summary>
        /// 同步管理员数量
        /// </summary>
        /// <param name="vm"></param>
        private void FunSyncManagerCount(RSChatSessionItemSettingsViewModel vm)
        {
            // Counts members whose MemberWeight equals Manager; the owner and ordinary members are
            // left out.
            int tmp = 0;
            foreach (var item in vm.ObsSettingsGroupUsers)
            {   //管理员
                if ((int)RSShellData.EnumIMGroupPermission.Manager ==
                    item.MemberWeight)
                {
                    tmp++;
                }
            }
            // ManagersCount is replaced with the fresh count each time rather than adjusted.
            vm.ManagersCount = tmp;
        }

        /// <summary>
        /// 移除会话
        /// </summary>
        /// <param name="vm"></param>
        public async void FunReMoveSession(RSChatSessionItemViewModel vm, bool bHideSession = false)
        {
            // With bHideSession the server hide request must succeed first; internal callers pass
            // false and skip it.
            if (bHideSession)
            {
                if (!await this.model.SetSessionHide(vm.SessionId, RSShellFun.ConterverSessionType(vm.ChatSessionType)))
                {
                    return;
                }
            }
            // The session's unread count leaves the global total at once, whether or not it was
            // muted.
            RSShellData.IunReadMsgCount -= vm.MessageCount;
            for (int s = 0; s < this.MainView.ChatSessionVM.ObsIMChatSession.Count; s++)
            {
                if (this.MainView.ChatSessionVM.ObsIMChatSession[s].SessionId == vm.SessionId)
                {
                    // If the removed session is selected, selection moves to the next visible
                    // session below it, else to the first visible one from the top; indexes assume
                    // chatlist items follow ObsIMChatSession order.
                    if (this.MainView.ChatSessionView.chatlist.SelectedIndex != -1
                 && this.MainView.ChatSessionView.chatlist.Items[this.MainView.ChatSessionView.chatlist.SelectedIndex] == this.MainView.ChatSessionVM.ObsIMChatSession[s])
                    {
                        bool isSelect = false;
                        for (int i = this.MainView.ChatSessionView.chatlist.SelectedIndex + 1; i < this.MainView.ChatSessionVM.ObsIMChatSession.Count; i++)
                        {
                            if (!this.MainView.ChatSessionVM.ObsIMChatSession[i].BHideSession)
                            {
                                // Setting SelectedIndex and calling SessionItemClicked together
                                // opens the new session's chat, just as a user click would.
                                this.MainView.ChatSessionView.chatlist.SelectedIndex = i;
                                this.SessionItemClicked(this.MainView.ChatSessionVM.ObsIMChatSession[i]);
                                isSelect = true;
                                break;
                            }
                        }
                        if (!isSelect)
                        {
                            // The search from the top stops when it reaches the current selection,
                            // which is not hidden yet; for A, B hidden, C with C removed, A is
                            // selected.
                            for (int i = 0; i < this.MainView.ChatSessionVM.ObsIMChatSession.Count; i++)
                            {
                                if (!this.MainView.ChatSessionVM.ObsIMChatSession[i].BHideSession)
                                {
                                    if (this.MainView.ChatSessionView.chatlist.SelectedIndex == i)
                                        break;
                                    this.MainView.ChatSessionView.chatlist.SelectedIndex = i;
                                    this.SessionItemClicked(this.MainView.ChatSessionVM.ObsIMChatSession[i]);
                                    isSelect = true;
                                    break;
                                }
                            }
                            if (!isSelect)
                            {
                                // With no visible session left, the removed session's chat control
                                // is collapsed instead of being replaced.
                                vm.UCChatView.Visibility = Visibility.Collapsed;
                            }
                        }
                    }
                    // The item stays in the collection and only its hidden flag is set and stored,
                    // so it still takes part in later sorts.
                    this.MainView.ChatSessionVM.ObsIMChatSession[s].BHideSession = true;
                    RSSQLLiteController.UpdateTabelTemplete("SessionListTable", "bHiddenSession", true, "sessionId", vm.SessionId);
                    break;
                }
            }
        }

        /// <summary>
        /// 群管理-群移除用户
        /// </summary>
        /// <param name="btnvm"></param>
        private async void FunGroupRemoveUser(RSIMUsersInfoViewModel vm)
        {
            // Settings are read from the chat view's drawer, so the member must belong to the
            // group currently on screen.
            var svm = ((this.MainView.ChatView.Child as RSChatViewControl).Drawer.DataContext as RSChatSessionItemViewModel).SettingsVM;
            // The first member with a matching UserID is removed after the server agrees; breaking
            // right after Remove stops the enumeration before the changed collection is read
            // again.
            if (await this.model.HttpRemoveUserFromGroup(vm))
            {
                foreach (var item in svm.ObsSettingsGroupUsers)
                {
                    if (item.UserID == vm.UserID)
                    {
                        svm.ObsSettingsGroupUsers.Remove(item);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 清除聊天记录-清除会话的历史消息列表
        /// </summary>
        /// <param name="btnvm"></param>
        private async void FunClearMessageList(RSChatSessionItemViewModel vm)
        {
            // Local rows and loaded bubbles are cleared only after the server deletes the record.
            if (await this.model.GroupDeleteSessionMsgRecord(vm.SessionId, RSShellFun.ConterverSessionType(vm.ChatSessionType)))
            {
                RSSQLLiteController.DeleteDateTabelTemplete("MessageListTable", "sessionId", vm.SessionId);
                vm.IMVM.ObsIMChatContent.Clear();
                // The session preview is emptied so the list no longer shows the last message.
                vm.StrContent = "";
            }
        }

        /// <summary>
        /// 退出群-退出讨论组
        /// </summary>
        /// <param name="btnvm"></param>
        private async void FunLeaveGroup(RSChatSessionItemViewModel vm)
        {
            // The loop only confirms that a session with this GroupId exists; the update and
            // removal use the passed session.
            if (await this.model.QuitGroupp(vm.GroupId))
            {
                foreach (var item in this.MainView.ChatSessionVM.ObsIMChatSession)
                {
                    if (item.GroupId == vm.GroupId)
                    {   //业务逻辑需要将session item移除聊天记录
                        var length = new string[] { "sessionStatus", "bHiddenSession" };
                        var cmd = new object[] { (int)RSShellData.RSIMSessionStatus.SessionStatusInvalid, 1 };
                        // The row is stored as SessionStatusInvalid with bHiddenSession 1, then
                        // FunReMoveSession hides it without a second server call.
                        RSSQLLiteController.UpdateTabelTemplete2Cols("SessionListTable", length, cmd, "sessionId", vm.SessionId);
                        this.FunReMoveSession(vm);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 解散群-解散讨论组
        /// </summary>
        /// <param name="btnvm"></param>
        private async void FunDisbandGroup(RSChatSessionItemViewModel vm)
        {
            // Same local steps as leaving, run after DisbandGroup succeeds.
            if (await this.model.DisbandGroup(vm.GroupId))
            {
                foreach (var item in this.MainView.ChatSessionVM.ObsIMChatSession)
                {
                    if (item.GroupId == vm.GroupId)
                    {   //业务逻辑需要将session item移除聊天记录
                        var length = new string[] { "sessionStatus", "bHiddenSession" };
                        var cmd = new object[] { (int)RSShellData.RSIMSessionStatus.SessionStatusInvalid, 1 };
                        RSSQLLiteController.UpdateTabelTemplete2Cols("SessionListTable", length, cmd, "sessionId", vm.SessionId);
                        this.FunReMoveSession(vm);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 群管理-群被解散
        /// </summary>
        /// <param name="msg"></param>
        public void FunDisbandGroupAndOutGroup(string msg)
        {
            // Acts on the selected session, not on one named by the message; msg fills both the
            // dialog title and the formatted text, and the answer is ignored.
            var groupvm = (this.MainView.ChatSessionView.chatlist.SelectedItem as RSChatSessionItemViewModel);
            if (!groupvm.OperateQuiteOrBannedGroup)
            {   //该标记用于主动退出群，集中处理，此处为点击移除按钮，触发移除消息框
                CallMessageBox(msg
                , Application.Current.FindResource("IMSettingsCheckMsgBoxOk").ToString()
                , Application.Current.FindResource("IMSettingsCheckMsgBoxCannel").ToString()
                , string.Format(Application.Current.FindResource("IMGroupMsgTip").ToString(), msg)
                , "../Image/Res/ImgWarningYellow.png");
            }
            // The session is hidden whether or not the dialog was shown.
            this.FunReMoveSession(groupvm);
        }

        /// <summary>
        /// 群管理-群被解散
        /// </summary>
        /// <param name="msg"></param>
        public async void FunDisbandGroupAndOutGroup(RSChatSessionItemViewModel vm, RSShellData.RSIMSessionStatus status)
        {
            // Shows a notice chosen by status and ignores the answer; SessionItemClicked calls
            // this after matching the status strings.
            if (status == RSShellData.RSIMSessionStatus.SessionStatusInvalid)
            {
                CallMessageBox(Application.Current.FindResource("IMGroupMsgTitle").ToString()
               , Application.Current.FindResource("IMSettingsCheckMsgBoxOk").ToString()
               , Application.Current.FindResource("IMSettingsCheckMsgBoxCannel").ToString()
               , string.Format(Application.Current.FindResource("IMGroupMsgTip").ToString(), Application.Current.FindResource("IMGroupMsgTitle").ToString())
               , "../Image/Res/ImgWarningYellow.png");
            }
            else if (status == RSShellData.RSIMSessionStatus.SessionStatusOutofGroup)
            {
                CallMessageBox(Application.Current.FindResource("IMGroupMsgOutTitle").ToString()
               , Application.Current.FindResource("IMSettingsCheckMsgBoxOk").ToString()
               , Application.Current.FindResource("IMSettingsCheckMsgBoxCannel").ToString()
               , string.Format(Application.Current.FindResource("IMGroupMsgOutTitle").ToString(), Application.Current.FindResource("IMGroupMsgTitle").ToString())
               , "../Image/Res/ImgWarningYellow.png");
            }
            else if (status == RSShellData.RSIMSessionStatus.SessionStatusQuitGroup)
            {
                CallMessageBox(Application.Current.FindResource("IMGroupMsgQuiteTitle").ToString()
               , Application.Current.FindResource("IMSettingsCheckMsgBoxOk").ToString()
               , Application.Current.FindResource("IMSettingsCheckMsgBoxCannel").ToString()
               , string.Format(Application.Current.FindResource("IMGroupMsgQuiteTitle").ToString(), Application.Current.FindResource("IMGroupMsgTitle").ToString())
               , "../Image/Res/ImgWarningYellow.png");
            }
            this.FunReMoveSession(vm);
            // The session is hidden locally first, then reported as removed to the server through
            // RemoveSessionChecked.
            await this.model.RemoveSessionChecked(vm.SessionId);
        }
       
        /// <summary>
        /// 群管理-群禁言
        /// </summary>
        /// <param name="btnvm"></param>
        private async void FunbannedGroup(RSChatSessionItemSettingsViewModel vm, RSChatSessionItemSettingsFunctionButtonViewModel bvm)
        {
            // Every session of this group whose status differs from the target, "2" when checked
            // and "1" when not, sends OnOffbannedGroup; a session already at the target sends
            // nothing.
            foreach (var item in this.MainView.ChatSessionVM.ObsIMChatSession)
            {
                if (item.GroupId == vm.GroupId)
                {
                    if (item.SessionStatus != (bvm.BChecked ? 2 : 1).ToString())
                    {
                        if (await this.model.OnOffbannedGroup(vm.GroupId))
                        {
                            // OnOffbannedGroup takes only the group id, so the target value comes
                            // from the comparison above and is applied only on success.
                            item.SessionStatus = (bvm.BChecked ? 2 : 1).ToString();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 置顶会话
        /// </summary>
        /// <param name="vm"></param>
        public async void FunSessionTop(RSChatSessionItemViewModel vm)
        {
            // A TopSessionTimeStamp of zero or less means not pinned: pinning sends 1, stores the
            // current time and relabels menu item 0, and unpinning sends 0 and resets the stamp to
            // 0.
            if (vm.TopSessionTimeStamp <= 0)
            {   //会话置顶 使用topsession字段，置顶排序：1.登录时同步排序 2.点击置顶或取消置顶记录时间并同步排序
                if (await this.model.SetSessionTop(vm.SessionId, 1, RSShellFun.ConterverSessionType(vm.ChatSessionType)))
                {
                    if (vm.ObsMenuItem.Count > 0)
                        vm.ObsMenuItem[0].MenuItemName = Application.Current.FindResource("IMUnTopMsg").ToString();
                    // The pin time serves as the sort key, so the most recently pinned session
                    // comes first.
                    vm.TopSessionTimeStamp = long.Parse(RSShellFun.GetStrTimespamoNow());
                    var strs = new string[] { "topsession", "lastOperateTimeStamp" };
                    var res = new object[] { vm.TopSessionTimeStamp, long.Parse(RSShellFun.GetStrTimespamoNow()) };
                    RSSQLLiteController.UpdateTabelTemplete2Cols("SessionListTable", strs, res, "sessionId", vm.SessionId);
                }
            }
            else
            {
                if (await this.model.SetSessionTop(vm.SessionId, 0, RSShellFun.ConterverSessionType(vm.ChatSessionType)))
                {
                    if (vm.ObsMenuItem.Count > 0)
                        vm.ObsMenuItem[0].MenuItemName = Application.Current.FindResource("IMTopMsg").ToString();
                    // Resetting to 0 puts the session back among the unpinned ones, which all
                    // share that value.
                    vm.TopSessionTimeStamp = 0;
                    var strs = new string[] { "topsession", "lastOperateTimeStamp" };
                    var res = new object[] { vm.TopSessionTimeStamp, long.Parse(RSShellFun.GetStrTimespamoNow()) };
                    RSSQLLiteController.UpdateTabelTemplete2Cols("SessionListTable", strs, res, "sessionId", vm.SessionId);
                }
            }
            // OrderByDescending is a stable sort, so unpinned sessions, all at 0, keep their
            // relative order below the pinned ones.
            var sessionvms = this.MainView.ChatSessionVM.ObsIMChatSession.ToList();
            sessionvms = sessionvms.OrderByDescending(o => o.TopSessionTimeStamp).ToList();
            for (int i = 0; i < sessionvms.Count(); i++)
            {
                // Items are moved one at a time so the bound ObservableCollection keeps the same
                // objects; pins 0, 50, 20 become 50, 20, 0 after two moves.
                var tmp = this.MainView.ChatSessionVM.ObsIMChatSession.IndexOf(sessionvms[i]);
                if (tmp != i)
                {   //存在排序不一致，重新排序
                    this.MainView.ChatSessionVM.ObsIMChatSession.Move(tmp, i);
                }
            }
        }

        /// <summary>
        /// 设置会话免打扰
        /// </summary>
        /// <param name="vm"></param>
        public async void FunSessiondisturb(RSChatSessionItemViewModel vm, bool bFromSocketMsg = false)
        {
            // bFromSocketMsg true applies a change pushed from another device without calling the
            // server; either way BDisturb is toggled, not set to a given value.
            bool httpResult = false;
            if (!bFromSocketMsg)
            {
                httpResult = await this.model.OnOffSessiondisturb(vm.SessionId);
            }
            else
            {   //socket下发，更换设备时操作不调用http
                httpResult = true;
            }
            if (httpResult)
            {
                // Unmuting adds the session's unread count back to the global total; muting
                // subtracts it and clamps the total at 0.
                if (vm.BDisturb)
                {
                    vm.BDisturb = false;
                    // Menu item 2 is relabelled only when at least three menu items exist.
                    if (vm.ObsMenuItem.Count >= 3)
                        vm.ObsMenuItem[2].MenuItemName = Application.Current.FindResource("IMMsgDisturb").ToString();
                    RSShellData.IunReadMsgCount += vm.MessageCount;
                }
                else
                {
                    vm.BDisturb = true;
                    if (vm.ObsMenuItem.Count >= 3)
                        vm.ObsMenuItem[2].MenuItemName = Application.Current.FindResource("IMMsgAllowNotice").ToString();
                    RSShellData.IunReadMsgCount -= vm.MessageCount;
                    if (RSShellData.IunReadMsgCount < 0)
                        RSShellData.IunReadMsgCount = 0;
                }
                // The new BDisturb value is stored only when the server call succeeded or the
                // change came from the socket.
                RSSQLLiteController.UpdateTabelTemplete("SessionListTable", "disturb", vm.BDisturb, "sessionId", vm.SessionId);
            }
        }

        /// <summary>
        /// 会话排序
        /// </summary>
        public void FunOrderSession()
        {
            // Sorts by last operation time, then stably by pin time, so pinned sessions come first
            // and unpinned ones, all at 0, keep last-operation order.
            var sessionvms = this.MainView.ChatSessionVM.ObsIMChatSession.ToList();
            sessionvms = sessionvms.OrderByDescending(o => o.LastOperateSessionTimeStamp).ToList();
            sessionvms = sessionvms.OrderByDescending(o => o.TopSessionTimeStamp).ToList();
            for (int i = 0; i < sessionvms.Count(); i++)
            {
                var tmp = this.MainView.ChatSessionVM.ObsIMChatSession.IndexOf(sessionvms[i]);
                if (tmp != i)
                {   //存在排序不一致，重新排序
                    // Moves rather than replacing the collection, so the bound list keeps its
                    // items and selection objects.
                    this.MainView.ChatSessionVM.ObsIMChatSession.Move(tmp, i);
                }
            } 
            //再次排序已置顶的列表，按最后操作时间
            sessionvms = sessionvms.Where(o => o.TopSessionTimeStamp > 0).OrderByDescending(o => o.LastOperateSessionTimeStamp).ToList();
            for (int i = 0; i < sessionvms.Count(); i++)
            {
                var tmp = this.MainView.ChatSessionVM.ObsIMChatSession.IndexOf(sessionvms[i]);
                if (tmp != i)
                {   //存在排序不一致，重新排序
                    this.MainView.ChatSessionVM.ObsIMChatSession.Move(tmp, i);
                }
            }
        }


        /// <summary>
        /// 继承MessageBoxNormalChanelOk、MessageBoxNormalChanelCannel获取按钮点击结果，提取到Controller中统一进行生成弹出
        /// </summary>
        /// <param name="title"></param>
        /// <param name="ok"></param>
        /// <param name="cannel"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        public bool CallMessageBox(string title, string ok, string cannel, string content, string img = "../Image/Res/Imglogo.png")
        {
            // Modal and topmost; the logo defaults to Imglogo.png and is drawn without stretching.
            var messageBoxConfirm = new RSMessageBoxNormalChanelOk();
            messageBoxConfirm.getViewModel().strTitle = title;
            messageBoxConfirm.getViewModel().strBtnOk = ok;
            messageBoxConfirm.getViewModel().strBtnCencel = cannel;
            messageBoxConfirm.getViewModel().strContent = content;
            messageBoxConfirm.getViewModel().ImgLogoVisibility = Visibility.Visible;
            messageBoxConfirm.getViewModel().strImgLogoPath = img;
            messageBoxConfirm.ImgLogo.Stretch = System.Windows.Media.Stretch.None;
            messageBoxConfirm.Topmost = true;
            // Returns true only when the dialog closes with a true result.
            return messageBoxConfirm.ShowDialog().Value;
        }

        /// <summary>
        /// 顶部提示窗口调用
        /// </summary>
        /// <param name="content"></param>
        /// <param name="ret"></param>
        public void CallMessageWin(string content, bool ret)
        {
            //弹出修改结果提示
            RSMessageWindow win = new RSMessageWindow();
            // The tip window is centred horizontally over the window that holds MainView, 20
            // pixels below its top, and shown modally.
            var strheader = content;
            win.Init(strheader, ret, true, 1);
            Window OwnerWindow = RSShellFun.GetAncestor<Window>(this.MainView);
            win.Left = OwnerWindow.Left + (OwnerWindow.Width - win.Width) / 2;
            win.Top = OwnerWindow.Top + 20;
            win.ShowDialog();
        }

        #region socket透传处理相关

        /// <summary>
        /// 解析socket消息
        /// </summary>
        /// <param name="msginfo"></param>
        /// <returns></returns>
        public bool FunAnalysisOutofGroupUserMySelf(RSShellData.RSIMRecvMessage msginfo)
        {
            // memberUserId is a comma-separated id list; it returns true when any entry parses to
            // g_UserID, and "12,,34" yields 12 and 34. Any exception, such as invalid JSON, gives
            // false.
            try
            {
                JObject res = JObject.Parse(msginfo.msg);
                var operateUserIDStr = RSShellFun.GetJTokenValue<string>(res, "memberUserId");
                var operateUserIDStrs = operateUserIDStr.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var strId in operateUserIDStrs)
                {
                    int tmp = 0;
                    // An entry that does not parse leaves tmp at 0 rather than being skipped.
                    Int32.TryParse(strId, out tmp);
                    if (tmp == RSShellData.g_UserID)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 解析socket消息
        /// </summary>
        /// <param name="msginfo"></param>
        /// <returns></returns>
        public string FunAnalysisGroupStatus(RSShellData.RSIMRecvMessage msginfo)
        {
            // Returns groupStatus as text, or null when msg cannot be parsed.
            try
            {
                JObject res = JObject.Parse(msginfo.msg);
                return RSShellFun.GetJTokenValue<string>(res, "groupStatus");
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 解析已读回执（同SendMessageToReaded：[{msgGId,msgSender}]），逐条更新已读人数，返回消息id
        /// </summary>
        /// <param name="msginfo"></param>
        /// <returns></returns>
        public List<string> FunAnalysisReadReceipt(RSShellData.RSIMRecvMessage msginfo)
        {
            var list = new List<string>();
            try
            {
                if (msginfo.msg == null || !msginfo.msg.TrimStart().StartsWith("["))
                    return list;
                foreach (JToken item in JArray.Parse(msginfo.msg))
                {
                    var msgid = item is JObject ? RSShellFun.GetJTokenValue<string>(item, "msgGId") : null;
                    if (msgid != null && RSSQLLiteController.UpdateMessageReadCount(msgid))
                        list.Add(msgid);
                }
            }
            catch
            {
            }
            return list;
        }

        /// <summary>
        /// 解析模板消息内容
        /// </summary>
        /// <param name="msginfo"></param>
        /// <returns></returns>
        public string FunAnalysisAppContent(RSShellData.RSIMRecvMessage msginfo)
        {
            string tmpStr;
            // Template or appPush messages show their webContent, file and img show fixed resource
            // strings, and video and all other types show msg unchanged.
            if (msginfo.msgType == "tempt" || msginfo.msgCode == "appPush")
            {
                try
                {
                    JObject res = JObject.Parse(msginfo.msg);
                    tmpStr = RSShellFun.GetJTokenValue<string>(res, "webContent");
                }
                catch
                {
                    // When msg is not valid JSON, the raw text is shown instead of webContent.
                    tmpStr = msginfo.msg;
                }
                return tmpStr;
            }
            else if (msginfo.msgType == "file")
            {
                return Application.Current.FindResource("IMSendRes").ToString();
            }
            else if (msginfo.msgType == "img")
            {
                return Application.Current.FindResource("IMSendImg").ToString();
            }
            else
            {
                return msginfo.msg;
            }
        }

        /// <summary>
        /// 点击无权限弹出下载APP
        /// </summary>
        public void FunShowDrawerToDownloadApp()
        {
            (this.MainView.ChatView.Child as RSChatViewControl).ChatContentView.Dispatcher.BeginInvoke(new Action(() =>
            {
                (this.MainView.ChatView.Child as RSChatViewControl).Drawer.Width = 420;
                (this.MainView.ChatView.Child as RSChatViewControl).Drawer.Visibility = Visibility.Visible;
                // Runs on the chat view's dispatcher so socket threads can call it; the drawer is
                // widened to 420, shown, and given a new download-app page.
                var GotoDownloadMobileAppPage = new RSGoToDownloadMobileAppPage();
                (this.MainView.ChatView.Child as RSChatViewControl).Drawer.FramePage.Content = GotoDownloadMobileAppPage;
            }));
        }

        /// <summary>
        /// 解析模板消息内容和文件、图片类的消息内容
        /// </summary>
        /// <param name="msginfo"></param>
        /// <returns></returns>
        public void FunAnalysisAppTemplete(RSIMContentItemViewModel vm)
        {
            // Only "app" and "tempt" contents that pass IsJson are parsed into the item's existing
            // IMAppNoticeTemplete; any exception is swallowed, and fields already set stay in
            // place.
            try
            {
                if (null != vm.StrIMContent)
                {   //解析模板消息
                    if (vm.StrIMMsgType == "app" || vm.StrIMMsgType == "tempt")
                    {
                        if (!JsonSplit.IsJson(vm.StrIMContent))
                            return;
                        var tmp = vm.IMAppNoticeTemplete;
                        JObject res = JObject.Parse(vm.StrIMContent);
                        // Each field is read by key from the top-level object; showBayWindow later
                        // decides in FunShowNotifictionWindow whether a popup appears.
                        tmp.ShowBayWindow = RSShellFun.GetJTokenValue<bool>(res, "showBayWindow");
                        tmp.AppNoticeSchoolid = RSShellFun.GetJTokenValue<int>(res, "schoolId");
                        tmp.AppNoticeSenderId = RSShellFun.GetJTokenValue<int>(res, "senderId");
                        tmp.AppNoticeSourceType = RSShellFun.GetJTokenValue<string>(res, "sourceType");
                        tmp.AppNoticewebForwardUrl = RSShellFun.GetJTokenValue<string>(res, "webForwardUrl");
                        tmp.AppNoticeopenModel = RSShellFun.GetJTokenValue<string>(res, "openModel");
                        tmp.AppNoticeTitle = RSShellFun.GetJTokenValue<string>(res, "title");
                        tmp.AppNoticeSubTitle = RSShellFun.GetJTokenValue<string>(res, "secondTitle");
                        tmp.AppNoticeImg = RSShellFun.GetJTokenValue<string>(res, "picture"); //picture
                        tmp.AppNoticeContent = RSShellFun.GetJTokenValue<string>(res, "webContent");
                        var additionContents = RSShellFun.GetJTokenValue<JToken>(res, "additionContents");
                        // A present openModel selects the RSAppNoticeFrowardModelNew click
                        // handlers; otherwise the RSAppNoticeForwardModel ones are attached.
                        if (null != tmp.AppNoticeopenModel)
                        {   //2.9.05iOS、Android安全模式使用 兼容以前app
                            vm.AppNoticeBodyClicked += RSAppNoticeFrowardModelNew.GetInstance().BodyForwadUri;
                            vm.AppNoticeLeftBtnClicked += RSAppNoticeFrowardModelNew.GetInstance().LeftBtnForwadUri;
                            vm.AppNoticeRightBtnClicked += RSAppNoticeFrowardModelNew.GetInstance().RightBtnForwadUri;
                        }
                        else
                        {
                            vm.AppNoticeBodyClicked += RSAppNoticeForwardModel.GetInstance().BodyForwadUri;
                            vm.AppNoticeLeftBtnClicked += RSAppNoticeForwardModel.GetInstance().LeftBtnForwadUri;
                            vm.AppNoticeRightBtnClicked += RSAppNoticeForwardModel.GetInstance().RightBtnForwadUri;
                        }
                        // Keys get a full-width colon unless they already end with an ASCII or
                        // full-width one, so "Time" becomes "Time："; values lose their CR and LF
                        // characters.
                        if (null != additionContents)
                        {
                            for (int s = 0; s < additionContents.Count(); s++)
                            {
                                var item = new AdditionContent();
                                item.AppNoticeAdditionKey = RSShellFun.GetJTokenValue<string>(additionContents[s], "key");
                                if (!item.AppNoticeAdditionKey.EndsWith(":")
                                    && !item.AppNoticeAdditionKey.EndsWith("："))
                                {
                                    item.AppNoticeAdditionKey += "：";
                                }
                                item.AppNoticeAdditionValue = RSShellFun.GetJTokenValue<string>(additionContents[s], "value");
                                if (null != item.AppNoticeAdditionValue)
                                {
                                    item.AppNoticeAdditionValue = item.AppNoticeAdditionValue.Replace("\r", "");
                                    item.AppNoticeAdditionValue = item.AppNoticeAdditionValue.Replace("\n", "");
                                }
                                // Entries are appended to the template's list in their JSON order.
                                tmp.ObsAppNoticeAdditionContent.Add(item);
                            }
                        }
                        // Each comment entry is stored as its JSON ToString text.
                        var comments = RSShellFun.GetJTokenValue<JToken>(res, "comment");
                        if (null != comments)
                        {
                            for (int s = 0; s < comments.Count(); s++)
                            {
                                var item = comments[s].ToString();
                                tmp.ObsAppNoticeComment.Add(item);
                            }
                        }
                        // Action URLs fall back to webForwardUrl when forwardUrl is null.
                        var restemplete = RSShellFun.GetJTokenValue<JToken>(res, "actions");
                        if (restemplete != null)
                        {
                            for (int r = 0; r < restemplete.Count(); r++)
                            {
                                var ttmp = new IMAppActions();
                                ttmp.AppNoticeActionCode = RSShellFun.GetJTokenValue<string>(restemplete[r], "code");
                                ttmp.AppNoticeActionName = RSShellFun.GetJTokenValue<string>(restemplete[r], "name");
                                ttmp.AppNoticeActionforwardUrl = RSShellFun.GetJTokenValue<string>(restemplete[r], "forwardUrl");
                                if (ttmp.AppNoticeActionforwardUrl == null)
                                {
                                    ttmp.AppNoticeActionforwardUrl = RSShellFun.GetJTokenValue<string>(restemplete[r], "webForwardUrl");
                                }
                                tmp.ObsActions.Add(ttmp);
                            }
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// 图片文件类消息拦截
        /// </summary>
        /// <param name="msginfo"></param>
        /// <returns></returns>
        public void FunAnalysisAppFileAndImg(RSIMContentItemViewModel vm)
        {
            // For file, img and video contents that are JSON, attaches the download handler and
            // fills the existing FileInfo from the keys IMAddFileClick sends.
            try
            {
                if (null != vm.StrIMContent)
                {   //解析附件、图片类消息
                    if (vm.StrIMMsgType == "file" || vm.StrIMMsgType == "img" || vm.StrIMMsgType == "video")
                    {
                        if (!JsonSplit.IsJson(vm.StrIMContent))
                            return;
                        JObject res = JObject.Parse(vm.StrIMContent);
                        vm.DownloadBtnClicked += RSDownloadModel.GetInstance().IMResDownloadBtnClicked;
                        // FileInfo must already exist on the item; its session and message ids
                        // come from the bubble itself.
                        vm.FileInfo.sessionId = vm.StrSessionId;
                        vm.FileInfo.msgid = vm.StrIMID;
                        vm.FileInfo.sourcepath = RSShellFun.GetJTokenValue<string>(res, "fileUrl");
                        vm.FileInfo.filename = RSShellFun.GetJTokenValue<string>(res, "fileName");
                        vm.FileInfo.sourceuid = RSShellFun.GetJTokenValue<string>(res, "id");
                        vm.FileInfo.filesuffix = RSShellFun.GetJTokenValue<string>(res, "fileExt");
                        vm.FileInfo.filesize = RSShellFun.GetJTokenValue<long>(res, "fileSize");
                        vm.FileInfo.fileicon = RSShellFun.GetJTokenValue<string>(res, "fileIconUrl");
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// 会话列表图片文件类消息处理
        /// </summary>
        /// <param name="msginfo"></param>
        /// <returns></returns>
        public RSShellData.IMResDbDownLoadInfo FunAnalysisAppFileAndImg(string json)
        {
            // Always returns an object, left empty when json is null or not JSON, or partly filled
            // when parsing throws midway.
            var result = new RSShellData.IMResDbDownLoadInfo();
            try
            {
                if (null != json)
                {   //解析附件、图片类消息
                    if (!JsonSplit.IsJson(json))
                        return result;
                    JObject res = JObject.Parse(json);
                    result.sourcepath = RSShellFun.GetJTokenValue<string>(res, "fileUrl");
                    result.filename = RSShellFun.GetJTokenValue<string>(res, "fileName");
                    result.sourceuid = RSShellFun.GetJTokenValue<string>(res, "id");
                    result.filesuffix = RSShellFun.GetJTokenValue<string>(res, "fileExt");
                    result.filesize = RSShellFun.GetJTokenValue<long>(res, "fileSize");
                    result.filesuffix = RSShellFun.GetJTokenValue<string>(res, "filesuffix") ?? result.filesuffix;
                    return result;
                }
            }
            catch
            {

            }
            return result;
        }

        /// <summary>
        /// 处理显示提醒窗口逻辑
        /// </summary>
        /// <param name="vm"></param>
        public void FunShowNotifictionWindow(RSIMContentItemViewModel vm)
        {
            // A popup is raised only for templates flagged showBayWindow and only when
            // ReplaceIMNotificationList returns true.
            if (vm.IMAppNoticeTemplete.ShowBayWindow)
            {
                if (RSSQLLiteController.ReplaceIMNotificationList(vm))
                {
                    (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.RunNotificationWinEvent, vm);
                }
            }
        }

        /// <summary>
        /// 是否刷新工作台
        /// </summary>
        public void FunRefreshWorkBench(RSIMContentItemViewModel vm)
        {
            // Source types TASK and NOTICE, compared after ToUpper so case does not matter, raise
            // the same workbench refresh event; other types do nothing.
            if (vm.IMAppNoticeTemplete.AppNoticeSourceType.ToUpper() == "TASK")
            {
                (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.RefreshWorkBenchPageEvent, vm);
                return;
            }
            if (vm.IMAppNoticeTemplete.AppNoticeSourceType.ToUpper() == "NOTICE")
            {
                (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.RefreshWorkBenchPageEvent, vm);
                return;
            }
        }

        /// <summary>
        /// 时间戳转换为显示文本
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public string FunTimeConverter(string value)
        {
            // The value is in milliseconds and is divided by 1000 into seconds; a negative result
            // returns "error".
            var msgTimeStamp = long.Parse(value) / 1000;
            if (msgTimeStamp < 0)
                return "error";
            // The epoch is converted to local time and the seconds are added, so the displayed
            // hour follows the machine's time zone.
            var currentTime = TimeZone.CurrentTimeZone.ToLocalTime(DateTime.Now);
            //转换为本地时间
            var msgTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddSeconds(msgTimeStamp);
            var timeSpan = DateTime.Now - msgTime;
            // A message from an earlier calendar year shows the YearsMore resource.
            if ((currentTime.Year - msgTime.Year) > 0)
            {
                return Application.Current.FindResource("YearsMore").ToString();
            }
            else
            {
                if (timeSpan.TotalDays < 366)
                {
                    // Same-year messages show "MM-dd HH:mm", for example 3 March at 09:05 shows
                    // "03-03 09:05".
                    return string.Format("{0:D2}-{1:D2} {2:D2}:{3:D2}", msgTime.Month, msgTime.Day, msgTime.Hour, msgTime.Minute);
                }
                else
                {
                    return value;
                }
            }
        }

        /// <summary>
        /// 存量数据同步未读已读数量
        /// </summary>
        /// <param name="svm"></param>
        /// <param name="vm"></param>
        public void FunsyncunReadCnt(RSChatSessionItemViewModel svm, RSIMContentItemViewModel vm = null)
        {
            // Gives messages whose read and unread counts are both zero or less a default: read 0
            // and unread of members minus one for groups or 1 otherwise, so a 6-member group gives
            // 5.
            if (null == vm)
            {
                foreach (var item in svm.IMVM.ObsIMChatContent)
                {
                    if (item.MsgunreadCnt <= 0 && item.MsgreadCnt <= 0)
                    {
                        item.MsgreadCnt = 0;
                        if (svm.ChatSessionType == RSShellData.EnumChatSessionType.Group)
                        {
                            item.MsgunreadCnt = svm.SettingsVM.ObsSettingsGroupUsers.Count - 1;
                        }
                        else
                        {
                            item.MsgunreadCnt = 1;
                        }
                        var length = new string[] { "readCount", "unreadCount" };
                        var cmd = new object[] { item.MsgreadCnt, item.MsgunreadCnt };
                        // Each adjusted row is stored immediately with both counts, keyed by its
                        // message id.
                        RSSQLLiteController.UpdateTabelTemplete2Cols("MessageListTable", length, cmd, "msgid", item.StrIMID);
                    }
                }
            }
            else
            {
                // With one item given, only that item is checked instead of every loaded bubble.
                if (vm.MsgunreadCnt <= 0 && vm.MsgreadCnt <= 0)
                {
                    vm.MsgreadCnt = 0;
                    if (svm.ChatSessionType == RSShellData.EnumChatSessionType.Group)
                    {
                        vm.MsgunreadCnt = svm.SettingsVM.ObsSettingsGroupUsers.Count - 1;
                    }
                    else
                    {
                        vm.MsgunreadCnt = 1;
                    }
                    var length = new string[] { "readCount", "unreadCount" };
                    var cmd = new object[] { vm.MsgreadCnt, vm.MsgunreadCnt };
                    RSSQLLiteController.UpdateTabelTemplete2Cols("MessageListTable", length, cmd, "msgid", vm.StrIMID);
                }
            }
        }

        #endregion

        private delegate void AddItemDelegate();
        /// <summary>
        /// Lets BeginInvoke queue delegateSessionItemClicked together with its session argument.
        /// </summary>
        private delegate void AddItemDelegateObject(object ob);
    }

}
