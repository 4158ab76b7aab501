namespace onlineClass.VLCViewModel
{
    //视频播放窗口的数据模型: 课程接口(VideoPlayModelstandard) 加直播房间信息
    public class VideoPlayModel : VideoPlayModelstandard
    {
        public bool HttpGetApiInfo()
        {
            return new LivingRoom.MivaTroModel().HttpGetApiInfo();
        }
    }
}
