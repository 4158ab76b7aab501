/*
 * Clears all ink when the slider is pushed to its maximum of 5 and left there. Each slider change
 * restarts a 300 ms timer. When the timer fires, the canvas is cleared and the window hidden if
 * the value reads 5, and the slider always snaps back to 0.
 */
using System;
using System.Windows;

namespace SimpleFenveVio.DrawOperate.WinMode
{
    /// <summary>
    /// winmodetooleraserall.xaml 的交互逻辑
    /// </summary>
    public partial class WinModeToolEraserAll : Window
    {
        public System.Timers.Timer FoTimerAll = new System.Timers.Timer(300);
        public WindowBoardInk FoWindowBoard;
        public bool ResetFlag = false;

        public WinModeToolEraserAll()
        {
            InitializeComponent();
            FoTimerAll.Elapsed += EraserAllElapsedEventHandler;
        }
        public void EraserAllElapsedEventHandler(object sender, System.Timers.ElapsedEventArgs e)
        {
            FoTimerAll.Enabled = false;
            this.Dispatcher.Invoke(new Action(() =>
            {
                if (slEraserAll.Value == 5)
                {
                    FoWindowBoard.FoInkCanvasDrawOperate.ClearAllObj();
                    this.Hide();
                }
                // ResetFlag makes the ValueChanged handler ignore this programmatic reset, so the
                // reset does not start another 300 ms round.
                ResetFlag = true;
                slEraserAll.Value = 0;
                ResetFlag = false;
            }));
        }
        private void SlEraserAll_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (ResetFlag)
            {
                return;
            }
            FoTimerAll.Enabled = false;
            FoTimerAll.Enabled = true;
        }

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

        }
    }
}
