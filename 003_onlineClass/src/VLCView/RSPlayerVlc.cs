using System;
using System.Collections.Generic;
using System.Windows.Threading;
using Vlc.DotNet.Wpf;

namespace onlineClass.VLCView
{
    //点播播放器: VLC 控件播放视频地址或课程视频列表
    public class RSPlayerVlc : RSPlayerBase
    {
        private VlcControl m_VlcControl;
        private VideoPlayViewModel m_vm;
        private string m_strUrl;
        private List<RSShellData.videoInfo> m_listVideo;
        private int m_iPlayIndex = 0;
        private int m_vol = 100;
        private bool m_IsMute = false;
        private DispatcherTimer m_PlayTimer;

        public override object CreatePlayerControl(object obj)
        {
            m_vm = (VideoPlayViewModel)obj;
            m_VlcControl = new VlcControl();
            var currentDirectory = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "libvlc", IntPtr.Size == 4 ? "win-x86" : "win-x64");
            m_VlcControl.SourceProvider.CreatePlayer(new System.IO.DirectoryInfo(currentDirectory));
            m_PlayTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            m_PlayTimer.Tick += ShowPlayTime;
            m_PlayTimer.Start();
            return m_VlcControl;
        }
        public override void SetPlayList(string url, List<RSShellData.videoInfo> listvideo, int iplayindex)
        {
            m_strUrl = url;
            m_listVideo = listvideo;
            m_iPlayIndex = iplayindex;
        }
        public override void PlayVideo()
        {
            string url = m_strUrl;
            if (m_listVideo != null && m_iPlayIndex >= 0 && m_iPlayIndex < m_listVideo.Count)
            {
                url = m_listVideo[m_iPlayIndex].m_strVideoPlayPath;
            }
            if (!string.IsNullOrEmpty(url))
            {
                m_VlcControl.SourceProvider.MediaPlayer.Play(url);
            }
        }
        public override void ReleasePlayer()
        {
            m_PlayTimer.Stop();
            m_VlcControl.SourceProvider.MediaPlayer.Stop();
        }
        public override bool GetPlayState()
        {
            return m_VlcControl.SourceProvider.MediaPlayer.IsPlaying();
        }
        public override void ToPlay()
        {
            m_VlcControl.SourceProvider.MediaPlayer.Play();
        }
        public override void ToPause()
        {
            m_VlcControl.SourceProvider.MediaPlayer.Pause();
        }
        public override void ToStop()
        {
            m_VlcControl.SourceProvider.MediaPlayer.Stop();
        }
        //进度条值(秒)即播放位置
        public override void ChangePlayTime()
        {
            m_VlcControl.SourceProvider.MediaPlayer.Time = m_vm.PlaySilderValue * 1000;
        }
        public override int GetVolume()
        {
            return m_vol;
        }
        public override void SetVolume(int vol = 0)
        {
            m_vol = (int)m_vm.SoundSilderValue;
            m_VlcControl.SourceProvider.MediaPlayer.Audio.Volume = m_vol;
        }
        public override bool GetIsMute()
        {
            return m_IsMute;
        }
        public override void SetIsMute(bool bset)
        {
            m_IsMute = bset;
            m_VlcControl.SourceProvider.MediaPlayer.Audio.IsMute = bset;
        }
        public override void SetPreViewWindow(object obj)
        {
        }
        public override void SetPlayRate(float r)
        {
            m_VlcControl.SourceProvider.MediaPlayer.Rate = r;
        }
        //播放中每秒显示播放时间/总时长并移动进度条(拖动进度条时已暂停)
        private void ShowPlayTime(object sender, EventArgs e)
        {
            var player = m_VlcControl.SourceProvider.MediaPlayer;
            if (!player.IsPlaying())
                return;
            m_vm.PlaySilderMaxValue = player.Length / 1000;
            m_vm.PlaySilderValue = player.Time / 1000;
            m_vm.LabPlayTime = string.Format(@"{0:hh\:mm\:ss}/{1:hh\:mm\:ss}", TimeSpan.FromMilliseconds(player.Time), TimeSpan.FromMilliseconds(player.Length));
        }
        //当前播放位置(秒)
        public int GetPlayTimer()
        {
            return (int)(m_VlcControl.SourceProvider.MediaPlayer.Time / 1000);
        }
    }
}
