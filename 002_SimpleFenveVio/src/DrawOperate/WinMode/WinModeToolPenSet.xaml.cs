/*
 * Pen panel of the window mode: a colour click or a width change is written into the overlay's
 * FoDrawGraphicInfo and the overlay goes back to drawing with it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SimpleFenveVio.DrawOperate.WinMode
{
    /// <summary>
    /// WinModeToolPenSet.xaml 的交互逻辑
    /// </summary>
    public partial class WinModeToolPenSet : Window
    {
        public DrawGraphicInfo FoDrawGraphicInfo;
        public WindowBoardInk FoWindowBoard;

        public WinModeToolPenSet()
        {
            InitializeComponent();
        }

        private void btnColor_Click(object sender, RoutedEventArgs e)
        {
            Color oColor = ((SolidColorBrush)((Button)sender).Background).Color;
            FoDrawGraphicInfo.SetPenColor(System.Drawing.Color.FromArgb(oColor.A, oColor.R, oColor.G, oColor.B));
            FoWindowBoard.ChangeToDraw();
        }

        private void sliderPenWidth_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (FoDrawGraphicInfo != null)
            {
                FoDrawGraphicInfo.SetPenWidth((int)sliderPenWidth.Value);
                FoWindowBoard.ChangeToDraw();
            }
        }
    }
}
