using Emoji.Wpf;
using HtmlToXamlConverter;
using onlineClass.MainView.TodoPage.TodoUserControl;
using Services;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;
using WPFHelper;

namespace onlineClass.MainView.TodoPage.ViewModel
{
    public class RSTodoTaskListViewModel : RSTodoTaskViewModel
    {
        private string m_strTabItemHeader;
        private string m_strQuerycondition;
        private string m_strTabItemHeaderIcon;
        private int m_strTabItemCount = 0;

        private int m_LessSevenDaysCount = 0;

        private int m_MoreSevenDaysCount = 0;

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
            set { m_LessSevenDaysCount = value; SetPropertyChanged("LessSevenDaysCount"); }
        }
        public int MoreSevenDaysCount
        {
            get { return m_MoreSevenDaysCount; }
            set { m_MoreSevenDaysCount = value; SetPropertyChanged("MoreSevenDaysCount"); }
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
        public ObservableCollection<RSCloudDesktopTodoItemViewModel> m_ObsTaskContent = new ObservableCollection<RSCloudDesktopTodoItemViewModel>();
        public ObservableCollection<RSCloudDesktopTodoItemViewModel> ObsTaskContent
        {
            get
            {
                return m_ObsTaskContent;
            }
            set
            {
                if (m_ObsTaskContent != value)
                {
                    m_ObsTaskContent = value;
                    this.SetPropertyChanged("ObsTaskContent");
                }
            }
        }
    }
}
