using System.Collections.Generic;

namespace onlineClass.VLCView
{
    //播放器基类: 播放控制条(VideoPlayBtnView)通过它控制直播流或点播播放器
    public abstract class RSPlayerBase
    {
        public abstract object CreatePlayerControl(object obj);
        public abstract void SetPlayList(string url, List<RSShellData.videoInfo> listvideo, int iplayindex);
        public abstract void PlayVideo();
        public abstract void ReleasePlayer();
        public abstract bool GetPlayState();
        public abstract void ToPlay();
        public abstract void ToPause();
        public abstract void ToStop();
        public abstract void ChangePlayTime();
        public abstract int GetVolume();
        public abstract void SetVolume(int vol = 0);
        public abstract bool GetIsMute();
        public abstract void SetIsMute(bool bset);
        public abstract void SetPreViewWindow(object obj);
        public abstract void SetPlayRate(float r);
    }
}
