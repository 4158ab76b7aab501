using System.Windows;
using System.Windows.Controls;

namespace onlineClass.VLCView
{
    //点播的播放区: VLC 播放器和浮动控制条(VideoPlayBtnView)
    public class IRSPlayControlVlc : IPlayAreaControllerInterface
    {
        protected VideoPlayBtnView m_BtnView;
        private Grid m_Area = new Grid();
        //点播没有开播前的预览: 预览窗不显示, 控制条按它未加载显示播放栏
        private RSLivingPreView m_LivingPreView;

        public RSPlayerBase Player { get; } = new RSPlayerVlc();
        public VideoPlayViewModel m_vm { get; } = new VideoPlayViewModel();
        public UIElement PlayAreaUIControl { get { return m_Area; } }
        public Window m_PreView { get { return m_LivingPreView; } }

        public void InitControl(VideoPlayWindow win)
        {
            m_Area.Children.Add((UIElement)Player.CreatePlayerControl(m_vm));
            m_LivingPreView = new RSLivingPreView();

            m_BtnView = new VideoPlayBtnView();
            m_BtnView.m_vm = m_vm;
            m_BtnView.objPlayCtrl = Player;
            m_BtnView.Owner = win;
        }

        public void Run(object obj)
        {
            Player.SetPlayList(obj as string, null, 0);
            m_BtnView.Show();
            Player.PlayVideo();
        }

        public void UnInit()
        {
            if (m_BtnView != null)
            {
                m_BtnView.Close();
            }
            if (m_LivingPreView != null)
            {
                m_LivingPreView.Close();
                m_LivingPreView = null;
            }
            Player.ReleasePlayer();
        }

        public void SizeChanged(double w, double h)
        {
            m_vm.dWidth = w;
            m_vm.dHeight = h;
        }

        public void LocationChanged(double x, double y)
        {
            m_vm.dX = x;
            m_vm.dY = y;
        }
    }
}
