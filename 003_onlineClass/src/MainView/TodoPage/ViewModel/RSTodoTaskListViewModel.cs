using onlineClass.MainView.TodoPage.TodoUserControl;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Data.SqlClient;
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;

namespace onlineClass.MainView.TodoPage.ViewModel
{
    /// <summary>
    /// View model for one to-do tab. It holds the tab's header, query condition, icon and count,
    /// and splits ObsTaskContent into tasks that start within seven days of today and all other
    /// tasks. Both split lists are rebuilt each time they are read. The two count setters also
    /// raise change notices for the matching list, so setting a count is what makes bound views
    /// read the lists again.
    /// </summary>
    public class RSTodoTaskListViewModel : RSTodoTaskViewModel
    {
        private string m_strTabItemHeader;
        private string m_strQuerycondition;
        private string m_strTabItemHeaderIcon;
        private int m_strTabItemCount = 0;

        private int m_LessSevenDaysCount = 0;

        private int m_MoreSevenDaysCount = 0;

        /// <summary>
        /// Both groups start expanded. The control's toggle buttons flip these flags.
        /// </summary>
        private bool m_bShowLessSevenDays = true;
        private bool m_bShowMoreSevenDays = true;
        public string TodoTaskTabItemHeader
        {
            get { return m_strTabItemHeader; }
            set { m_strTabItemHeader = value; SetPropertyChanged("TodoTaskTabItemHeader"); }
        }
        public string TodoTaskTabItemQueryCondition
        {
            get { return m_strQuerycondition; }
            set { m_strQuerycondition = value; SetPropertyChanged("TodoTaskTabItemQueryCondition"); }
        }

        public string TodoTaskTabItemHeaderIcon
        {
            get { return m_strTabItemHeaderIcon; }
            set { m_strTabItemHeaderIcon = value; SetPropertyChanged("TodoTaskTabItemHeaderIcon"); }
        }
        public int TodoTaskTabItemCount
        {
            get { return m_strTabItemCount; }
            set { m_strTabItemCount = value; SetPropertyChanged("TodoTaskTabItemCount"); }
        }
        public int LessSevenDaysCount
        {
            get { return m_LessSevenDaysCount; }
            // In the shown code this is the only place LessSevenDaysTasks is announced as changed,
            // so adding tasks to ObsTaskContent without setting the count leaves a bound list
            // stale.
            set { m_LessSevenDaysCount = value; SetPropertyChanged("LessSevenDaysCount"); SetPropertyChanged("LessSevenDaysTasks"); }
        }
        public int MoreSevenDaysCount
        {
            get { return m_MoreSevenDaysCount; }
            set { m_MoreSevenDaysCount = value; SetPropertyChanged("MoreSevenDaysCount"); SetPropertyChanged("MoreSevenDaysTasks"); }
        }
        public bool ShowLessSevenDays
        {
            get { return m_bShowLessSevenDays; }
            set { m_bShowLessSevenDays = value; SetPropertyChanged("ShowLessSevenDays"); }
        }
        public bool ShowMoreSevenDays
        {
            get { return m_bShowMoreSevenDays; }
            set { m_bShowMoreSevenDays = value; SetPropertyChanged("ShowMoreSevenDays"); }
        }
        //前后7天内的任务与其余任务，分法同RSTodoTaskModel.GetSevenDaysCount，随两个计数一起通知
        private bool InSevenDays(RSCloudDesktopTodoItemViewModel item)
        {
            // Only the calendar dates are compared, not the times. For example, a task starting
            // seven days from today gives 7, while one from eight days ago gives -8.
            int days = (RSShellFun.TimeStampToDateTime(item.TodoTaskStartTimeUnixTime, false).Date - System.DateTime.Now.Date).Days;
            // Both ends are included, so the window covers fifteen days. A task at 7 goes to
            // LessSevenDaysTasks, and one at -8 goes to MoreSevenDaysTasks.
            return days <= 7 && days >= -7;
        }
        public List<RSCloudDesktopTodoItemViewModel> LessSevenDaysTasks
        {
            // Every read builds a new list in ObsTaskContent order, so the two lists together
            // always hold each task exactly once.
            get { return m_ObsTaskContent.Where(InSevenDays).ToList(); }
        }
        public List<RSCloudDesktopTodoItemViewModel> MoreSevenDaysTasks
        {
            get { return m_ObsTaskContent.Where(item => !InSevenDays(item)).ToList(); }
        }
        public ObservableCollection<RSCloudDesktopTodoItemViewModel> m_ObsTaskContent = new ObservableCollection<RSCloudDesktopTodoItemViewModel>();
        public ObservableCollection<RSCloudDesktopTodoItemViewModel> ObsTaskContent
        {
            get
            {
                return m_ObsTaskContent;
            }
            set
            {
                // A notice is raised only when a different collection is assigned. Changes to the
                // items inside the collection are reported by the ObservableCollection itself, and
                // assigning the public field directly raises no notice.
                if (m_ObsTaskContent != value)
                {
                    m_ObsTaskContent = value;
                    this.SetPropertyChanged("ObsTaskContent");
                }
            }
        }
    }
}
