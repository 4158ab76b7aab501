/*
 * Runs a full-screen ink overlay over the working area and forwards every mouse and touch event on
 * its InkCanvas to an RSInkCanvas object, which does the actual drawing, erasing and selecting. On
 * first load it builds that object and three owned tool windows (a toolbar and two popups), then
 * sizes per-contact stroke storage from the touch devices present. The mode methods switch the
 * canvas between taking input and being disabled, while the popups are toggled above the toolbar
 * so that at most one is open at a time.
 */
using SimpleFenveVio.DrawOperate.Normal;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SimpleFenveVio.DrawOperate.WinMode
{
    /// <summary>
    /// WindowBoardInk.xaml 的交互逻辑
    /// </summary>
    public partial class WindowBoardInk : Window
    {
        /// <summary>
        /// Created once in Window_Loaded; every event handler and mode method dereferences it, so
        /// none may run before the window has loaded.
        /// </summary>
        public RSInkCanvas FoInkCanvasDrawOperate = null;
        public WinModeToolBar FoWinModeToolBar = null;
        /// <summary>
        /// Never assigned here; whoever creates this window must set it before ChangeToBoard is
        /// called.
        /// </summary>
        public BoardInBoardInk FoRsMain = null;
        public WinModeToolEraserAll FoWinModeToolEraserAll = null;
        public WinModeToolPenSet FoWinModeToolPenSet = null;
        /// <summary>
        /// Only ever set to false in this class.
        /// </summary>
        public bool FbIsVisible = false;

        public WindowBoardInk()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The null checks make a repeated Loaded event reuse the existing objects instead of
            // building new ones.
            if (FoInkCanvasDrawOperate == null)
            {
                this.Left = 0;
                this.Top = 0;
                this.Width = PublicValue.WorkingAreaWidth;
                this.Height = PublicValue.WorkingAreaHeight;
                //图层绘图对象
                FoInkCanvasDrawOperate = new RSInkCanvas(null, inkCanvas);
                inkCanvas.Margin = new Thickness(0, 0, 0, 0);
                inkCanvas.Width = this.Width;
                inkCanvas.Height = this.Height;
                FoInkCanvasDrawOperate.FbFlashPreview = false;
            }

            if (FoWinModeToolBar == null)
            {
                FoWinModeToolBar = new WinModeToolBar();
                // Docks the toolbar 100 units from the right edge and 50 from the bottom; for
                // example, a working width of 1920 and a toolbar width of 400 give Left = 1420.
                FoWinModeToolBar.Left = PublicValue.WorkingAreaWidth - FoWinModeToolBar.Width - 100;
                FoWinModeToolBar.Top = this.Height - FoWinModeToolBar.Height - 50;
                FoWinModeToolBar.Owner = this;
                FoWinModeToolBar.FoWindowBoard = this;
            }

            if (FoWinModeToolEraserAll == null)
            {
                FoWinModeToolEraserAll = new WinModeToolEraserAll();
                FoWinModeToolEraserAll.Owner = this;
                FoWinModeToolEraserAll.FoWindowBoard = this;
            }

            // Must come after the canvas object exists, because the pen popup is handed that
            // object's current drawing info and so edits the same instance.
            if (FoWinModeToolPenSet == null)
            {
                FoWinModeToolPenSet = new WinModeToolPenSet();
                FoWinModeToolPenSet.Owner = this;
                FoWinModeToolPenSet.FoDrawGraphicInfo = FoInkCanvasDrawOperate.FoCurDrawGraphicInfo;
                FoWinModeToolPenSet.FoWindowBoard = this;
            }


            FoWinModeToolBar.Show();

            FoInkCanvasDrawOperate.SetInkCanvasDrawAttrib(null);
            // Lets the canvas object close every popup by raising this handler.
            FoInkCanvasDrawOperate.HideToolWindow = new RoutedEventHandler(HideSetupToolWindowEvent);

            //下面需要使用到的笔一定增加起来
            int nStylusID = -999;

            foreach (TabletDevice InDevice in Tablet.TabletDevices)
            {
                if (InDevice.Type == TabletDeviceType.Touch)
                {
                    foreach (StylusDevice device in InDevice.StylusDevices)
                    {
                        if (nStylusID < device.Id)
                        {
                            nStylusID = device.Id;
                        }
                    }
                }
            }

            // Pads both lists so they can be indexed directly by stylus Id; if the highest Id is
            // 3, four null slots are added for Ids 0 to 3.
            for (int i = 0; i <= nStylusID; i++)
            {
                FoInkCanvasDrawOperate.FoStoreCollectionList.Add(null);
                FoInkCanvasDrawOperate.FoCurStrokeList.Add(null);
            }

            // A second pass is needed because the slots must exist before they can be filled by
            // Id; only touch contacts get a point collection, and Ids below the maximum that no
            // device uses stay null.
            foreach (TabletDevice InDevice in Tablet.TabletDevices)
            {
                if (InDevice.Type == TabletDeviceType.Touch)
                {
                    foreach (StylusDevice device in InDevice.StylusDevices)
                    {
                        FoInkCanvasDrawOperate.FoStoreCollectionList[device.Id] = new StylusPointCollection();
                    }
                }
            }
        }

        public void HideSetupToolWindowEvent(object sender, RoutedEventArgs e)
        {
            HidePenSet();
            HideEraserAll();
            HideTool();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Each check covers a window that closes before Loaded has created its tools; closing
            // them here keeps owned windows from outliving the board.
            if (FoWinModeToolBar != null)
                FoWinModeToolBar.Close();

            if (FoWinModeToolEraserAll != null)
                FoWinModeToolEraserAll.Close();

            if (FoWinModeToolPenSet != null)
                FoWinModeToolPenSet.Close();
        }

        public void ChangeToSelect()
        {
            FoInkCanvasDrawOperate.ChangeToSelect();
            FoWinModeToolBar.SetBtnBmp();
            // Turns canvas input off entirely while the canvas object stays in select mode.
            inkCanvas.Background = new SolidColorBrush(Color.FromArgb(0, 255, 255, 255));
            inkCanvas.IsEnabled = false;
        }

        public void ChangeToDraw()
        {
            // Sets the background before enabling the canvas, so that it has a painted, nearly
            // invisible surface once it starts taking pen input.
            inkCanvas.Background = new SolidColorBrush(Color.FromArgb(1, 255, 255, 255));
            inkCanvas.IsEnabled = true;
            FoInkCanvasDrawOperate.ChangeToDraw();
            FoWinModeToolBar.SetBtnBmp();
        }

        public void ChangeToBoard()
        {
            // Instead of hiding the window, it is collapsed to zero size and moved above the
            // screen; the ink is then cleared before control passes to the main board.
            FoWinModeToolBar.Hide();
            this.Width = 0;
            this.Height = 0;
            this.Top = -100;

            FbIsVisible = false;

            ClearAllObj();
            FoRsMain.DownDrawBoard();
            FoWinModeToolBar.SetBtnBmp();
        }

        public void ChangeToEraser()
        {
            FoInkCanvasDrawOperate.ChangeToEraser();

            inkCanvas.Background = new SolidColorBrush(Color.FromArgb(1, 255, 255, 255));
            inkCanvas.IsEnabled = true;
        }

        public void ClearAllObj()
        {
            if (FoInkCanvasDrawOperate != null)
                FoInkCanvasDrawOperate.ClearAllObj();
        }

        /// <summary>
        /// Works as a toggle: a second call closes the popup, and the other popups are closed
        /// first.
        /// </summary>
        public void ShowEraserAll()
        {
            HidePenSet();
            HideTool();

            if (!FoWinModeToolEraserAll.IsVisible)
            {
                // Places the popup directly above the toolbar, lined up with the eraser button's
                // left margin inside it.
                FoWinModeToolEraserAll.Top = FoWinModeToolBar.Top - FoWinModeToolEraserAll.Height;
                FoWinModeToolEraserAll.Left = FoWinModeToolBar.Left + FoWinModeToolBar.btnEraser.Margin.Left;
                FoWinModeToolEraserAll.Show();
            }
            else
            {
                FoWinModeToolEraserAll.Hide();
            }
        }

        public void ShowPenSet()
        {
            HideEraserAll();
            HideTool();

            // Mirrors ShowEraserAll, aligned with the pen button instead.
            if (!FoWinModeToolPenSet.IsVisible)
            {
                FoWinModeToolPenSet.Top = FoWinModeToolBar.Top - FoWinModeToolPenSet.Height;
                FoWinModeToolPenSet.Left = FoWinModeToolBar.Left + FoWinModeToolBar.btnPen.Margin.Left;
                FoWinModeToolPenSet.Show();
            }
            else
            {
                FoWinModeToolPenSet.Hide();
            }
        }

        public void HidePenSet()
        {
            if (FoWinModeToolPenSet.IsVisible)
            {
                FoWinModeToolPenSet.Hide();
            }
        }

        public void HideEraserAll()
        {
            if (FoWinModeToolEraserAll.IsVisible)
            {
                FoWinModeToolEraserAll.Hide();
            }
        }

        public void HideTool()
        {
        }

        #region//以下鼠标触摸点击操作
        /// <summary>
        /// Handled in the preview phase, so the popups close before the canvas object sees the
        /// press.
        /// </summary>
        private void InkCanvas_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            HidePenSet();
            HideEraserAll();
            HideTool();

            Point pointPressed = e.GetPosition(inkCanvas);
            FoInkCanvasDrawOperate.OnPreviewMouseDown(e);
        }

        private void InkCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            FoInkCanvasDrawOperate.OnMouseMove(e);
        }

        private void InkCanvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            FoInkCanvasDrawOperate.OnMouseUp(e);
        }

        /// <summary>
        /// Closes the popups on a touch press as well, then passes the event on to the canvas
        /// object.
        /// </summary>
        private void InkCanvas_TouchDown(object sender, TouchEventArgs e)
        {
            HidePenSet();
            HideEraserAll();
            HideTool();
            Point pointPressed = e.GetTouchPoint(inkCanvas).Position;
            FoInkCanvasDrawOperate.OnTouchDown(e);
        }

        private void InkCanvas_TouchMove(object sender, TouchEventArgs e)
        {
            FoInkCanvasDrawOperate.OnTouchMove(e);
        }

        private void InkCanvas_TouchUp(object sender, TouchEventArgs e)
        {
            FoInkCanvasDrawOperate.OnTouchUp(e);
        }
        #endregion
    }
}
