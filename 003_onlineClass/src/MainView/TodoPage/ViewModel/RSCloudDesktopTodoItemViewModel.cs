/*
 * View model for one to-do task, used both by list rows and by the task drawer. It extends the
 * read-list summary with ID, title, content, times, creator, source type, forward URL, attachment
 * info and flags, each raising SetPropertyChanged. DoneClick and DownloadClick wrap private
 * methods that raise TaskTodoDoneClicked and DownloadBtnClicked with the command parameter.
 * RSTodoPage subscribes to both events and reads SourceType and IsAbleEnter to choose between
 * navigating and opening a drawer.
 */
using onlineClass.MainView.IMPage.ViewModel;
using System.Windows.Input;

namespace onlineClass.MainView.TodoPage.ViewModel
{
    public class RSCloudDesktopTodoItemViewModel : RSCloudDesktopTodoItemReadListViewModel
    {
        private string m_strId;										// 任务ID
        /// <summary>
        /// Sent to every HTTP request about this task; RSTodoPage copies only this value into a new
        /// instance before loading detail.
        /// </summary>
        public string TodoTaskID
        {
            get { return m_strId; }
            set
            {
                m_strId = value;
                SetPropertyChanged("TodoTaskID");
            }
        }

        private string m_strTitle;								// 通知标题
        public string TodoTaskTitle
        {
            get { return m_strTitle; }
            set
            {
                m_strTitle = value;
                SetPropertyChanged("TodoTaskTitle");
            }
        }

        private string m_strContent;								// 通知内容
        public string TodoTaskContent
        {
            get { return m_strContent; }
            set
            {
                m_strContent = value;
                SetPropertyChanged("TodoTaskContent");
            }
        }


        private long m_strEndTimeUnixTime = 0;							        // 截至时间毫秒
        public long TodoTaskEndTimeUnixTime
        {
            get { return m_strEndTimeUnixTime; }
            set
            {
                m_strEndTimeUnixTime = value;
                SetPropertyChanged("TodoTaskEndTimeUnixTime");
            }
        }

        private string m_strEndTime;								// 截至时间
        public string TodoTaskEndTime
        {
            get { return m_strEndTime; }
            set
            {
                m_strEndTime = value;
                SetPropertyChanged("TodoTaskEndTime");
            }
        }

       private long m_strStartTimeUnixTime = 0;							        // 创建时间毫秒
        public long TodoTaskStartTimeUnixTime
        {
            get { return m_strStartTimeUnixTime; }
            set
            {
                m_strStartTimeUnixTime = value;
                SetPropertyChanged("TodoTaskStartTimeUnixTime");
            }
        }


        private string m_strStartUserId;                         //创建人ID
        public string StartUserId
        {
            get { return m_strStartUserId; }
            set
            {
                m_strStartUserId = value;
                SetPropertyChanged("StartUserId");
            }
        }


        private string m_strStartUserName;							//创建人姓名
        public string StartUserName
        {
            get { return m_strStartUserName; }
            set
            {
                m_strStartUserName = value;
                SetPropertyChanged("StartUserName");
            }
        }

        /// <summary>
        /// Raw source code; RSTodoPage compares it with "SOURCE_TASK" to decide whether the task
        /// opens a drawer.
        /// </summary>
        private string m_SourceType;                                 // 任务来源类型
        public string SourceType
        {
            get { return m_SourceType; }
            set
            {
                m_SourceType = value;
                SetPropertyChanged("SourceType");
            }
        }

        /// <summary>
        /// Display name for the source type, kept apart from the code in SourceType.
        /// </summary>
        private string m_strSourceType;                                 // 任务来源类型名称
        public string StrSourceType
        {
            get { return m_strSourceType; }
            set
            {
                m_strSourceType = value;
                SetPropertyChanged("StrSourceType");
            }
        }

        /// <summary>
        /// When true and SourceType is not "SOURCE_TASK", RSTodoPage opens ForwardUrl instead of
        /// the drawer.
        /// </summary>
        private bool m_bAbleEnter = false;								//是否可以进入应用
        public bool IsAbleEnter
        {
            get { return m_bAbleEnter; }
            set
            {
                m_bAbleEnter = value;
                SetPropertyChanged("IsAbleEnter");
            }
        }

        private string m_strForwardUrl;							    // 应用地址
        public string ForwardUrl
        {
            get { return m_strForwardUrl; }
            set
            {
                m_strForwardUrl = value;
                SetPropertyChanged("ForwardUrl");
            }
        }

        // 下载相关
        private bool m_bhasFile = false;											// 是否存在附件
        public bool IsHasFile
        {
            get { return m_bhasFile; }
            set
            {
                m_bhasFile = value;
                SetPropertyChanged("IsHasFile");
            }
        }

        /// <summary>
        /// Starts as a new instance, so FileInfo is non-null unless null is assigned.
        /// </summary>
        RSShellData.IMResDbDownLoadInfo m_info = new RSShellData.IMResDbDownLoadInfo();
        public RSShellData.IMResDbDownLoadInfo FileInfo
        {
            get { return m_info; }
            set
            {
                m_info = value;
                SetPropertyChanged("FileInfo");
            }
        }

        /// <summary>
        /// Signature for DownloadBtnClicked; RSTodoPage passes the RSDownloadModel handler with
        /// this shape.
        /// </summary>
        public delegate void DownloadClickedExecute(object obj);
        /// <summary>
        /// Stored and raised for binding only; no code here reads it.
        /// </summary>
        private bool m_isWithToken = false;                                         // GET中是否有Token
        public bool IsWithToken
        {
            get { return m_isWithToken; }
            set
            {
                m_isWithToken = value;
                SetPropertyChanged("IsWithToken");
            }
        }

        private bool m_isNeedReceive = false;								//是否要回执
        public bool IsNeedReceive
        {
            get { return m_isNeedReceive; }
            set
            {
                m_isNeedReceive = value;
                SetPropertyChanged("IsNeedReceive");
            }
        }

        public delegate void TaskTodoDoneClickedExecute(object obj);
        public event TaskTodoDoneClickedExecute TaskTodoDoneClicked;
        /// <summary>
        /// Raises TaskTodoDoneClicked with the command parameter and does nothing when there are no
        /// subscribers. RSTodoPage casts that parameter to RSCloudDesktopTodoItemViewModel, so the
        /// binding must pass the item view model.
        /// </summary>
        private void TaskTodoDoneClickExecute(object sender)
        {
            if (TaskTodoDoneClicked != null)
            {
                TaskTodoDoneClicked(sender);
            }

        }

        /// <summary>
        /// Returns true unconditionally, so DoneClick always reports it can execute.
        /// </summary>
        public bool CanDoneButtonClickedExecute()
        {
            //是否可执行
            return true;
        }
        public ICommand DoneClick
        {
            get
            {
                // Each read of the getter builds a new RelayCommand bound to this instance's
                // methods.
                return new RelayCommand(TaskTodoDoneClickExecute, CanDoneButtonClickedExecute);
            }
        }



        /// <summary>
        /// RSTodoPage attaches RSDownloadModel's TaskTodoResDownloadBtnClicked here when it opens
        /// the drawer.
        /// </summary>
        public event DownloadClickedExecute DownloadBtnClicked;
        /// <summary>
        /// Passes the command parameter straight to subscribers; with no subscribers the click does
        /// nothing.
        /// </summary>
        private void DownloadButtonClickedExecute(object sender)
        {
            if (DownloadBtnClicked != null)
                DownloadBtnClicked(sender);
        }

        /// <summary>
        /// Returns true unconditionally, so DownloadClick always reports it can execute.
        /// </summary>
        public bool CanButtonClickedExecute()
        {
            //是否可执行
            return true;
        }
        public ICommand DownloadClick
        {
            get
            {
                return new RelayCommand(DownloadButtonClickedExecute, CanButtonClickedExecute);
            }
        }
    }
}
