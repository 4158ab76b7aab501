/*
 * Shows a one-line hint in a window that slides down from above the screen, waits, slides back up
 * and hides. Three timers form a chain: the slide-down timer starts the 2-second hold timer, which
 * starts the slide-up timer, and each one turns itself off when its stage ends. Timer callbacks
 * run off the UI thread, so changes to Top, visibility and the next timer go through
 * Dispatcher.Invoke.
 */
using System.Windows;
using System;

namespace SimpleFenveVio.OtherWindow {
    /// <summary>
    /// HintMessage.xaml 的交互逻辑
    /// </summary>
    public partial class HintMessage : Window {
        /// <summary>
        /// Waits once: its handler turns it off on the first tick, so it does not repeat.
        /// </summary>
        public System.Timers.Timer FoTimer = new System.Timers.Timer(2000);
        public System.Timers.Timer FoTimerDown = new System.Timers.Timer(100);
        public System.Timers.Timer FoTimerUp = new System.Timers.Timer(100);

        public int DownTime;
        public int UpTime;

        public bool FbDownFinish = false;

        public HintMessage() {
            InitializeComponent();

            FoTimer.Elapsed += new System.Timers.ElapsedEventHandler(TimerElapsedEventHandler);
            FoTimerDown.Elapsed += new System.Timers.ElapsedEventHandler(DownTimerElapsedEventHandler);
            FoTimerUp.Elapsed += new System.Timers.ElapsedEventHandler(UpTimerElapsedEventHandler);
        }

        public void TimerElapsedEventHandler(object sender, System.Timers.ElapsedEventArgs e) {
            FoTimer.Enabled = false;
            this.Dispatcher.Invoke(new Action(() => {

                UpTime = 0;
                FoTimerUp.Enabled = true;
            }));
        }

        /// <summary>
        /// Moves the window down 5 px every 100 ms, then snaps Top to 0 on the eighth tick; for a
        /// 40 px window, ticks 1–7 take Top from -40 to -5 and tick 8 sets 0.
        /// </summary>
        public void DownTimerElapsedEventHandler(object sender, System.Timers.ElapsedEventArgs e) {

            DownTime++;
            if (DownTime >= 8) {
                FoTimerDown.Enabled = false;
                this.Dispatcher.Invoke(new Action(() => {
                    this.Top = 0;
                    FoTimer.Enabled = true;
                }));
            }
            else {
                this.Dispatcher.Invoke(new Action(() => {
                    this.Top = this.Top + 5;
                }));
            }
        }

        /// <summary>
        /// Moves the window up 5 px per tick, from 0 to -35 over seven ticks, and hides it on the
        /// eighth.
        /// </summary>
        public void UpTimerElapsedEventHandler(object sender, System.Timers.ElapsedEventArgs e) {
            UpTime++;
            if (UpTime >= 8) {
                FoTimerUp.Enabled = false;
                this.Dispatcher.Invoke(new Action(() => {
                    this.Hide();
                }));
            }
            else {
                this.Dispatcher.Invoke(new Action(() => {
                    this.Top = this.Top - 5;
                }));
            }
        }

        public void ShowHint(string sHintStr) {

            lblHintMsg.Content = sHintStr;
            if (!IsVisible) Show();

            // A new hint restarts the running stage instead of queuing: a hold restarts its 2 s
            // wait, a slide-down starts again from above the screen, and a slide-up jumps back to
            // Top 0 and holds.
            if (FoTimer.Enabled) {
                FoTimer.Enabled = false;
                FoTimer.Enabled = true;
            }
            else if (FoTimerDown.Enabled) {
                FoTimerDown.Enabled = false;
                DownTime = 0;
                this.Top = 0 - this.Height;
                FoTimerDown.Enabled = true;
            }
            else if (FoTimerUp.Enabled) {
                FoTimerUp.Enabled = false;
                this.Top = 0;
                FoTimer.Enabled = true;
            }
            else {
                DownTime = 0;
                this.Top = 0 - this.Height;
                FoTimerDown.Enabled = true;
            }
        }
    }
}
