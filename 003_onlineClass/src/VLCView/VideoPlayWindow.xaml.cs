/*
 * Code-behind for a WPF window that hosts a swappable play-area controller beside a set of side
 * tabs (interaction, course content, speaker, course info, comments, publishing).
 * InitPlayerControlInterface must run before the window-state methods, because it supplies the
 * view model (m_vm) they write the maximize and full-screen flags to, and the play-area element
 * that the layout changes re-span. Maximize and full screen save the window bounds into the m_last
 * fields, pick the monitor under the window's horizontal centre and resize to that monitor's
 * working area or full bounds; WinModeScreen puts the saved bounds back. Size and location changes
 * are passed on to the controller with a 2-unit inset, and most Init, Show and Refresh methods
 * hand their data straight to the named child controls.
 */
using static onlineClass.RSShellData;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace onlineClass.VLCView
{
    /// <summary>
    /// VideoPlayWindow.xaml 的交互逻辑
    /// </summary>
    public partial class VideoPlayWindow : Window
    {
        /// <summary>
        /// Bounds saved by MaxScreen, and by FullScreen when not maximized, which WinModeScreen
        /// restores; all four are 0 until one of those has run.
        /// </summary>
        private double m_lastLeft = 0;
        private double m_lastTop = 0;
        private double m_lastWidth = 0;
        private double m_lastHeight = 0;
        /// <summary>
        /// Full-screen flag, toggled only by RunFullScreen; while it is set, videoWin_MouseMove
        /// never drags the window.
        /// </summary>
        private bool m_bFullScreen = false;
        /// <summary>
        /// Maximize flag kept in step with m_vm.bRSWindowsMaxState; each place that changes one
        /// also sets the other.
        /// </summary>
        private bool m_bRSWindowsMaxState = false;
        public bool m_bZegoLive { get; set; } = false;
        /// <summary>
        /// View model taken from the controller in InitPlayerControlInterface; it stays null until
        /// then, and the window-state and mouse handlers use it without a null check.
        /// </summary>
        private VideoPlayViewModel m_vm;
        public IPlayAreaControllerInterface m_IPlayAreaControl;
        /// <summary>
        /// Element currently inserted into GridVideo, kept so it can be removed when the controller
        /// changes and re-spanned by the layout methods.
        /// </summary>
        private UIElement m_PlayAreaUI;
        private CommonUserControl.RSPupopListViewControl m_PupopShareView;
        /// <summary>
        /// Entries for the share popup, filled by InitSharpPupopView on Loaded and passed to each
        /// new popup.
        /// </summary>
        List<RSPupopViewResInfo> m_list = new List<RSPupopViewResInfo>();
        /// <summary>
        /// Set while the left button is held over scrView (preview events), read by
        /// scrView_MouseMove.
        /// </summary>
        bool m_bImgScrollPress = false;
        double m_iScrollViewsH = 0;
        Point m_lastPt;
        /// <summary>
        /// Counts left clicks on the window for double-click detection; a 300 ms timer puts it back
        /// to 0.
        /// </summary>
        int m_iClickCount = 0;
        public VideoPlayWindow()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Only stores the controller; InitControl is not called and its UI is not inserted until
        /// InitPlayerControlInterface runs.
        /// </summary>
        public VideoPlayWindow(IPlayAreaControllerInterface ic)
        {
            InitializeComponent();
            m_IPlayAreaControl = ic;
        }
        /// <summary>
        /// Swaps in a new play-area controller. Passing the same controller that was given to the
        /// constructor still UnInits it before InitControl runs on it again.
        /// </summary>
        public void InitPlayerControlInterface(IPlayAreaControllerInterface ic)
        {
            
                if (m_IPlayAreaControl != null)
                {
                  m_IPlayAreaControl.UnInit();
                }                
                    m_IPlayAreaControl = ic;

            // Invoke runs InitControl synchronously on the UI thread, so the controller's view
            // model and UI element are ready for the lines below even when this is called from
            // another thread.
            App.Current.Dispatcher.Invoke(new Action(() => { m_IPlayAreaControl.InitControl(this); }));

                
          
            // From here on, m_vm belongs to the new controller, and every flag write in this
            // window goes to it.
            m_vm = m_IPlayAreaControl.m_vm;
            // The old element is removed first so that two play areas are never left in the grid.
            if (m_PlayAreaUI != null)
                GridVideo.Children.Remove(m_PlayAreaUI);
            m_PlayAreaUI = m_IPlayAreaControl.PlayAreaUIControl;
            //播放区与 GridTool 同位置, 在它之下
            Grid.SetRowSpan(m_PlayAreaUI, 3);
            // Index 0 puts the play area first among GridVideo's children, so GridTool and the
            // later elements are drawn above it.
            GridVideo.Children.Insert(0, m_PlayAreaUI);
            //窗口在 Show 时已有大小和位置, 那时还没有控制界面: 现在交给它
            m_IPlayAreaControl.SizeChanged(GridTool.ActualWidth - 4, GridTool.ActualHeight - 4);
            m_IPlayAreaControl.LocationChanged(Left + 2, Top + 2);

        }
        /// <summary>
        /// Builds the two share-menu entries (link and create), each with a normal and an _N image
        /// path, text from the application resources and the event the popup raises.
        /// </summary>
        private void InitSharpPupopView()
        {
            RSPupopViewResInfo info = new RSPupopViewResInfo();
            info.strImgPath = "pack://application:,,,/Image/Res/ImgLink.png";
            info.strImgPath_N = "pack://application:,,,/Image/Res/ImgLink_N.png";
            info.strShow = App.Current.FindResource("VideoWinShareLink").ToString();
            info.Appevent = AppOperateEvent.VideoWinShareListEvent;
            m_list.Add(info);

            RSPupopViewResInfo info1 = new RSPupopViewResInfo();
            info1.strImgPath = "pack://application:,,,/Image/Res/ImgCreate.png";
            info1.strImgPath_N = "pack://application:,,,/Image/Res/ImgCreate_N.png";
            info1.strShow = App.Current.FindResource("VideoWinShareCreate").ToString();
            info1.Appevent = AppOperateEvent.VideoWinShareCreateBillEvent;
            m_list.Add(info1);
        }
        #region Event Deal
        private void videoWin_Loaded(object sender, RoutedEventArgs e)
        {

            InitSharpPupopView();
        }

        #endregion

        #region

        /// <summary>
        /// Does nothing when no controller is set, including after the window has closed.
        /// </summary>
        public void PlayVideo( object url)
        {
            if(m_IPlayAreaControl != null)
            m_IPlayAreaControl.Run(url);
        }

        /// <summary>
        /// Toggles full screen. On the way out, WinModeScreen restores the saved bounds and also
        /// clears the view model's max and full flags.
        /// </summary>
        public void RunFullScreen()
        {

            if (m_bFullScreen == true)
            {
                m_bFullScreen = false;
                m_vm.bRSWindowsFullState = false;

                WinModeScreen();
            }
            else
            {
                m_bFullScreen = true;
                m_vm.bRSWindowsFullState = true;

                FullScreen();

            }
        }
       /// <summary>
       /// Handles the caption commands: 0 minimizes, 1 toggles between maximized and restored, and
       /// -1 uninitializes the controller and closes the window. Other values are ignored.
       /// </summary>
       public void ChangeScreen(int st)
        {
            if (st == 0)
            {
                this.WindowState = WindowState.Minimized;


            }
            else if (st == 1)
            {
                if (m_bRSWindowsMaxState == false)
                {
                    m_bRSWindowsMaxState = true;
                    m_vm.bRSWindowsMaxState = true;
                    MaxScreen();
                }
                else
                {
                    m_bRSWindowsMaxState = false;
                    m_vm.bRSWindowsMaxState = false;
                    m_vm.bRSWindowsFullState = false;
                    WinModeScreen();
                }
            }
            else if (st == -1)
            {
                // Close then raises Closed, whose handler also calls UnInit and clears
                // m_IPlayAreaControl.
                m_IPlayAreaControl.UnInit();
                Close();
            }
        }


        /// <summary>
        /// Used when a maximized window is dragged: it restores the saved size but keeps the
        /// current position (WinModeScreen(true)), then starts a drag. DragMove needs the left
        /// button held down, which the caller checks first.
        /// </summary>
        public void ToDragMove()
        {
            m_bRSWindowsMaxState = false;
            m_vm.bRSWindowsMaxState = false;

            WinModeScreen(true);
            this.DragMove();
        }
        /// <summary>
        /// Collapsing the top bar and tab column makes the tool area and play area span both
        /// columns; showing them brings the span back to one column. m_PlayAreaUI must already be
        /// set, because Grid.SetColumnSpan throws on null.
        /// </summary>
        public void HideTabControlPage(bool bHide)
        {
            if (bHide)
            {
                GridTop.Visibility = Visibility.Collapsed;
                GridTabCtrl.Visibility = Visibility.Collapsed;
                Grid.SetColumnSpan(GridTool, 2);
                Grid.SetRowSpan(GridTool, 3);
                Grid.SetColumnSpan(m_PlayAreaUI, 2);
                Grid.SetRowSpan(m_PlayAreaUI, 3);
            }
            else
            {
                GridTabCtrl.Visibility = Visibility.Visible;
                GridTop.Visibility = Visibility.Visible;
                Grid.SetColumnSpan(GridTool, 1);
                Grid.SetRowSpan(GridTool, 3);
                Grid.SetColumnSpan(m_PlayAreaUI, 1);
                Grid.SetRowSpan(m_PlayAreaUI, 3);
            }
        }
       
        /// <summary>
        /// Saves the current bounds, then fits the window to the working area (the screen minus the
        /// taskbar) of the monitor that holds the window's horizontal centre.
        /// </summary>
        private void MaxScreen()
        {
            m_lastLeft = this.Left;
            m_lastTop = this.Top;
            m_lastWidth = this.Width;
            m_lastHeight = this.Height;

            // Only the horizontal centre is tested. Example: with monitors spanning 0 to 1920 and
            // 1920 to 3840, a window at Left 1800 with Width 400 has its centre at 2000 and picks
            // monitor 1.
            double iLeft = Left + Width / 2;
            int iIndex = 0;
            System.Drawing.Rectangle rrr = new System.Drawing.Rectangle();
            for (int i = 0; i < System.Windows.Forms.Screen.AllScreens.Length; ++i)
            {
                rrr = System.Windows.Forms.Screen.AllScreens[i].WorkingArea;
                // Both comparisons are strict, so a centre exactly on a monitor edge, or off every
                // monitor, matches none, and iIndex stays 0 (the first screen).
                if (iLeft > rrr.Left && iLeft < (rrr.Left + rrr.Width))
                {
                    iIndex = i;
                    break;
                }
            }
            //获得屏幕宽
            Width = System.Windows.Forms.Screen.AllScreens[iIndex].WorkingArea.Width / RSShellFun.getDPI();

            //获得屏幕高
            Height = System.Windows.Forms.Screen.AllScreens[iIndex].WorkingArea.Height / RSShellFun.getDPI();

            // Every pixel value from System.Windows.Forms.Screen is divided by RSShellFun.getDPI()
            // before it is given to the WPF window properties.
            Left = System.Windows.Forms.Screen.AllScreens[iIndex].WorkingArea.Left / RSShellFun.getDPI();
            Top = System.Windows.Forms.Screen.AllScreens[iIndex].WorkingArea.Top / RSShellFun.getDPI();

    
        }
        /// <summary>
        /// Uses the monitor's full Bounds, not its WorkingArea, so the window also covers the
        /// taskbar area. The tab column and top bar are collapsed, and the tool and play areas span
        /// the whole grid.
        /// </summary>
        private void FullScreen()
        {
            // When already maximized, the bounds saved before maximizing are kept, so leaving full
            // screen returns to the size the window had before it was maximized.
            if (m_bRSWindowsMaxState == false)
            {
                m_lastLeft = this.Left;
                m_lastTop = this.Top;
                m_lastWidth = this.Width;
                m_lastHeight = this.Height;
            }

            GridTabCtrl.Visibility = Visibility.Collapsed;

            // Picks the monitor the same way as MaxScreen: the first screen whose working area
            // holds the horizontal centre, otherwise screen 0.
            double iLeft = Left + Width / 2;
            int iIndex = 0;
            System.Drawing.Rectangle rrr = new System.Drawing.Rectangle();
            for (int i = 0; i < System.Windows.Forms.Screen.AllScreens.Length; ++i)
            {
                rrr = System.Windows.Forms.Screen.AllScreens[i].WorkingArea;
                if (iLeft > rrr.Left && iLeft < (rrr.Left + rrr.Width))
                {
                    iIndex = i;
                    break;
                }
            }
            //获得屏幕宽
            Width = System.Windows.Forms.Screen.AllScreens[iIndex].Bounds.Width / RSShellFun.getDPI();
            //获得屏幕高
            Height = System.Windows.Forms.Screen.AllScreens[iIndex].Bounds.Height / RSShellFun.getDPI();
            // Like MaxScreen, these values are divided by RSShellFun.getDPI().
            Left = System.Windows.Forms.Screen.AllScreens[iIndex].Bounds.Left / RSShellFun.getDPI();
            Top = System.Windows.Forms.Screen.AllScreens[iIndex].Bounds.Top / RSShellFun.getDPI();



            // The same spans that HideTabControlPage(true) sets; WinModeScreen later brings back
            // the layout chosen by m_vm.bHideTabControl.
            Grid.SetColumnSpan(GridTool, 2);
            Grid.SetRowSpan(GridTool, 3);
            Grid.SetColumnSpan(m_PlayAreaUI, 2);
            Grid.SetRowSpan(m_PlayAreaUI, 3);
            GridTop.Visibility = Visibility.Collapsed;

        }
        /// <summary>
        /// Restores the saved size and, unless called for a drag, the saved position. It then
        /// reapplies the tab layout, clears both max flags and the view model's full flag, and
        /// resets the max-button image.
        /// </summary>
        private void WinModeScreen(bool bDragMove = false)
        {
            // During a drag the window stays where it is, so it shrinks under the cursor instead
            // of jumping back to its old place.
            if (!bDragMove)
            {
                this.Left = m_lastLeft;
                this.Top = m_lastTop;
            }
            this.Width = m_lastWidth;
            this.Height = m_lastHeight;

            HideTabControlPage(m_vm.bHideTabControl);

            m_bRSWindowsMaxState = false;
            m_vm.bRSWindowsMaxState = false;
            m_vm.bRSWindowsFullState = false;
            if (m_vm.bRSWindowsMaxState)
            {
                Image_max.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Image/VideoView/ImgNormal_N.png"));
            }
            else
            {
                Image_max.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Image/VideoView/ImgMax_N.png"));
            }
        }

        #endregion


        #region             //////  窗口按钮控制 /////
        /// <summary>
        /// Double-click detection: each click adds 1 to the count and starts its own 300 ms timer
        /// that sets the count back to 0. A second click within that time makes the count 2, which
        /// is even, so the window raises ChangeScreenVideoViewEvent with 1 (the maximize toggle).
        /// </summary>
        private void videoWin_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_iClickCount++;
            System.Windows.Threading.DispatcherTimer dt = new System.Windows.Threading.DispatcherTimer();
            dt.Interval = new TimeSpan(0, 0, 0, 0, 300);
            // The lambda captures this click's own timer, so each timer turns itself off after one
            // tick.
            dt.Tick += (object s, EventArgs e1) => { dt.IsEnabled = false; m_iClickCount = 0; };
            dt.IsEnabled = true;
            // Only the timer made by this click is stopped here; a timer started by an earlier
            // click can still fire and reset the count.
            if(m_iClickCount %2 == 0)
            {
                dt.IsEnabled = false;
                m_iClickCount = 0;
                m_vm.bLeftMouseDown = true;
                (App.Current as App).AppController.OperateEvent(AppOperateEvent.ChangeScreenVideoViewEvent, 1);

            }
        }

        private void Grid_min_MouseEnter(object sender, MouseEventArgs e)
        {
            Image_min.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Image/VideoView/ImgMin.png"));
        }

        private void Grid_min_MouseLeave(object sender, MouseEventArgs e)
        {
            Image_min.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Image/VideoView/ImgMin_N.png"));
        }

        /// <summary>
        /// Like the other caption buttons, it sets m_vm.bLeftMouseDown, which sends
        /// videoWin_MouseMove to its plain DragMove branch.
        /// </summary>
        private void Grid_min_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_vm.bLeftMouseDown = true;
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// The hover image depends on the view model's max flag: the restore icon while maximized
        /// and the maximize icon otherwise. The _N images are the ones shown when the pointer is
        /// not over the button.
        /// </summary>
        private void Grid_max_MouseEnter(object sender, MouseEventArgs e)
        {
            if (m_vm.bRSWindowsMaxState)
            {
                Image_max.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Image/VideoView/ImgNormal.png"));
            }
            else
            {
                Image_max.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Image/VideoView/ImgMax.png"));
            }
        }

        private void Grid_max_MouseLeave(object sender, MouseEventArgs e)
        {
            if (m_vm.bRSWindowsMaxState)
            {
                Image_max.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Image/VideoView/ImgNormal_N.png"));
            }
            else
            {
                Image_max.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Image/VideoView/ImgMax_N.png"));
            }
        }

        /// <summary>
        /// Does the same toggle as ChangeScreen(1); here the restore path does not clear
        /// bRSWindowsFullState itself, but WinModeScreen clears it.
        /// </summary>
        private void Grid_max_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_vm.bLeftMouseDown = true;
            if (m_bRSWindowsMaxState == false)
            {
                m_bRSWindowsMaxState = true;
                m_vm.bRSWindowsMaxState = true;
                MaxScreen();
            }
            else
            {
                m_bRSWindowsMaxState = false;
                m_vm.bRSWindowsMaxState = false;
                WinModeScreen();
            }
        }

        private void Grid_close_MouseEnter(object sender, MouseEventArgs e)
        {
            Image_close.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Image/VideoView/ImgClose.png"));
        }

        private void Grid_close_MouseLeave(object sender, MouseEventArgs e)
        {
            Image_close.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Image/VideoView/ImgClose_N.png"));
        }

        /// <summary>
        /// Raises LeaveChatRoomEvent before Close, so that event is handled while the window and
        /// its controller still exist.
        /// </summary>
        private void Grid_close_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_vm.bLeftMouseDown = true;
            (App.Current as App).AppController.OperateEvent(AppOperateEvent.LeaveChatRoomEvent, null);
            Close();
        }
        #endregion


        #region

        /// <summary>
        /// After this, m_IPlayAreaControl is null: PlayVideo and the size and location handlers
        /// check for that, while GetPlayTimer and ChangeScreen(-1) do not.
        /// </summary>
        private void videoWin_Closed(object sender, EventArgs e)
        {
            m_IPlayAreaControl.UnInit();
            m_IPlayAreaControl = null;
            GC.Collect();
        }

        private void TabControl_Loaded(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Chooses the visible tabs, the selected tab and SPTool's visibility by resource type.
        /// Stream, review and pre-live types show interaction, course content and speaker, and
        /// select interaction. A living record shows content, course info and comments. Video, file
        /// and image show only comments. An unpublished video shows only publishing. Any other
        /// value leaves the tabs as they are.
        /// </summary>
        public void InitTabControlItem(VideoPlayViewResType opentype)
        {
            switch (opentype)
            {
                case VideoPlayViewResType.OnlineVideoStream:
                case VideoPlayViewResType.ZegoStream:
                case VideoPlayViewResType.VideoReview:
                case VideoPlayViewResType.PreLiving:
                case VideoPlayViewResType.PreLivingZego:
                    {
                        this.InteractionItem.Visibility = Visibility.Visible;
                        this.CourseContentItem.Visibility = Visibility.Visible;
                        this.SpeakerInfoItem.Visibility = Visibility.Visible;
                        this.CourseInfoItem.Visibility = Visibility.Collapsed;
                        this.CourseCommentItem.Visibility = Visibility.Collapsed;
                        this.CoursePublishItem.Visibility = Visibility.Collapsed;

                        this.tabControl.SelectedItem = this.InteractionItem;
                    }
                    this.SPTool.Visibility = Visibility.Visible;
                    break;
                case VideoPlayViewResType.LivingRecord :
                    {
                        this.InteractionItem.Visibility = Visibility.Collapsed;
                        this.CourseContentItem.Visibility = Visibility.Visible;
                        this.SpeakerInfoItem.Visibility = Visibility.Collapsed;
                        this.CourseInfoItem.Visibility = Visibility.Visible;
                        this.CourseCommentItem.Visibility = Visibility.Visible;
                        this.CoursePublishItem.Visibility = Visibility.Collapsed;

                        this.tabControl.SelectedItem = this.CourseContentItem;
                    }
                    this.SPTool.Visibility = Visibility.Visible;

                    break;
                case VideoPlayViewResType.Video:
                case VideoPlayViewResType.File:
                case VideoPlayViewResType.Image:
                    {
                        this.InteractionItem.Visibility = Visibility.Collapsed;
                        this.CourseContentItem.Visibility = Visibility.Collapsed;
                        this.SpeakerInfoItem.Visibility = Visibility.Collapsed;
                        this.CourseInfoItem.Visibility = Visibility.Collapsed;
                        this.CourseCommentItem.Visibility = Visibility.Visible;
                        this.CoursePublishItem.Visibility = Visibility.Collapsed;

                        this.tabControl.SelectedItem = this.CourseCommentItem;
                    }
                    this.SPTool.Visibility = Visibility.Collapsed;

                    break;
                case VideoPlayViewResType.UnpublishedVideo:
                    {
                        this.InteractionItem.Visibility = Visibility.Collapsed;
                        this.CourseContentItem.Visibility = Visibility.Collapsed;
                        this.SpeakerInfoItem.Visibility = Visibility.Collapsed;
                        this.CourseInfoItem.Visibility = Visibility.Collapsed;
                        this.CourseCommentItem.Visibility = Visibility.Collapsed;
                        this.CoursePublishItem.Visibility = Visibility.Visible;

                        this.tabControl.SelectedItem = this.CoursePublishItem;
                    }
                    this.SPTool.Visibility = Visibility.Collapsed;

                    break;
            }
        }

        public void InteractionShowChat(string strChat)
        {
            Interaction.ShowChat(strChat,"#FF6A6A6F");
        }

        public void InteractionShowLike(int i, bool bEnable = true)
        {
            Interaction.ShowLike(i, bEnable);
        }
        /// <summary>
        /// Both setters do nothing before InitPlayerControlInterface has supplied the view model.
        /// </summary>
        public void ShowPopularity(string show)
        {
            if (m_vm != null)
            {
                m_vm.LabPopularity = show;
            }
        }

        public void ShowTitle(string show)
        {
            if (m_vm != null)
            {
                m_vm.LabTitle = show;
            }
        }
        /// <summary>
        /// RefreshVideoPlayingUI(0) only refreshes lists whose tab is visible, so
        /// InitTabControlItem must have set the tab visibility before this call has any effect.
        /// </summary>
        public void InitPublishPage(PublishInfo info)
        {
            PublishVideo.AddPublishVideoList(info);

            RefreshVideoPlayingUI(0);
        }
        public void InitCourseContent(CourseContent courseContent)
        {
            CourseContent.AddCourseVideoList(courseContent);
            CourseContent.AddCourseDocList(courseContent);

            RefreshVideoPlayingUI(0);
        }
        
        public void InitChatRecords(LiveClassChatRecords chat,int group = 0,int rows = 0)
        {
            Interaction.ShowChat(chat, group, rows);
        }
        public void EnableChatControl(bool bEnable, string strShow)
        {
            Interaction.EnableChatControl(bEnable, strShow);
        }
        public void InitUserInfo(SpeakerInfo info)
        {
            UserInformation.InitUserInfoView(info);
        }
        public void InitCourseInfo(CourseInfo courseInfo)
        {
            CourseInfo.InitCourseInfo(courseInfo);
        }
        public void InitCourseComment(CourseComment courseComment, int resid, List<string> tags,DownLoadInfo strResPath = null)
        {
            CourseComment.InitCourseComment(courseComment, resid,tags, strResPath);
        }
        public void RefreshCourseComment(CourseComment courseComment)
        {
            CourseComment.RefreshCourseComment(courseComment);
        }
        /// <summary>
        /// Passes the id to the course-content list and to the publish list, but only for whichever
        /// of those tabs is currently visible.
        /// </summary>
        public void RefreshVideoPlayingUI(int id)
        {
            if (this.CourseContentItem.Visibility == Visibility.Visible)
            {
                CourseContent.RefreshVideoList(id);
            }
            if (this.CoursePublishItem.Visibility == Visibility.Visible)
            {
                PublishVideo.RefreshVideoList(id);
            }
        }
        /// <summary>
        /// Only asks for confirmation with a modal box and returns the answer; the deletion itself
        /// is left to the caller.
        /// </summary>
        public bool PublishVideoDeleteVideo(int id)        {

            RSMessageboxOkCancel box = new RSMessageboxOkCancel();
            box.Init(App.Current.FindResource("MessageBoxTitle").ToString(), App.Current.FindResource("MessageBoxTipDeleteVideo").ToString());
            return box.ShowDialog().Value;
        }
        
        /// <summary>
        /// Unlike PublishVideoDeleteVideo, this removes the resource item itself once the user
        /// confirms.
        /// </summary>
        public void PublishVideoDeleteRes(string name)
        {
            RSMessageboxOkCancel box = new RSMessageboxOkCancel();
            box.Init(App.Current.FindResource("MessageBoxTitle").ToString(), App.Current.FindResource("MessageBoxTipDeleteRes").ToString());
            if (box.ShowDialog().Value)
            {
                PublishVideo.DeletePublishResItem(name);
            }
        }
        public void PublishVideoAddRes(List<NetDeskInfo> list)
        {
            PublishVideo.AddPublishResItem(list);
        }
        public void PublishVideoAddRes(string file)
        {
            PublishVideo.AddLocalPublishResItem(file);
        }
        public void PublishVideoAddResEnd(fileInfo info)
        {
            PublishVideo.AddLocalPublishResItemComplate(info);
        }
        /// <summary>
        /// Reads the play time only from a VLC controller; for any other controller it returns 0.
        /// </summary>
        public int GetPlayTimer()
        {
            // The exact runtime-type comparison means a subclass of IRSPlayControlVlc does not
            // match and also returns 0.
            if(m_IPlayAreaControl.GetType() == typeof(IRSPlayControlVlc))
            {
                return ((RSPlayerVlc)((IRSPlayControlVlc)m_IPlayAreaControl).Player).GetPlayTimer();
            }
            return 0;
        }

        /// <summary>
        /// Keeps the controller's play area sized to GridTool, less the 4 units (2 per side) also
        /// used in InitPlayerControlInterface.
        /// </summary>
        private void GridTool_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if(m_IPlayAreaControl !=null)
            m_IPlayAreaControl.SizeChanged(e.NewSize.Width-4, e.NewSize.Height-4);
        }

        private void videoWin_LocationChanged(object sender, EventArgs e)
        {
            if (m_IPlayAreaControl != null)
                m_IPlayAreaControl.LocationChanged(Left+2, Top+2);
        }

        private void ImgShare_MouseEnter(object sender, MouseEventArgs e)
        {
            ImgShare.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Image/VideoView/ImgShare.png"));
        }

        private void ImgShare_MouseLeave(object sender, MouseEventArgs e)
        {
            ImgShare.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Image/VideoView/ImgShare_N.png"));
        }

        /// <summary>
        /// Capturing the mouse makes sure MouseLeftButtonUp reaches this button even if the button
        /// is released outside it.
        /// </summary>
        private void ImgShare_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_vm.bLeftMouseDown = true;
            (sender as UIElement).CaptureMouse();
        }

        private void ImgShare_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            UIElement el = sender as UIElement;
            el.ReleaseMouseCapture();
            // This is the button's top-left corner in window coordinates; adding the window's Left
            // and Top below turns it into a screen position for the popup.
            Point pt = el.TranslatePoint(new Point(0, 0), this);
            // A new popup is made when none exists yet or the last one has been unloaded (for
            // example, closed); otherwise the same instance is moved and shown again.
            if (m_PupopShareView == null || !m_PupopShareView.IsLoaded)
            {
                m_PupopShareView = new CommonUserControl.RSPupopListViewControl();
                m_PupopShareView.Init(m_list,true);
            }
            // Centres the popup under the button. Example: window Left 100, button X 500, button
            // width 20 and popup Width 120 give 100 + 500 + 10 - 60 = 550.
            m_PupopShareView.Left = (this.Left + pt.X + ImgShare.ActualWidth / 2 - m_PupopShareView.Width / 2);
            m_PupopShareView.Top = (this.Top + pt.Y + ImgShare.ActualHeight);
            m_PupopShareView.Show();
        }


        private void scrView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_bImgScrollPress = true;
        }

        private void scrView_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            m_bImgScrollPress = false;
        }

        /// <summary>
        /// A negative Delta means scrolling down; when the view is already scrolled, the current
        /// ScrollableHeight is recorded in m_iScrollViewsH.
        /// </summary>
        private void scrView_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (e.Delta < 0 && (sender as ScrollViewer).VerticalOffset > 0)
            {
                m_iScrollViewsH = (sender as ScrollViewer).ScrollableHeight;
            }
        }

        /// <summary>
        /// Records ScrollableHeight in the same way while the view is dragged with the left button
        /// held down inside scrView.
        /// </summary>
        private void scrView_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (m_bImgScrollPress && scrView.VerticalOffset > 0)
                {
                    m_iScrollViewsH = (sender as ScrollViewer).ScrollableHeight;
                }
            }
        }


        /// <summary>
        /// Asks for the next batch of images once the view reaches the bottom. Example: extent
        /// 1000, viewport 300 and offset 700 give 700 + 300 &gt;= 1000, so the event is raised.
        /// </summary>
        private void scrView_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {

            // The VerticalOffset > 0 test keeps this from firing at offset 0, for example when the
            // content fits without scrolling.
            if (e.VerticalOffset > 0 && (e.VerticalOffset + e.ViewportHeight) >= e.ExtentHeight)
            {
                (App.Current as App).AppController.OperateEvent(AppOperateEvent.GetResImageNextEvent, null);
            }
        }

        /// <summary>
        /// When maximized, not in full screen, and the press did not come from a caption or share
        /// button (bLeftMouseDown not set), a drag first restores the window size through
        /// ToDragMove. Otherwise the window is dragged as it is, and never in full screen.
        /// Window.DragMove throws unless the left button is down, so both branches check LeftButton
        /// first.
        /// </summary>
        private void videoWin_MouseMove(object sender, MouseEventArgs e)
        {
            Point p = e.GetPosition(this);
            if (!m_vm.bLeftMouseDown && m_vm.bRSWindowsMaxState && !m_bFullScreen)
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    ToDragMove();
                }
            }
            else
            {
                if (e.LeftButton == MouseButtonState.Pressed && !m_bFullScreen)
                {
                    DragMove();
                }

            }
            m_lastPt = p;
        }
        #endregion
    }
}
