/*
 * The board window: a background image with an InkCanvas over it, whose events go to an
 * RSInkCanvas. It builds the floating DrawBoardToolBar (which builds the page, pen, eraser,
 * background and menu panels), the page list, the window-mode board and the hidden
 * SendReceiveCopyMsg form that takes commands from other programs, and it hosts the selection
 * adorner that RSInkCanvas asks for through btnSelect1.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using SimpleFenveVio.DrawObj;
using SimpleFenveVio.DrawOperate.WinMode;
using SimpleFenveVio.MainToolBar;
using SimpleFenveVio.OtherWindow;

namespace SimpleFenveVio.DrawOperate.Normal
{
    /// <summary>
    /// BoardInBoardInk.xaml 的交互逻辑
    /// </summary>
    public partial class BoardInBoardInk : Window
    {
        public RSInkCanvas FoInkCanvasDrawOperate = null;
        public DrawBoardToolBar FoDrawBoardToolBar = null;
        public PageList FoPageList = new PageList();
        public WindowBoardInk FoWindowBoard = null;
        public SendReceiveCopyMsg FoSendReceiveCopyMsg = null;
        public HintMessage FoHintMessage = null;
        /// <summary>
        /// False while the window (desktop) mode is shown instead of the board.
        /// </summary>
        public bool FbIsVisible = true;

        public BoardInBoardInk()
        {
            InitializeComponent();
            Directory.CreateDirectory(PublicValue.FsCommonTempPath);
            Left = 0;
            Top = 0;
            Width = PublicValue.WorkingAreaWidth;
            Height = PublicValue.WorkingAreaHeight;
            imgBack.Width = Width;
            imgBack.Height = Height;
            inkCanvas.Width = Width;
            inkCanvas.Height = Height;
            //图层绘图对象
            FoInkCanvasDrawOperate = new RSInkCanvas(imgBack, inkCanvas);
            FoInkCanvasDrawOperate.FoBoardInBoardInk = this;
            FoInkCanvasDrawOperate.FbFlashPreview = true;
            FoInkCanvasDrawOperate.FoPenCursor = Cursors.Pen;
            FoInkCanvasDrawOperate.FoEraserCursor = Cursors.Cross;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The handlers must be set before the bar loads, because its Loaded builds the panels
            // from them.
            FoDrawBoardToolBar = new DrawBoardToolBar();
            FoDrawBoardToolBar.FoBoardInBoard = this;
            FoDrawBoardToolBar.FoChangeBackRepaintEventDrawBoard = ChangeBackRepaintEvent;
            FoDrawBoardToolBar.FoPageClickEvent = PageClickEvent;
            FoDrawBoardToolBar.ChangeToEraserEvent = ChangeToEraserEvent;
            FoDrawBoardToolBar.ClearAllObjEvent = ClearAllObjEvent;
            FoDrawBoardToolBar.SetInkCanvasDrawAttribEvent = SetInkCanvasDrawAttribEvent;
            FoDrawBoardToolBar.Left = (PublicValue.WorkingAreaWidth - FoDrawBoardToolBar.Width) / 2;
            FoDrawBoardToolBar.Top = PublicValue.WorkingAreaHeight - FoDrawBoardToolBar.Height - 20;
            FoDrawBoardToolBar.Owner = this;
            FoDrawBoardToolBar.Loaded += DrawBoardToolBar_Loaded;
            FoInkCanvasDrawOperate.HideToolWindow = new RoutedEventHandler(FoDrawBoardToolBar.HideSetupToolWindowEvent);
            FoDrawBoardToolBar.Show();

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
            for (int i = 0; i <= nStylusID; i++)
            {
                FoInkCanvasDrawOperate.FoStoreCollectionList.Add(null);
                FoInkCanvasDrawOperate.FoCurStrokeList.Add(null);
            }

            FoWindowBoard = new WindowBoardInk();
            FoWindowBoard.FoRsMain = this;

            FoHintMessage = new HintMessage();
            FoHintMessage.Owner = this;
            FoHintMessage.Left = (PublicValue.WorkingAreaWidth - FoHintMessage.Width) / 2;

            FoSendReceiveCopyMsg = new SendReceiveCopyMsg();
            FoSendReceiveCopyMsg.FoBoardInBoard = this;
            FoSendReceiveCopyMsg.FoWindowBoard = FoWindowBoard;
            FoSendReceiveCopyMsg.Show();
        }

        /// <summary>
        /// Runs after the bar's own Loaded has built the first page, so the background panel gets
        /// that page's data and the page background is drawn.
        /// </summary>
        private void DrawBoardToolBar_Loaded(object sender, RoutedEventArgs e)
        {
            FoDrawBoardToolBar.FoBackGroupSet.FoCurBackGroupDataDrawBoard = FoPageList.FoCurPage.FoCurBackGroupData;
            FoInkCanvasDrawOperate.DrawPageBackGround();
            ChangeToDraw();
            FoDrawBoardToolBar.SetBtnBmp();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            if (FoWindowBoard != null)
                FoWindowBoard.Close();
            if (FoSendReceiveCopyMsg != null)
                FoSendReceiveCopyMsg.Close();
        }

        #region 工具栏事件
        public void ChangeBackRepaintEvent(object sender, RoutedEventArgs e)
        {
            FoInkCanvasDrawOperate.DrawPageBackGround();
        }

        /// <summary>
        /// sender is the PagePreviewItem clicked: the canvas, its preview image, the history and the
        /// background all switch to that page.
        /// </summary>
        public void PageClickEvent(object sender, RoutedEventArgs e)
        {
            PagePreviewWindow.PagePreviewItem oItem = (PagePreviewWindow.PagePreviewItem)sender;
            FoInkCanvasDrawOperate.ClearSelect();
            FoInkCanvasDrawOperate.FlashPreview();
            FoPageList.FoCurPage = oItem.FoCurPage;
            FoPageList.FiCurPageIndex = FoPageList.FoPageList.IndexOf(oItem.FoCurPage);
            FoInkCanvasDrawOperate.NewPage(oItem.FoPreviewImage, oItem.FoCurPage.FoGraphicList);
            FoInkCanvasDrawOperate.FoCurPage = oItem.FoCurPage;
            FoDrawBoardToolBar.FoBackGroupSet.FoCurBackGroupDataDrawBoard = oItem.FoCurPage.FoCurBackGroupData;
            FoInkCanvasDrawOperate.DrawPageBackGround();
        }

        public void ChangeToEraserEvent(object sender, RoutedEventArgs e)
        {
            ChangeToEraser();
            FoDrawBoardToolBar.SetBtnBmp();
        }

        public void ClearAllObjEvent(object sender, RoutedEventArgs e)
        {
            FoInkCanvasDrawOperate.ClearAllObj();
            FoInkCanvasDrawOperate.AddRetract();
        }

        /// <summary>
        /// sender is the pen panel's preview DrawingAttributes, which gets the new pen too.
        /// </summary>
        public void SetInkCanvasDrawAttribEvent(object sender, RoutedEventArgs e)
        {
            FoInkCanvasDrawOperate.ChangeToDraw();
            FoInkCanvasDrawOperate.SetInkCanvasDrawAttrib((DrawingAttributes)sender);
            FoDrawBoardToolBar.SetBtnBmp();
        }
        #endregion

        #region 模式切换
        public void ChangeToDraw()
        {
            FoInkCanvasDrawOperate.ChangeToDraw();
        }

        public void ChangeToEraser()
        {
            FoInkCanvasDrawOperate.ChangeToEraser();
        }

        public void ChangeToSelect()
        {
            FoInkCanvasDrawOperate.ChangeToSelect();
        }

        /// <summary>
        /// To the window (desktop) mode: the board and its bar hide and the full-screen overlay
        /// shows with its own tool bar.
        /// </summary>
        public void UpDrawBoard()
        {
            FoInkCanvasDrawOperate.ClearSelect();
            FoDrawBoardToolBar.HideAllWindow();
            FoDrawBoardToolBar.Hide();
            Hide();
            FbIsVisible = false;
            PublicValue.FiCurAppMode = 3;
            FoWindowBoard.Left = 0;
            FoWindowBoard.Top = 0;
            FoWindowBoard.Width = PublicValue.WorkingAreaWidth;
            FoWindowBoard.Height = PublicValue.WorkingAreaHeight;
            FoWindowBoard.FbIsVisible = true;
            FoWindowBoard.Show();
            if (FoWindowBoard.FoWinModeToolBar != null)
                FoWindowBoard.FoWinModeToolBar.Show();
        }

        /// <summary>
        /// Back from the window mode, called by WindowBoardInk.ChangeToBoard.
        /// </summary>
        public void DownDrawBoard()
        {
            PublicValue.FiCurAppMode = 1;
            FbIsVisible = true;
            Show();
            FoDrawBoardToolBar.Show();
        }
        #endregion

        #region 选择
        /// <summary>
        /// Raised by RSInkCanvas with a SelectAdornerInfo in Tag: frames the selected strokes.
        /// </summary>
        private void btnSelect1_Click(object sender, RoutedEventArgs e)
        {
            SelectAdornerInfo oInfo = (SelectAdornerInfo)btnSelect1.Tag;
            RemoveSelectAdorner();
            StrokeSelectAdorner oAdorner = new StrokeSelectAdorner(inkCanvas, (StrokeCollection)oInfo.FoSelectObject);
            oAdorner.FoBoardInBoardInk = this;
            AdornerLayer.GetAdornerLayer(inkCanvas).Add(oAdorner);
            FoInkCanvasDrawOperate.FoSelectStroke = oAdorner;
        }

        private void btnCleanSelect_Click(object sender, RoutedEventArgs e)
        {
            RemoveSelectAdorner();
        }

        public void RemoveSelectAdorner()
        {
            if (FoInkCanvasDrawOperate.FoSelectStroke != null)
            {
                AdornerLayer.GetAdornerLayer(inkCanvas).Remove(FoInkCanvasDrawOperate.FoSelectStroke);
                FoInkCanvasDrawOperate.FoSelectStroke = null;
            }
        }
        #endregion

        #region 按钮
        private void btnPageManage_Click(object sender, RoutedEventArgs e)
        {
            FoDrawBoardToolBar.ShowPageManage();
        }

        private void btnPrePage_Click(object sender, RoutedEventArgs e)
        {
            FoDrawBoardToolBar.PrePage();
        }

        private void btnNextPage_Click(object sender, RoutedEventArgs e)
        {
            FoDrawBoardToolBar.NextPage();
        }

        private void btnUnDo_Click(object sender, RoutedEventArgs e)
        {
            FoDrawBoardToolBar.UnDo();
        }

        private void btnReUnDo_Click(object sender, RoutedEventArgs e)
        {
            FoDrawBoardToolBar.ReUnDo();
        }

        private void btnBackGround_Click(object sender, RoutedEventArgs e)
        {
            FoDrawBoardToolBar.ShowBackGroundSet();
        }

        private void btnTimeTool_Click(object sender, RoutedEventArgs e)
        {
            FoDrawBoardToolBar.ShowTimeTool();
        }

        private void btnMainMenu_Click(object sender, RoutedEventArgs e)
        {
            FoDrawBoardToolBar.ShowMainMenu();
        }
        #endregion

        #region 画板事件
        private void InkCanvas_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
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

        private void InkCanvas_TouchDown(object sender, TouchEventArgs e)
        {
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

        private void InkCanvas_StrokeErasing(object sender, InkCanvasStrokeErasingEventArgs e)
        {
            FoInkCanvasDrawOperate.OnStrokeErasing(e);
        }
        #endregion
    }
}
