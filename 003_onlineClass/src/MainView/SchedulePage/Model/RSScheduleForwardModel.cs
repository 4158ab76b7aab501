using onlineClass.MainView.SchedulePage.DrawerPage;
using onlineClass.MainView.SchedulePage.ViewModel;
using static onlineClass.RSShellData;
using System.Windows;

namespace onlineClass.MainView.SchedulePage.Model
{
    public class RSScheduleForwardModel
    {
        static private RSScheduleForwardModel staticInstance;

        static public RSScheduleForwardModel GetInstance()
        {
            if (staticInstance == null)
            {
                staticInstance = new RSScheduleForwardModel();
            }
            return staticInstance;
        }

        //按id打开日程详情抽屉
        public async void ShowShceduleDetailPage(string id)
        {
            RSScheduleDrawerPageViewModel vm = new RSScheduleDrawerPageViewModel();
            await RSScheduleModel.GetInstance().HttpGetEditScheduleContent(vm, id);

            RSScheduleDrawerPage pge = new RSScheduleDrawerPage();
            pge.DataContext = vm;
            //推送一份当前所选页面到抽屉
            (Application.Current as App).AppController.OperateEvent(AppOperateEvent.DrawerPageEvent, pge);
        }
    }
}
