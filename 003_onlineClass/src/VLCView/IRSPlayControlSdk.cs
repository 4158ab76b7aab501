using System.Windows;
using System.Windows.Controls;

namespace onlineClass.VLCView
{
    //直播 SDK 的播放区: 画面由直播壳程序绘制; 这里是播放区, 浮动控制条(VideoPlayBtnView)和开播前的预览窗
    public class IRSPlayControlSdk : IPlayAreaControllerInterface
    {
        protected RSShellData.CourseContentCommon m_Course;
        protected VideoPlayBtnView m_BtnView;
        protected RSPlayerBase m_Player;
        private RSLivingPreView m_LivingPreView;
        private VideoPlayPreViewLivingViewModel m_PreViewVM = new VideoPlayPreViewLivingViewModel();
        private Grid m_Area = new Grid();

        public VideoPlayViewModel m_vm { get; } = new VideoPlayViewModel();
        public UIElement PlayAreaUIControl { get { return m_Area; } }
        public Window m_PreView { get { return m_LivingPreView; } }

        public IRSPlayControlSdk(RSShellData.CourseContentCommon course)
        {
            m_Course = course;
        }

        public void InitControl(VideoPlayWindow win)
        {
            m_Player = new RSPlayerZego();
            m_Player.CreatePlayerControl(m_vm);

            m_LivingPreView = new RSLivingPreView();
            m_LivingPreView.Owner = win;
            m_PreViewVM.LabCourseName = m_Course.m_strCourseName;
            m_PreViewVM.LabStartTime = m_Course.m_strStartTime;
            m_LivingPreView.SetViewModel(m_PreViewVM);
            m_Player.SetPreViewWindow(m_LivingPreView);

            m_BtnView = new VideoPlayBtnView();
            m_BtnView.m_vm = m_vm;
            m_BtnView.objPlayCtrl = m_Player;
            m_BtnView.Owner = win;
        }

        public void Run(object obj)
        {
            m_LivingPreView.Show();
            m_LivingPreView.StartTimer(m_Course.m_lTime);
            m_BtnView.Show();
            m_Player.PlayVideo();
        }

        //直播流到达后关闭预览
        public void ClosePreView()
        {
            if (m_LivingPreView != null && m_LivingPreView.IsLoaded)
            {
                m_LivingPreView.Close();
            }
        }

        public void UnInit()
        {
            ClosePreView();
            if (m_BtnView != null)
            {
                m_BtnView.Close();
            }
            if (m_Player != null)
            {
                m_Player.ReleasePlayer();
            }
        }

        public void SizeChanged(double w, double h)
        {
            m_vm.dWidth = w;
            m_vm.dHeight = h;
            m_PreViewVM.dWidth = w;
            m_PreViewVM.dHeight = h;
        }

        public void LocationChanged(double x, double y)
        {
            m_vm.dX = x;
            m_vm.dY = y;
            m_PreViewVM.dX = x;
            m_PreViewVM.dY = y;
        }
    }

    //Zego 直播壳程序的播放区, 与直播 SDK 的相同
    public class IRSPlayControlZego : IRSPlayControlSdk
    {
        public IRSPlayControlZego(RSShellData.CourseContentCommon course) : base(course)
        {
        }
    }
}
