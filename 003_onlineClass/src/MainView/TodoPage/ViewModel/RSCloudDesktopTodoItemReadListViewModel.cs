/*
 * Holds bindable read/done summary state for one task. It covers the expand flags for the done and
 * read sections, the done, read, needs-done and needs-read flags, four counters, and two user
 * collections. Each setter stores its value and calls SetPropertyChanged with the property name so
 * WPF bindings refresh. RSCloudDesktopTodoItemViewModel derives from this class, so the drawer
 * binds these members together with the task fields.
 */
using onlineClass.MainView.IMPage.ViewModel;
using System.Collections.ObjectModel;
using System.Windows;

namespace onlineClass.MainView.TodoPage.ViewModel
{
    public class RSCloudDesktopTodoItemReadListViewModel : RSIMViewModelBase
    {
        /// <summary>
        /// UI expand state for the done section; nothing here sets it apart from its setter.
        /// </summary>
        private bool m_isDoneExp = false;//是否展开
        public bool isDoneExp
        {
            get { return m_isDoneExp; }
            set
            {
                m_isDoneExp = value;
                // The string must match the property name exactly, or bindings to isDoneExp never
                // see the change.
                SetPropertyChanged("isDoneExp");
            }
        }


        private bool m_isReadExp = false;//是否展开
        public bool isReadExp
        {
            get { return m_isReadExp; }
            set
            {
                m_isReadExp = value;
                SetPropertyChanged("isReadExp");
            }
        }

        private bool m_isDone = false;    //已完成
        public bool isDone
        {
            get {return m_isDone; }
            set
            {
                m_isDone = value;
                SetPropertyChanged("isDone");
            }
        }


        /// <summary>
        /// Whether the task requires completion; stored only, no logic here reads it.
        /// </summary>
        private bool m_isNeedDone = false;//是否要执行
        public bool isNeedDone
        {
            get {return m_isNeedDone; }
            set
            {
                m_isNeedDone = value;
                SetPropertyChanged("isNeedDone");
            }
        }

       
        private bool m_isNeedRead = false;//是否要已读
        public bool isNeedRead
        {
            get { return m_isNeedRead; }
            set
            {
                m_isNeedRead = value;
                SetPropertyChanged("isNeedRead");
            }
        }

        private bool m_isRead = false;//已读
        public bool isRead
        {
            get { return m_isRead; }
            set
            {
                m_isRead = value;
                SetPropertyChanged("isRead");
            }
        }

        /// <summary>
        /// The counters are set independently of ObsDoneUsers and ObsUnDoneUsers; nothing here
        /// keeps them equal to the collection sizes.
        /// </summary>
        private int m_doneCount = 0;
        public int doneCount
        {
            get { return m_doneCount; }
            set
            {
                m_doneCount = value;
                SetPropertyChanged("doneCount");
            }
        }

        private int m_readCount = 0;
        public int readCount
        {
            get { return m_readCount; }
            set
            {
                m_readCount = value;
                SetPropertyChanged("readCount");
            }
        }

        private int m_unDoneCount = 0;
        public int unDoneCount
        {
            get { return m_unDoneCount; }
            set
            {
                m_unDoneCount = value;
                SetPropertyChanged("unDoneCount");
            }
        }

        private int m_unReadCount = 0;
        public int unReadCount
        {
            get { return m_unReadCount; }
            set
            {
                m_unReadCount = value;
                SetPropertyChanged("unReadCount");
            }
        }

        //已读取人员ObservableCollection;
        private ObservableCollection<RSIMViewModelBase> m_ObsDoneUsers = new ObservableCollection<RSIMViewModelBase>();
        /// <summary>
        /// The setter notifies only when a different collection instance is assigned. Adding or
        /// removing users notifies through ObservableCollection itself.
        /// </summary>
        public ObservableCollection<RSIMViewModelBase> ObsDoneUsers
        {
            get
            {
                return m_ObsDoneUsers;
            }

            set
            {
                if(m_ObsDoneUsers != value)
                {
                    m_ObsDoneUsers = value;
                    SetPropertyChanged("ObsDoneUsers");
                }

            }
        }

        //未读取人员ObservableCollection;
        private ObservableCollection<RSIMViewModelBase> m_ObsUnDoneUsers = new ObservableCollection<RSIMViewModelBase>();
        /// <summary>
        /// Elements are typed as RSIMViewModelBase, so any derived view model can appear as a user
        /// entry.
        /// </summary>
        public ObservableCollection<RSIMViewModelBase> ObsUnDoneUsers
        {
            get
            {
                return m_ObsUnDoneUsers;
            }

            set
            {
                if (m_ObsUnDoneUsers != value)
                {
                    m_ObsUnDoneUsers = value;
                    SetPropertyChanged("ObsUnDoneUsers");
                }

            }
        }

    }
}
