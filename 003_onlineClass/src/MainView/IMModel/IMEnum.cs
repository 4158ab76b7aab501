namespace onlineClass.MainView.IMModel
{
    public class IMEnum
    {
        /// <summary>
        /// 应用通知打开方式，值与RSAppController处理MainViewCloudDesktopNewWorkEvent的openType一致
        /// </summary>
        public enum OpenType
        {
            desktop = 0,
            modal = 1,
            webPage = 2,
            sidePanel = 20
        }
    }
}
