/*
 * Builds the settings entries for a one-to-one user chat session: add new members, pin,
 * do-not-disturb and clear history. RSUserSettingsAdapter implements ISettingsItemInterface and
 * runs InitUser on the application dispatcher so the view model lists change on the UI thread.
 */
using onlineClass.MainView.IMPage.ViewModel;
using static onlineClass.RSShellData;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace onlineClass.MainView.IMPage.Model
{
    public class RSUserSettings
    {
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="SessionItemVM"></param>
        public void InitUser(RSChatSessionItemViewModel SessionItemVM)
        {
            // Assigned before the settings view model copies it, so both carry User.
            SessionItemVM.ChatSessionType = EnumChatSessionType.User;

            //添加新成员
            RSChatSessionItemSettingsFunctionButtonViewModel btnAdd = new RSChatSessionItemSettingsFunctionButtonViewModel()
            {
                SessionId = SessionItemVM.SessionId,
                StrSettingName = Application.Current.FindResource("IMSettingsAddNewUsers").ToString(),
                BChecked = false,
                BtnType = EnumChatSessionSettingsButtonType.NavigationBtnNoHeadImg,
            };

            //默认添加 置顶功能按钮
            RSChatSessionItemSettingsFunctionButtonViewModel btnTopSession = new RSChatSessionItemSettingsFunctionButtonViewModel()
            {
                SessionId = SessionItemVM.SessionId,
                StrSettingName = Application.Current.FindResource("IMTopMsgNavBtn").ToString(),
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
                StrSettingName = Application.Current.FindResource("IMSettingsClearChatRecord").ToString(),
                BtnType = EnumChatSessionSettingsButtonType.TextBtn,
                SessionId = SessionItemVM.SessionId,
            };

            // Copies the session type just set, keeping the settings view model in step with the
            // session item.
            SessionItemVM.SettingsVM.ChatSessionType = SessionItemVM.ChatSessionType;

            // The general and special lists are cleared before refilling; the permission list is
            // not touched here.
            SessionItemVM.SettingsVM.ObsSettingsItem.Clear();

            SessionItemVM.SettingsVM.ObsSpecialSettingsItem.Clear();

            // General list order: add-members navigation entry (no head image), pin (checked when
            // TopSessionTimeStamp > 0), then do-not-disturb (from BDisturb). The special list gets
            // only clear history.
            SessionItemVM.SettingsVM.ObsSettingsItem.Add(btnAdd);
            SessionItemVM.SettingsVM.ObsSettingsItem.Add(btnTopSession);
            SessionItemVM.SettingsVM.ObsSettingsItem.Add(btnDistrubMsg);
            SessionItemVM.SettingsVM.ObsSpecialSettingsItem.Add(btnCleanRecord);


        }
    }

    public class RSUserSettingsAdapter : ISettingsItemInterface
    {
        RSUserSettings m_Settings;
        public RSUserSettingsAdapter()
        {
            m_Settings = new RSUserSettings();
        }
        /// <summary>
        /// Dispatcher.Invoke waits for InitUser to complete on the dispatcher thread, so callers
        /// see filled lists; the return value is always 0.
        /// </summary>
        public int Init(RSChatSessionItemViewModel SessionItemVM)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {

                m_Settings.InitUser(SessionItemVM);

            });

            return 0;
        }
    }
}
