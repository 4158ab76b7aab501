/*
 * A user control that shows a list of images as a slideshow. The list's own Loaded event starts a
 * DispatcherTimer, and each tick moves the selection one step forward, wrapping back to the start.
 * Callers fill the collection returned by GetVM, and the XAML binds to it through the control's
 * own DataContext. Clicking the selection-point element restarts the countdown. Clicking an image
 * asks the app controller to open that item's link.
 */
using onlineClass.MainView.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using static onlineClass.RSShellData;

namespace onlineClass.CommonUserControl
{
    /// <summary>
    /// RSImageListViewControl.xaml 的交互逻辑
    /// </summary>
    public partial class RSImageListViewControl : UserControl
    {
        private DispatcherTimer m_dispatcherTimer;
        /// <summary>
        /// 时间
        /// </summary>
        public static readonly DependencyProperty RSTimeLoopProperty = DependencyProperty.Register("RSTimeLoop", typeof(int), typeof(RSPasswordBoxControl), new PropertyMetadata(0));

        /// <summary>
        /// The control's data source; GetVM returns this same instance, so items added by callers
        /// show up through the binding.
        /// </summary>
        public ObservableCollection<RSImageListViewControlViewModel> m_ImageList { get; set; }

        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.SetValue(e.Property, e.NewValue);
        }

        /// <summary>
        /// 图片切换时间
        /// </summary>
        public int RSTimeLoop
        {
            set
            {
                this.SetValue(RSTimeLoopProperty, value);
            }
            get
            {
                return (int)this.GetValue(RSTimeLoopProperty);
            }
        }

        public RSImageListViewControl()
        {
            InitializeComponent();
            m_ImageList = new ObservableCollection<RSImageListViewControlViewModel>();
            // Bindings in the XAML resolve against this control, so they can reach m_ImageList and
            // RSTimeLoop directly.
            this.DataContext = this;
        }

        public ObservableCollection<RSImageListViewControlViewModel> GetVM()
        {
            return this.m_ImageList;
        }

        private void SelectPoint_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Stopping and starting again resets the countdown, so the next automatic change waits
            // a full interval after the click.
            m_dispatcherTimer.Stop();
            m_dispatcherTimer.Start();
        }

        private void listImage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        //开始计时
        public void StartTimer()
        {

            // The previous timer is stopped before it is replaced, so an older timer cannot keep
            // advancing the same list.
            if (m_dispatcherTimer != null)
            {
                m_dispatcherTimer.Stop();
            }
            m_dispatcherTimer = new System.Windows.Threading.DispatcherTimer();
            m_dispatcherTimer.Tick += new System.EventHandler(InvalidTimer);
            // RSTimeLoop is read as seconds: a value of 5 gives a 5-second interval.
            m_dispatcherTimer.Interval = new System.TimeSpan(0, 0, 0, RSTimeLoop, 0);
            m_dispatcherTimer.Start();
        }

        private void InvalidTimer(object sender, System.EventArgs e)
        {
            // The selection wraps. With 3 images, index 2 goes back to 0. With no selection (-1),
            // the else branch increments it to 0.
            if (listImage.SelectedIndex >= m_ImageList.Count - 1)
            {
                listImage.SelectedIndex = 0;
            }
            else
            {
                listImage.SelectedIndex++;
            }
        }

        private void listImage_Loaded(object sender, RoutedEventArgs e)
        {
            StartTimer();
        }

        private void Img_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Each Image's DataContext is its list item, which supplies the link passed to
            // OpenFileByExecuteEvent.
            RSImageListViewControlViewModel clist = (sender as Image).DataContext as RSImageListViewControlViewModel;
            ((App)Application.Current).AppController.OperateEvent(AppOperateEvent.OpenFileByExecuteEvent, clist.strImageLinkUrl);
        }

        private void RunStoryboard()
        {
            ThicknessAnimation aniThickness = new ThicknessAnimation();
            ExponentialEase ease = new ExponentialEase();
            ease.EasingMode = EasingMode.EaseOut;
            aniThickness.EasingFunction = ease;
            aniThickness.From = new Thickness(0, 0, 0, 0);
            // The top margin moves by the control's width, not its height. For example, a width of
            // 400 animates the top margin from 0 to -400 over one second, easing out.
            aniThickness.To = new Thickness(0, -this.ActualWidth, 0, 0);
            aniThickness.Duration = TimeSpan.FromMilliseconds(1000);
            (listImage.Items[listImage.SelectedIndex] as Canvas).BeginAnimation(Canvas.MarginProperty, aniThickness);
        }
    }
}
