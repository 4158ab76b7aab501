/*
 * Runs the board's floating toolbar window: it sets the mode buttons' images, toggles the pen,
 * eraser, background, page-preview and timer panels, and forwards page, undo and redo requests to
 * the board in FoBoardInBoard. The owner must assign FoBoardInBoard and the handler fields before
 * the window loads, because Window_Loaded builds every panel from them and most methods
 * dereference both. Pressing, dragging and releasing btnIQ either moves the window within the
 * working area or switches it between an 80-pixel single button and a 480-pixel full bar. While
 * folded, a ten-second timer marshals onto the UI thread and swaps btnIQ to its idle image; any
 * touch of btnIQ restores it and restarts the countdown.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using MessageBox = System.Windows.MessageBox;
using SimpleFenveVio.Common;
using SimpleFenveVio.DrawOperate;
using SimpleFenveVio.DrawOperate.Normal;
using SimpleFenveVio.Tools;


using Point = System.Windows.Point;
using Timer = System.Timers.Timer;
using System.Timers;

namespace SimpleFenveVio.MainToolBar
{
    /// <summary>
    ///     Interaction logic for DrawBoardToolBar.xaml
    /// </summary>
    public partial class DrawBoardToolBar : Window, LanguageInterface
    {
        /// <summary>
        /// Board this bar controls; supplies the ink canvas operator, the page list and the current
        /// draw settings, and is null until the owner assigns it.
        /// </summary>
        public BoardInBoardInk FoBoardInBoard;
        /// <summary>
        /// True while the full 480-pixel bar is shown, false while only the 80-pixel btnIQ is
        /// shown.
        /// </summary>
        public bool FbShowAllBtn = true;
        /// <summary>
        /// Set to the window position each time the bar unfolds.
        /// </summary>
        public int orgLeft, orgTop;                     //移动前鼠标位置
        /// <summary>
        /// Set on the first press of btnIQ and cleared on release, so a second press during a drag
        /// does not reset the anchor.
        /// </summary>
        public bool FbDown;                             // 鼠标是否按下
        /// <summary>
        /// True when btnIQ sits at the right end of the unfolded bar; folding and the edge checks
        /// use it to keep btnIQ at the same screen spot.
        /// </summary>
        public bool IQOnRight = false;                  //小窗口是否在右端 
        /// <summary>
        /// Point inside btnIQ where the press landed; each move event measures its offset from
        /// here.
        /// </summary>
        public Point MoveBeforePos;                     //移动前坐标 
        /// <summary>
        /// Tells release handling a drag from a click: any move of one pixel or more sets it.
        /// </summary>
        public bool FbMoved;                            // 鼠标是否移动
        /// <summary>
        /// One-shot idle countdown, started only while the bar is folded; it fires on a thread-pool
        /// thread, not the UI thread.
        /// </summary>
        public Timer FoTimer;       //10s透明倒计时器
        public MainMenu FoMainMenu;
        //主菜单

        public ToolWindowManage FoToolWindowManage = new ToolWindowManage();  //所有浮动菜单管理器
        /// <summary>
        /// Created on the first ShowTimeTool call and reused after that.
        /// </summary>
        public TimeTool FoTimeTool;                                           // 时间工具
        /// <summary>
        /// Panels created once in Window_Loaded; the Hide and Show methods assume they are
        /// non-null.
        /// </summary>
        public PagePreviewWindow FoPagePreviewWindow;
        public BackGroupSet FoBackGroupSet;
        public DrawBoardPenSet FoDrawBoardPenSet;
        public EraserType FoEraserType;
        /// <summary>
        /// Handlers supplied by the owner and passed on to the panels when they are created or
        /// opened; assign them before the window loads.
        /// </summary>
        public RoutedEventHandler FoChangeBackRepaintEventDrawBoard;
        public RoutedEventHandler FoPageClickEvent;
        public RoutedEventHandler ChangeToEraserEvent;
        public RoutedEventHandler ClearAllObjEvent;
        public RoutedEventHandler SetInkCanvasDrawAttribEvent;
        public int DefBtnWidth = 36;
        public bool PageManageOnRight = true;
        /// <summary>
        /// Factor applied to the computed Left of the pen and eraser panels; at 1 the panels are
        /// placed as computed.
        /// </summary>
        public double FiSaleX = 1;

        /// <summary>
        /// InitBtn runs right after InitializeComponent so every button has its image data before
        /// first display; FsWindowName must be set before LoadLanguage, which keys the lookup on
        /// it.
        /// </summary>
        public DrawBoardToolBar()
        {
            InitializeComponent();
            InitBtn();
            FsWindowName = "DrawBoardToolBar";
            LoadLanguage();

            // An interval of 10000 ms gives the ten-second idle delay; the timer is left stopped
            // and only folding starts it.
            FoTimer = new Timer
            {
                Interval = 10000,
            };
            FoTimer.Elapsed += TimerElapsedEventHandler;
            FoTimer.Stop();
        }

        /// <summary>
        /// Each button gets its own BigButtonStyleInfo whose CurNormaImg its Image binds to; select
        /// and btnIQ start on OverImg, the rest on NormalImg, so select mode looks active at start.
        /// FindResource throws if a key is not in scope.
        /// </summary>
        private void InitBtn()
        {
            var binfo = new BigButtonStyleInfo();
            binfo.NormalImg = (ImageSource)FindResource("desktop_xuanze1");
            binfo.OverImg = (ImageSource)FindResource("desktop_xuanze2");
            binfo.CurNormaImg = binfo.OverImg;
            btnSelect.DataContext = binfo;

            binfo = new BigButtonStyleInfo();
            binfo.NormalImg = (ImageSource)FindResource("desktop_bi1");
            binfo.OverImg = (ImageSource)FindResource("desktop_bi2");
            binfo.CurNormaImg = binfo.NormalImg;
            btnPen.DataContext = binfo;

            binfo = new BigButtonStyleInfo();
            binfo.NormalImg = (ImageSource)FindResource("desktop_banca1");
            binfo.OverImg = (ImageSource)FindResource("desktop_banca2");
            binfo.CurNormaImg = binfo.NormalImg;
            btnEraser.DataContext = binfo;

            binfo = new BigButtonStyleInfo();
            binfo.NormalImg = (ImageSource)FindResource("Draw_tuichu1");
            binfo.OverImg = (ImageSource)FindResource("Draw_tuichu2");
            binfo.CurNormaImg = binfo.NormalImg;
            btnReturn.DataContext = binfo;

            binfo = new BigButtonStyleInfo();
            binfo.NormalImg = (ImageSource)FindResource("Draw_zuixiaohua1");
            binfo.OverImg = (ImageSource)FindResource("Draw_zuixiaohua2");
            binfo.CurNormaImg = binfo.NormalImg;
            btnWindowMode.DataContext = binfo;

            binfo = new BigButtonStyleInfo();
            binfo.NormalImg = (ImageSource)FindResource("desktop_IQ1");
            binfo.OverImg = (ImageSource)FindResource("desktop_IQ2");
            binfo.CurNormaImg = binfo.OverImg;
            btnIQ.DataContext = binfo;
        }

        /// <summary>
        /// Disabling first makes the timer fire once; the image change is posted through the
        /// Dispatcher because this runs off the UI thread and WPF controls may only be touched on
        /// it.
        /// </summary>
        public void TimerElapsedEventHandler(object sender, ElapsedEventArgs e)
        {
            FoTimer.Enabled = false;
            Dispatcher.BeginInvoke(new Action(() =>
            {
                SetIQTran(true);
            }));

        }
        /// <summary>
        /// Wired to btnReturn: hides every floating panel, then this bar, then the board itself.
        /// </summary>
        private void btnMainMenu_Click(object sender, RoutedEventArgs e)
        {
            HideAllWindow();
            Hide();
            FoBoardInBoard.Hide();
        }



        /// <summary>
        /// First press switches to eraser mode and updates the button images; a press while already
        /// in eraser mode opens or closes the eraser panel.
        /// </summary>
        private void btnEraser_Click(object sender, RoutedEventArgs e)
        {
            if (FoBoardInBoard.FoInkCanvasDrawOperate.FoCurDrawGraphicInfo.FsCurMode != DrawGraphicInfo.ERASERMODE)
            {

                FoBoardInBoard.ChangeToEraser();
                SetBtnBmp();
            }
            else
            {
                ShowEraserType();
            }
        }

        /// <summary>
        /// If the board is not already drawing with the pen, this resets the pen type to pencil,
        /// closes the panels and switches to draw mode; a second press while pen drawing is active
        /// opens or closes the pen panel.
        /// </summary>
        private void btnPen_Click(object sender, RoutedEventArgs e)
        {
            if (FoBoardInBoard.FoInkCanvasDrawOperate.FoCurDrawGraphicInfo.FsCurMode != DrawGraphicInfo.DRAWMODE || FoBoardInBoard.FoInkCanvasDrawOperate.FoCurDrawGraphicInfo.FsDrawType != DrawGraphicInfo.DT_PEN)
            {
                FoBoardInBoard.FoInkCanvasDrawOperate.FoCurDrawGraphicInfo.FsDrawType = DrawGraphicInfo.DT_PEN;
                FoBoardInBoard.FoInkCanvasDrawOperate.FoCurDrawGraphicInfo.FsPenType = DrawGraphicInfo.DTPT_PENCIL;
                HideAllWindow();
                FoBoardInBoard.ChangeToDraw();
                SetBtnBmp();
            }
            else
            {
                ShowPenSet();
            }
        }

        /// <summary>
        /// Always switches to select mode; there is no select panel to open.
        /// </summary>
        private void btnSelect_Click(object sender, RoutedEventArgs e)
        {
            FoBoardInBoard.ChangeToSelect();
            SetBtnBmp();
        }

        #region 收起IQ事件
        /// <summary>
        /// iq界面闪烁效果
        /// </summary>
        /// <param name="bTran"></param>
        public void SetIQTran(bool bTran)
        {
            // True swaps btnIQ to OverImg, the idle look; false swaps it to NormalImg and, while
            // folded, restarts the countdown.
            if (bTran)
            {
                BigButtonStyleInfo binfo = (BigButtonStyleInfo)btnIQ.DataContext;
                binfo.CurNormaImg = binfo.OverImg;
                // Clearing and reassigning DataContext makes the Image binding read CurNormaImg
                // again, so the new image appears whether or not the info object signals the
                // change.
                btnIQ.DataContext = null;
                btnIQ.DataContext = binfo;
            }
            else
            {
                BigButtonStyleInfo binfo = (BigButtonStyleInfo)btnIQ.DataContext;
                binfo.CurNormaImg = binfo.NormalImg;
                btnIQ.DataContext = null;
                btnIQ.DataContext = binfo;
                //重启时间等待
                if (!FbShowAllBtn)
                {
                    // Stop then Start resets the elapsed time, so the idle look appears a full ten
                    // seconds after the last touch.
                    FoTimer.Stop();
                    FoTimer.Start();
                }
            }
        }
        /// <summary>
        /// Marks the press, records where in btnIQ it landed and closes all panels; capturing the
        /// mouse keeps move and up events coming to btnIQ even when a quick drag leaves it. Handled
        /// is set so the Button never raises a Click.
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

                HideAllWindow();

                btnIQ.CaptureMouse();
            }
            e.Handled = true;
        }

        private void BtnIQ_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // A release without movement folds or unfolds the bar; a release after a drag only
            // checks whether the unfolded bar ended past a screen edge.
            if (!FbMoved)          //如果不是移动状态则伸展界面
            {
                if (!FbShowAllBtn)
                {
                    FbShowAllBtn = true;
                    FoTimer.Stop();
                    // tmpn holds the folded width of 80, so Width - tmpn is the 400 pixels the bar
                    // grows.
                    int tmpn = (int)Width;
                    orgTop = (int)Top;
                    orgLeft = (int)Left;
                    Width = 480;
                    // If unfolding to the right would pass the working area, the bar grows to the
                    // left instead. Example: working width 1920, Left 1800: 1800 + 480 > 1920, so
                    // Left becomes 1400 and btnIQ, placed at margin 400, stays at screen x 1800.
                    if ((Left + Width) > PublicValue.WorkingAreaWidth)
                    {
                        Left = Left - (Width - tmpn);
                        btnEraser.Visibility = Visibility.Visible;
                        btnPen.Visibility = Visibility.Visible;
                        btnReturn.Visibility = Visibility.Visible;
                        btnSelect.Visibility = Visibility.Visible;
                        btnWindowMode.Visibility = Visibility.Visible;
                        // Buttons are 60 wide with 20-pixel gaps: select 0, pen 80, eraser 160,
                        // window mode 240, return 320, and btnIQ 400 at the right end.
                        btnSelect.Margin = new Thickness(0, 10, 0, 0);
                        btnPen.Margin = new Thickness((btnSelect.Margin.Left + btnSelect.Width + 20), 10, 0, 0);
                        btnEraser.Margin = new Thickness((btnPen.Margin.Left + btnPen.Width + 20), 10, 0, 0);
                        btnWindowMode.Margin = new Thickness((btnEraser.Margin.Left + btnEraser.Width + 20), 10, 0, 0);
                        btnReturn.Margin = new Thickness((btnWindowMode.Margin.Left + btnWindowMode.Width + 20), 10, 0, 0);
                        btnIQ.Margin = new Thickness((btnReturn.Margin.Left + btnReturn.Width + 20), 0, 0, 0);
                        IQOnRight = true;

                    }
                    else
                    {
                        btnEraser.Visibility = Visibility.Visible;
                        btnPen.Visibility = Visibility.Visible;
                        btnReturn.Visibility = Visibility.Visible;
                        btnSelect.Visibility = Visibility.Visible;
                        btnWindowMode.Visibility = Visibility.Visible;
                        // Growing to the right keeps btnIQ at 0 and lays out select 100, pen 180,
                        // eraser 260, window mode 340, return 420, the same spots the XAML uses.
                        btnIQ.Margin = new Thickness(0, 0, 0, 0);
                        btnSelect.Margin = new Thickness(btnIQ.Margin.Left + btnIQ.Width + 20, 10, 0, 0);
                        btnPen.Margin = new Thickness(btnSelect.Margin.Left + btnSelect.Width + 20, 10, 0, 0);
                        btnEraser.Margin = new Thickness((btnPen.Margin.Left + btnPen.Width + 20), 10, 0, 0);
                        btnWindowMode.Margin = new Thickness((btnEraser.Margin.Left + btnEraser.Width + 20), 10, 0, 0);
                        btnReturn.Margin = new Thickness((btnWindowMode.Margin.Left + btnWindowMode.Width + 20), 10, 0, 0);
                        IQOnRight = false;
                    }
                }
                else
                {
                    // Folding shrinks to the 80-pixel btnIQ; when btnIQ was at the right end, Left
                    // moves right by 400 so it keeps its screen position. Hidden keeps the buttons
                    // in layout but invisible, and the idle countdown begins.
                    FbShowAllBtn = false;
                    Width = 80;
                    if (IQOnRight)
                    {
                        Left = Left + 400;
                    }
                    btnIQ.Margin = new Thickness(0, 0, 0, 0);
                    btnEraser.Visibility = Visibility.Hidden;
                    btnPen.Visibility = Visibility.Hidden;
                    btnReturn.Visibility = Visibility.Hidden;
                    btnSelect.Visibility = Visibility.Hidden;
                    btnWindowMode.Visibility = Visibility.Hidden;

                    FoTimer.Start();
                }
            }
            else if (FbShowAllBtn) //移动状态是界面收缩时移动越界处理
            {
                // With btnIQ on the right, a drag that left the bar's left edge below 0 folds it
                // to the button alone and moves Left right by 380.
                if (IQOnRight)
                {
                    if (Left < 0)
                    {
                        FbShowAllBtn = false;
                        Width = 80;
                        if (IQOnRight)
                        {
                            Left = Left + 380;
                        }
                        btnIQ.Margin = new Thickness(0, 0, 0, 0);
                        btnEraser.Visibility = Visibility.Hidden;
                        btnPen.Visibility = Visibility.Hidden;
                        btnReturn.Visibility = Visibility.Hidden;
                        btnSelect.Visibility = Visibility.Hidden;
                        btnWindowMode.Visibility = Visibility.Hidden;
                        FoTimer.Start();
                    }
                }
                else
                {
                    // With btnIQ on the left, a drag that left the right edge past the working
                    // area width folds the bar to btnIQ alone.
                    if (Left + Width > PublicValue.WorkingAreaWidth)
                    {
                        FbShowAllBtn = false;
                        Width = 80;
                        if (IQOnRight)
                        {
                            Left = Left + 380;
                        }
                        btnIQ.Margin = new Thickness(0, 0, 0, 0);
                        btnEraser.Visibility = Visibility.Hidden;
                        btnPen.Visibility = Visibility.Hidden;
                        btnReturn.Visibility = Visibility.Hidden;
                        btnSelect.Visibility = Visibility.Hidden;
                        btnWindowMode.Visibility = Visibility.Hidden;
                        FoTimer.Start();
                    }
                }
            }


            // Reset on every release so the next press starts a fresh drag or click.
            FbDown = false;
            btnIQ.ReleaseMouseCapture();
            FbMoved = false;
            e.Handled = true;
        }


        /// <summary>
        /// Positions are taken relative to btnIQ, which moves with the window, so the offset from
        /// the press point is exactly how far the window must move to stay under the cursor.
        /// </summary>
        private void BtnIQ_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (FbDown)
            {
                var x = (int)(e.GetPosition(btnIQ).X - MoveBeforePos.X);
                var y = (int)(e.GetPosition(btnIQ).Y - MoveBeforePos.Y);
                if (Math.Abs(x) >= 1 || Math.Abs(y) >= 1)
                {
                    FbMoved = true;
                }
                // 范围限制
                if (Left + x <= 0)
                {
                    e.Handled = true;
                    return;
                }
                if (Left + x + Width >= PublicValue.WorkingAreaWidth)
                {
                    e.Handled = true;
                    return;
                }
                if (Top + y <= 0)
                {
                    e.Handled = true;
                    return;
                }
                if (Top + y + Height >= PublicValue.WorkingAreaHeight)
                {
                    e.Handled = true;
                    return;
                }
                Left = Left + x;
                Top = Top + y;
            }
            // Runs on every move over btnIQ, pressed or not, so hovering alone restores the normal
            // image and restarts the countdown; steps dropped above return before reaching it.
            SetIQTran(false);
            e.Handled = true;
        }
        #endregion

        /// <summary>
        /// Caps the board at 50 pages; the preview panel calls this when it asks for a new page.
        /// </summary>
        private void btnAddPage_Click(object sender, RoutedEventArgs e)
        {
            if (FoBoardInBoard.FoPageList.FoPageList.Count >= 50) return;
            AddNewPage();
        }

        /// <summary>
        /// Gives OverImg to the button that matches the board's mode and NormalImg to the others.
        /// In draw mode only the pen and polygon types change the pen image, so any other draw type
        /// leaves it as it was.
        /// </summary>
        public void SetBtnBmp()
        {
            if (FoBoardInBoard.FoInkCanvasDrawOperate.FoCurDrawGraphicInfo.FsCurMode == DrawGraphicInfo.DRAWMODE)
            {
                if (FoBoardInBoard.FoInkCanvasDrawOperate.FoCurDrawGraphicInfo.FsDrawType == DrawGraphicInfo.DT_PEN)
                {
                    BigButtonStyleInfo binfo = (BigButtonStyleInfo)btnPen.DataContext;
                    binfo.CurNormaImg = binfo.OverImg;
                    btnPen.DataContext = null;
                    btnPen.DataContext = binfo;
                }
                else if (FoBoardInBoard.FoInkCanvasDrawOperate.FoCurDrawGraphicInfo.FsDrawType == DrawGraphicInfo.DT_POLYGON)
                {
                    BigButtonStyleInfo binfo = (BigButtonStyleInfo)btnPen.DataContext;
                    binfo.CurNormaImg = binfo.NormalImg;
                    btnPen.DataContext = null;
                    btnPen.DataContext = binfo;
                }

                BigButtonStyleInfo binfo1 = (BigButtonStyleInfo)btnSelect.DataContext;
                binfo1.CurNormaImg = binfo1.NormalImg;
                btnSelect.DataContext = null;
                btnSelect.DataContext = binfo1;

                BigButtonStyleInfo binfo2 = (BigButtonStyleInfo)btnEraser.DataContext;
                binfo2.CurNormaImg = binfo2.NormalImg;
                btnEraser.DataContext = null;
                btnEraser.DataContext = binfo2;
            }
            else if (FoBoardInBoard.FoInkCanvasDrawOperate.FoCurDrawGraphicInfo.FsCurMode == DrawGraphicInfo.SELECTMODE)
            {
                BigButtonStyleInfo binfo = (BigButtonStyleInfo)btnPen.DataContext;
                binfo.CurNormaImg = binfo.NormalImg;
                btnPen.DataContext = null;
                btnPen.DataContext = binfo;

                BigButtonStyleInfo binfo1 = (BigButtonStyleInfo)btnSelect.DataContext;
                binfo1.CurNormaImg = binfo1.OverImg;
                btnSelect.DataContext = null;
                btnSelect.DataContext = binfo1;

                BigButtonStyleInfo binfo2 = (BigButtonStyleInfo)btnEraser.DataContext;
                binfo2.CurNormaImg = binfo2.NormalImg;
                btnEraser.DataContext = null;
                btnEraser.DataContext = binfo2;
            }
            else if (FoBoardInBoard.FoInkCanvasDrawOperate.FoCurDrawGraphicInfo.FsCurMode == DrawGraphicInfo.ERASERMODE)
            {
                BigButtonStyleInfo binfo = (BigButtonStyleInfo)btnPen.DataContext;
                binfo.CurNormaImg = binfo.NormalImg;
                btnPen.DataContext = null;
                btnPen.DataContext = binfo;

                BigButtonStyleInfo binfo1 = (BigButtonStyleInfo)btnSelect.DataContext;
                binfo1.CurNormaImg = binfo1.NormalImg;
                btnSelect.DataContext = null;
                btnSelect.DataContext = binfo1;

                BigButtonStyleInfo binfo2 = (BigButtonStyleInfo)btnEraser.DataContext;
                binfo2.CurNormaImg = binfo2.OverImg;
                btnEraser.DataContext = null;
                btnEraser.DataContext = binfo2;
            }
        }


        /// <summary>
        /// Returns the chosen file name, or an empty string when the save dialog is cancelled.
        /// </summary>
        private string SelectPath()
        {
            string tmpstr = "";
            var xlsSaveFileDialog = new System.Windows.Forms.SaveFileDialog
            {
                Filter = @"*.pdf|*.pdf"
            };
            if (xlsSaveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                tmpstr = xlsSaveFileDialog.FileName;
            }
            return tmpstr;
        }


        // 公共资料保存接口 
        public string FsWindowName { get; set; }
        /// <summary>
        /// Applies the localized strings found under FsWindowName to the controls inside gridMain.
        /// </summary>
        public void LoadLanguage()
        {
            PublicValue.ReadParentLanguage(FsWindowName, gridMain);
        }


        /// <summary>
        /// Passes the window-mode request straight to the board; this bar is left unchanged.
        /// </summary>
        private void btnWindowMode_Click(object sender, RoutedEventArgs e)
        {
            FoBoardInBoard.UpDrawBoard();
        }

        #region 关闭时关闭所有附属窗口

        /// <summary>
        /// Closes the panels this bar created, so none stay open after the bar goes away.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            FoBackGroupSet.Close();
            FoToolWindowManage.CloseAllWindow();
            if (FoPagePreviewWindow != null)
            {
                FoPagePreviewWindow.Close();
            }
            if (FoDrawBoardPenSet != null)
            {
                FoDrawBoardPenSet.Close();
            }
            if (FoEraserType != null)
            {
                FoEraserType.Close();
            }
        }
        #endregion



        /// <summary>
        /// Creates each panel once, guarded by its null check, so loading again leaves them alone.
        /// All of them take this bar as Owner so they stay above it.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            #region 背景设置菜单初始化
            if (FoBackGroupSet == null)
            {
                FoBackGroupSet = new BackGroupSet();
                FoBackGroupSet.Left = Left;
                // Centers the background panel vertically in the working area less the toolbar's
                // own height.
                FoBackGroupSet.Top = (PublicValue.WorkingAreaHeight - (Height) - FoBackGroupSet.Height) / 2;
                FoBackGroupSet.Owner = this;
                FoBackGroupSet.Hide();

                FoBackGroupSet.FoChangeBackRepaintEventDrawBoard = FoChangeBackRepaintEventDrawBoard;
            }
            #endregion

            #region 页面管理菜单初始化
            if (FoPagePreviewWindow == null)
            {

                // Sets up the first page: the preview window gets the current page before
                // AddNewPage so the new preview item refers to it; after that the canvas operator
                // is pointed at that page and at its preview image. Deletions come back through
                // DelPageEvetHandle.
                FoPagePreviewWindow = new PagePreviewWindow();
                FoPagePreviewWindow.FoPageClickEvent = FoPageClickEvent;
                FoPagePreviewWindow.Left = 30;
                FoPagePreviewWindow.Top = 0;
                FoPagePreviewWindow.Height = Height;
                FoPagePreviewWindow.Owner = this;
                FoPagePreviewWindow.FoCurPage = FoBoardInBoard.FoPageList.FoCurPage;
                FoPagePreviewWindow.AddNewPage();
                FoPagePreviewWindow.FoDrawBoardToolBarAddPage = new RoutedEventHandler(btnAddPage_Click);
                FoBoardInBoard.FoInkCanvasDrawOperate.FoCurPage = FoBoardInBoard.FoPageList.FoCurPage;
                FoBoardInBoard.FoInkCanvasDrawOperate.PageChangeDo();
                FoBoardInBoard.FoInkCanvasDrawOperate.FoCurPreviewImage = FoPagePreviewWindow.FoCurPageItem.FoPreviewImage;
                FoBoardInBoard.FoInkCanvasDrawOperate.AddRetract();
                FoPagePreviewWindow.FoPageDelEvent = DelPageEvetHandle; //设置删除事件

                FoPagePreviewWindow.Hide();
            }
            #endregion

            #region 涂鸦设置菜单初始化
            if (FoDrawBoardPenSet == null)
            {
                FoDrawBoardPenSet = new DrawBoardPenSet();
                // The pen button's left edge minus half the panel width puts the panel's center
                // over that edge. Example: Left 500, margin 180, panel width 300 gives Left 530;
                // Top puts the panel just above the bar.
                FoDrawBoardPenSet.Left = (Left + btnPen.Margin.Left - FoDrawBoardPenSet.Width / 2) * FiSaleX;
                FoDrawBoardPenSet.Top = Top - FoDrawBoardPenSet.Height;
                FoDrawBoardPenSet.Owner = this;
                FoDrawBoardPenSet.FoDrawGraphicInfo = FoBoardInBoard.FoInkCanvasDrawOperate.FoCurDrawGraphicInfo;
                FoDrawBoardPenSet.SetBtnBmp();
            }
            #endregion

            #region 橡皮设置菜单
            if (FoEraserType == null)
            {
                FoEraserType = new EraserType();
                // Same placement as the pen panel, measured from the eraser button.
                FoEraserType.Left = (Left + btnEraser.Margin.Left - FoEraserType.Width / 2) * FiSaleX;
                FoEraserType.Top = Top - FoEraserType.Height;
                FoEraserType.Owner = this;
                FoEraserType.FoDrawGraphicInfo = FoBoardInBoard.FoInkCanvasDrawOperate.FoCurDrawGraphicInfo;
            }
            #endregion
            #region 主菜单初始化
            if (FoMainMenu == null)
            {
                FoMainMenu = new MainMenu();
                FoMainMenu.FoRSMain = FoBoardInBoard;
                FoMainMenu.Left = 0;
                // Places the main menu at the left edge, raised above the bottom of the working
                // area by the toolbar's height.
                FoMainMenu.Top = PublicValue.WorkingAreaHeight - Height - FoMainMenu.Height;
                FoMainMenu.Owner = this;
            }
            #endregion
        }


        #region 页面管理



        /// <summary>
        /// Refreshes the previews first so the thumbnails match the canvas, then toggles the
        /// preview panel just above the bar and closes the other panels.
        /// </summary>
        public void ShowPageManage()
        {
            FoBoardInBoard.FoInkCanvasDrawOperate.FlashPreview();
            if (FoPagePreviewWindow.Visibility == Visibility.Hidden)
            {
                FoPagePreviewWindow.Top = Top - FoPagePreviewWindow.Height - 30;
                FoPagePreviewWindow.Show();
            }
            else
            {
                FoPagePreviewWindow.Hide();
            }
            HideBoardPenSet();
            HideBackGroupSet();
            HideEraserType();
        }

        /// <summary>
        /// The order matters: the selection is cleared and the old page's preview captured before
        /// the page list switches. The index returned by the preview window becomes the current
        /// page index, and the canvas is rebound to the new page's graphics, preview image and
        /// background before a final refresh draws the blank page's thumbnail.
        /// </summary>
        public void AddNewPage()
        {
            FoBoardInBoard.FoInkCanvasDrawOperate.ClearSelect();
            FoBoardInBoard.FoInkCanvasDrawOperate.FlashPreview();
            FoBoardInBoard.FoPageList.AddPage();
            FoPagePreviewWindow.FoCurPage = FoBoardInBoard.FoPageList.FoCurPage;
            int page = FoPagePreviewWindow.AddNewPage();
            FoBoardInBoard.FoPageList.FiCurPageIndex = page;
            FoPagePreviewWindow.Top = Top - FoPagePreviewWindow.Height;
            FoBoardInBoard.FoInkCanvasDrawOperate.NewPage(FoPagePreviewWindow.FoCurPageItem.FoPreviewImage, FoBoardInBoard.FoPageList.FoCurPage.FoGraphicList);
            FoBackGroupSet.FoCurBackGroupDataDrawBoard = FoBoardInBoard.FoPageList.FoCurPage.FoCurBackGroupData;
            FoBoardInBoard.FoInkCanvasDrawOperate.FoCurPage = FoBoardInBoard.FoPageList.FoCurPage;
            FoBoardInBoard.FoInkCanvasDrawOperate.DrawPageBackGround();
            HideBoardPenSet();
            HideBackGroupSet();
            HideEraserType();
            FoBoardInBoard.FoInkCanvasDrawOperate.FlashPreview();
        }

        /// <summary>
        /// The preview window picks the previous page and returns its index, which the page list
        /// follows; the panels then close.
        /// </summary>
        public void PrePage()
        {
            int page = FoPagePreviewWindow.PrePage();
            FoBoardInBoard.FoPageList.FiCurPageIndex = page;

            FoPagePreviewWindow.Hide();
            HideBoardPenSet();
            HideBackGroupSet();
            HideEraserType();
        }

        /// <summary>
        /// Mirror of PrePage for the following page.
        /// </summary>
        public void NextPage()
        {
            int page = FoPagePreviewWindow.NextPage();
            FoBoardInBoard.FoPageList.FiCurPageIndex = page;

            FoPagePreviewWindow.Hide();
            HideBoardPenSet();
            HideBackGroupSet();
            HideEraserType();
        }

        /// <summary>
        /// When DelCurPage returns true, a fresh page is created after the preview entry is removed
        /// and the index is set to 0; otherwise only the preview entry goes and the panel is placed
        /// back above the bar.
        /// </summary>
        public void DelPage()
        {
            if (FoBoardInBoard.FoPageList.DelCurPage())
            {
                FoPagePreviewWindow.DelPage();
                AddNewPage(); //删除页面后调用新建页面
                FoBoardInBoard.FoPageList.FiCurPageIndex = 0;
                HideBoardPenSet();
            }
            else
            {
                FoPagePreviewWindow.DelPage();
                FoPagePreviewWindow.Top = Top - FoPagePreviewWindow.Height;
                HideBoardPenSet();
            }
            HideBoardPenSet();
            HideBackGroupSet();
            HideEraserType();
        }
        /// <summary>
        /// A null sender means delete the current page; any other sender must be the list of
        /// preview items to remove, and its pages are collected in the same order before
        /// DelAllPage. A sender of another type throws InvalidCastException.
        /// </summary>
        public void DelPageEvetHandle(object sender, RoutedEventArgs e)
        {
            if (sender != null)  //如果为空则为响应删除事件，如果不为空则为删除所有页面
            {
                List<DrawPage> pagelist = new List<DrawPage>();
                foreach (var item in (List<PagePreviewWindow.PagePreviewItem>)sender)
                {
                    pagelist.Add(item.FoCurPage);
                }
                DelAllPage(sender, pagelist);
                return;

            }
            DelPage();
        }

        public void DelAllPage(object sender, object pagelist)
        {
            // Acts only if the user answers Yes to the localized prompt. Pages and preview items
            // are removed together; if no preview items remain a new page is added so the board
            // always has one, and otherwise the current item is clicked through code to load it.
            if (MessageBox.Show(PublicValue.ReadLanguageString("BoardInBoard", "Msg1"), PublicValue.ReadLanguageString("BoardInBoard", "Msg2"), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                FoBoardInBoard.FoPageList.DelAllPage((List<DrawPage>)pagelist);

                FoPagePreviewWindow.DelAllPage((List<PagePreviewWindow.PagePreviewItem>)sender);
                if (FoPagePreviewWindow.FoPageItemList.Count == 0)
                {
                    AddNewPage();
                    return;
                }
                FoPagePreviewWindow.PageClickEventHandler(FoPagePreviewWindow.FoCurPageItem, null);
            }

        }
        #endregion

        #region redo&subundo

        /// <summary>
        /// Undoes on the canvas, then closes every panel so none shows outdated settings.
        /// </summary>
        public void UnDo()
        {
            FoBoardInBoard.FoInkCanvasDrawOperate.UnDo();
            HideBoardPenSet();
            HideBackGroupSet();
            HidePageManage();
            HideEraserType();
        }

        public void ReUnDo()
        {
            FoBoardInBoard.FoInkCanvasDrawOperate.ReUnDo();
            HideBoardPenSet();
            HideBackGroupSet();
            HidePageManage();
            HideEraserType();
        }
        #endregion

        #region 涂鸦浮动菜单
        /// <summary>
        /// Toggles the pen panel. The handler and the current draw settings are passed in on each
        /// opening so the panel edits the board's live settings, and it is placed under the pen
        /// button only while its position is still the default. Closing goes through HideSelf, not
        /// Hide.
        /// </summary>
        public void ShowPenSet()
        {
            if (!FoDrawBoardPenSet.IsVisible)
            {
                HideBackGroupSet();
                HidePageManage();
                HideEraserType();
                FoDrawBoardPenSet.SetBtnBmp();
                if (FoDrawBoardPenSet.FbPosIsDefault)
                {
                    FoDrawBoardPenSet.Left = (Left + btnPen.Margin.Left - FoDrawBoardPenSet.Width / 2) * FiSaleX;
                    FoDrawBoardPenSet.Top = Top - FoDrawBoardPenSet.Height;
                }
                FoDrawBoardPenSet.SetInkCanvasDrawAttribEvent = SetInkCanvasDrawAttribEvent;
                FoDrawBoardPenSet.FoDrawGraphicInfo = FoBoardInBoard.FoInkCanvasDrawOperate.FoCurDrawGraphicInfo;
                FoDrawBoardPenSet.Show();
            }
            else
            {
                FoDrawBoardPenSet.HideSelf();
            }
        }
        #endregion

        #region 橡皮设置
        /// <summary>
        /// Toggles the eraser panel; unlike the pen panel it is placed under the eraser button on
        /// every opening.
        /// </summary>
        public void ShowEraserType()
        {
            if (!FoEraserType.IsVisible)
            {
                HideBoardPenSet();
                HideBackGroupSet();
                HidePageManage();

                FoEraserType.FoDrawGraphicInfo = FoBoardInBoard.FoInkCanvasDrawOperate.FoCurDrawGraphicInfo;
                FoEraserType.ChangeToEraserEvent = ChangeToEraserEvent;
                FoEraserType.ClearAllObjEvent = ClearAllObjEvent;
                FoEraserType.Left = (Left + btnEraser.Margin.Left - FoEraserType.Width / 2) * FiSaleX;
                FoEraserType.Top = Top - FoEraserType.Height;
                FoEraserType.Show();
            }
            else
            {
                FoEraserType.Hide();
            }
        }
        #endregion

        #region 隐藏窗体
        /// <summary>
        /// Each Hide method acts only if its panel is visible, and throws NullReferenceException if
        /// called before Window_Loaded has created the panel.
        /// </summary>
        public void HideBoardPenSet()
        {
            if (FoDrawBoardPenSet.IsVisible)
            {
                FoDrawBoardPenSet.HideSelf();
            }
        }
        public void HidePageManage()
        {
            if (FoPagePreviewWindow.IsVisible)
            {
                FoPagePreviewWindow.Hide();
            }
        }

        public void HideBackGroupSet()
        {
            if (FoBackGroupSet.IsVisible)
            {
                FoBackGroupSet.Hide();
            }
        }

        public void HideEraserType()
        {
            if (FoEraserType.IsVisible)
            {
                FoEraserType.Hide();
            }
        }
        #endregion


        #region 背景设置界面
        /// <summary>
        /// Toggles the background panel, passing the canvas size and the "DRAWBOARD" value on each
        /// opening; it opens aligned with the bar's left edge, just above it.
        /// </summary>
        public void ShowBackGroundSet()
        {
            if (!FoBackGroupSet.IsVisible)
            {
                FoBackGroupSet.Owner = this;
                FoBackGroupSet.FsCruOpenFrm = "DRAWBOARD";
                FoBackGroupSet.CurOpenFrmHeight = (int)FoBoardInBoard.FoInkCanvasDrawOperate.FoInkCanvas.Height;
                FoBackGroupSet.CurOpenFrmWidth = (int)FoBoardInBoard.FoInkCanvasDrawOperate.FoInkCanvas.Width;
                FoBackGroupSet.SetslZoom();
                HideBoardPenSet();
                HidePageManage();
                HideEraserType();
                FoBackGroupSet.SetThisInterface();
                FoBackGroupSet.Left = Left;
                FoBackGroupSet.Top = Top - FoBackGroupSet.Height;
                FoBackGroupSet.Show();
            }
            else
            {
                FoBackGroupSet.Hide();
            }
        }
        #endregion

        #region 时间工具
        /// <summary>
        /// Creates the timer tool on first use, centered on the bar's size rather than its screen
        /// position. When the board window is visible it owns the tool and is switched to select
        /// mode; otherwise this bar owns it. Showing and hiding go through the tool window manager.
        /// </summary>
        public void ShowTimeTool()
        {
            if (FoTimeTool == null)
            {
                FoTimeTool = new TimeTool();
                FoTimeTool.Left = (Width - FoTimeTool.Width) / 2;
                FoTimeTool.Top = (Height - FoTimeTool.Height) / 2;
            }
            if (!FoTimeTool.IsVisible)
            {
                if (FoBoardInBoard.FoWindowBoard.FbIsVisible)
                {
                    FoTimeTool.Owner = FoBoardInBoard.FoWindowBoard;
                    FoBoardInBoard.FoWindowBoard.ChangeToSelect();
                }
                else
                {
                    FoTimeTool.Owner = this;
                }
                FoToolWindowManage.ShowCurWindow(FoTimeTool);
            }
            else
            {
                FoToolWindowManage.HideWindow(FoTimeTool);
            }
        }
        #endregion

        #region 主菜单
        public void ShowMainMenu()
        {
            FoToolWindowManage.ShowCurWindow(FoMainMenu);
        }
        #endregion

        #region 所有浮动菜单管理
        /// <summary>
        /// Closes the windows the manager tracks as well as the four panels this bar owns.
        /// </summary>
        public void HideAllWindow()
        {
            FoToolWindowManage.HideAll();
            HideBackGroupSet();
            HideBoardPenSet();
            HideEraserType();
            HidePageManage();
        }

        /// <summary>
        /// 只是响应用户按下浮动按钮隐藏所有浮动菜单改变状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void HideSetupToolWindowEvent(object sender, RoutedEventArgs e)
        {
            HideAllWindow();
        }
        #endregion

        /// <summary>
        /// Reads the pen color from the pressed button's background; it must be a SolidColorBrush
        /// or the cast throws. The WPF color is copied into a System.Drawing color channel by
        /// channel, and the board is switched to pen drawing.
        /// </summary>
        private void btnPenColor1_Click(object sender, RoutedEventArgs e)
        {
            HideAllWindow();
            var b = (Button)sender;
            FoBoardInBoard.FoInkCanvasDrawOperate.FoCurDrawGraphicInfo.FsDrawType = DrawGraphicInfo.DT_PEN;
            FoBoardInBoard.FoInkCanvasDrawOperate.FoCurDrawGraphicInfo.SetPenColor(System.Drawing.Color.FromArgb(((SolidColorBrush)b.Background).Color.A, ((SolidColorBrush)b.Background).Color.R, ((SolidColorBrush)b.Background).Color.G, ((SolidColorBrush)b.Background).Color.B));
            FoBoardInBoard.ChangeToDraw();
            SetBtnBmp();
        }
    }
}
