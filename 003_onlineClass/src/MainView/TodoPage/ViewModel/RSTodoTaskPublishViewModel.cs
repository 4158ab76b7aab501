/*
 * Holds the editable state of the task publish form for data binding: title, content, start and
 * end times, reminder choice, recipients, attachment paths and flags for edit mode and attached
 * file. Every setter stores its value and then calls SetPropertyChanged so bound controls refresh.
 * A few setters skip the notification when the value is unchanged. The reminder list is built from
 * application resources when an instance is created, and the chosen reminder is kept as an integer
 * ID that matches one of its entries. No setter updates any other property, so the caller must
 * keep related values in step, such as the two end-time forms and the reminder flags.
 */
using System;
using onlineClass.SelectUserWin.ViewModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Windows.Media.Animation;
namespace onlineClass.MainView.TodoPage.ViewModel
{
    public class RSTodoTaskPublishViewModel: INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the given name only when at least one handler is attached,
        /// and does nothing otherwise. The string must match the public property name exactly or
        /// bound controls won't refresh.
        /// </summary>
        public void SetPropertyChanged(string str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }

        private Boolean m_bEdit = false;
        /// <summary>
        /// Raises a change notification on every set, even when the new value equals the old one.
        /// </summary>
        public Boolean IsEdit
        {
            get
            {
                return m_bEdit;
            }
            set
            {
                m_bEdit = value;
                SetPropertyChanged("IsEdit");
            }
        }

        private Boolean m_bhasFile = false;
        public Boolean IsHasFile
        {
            get
            {
                return m_bhasFile;
            }
            set
            {
                m_bhasFile = value;
                SetPropertyChanged("IsHasFile");
            }
        }

        /// <summary>
        /// Starts as a new IMResDbDownLoadInfo, so FileInfo returns a real object until someone
        /// assigns a different value.
        /// </summary>
        private RSShellData.IMResDbDownLoadInfo m_info = new RSShellData.IMResDbDownLoadInfo();
        public RSShellData.IMResDbDownLoadInfo FileInfo
        {
            get
            {
                return m_info;
            }
            set
            {
                m_info = value;
                SetPropertyChanged("FileInfo");
            }
        }

        /// <summary>
        /// Built per instance when the view model is constructed. Each label is looked up in
        /// application resources, so Application.Current must exist and every key must be defined
        /// or construction throws. IDs are not in display order, since the list shows 1, 5, 2, 3,
        /// 4. Code must therefore find an entry by its ID, not by its position.
        /// </summary>
        private ObservableCollection<Datedict> m_ListRemindType = new ObservableCollection<Datedict>()
        {
            new Datedict(){ID = 1,ValueName = Application.Current.FindResource("TaskRemindSetBtnNone").ToString(),BChecked = false},
            new Datedict(){ID = 5,ValueName = Application.Current.FindResource("TaskRemindSetBtnMinute").ToString(),BChecked = false},
            new Datedict(){ID = 2,ValueName = Application.Current.FindResource("TaskRemindSetBtnHour").ToString(),BChecked = false},
            new Datedict(){ID = 3,ValueName = Application.Current.FindResource("TaskRemindSetBtn3Hour").ToString(),BChecked = false},
            new Datedict(){ID = 4,ValueName = Application.Current.FindResource("TaskRemindSetBtnDay").ToString(),BChecked = false},      
        };
        public ObservableCollection<Datedict> ListRemindType
        {
            get
            {
                return m_ListRemindType;
            }
            set
            {
                m_ListRemindType = value;
                SetPropertyChanged("ListRemindType");
            }
        }

        /// <summary>
        /// Defaults to 1, the ID of the first list entry, whose label comes from
        /// TaskRemindSetBtnNone. Nothing here ties this value to the BChecked flags in
        /// ListRemindType, so both must be updated together.
        /// </summary>
        private int m_TodoTaskRemindType = 1;
        public int TodoTaskRemindType
        {
            get
            {
                return m_TodoTaskRemindType;
            }
            set
            {
                // Unlike most setters here, it skips the notification when the same ID is set
                // again.
                if (m_TodoTaskRemindType != value)
                {
                    m_TodoTaskRemindType = value;
                    SetPropertyChanged("TodoTaskRemindType");
                }
            }
        }

        private RSSelectUserButtonViewModel m_SelectUserVM = new RSSelectUserButtonViewModel() { UseModule = "TodoTask" };
        public RSSelectUserButtonViewModel SelectUserVM
        {
            get
            {
                return m_SelectUserVM;
            }
            set
            {
                if (m_SelectUserVM != value)
                {
                    m_SelectUserVM = value;
                    SetPropertyChanged("SelectUserVM");
                }
            }
        }

        /// <summary>
        /// Holds attachment paths. Adding or removing items raises the collection's own change
        /// events, while replacing the whole collection goes through the setter below and notifies
        /// under the name ObsAttItem.
        /// </summary>
        private ObservableCollection<string> m_ObsAttItemPath = new ObservableCollection<string>();
        public ObservableCollection<string> ObsAttItem
        {
            get
            {
                return m_ObsAttItemPath;
            }
            set
            {
                if (m_ObsAttItemPath != value)
                {
                    m_ObsAttItemPath = value;
                    SetPropertyChanged("ObsAttItem");
                }
            }
        }

        private String m_strTaskID;
        public String TaskID
        {
            get
            {
                return m_strTaskID;
            }
            set
            {
                m_strTaskID = value;
                SetPropertyChanged("TaskID");
            }
        }

        private String m_strTitle;
        public String TaskTitle
        {
            get
            {
                return m_strTitle;
            }
            set
            {
                m_strTitle = value;
                SetPropertyChanged("TaskTitle");
            }
        }
        private String m_strContent;
        public String TaskContent
        {
            get
            {
                return m_strContent;
            }
            set
            {
                m_strContent = value;
                SetPropertyChanged("TaskContent");
            }
        }

        private Int64 m_strEndTimeUnixTime;
        public Int64 TodoTaskEndTimeUnixTime
        {
            get
            {
                return m_strEndTimeUnixTime;
            }
            set
            {
                m_strEndTimeUnixTime = value;
                SetPropertyChanged("TodoTaskEndTimeUnixTime");

            }
        }

        private String m_strEndTime;
        public String TodoTaskEndTime
        {
            get
            {
                return m_strEndTime;
            }
            set
            {
                m_strEndTime = value;
                SetPropertyChanged("TodoTaskEndTime");

            }
        }

        /// <summary>
        /// The start time exists only in numeric form and has no text counterpart.
        /// </summary>
        private Int64 m_strStartTimeUnixTime;
        public Int64 TodoTaskStartTimeUnixTime
        {
            get
            {
                return m_strStartTimeUnixTime;
            }
            set
            {
                m_strStartTimeUnixTime = value;
                SetPropertyChanged("TodoTaskStartTimeUnixTime");

            }
        }
        /// <summary>
        /// Starts as true. Among the check flags in this class, only this one and BCheckedNone
        /// begin checked.
        /// </summary>
        private bool m_bCheckBoxCheck = true;
        public bool BChecked
        {
            get
            {
                return m_bCheckBoxCheck;
            }
            set
            {
                m_bCheckBoxCheck = value;
                SetPropertyChanged("BChecked");                
            }

        }

        /// <summary>
        /// The four reminder flags are independent, because each setter changes only its own field.
        /// The caller must make sure only one is true. Initially only BCheckedNone is true.
        /// </summary>
        private Boolean m_bRadioButtonCheckOne = false;
        public Boolean BCheckedOneHour
        {
            get
            {
                return m_bRadioButtonCheckOne;
            }
            set
            {
                m_bRadioButtonCheckOne = value;
                SetPropertyChanged("BCheckedOneHour");
            }
        }

        private Boolean m_bRadioButtonCheckThree = false;
        public Boolean BChecked3Hour
        {
            get
            {
                return m_bRadioButtonCheckThree;
            }
            set
            {
                m_bRadioButtonCheckThree = value;
                SetPropertyChanged("BChecked3Hour");
            }
        }

        private Boolean m_bRadioButtonCheckOneDay = false;
        public Boolean BCheckedOneDay
        {
            get
            {
                return m_bRadioButtonCheckOneDay;
            }
            set
            {
                m_bRadioButtonCheckOneDay = value;
                SetPropertyChanged("BCheckedOneDay");
            }
        }

        private Boolean m_bRadioButtonCheckNone = true;
        public Boolean BCheckedNone
        {
            get
            {
                return m_bRadioButtonCheckNone;
            }
            set
            {
                m_bRadioButtonCheckNone = value;
                SetPropertyChanged("BCheckedNone");
            }
        }
    }



    /// <summary>
    /// One selectable reminder entry: ID identifies it, ValueName is the label shown and BChecked
    /// marks it as chosen. Each setter notifies on every assignment.
    /// </summary>
    public class Datedict : INotifyPropertyChanged
    {
        private string m_ValueName;
        public string ValueName
        {
            get
            {
                return m_ValueName;
            }
            set
            {
                m_ValueName = value;
                SetPropertyChanged("ValueName");
            }
        }
        private int m_id;
        public int ID
        {
            get
            {
                return m_id;
            }
            set
            {
                m_id = value;
                SetPropertyChanged("ID");
            }
        }
        private bool m_BCheck;
        public bool BChecked
        {
            get
            {
                return m_BCheck;
            }
            set
            {
                m_BCheck = value;
                SetPropertyChanged("BChecked");
            }

        }
        public event PropertyChangedEventHandler PropertyChanged;
        private void SetPropertyChanged(string str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }
    }

}
