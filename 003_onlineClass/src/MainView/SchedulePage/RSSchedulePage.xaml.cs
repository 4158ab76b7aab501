/*
 * Drives a WPF schedule page that shows a calendar with day, week and month views, chosen by the
 * tabDateSelect index (0, 1, other). Date navigation writes SelectDate and DisplayDate on the
 * shared view model m_vm, which is also the page's DataContext. A change of calendar selection or
 * tab runs UpadateTabItem, which rebuilds the empty day, week and month slot collections from the
 * selected date and the calendar's day buttons. It then runs UpdateScheduleDate, which fills those
 * slots through the RSScheduleModel singleton and attaches the show, edit, detail and delete
 * handlers to every loaded entry. UpadateTabItem must run first, because the week query takes its
 * range from the week slots it builds. The first load is queued from Page_Loaded so that the
 * calendar template exists by then.
 */
using onlineClass.MainView.SchedulePage.DrawerPage;
using onlineClass.MainView.SchedulePage.Model;
using onlineClass.MainView.SchedulePage.ViewModel;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace onlineClass.MainView.SchedulePage {
    /// <summary>
    /// RSSchedulePage.xaml 的交互逻辑
    /// </summary>
    public partial class RSSchedulePage : Page, IRSPageBase {

        /// <summary>
        /// The one view model for the page, set as DataContext in the constructor. Every navigation
        /// handler below changes dates by writing its DateControlVM and does not set Calen
        /// directly.
        /// </summary>
        private RSScheduleViewModel m_vm = new RSScheduleViewModel();
        public RSSchedulePage() {
            InitializeComponent();
            // Both dates are set before DataContext is assigned, so the view model already holds
            // today when it becomes the page's DataContext.
            m_vm.DateControlVM.SelectDate = System.DateTime.Today.Date;
            m_vm.DateControlVM.DisplayDate = System.DateTime.Today.Date;
            this.DataContext = m_vm;
        }

        /// <summary>
        /// A null value is ignored. Any other value goes to SelectDateById, which acts only when
        /// the value is a string.
        /// </summary>
        public void SetExtraData(object ExtraData) {
            if (ExtraData != null) {
                SelectDateById(ExtraData);
            }
        }

        /// <summary>
        /// Loads the schedule with this id into a throwaway publish view model only to read its
        /// start time. The detail page is opened for the id even when that lookup fails; in that
        /// case only the date move is skipped.
        /// </summary>
        public async void SelectDateById(object obj) {
            if (obj.GetType() == typeof(string)) {
                string id = (string)obj;
                RSSchedulePublishViewModel pvm = new RSSchedulePublishViewModel();
                if (await RSScheduleModel.GetInstance().HttpGetEditScheduleContent(pvm, id)) {
                    System.DateTime beginTime = RSShellFun.TimeStampToDateTime(pvm.ScheduleStartTimeSp, false);
                    // Only the date part is kept, so a schedule starting at 09:30 selects its day
                    // at midnight.
                    m_vm.DateControlVM.SelectDate = beginTime.Date;
                }

                ////直接加载详情插入的日程框
                RSScheduleForwardModel.GetInstance().ShowShceduleDetailPage(id);
            }
        }

        //线程初始化
        private void ThreadInit() {
            // Runs through Dispatcher.BeginInvoke from Page_Loaded, so it runs on the UI thread
            // after the page's pending work.
            InitScheduleData();
        }
        /// <summary>
        /// Loads the month marks for today's month, builds the slot collections, then loads entries
        /// for the current tab. UpdateScheduleDate requests the month marks again, this time for
        /// DisplayDate's month.
        /// </summary>
        private async void InitScheduleData() {
            // Year and month are passed as plain numbers in text, with no zero padding, so March
            // is "3". UpdateScheduleDate passes the same format.
            await RSScheduleModel.GetInstance().HttpScheduleHasDatesInMonth(m_vm, DateTime.Today.Date.Year.ToString(), DateTime.Today.Date.Month.ToString());
            UpadateTabItem();
            UpdateScheduleDate();
        }

        /// <summary>
        /// Opens the publish dialog with an empty view model. The view is reloaded only when the
        /// dialog returns true.
        /// </summary>
        private void ImgAdd_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            RSPublishScheduleWindow rSPublishScheduleWindow = new RSPublishScheduleWindow();
            rSPublishScheduleWindow.Owner = RSShellFun.GetAncestor<Window>(this);
            rSPublishScheduleWindow.DataContext = new RSSchedulePublishViewModel();
            if (rSPublishScheduleWindow.ShowDialog().Value) {
                UpdateScheduleDate();
            }
        }

        /// <summary>
        /// A WPF Calendar keeps mouse capture after a click, so the next click elsewhere needs two
        /// presses. Capture is released unless the source is exactly Button. CalendarDayButton
        /// derives from Button but fails this exact type test, so day clicks release capture.
        /// </summary>
        private void Calen_GotMouseCapture(object sender, MouseEventArgs e) {
            UIElement uiElement = e.OriginalSource as UIElement;
            // The test compares exact types, so subclasses of Button do not match.
            if (uiElement != null && uiElement.GetType() != typeof(System.Windows.Controls.Button)) {
                uiElement.ReleaseMouseCapture();
            }
        }

        //注册事件
        private void Page_Loaded(object sender, RoutedEventArgs e) {
            // Depends on the part names of the standard Calendar template. A custom template
            // without these parts would return null here.
            System.Windows.Controls.Primitives.CalendarItem calendarItem = Calen.Template.FindName("PART_CalendarItem", Calen) as System.Windows.Controls.Primitives.CalendarItem;
            Button preBtn = calendarItem.Template.FindName("PART_PreviousButton", calendarItem) as Button;
            // Loaded can fire again when the page is shown again. Removing the handler before
            // adding it keeps exactly one PreBtn_Click on the button. It runs next to the
            // template's own month change and also moves the selection.
            preBtn.Click -= new RoutedEventHandler(PreBtn_Click);
            preBtn.Click += new RoutedEventHandler(PreBtn_Click);
            Button nextBtn = calendarItem.Template.FindName("PART_NextButton", calendarItem) as Button;
            nextBtn.Click -= new RoutedEventHandler(NextBtn_Click);
            nextBtn.Click += new RoutedEventHandler(NextBtn_Click);

            //控件渲染之后执行线程
            Dispatcher.BeginInvoke(new AddItemDelegate(ThreadInit));
        }
        /// <summary>
        /// A parameterless delegate used only to queue ThreadInit on the dispatcher.
        /// </summary>
        private delegate void AddItemDelegate();

        //日历控件上一个按钮选中
        private void PreBtn_Click(object sender, RoutedEventArgs e) {
            // Needs at least one selected date, since First throws on an empty selection.
            // AddMonths clamps the day to the end of the month, so 31 March becomes 28 or 29
            // February.
            DateTime then = Calen.SelectedDates.First<System.DateTime>().AddMonths(-1);
            m_vm.DateControlVM.SelectDate = then;
            m_vm.DateControlVM.DisplayDate = then;
        }
        //日历控件下一个按钮选中
        private void NextBtn_Click(object sender, RoutedEventArgs e) {
            // Clamps the same way: 31 March plus one month gives 30 April.
            DateTime then = Calen.SelectedDates.First<System.DateTime>().AddMonths(+1);
            m_vm.DateControlVM.SelectDate = then;
            m_vm.DateControlVM.DisplayDate = then;
        }

        //随选中时间更新
        private void Calen_SelectedDatesChanged(object sender, SelectionChangedEventArgs e) {
            // Queued at Background priority so it runs after the calendar has applied the new
            // selection and laid out its day buttons, which UpadateTabItem reads from the visual
            // tree.
            Dispatcher.BeginInvoke(new Action(() => {
                UpadateTabItem();
                UpdateScheduleDate();
            }), DispatcherPriority.Background);
        }
        //左侧切换图片鼠标左键事件
        private void ImgPre_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            // Day mode steps one day and week mode steps seven. DisplayDate is set as well, so the
            // shown month follows when the step crosses a month boundary.
            if (tabDateSelect.SelectedIndex == 0) {
                // For example, 1 March steps back to the last day of February.
                DateTime selectTime = Calen.SelectedDates.First<System.DateTime>().AddDays(-1);
                m_vm.DateControlVM.SelectDate = selectTime;
                m_vm.DateControlVM.DisplayDate = selectTime;
            } else if (tabDateSelect.SelectedIndex == 1) {
                DateTime selectTime = Calen.SelectedDates.First<System.DateTime>().AddDays(-7);
                m_vm.DateControlVM.SelectDate = selectTime;
                m_vm.DateControlVM.DisplayDate = selectTime;
            } else {
                // Month mode raises Click on the template's previous button. This runs every
                // handler attached to that button, including PreBtn_Click, so the month step works
                // like a real click.
                System.Windows.Controls.Primitives.CalendarItem calendarItem = Calen.Template.FindName("PART_CalendarItem", Calen) as System.Windows.Controls.Primitives.CalendarItem;
                Button preBtn = calendarItem.Template.FindName("PART_PreviousButton", calendarItem) as Button;
                preBtn.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
            }
        }

        //右侧切换图片鼠标左键事件
        private void ImgNext_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            // Mirrors the left arrow: 31 December plus one day gives 1 January of the next year,
            // and DisplayDate moves the calendar to that month.
            if (tabDateSelect.SelectedIndex == 0) {
                DateTime selectTime = Calen.SelectedDates.First<System.DateTime>().AddDays(1.0);
                m_vm.DateControlVM.SelectDate = selectTime;
                m_vm.DateControlVM.DisplayDate = selectTime;
            } else if (tabDateSelect.SelectedIndex == 1) {
                DateTime selectTime = Calen.SelectedDates.First<System.DateTime>().AddDays(7.0);
                m_vm.DateControlVM.SelectDate = selectTime;
                m_vm.DateControlVM.DisplayDate = selectTime;
            } else {
                System.Windows.Controls.Primitives.CalendarItem calendarItem = Calen.Template.FindName("PART_CalendarItem", Calen) as System.Windows.Controls.Primitives.CalendarItem;
                Button nextBtn = calendarItem.Template.FindName("PART_NextButton", calendarItem) as Button;
                nextBtn.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
            }
        }

        //今天按钮点击事件
        private void BtnToday_Click(object sender, RoutedEventArgs e) {
            // Resets both dates to today in every mode. The refresh follows through the selection
            // change, as with the other navigation.
            m_vm.DateControlVM.DisplayDate = System.DateTime.Today.Date;
            m_vm.DateControlVM.SelectDate = System.DateTime.Today.Date;
        }

        //左侧标签切换事件
        private void tabDateSelect_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // SelectionChanged is a bubbling routed event, so selectors inside the tab content
            // also reach this handler. Only events raised by the TabControl itself trigger a
            // rebuild.
            if (e.Source.GetType() == typeof(TabControl)) {
                UpadateTabItem();
                UpdateScheduleDate();
            }
        }

        //更新日程显示模式
        private async void UpdateScheduleDate() {
            //以月查询
            await RSScheduleModel.GetInstance().HttpScheduleHasDatesInMonth(m_vm, m_vm.DateControlVM.DisplayDate.Date.Year.ToString(), m_vm.DateControlVM.DisplayDate.Date.Month.ToString());
            // Month marks always follow DisplayDate. The entries loaded below depend on the tab:
            // one day, the Sunday-to-Saturday week, or the month of SelectDate.
            if (tabDateSelect.SelectedIndex == 0) {
                //按天
                await RSScheduleModel.GetInstance().HttpDaySchedule(m_vm, m_vm.DateControlVM.SelectDate.ToString("yyyy-MM-dd"));
                // Each handler is removed before it is added, so an entry keeps one subscription
                // even if it is refreshed again. Removing a handler that is not attached does
                // nothing, and a new delegate with the same target and method counts as equal for
                // removal.
                foreach (RSScheduleHourItemViewModel hourItem in m_vm.DayVM.ObsDayHoursList) {
                    //绑定内容事件
                    foreach (RSScheduleContentItemViewModel item in hourItem.ObsItemContent) {
                        //互斥
                        item.ScheduleContentItemClicked -= new RSScheduleContentItemViewModel.ScheduleContentItemClickedExecute(ShowContent);


                        item.ScheduleContentItemEditClicked -= new RSScheduleContentItemViewModel.ScheduleContentItemEditClickedExecute(EditSchedule);
                        item.ScheduleContentItemDelClicked -= new RSScheduleContentItemViewModel.ScheduleContentItemDelClickedExecute(DeleteSchedule);
                        //互斥
                        item.ScheduleContentItemDetailClicked -= new RSScheduleContentItemViewModel.ScheduleContentItemDetailClickedExecute(DetailSchedule);
                        item.ScheduleContentItemDetailClicked += new RSScheduleContentItemViewModel.ScheduleContentItemDetailClickedExecute(DetailSchedule);
                        item.ScheduleContentItemClicked += new RSScheduleContentItemViewModel.ScheduleContentItemClickedExecute(ShowContent);
                        item.ScheduleContentItemEditClicked += new RSScheduleContentItemViewModel.ScheduleContentItemEditClickedExecute(EditSchedule);
                        item.ScheduleContentItemDelClicked += new RSScheduleContentItemViewModel.ScheduleContentItemDelClickedExecute(DeleteSchedule);
                    }
                }

            } else if (tabDateSelect.SelectedIndex == 1) {
                //按周
                if (m_vm.WeekVM.ObsScheduleDayItem.Count > 0) {
                    // The week range runs from the first to the last week slot that UpadateTabItem
                    // built, for example Sunday through Saturday around the selected date. If
                    // those slots have never been filled, the week fetch and the wiring are
                    // skipped.
                    await RSScheduleModel.GetInstance().HttpWeekSchedule(m_vm, m_vm.WeekVM.ObsScheduleDayItem.First().ScheduleDate.ToString("yyyy-MM-dd"), m_vm.WeekVM.ObsScheduleDayItem.Last().ScheduleDate.ToString("yyyy-MM-dd"));
                    // Same remove-then-add wiring as the day view, applied across all 168
                    // hour-by-day slots.
                    foreach (RSScheduleHourItemViewModel hourItem in m_vm.WeekVM.ObsWeekHoursList) {
                        //绑定内容事件
                        foreach (RSScheduleContentItemViewModel item in hourItem.ObsItemContent) {
                            //互斥
                            item.ScheduleContentItemClicked -= new RSScheduleContentItemViewModel.ScheduleContentItemClickedExecute(ShowContent);

                            item.ScheduleContentItemEditClicked -= new RSScheduleContentItemViewModel.ScheduleContentItemEditClickedExecute(EditSchedule);
                            item.ScheduleContentItemDelClicked -= new RSScheduleContentItemViewModel.ScheduleContentItemDelClickedExecute(DeleteSchedule);
                            //互斥
                            item.ScheduleContentItemDetailClicked -= new RSScheduleContentItemViewModel.ScheduleContentItemDetailClickedExecute(DetailSchedule);
                            item.ScheduleContentItemDetailClicked += new RSScheduleContentItemViewModel.ScheduleContentItemDetailClickedExecute(DetailSchedule);
                            item.ScheduleContentItemClicked += new RSScheduleContentItemViewModel.ScheduleContentItemClickedExecute(ShowContent);
                            item.ScheduleContentItemEditClicked += new RSScheduleContentItemViewModel.ScheduleContentItemEditClickedExecute(EditSchedule);
                            item.ScheduleContentItemDelClicked += new RSScheduleContentItemViewModel.ScheduleContentItemDelClickedExecute(DeleteSchedule);
                        }
                    }
                }

            } else if (tabDateSelect.SelectedIndex == 2) {
                //按月
                await RSScheduleModel.GetInstance().HttpMonthSchedule(m_vm, m_vm.DateControlVM.SelectDate.Date.Year.ToString(), m_vm.DateControlVM.SelectDate.Month.ToString());
                // Month cells are the calendar's visible day buttons, so the cells can include
                // days from the months before and after.
                foreach (RSScheduleDayItemViewModel dayItem in m_vm.MonthVM.ObsScheduleDayItem) {
                    //绑定内容事件
                    foreach (RSScheduleContentItemViewModel item in dayItem.ObsItemContent) {
                        //互斥
                        item.ScheduleContentItemClicked -= new RSScheduleContentItemViewModel.ScheduleContentItemClickedExecute(ShowContent);

                        item.ScheduleContentItemEditClicked -= new RSScheduleContentItemViewModel.ScheduleContentItemEditClickedExecute(EditSchedule);
                        item.ScheduleContentItemDelClicked -= new RSScheduleContentItemViewModel.ScheduleContentItemDelClickedExecute(DeleteSchedule);
                        //互斥
                        item.ScheduleContentItemDetailClicked -= new RSScheduleContentItemViewModel.ScheduleContentItemDetailClickedExecute(DetailSchedule);
                        item.ScheduleContentItemDetailClicked += new RSScheduleContentItemViewModel.ScheduleContentItemDetailClickedExecute(DetailSchedule);
                        item.ScheduleContentItemClicked += new RSScheduleContentItemViewModel.ScheduleContentItemClickedExecute(ShowContent);
                        item.ScheduleContentItemEditClicked += new RSScheduleContentItemViewModel.ScheduleContentItemEditClickedExecute(EditSchedule);
                        item.ScheduleContentItemDelClicked += new RSScheduleContentItemViewModel.ScheduleContentItemDelClickedExecute(DeleteSchedule);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds every slot collection for the current selection. It returns before clearing
        /// anything if the calendar is not loaded or has no day button yet, so the previous slots
        /// stay in place.
        /// </summary>
        private void UpadateTabItem() {
            if (!Calen.IsLoaded) {
                return;
            }

            // Needs a selected date, since First throws on an empty selection.
            DateTime selectTime = Calen.SelectedDates.First<System.DateTime>();
            // A single day button is used only to find the grid that holds all of the day buttons.
            CalendarDayButton calendarDayButton = RSShellFun.FindVisualChild<CalendarDayButton>(Calen);
            if (calendarDayButton == null) {
                return;
            }

            // All four collections are emptied together so that the views stay in step.
            // UpdateScheduleDate then fills the new slot objects with entries.
            m_vm.MonthVM.ObsScheduleDayItem.Clear();
            m_vm.DayVM.ObsDayHoursList.Clear();
            m_vm.WeekVM.ObsWeekHoursList.Clear();
            m_vm.WeekVM.ObsScheduleDayItem.Clear();

            // The standard month grid also holds day-name headers, and the type test skips them.
            // The default template has 42 day buttons (6 rows × 7), so the month view gets 42
            // cells in child order.
            Grid parentGrid = RSShellFun.GetAncestor<Grid>(calendarDayButton);
            for (int i = 0; i < System.Windows.Media.VisualTreeHelper.GetChildrenCount(parentGrid); i++) {
                DependencyObject visua = VisualTreeHelper.GetChild(parentGrid, i);
                if (visua != null && visua is CalendarDayButton) {
                    RSScheduleDayItemViewModel rSScheduleDayItemViewModel = new RSScheduleDayItemViewModel();
                    // The calendar template sets each day button's DataContext to its DateTime, at
                    // midnight.
                    rSScheduleDayItemViewModel.ScheduleDate = (DateTime)((CalendarDayButton)visua).DataContext;
                    // Only the month cells and the hour slots react to a click to add a new entry.
                    // The week header items built below do not subscribe.
                    rSScheduleDayItemViewModel.ScheduleNewItemClicked += new RSScheduleDayItemViewModel.ScheduleNewItemClickedExecute(ScheduleNewItemClicked);
                    m_vm.MonthVM.ObsScheduleDayItem.Add(rSScheduleDayItemViewModel);
                }
            }

            //按周
            int SelectDayOfWeek = (int)selectTime.DayOfWeek;
            // DayOfWeek counts Sunday as 0, so the week runs Sunday to Saturday. For a Wednesday
            // (3), this loop adds Sunday to Wednesday (i = 3…0) and the next one adds Thursday to
            // Saturday (i = 1…3), giving 7 items.
            for (int i = SelectDayOfWeek; i >= 0; i--) {
                RSScheduleDayItemViewModel rSScheduleDayItemViewModel = new RSScheduleDayItemViewModel();
                rSScheduleDayItemViewModel.ScheduleDate = selectTime.AddDays(-i);
                m_vm.WeekVM.ObsScheduleDayItem.Add(rSScheduleDayItemViewModel);
            }
            for (int i = 1; i < 7 - SelectDayOfWeek; i++) {
                RSScheduleDayItemViewModel rSScheduleDayItemViewModel = new RSScheduleDayItemViewModel();
                rSScheduleDayItemViewModel.ScheduleDate = selectTime.AddDays(i);
                m_vm.WeekVM.ObsScheduleDayItem.Add(rSScheduleDayItemViewModel);
            }
            //小时
            for (int h = 0; h < 24; h++) {
                // The flat list is ordered by hour first, then day: the slot for hour h of day d
                // sits at index h*7+d. Tuesday at 14:00 is therefore index 100. Indexing by day
                // assumes exactly 7 week items.
                for (int day = 0; day < 7; day++) {
                    RSScheduleHourItemViewModel hourItemViewModel = new RSScheduleHourItemViewModel();
                    hourItemViewModel.ScheduleDate = m_vm.WeekVM.ObsScheduleDayItem[day].ScheduleDate + new TimeSpan(h, 0, 0);
                    hourItemViewModel.ScheduleNewItemClicked += new RSScheduleHourItemViewModel.ScheduleNewItemClickedExecute(ScheduleNewItemClicked);
                    m_vm.WeekVM.ObsWeekHoursList.Add(hourItemViewModel);
                }
            }
            for (int h = 0; h < 24; h++) {
                RSScheduleHourItemViewModel hourItemViewModel = new RSScheduleHourItemViewModel();
                // The day view gets 24 slots, from midnight to 23:00 of the selected date.
                hourItemViewModel.ScheduleDate = selectTime.Date + new TimeSpan(h, 0, 0);
                hourItemViewModel.ScheduleNewItemClicked += new RSScheduleHourItemViewModel.ScheduleNewItemClickedExecute(ScheduleNewItemClicked);
                m_vm.DayVM.ObsDayHoursList.Add(hourItemViewModel);
            }
        }

        // GridShowContent
        public void ShowContent(object obj) {
            // The pointer position is taken relative to the page and converted to screen pixels.
            // TransformFromDevice then turns it into device-independent units for Window.Left and
            // Top; at 150 % scaling, 300 pixels becomes 200.
            RSScheduleContentItemViewModel rSScheduleContentItemViewModel = obj as RSScheduleContentItemViewModel;
            System.Windows.Point mousePoint = Mouse.GetPosition(this);
            mousePoint = PresentationSource.FromVisual(this).CompositionTarget.TransformFromDevice.Transform(this.PointToScreen(mousePoint));
            RSScheduleItemContentWindow rSScheduleItemContentWindow = RSScheduleItemContentWindow.GetInstance();
            // The popup's left edge is placed 38 units to the left of the pointer.
            rSScheduleItemContentWindow.Left = mousePoint.X - 38;
            // The popup is centred vertically on the pointer and clamped at the top. With the
            // pointer at Y 100 and a height of 400, 100−200 is negative, so Top becomes 0.
            rSScheduleItemContentWindow.Top = mousePoint.Y - rSScheduleItemContentWindow.Height / 2 < 0 ? 0 : mousePoint.Y - rSScheduleItemContentWindow.Height / 2;
            // Clamped at the bottom against the primary screen's working area. With a height of
            // 400 and an area 1040 high, a Top of 800 becomes 640.
            if (rSScheduleItemContentWindow.Top + rSScheduleItemContentWindow.Height >= System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height) {
                rSScheduleItemContentWindow.Top = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - rSScheduleItemContentWindow.Height;
            }
            rSScheduleItemContentWindow.Owner = RSShellFun.GetAncestor<Window>(this);
            // The popup is one shared instance, so showing it for another entry moves it and
            // replaces its DataContext.
            RSScheduleItemContentWindow.GetInstance().Show();
            RSScheduleItemContentWindow.GetInstance().DataContext = rSScheduleContentItemViewModel;
        }

        // GridEditSchedule
        public async void EditSchedule(object obj) {
            // The popup is closed first. The editor opens only if loading the schedule succeeds,
            // and the view is reloaded only when the dialog returns true.
            RSScheduleItemContentWindow.GetInstance().RSClose();
            RSScheduleContentItemViewModel rSScheduleContentItemViewModel = obj as RSScheduleContentItemViewModel;
            RSSchedulePublishViewModel rSSchedulePublishViewModel = new RSSchedulePublishViewModel();
            if (!await RSScheduleModel.GetInstance().HttpGetEditScheduleContent(rSSchedulePublishViewModel, rSScheduleContentItemViewModel.ScheduleID)) {
                return;
            }
            // This flag puts the publish window into edit mode for an existing schedule instead of
            // creating a new one.
            rSSchedulePublishViewModel.IsEdit = true;//进入编辑窗口

            RSPublishScheduleWindow rSPublishScheduleWindow = new RSPublishScheduleWindow();
            rSPublishScheduleWindow.Owner = RSShellFun.GetAncestor<Window>(this);
            rSPublishScheduleWindow.DataContext = rSSchedulePublishViewModel;
            if (rSPublishScheduleWindow.ShowDialog().Value) {
                UpdateScheduleDate();
            }
        }

        // GridDetailSchedule
        public async void DetailSchedule(object obj) {
            // The loaded result is not checked: the drawer page is handed to the app controller
            // whether or not the load succeeded.
            RSScheduleItemContentWindow.GetInstance().RSClose();
            RSScheduleContentItemViewModel rSScheduleContentItemViewModel = obj as RSScheduleContentItemViewModel;
            RSScheduleDrawerPageViewModel rSScheduleDrawerPageViewModel = new RSScheduleDrawerPageViewModel();
            await RSScheduleModel.GetInstance().HttpGetEditScheduleContent(rSScheduleDrawerPageViewModel, rSScheduleContentItemViewModel.ScheduleID);
            var drawerPage = new RSScheduleDrawerPage();
            drawerPage.DataContext = rSScheduleDrawerPageViewModel;
            (App.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.DrawerPageEvent, drawerPage);
        }

        // GridDelSchedule
        public async void DeleteSchedule(object obj) {
            // After the delete call finishes, the popup is closed and the view reloaded, whatever
            // the call returned.
            RSScheduleContentItemViewModel rSScheduleContentItemViewModel = obj as RSScheduleContentItemViewModel;
            await RSScheduleModel.GetInstance().HttpDeleteSchedule(rSScheduleContentItemViewModel.ScheduleID);
            RSScheduleItemContentWindow.GetInstance().RSClose();
            UpdateScheduleDate();
        }

        //AddItem日程转入内容界面
        private void ScheduleNewItemClicked(object obj) {
            // Now is used only when the clicked object is neither a day cell nor an hour slot.
            DateTime dateTime = DateTime.Now;
            RSScheduleContentItemViewModel rSScheduleContentItemViewModel = new RSScheduleContentItemViewModel();
            // FindResource throws if the resource key is missing from the application resources.
            rSScheduleContentItemViewModel.ScheduleContent = System.Windows.Application.Current.FindResource("ScheduleNewItemTempleteTitle").ToString();
            //鼠标插入虚拟日程
            if (obj.GetType() == typeof(RSScheduleDayItemViewModel)) {
                (obj as RSScheduleDayItemViewModel).ObsItemContent.Insert(0, rSScheduleContentItemViewModel);
                // A placeholder entry is inserted at the top of the clicked slot while the dialog
                // is open. A day cell's date is midnight, so its default start is 00:00.
                dateTime = (obj as RSScheduleDayItemViewModel).ScheduleDate;
            } else if (obj.GetType() == typeof(RSScheduleHourItemViewModel)) {
                (obj as RSScheduleHourItemViewModel).ObsItemContent.Insert(0, rSScheduleContentItemViewModel);
                dateTime = (obj as RSScheduleHourItemViewModel).ScheduleDate;
            }

            //发布窗口实例化
            RSPublishScheduleWindow rSPublishScheduleWindow = new RSPublishScheduleWindow();
            rSPublishScheduleWindow.Owner = RSShellFun.GetAncestor<Window>(this);
            RSSchedulePublishViewModel rSSchedulePublishViewModel = new RSSchedulePublishViewModel();
            //设置发布起始时间
            rSSchedulePublishViewModel.ScheduleStartTime = dateTime.ToString("yyyy-MM-dd") + " " + dateTime.ToString("HH:mm");
            // The end is one hour after the start. The date part is also taken from the end time,
            // so a 23:00 slot ends at 00:00 on the following date.
            rSSchedulePublishViewModel.ScheduleEndTime = dateTime.AddHours(1).ToString("yyyy-MM-dd") + " " + dateTime.AddHours(1).ToString("HH:mm");
            rSSchedulePublishViewModel.ScheduleStartTimeSp = RSShellFun.LocalDateTimeToUTCTimestamp(dateTime);
            rSSchedulePublishViewModel.ScheduleEndTimeSp = RSShellFun.LocalDateTimeToUTCTimestamp(dateTime.AddHours(1));

            rSPublishScheduleWindow.DataContext = rSSchedulePublishViewModel;
            // UpdateScheduleDate is not awaited, so the placeholder removal below runs as soon as
            // that refresh reaches its first await.
            if (rSPublishScheduleWindow.ShowDialog().Value) {
                UpdateScheduleDate();
            }
            // The placeholder is removed whether the dialog was confirmed or cancelled. Removing
            // an item that is no longer in the collection just returns false.
            if (obj.GetType() == typeof(RSScheduleDayItemViewModel)) {
                (obj as RSScheduleDayItemViewModel).ObsItemContent.Remove(rSScheduleContentItemViewModel);
            } else if (obj.GetType() == typeof(RSScheduleHourItemViewModel)) {
                (obj as RSScheduleHourItemViewModel).ObsItemContent.Remove(rSScheduleContentItemViewModel);
            }
        }
    }
}
