/*
 * Notification window bound to an RSIMContentItemViewModel that offers to open details, dismiss,
 * or snooze. A snooze choice sets m_iTimer to a number of seconds, hides the window and starts a
 * one-second DispatcherTimer. Each tick decrements the count, and at zero the timer stops and the
 * window is shown and activated again. The details button sends a jump event, chosen by the item's
 * session id, to the app controller and then closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using onlineClass.MainView.IMPage.ViewModel;

namespace onlineClass.NotificationWindow
{
    /// <summary>
    /// RSNotificationWindow.xaml 的交互逻辑
    /// </summary>
    public partial class RSNotificationWindow : Window
    {
        /// <summary>
        /// Replaced on every StartTimer call and ticks on the UI thread.
        /// </summary>
        DispatcherTimer m_dispatcherTimer;
        //稍后提醒计时器
        private Int32 m_iTimer;

        /// <summary>
        /// The object constructor replaces this default, and its `as` cast leaves null when obj is
        /// some other type.
        /// </summary>
        public RSIMContentItemViewModel m_vm = new RSIMContentItemViewModel();

        public RSNotificationWindow()
        {
            InitializeComponent();
        }


        /// <summary>
        /// m_iTimer must be set before this call. A value of 0 or below shows the window on the
        /// first tick. Stopping the old timer first keeps a single countdown running.
        /// </summary>
        public void StartTimer()
        {
            if (m_dispatcherTimer != null)
            {
                m_dispatcherTimer.Stop();
            }
            m_dispatcherTimer = new DispatcherTimer();
            m_dispatcherTimer.Tick += new EventHandler(InvalidTimer);
            m_dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 1, 0);
            m_dispatcherTimer.Start();
        }

        private void InvalidTimer(object sender, EventArgs e)
        {
            // One second per tick: a 1-hour snooze sets 3600, so the window returns after about
            // 3600 ticks.
            m_iTimer--;

            if (m_iTimer <= 0)
            {
                // The timer is stopped before showing so that it stops decrementing.
                m_dispatcherTimer.Stop();
                Show();
                Activate();
            }
        }

        public RSNotificationWindow(object obj)
        {
            InitializeComponent();
            m_vm = obj as RSIMContentItemViewModel;
        }

        private void Window_Initialized(object sender, EventArgs e)
        {
            // DataContext is assigned on both Initialized and Loaded, so a public m_vm replaced
            // between the two events still takes effect.
            this.DataContext = m_vm;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.DataContext = m_vm;
        }

        private void BtnDetails_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Takes the item from the clicked Border rather than from m_vm, and throws if that
            // DataContext is not this view model type.
            RSIMContentItemViewModel itemColl = ((Border)sender).DataContext as RSIMContentItemViewModel;
            // Only "session_schedule" selects the schedule jump; any other session id takes the
            // task jump, and both send the same forward URL.
            if (itemColl.StrSessionId == "session_schedule")
            {
                //发送跳转到H5待办详情消息
                (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.JumpScheduleByIdEvent, itemColl.IMAppNoticeTemplete.AppNoticewebForwardUrl);
            }
            else
            {
                //发送跳转到H5待办详情消息
                (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.JumpTaskByIdEvent, itemColl.IMAppNoticeTemplete.AppNoticewebForwardUrl);
            }
            this.Close();
        }

        /// <summary>
        /// 稍后再说click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnLater_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (!MorePopup.IsOpen)
                this.MorePopup.IsOpen = true;
        }

        /// <summary>
        /// 我知道了click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnIKnow_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Close();
        }

        // 稍后再说Popup栏的3个小时click
        private void _SP3hour_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (MorePopup.IsOpen)
                MorePopup.IsOpen = false;
            // 3 hours becomes 10800 seconds, counted down one per tick.
            m_iTimer = 3600 * 3;
            // Hide rather than Close keeps the window alive so the timer can show it again.
            this.Hide();
            StartTimer();
        }

        // 稍后再说Popup栏的2个小时click
        private void _SP2hour_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (MorePopup.IsOpen)
                MorePopup.IsOpen = false;
            m_iTimer = 3600 * 2;
            this.Hide();
            StartTimer();
        }

        // 稍后再说Popup栏的1个小时click
        private void _SP1hour_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (MorePopup.IsOpen)
                MorePopup.IsOpen = false;
            m_iTimer = 3600;
            this.Hide();
            StartTimer();
        }

        // 不再显示click
        private void _SPignore_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Only opens the popup; the window is closed by _SPPopupignore.
            if (!MorePopup.IsOpen)
                this.MorePopup.IsOpen = true;
        }

        // 不再显示Popup栏click
        private void _SPPopupignore_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Closes without starting a timer, so the notification does not come back.
            Close();
        }
    }
}
