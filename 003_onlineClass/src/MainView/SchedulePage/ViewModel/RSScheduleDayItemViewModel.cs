using onlineClass.MainView.IMPage.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace onlineClass.MainView.SchedulePage.ViewModel
{
    /// <summary>
    /// 日程日期格（月、周）
    /// </summary>
    public class RSScheduleDayItemViewModel
    {
        public DateTime ScheduleDate { get; set; }

        public ObservableCollection<RSScheduleContentItemViewModel> ObsItemContent { get; } = new ObservableCollection<RSScheduleContentItemViewModel>();

        public delegate void ScheduleNewItemClickedExecute(object obj);
        public event ScheduleNewItemClickedExecute ScheduleNewItemClicked;
        private void NewItemClickExecute(object sender)
        {
            if (ScheduleNewItemClicked != null)
            {
                ScheduleNewItemClicked(this);
            }
        }

        public ICommand NewItemClick
        {
            get
            {
                return new RelayCommand(NewItemClickExecute, () => true);
            }
        }
    }

    /// <summary>
    /// 日程小时格（日、周）
    /// </summary>
    public class RSScheduleHourItemViewModel
    {
        public DateTime ScheduleDate { get; set; }

        public ObservableCollection<RSScheduleContentItemViewModel> ObsItemContent { get; } = new ObservableCollection<RSScheduleContentItemViewModel>();

        public delegate void ScheduleNewItemClickedExecute(object obj);
        public event ScheduleNewItemClickedExecute ScheduleNewItemClicked;
        private void NewItemClickExecute(object sender)
        {
            if (ScheduleNewItemClicked != null)
            {
                ScheduleNewItemClicked(this);
            }
        }

        public ICommand NewItemClick
        {
            get
            {
                return new RelayCommand(NewItemClickExecute, () => true);
            }
        }
    }
}
