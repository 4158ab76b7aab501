/*
 * Fills the settings view model of a group chat session with its entries: rename, group
 * management, pin, do-not-disturb, clear history and leave, plus disband for the group owner.
 * RSGroupSettingsAdapter implements ISettingsItemInterface and runs InitGroup on the application
 * dispatcher. Entries go into three lists on SettingsVM: general settings, permission settings and
 * special actions.
 */
using onlineClass.MainView.IMPage.ViewModel;
using static onlineClass.RSShellData;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace onlineClass.MainView.IMPage.Model
{
    public class RSGroupSettings
    {
        public RSGroupSettings()
        {
          

        }

        /// <summary>
        /// Checkbox states mirror the session. Pin is checked when TopSessionTimeStamp &gt; 0 (0
        /// gives unchecked, any positive stamp gives checked), and do-not-disturb copies BDisturb.
        /// The rename entry carries the current StrNickName and GroupId.
        /// </summary>
        public void InitGroup(RSChatSessionItemViewModel SessionItemVM)
        {
            // Only the settings view model's session type is assigned here.
            SessionItemVM.SettingsVM.ChatSessionType = EnumChatSessionType.Group;

            //修改群名称
            RSChatSessionItemSettingsFunctionButtonViewModel btnChangeGrpName = new RSChatSessionItemSettingsFunctionButtonViewModel()
            {
                SessionId = SessionItemVM.SessionId,
                StrSettingName = Application.Current.FindResource("IMSettingsGroupUserName").ToString(),
                BtnType = EnumChatSessionSettingsButtonType.RenameBtn,
                StrNickName = SessionItemVM.SettingsVM.StrNickName,
                GroupId = SessionItemVM.GroupId,
            };
            //群管理
            RSChatSessionItemSettingsFunctionButtonViewModel btnManage = new RSChatSessionItemSettingsFunctionButtonViewModel()
            {
                SessionId = SessionItemVM.SessionId,
                StrSettingName = Application.Current.FindResource("IMSettingsGroupManage").ToString(),
                StrSettingTip = Application.Current.FindResource("IMSettingsGroupManageTip").ToString(),
                BChecked = false,
                BtnType = EnumChatSessionSettingsButtonType.NavigationBtn,
            };
            //默认添加 置顶功能按钮
            RSChatSessionItemSettingsFunctionButtonViewModel btnTopSession = new RSChatSessionItemSettingsFunctionButtonViewModel()
            {
                SessionId = SessionItemVM.SessionId,
                StrSettingName = Application.Current.FindResource("IMTopMsgNavBtn").ToString(),
                NavigationUri = "pack://application:,,,/MainView/IMPage/SettingsPage/RSSettingGroupPermissionPage.xaml",
                BChecked = SessionItemVM.TopSessionTimeStamp > 0,
                BtnType = EnumChatSessionSettingsButtonType.CheckBoxBtn,
            };

            //默认添加 消息免打扰按钮
            RSChatSessionItemSettingsFunctionButtonViewModel btnDistrubMsg = new RSChatSessionItemSettingsFunctionButtonViewModel()
            {
                StrSettingName = Application.Current.FindResource("IMMsgDisturb").ToString(),
                SessionId = SessionItemVM.SessionId,
                BChecked = SessionItemVM.BDisturb,
                BtnType = EnumChatSessionSettingsButtonType.CheckBoxBtn,
            };


            //清空历史纪录按钮
            RSChatSessionItemSettingsFunctionButtonViewModel btnCleanRecord = new RSChatSessionItemSettingsFunctionButtonViewModel()
            {
                SessionId = SessionItemVM.SessionId,
                StrSettingName = Application.Current.FindResource("IMSettingsClearChatRecord").ToString(),
                BtnType = EnumChatSessionSettingsButtonType.TextBtn,
            };

            //退出群聊
            RSChatSessionItemSettingsFunctionButtonViewModel btnLeaveGrp = new RSChatSessionItemSettingsFunctionButtonViewModel()
            {
                StrSettingName = Application.Current.FindResource("IMSettingsLeaveGroup").ToString(),
                BtnType = EnumChatSessionSettingsButtonType.TextBtn,
                SessionId = SessionItemVM.SessionId,
            };


            // All three lists are emptied first, including the permission list that only the group
            // init fills, so re-running init leaves no stale or duplicated entries.
            SessionItemVM.SettingsVM.ObsSettingsItem.Clear();
            SessionItemVM.SettingsVM.ObsPermissionSettingsItem.Clear();
            SessionItemVM.SettingsVM.ObsSpecialSettingsItem.Clear();
            // The Add order decides each list's contents. General holds rename, pin, then
            // do-not-disturb; permission holds only management; special holds clear history, then
            // leave.
            SessionItemVM.SettingsVM.ObsSettingsItem.Add(btnChangeGrpName);
            SessionItemVM.SettingsVM.ObsPermissionSettingsItem.Add(btnManage);
            SessionItemVM.SettingsVM.ObsSettingsItem.Add(btnTopSession);
            SessionItemVM.SettingsVM.ObsSettingsItem.Add(btnDistrubMsg);
            SessionItemVM.SettingsVM.ObsSpecialSettingsItem.Add(btnCleanRecord);
            SessionItemVM.SettingsVM.ObsSpecialSettingsItem.Add(btnLeaveGrp);
            //群主查看解散群聊按钮
            if (SessionItemVM.SettingsVM.GroupPermission == EnumIMGroupPermission.GroupOwner)
            {
                // Disband is built only when SettingsVM.GroupPermission is GroupOwner, so
                // GroupPermission must already be set before InitGroup runs. For any other
                // permission, the special list ends after leave.
                RSChatSessionItemSettingsFunctionButtonViewModel btnDismiss = new RSChatSessionItemSettingsFunctionButtonViewModel()
                {
                    StrSettingName = Application.Current.FindResource("IMSettingsDisbandGroup").ToString(),
                    BtnType = EnumChatSessionSettingsButtonType.TextBtn,
                    SessionId = SessionItemVM.SessionId,
                };

                // Appended after leave, so for owners disband is always the last special entry.
                SessionItemVM.SettingsVM.ObsSpecialSettingsItem.Add(btnDismiss);
            }


        }
    }

    public class RSGroupSettingsAdapter : ISettingsItemInterface
    {
        RSGroupSettings m_Settings;
        public RSGroupSettingsAdapter()
        {
            m_Settings = new RSGroupSettings();
        }
        /// <summary>
        /// Blocks until InitGroup has finished on the dispatcher thread, then returns 0
        /// unconditionally.
        /// </summary>
        public int Init(RSChatSessionItemViewModel SessionItemVM)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {

                m_Settings.InitGroup(SessionItemVM);

            });

            return 0;
        }
    }
}
