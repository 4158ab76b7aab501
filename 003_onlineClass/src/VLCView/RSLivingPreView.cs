using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using System.IO;

namespace onlineClass.VLCView
{
    /// <summary>
    /// RSLivingPreView.xaml 的交互逻辑
    /// </summary>
    public partial class RSLivingPreView : Window
    {
        DispatcherTimer m_dispatcherTimer;

        public long m_Time { get; set; }

        public RSLivingPreView()
        {
            InitializeComponent();
        }

        public void SetViewModel(object obj)
        {
            BindVideoPlayToolValue(obj);
        }

        /// <summary>
        /// 绑定播放窗口的参数
        /// </summary>
        private void BindVideoPlayToolValue(object obj)
        {
            RSBindProperty(BindingMode.TwoWay, obj, "dWidth", this, Window.WidthProperty);
            RSBindProperty(BindingMode.TwoWay, obj, "dHeight", this, Window.HeightProperty);
            RSBindProperty(BindingMode.TwoWay, obj, "dX", this, Window.LeftProperty);
            RSBindProperty(BindingMode.TwoWay, obj, "dY", this, Window.TopProperty);
            RSBindProperty(BindingMode.TwoWay, obj, "LabCourseName", labCourseName, Label.ContentProperty);
            RSBindProperty(BindingMode.TwoWay, obj, "LabStartTime", labStartTime, Label.ContentProperty);
            RSBindProperty(BindingMode.TwoWay, obj, "LabTime", labTimer, Label.ContentProperty);
            RSBindProperty(BindingMode.TwoWay, obj, "ImageCover", ImgCover, Image.SourceProperty);
        }

        /// <summary>
        /// 绑定数据属性
        /// </summary>
        private void RSBindProperty(BindingMode mode, object obj, string strPath, DependencyObject objDepend, DependencyProperty dp)
        {
            System.Windows.Data.Binding b = new System.Windows.Data.Binding();
            b.Mode = mode;
            b.Source = obj;
            b.Path = new PropertyPath(strPath);
            System.Windows.Data.BindingOperations.SetBinding(objDepend, dp, b);
        }

        /// <summary>
        /// 启动计时
        /// </summary>
        public void StartTimer(long t)
        {
            m_Time = t;

            m_dispatcherTimer = new DispatcherTimer();
            m_dispatcherTimer.Tick += new EventHandler(InvalidTimer);
            m_dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 1);
            m_dispatcherTimer.Start();
        }

        private void InvalidTimer(object sender, EventArgs e)
        {
            long timespace = m_Time - RSShellFun.GetTimespamoNow();
            if (timespace <= 0)
            {
                labTimer.Visibility = Visibility.Hidden;
                m_dispatcherTimer.Stop();
                return;
            }
            labTimer.Content = string.Format("{0}{1}", Application.Current.FindResource("BeginLivingTime").ToString(), RSShellFun.Time2String((int)timespace));
        }
    }
}
