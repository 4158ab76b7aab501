/*
 * Drives a floating timer window with three modes held in FiType: a countdown, a count-up and a
 * live clock. The user picks a duration in SelectSec with eight step buttons. SecondToHour splits
 * that duration into four digit fields, and RePaintTime copies them into the labels. StartTime
 * turns the digits into a second count and enables a one-second System.Timers.Timer, whose handler
 * steps FiCurSec and repaints through the dispatcher; StopTime disables the timer and shows the
 * chosen time again. SetThisInterface rebuilds the layout from FbIsBegin, FbFullScreen and FiType,
 * so every state change sets those flags first and then calls it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SimpleFenveVio.Tools
{
    /// <summary>
    /// TimeTool.xaml 的交互逻辑
    /// </summary>
    public partial class TimeTool : Window, Common.LanguageInterface
    {
        /// <summary>
        /// The four display digits: minute tens, minute ones, second tens and second ones.
        /// SecondToHour writes them, and RePaintTime and StartTime read them. FiM1 has no
        /// initializer, so it starts at the int default of 0 like the others.
        /// </summary>
        public int FiS1 = 0;
        public int FiS2 = 0;
        public int FiM1;
        public int FiM2 = 0;
        public int FiSS1 = 0;
        public int FiSS2 = 0;
        /// <summary>
        /// True while the window fills the work area. It turns off dragging, and it makes any
        /// release on the window end a running session in Window_MouseUp.
        /// </summary>
        public bool FbFullScreen = false;
        /// <summary>
        /// True between StartTime and StopTime. While it is set, SetThisInterface hides the tabs,
        /// the step buttons and the action buttons.
        /// </summary>
        public bool FbIsBegin = false;
        /// <summary>
        /// Drag state. FbDown is set on press, MoveBeforePos holds the press point relative to the
        /// window, and FbMoved tells a drag from a click when the button is released.
        /// </summary>
        public bool FbDown = false;
        public Point MoveBeforePos = new Point();
        public bool FbMoved = false;
        private Point FpDownWindowPos = new Point();
        /// <summary>
        /// Window position that FullScreen saves and FullSceenReturn restores, truncated to whole
        /// pixels.
        /// </summary>
        public int orgLeft = 0;
        public int orgTop = 0;
        /// <summary>
        /// StartTime computes FiAlllSec from the digits. FiCurSec is the running value that the
        /// timer handler steps down to 0 for a countdown, or up to FiAlllSec for a count-up.
        /// </summary>
        public long FiAlllSec;
        public long FiCurSec;
        public int FiType;//1:倒计时，2：正计时，3：系统时钟

        public string FsWindowName { get; set; }
        /// <summary>
        /// Passes the window name, together with each of the three grids that hold caption and
        /// button text, to PublicValue.ReadParentLanguage. FsWindowName must be set before this
        /// runs, and the constructor does that.
        /// </summary>
        public void LoadLanguage()
        {
            PublicValue.ReadParentLanguage(FsWindowName, gridtop);
            PublicValue.ReadParentLanguage(FsWindowName, gridBtn);
            PublicValue.ReadParentLanguage(FsWindowName, gridType);
        }

        /// <summary>
        /// Raises Elapsed every 1000 ms on a thread-pool thread, not the UI thread, so the handler
        /// reaches the labels through Dispatcher.Invoke. The code switches it on and off through
        /// Enabled.
        /// </summary>
        public System.Timers.Timer FoTimer = new System.Timers.Timer(1000);
        /// <summary>
        /// Upper clamp for SelectSec, one hour. At 3600 the display shows 60:00, because
        /// SecondToHour only wraps minutes above 60.
        /// </summary>
        public int FiMaxSec = 3600;

        /// <summary>
        /// Chosen duration in seconds. The step buttons edit it, and StopTime and reset repaint the
        /// display from it; 300 shows as 05:00.
        /// </summary>
        public int SelectSec = 5 * 60;
        public int OrgSelectSec = 5 * 60;
        public TimeTool()         
        {
            InitializeComponent();
            // Each button gets its own BigButtonStyleInfo as DataContext, so the Image inside it,
            // bound to CurNormaImg in the markup, shows the normal picture. The plus and minus
            // images are loaded from pack URIs under PublicValue.ICOPath; the full-screen, start
            // and reset images come from resources.
            var DataCLOSE = new BigButtonStyleInfo()
            {
                NormalImg = new BitmapImage(new Uri("pack://application:,,,/" + PublicValue.ICOPath + "/tools/tool--加1.png")),
                OverImg = new BitmapImage(new Uri("pack://application:,,,/" + PublicValue.ICOPath + "/tools/tool--加2.png"))
            };
            DataCLOSE.CurNormaImg = DataCLOSE.NormalImg;
            btnM1Add.DataContext = DataCLOSE;
            DataCLOSE = new BigButtonStyleInfo()
            {
                NormalImg = new BitmapImage(new Uri("pack://application:,,,/" + PublicValue.ICOPath + "/tools/tool--加1.png")),
                OverImg = new BitmapImage(new Uri("pack://application:,,,/" + PublicValue.ICOPath + "/tools/tool--加2.png"))
            };
            DataCLOSE.CurNormaImg = DataCLOSE.NormalImg;
            btnM2Add.DataContext = DataCLOSE;
            DataCLOSE = new BigButtonStyleInfo()
            {
                NormalImg = new BitmapImage(new Uri("pack://application:,,,/" + PublicValue.ICOPath + "/tools/tool--加1.png")),
                OverImg = new BitmapImage(new Uri("pack://application:,,,/" + PublicValue.ICOPath + "/tools/tool--加2.png"))
            };
            DataCLOSE.CurNormaImg = DataCLOSE.NormalImg;
            btnS1Add.DataContext = DataCLOSE;
            DataCLOSE = new BigButtonStyleInfo()
            {
                NormalImg = new BitmapImage(new Uri("pack://application:,,,/" + PublicValue.ICOPath + "/tools/tool--加1.png")),
                OverImg = new BitmapImage(new Uri("pack://application:,,,/" + PublicValue.ICOPath + "/tools/tool--加2.png"))
            };
            DataCLOSE.CurNormaImg = DataCLOSE.NormalImg;
            btnS2Add.DataContext = DataCLOSE;

            DataCLOSE = new BigButtonStyleInfo()
            {
                NormalImg = new BitmapImage(new Uri("pack://application:,,,/" + PublicValue.ICOPath + "/tools/tool--减1.png")),
                OverImg = new BitmapImage(new Uri("pack://application:,,,/" + PublicValue.ICOPath + "/tools/tool--减2.png"))
            };
            DataCLOSE.CurNormaImg = DataCLOSE.NormalImg;
            btnM1Del.DataContext = DataCLOSE;
            DataCLOSE = new BigButtonStyleInfo()
            {
                NormalImg = new BitmapImage(new Uri("pack://application:,,,/" + PublicValue.ICOPath + "/tools/tool--减1.png")),
                OverImg = new BitmapImage(new Uri("pack://application:,,,/" + PublicValue.ICOPath + "/tools/tool--减2.png"))
            };
            DataCLOSE.CurNormaImg = DataCLOSE.NormalImg;
            btnM2Del.DataContext = DataCLOSE;
            DataCLOSE = new BigButtonStyleInfo()
            {
                NormalImg = new BitmapImage(new Uri("pack://application:,,,/" + PublicValue.ICOPath + "/tools/tool--减1.png")),
                OverImg = new BitmapImage(new Uri("pack://application:,,,/" + PublicValue.ICOPath + "/tools/tool--减2.png"))
            };
            DataCLOSE.CurNormaImg = DataCLOSE.NormalImg;
            btnS1Del.DataContext = DataCLOSE;
            DataCLOSE = new BigButtonStyleInfo()
            {
                NormalImg = new BitmapImage(new Uri("pack://application:,,,/" + PublicValue.ICOPath + "/tools/tool--减1.png")),
                OverImg = new BitmapImage(new Uri("pack://application:,,,/" + PublicValue.ICOPath + "/tools/tool--减2.png"))
            };
            DataCLOSE.CurNormaImg = DataCLOSE.NormalImg;
            btnS2Del.DataContext = DataCLOSE;

            DataCLOSE = new BigButtonStyleInfo()
            {
                NormalImg = (ImageSource)FindResource("tool_quanping1"),
                OverImg = (ImageSource)FindResource("tool_quanping2")
            };
            DataCLOSE.CurNormaImg = DataCLOSE.NormalImg;
            btnFullScreen.DataContext = DataCLOSE;

            DataCLOSE = new BigButtonStyleInfo()
            {
                NormalImg = (ImageSource)FindResource("tool_kaishi1"),
                OverImg = (ImageSource)FindResource("tool_kaishi2")
            };
            DataCLOSE.CurNormaImg = DataCLOSE.NormalImg;
            btnBegin.DataContext = DataCLOSE;
            DataCLOSE = new BigButtonStyleInfo()
            {
                NormalImg = (ImageSource)FindResource("tool_chongzhi1"),
                OverImg = (ImageSource)FindResource("tool_chongzhi2")
            };
            DataCLOSE.CurNormaImg = DataCLOSE.NormalImg;
            btnReset.DataContext = DataCLOSE;

            DataCLOSE = new BigButtonStyleInfo()
            {
                NormalImg = new BitmapImage(new Uri("pack://application:,,,/" + PublicValue.ICOPath + "/Main/main--关闭（黑）.png")),
                OverImg = new BitmapImage(new Uri("pack://application:,,,/" + PublicValue.ICOPath + "/Main/main--关闭（蓝）.png"))
            };
            DataCLOSE.CurNormaImg = DataCLOSE.NormalImg;
            btnClose.DataContext = DataCLOSE;
            // Setup order: the timer stays off, the digits come from the 300-second default,
            // countdown mode gets its stopped layout, and only then is Elapsed subscribed and the
            // first paint done. The timer stays disabled until StartTime or the clock tab enables
            // it.
            FoTimer.Enabled = false;
            SecondToHour(SelectSec);
            
            FiType = 1;
            SetThisInterface();

            FoTimer.Elapsed += TimerElapsedEventHandler;
            RePaintTime();
            // Fills the clock labels now so the clock view is not blank before its first tick. The
            // dddd format gives the weekday name in the current culture.
            lblTime.Content = DateTime.Now.ToString("HH:mm:ss"); 
            lblDate.Content = DateTime.Now.ToString("yyyy-M-d dddd");

            // The name must be assigned before LoadLanguage runs, because LoadLanguage passes it
            // on.
            this.FsWindowName = "TimeTool";
            LoadLanguage();
        }

        /// <summary>
        /// Advances one second in the active mode and repaints. FoTimer calls it on a pool thread,
        /// and StartTime calls it directly on the UI thread; Dispatcher.Invoke works from either.
        /// Only sender is read: StartTime passes null, and a timer tick that arrives after the
        /// timer was disabled is dropped.
        /// </summary>
        public void TimerElapsedEventHandler(object sender, System.Timers.ElapsedEventArgs e) 
        {
            if (sender != null && !FoTimer.Enabled)
            {
                return;
            }
            if(FiType == 1)
            {
                // The countdown disables the timer as soon as FiCurSec reaches 0, so the last tick
                // paints 00:00 and no later tick arrives.
                if (this.FiCurSec > 0) this.FiCurSec--;
                if(FiCurSec == 0)
                {
                    FoTimer.Enabled = false;
                }
                int iM = 0;
                int iSec = 0;

                // Same minute and second split as SecondToHour. For example, 299 gives iM 4 and
                // iSec 59, painted as the digits 0, 4, 5, 9.
                iSec = Convert.ToInt32(FiCurSec);
                if (iSec >= 60)
                {
                    iM = iSec / 60;
                    iSec = iSec % 60;
                }
                // With the one-hour clamp, iM tops out at 60. That is not above 60, so 3600 paints
                // as 60:00.
                if (iM > 60)
                {
                    iM %= 60;
                } 
                int iM1, iM2, iS1, iS2;
                iM1 = iM / 10;
                iM2 = iM - iM1 * 10;
                iS1 = iSec / 10;
                iS2 = iSec - iS1 * 10;
                // Each label is set through its own dispatcher because Elapsed runs off the UI
                // thread, and WPF controls only accept changes from the thread that owns them.
                lblM1.Dispatcher.Invoke(() => { lblM1.Content = iM1.ToString(); });
                lblM2.Dispatcher.Invoke(() => { lblM2.Content = iM2.ToString(); });
                lblS1.Dispatcher.Invoke(() => { lblS1.Content = iS1.ToString(); });
                lblS2.Dispatcher.Invoke(() => { lblS2.Content = iS2.ToString(); });
            }
            else if(FiType == 2)
            {
                // Count-up starts from 0 and stops the timer when FiCurSec equals FiAlllSec. A
                // 90-second target runs 00:01, 00:02 and so on up to 01:30.
                this.FiCurSec++;
                if(FiCurSec == FiAlllSec)
                {
                    FoTimer.Enabled = false;
                } 
                int iM = 0;
                int iSec = 0;

                iSec = Convert.ToInt32(FiCurSec);
                if (iSec >= 60)
                {
                    iM = iSec / 60;
                    iSec = iSec % 60;
                }
                if (iM > 60)
                {
                    iM %= 60;
                }
                int iM1, iM2, iS1, iS2;
                iM1 = iM / 10;
                iM2 = iM - iM1 * 10;
                iS1 = iSec / 10;
                iS2 = iSec - iS1 * 10;
                lblM1.Dispatcher.Invoke(() => { lblM1.Content = iM1.ToString(); });
                lblM2.Dispatcher.Invoke(() => { lblM2.Content = iM2.ToString(); });
                lblS1.Dispatcher.Invoke(() => { lblS1.Content = iS1.ToString(); });
                lblS2.Dispatcher.Invoke(() => { lblS2.Content = iS2.ToString(); });
            }
            else if(FiType == 3)
            { 
                // Clock mode ignores FiCurSec and reads the system time on every tick, so a tick
                // that arrives late still shows the correct time.
                lblTime.Dispatcher.Invoke(() => { lblTime.Content = DateTime.Now.ToString("HH:mm:ss"); });
                lblDate.Dispatcher.Invoke(() => { lblDate.Content = DateTime.Now.ToString("yyyy-M-d dddd"); });
            }
        }
        /// <summary>
        /// Copies the four digit fields into the labels. It must follow SecondToHour, which fills
        /// those fields, and it must run on the UI thread because it sets the labels directly.
        /// </summary>
        public void RePaintTime()
        {
            lblM1.Content = FiM1.ToString();
            lblM2.Content = FiM2.ToString();
            lblS1.Content = FiS1.ToString();
            lblS2.Content = FiS2.ToString();
        }

        /// <summary>
        /// Adds ten minutes to the total, not to one digit, so carries happen. For example, 3300
        /// plus 600 is 3900, which is clamped to 3600 and shown as 60:00. Like every step button,
        /// it then re-splits the total and repaints.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.SelectSec += 600;
            if (this.SelectSec > this.FiMaxSec)
            {
                this.SelectSec = this.FiMaxSec;
            } 
            SecondToHour(this.SelectSec);
            RePaintTime();
        }

        /// <summary>
        /// Adds one minute. For example, 540 becomes 600, and the display rolls from 09:00 to
        /// 10:00.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.SelectSec += 60;
            if (this.SelectSec > this.FiMaxSec)
            {
                this.SelectSec = this.FiMaxSec;
            } 
            SecondToHour(this.SelectSec);
            RePaintTime();
        }

        /// <summary>
        /// Adds ten seconds with the same clamp: 3595 would become 3605 and is held at 3600.
        /// </summary>
        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            this.SelectSec += 10;
            if (this.SelectSec > this.FiMaxSec)
            {
                this.SelectSec = this.FiMaxSec;
            }
            SecondToHour(this.SelectSec);
            RePaintTime();
        }

        /// <summary>
        /// Adds one second. For example, 59 becomes 60, which paints as 01:00.
        /// </summary>
        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            this.SelectSec += 1;
            if (this.SelectSec > this.FiMaxSec)
            {
                this.SelectSec = this.FiMaxSec;
            }
            SecondToHour(this.SelectSec);
            RePaintTime();
        }

        /// <summary>
        /// Takes off ten minutes. A negative result is replaced by 1, so 300 minus 600 gives 00:01;
        /// a result of exactly 0 is kept.
        /// </summary>
        private void Button_Click_4(object sender, RoutedEventArgs e)
        {
            this.SelectSec -= 600;
            if (this.SelectSec < 0)
            {
                this.SelectSec = 1;
            }
            SecondToHour(this.SelectSec);
            RePaintTime();
        }

        /// <summary>
        /// Takes off one minute, with the same floor rule as the other minus buttons.
        /// </summary>
        private void Button_Click_5(object sender, RoutedEventArgs e)
        {
            this.SelectSec -= 60;
            if (this.SelectSec < 0)
            {
                this.SelectSec = 1;
            }
            SecondToHour(this.SelectSec);
            RePaintTime();
        }

        /// <summary>
        /// Takes off ten seconds. For example, 5 minus 10 is -5, which becomes 1.
        /// </summary>
        private void Button_Click_6(object sender, RoutedEventArgs e)
        {
            this.SelectSec -= 10;
            if (this.SelectSec < 0)
            {
                this.SelectSec = 1;
            }
            SecondToHour(this.SelectSec);
            RePaintTime();
        }

        /// <summary>
        /// Takes off one second. From 1 the total reaches 0, and it stays at 0 because only values
        /// below 0 are replaced.
        /// </summary>
        private void Button_Click_7(object sender, RoutedEventArgs e)
        {
            this.SelectSec -= 1;
            if (this.SelectSec < 0)
            {
                this.SelectSec = 1;
            }
            SecondToHour(this.SelectSec);
            RePaintTime();
        }

        /// <summary>
        /// Toggles on FbIsBegin. SetThisInterface hides gridBtn whenever FbIsBegin is set, so a
        /// click arrives here only while stopped; a running session is ended by a release on the
        /// window instead.
        /// </summary>
        private void BtnBegin_Click(object sender, RoutedEventArgs e)
        {
            if (this.FbIsBegin)
            {
                StopTime();
            }
            else
            {
                StartTime();
            }
        }

        /// <summary>
        /// Splits a second count into the four digit fields without repainting. Convert.ToInt32
        /// rounds a fractional double to the nearest integer, with ties going to even. For example,
        /// 754 gives iM 12 and iSec 34, so the digits become 1, 2, 3, 4. Counts below 60 skip the
        /// division and keep iM at 0.
        /// </summary>
        public void SecondToHour(double time)
        {
            int iM = 0;
            int iSec = 0;

            iSec = Convert.ToInt32(time);
            if(iSec >= 60)
            {
                iM = iSec / 60;
                iSec = iSec % 60;
            }
            // Minutes above 60 wrap around. A value of exactly 60 passes through unchanged.
            if(iM > 60)
            {
                iM = iM % 60;
            }

            // Subtracting the tens digit times ten leaves the ones digit: for 12 minutes, FiM1 is
            // 1 and FiM2 is 12 - 10 = 2.
            FiM1 = iM / 10;
            FiM2 = iM - FiM1 * 10;
            FiS1 = iSec / 10; 
            FiS2 = iSec - FiS1 * 10;
        }

        /// <summary>
        /// Highlights the countdown tab with the same blue as the markup and greys the other two
        /// tabs. It then disables the timer, which matters when leaving clock mode because that
        /// mode ticks without a start. The tabs sit in gridType, which is hidden while a session
        /// runs, so this runs only while stopped; SelectSec and the digits carry over unchanged.
        /// </summary>
        private void BtnType1_Click(object sender, RoutedEventArgs e)
        {
            btnType2.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, ((byte)(255)), ((byte)(255)), ((byte)(255))));
            btnType2.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, ((byte)(0)), ((byte)(0)), ((byte)(0))));
            btnType2.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, ((byte)(0xbb)), ((byte)(0xbb)), ((byte)(0xbb))));

            btnType3.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, ((byte)(255)), ((byte)(255)), ((byte)(255))));
            btnType3.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, ((byte)(0)), ((byte)(0)), ((byte)(0))));
            btnType3.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, ((byte)(0xbb)), ((byte)(0xbb)), ((byte)(0xbb))));

            btnType1.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, ((byte)(67)), ((byte)(167)), ((byte)(255))));
            btnType1.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, ((byte)(255)), ((byte)(255)), ((byte)(255))));
            btnType1.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, ((byte)(67)), ((byte)(167)), ((byte)(255))));

            this.FoTimer.Enabled = false;
            FiType = 1;
            SetThisInterface();
        }

        /// <summary>
        /// Same restyle for the count-up tab. The digits carry over, so the same duration becomes
        /// the count-up target.
        /// </summary>
        private void BtnType2_Click(object sender, RoutedEventArgs e)
        {
            btnType1.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, ((byte)(255)), ((byte)(255)), ((byte)(255))));
            btnType1.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, ((byte)(0)), ((byte)(0)), ((byte)(0))));
            btnType1.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, ((byte)(0xbb)), ((byte)(0xbb)), ((byte)(0xbb))));

            btnType3.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, ((byte)(255)), ((byte)(255)), ((byte)(255))));
            btnType3.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, ((byte)(0)), ((byte)(0)), ((byte)(0))));
            btnType3.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, ((byte)(0xbb)), ((byte)(0xbb)), ((byte)(0xbb))));

            btnType2.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, ((byte)(67)), ((byte)(167)), ((byte)(255))));
            btnType2.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, ((byte)(255)), ((byte)(255)), ((byte)(255))));
            btnType2.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, ((byte)(67)), ((byte)(167)), ((byte)(255))));

            this.FoTimer.Enabled = false;
            FiType = 2;
            SetThisInterface();
        }

        /// <summary>
        /// The clock tab fills its labels at once and enables the timer itself, so the clock runs
        /// without a start while FbIsBegin stays false. The stopped clock layout hides the start
        /// and reset buttons.
        /// </summary>
        private void BtnType3_Click(object sender, RoutedEventArgs e)
        {
            btnType1.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, ((byte)(255)), ((byte)(255)), ((byte)(255))));
            btnType1.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, ((byte)(0)), ((byte)(0)), ((byte)(0))));
            btnType1.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, ((byte)(0xbb)), ((byte)(0xbb)), ((byte)(0xbb))));

            btnType2.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, ((byte)(255)), ((byte)(255)), ((byte)(255))));
            btnType2.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, ((byte)(0)), ((byte)(0)), ((byte)(0))));
            btnType2.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, ((byte)(0xbb)), ((byte)(0xbb)), ((byte)(0xbb))));

            btnType3.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, ((byte)(67)), ((byte)(167)), ((byte)(255))));
            btnType3.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, ((byte)(255)), ((byte)(255)), ((byte)(255))));
            btnType3.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, ((byte)(67)), ((byte)(167)), ((byte)(255))));

            FiType = 3;

            lblTime.Content = DateTime.Now.ToString("HH:mm:ss");
            lblDate.Content = DateTime.Now.ToString("yyyy-M-d dddd");
            SetThisInterface();
            FoTimer.Enabled = true;
        }

        /// <summary>
        /// Stops the session and hides the window instead of closing it, so the same instance, with
        /// its SelectSec and mode, can be shown again.
        /// </summary>
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            StopTime();
            Hide();
        }

        /// <summary>
        /// Saves the position, moves the window to the top-left corner and sizes it to the primary
        /// screen. In BtnFullScreen_Click, StartTime follows and calls SetThisInterface, which
        /// resizes the window again to the working area and centres the scaled digits. The margin
        /// reset applies only to whichever clock grid is visible.
        /// </summary>
        public void FullScreen()
        {
            orgLeft = (int)this.Left;
            orgTop = (int)this.Top;
            this.Left = 0;
            this.Top = 0;
            this.Width = SystemParameters.PrimaryScreenWidth;
            this.Height = SystemParameters.PrimaryScreenHeight;
            this.Background = new SolidColorBrush(Colors.White);

            gridtop.Visibility = Visibility.Hidden;
            if (gridClock.IsVisible)
            {
                gridClock.Margin = new Thickness(0, 0, 0, 0);
            }
            if (gridClock2.IsVisible)
            {
                gridClock2.Margin = new Thickness(0, 0, 0, 0);
            }
            // Keeps the enlarged view above other windows until FullSceenReturn clears the flag.
            this.Topmost = true;
        }

        /// <summary>
        /// Restores the normal state, the image background and the saved position. Every caller
        /// runs StopTime next, which calls SetThisInterface with FbIsBegin false; that replaces the
        /// 420 by 300 size and the 60,80 margins set here with 580 by 380 and computed margins.
        /// </summary>
        public void FullSceenReturn()
        {
            this.WindowState = WindowState.Normal;
            this.Background = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/" + PublicValue.ICOPath + "/计时器背景.png")));
            this.Left = orgLeft;
            this.Top = orgTop;
            this.Width = 420;
            this.Height = 300;
            gridtop.Visibility = Visibility.Visible;
            if (gridClock.IsVisible)
            {
                gridClock.Margin = new Thickness(60, 80, 0, 0);
            }
            if (gridClock2.IsVisible)
            {
                gridClock2.Margin = new Thickness(60, 80, 0, 0);
            }
            this.Topmost = false;
        }

        /// <summary>
        /// StopTime first repaints the previous choice. The choice then returns to the 300-second
        /// default and is repainted as 05:00.
        /// </summary>
        private void BtnReset_Click(object sender, RoutedEventArgs e)
        {
            StopTime();

            SelectSec = 5 * 60;
            this.SecondToHour(this.SelectSec);
            RePaintTime();
        }

        /// <summary>
        /// Enters or leaves full screen. FbFullScreen is set before FullScreen and StartTime so
        /// that SetThisInterface takes the full-screen branch. Entering also starts the session,
        /// and in clock mode, where start is hidden, this is the only path to StartTime.
        /// </summary>
        private void BtnFullScreen_Click(object sender, RoutedEventArgs e)
        {
            if(FbFullScreen)
            {
                FullSceenReturn();
                FbFullScreen = false;
                StopTime();
            }
            else
            {
                FbFullScreen = true;
                FullScreen();
                StartTime();
            }
        }

        public void StartTime()
        {
            // Rebuilds the total from the displayed digits, not from SelectSec. For example, the
            // digits 0, 5, 0, 0 give (0*10+5)*60 + 0 + 0 = 300. A countdown starts from that
            // total, a count-up starts from 0, and clock mode leaves FiCurSec unchanged.
            FiAlllSec = ((FiM1 * 10 + FiM2)) * 60 + FiS1 * 10 + FiS2;
            if(FiType == 1)
            { 
                FiCurSec = FiAlllSec; 
            }
            else if(FiType == 2)
            {
                FiCurSec = 0;
            }

            // The direct call paints at once and also applies one step. A 300-second countdown
            // therefore shows 04:59, and a count-up shows 00:01, before the first timer tick.
            TimerElapsedEventHandler(null, null);
            // FbIsBegin is set before the layout call so that SetThisInterface picks a running
            // layout.
            FbIsBegin = true;
            SetThisInterface();
            // The timer is enabled only if steps remain after that first step. For example, a
            // 1-second countdown reaches 0 during the direct call and never enables the timer.
            if(FiType == 1)
            {
                if(FiCurSec > 0)
                {
                    FoTimer.Enabled = true;
                }
            }
            else if(FiType == 2)
            {
                if(FiCurSec < FiAlllSec)
                {
                    FoTimer.Enabled = true;
                }
            }
            else if(FiType == 3)
            {
                // In clock mode the timer may already be running from the clock tab; if so, it is
                // left as it is.
                if(!FoTimer.Enabled)
                {
                    FoTimer.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Clears the running flag, disables the timer and rebuilds the layout. It then repaints
        /// the digits from SelectSec, so stopping shows the chosen duration again rather than the
        /// time reached.
        /// </summary>
        public void StopTime()
        {
            FbIsBegin = false;
            FoTimer.Enabled = false;
            SetThisInterface();

            this.SecondToHour(this.SelectSec);
            RePaintTime();
        }

        /// <summary>
        /// Applies one of four layouts, chosen by FbIsBegin and FbFullScreen, each with a digits
        /// variant and a clock variant chosen by FiType. Every grid is aligned top-left, so
        /// positions are Margins, and centring computes (window size - element size) / 2.
        /// </summary>
        public void SetThisInterface()
        {
            if (FbIsBegin == true)
            {
                btnClose.Visibility = Visibility.Hidden;
                if (FbFullScreen)
                {
                    if (FiType == 1 || FiType == 2)
                    {
                        // Running in full screen: the window takes PublicValue.WorkingAreaWidth
                        // and WorkingAreaHeight, and only the digit labels stay visible.
                        this.Width = PublicValue.WorkingAreaWidth;
                        this.Height = PublicValue.WorkingAreaHeight;

                        grid.Width = this.Width;
                        grid.Height = this.Height;
                        grid.Margin = new Thickness(0, 0, 0, 0);
 
                        gridClock.Visibility = Visibility.Visible;
                        gridClock2.Visibility = Visibility.Hidden;
                         
                        gridtop.Visibility = Visibility.Hidden;
                        gridType.Visibility = Visibility.Hidden;
                        gridBtn.Visibility = Visibility.Hidden;
                        btnClose.Visibility = Visibility.Hidden;

                        btnM1Add.Visibility = Visibility.Hidden;
                        btnM2Add.Visibility = Visibility.Hidden;
                        btnS1Add.Visibility = Visibility.Hidden;
                        btnS2Add.Visibility = Visibility.Hidden;
                        btnM1Del.Visibility = Visibility.Hidden;
                        btnM2Del.Visibility = Visibility.Hidden;
                        btnS1Del.Visibility = Visibility.Hidden;
                        btnS2Del.Visibility = Visibility.Hidden;

                        // The 3x ScaleTransform scales around the grid's top-left corner and does
                        // not change its layout size, so the margin centres the scaled size. With
                        // a 1920 by 1040 area, left is (1920 - 340*3)/2 = 450 and top is (1040 -
                        // 140*3)/2 = 310.
                        gridClock.Margin = new Thickness(0, 0, 0, 0);
                        gridClock.RenderTransform = new ScaleTransform(3.0, 3.0);
                        gridClock.Margin = new Thickness((this.Width - gridClock.Width * 3)/2, (this.Height - gridClock.Height * 3)/2, 0, 0);
                    }
                    else
                    {
                        // Clock in full screen: gridClock2 is scaled the same way, and its left
                        // margin uses its own 400 width times 3.
                        this.Width = PublicValue.WorkingAreaWidth;
                        this.Height = PublicValue.WorkingAreaHeight;

                        grid.Width = this.Width;
                        grid.Height = this.Height;
                        grid.Margin = new Thickness(0, 0, 0, 0);
 
                        gridClock2.Visibility = Visibility.Visible;

                        gridtop.Visibility = Visibility.Hidden;
                        gridType.Visibility = Visibility.Hidden;
                        gridBtn.Visibility = Visibility.Hidden;

                        gridClock.Visibility = Visibility.Hidden;
                        btnClose.Visibility = Visibility.Hidden;
                         
                        gridClock2.Margin = new Thickness(0, 0, 0, 0);
                        gridClock2.RenderTransform = new ScaleTransform(3.0, 3.0);
                        gridClock2.Margin = new Thickness((this.Width - gridClock2.Width * 3)/2, (this.Height - gridClock2.Height * 3)/2, 0, 0);
                    }
                }
                else
                {
                    // Running in the small window: the digits stay while the step buttons, tabs
                    // and action buttons hide. A release on the window is what stops the session.
                    if (FiType == 1 || FiType == 2)
                    {
                        this.Width = 580;
                        this.Height = 380;

                        grid.Width = 580;
                        grid.Height = 380;
                        grid.Margin = new Thickness(0, 0, 0, 0);

                        gridClock.Visibility = Visibility.Visible;
                        gridtop.Visibility = Visibility.Hidden;

                        gridClock2.Visibility = Visibility.Hidden;

                        btnM1Add.Visibility = Visibility.Hidden;
                        btnM2Add.Visibility = Visibility.Hidden;
                        btnS1Add.Visibility = Visibility.Hidden;
                        btnS2Add.Visibility = Visibility.Hidden;
                        btnM1Del.Visibility = Visibility.Hidden;
                        btnM2Del.Visibility = Visibility.Hidden;
                        btnS1Del.Visibility = Visibility.Hidden;
                        btnS2Del.Visibility = Visibility.Hidden;

                        btnClose.Margin = new Thickness(this.Width - btnClose.Width-10, 12, 0, 0);
                        gridType.Margin = new Thickness((this.Width-gridType.Width)/2, 50, 0, 0);
                        // Centred with a 20-pixel downward shift: left is (580-340)/2 = 120 and
                        // top is (380-140)/2 + 20 = 140.
                        gridClock.Margin = new Thickness((this.Width - gridClock.Width)/2, (this.Height - gridClock.Height) / 2 + 20, 0, 0); 
                        gridBtn.Margin = new Thickness((this.Width-gridBtn.Width)/2, gridClock.Margin.Top + gridClock.Height + 30, 0, 0); 
                        gridType.Visibility = Visibility.Hidden;
                        gridBtn.Visibility = Visibility.Hidden;
                        // Scale 1 undoes any 3x transform left from an earlier full-screen run.
                        gridClock.RenderTransform = new ScaleTransform(1.0, 1.0);
                    }
                    else
                    {
                        // A running clock in the small window keeps the caption and centres
                        // gridClock2 horizontally at (580-400)/2 = 90.
                        this.Width = 580;
                        this.Height = 380;

                        grid.Width = 580;
                        grid.Height = 380;
                        grid.Margin = new Thickness(0, 0, 0, 0);

                        gridClock2.Width = 400;
                        gridClock2.Height = 180;
                        gridClock2.Visibility = Visibility.Visible;

                        gridtop.Visibility = Visibility.Visible;
                        gridType.Visibility = Visibility.Hidden;
                        gridBtn.Visibility = Visibility.Hidden;
                        gridClock.Visibility = Visibility.Hidden;

                        gridType.Margin = new Thickness((this.Width - gridType.Width) / 2, 50, 0, 0);
                        gridClock2.Margin = new Thickness((this.Width - gridClock2.Width) / 2, (this.Height - gridClock.Height) / 2, 0, 0);
                        gridBtn.Margin = new Thickness((this.Width - gridBtn.Width) / 2, gridClock.Margin.Top + gridClock.Height + 30, 0, 0);
                        gridClock2.RenderTransform = new ScaleTransform(1.0, 1.0);

                    }
                }
            }
            else
            {
                // Stopped: the setup layout, with the caption, tabs, close button and action row
                // visible.
                btnClose.Visibility = Visibility.Visible;
                if (FiType == 1 || FiType == 2)
                {
                    this.Width = 580;
                    this.Height = 380;

                    gridClock.Visibility = Visibility.Visible;

                    gridtop.Margin = new Thickness(0, 0, 0, 0);
                    gridtop.Visibility = Visibility.Visible;
                    btnM1Add.Visibility = Visibility.Visible;
                    btnM2Add.Visibility = Visibility.Visible;
                    btnS1Add.Visibility = Visibility.Visible;
                    btnS2Add.Visibility = Visibility.Visible;
                    btnM1Del.Visibility = Visibility.Visible;
                    btnM2Del.Visibility = Visibility.Visible;
                    btnS1Del.Visibility = Visibility.Visible;
                    btnS2Del.Visibility = Visibility.Visible;

                    gridClock.Width = 340;
                    gridClock.Height = 140;

                    // Stacked from the top: btnClose at 580-24-10 = 546, the tabs at left 140 and
                    // top 50, the clock at left 120 and top 50+36+20 = 106, and the buttons at
                    // left 170 and top 106+140+30 = 276. These are the same positions the markup
                    // starts with.
                    btnClose.Margin = new Thickness(this.Width-btnClose.Width-10, 12, 0, 0);
                    gridType.Margin = new Thickness((this.Width-gridType.Width)/2, 50, 0, 0);
                    gridClock.Margin = new Thickness((this.Width-gridClock.Width)/2, gridType.Margin.Top+gridType.Height+20, 0, 0);
                    gridBtn.Margin = new Thickness((this.Width-gridBtn.Width)/2, gridClock.Margin.Top+gridClock.Height+30, 0, 0);
                    gridType.Visibility = Visibility.Visible;
                    gridBtn.Visibility = Visibility.Visible;
                    gridClock2.Visibility = Visibility.Hidden;
                    btnBegin.Visibility = Visibility.Visible;
                    btnReset.Visibility = Visibility.Visible;
                    gridClock.RenderTransform = new ScaleTransform(1.0, 1.0);
                }
                else
                {
                    this.Width = 580;
                    this.Height = 380;

                    gridClock2.Visibility = Visibility.Visible;

                    gridtop.Visibility = Visibility.Visible;
                    gridClock2.Width = 400;
                    gridClock2.Height = 180;

                    btnClose.Margin = new Thickness(this.Width - btnClose.Width - 10, 12, 0, 0);
                    gridType.Margin = new Thickness((this.Width - gridType.Width) / 2, 50, 0, 0);
                    gridClock2.Margin = new Thickness((this.Width - gridClock2.Width) / 2, gridType.Margin.Top + gridType.Height + 20, 0, 0);
                    // For the clock, the button row uses gridClock2.Margin.Bottom, which is 0
                    // here, so it sits at 0+180+100 = 280. Start and reset are hidden, so only the
                    // full-screen button shows in that row.
                    gridBtn.Margin = new Thickness((this.Width - gridBtn.Width) / 2, gridClock2.Margin.Bottom + gridClock2.Height + 100, 0, 0);
                    gridType.Visibility = Visibility.Visible;
                    gridBtn.Visibility = Visibility.Visible;
                    gridClock.Visibility = Visibility.Hidden;
                    btnBegin.Visibility = Visibility.Hidden;
                    btnReset.Visibility = Visibility.Hidden;
                    gridClock2.RenderTransform = new ScaleTransform(1.0, 1.0);
                }
            }
        }

        /// <summary>
        /// The grid handlers do nothing and leave Handled false, so the press, move and release
        /// bubble on to the window handlers, which do the dragging.
        /// </summary>
        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void Grid_MouseMove(object sender, MouseEventArgs e)
        {
        }

        private void Grid_MouseUp(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Outside full screen, this starts a possible drag. It records the press point relative to
        /// the window and captures the mouse, so moves and the release still arrive if the pointer
        /// outruns the window.
        /// </summary>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!FbFullScreen)
            {
                FbDown = true;
                FbMoved = false;
                MoveBeforePos.X = e.GetPosition(this).X;
                MoveBeforePos.Y = e.GetPosition(this).Y;
                FpDownWindowPos = new Point(this.Left, this.Top);
                this.CaptureMouse();
            } 
            e.Handled = true;
        }

        /// <summary>
        /// The press point is relative to the window, and the window moves by each delta, so the
        /// pointer returns to the same offset. For example, pressed at (100, 20) and now at (104,
        /// 25), the window shifts by 4 and 5, and the pointer is at (100, 20) again. Deltas are
        /// truncated to whole pixels.
        /// </summary>
        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            if (!FbFullScreen)
            {
                int iMoveX;
                int iMoveY;
                if (FbDown)
                {
                    iMoveX = (int)(e.GetPosition(this).X - MoveBeforePos.X);
                    iMoveY = (int)(e.GetPosition(this).Y - MoveBeforePos.Y);
                    this.Left = this.Left + iMoveX;
                    this.Top = this.Top + iMoveY;
                    // A total movement of more than 3 pixels on either axis since the press counts
                    // as a drag.
                    if (Math.Abs(this.Left - FpDownWindowPos.X) > 3 || Math.Abs(this.Top - FpDownWindowPos.Y) > 3)
                    {
                        FbMoved = true;
                    }
                }
            } 
            e.Handled = true;
        }

        /// <summary>
        /// Ends the drag and releases capture. Outside full screen, a release without a drag while
        /// running stops the session. In full screen, any release while running leaves full screen
        /// and stops.
        /// </summary>
        private void Window_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (!FbFullScreen)
            {
                FbDown = false;
                this.ReleaseMouseCapture();
                if (FbMoved == false)
                {
                    if (FbIsBegin == true)
                    {
                        if (FbFullScreen)
                        {
                            FullSceenReturn();
                            FbFullScreen = false;
                            StopTime();
                        }
                        else
                        {
                            StopTime();
                        }
                    }
                }
            }
            else
            {
                if(FbIsBegin == true)
                {
                    if (FbFullScreen)
                    {
                        FullSceenReturn();
                        FbFullScreen = false;
                        StopTime();
                        // StopTime disabled the timer, and the small clock view has no start
                        // button, so the timer is re-enabled here to keep the clock ticking after
                        // leaving full screen.
                        if(FiType == 3)
                        {
                            FoTimer.Enabled = true;
                        }
                    }
                    else
                    {
                        StopTime();
                    }
                }
            }
            e.Handled = true;;
        }
    }
}
