/*
 * Drives a topmost toolbar window that is either an 80-pixel icon alone or a 480-pixel strip with
 * five tool buttons beside it. Taps on the icon toggle the strip, drags move the window inside the
 * working area, and a 10-second timer switches the icon to its second image when it is left alone.
 * Each tool button hides the board's side panels and tells FoWindowBoard to change mode. SetBtnBmp
 * then reads that mode back to highlight the matching button. FoWindowBoard must be assigned
 * before any button is clicked, since every handler dereferences it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using SimpleFenveVio.Common;

namespace SimpleFenveVio.DrawOperate.WinMode
{
    /// <summary>
    /// winmodetoolbar.xaml 的交互逻辑
    /// </summary>
    public partial class WinModeToolBar : Window,LanguageInterface
    {
        /// <summary>
        /// Never assigned in this class; every tool handler and SetBtnBmp dereference it, so it
        /// must be set before the first click.
        /// </summary>
        public WindowBoardInk FoWindowBoard;
        /// <summary>
        /// True while the strip is expanded to 480 pixels; the tap handler reads it to decide which
        /// way to toggle, and SetIQTran reads it to decide whether to restart the idle timer.
        /// </summary>
        public bool FbShowAllBtn = false;
        public int orgLeft = 0;
        public int orgTop = 0;
        /// <summary>
        /// True when the strip opened leftwards because it would have run past the working area's
        /// right edge, with the icon laid out last; collapsing then has to move Left forward again.
        /// </summary>
        public bool IQOnRight = false;
        /// <summary>
        /// Drag state: FbDown marks a press in progress, MoveBeforePos holds the press point
        /// relative to btnIQ, and FbMoved tells the release handler whether the press was a drag or
        /// a tap.
        /// </summary>
        public bool FbDown = false;
        public Point MoveBeforePos = new Point();
        public bool FbMoved = false;
        public System.Timers.Timer FoTimer;
        public WinModeToolBar()
        {
            InitializeComponent();
            // Each button gets its own BigButtonStyleInfo, whose CurNormaImg is what the
            // template's Image binds to; Select and the icon start on OverImg, the other buttons
            // on NormalImg.
            BigButtonStyleInfo FoButtonStyleInfo = new BigButtonStyleInfo();
            FoButtonStyleInfo.NormalImg = (ImageSource)this.FindResource("desktop_xuanze1");
            FoButtonStyleInfo.OverImg = (ImageSource)this.FindResource("desktop_xuanze2");
            FoButtonStyleInfo.CurNormaImg = FoButtonStyleInfo.OverImg;
            btnSelect.DataContext = FoButtonStyleInfo;
            FoButtonStyleInfo = new BigButtonStyleInfo();
            FoButtonStyleInfo.NormalImg = (ImageSource)this.FindResource("desktop_bi1");
            FoButtonStyleInfo.OverImg = (ImageSource)this.FindResource("desktop_bi2");
            FoButtonStyleInfo.CurNormaImg = FoButtonStyleInfo.NormalImg;
            btnPen.DataContext = FoButtonStyleInfo;
            FoButtonStyleInfo = new BigButtonStyleInfo();
            FoButtonStyleInfo.NormalImg = (ImageSource)this.FindResource("desktop_banca1");
            FoButtonStyleInfo.OverImg = (ImageSource)this.FindResource("desktop_banca2");
            FoButtonStyleInfo.CurNormaImg = FoButtonStyleInfo.NormalImg;
            btnEraser.DataContext = FoButtonStyleInfo;
            FoButtonStyleInfo = new BigButtonStyleInfo();
            FoButtonStyleInfo.NormalImg = (ImageSource)this.FindResource("desktop_fanhui1");
            FoButtonStyleInfo.OverImg = (ImageSource)this.FindResource("desktop_fanhui2");
            FoButtonStyleInfo.CurNormaImg = FoButtonStyleInfo.NormalImg;
            btnReturn.DataContext = FoButtonStyleInfo;
            FoButtonStyleInfo = new BigButtonStyleInfo();
            FoButtonStyleInfo.NormalImg = (ImageSource)this.FindResource("Draw_tuichu1");
            FoButtonStyleInfo.OverImg = (ImageSource)this.FindResource("Draw_tuichu2");
            FoButtonStyleInfo.CurNormaImg = FoButtonStyleInfo.NormalImg;
            btnClose.DataContext = FoButtonStyleInfo;
            FoButtonStyleInfo = new BigButtonStyleInfo();
            FoButtonStyleInfo.NormalImg = (ImageSource)this.FindResource("desktop_IQ1");
            FoButtonStyleInfo.OverImg = (ImageSource)this.FindResource("desktop_IQ2");
            FoButtonStyleInfo.CurNormaImg = FoButtonStyleInfo.OverImg;
            btnIQ.DataContext = FoButtonStyleInfo;
            // Start collapsed, with the icon alone at the left of an 80-pixel window; btnClose is
            // already collapsed in XAML.
            this.Width = 80;
            btnIQ.Margin = new Thickness(0, 0, 0, 0);
            btnEraser.Visibility = Visibility.Collapsed;
            btnPen.Visibility = Visibility.Collapsed;
            btnReturn.Visibility = Visibility.Collapsed;
            btnSelect.Visibility = Visibility.Collapsed;
            this.FsWindowName = "WinModeToolBar";
            LoadLanguage();
            // Idle timer of 10 000 ms, created stopped; SetIQTran(false) and collapsing the strip
            // are what start it.
            FoTimer = new System.Timers.Timer(10000);
            FoTimer.Elapsed += TimerElapsedEventHandler;
            FoTimer.Stop();
        }
        public void TimerElapsedEventHandler(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Disabling it makes each countdown fire once. Elapsed runs on a thread-pool thread,
            // so the image change is queued to the window's dispatcher.
            FoTimer.Enabled = false;
            Dispatcher.BeginInvoke((new Action(() =>
            {
                SetIQTran(true);
            })));
        }
        /// <summary>
        /// True shows OverImg on the icon and false shows NormalImg. Setting DataContext to null
        /// and back forces the template binding to re-read CurNormaImg. With false while collapsed,
        /// Stop then Start restarts the full 10 s countdown, so each press or hover postpones the
        /// switch back to OverImg.
        /// </summary>
        public void SetIQTran(bool bTran)
        {
            if (bTran)
            {
                BigButtonStyleInfo FoButtonStyleInfo = (BigButtonStyleInfo)btnIQ.DataContext;
                FoButtonStyleInfo.CurNormaImg = FoButtonStyleInfo.OverImg;
                btnIQ.DataContext = null;
                btnIQ.DataContext = FoButtonStyleInfo;
            }
            else
            {
                BigButtonStyleInfo FoButtonStyleInfo = (BigButtonStyleInfo)btnIQ.DataContext;
                FoButtonStyleInfo.CurNormaImg = FoButtonStyleInfo.NormalImg;
                btnIQ.DataContext = null;
                btnIQ.DataContext = FoButtonStyleInfo;
                if (!FbShowAllBtn)
                {
                    FoTimer.Stop();
                    FoTimer.Start();
                }

            }
        }


        /// <summary>
        /// Select tool: closes all three board panels, switches the mode, then refreshes the button
        /// highlights.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            FoWindowBoard.HideEraserAll();
            FoWindowBoard.HidePenSet();
            FoWindowBoard.HideTool();
            FoWindowBoard.ChangeToSelect();
            SetBtnBmp();
        }

        /// <summary>
        /// Pen tool: the first tap switches to draw mode, and a tap while already drawing opens the
        /// pen settings instead, which is why HidePenSet is not called here.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            FoWindowBoard.HideEraserAll();
            FoWindowBoard.HideTool();
            if (FoWindowBoard.FoInkCanvasDrawOperate.FoCurDrawGraphicInfo.FsCurMode == DrawGraphicInfo.DRAWMODE)
            {
                FoWindowBoard.ShowPenSet();
            }
            else
            {
                FoWindowBoard.ChangeToDraw();
            }
            SetBtnBmp();
        }

        /// <summary>
        /// Eraser tool: the first tap switches to eraser mode, and a tap while already erasing
        /// opens the clear-all window instead, so HideEraserAll is not called here.
        /// </summary>
        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            FoWindowBoard.HidePenSet();
            FoWindowBoard.HideTool();
            if (FoWindowBoard.FoInkCanvasDrawOperate.FoCurDrawGraphicInfo.FsCurMode == DrawGraphicInfo.ERASERMODE)
            {
                FoWindowBoard.ShowEraserAll();
            }
            else
            {
                FoWindowBoard.ChangeToEraser();
            }
            SetBtnBmp();
        }

        /// <summary>
        /// Stops the idle timer first so it cannot fire and change the icon after the switch to the
        /// board.
        /// </summary>
        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            FoTimer.Stop();
            FoWindowBoard.HideEraserAll();
            FoWindowBoard.HidePenSet();
            FoWindowBoard.HideTool();
            FoWindowBoard.ChangeToBoard();
        }

        private void BtnTool_Click(object sender, RoutedEventArgs e)
        {
            FoWindowBoard.HideEraserAll();
            FoWindowBoard.HidePenSet();
            FoWindowBoard.ChangeToSelect();
            SetBtnBmp();
        }

        /// <summary>
        /// Restores the icon, records the press point relative to btnIQ and captures the mouse, so
        /// move and up events keep arriving when the pointer leaves the button. Marking the event
        /// Handled keeps the Button from seeing the press, so no Click is raised. The FbDown check
        /// ignores a second press before release.
        /// </summary>
        private void BtnIQ_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            SetIQTran(false);
            if (!FbDown)
            {
                FbDown = true;
                FbMoved = false;
                MoveBeforePos.X = e.GetPosition(btnIQ).X;
                MoveBeforePos.Y = e.GetPosition(btnIQ).Y;
                btnIQ.CaptureMouse();
            }
            e.Handled = true;
        }

        /// <summary>
        /// On release, an unmoved press is a tap that toggles the strip, while a drag that left the
        /// expanded strip past a screen edge collapses it. Drag state and mouse capture are cleared
        /// on every path.
        /// </summary>
        private void BtnIQ_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (!FbMoved)
            {
                if (!FbShowAllBtn)
                {
                    FbShowAllBtn = true;
                    FoTimer.Stop();
                    // The expanded width is 480 = 80 for the icon + 5 × (20 gap + 60 button). If
                    // that overruns the working area, Left moves back by 400 and the icon is laid
                    // out last at margin 400, so it stays at the same screen spot. Example: Left
                    // 1800 on a 1920-wide area gives 2280 > 1920, so Left becomes 1400 and the
                    // icon lands at 1800.
                    int OrgWidth = (int)this.Width;
                    orgTop = (int)this.Top;
                    orgLeft = (int)this.Left;
                    this.Width = 480;
                    if (this.Left + this.Width > PublicValue.WorkingAreaWidth)
                    {
                        this.Left = this.Left - (this.Width - OrgWidth);
                        btnEraser.Visibility = Visibility.Visible;
                        btnPen.Visibility = Visibility.Visible;
                        btnReturn.Visibility = Visibility.Visible;
                        btnSelect.Visibility = Visibility.Visible;
                        btnClose.Visibility = Visibility.Visible;
                        // The 10-pixel top margin centres the 60-pixel buttons against the
                        // 80-pixel icon. Each Left is the previous one plus 60 + 20, giving 0, 80,
                        // 160, 240 and 320.
                        btnSelect.Margin = new Thickness(0, 10, 0, 0);
                        btnPen.Margin = new Thickness(btnSelect.Margin.Left + btnSelect.Width + 20, 10, 0, 0);
                        btnEraser.Margin = new Thickness(btnPen.Margin.Left + btnPen.Width + 20, 10, 0, 0);
                        btnReturn.Margin = new Thickness(btnEraser.Margin.Left + btnEraser.Width + 20, 10, 0, 0);
                        btnClose.Margin = new Thickness(btnReturn.Margin.Left + btnReturn.Width + 20, 10, 0, 0);
                        btnIQ.Margin = new Thickness(btnClose.Margin.Left + btnClose.Width + 20, 0, 0, 0);
                        IQOnRight = true;
                    }
                    else
                    {
                        btnEraser.Visibility = Visibility.Visible;
                        btnPen.Visibility = Visibility.Visible;
                        btnReturn.Visibility = Visibility.Visible;
                        btnSelect.Visibility = Visibility.Visible;
                        btnClose.Visibility = Visibility.Visible;
                        btnIQ.Margin = new Thickness(0, 0, 0, 0);
                        // Icon first, then buttons at 100, 180, 260, 340 and 420, ending exactly
                        // at 480.
                        btnSelect.Margin = new Thickness(btnIQ.Margin.Left + btnIQ.Width+20, 10, 0, 0);
                        btnPen.Margin = new Thickness(btnSelect.Margin.Left + btnSelect.Width + 20, 10, 0, 0);
                        btnEraser.Margin = new Thickness(btnPen.Margin.Left + btnPen.Width + 20, 10, 0, 0);
                        btnReturn.Margin = new Thickness(btnEraser.Margin.Left + btnEraser.Width + 20, 10, 0, 0);
                        btnClose.Margin = new Thickness(btnReturn.Margin.Left + btnReturn.Width + 20, 10, 0, 0);
                        IQOnRight = false;
                    }
                }
                else
                {
                    // Collapse. When the icon was on the right, moving Left forward by 400 puts it
                    // back at the same screen spot. The idle timer then starts because only the
                    // icon remains.
                    FbShowAllBtn = false;
                    this.Width = 80;
                    if (IQOnRight)
                    {
                        this.Left = this.Left + 400;
                    }
                    btnIQ.Margin = new Thickness(0, 0, 0, 0);
                    btnEraser.Visibility = Visibility.Collapsed;
                    btnPen.Visibility = Visibility.Collapsed;
                    btnReturn.Visibility = Visibility.Collapsed;
                    btnSelect.Visibility = Visibility.Collapsed;
                    btnClose.Visibility = Visibility.Collapsed;
                    FoTimer.Start();
                }
            }
            else if (FbShowAllBtn)
            {
                // A drag while expanded collapses the strip to the icon alone when the strip now
                // sticks out past the left edge (icon on the right) or past the right edge (icon
                // on the left).
                if (IQOnRight)
                {
                    if (this.Left < 0)
                    {
                        FbShowAllBtn = false;
                        this.Width = 80;
                        if (IQOnRight)
                        {
                            this.Left = this.Left + 380;
                        }
                        btnIQ.Margin = new Thickness(0, 0, 0, 0);
                        btnEraser.Visibility = Visibility.Collapsed;
                        btnPen.Visibility = Visibility.Collapsed;
                        btnReturn.Visibility = Visibility.Collapsed;
                        btnSelect.Visibility = Visibility.Collapsed;
                        btnClose.Visibility = Visibility.Collapsed;
                        FoTimer.Start();
                    }
                }
                else
                {
                    if ((this.Left + this.Width) > PublicValue.WorkingAreaWidth)
                    {
                        FbShowAllBtn = false;
                        this.Width = 80;
                        if (IQOnRight)
                        {
                            this.Left = this.Left + 380;
                        }
                        btnIQ.Margin = new Thickness(0, 0, 0, 0);
                        btnEraser.Visibility = Visibility.Collapsed;
                        btnPen.Visibility = Visibility.Collapsed;
                        btnReturn.Visibility = Visibility.Collapsed;
                        btnSelect.Visibility = Visibility.Collapsed;
                        btnClose.Visibility = Visibility.Collapsed;
                        FoTimer.Start();
                    }
                }
            }
            FbDown = false;
            btnIQ.ReleaseMouseCapture();
            FbMoved = false;
            e.Handled = true;
        }

        /// <summary>
        /// Positions are taken relative to btnIQ, and the window follows the pointer, so the offset
        /// from the press point is the step since the last event. Example: a press at (30,30)
        /// followed by an event at (35,28) gives (5,-2); after the window moves, the pointer is
        /// back at (30,30) in button coordinates.
        /// </summary>
        private void BtnIQ_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (FbDown)
            {
                int MvergeX = (int)(e.GetPosition(btnIQ).X - MoveBeforePos.X);
                int MvergeY = (int)(e.GetPosition(btnIQ).Y - MoveBeforePos.Y);
                // Offsets are truncated to int first, so a move under one pixel on both axes
                // neither counts as a drag nor moves the window.
                if(Math.Abs(MvergeX)>=1||Math.Abs(MvergeY)>=1)
                {
                    FbMoved = true;
                }
                // A step that would bring any edge to or past the working area's bounds is dropped
                // whole, not clamped, so pushing diagonally into one edge also stops motion on the
                // other axis. The width checked is the current one, 80 or 480.
                if (this.Left + MvergeX <= 0)
                {
                    e.Handled = true;
                    return;
                }
                if (this.Left + MvergeX + this.Width >= PublicValue.WorkingAreaWidth)
                {
                    e.Handled = true;
                    return;
                }
                if (this.Top + MvergeY <= 0)
                {
                    e.Handled = true;
                    return;
                }
                if (this.Top + MvergeY + this.Height >= PublicValue.WorkingAreaHeight)
                {
                    e.Handled = true;
                    return;
                }
                this.Left = this.Left + MvergeX;
                this.Top = this.Top + MvergeY;
            }
            // Runs on plain hover too, so any pointer movement over the icon restores its image
            // and, while collapsed, restarts the idle countdown.
            SetIQTran(false);
            e.Handled = true;
        }

        /// <summary>
        /// Gives the button for the board's current mode OverImg and the other two NormalImg; for
        /// any other mode all three keep their images. The null-then-reassign DataContext step
        /// makes each binding pick up the changed CurNormaImg.
        /// </summary>
        public void SetBtnBmp()
        {
            if (FoWindowBoard.FoInkCanvasDrawOperate.FoCurDrawGraphicInfo.FsCurMode == DrawGraphicInfo.DRAWMODE)
            {
                BigButtonStyleInfo FoButtonStyleInfo = (BigButtonStyleInfo)btnPen.DataContext;
                FoButtonStyleInfo.CurNormaImg = FoButtonStyleInfo.OverImg;
                btnPen.DataContext = null;
                btnPen.DataContext = FoButtonStyleInfo;
                FoButtonStyleInfo = (BigButtonStyleInfo)btnSelect.DataContext;
                FoButtonStyleInfo.CurNormaImg = FoButtonStyleInfo.NormalImg;
                btnSelect.DataContext = null;
                btnSelect.DataContext = FoButtonStyleInfo;
                FoButtonStyleInfo = (BigButtonStyleInfo)btnEraser.DataContext;
                FoButtonStyleInfo.CurNormaImg = FoButtonStyleInfo.NormalImg;
                btnEraser.DataContext = null;
                btnEraser.DataContext = FoButtonStyleInfo;
            }
            else if (FoWindowBoard.FoInkCanvasDrawOperate.FoCurDrawGraphicInfo.FsCurMode == DrawGraphicInfo.SELECTMODE)
            {
                BigButtonStyleInfo FoButtonStyleInfo = (BigButtonStyleInfo)btnPen.DataContext;
                FoButtonStyleInfo.CurNormaImg = FoButtonStyleInfo.NormalImg;
                btnPen.DataContext = null;
                btnPen.DataContext = FoButtonStyleInfo;
                FoButtonStyleInfo = (BigButtonStyleInfo)btnSelect.DataContext;
                FoButtonStyleInfo.CurNormaImg = FoButtonStyleInfo.OverImg;
                btnSelect.DataContext = null;
                btnSelect.DataContext = FoButtonStyleInfo;
                FoButtonStyleInfo = (BigButtonStyleInfo)btnEraser.DataContext;
                FoButtonStyleInfo.CurNormaImg = FoButtonStyleInfo.NormalImg;
                btnEraser.DataContext = null;
                btnEraser.DataContext = FoButtonStyleInfo;
            }
            else if (FoWindowBoard.FoInkCanvasDrawOperate.FoCurDrawGraphicInfo.FsCurMode == DrawGraphicInfo.ERASERMODE)
            {
                BigButtonStyleInfo FoButtonStyleInfo = (BigButtonStyleInfo)btnPen.DataContext;
                FoButtonStyleInfo.CurNormaImg = FoButtonStyleInfo.NormalImg;
                btnPen.DataContext = null;
                btnPen.DataContext = FoButtonStyleInfo;
                FoButtonStyleInfo = (BigButtonStyleInfo)btnSelect.DataContext;
                FoButtonStyleInfo.CurNormaImg = FoButtonStyleInfo.NormalImg;
                btnSelect.DataContext = null;
                btnSelect.DataContext = FoButtonStyleInfo;
                FoButtonStyleInfo = (BigButtonStyleInfo)btnEraser.DataContext;
                FoButtonStyleInfo.CurNormaImg = FoButtonStyleInfo.OverImg;
                btnEraser.DataContext = null;
                btnEraser.DataContext = FoButtonStyleInfo;
            }
        }

        public string FsWindowName { get; set; }
        /// <summary>
        /// Hands gridMain to PublicValue.ReadParentLanguage under FsWindowName, so FsWindowName
        /// must be set before this runs, as the constructor does.
        /// </summary>
        public void LoadLanguage()
        {
            PublicValue.ReadParentLanguage(FsWindowName,gridMain);
        }
        /// <summary>
        /// Hides both side panels, then this toolbar and the board window. Hide does not close
        /// either window, so both can be shown again.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            FoWindowBoard.HideEraserAll();
            FoWindowBoard.HidePenSet();
            this.Hide();
            FoWindowBoard.Hide();
        }
    }
}
