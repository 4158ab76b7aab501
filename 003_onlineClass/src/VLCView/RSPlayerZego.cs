/*
 * Controls a pulled live stream by writing a command code into the shared g_PullStreamInfo and
 * then raising SDKPullStreamEvent on the app controller, whose handler acts on that code. Codes
 * are 0 to start, 1 to resume, 2 to pause and 3 to set volume. m_bPlaying records the state
 * locally, and ReleasePlayer raises LiveRoomSDKCloseEvent instead. CreatePlayerControl must run
 * before SetVolume, which reads the stored view model.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using static onlineClass.RSShellData;
using System.Windows;
namespace onlineClass.VLCView
{
    public class RSPlayerZego : RSPlayerBase
    {
        /// <summary>
        /// Flipped as soon as a command is sent, without waiting for any reply from the SDK.
        /// </summary>
        private bool m_bPlaying = false;
        private VideoPlayViewModel m_vm;

        public override object CreatePlayerControl(object obj)
        {
            // Returns no control; the view model is kept only so SetVolume can read its slider.
            m_vm = (VideoPlayViewModel)obj;
            return null;
        }
        public override void SetPlayList(string url, List<RSShellData.videoInfo> listvideo, int iplayindex)
        {
            
        }
        public override  void PlayVideo()
        {
            // The command must be written before the event is raised, because the handler reads it
            // from shared data.
            g_PullStreamInfo.Command = 0;
            (Application.Current as App).AppController.OperateEvent(AppOperateEvent.SDKPullStreamEvent, null);
            m_vol = 100;
            
            m_bPlaying = true;
        }
        public override  void ReleasePlayer()
        {
            (Application.Current as App).AppController.OperateEvent(AppOperateEvent.LiveRoomSDKCloseEvent, null);
            m_bPlaying = false;
        }
        public override  bool GetPlayState()
        {
            return m_bPlaying;
        }
        public override void ToPlay()
        {
            // The guard means repeated calls send only one resume (1), and ToPause likewise sends
            // only one pause (2).
            if(m_bPlaying == false)
            {
                m_bPlaying = true;
                g_PullStreamInfo.Command = 1;
                (Application.Current as App).AppController.OperateEvent(AppOperateEvent.SDKPullStreamEvent, null);
            }

            
        }
        public override  void ToPause()
        {
            if(m_bPlaying == true) 
            {
                m_bPlaying = false;
                g_PullStreamInfo.Command = 2;
                (Application.Current as App).AppController.OperateEvent(AppOperateEvent.SDKPullStreamEvent, null);
             }
            
        }
       
       
        public override void ToStop()
        {
            
        }
        public override void ChangePlayTime()
        {
           
        }
        private long m_vol = 100;
        public override int GetVolume()
        {
            return (int)m_vol;
        }

        public override void SetVolume(int vol = 0)
        {
            // For example, a slider value of 40 sends SetValue 40, and GetVolume then returns 40.
            g_PullStreamInfo.Command = 3;
            g_PullStreamInfo.SetValue = (int)m_vm.SoundSilderValue;
            m_vol = m_vm.SoundSilderValue;
            (Application.Current as App).AppController.OperateEvent(AppOperateEvent.SDKPullStreamEvent, null);
            
        }

        private bool m_IsMute = false;
        public override bool GetIsMute()
        {
            return m_IsMute;
        }
        public override void SetIsMute(bool bset)
        {
            // The flag is only stored, and no SDK event is raised.
            m_IsMute = bset;
        }

        private RSLivingPreView m_preview;
        public override void SetPreViewWindow(object obj)
        {
            //预览
            m_preview = (obj as RSLivingPreView);
        }
       public override void SetPlayRate(float r)
        {
        }

    }
}
