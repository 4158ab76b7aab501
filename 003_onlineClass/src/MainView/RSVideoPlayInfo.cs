namespace onlineClass.MainView
{
    // 网页打开视频的信息 (openVideo), 按openType选择播放器
    public class RSVideoPlayInfo
    {
        public string strShowTitle;
        public int iaConfigId;
        public int resInfoId;
        public string urlPath;
        public int openType;
    }
}
