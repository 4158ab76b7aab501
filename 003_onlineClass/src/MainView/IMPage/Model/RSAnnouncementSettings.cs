/*
 * Builds the settings-panel entries for an announcement-notice chat session and installs them on
 * that session's settings view model. RSAnnouncementSettingsAdapter is the ISettingsItemInterface
 * entry point. It runs InitAnnouncement through the application dispatcher, so the settings lists
 * are replaced on the UI thread.
 */
using onlineClass.MainView.IMPage.ViewModel;
using static onlineClass.RSShellData;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace onlineClass.MainView.IMPage.Model
{
    public class RSAnnouncementSettings
    {
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="SessionItemVM"></param>
        public void InitAnnouncement(RSChatSessionItemViewModel SessionItemVM)
        {
            
            // The session type is set first because the settings view model copies it further
            // down; both end up as AnnouncementNotice.
            SessionItemVM.ChatSessionType = EnumChatSessionType.AnnouncementNotice;

            //默认添加 置顶功能按钮
            RSChatSessionItemSettingsFunctionButtonViewModel btnTopSession = new RSChatSessionItemSettingsFunctionButtonViewModel()
            {
                SessionId = SessionItemVM.SessionId,
                StrSettingName = Application.Current.FindResource("IMTopMsgNavBtn").ToString(),
                BChecked = false,
                BtnType = EnumChatSessionSettingsButtonType.CheckBoxBtn,
            };

            //默认添加 消息免打扰按钮
            RSChatSessionItemSettingsFunctionButtonViewModel btnDistrubMsg = new RSChatSessionItemSettingsFunctionButtonViewModel()
            {
                SessionId = SessionItemVM.SessionId,
                StrSettingName = Application.Current.FindResource("IMMsgDisturb").ToString(),
                BChecked = false,
                BtnType = EnumChatSessionSettingsButtonType.CheckBoxBtn,
            };

            //清空历史纪录按钮
            SessionItemVM.SettingsVM.ChatSessionType = SessionItemVM.ChatSessionType;
            // The clear-record entry is a plain text button, so it sets no checked state, unlike
            // the two checkbox entries above.
            RSChatSessionItemSettingsFunctionButtonViewModel btnCleanRecord = new RSChatSessionItemSettingsFunctionButtonViewModel()
            {
                StrSettingName = Application.Current.FindResource("IMSettingsClearChatRecord").ToString(),
                BtnType = EnumChatSessionSettingsButtonType.TextBtn,
                SessionId = SessionItemVM.SessionId,
            };

            // Clearing both lists before adding means a repeated init replaces the entries instead
            // of duplicating them.
            SessionItemVM.SettingsVM.ObsSettingsItem.Clear();
            
            SessionItemVM.SettingsVM.ObsSpecialSettingsItem.Clear();
            
            // Both checkboxes start unchecked here whatever the session's pin or do-not-disturb
            // state. The Add order gives pin first, then do-not-disturb.
            SessionItemVM.SettingsVM.ObsSettingsItem.Add(btnTopSession);
            SessionItemVM.SettingsVM.ObsSettingsItem.Add(btnDistrubMsg);
            SessionItemVM.SettingsVM.ObsSpecialSettingsItem.Add(btnCleanRecord);


        }

    }

    public class RSAnnouncementSettingsAdapter : ISettingsItemInterface
    {
        RSAnnouncementSettings m_Settings;
        public RSAnnouncementSettingsAdapter()
        {
            m_Settings = new RSAnnouncementSettings();
        }
        /// <summary>
        /// Dispatcher.Invoke blocks the caller until InitAnnouncement has run on the dispatcher
        /// thread, so the lists are filled when this returns; the result is 0 in every case.
        /// </summary>
        public int Init(RSChatSessionItemViewModel SessionItemVM)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                 
                m_Settings.InitAnnouncement(SessionItemVM);

            });
                
            return 0;
        }
    }
}
