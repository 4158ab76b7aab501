/*
 * View model for a chat window. It holds the message list as an ObservableCollection, so a bound
 * list view updates when AddData appends an entry, and it holds the image used for the close
 * notice. Both properties raise change notifications only when the new value differs, by reference
 * for the list and by string equality for the image.
 */
using System.Collections.ObjectModel;
using MivaTro.Model;

namespace MivaTro.ViewModel
{
    /// <summary>
    /// 聊天窗口的ViewModel
    /// </summary>
    public class IMViewModel : NotificationBase
    {
        private ObservableCollection<ChatData> _listChatData;
        private string _ImgNoticeClose;

        /// <summary>
        /// 待发送的消息
        /// </summary>
        public string SendMessage;

        /// <summary>
        /// 聊天的点击事件
        /// </summary>
        public CustomCommand CbChatClickCommand1 { get; set; }

        /// <summary>
        /// 聊天点击事件的Excute方法
        /// </summary>
        /// <param name="param"></param>
        public void CbChatClickExcute(object param)
        {
        }
        /// <summary>
        /// 聊天点击事件的CanExcute方法
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public bool CanCbChatClickExcute(object param)
        {
            return true;
        }

        /// <summary>
        /// 聊天消息列表
        /// </summary>
        public ObservableCollection<ChatData> listChatData
        {
            get
            {
                return _listChatData;
            }
            set
            {
                // Reference comparison: assigning the same collection instance again raises
                // nothing, while a new instance notifies the view to rebind.
                if (_listChatData != value)
                {
                    _listChatData = value;
                    RaisePropertyChanged("listChatData");
                }
            }
        }
        /// <summary>
        /// 关闭提示的图片
        /// </summary>
        public string ImgNoticeClose
        {
            get
            {
                return _ImgNoticeClose;
            }
            set
            {
                if (_ImgNoticeClose != value)
                {
                    _ImgNoticeClose = value;
                    RaisePropertyChanged("ImgNoticeClose");
                }
            }
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        public IMViewModel()
        {
            // Set through the property so the first list also raises a notification; AddData needs
            // this collection to exist.
            listChatData = new ObservableCollection<ChatData>();
            CbChatClickCommand1 = new CustomCommand();
            CbChatClickCommand1.ExecuteAction = CbChatClickExcute;
            CbChatClickCommand1.CanExecuteAction = CanCbChatClickExcute;
        }

        /// <summary>
        /// 添加一条聊天消息
        /// </summary>
        /// <param name="data"></param>
        public void AddData(string data)
        {
            // Each message becomes a ChatData with only info set. Modifying a collection bound in
            // WPF from a non-UI thread throws unless collection synchronization is enabled, so
            // callers on other threads must marshal to the dispatcher.
            listChatData.Add(new ChatData() { info = data });
        }

        /// <summary>
        /// CanExcute
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public bool CanExcute(object param)
        {
            return true;
        }
    }
}
