/*
 * Drives the eraser window: the width slider stores five times its value in
 * FoDrawGraphicInfo.FiEraserWidth and raises ChangeToEraserEvent, while the second slider serves
 * as a slide-to-clear gesture. Each move of slEraserAll restarts a 300 ms timer, and when the
 * timer fires the slider is checked. At its maximum of 5, the board is cleared through
 * ClearAllObjEvent and the window hides; in every case the slider snaps back to 0.
 */
namespace SimpleFenveVio.DrawOperate.Normal {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Threading;
    using SimpleFenveVio.Common;

    /// <summary>
    /// EraserType.xaml 的交互逻辑
    /// </summary>
    public partial class EraserType : Window, LanguageInterface {
        /// <summary>
        /// 调入画笔的配置
        /// </summary>
        public DrawGraphicInfo FoDrawGraphicInfo;

        /// <summary>
        /// 切换到橡皮事件
        /// </summary>
        public RoutedEventHandler ChangeToEraserEvent;

        /// <summary>
        /// 清除所有点
        /// </summary>
        public RoutedEventHandler ClearAllObjEvent;

        /// <summary>
        /// 计时器
        /// </summary>
        public System.Timers.Timer FoTimerAll = new System.Timers.Timer(300);

        /// <summary>
        /// 复位标记
        /// </summary>
        public bool ResetFlag = false;

        /// <summary>
        /// 构造函数
        /// </summary>
        public EraserType() {
            InitializeComponent();
            this.FoTimerAll.Elapsed += new System.Timers.ElapsedEventHandler(EraserAllElapsedEventHandler);
            this.FsWindowName = "EraserType";
            this.LoadLanguage();
        }

        /// <summary>
        /// 计时到达，滑块到底时清除全部，然后复位滑块
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void EraserAllElapsedEventHandler(object sender, System.Timers.ElapsedEventArgs e) {
            // System.Timers.Timer raises Elapsed on a thread-pool thread and repeats by default,
            // so it is stopped first and the slider is read and reset only through
            // Dispatcher.Invoke. The slider does not snap, so only a value of exactly 5 clears the
            // board.
            FoTimerAll.Enabled = false;
            this.Dispatcher.Invoke(new Action(() => {
                if (this.slEraserAll.Value == 5) {
                    this.ClearAllObjEvent(null, null);
                    Hide();
                }
                // ResetFlag keeps the programmatic reset to 0 from restarting the timer in
                // Slider_ValueChanged.
                this.ResetFlag = true;
                this.slEraserAll.Value = 0;
                this.ResetFlag=false;
            }));
        }

        /// <summary>
        /// 值改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
            if (this.ResetFlag)
                return; 
            // Disabling and then enabling restarts the 300 ms countdown, so the check runs only
            // after the slider has rested for that long.
            FoTimerAll.Enabled = false;
            FoTimerAll.Enabled = true;
        }
        #region 多语言接口的相关函数
        /// <summary>
        /// 窗口名字
        /// </summary>
        public string FsWindowName { get; set; }

        /// <summary>
        /// 调入语言的接口函数
        /// </summary>
        public void LoadLanguage() {
            PublicValue.ReadParentLanguage(this.FsWindowName, this.gridMain);
        }
        #endregion

        /// <summary>
        /// 值改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sliderEraserWidth_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
            if (FoDrawGraphicInfo != null)
            {
                if (this.sliderEraserWidth.Tag != null && (int)this.sliderEraserWidth.Tag == 0)
                {
                    // Follows the same Tag rule as the pen slider: null or 0 applies the change. A
                    // slider value from 1 to 10 becomes an eraser width from 5 to 50, so 3 gives
                    // 15.
                    FoDrawGraphicInfo.FiEraserWidth = (int)(sliderEraserWidth.Value*5);
                    ChangeToEraserEvent(null, null);
                }
                else if (this.sliderEraserWidth.Tag == null)
                {
                    FoDrawGraphicInfo.FiEraserWidth = (int)(sliderEraserWidth.Value * 5);
                    ChangeToEraserEvent(null, null);
                }
            }
        }

    }
}
