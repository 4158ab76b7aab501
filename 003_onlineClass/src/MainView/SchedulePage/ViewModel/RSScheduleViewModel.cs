using onlineClass.CommonViewModel;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace onlineClass.MainView.SchedulePage.ViewModel
{
    /// <summary>
    /// 日程页视model：日历、日、周、月
    /// </summary>
    public class RSScheduleViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void SetPropertyChanged(string str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }

        //日历
        public RSDateSelectionControlViewModel DateControlVM { get; } = new RSDateSelectionControlViewModel();
        //按天
        public RSScheduleDayViewModel DayVM { get; } = new RSScheduleDayViewModel();
        //按周
        public RSScheduleWeekViewModel WeekVM { get; } = new RSScheduleWeekViewModel();
        //按月
        public RSScheduleMonthViewModel MonthVM { get; } = new RSScheduleMonthViewModel();
    }

    public class RSScheduleDayViewModel
    {
        //24小时格
        public ObservableCollection<RSScheduleHourItemViewModel> ObsDayHoursList { get; } = new ObservableCollection<RSScheduleHourItemViewModel>();
    }

    public class RSScheduleWeekViewModel
    {
        //7天x24小时格
        public ObservableCollection<RSScheduleHourItemViewModel> ObsWeekHoursList { get; } = new ObservableCollection<RSScheduleHourItemViewModel>();
        //一周7天
        public ObservableCollection<RSScheduleDayItemViewModel> ObsScheduleDayItem { get; } = new ObservableCollection<RSScheduleDayItemViewModel>();
    }

    public class RSScheduleMonthViewModel
    {
        //日历上的日期格
        public ObservableCollection<RSScheduleDayItemViewModel> ObsScheduleDayItem { get; } = new ObservableCollection<RSScheduleDayItemViewModel>();
    }
}
