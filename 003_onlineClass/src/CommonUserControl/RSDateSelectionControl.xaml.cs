/*
 * Picks a date and a time and combines them into the view model's SelectDate. A calendar and
 * hour/minute lists provide the values, and the UCDate and UCTime text boxes mirror the selection.
 * Only one picker is visible at a time. Focusing a text box, or clicking the switch label (which
 * moves focus), swaps which one shows. Clicking OK writes the combined value into SelectDate and
 * then raises OKBtnClick.
 */
using onlineClass.CommonViewModel;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace onlineClass.CommonUserControl
{
    /// <summary>
    /// RSDateSelectionControl.xaml 的交互逻辑
    /// </summary>
    public partial class RSDateSelectionControl : UserControl
    {
        public delegate void OkClickedHandle(object sender, MouseButtonEventArgs e);
        public event OkClickedHandle OKBtnClick;
        /// <summary>
        /// Serves as the DataContext, so the XAML bindings read SelectDate from here.
        /// </summary>
        RSDateSelectionControlViewModel m_vm = new RSDateSelectionControlViewModel();
        public RSDateSelectionControl()
        {
            InitializeComponent();
            // Defaults to 18:00 today: midnight of today plus an 18-hour TimeSpan.
            m_vm.SelectDate = DateTime.Today.Date + new TimeSpan(18, 0, 0);
            this.DataContext = m_vm;
        }

        /// <summary>
        ///  打开时停在已有的时间上(如"yyyy-MM-dd HH:mm")，无时间时不变
        /// </summary>
        public void SetSelectDate(string strDate)
        {
            DateTime date;
            // A string that fails to parse leaves everything as it was. Only the date part goes to
            // the calendar, and the hour and minute lists are not changed here.
            if (DateTime.TryParse(strDate, out date))
            {
                m_vm.SelectDate = date;
                Calen.SelectedDate = date.Date;
                Calen.DisplayDate = date.Date;
            }
        }

        /// <summary>
        ///  ok按钮
        /// </summary>
        private void BtnOk_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A failed parse leaves 0. For example, items "09" and "30" give a TimeSpan of
            // 9:30:00.
            int s = 0;
            int x = 0;
            Int32.TryParse(STime.listH.SelectedItem.ToString(),out s);
            Int32.TryParse(STime.listM.SelectedItem.ToString(), out x);
            TimeSpan selectTime = new TimeSpan(s, x, 0);
            // With no calendar date selected, SelectDate keeps its previous value and the chosen
            // time is not applied.
            if (Calen.SelectedDate.HasValue == true)
            {
                m_vm.SelectDate = (DateTime)Calen.SelectedDate;
                // Taking .Date first removes any existing time, so the result is exactly the
                // chosen day plus the chosen hour and minute.
                m_vm.SelectDate = m_vm.SelectDate.Date + selectTime;
            }
            // Raised whether or not SelectDate changed.
            if(OKBtnClick != null)
            {
                OKBtnClick.Invoke(sender, e);
            }
        }
        /// <summary>
        ///  切换选择 label
        /// </summary>
        private void switchSelect_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The label reads DateSelectionBtnTime while the calendar is shown. Moving focus to
            // the other text box triggers the focus handlers below, which swap the panels.
            // BeginInvoke defers the focus change until the current mouse event finishes, and the
            // caret is placed at the end of the text.
            if((switchSelect.Content as String).Contains(Application.Current.FindResource("DateSelectionBtnTime").ToString()))
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.UCTime.txtWatermark.Focus();
                    this.UCTime.txtWatermark.SelectionStart = this.UCTime.txtWatermark.Text.Length;

                }));
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.UCDate.txtWatermark.Focus();
                    this.UCDate.txtWatermark.SelectionStart = this.UCDate.txtWatermark.Text.Length;

                }));
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.UCDate.txtWatermark.Focus();
                this.UCDate.txtWatermark.SelectionStart = this.UCDate.txtWatermark.Text.Length;

            }));
            // These are subscribed in Loaded, so selections made before loading, such as in
            // SetSelectDate, do not update the text boxes.
            this.Calen.SelectedDatesChanged += CalenSelectedDatesChanged;
            this.STime.listH.SelectionChanged += TimeSelectionChanged;
            this.STime.listM.SelectionChanged += TimeSelectionChanged;
        }

        private void CalenSelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            // Deselecting a date raises the event with no added items, and the date text is then
            // kept.
            if (e.AddedItems.Count == 0)
            {
                return;
            }
            var seText = (DateTime)e.AddedItems[0];
            this.UCDate.RSText = seText.ToString("yyyy-MM-dd");
        }
        private void TimeSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int s = 0;
            int x = 0;
            Int32.TryParse(STime.listH.SelectedItem.ToString(), out s);
            Int32.TryParse(STime.listM.SelectedItem.ToString(), out x);
            TimeSpan selectTime = new TimeSpan(s, x, 0);
            // The backslash escapes the colon for TimeSpan formatting: 9 hours 5 minutes becomes
            // "09:05".
            this.UCTime.RSText = selectTime.ToString("hh\\:mm");
        }

        /// <summary>
        ///  当日期输入框获取焦点,自动切换日期
        /// </summary>
        private void UCDate_IsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Acts only when focus enters and the calendar is not already showing. The label then
            // offers switching to the time.
            if((bool)e.NewValue == true && Calen.Visibility != Visibility.Visible)
            {
                this.Calen.Visibility = Visibility.Visible;
                this.STime.Visibility = Visibility.Hidden;
                this.switchSelect.Content = Application.Current.FindResource("DateSelectionBtnTime").ToString();
            }
        }
        /// <summary>
        ///  当时间输入框获取焦点,自动切换时间
        /// </summary>
        private void UCRime_IsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue == true && STime.Visibility != Visibility.Visible)
            {
                this.STime.Visibility = Visibility.Visible;
                this.Calen.Visibility = Visibility.Hidden;
                this.switchSelect.Content = Application.Current.FindResource("DateSelectionBtnDate").ToString();
                // Brings the current hour into view, since the list may have been scrolled
                // elsewhere.
                STime.listH.ScrollIntoView(STime.listH.SelectedItem);
            }
        }
        /// <summary>
        ///  释放日历内非按钮元素的鼠标捕获
        /// </summary>
        private void Calen_GotMouseCapture(object sender, MouseEventArgs e)
        {
            // The calendar takes the mouse capture when it is clicked. Releasing it for every
            // element whose exact type is not Button lets the next click reach controls outside
            // the calendar.
            UIElement element = e.OriginalSource as UIElement;
            if (element != null && element.GetType() != typeof(Button))
            {
                element.ReleaseMouseCapture();
            }
        }

    }
}
