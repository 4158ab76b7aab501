using System;
using System.Collections.Generic;
using System.IO;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace onlineClass.VLCView
{
    /// <summary>
    /// VideoPlayBtnView.xaml 的交互逻辑
    /// </summary>
    public partial class VideoPlayBtnView : Window
    {

        #region public attr
        public RSPlayerBase objPlayCtrl { get; set; }
        public VideoPlayViewModel m_vm { get; set; }
        #endregion

        #region public var
        private bool m_bDownSilder = false;
        private long m_llastSoundSilder;
        private bool m_bMute = false;
        private int m_iTimer = 5;
        private Point m_lastPt;
        private bool m_bTimerBegin = false;              
        private System.Windows.Threading.DispatcherTimer m_dispatcherTimer;

        #endregion

        #region public func
        public VideoPlayBtnView()
        {
            InitializeComponent();
        }
        #endregion

        #region private func
        /// <summary>
        /// VideoPlayTool绑定到VideoPlayViewModel数据绑定
        /// </summary>
        private void BindVideoPlayToolValue()
        {
            RSBindProperty(BindingMode.TwoWay, m_vm, "dWidth", this, Window.WidthProperty);
            RSBindProperty(BindingMode.TwoWay, m_vm, "dHeight", this, Window.HeightProperty);
            RSBindProperty(BindingMode.TwoWay, m_vm, "dX", this, Window.LeftProperty);
            RSBindProperty(BindingMode.TwoWay, m_vm, "dY", this, Window.TopProperty);
            RSBindProperty(BindingMode.TwoWay, m_vm, "LabTitle", LabTopTitle, Label.ContentProperty);
            RSBindProperty(BindingMode.TwoWay, m_vm, "LabPopularity", Labpopularity, Label.ContentProperty);

            RSBindProperty(BindingMode.TwoWay, m_vm, "LabSoundValue", LabSound, Label.ContentProperty);
            RSBindProperty(BindingMode.TwoWay, m_vm, "LabPlayTime", LabTime, Label.ContentProperty);

            RSBindProperty(BindingMode.TwoWay, m_vm, "PlaySilderValue", SizeSlider, Slider.ValueProperty);
            RSBindProperty(BindingMode.TwoWay, m_vm, "PlaySilderMinValue", SizeSlider, Slider.MinimumProperty);
            RSBindProperty(BindingMode.TwoWay, m_vm, "PlaySilderMaxValue", SizeSlider, Slider.MaximumProperty);
            RSBindProperty(BindingMode.TwoWay, m_vm, "SoundSilderValue", SoundSizeSlider, Slider.ValueProperty);
        }

        private void RSBindProperty(BindingMode mode, object obj, string strPath, DependencyObject objDepend, DependencyProperty dp)
        {
            Binding b = new Binding();
            b.Mode = mode;
            b.Source = obj;
            b.Path = new PropertyPath(strPath);
            BindingOperations.SetBinding(objDepend, dp, b);
        }
        #endregion

        #region private evnet
        //VideoPlayTool加载事件
        private void videotool_Loaded(object sender, RoutedEventArgs e)
        {
            BindVideoPlayToolValue();
            InitSpRateList();
        }

        //Gridtool左键弹起
        private void GridTool_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        //进入图片开始播放
        private void ImgPlay_MouseEnter(object sender, MouseEventArgs e)
        {
            if (objPlayCtrl.GetPlayState())
            {
                this.ImgPlay.Source = new BitmapImage(new Uri("pack://application:,,,/Image/VideoView/ImgPause.png"));
            }
            else
            {
                this.ImgPlay.Source = new BitmapImage(new Uri("pack://application:,,,/Image/VideoView/ImgPlay.png"));
            }
        }

        //离开图片开始播放
        private void ImgPlay_MouseLeave(object sender, MouseEventArgs e)
        {
            if (objPlayCtrl.GetPlayState())
            {
                this.ImgPlay.Source = new BitmapImage(new Uri("pack://application:,,,/Image/VideoView/ImgPause_N.png"));
            }
            else
            {
                this.ImgPlay.Source = new BitmapImage(new Uri("pack://application:,,,/Image/VideoView/ImgPlay_N.png"));
            }
        }

        //按下播放开始按钮
        private void ImgPlay_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (objPlayCtrl.GetPlayState())
            {
                objPlayCtrl.ToPause();
                ImgPlay.Source = new BitmapImage(new Uri("pack://application:,,,/Image/VideoView/ImgPlay.png"));
            }
            else
            {
                objPlayCtrl.ToPlay();
                ImgPlay.Source = new BitmapImage(new Uri("pack://application:,,,/Image/VideoView/ImgPause.png"));
            }
            m_vm.bLeftMouseDown = true;
            e.Handled = true;
        }

        //播放更新进度条值
        private void SizeSlider_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            m_bDownSilder = false;
            objPlayCtrl.ChangePlayTime();
            objPlayCtrl.ToPlay();
        }

        //拖动时改变进度条值
        private void SizeSlider_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        //Slider拖动
        private void SizeSlider_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.LeftButton == MouseButtonState.Pressed) && !m_bDownSilder)
            {
                m_bDownSilder = true;
                objPlayCtrl.ToPause();
            }

            m_vm.bLeftMouseDown = true;
        }

        //Slider值改变更新播放时间
        private void SizeSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (m_bDownSilder)
            {
                objPlayCtrl.ChangePlayTime();
            }

            if ((sender as Slider).Value == 0)
            {
                ImgPlay.Source = new BitmapImage(new Uri("pack://application:,,,/Image/VideoView/ImgPause_N.png"));
            }
        }

        //SizeSlider鼠标按下
        private void SizeSlider_DragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
            m_bDownSilder = true;
            m_vm.bLeftMouseDown = true;
            this.objPlayCtrl.ToPause();
        }

        //Slider鼠标拖动完成
        private void SizeSlider_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            m_bDownSilder = false;
            m_vm.bLeftMouseDown = true;
            this.objPlayCtrl.ToPlay();
        }

        //声音按钮离开
        private void GirdSoundBar_MouseLeave(object sender, MouseEventArgs e)
        {
            SpSoundBar.Visibility = Visibility.Collapsed;
            GirdSoundBar.Height = 40;

            if (objPlayCtrl.GetIsMute())
            {
                ImgSound.Source = new BitmapImage(new Uri("pack://application:,,,/Image/VideoView/ImgMute_N.png"));
            }
            else
            {
                ImgSound.Source = new BitmapImage(new Uri("pack://application:,,,/Image/VideoView/ImgAudio_N.png"));
            }
        }

        //声音按钮进入
        private void ImgSound_MouseEnter(object sender, MouseEventArgs e)
        {
            SpSoundBar.Visibility = Visibility.Visible;
            GirdSoundBar.Height = 230;

            m_vm.SoundSilderValue = objPlayCtrl.GetVolume();
            m_vm.LabSoundValue = string.Format("{0}%", m_vm.SoundSilderValue);

            if (objPlayCtrl.GetIsMute())
            {
                ImgSound.Source = new BitmapImage(new Uri("pack://application:,,,/Image/VideoView/ImgMute.png"));
            }
            else
            {
                ImgSound.Source = new BitmapImage(new Uri("pack://application:,,,/Image/VideoView/ImgAudio.png"));
            }
        }

        //声音按钮离开
        private void ImgSound_MouseLeave(object sender, MouseEventArgs e)
        {
            if (objPlayCtrl.GetIsMute())
            {
                ImgSound.Source = new BitmapImage(new Uri("pack://application:,,,/Image/VideoView/ImgMute_N.png"));
            }
            else
            {
                ImgSound.Source = new BitmapImage(new Uri("pack://application:,,,/Image/VideoView/ImgAudio_N.png"));
            }
        }

        //声音图标按下
        private void ImgSound_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_vm.bLeftMouseDown = true;
            if (m_bMute == true)
            {
                m_bMute = false;
                objPlayCtrl.SetIsMute(false);
                ImgSound.Source = new BitmapImage(new Uri("pack://application:,,,/Image/VideoView/ImgAudio.png"));
                m_vm.SoundSilderValue = m_llastSoundSilder;
                m_vm.LabSoundValue = string.Format("{0}%", m_vm.LabSoundValue);
            }
            else
            {
                m_bMute = true;
                objPlayCtrl.SetIsMute(true);
                ImgSound.Source = new BitmapImage(new Uri("pack://application:,,,/Image/VideoView/ImgMute.png"));
                //将滚动条设置为0             
                m_llastSoundSilder = m_vm.SoundSilderValue;
                m_vm.SoundSilderValue = 0;
                m_vm.LabSoundValue = "0%";
            }
            m_vm.LabSoundValue = string.Format("{0}%", objPlayCtrl.GetVolume());
            //阻止上层控件触发Image_MouseLeftButtonDown（双击）事件
            e.Handled = true;
        }

        //更新声音进度条值大小
        private void SoundSizeSlider_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.objPlayCtrl.SetVolume(0);
        }

        //声音进度条改变
        private void SoundSizeSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (objPlayCtrl != null)
            {
                objPlayCtrl.SetVolume(0);
            }

            if (m_vm != null)
            {
                m_vm.LabSoundValue = string.Format("{0}%", (sender as Slider).Value);
            }
        }

        //声音进度条按下
        private void SoundSizeSlider_DragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
            m_vm.bLeftMouseDown = true;
        }

        //sound进度条拖动结束
        private void SoundSizeSlider_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            this.objPlayCtrl.SetVolume(0);
            m_vm.bLeftMouseDown = true;
            m_vm.LabSoundValue = string.Format("{0}%", (sender as Slider).Value);
        }

        //全屏图片点击
        private void ImgFull_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.m_vm.bLeftMouseDown = true;
            (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.FullScreenVideoViewEvent, null);
            e.Handled = true;
        }

        //GridTool进入
        private void GridTool_MouseEnter(object sender, MouseEventArgs e)
        {
            if ((Owner as VideoPlayWindow).m_IPlayAreaControl.m_PreView.IsLoaded)
            {
                GridPlayBar.Visibility = Visibility.Hidden;
            }
            else
            {
                GridPlayBar.Visibility = Visibility.Visible;
            }
            GridTool.Visibility = Visibility.Visible;
        }

        //GridTool离开
        private void GridTool_MouseLeave(object sender, MouseEventArgs e)
        {
            GridTool.Visibility = Visibility.Hidden;
        }

        //VidelPlayTool鼠标进入
        private void videotool_MouseEnter(object sender, MouseEventArgs e)
        {
            if ((Owner as VideoPlayWindow).m_IPlayAreaControl.m_PreView.IsLoaded)
            {
                GridPlayBar.Visibility = Visibility.Hidden;
            }
            else
            {
                GridPlayBar.Visibility = Visibility.Visible;
            }

            GridTool.Visibility = Visibility.Visible;
        }

        //VideoPlayTool离开
        private void videotool_MouseLeave(object sender, MouseEventArgs e)
        {
            GridTool.Visibility = Visibility.Hidden;
        }

        //启动计时器
        private void StartTimer()
        {
            m_bTimerBegin = true;
            m_iTimer = 3;
         
            m_dispatcherTimer = new System.Windows.Threading.DispatcherTimer();
            //设置循环间隔(时间)
            m_dispatcherTimer.Tick += new EventHandler(InvalidTimer);
            m_dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 1);
            m_dispatcherTimer.Start();
        }

        private void InvalidTimer(object sender, EventArgs e)
        {
            m_iTimer--;
            if (m_iTimer <= 0)
            {
                m_dispatcherTimer.Stop();           
                m_bTimerBegin = false;
                if (GridTool.Visibility == Visibility.Visible)
                {
                    GridTool.Visibility = Visibility.Hidden;
                }
            }
        }

        //GridTool鼠标移动
        private void GridTool_MouseMove(object sender, MouseEventArgs e)
        {
            if ((Owner as VideoPlayWindow).m_IPlayAreaControl.m_PreView.IsLoaded)
            {
                GridPlayBar.Visibility = Visibility.Hidden;
            }
            else
            {
                GridPlayBar.Visibility = Visibility.Visible;
            }

            if (GridTool.Visibility == Visibility.Hidden)
            {
                GridTool.Visibility = Visibility.Visible;
            }
        }

        //VidelPlayTool鼠标移动
        private void videotool_MouseMove(object sender, MouseEventArgs e)
        {
            if ((Owner as VideoPlayWindow).m_IPlayAreaControl.m_PreView.IsLoaded)
            {
                GridPlayBar.Visibility = Visibility.Hidden;
            }
            else
            {
                GridPlayBar.Visibility = Visibility.Visible;
            }

            Point pt = e.GetPosition(GridTool);
            if ((Math.Abs(m_lastPt.X - pt.X) + Math.Abs(m_lastPt.Y - pt.Y)) > 5)
            {
                if ((e.LeftButton == MouseButtonState.Pressed) && !m_vm.bLeftMouseDown && m_vm.bRSWindowsMaxState
                    && !m_vm.bRSWindowsFullState)
                {
                    (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.VideoWinDragMoveEvent, null);
                }
                else if ((e.LeftButton == MouseButtonState.Pressed) && !m_vm.bRSWindowsMaxState && !m_vm.bRSWindowsFullState)
                {
                    this.Owner.DragMove();
                }
                if (!m_bTimerBegin)
                {
                    StartTimer();
                }
                else
                {
                    m_iTimer = 5;
                }

                if (GridTool.Visibility == Visibility.Hidden)
                {
                    GridTool.Visibility = Visibility.Visible;
                }
            }
            m_lastPt = pt;
        }

        //VideoPlayTool鼠标左键按下
        private void videotool_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement fe = (FrameworkElement)sender;
            if (e.ClickCount == 1)
            {
                Timer t = new Timer(500);
                t.AutoReset = false;
                t.Elapsed += (o, ex) =>
                {
                    fe.Dispatcher.Invoke((Action)(() =>
                    {
                        Timer t1 = (Timer)fe.Tag;
                        t1.Stop();
                        t1.Dispose();

                        videotool_Click(fe, e);
                    }));
                };
                t.Start();
                fe.Tag = t;
            }
            if (e.ClickCount > 1)
            {
                Timer t = (fe.Tag as Timer);
                if (t != null)
                {
                    t.Stop();
                    t.Dispose();

                    videotool_DoubleClick(sender, e);
                }
            }
        }

        //VideoPlayTool点击
        private void videotool_Click(object sender, MouseButtonEventArgs e)
        {
            if (!m_vm.bLeftMouseDown && e.LeftButton == System.Windows.Input.MouseButtonState.Released)
            {
                if (objPlayCtrl.GetPlayState())
                {
                    objPlayCtrl.ToPause();
                    ImgPlay.Source = new BitmapImage(new Uri("pack://application:,,,/Image/VideoView/ImgPlay_N.png"));
                }
                else
                {
                    objPlayCtrl.ToPlay();
                    ImgPlay.Source = new BitmapImage(new Uri("pack://application:,,,/Image/VideoView/ImgPause_N.png"));
                }
            }
        }

        //VideoPlayTool双击
        private void videotool_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (!m_vm.bLeftMouseDown)
            {
                if (e.GetPosition(this).Y < GridTop.Height)
                {
                    m_vm.bLeftMouseDown = true;
                    (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.ChangeScreenVideoViewEvent, 1);
                }
                else if (m_vm.bRSWindowsMaxState)
                {
                    (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.ChangeScreenVideoViewEvent, 1);
                }
                else
                {
                    (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.FullScreenVideoViewEvent, null);
                }
                
            }
        }

        //VisibleTabBtn进入
        private void TabVisibleBtn_MouseEnter(object sender, MouseEventArgs e)
        {
            if (m_vm.bHideTabControl)
            {
                ImgTabBtn.Source = new BitmapImage(new Uri("pack://application:,,,/Image/VideoView/ImgShowTab.png"));
            }
            else
            {
                ImgTabBtn.Source = new BitmapImage(new Uri("pack://application:,,,/Image/VideoView/ImgHideTab.png"));
            }
        }

        //VisibleTabBtn离开
        private void TabVisibleBtn_MouseLeave(object sender, MouseEventArgs e)
        {
            if (m_vm.bHideTabControl)
            {
                ImgTabBtn.Source = new BitmapImage(new Uri("pack://application:,,,/Image/VideoView/ImgShowTab_N.png"));
            }
            else
            {
                ImgTabBtn.Source = new BitmapImage(new Uri("pack://application:,,,/Image/VideoView/ImgHideTab_N.png"));
            }
        }

        //visibleTabBtn左键按下
        private void TabVisibleBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (m_vm.bHideTabControl)
            {
                GridTop.Visibility = Visibility.Hidden;
                m_vm.bHideTabControl = false;
                ImgTabBtn.Source = new BitmapImage(new Uri("pack://application:,,,/Image/VideoView/ImgHideTab.png"));
                (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.VisiableTabPageVideoViewEvent, m_vm.bHideTabControl);
            }
            else
            {
                if (!m_vm.bRSWindowsFullState)
                {
                    GridTop.Visibility = Visibility.Visible;
                }
                m_vm.bHideTabControl = true;
                ImgTabBtn.Source = new BitmapImage(new Uri("pack://application:,,,/Image/VideoView/ImgShowTab.png"));
                (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.VisiableTabPageVideoViewEvent, m_vm.bHideTabControl);
            }
            m_vm.bLeftMouseDown = true;
            e.Handled = true;
        }

#region 视频右侧三个按钮
        //最小化
        private void Grid_min_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.ChangeScreenVideoViewEvent, 0);
        }

        //最大化
        private void Grid_max_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void Grid_max_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        private void Grid_max_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.ChangeScreenVideoViewEvent, 1);
        }

        //关闭
        private void Grid_close_MouseEnter(object sender, MouseEventArgs e)
        {
            this.Image_close.Source = new BitmapImage(new Uri("pack://application:,,,/Image/VideoView/ImgClose.png"));
        }

        private void Grid_close_MouseLeave(object sender, MouseEventArgs e)
        {
            this.Image_close.Source = new BitmapImage(new Uri("pack://application:,,,/Image/VideoView/ImgClose_N.png"));
        }

        private void Grid_close_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.ChangeScreenVideoViewEvent, -1);
        }

#endregion

#region 倍率调节栏

        string[] strLabRate = { "2.0x", "1.5x", "1.25x", "1.0x", "0.75x", "0.5x" };

        //速率标签鼠标进入时
        private void LabRate_MouseEnter(object sender, MouseEventArgs e)
        {
            SpRate.Visibility = Visibility.Visible;
            GirdRate.Height = 225;
        }

        //速率标签鼠标离开时
        private void LabRate_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        //构造速率调节列表
        private void InitSpRateList()
        {
            //添加速率可供调整
            for (int i = 0; i < strLabRate.Length; i++)
            {
                Border bor = new Border();
                bor.Name = string.Format("bor{0}", i);
                bor.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF111112"));
                bor.MouseEnter += new MouseEventHandler(MouseEnterRateList);
                bor.MouseLeave += new MouseEventHandler(MouseLeaverRateList);
                bor.MouseLeftButtonDown += new MouseButtonEventHandler(MouseLeftButtonDownrRateList);
                Label lab = new Label();
                lab.Content = strLabRate[i];
                lab.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFFFF"));
                lab.FontSize = 14;
                lab.VerticalAlignment = VerticalAlignment.Center;
                lab.HorizontalAlignment = HorizontalAlignment.Center;
                bor.Child = lab;

                SpRate.Children.Add(bor);
            }
        }

        //鼠标进入速率列表该项
        private void MouseEnterRateList(object sender, MouseEventArgs e)
        {
            (sender as Border).Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF1F2128"));
            ((sender as Border).Child as Label).Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF00C15D"));
        }

        //鼠标离开速率列表该项
        private void MouseLeaverRateList(object sender, MouseEventArgs e)
        {
            (sender as Border).Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF111112"));
            ((sender as Border).Child as Label).Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFFFF"));
        }

        //倍率列表左键按下，
        private void MouseLeftButtonDownrRateList(object sender, MouseButtonEventArgs e)
        {
            int index = int.Parse((sender as Border).Name.Remove(0, 3));

            LabRate.Content = strLabRate[index];
            float rate = float.Parse(strLabRate[index].Substring(0, strLabRate[index].Length - 1));
            m_vm.fRate = rate;
            this.objPlayCtrl.SetPlayRate(rate);
            m_vm.bLeftMouseDown = true;
            SpRate.Visibility = Visibility.Collapsed;
            GirdRate.Height = 40;

            e.Handled = true;
        }


        //速率标签鼠标左键按下
        private void LabRate_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        //倍率调节控件离开
        private void GirdRate_MouseLeave(object sender, MouseEventArgs e)
        {
            SpRate.Visibility = Visibility.Collapsed;
            GirdRate.Height = 40;
        }

        //声音调节按钮左键按下
        private void GirdSoundBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_vm.bLeftMouseDown = true;
        }

#endregion

        //VideoPlayTool弹起
        private void videotool_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            m_vm.bLeftMouseDown = false;
        }

        #endregion
    }
}
