/*
 * Drives the floating pen settings window: a swatch click or the color dialog writes a color into
 * the shared FoDrawGraphicInfo, the width slider writes a width, and each change sets the mode to
 * DRAWMODE and then raises SetInkCanvasDrawAttribEvent with the preview canvas's
 * DefaultDrawingAttributes as sender. SetBtnBmp works in the other direction, reading the stored
 * color and width of the current pen type back into the swatch highlight and the slider. The owner
 * must assign FoDrawGraphicInfo and SetInkCanvasDrawAttribEvent before any swatch, dialog or
 * slider change, because those handlers call them without a null check; the slider handler checks
 * only FoDrawGraphicInfo. Pressing and dragging on the window moves it, and a moved window is no
 * longer hidden by HideSelf until the close button is used.
 */
namespace SimpleFenveVio.DrawOperate.Normal {
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Threading;
    using SimpleFenveVio.Common;

   /// <summary>
    /// DrawBoardPenSet.xaml 的交互逻辑
    /// </summary>
    public partial class DrawBoardPenSet : Window, LanguageInterface {
        /// <summary>
        /// 画图接口
        /// </summary>
        public DrawGraphicInfo FoDrawGraphicInfo ;
        /// <summary>
        /// 事件， 设置画板的画笔属性
        /// </summary>
        public RoutedEventHandler SetInkCanvasDrawAttribEvent;
        /// <summary>
        /// 位置没有更改(移动窗口)
        /// </summary>
        public bool FbPosIsDefault = true;

        /// <summary>
        /// 鼠标点下去
        /// </summary>
        public bool FbDown = false;
        /// <summary>
        /// 上一次的坐标位置
        /// </summary>
        public System.Windows.Point MoveBeforePos;
        /// <summary>
        /// 构造函数
        /// </summary>
        public DrawBoardPenSet() {
            InitializeComponent();

            // Each swatch gets its own BigButtonStyleInfo as DataContext; the button template
            // shows its CurNormaImg, which holds NormalImg for an unselected swatch and OverImg
            // for the selected one.
            BigButtonStyleInfo oStyle = new BigButtonStyleInfo();
            oStyle.NormalImg = (ImageSource)this.FindResource("blackboard_heise1");
            oStyle.OverImg = (ImageSource)this.FindResource("blackboard_heise2");
            oStyle.CurNormaImg = oStyle.NormalImg;
            this.btn1.DataContext = oStyle;

            oStyle = new BigButtonStyleInfo();
            oStyle.NormalImg = (ImageSource)this.FindResource("blackboard_hongse1");
            oStyle.OverImg = (ImageSource)this.FindResource("blackboard_hongse2");
            // The red swatch alone starts with its OverImg, so it shows as selected until
            // SetBmpColor first runs.
            oStyle.CurNormaImg = oStyle.OverImg;
            this.btn2.DataContext = oStyle;

            oStyle = new BigButtonStyleInfo();
            oStyle.NormalImg = (ImageSource)this.FindResource("blackboard_baise1");
            oStyle.OverImg = (ImageSource)this.FindResource("blackboard_baise2");
            oStyle.CurNormaImg = oStyle.NormalImg;
            this.btn3.DataContext = oStyle;

            oStyle = new BigButtonStyleInfo();
            oStyle.NormalImg = (ImageSource)this.FindResource("blackboard_lanse1");
            oStyle.OverImg = (ImageSource)this.FindResource("blackboard_lanse2");
            oStyle.CurNormaImg = oStyle.NormalImg;
            this.btn4.DataContext = oStyle;

            oStyle = new BigButtonStyleInfo();
            oStyle.NormalImg = (ImageSource)this.FindResource("blackboard_lvse1");
            oStyle.OverImg = (ImageSource)this.FindResource("blackboard_lvse2");
            oStyle.CurNormaImg = oStyle.NormalImg;
            this.btn5.DataContext = oStyle;

            oStyle = new BigButtonStyleInfo();
            oStyle.NormalImg = (ImageSource)this.FindResource("blackboard_huangse1");
            oStyle.OverImg = (ImageSource)this.FindResource("blackboard_huangse2");
            oStyle.CurNormaImg = oStyle.NormalImg;
            this.btn6.DataContext = oStyle;

            oStyle = new BigButtonStyleInfo();
            oStyle.NormalImg = (ImageSource)this.FindResource("Write_guanbi1");
            oStyle.OverImg = (ImageSource)this.FindResource("Write_guanbi2");
            oStyle.CurNormaImg = oStyle.NormalImg;
            this.btnHideSelf.DataContext = oStyle;

            // Zigzag preview stroke: x steps by 40 from 10 to 250 while y alternates between 10
            // and 110, keeping it inside the 260 by 120 canvas. It is built with
            // strokeDemo.DefaultDrawingAttributes, the same object that every handler below passes
            // as the sender of SetInkCanvasDrawAttribEvent.
            StylusPointCollection oStylusPointCollection = new StylusPointCollection();
            oStylusPointCollection.Add(new StylusPoint(10, 10));
            oStylusPointCollection.Add(new StylusPoint(50, 110));
            oStylusPointCollection.Add(new StylusPoint(90, 10));
            oStylusPointCollection.Add(new StylusPoint(130, 110));
            oStylusPointCollection.Add(new StylusPoint(170, 10));
            oStylusPointCollection.Add(new StylusPoint(210, 110));
            oStylusPointCollection.Add(new StylusPoint(250, 10));
            Stroke oStroke = new Stroke(oStylusPointCollection, this.strokeDemo.DefaultDrawingAttributes);
            this.strokeDemo.Strokes.Add(oStroke);

            // FsWindowName must be set before LoadLanguage, which passes it to ReadParentLanguage.
            this.FsWindowName = "DrawBoardPenSet";
            this.LoadLanguage();
        }

        /// <summary>
        /// 选择彩色笔
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e) {
            // The swatch color comes from its Background, which the named colors in the XAML give
            // as a SolidColorBrush. It is copied channel by channel, alpha included, into a
            // System.Drawing.Color for SetPenColor. The highlight moves to the clicked swatch
            // before the owner is notified.
            FoDrawGraphicInfo.FsCurMode = DrawGraphicInfo.DRAWMODE;
            Button oButton = (Button)sender;
            System.Windows.Media.Color oColor = ((SolidColorBrush)oButton.Background).Color;
            FoDrawGraphicInfo.SetPenColor(System.Drawing.Color.FromArgb(oColor.A, oColor.R, oColor.G, oColor.B));
            SetBmpColor(oButton);
            SetInkCanvasDrawAttribEvent(this.strokeDemo.DefaultDrawingAttributes, null);
        }     
         
  

        /// <summary>
        /// 放在钢笔画图
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click_5(object sender, RoutedEventArgs e) {
            // Switches to DT_PEN with the pencil pen type, notifies the owner, then calls
            // SetBtnBmp so the swatch highlight and the slider show the pencil's own stored color
            // and width.
            FoDrawGraphicInfo.FsCurMode = DrawGraphicInfo.DRAWMODE;
            FoDrawGraphicInfo.FsDrawType = DrawGraphicInfo.DT_PEN;
            FoDrawGraphicInfo.FsPenType = DrawGraphicInfo.DTPT_PENCIL;
            SetInkCanvasDrawAttribEvent(this.strokeDemo.DefaultDrawingAttributes, null);
            this.SetBtnBmp();
        }

        /// <summary>
        /// 放在毛笔画图
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click_6(object sender, RoutedEventArgs e) {
            // Same steps as Button_Click_5 but for the brush pen, whose stored width SetBtnBmp
            // halves for the slider.
            FoDrawGraphicInfo.FsCurMode = DrawGraphicInfo.DRAWMODE;
            FoDrawGraphicInfo.FsDrawType = DrawGraphicInfo.DT_PEN;
            FoDrawGraphicInfo.FsPenType = DrawGraphicInfo.DTPT_BRUSHPEN;
            SetInkCanvasDrawAttribEvent(this.strokeDemo.DefaultDrawingAttributes, null);
            this.SetBtnBmp();
        }

        private void Button_Click_7(object sender, RoutedEventArgs e) {
            FoDrawGraphicInfo.FsCurMode = DrawGraphicInfo.DRAWMODE;
            FoDrawGraphicInfo.FsPenType = DrawGraphicInfo.DTPT_HIGHLIGHTPEN;
            FoDrawGraphicInfo.FsDrawType = DrawGraphicInfo.DT_PEN;
            SetInkCanvasDrawAttribEvent(this.strokeDemo.DefaultDrawingAttributes, null);
            this.SetBtnBmp();
        }


        /// <summary>
        /// 根据颜色获取按钮
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public Button GetColorBtnByColor(System.Windows.Media.Color c) {
            // Compares the full ARGB value with each swatch's brush color, in order from btn1 to
            // btn6. A color that matches no swatch, such as one picked in the color dialog, falls
            // back to btn1, so the black swatch is highlighted. Example: a stored pencil color of
            // R 255, G 0, B 0 arrives here as opaque red from FromRgb and returns btn2.
            if (c == ((SolidColorBrush)(btn1.Background)).Color)
                return btn1;
            if (c == ((SolidColorBrush)(btn2.Background)).Color)
                return btn2;
            if (c == ((SolidColorBrush)(btn3.Background)).Color)
                return btn3;
            if (c == ((SolidColorBrush)(btn4.Background)).Color)
                return btn4;
            if (c == ((SolidColorBrush)(btn5.Background)).Color)
                return btn5;
            if (c == ((SolidColorBrush)(btn6.Background)).Color)
                return btn6;
            return btn1;
        }

        /// <summary>
        /// 获取滑块笔的宽度
        /// </summary>
        /// <returns></returns>
        public int GetsliderValueByPenWidth() {
            // Converts the width stored for the current pen type to the slider's 1 to 10 scale
            // using integer division: the pencil width is used as is, the brush pen width is
            // halved and the highlight pen width is quartered, so a brush width of 7 gives 3. A
            // result below 1, such as a highlight width of 3 giving 0, is clamped by the slider to
            // its Minimum of 1 when assigned. Any other pen type gives 1.
            if (FoDrawGraphicInfo.FsPenType==DrawGraphicInfo.DTPT_PENCIL)
                return FoDrawGraphicInfo.FiPencilWidth;
            if (FoDrawGraphicInfo.FsPenType == DrawGraphicInfo.DTPT_BRUSHPEN)
                return FoDrawGraphicInfo.FiBrushPenWidth/2;
            if (FoDrawGraphicInfo.FsPenType == DrawGraphicInfo.DTPT_HIGHLIGHTPEN)
                return FoDrawGraphicInfo.FiHighlightPenWidth / 4;
            return 1;

        }
        /// <summary>
        /// 隐藏自己
        /// </summary>
        public void HideSelf() {
            // Hides only while the window is at its default position; once dragged, it stays open
            // until btnHideSelf resets FbPosIsDefault.
            if (this.FbPosIsDefault) {
                Hide();
            }
        }

        /// <summary>
        /// 设置选择按钮的状态
        /// </summary>
        public void SetBtnBmp() {
            // Each branch takes the stored color of the current pen type through FromRgb, which
            // makes it opaque, so a swatch is matched on R, G and B only.
            if (FoDrawGraphicInfo.FsPenType == DrawGraphicInfo.DTPT_PENCIL) {
                Button oBtn = GetColorBtnByColor(System.Windows.Media.Color.FromRgb(FoDrawGraphicInfo.FiPencilColor.R, FoDrawGraphicInfo.FiPencilColor.G, FoDrawGraphicInfo.FiPencilColor.B));
                SetBmpColor(oBtn);
                // Tag 1 makes sliderPenWidth_ValueChanged ignore this programmatic change, which
                // fires synchronously during the assignment, so syncing the slider neither writes
                // the width back nor raises the event; Tag 0 then lets user changes through again.
                // If the value is already equal, no change event fires at all. A pen type outside
                // the three branches leaves the swatches and the slider as they are.
                sliderPenWidth.Tag = 1;
                sliderPenWidth.Value = this.GetsliderValueByPenWidth();
                sliderPenWidth.Tag = 0;
            }
            else if (FoDrawGraphicInfo.FsPenType == DrawGraphicInfo.DTPT_BRUSHPEN) {
                Button oBtn = GetColorBtnByColor(System.Windows.Media.Color.FromRgb(FoDrawGraphicInfo.FiBrushPenColor.R, FoDrawGraphicInfo.FiBrushPenColor.G, FoDrawGraphicInfo.FiBrushPenColor.B));
                SetBmpColor(oBtn);
                sliderPenWidth.Tag = 1;
                sliderPenWidth.Value = this.GetsliderValueByPenWidth();
                sliderPenWidth.Tag = 0;
            }
            else if (FoDrawGraphicInfo.FsPenType == DrawGraphicInfo.DTPT_HIGHLIGHTPEN) {
                Button oBtn = GetColorBtnByColor(System.Windows.Media.Color.FromRgb(FoDrawGraphicInfo.FiHighlightPenColor.R, FoDrawGraphicInfo.FiHighlightPenColor.G, FoDrawGraphicInfo.FiHighlightPenColor.B));
                SetBmpColor(oBtn);
                sliderPenWidth.Tag = 1;
                sliderPenWidth.Value = this.GetsliderValueByPenWidth();
                sliderPenWidth.Tag = 0;
            }
        }

        /// <summary>
        /// 设置选择颜色的图片
        /// </summary>
        /// <param name="SelBtn"></param>
        public void SetBmpColor(Button SelBtn) {
            // Resets all six swatches to NormalImg and then gives SelBtn its OverImg, so exactly
            // one swatch looks selected when SelBtn is one of them. Setting DataContext to null
            // and back to the same object changes it twice, so the Image binding re-reads
            // CurNormaImg; assigning the same instance alone would raise no change. SelBtn must
            // carry a BigButtonStyleInfo DataContext.
            Button oBtn = this.btn1;
            BigButtonStyleInfo oStyle = (BigButtonStyleInfo)oBtn.DataContext;
            oStyle.CurNormaImg = oStyle.NormalImg;
            oBtn.DataContext = null;
            oBtn.DataContext = oStyle;

            oBtn = this.btn2;
            oStyle = (BigButtonStyleInfo)oBtn.DataContext;
            oStyle.CurNormaImg = oStyle.NormalImg;
            oBtn.DataContext = null;
            oBtn.DataContext = oStyle;

            oBtn = this.btn3;
            oStyle = (BigButtonStyleInfo)oBtn.DataContext;
            oStyle.CurNormaImg = oStyle.NormalImg;
            oBtn.DataContext = null;
            oBtn.DataContext = oStyle;

            oBtn = this.btn4;
            oStyle = (BigButtonStyleInfo)oBtn.DataContext;
            oStyle.CurNormaImg = oStyle.NormalImg;
            oBtn.DataContext = null;
            oBtn.DataContext = oStyle;

            oBtn = this.btn5;
            oStyle = (BigButtonStyleInfo)oBtn.DataContext;
            oStyle.CurNormaImg = oStyle.NormalImg;
            oBtn.DataContext = null;
            oBtn.DataContext = oStyle;

            oBtn = this.btn6;
            oStyle = (BigButtonStyleInfo)oBtn.DataContext;
            oStyle.CurNormaImg = oStyle.NormalImg;
            oBtn.DataContext = null;
            oBtn.DataContext = oStyle;

            oStyle = (BigButtonStyleInfo)SelBtn.DataContext;
            oStyle.CurNormaImg = oStyle.OverImg;
            SelBtn.DataContext = null;
            SelBtn.DataContext = oStyle;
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
            // Called from the constructor once FsWindowName is set; gridMain is the element handed
            // over with the window name.
            PublicValue.ReadParentLanguage(this.FsWindowName, this.gridMain);
        }
        #endregion



        #region Event
        /// <summary>
        /// 窗口按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e) {
            // Records the pointer position relative to the window and captures the mouse, so moves
            // and the release still arrive here if the pointer leaves the window during a fast
            // drag.
            FbDown = true;
            MoveBeforePos.X = e.GetPosition(this).X ;
            MoveBeforePos.Y = e.GetPosition(this).Y ;
            this.CaptureMouse();
        }

        /// <summary>
        /// 移动窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseMove(object sender, MouseEventArgs e) {
            if (FbDown) {
                // Moves the window by the pointer's offset from the press point. Because the
                // window follows the pointer, that offset returns to zero after each move, so
                // MoveBeforePos needs no update. Example: pressed at 40,20 and now at 45,18, the
                // window moves 5 right and 2 up; the int cast truncates fractions toward zero.
                int i = (int)(e.GetPosition(this).X - MoveBeforePos.X);
                int j = (int)(e.GetPosition(this).Y - MoveBeforePos.Y);
                this.Left = this.Left + i;
                this.Top = this.Top + j;
                // Marks the window as moved so HideSelf leaves it open.
                FbPosIsDefault = false;
            }
            e.Handled = true;
        }

        /// <summary>
        /// 窗口释放
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseUp(object sender, MouseButtonEventArgs e) {
            FbDown = false;
            this.ReleaseMouseCapture();
        }
        /// <summary>
        /// 关闭自己
        /// </summary>
        private void btnHideSelf_Click(object sender, RoutedEventArgs e) {
            // Restores the default flag so that later HideSelf calls hide the window again.
            FbPosIsDefault = true;            
            Hide();
        }

        /// <summary>
        /// 改变未笔的宽度
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sliderPenWidth_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
            // The null check skips changes raised before the owner assigns FoDrawGraphicInfo, for
            // example while InitializeComponent applies the slider range. Tag 0 or null marks a
            // user change, which is applied; Tag 1 is set by SetBtnBmp around its own assignment
            // and skips the update. The snapped slider value from 1 to 10 goes to SetPenWidth
            // unchanged.
            if (FoDrawGraphicInfo != null ){
                if ( sliderPenWidth.Tag != null && (int)sliderPenWidth.Tag==0) {
                    FoDrawGraphicInfo.FsCurMode = DrawGraphicInfo.DRAWMODE;
                    FoDrawGraphicInfo.SetPenWidth((int)(sliderPenWidth.Value));
                    SetInkCanvasDrawAttribEvent(this.strokeDemo.DefaultDrawingAttributes, null);
                }
                else if ( sliderPenWidth.Tag == null ) {
                    FoDrawGraphicInfo.FsCurMode = DrawGraphicInfo.DRAWMODE;
                    FoDrawGraphicInfo.SetPenWidth((int)(sliderPenWidth.Value));
                    SetInkCanvasDrawAttribEvent(this.strokeDemo.DefaultDrawingAttributes, null);
                }
            }
        }

        public void GetDrawAttribSetToControl() {
            
        }

        /// <summary>
        /// 系统颜色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOtherColor_Click(object sender, RoutedEventArgs e) {
            // Opens a modal Windows Forms color dialog; on OK the chosen color becomes the pen
            // color, but the swatch highlight is left unchanged. SetInkCanvasDrawAttribEvent is
            // raised whether the dialog was accepted or cancelled.
            System.Windows.Forms.ColorDialog dialog = new System.Windows.Forms.ColorDialog();
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                System.Drawing.Color c = dialog.Color;
                FoDrawGraphicInfo.FsCurMode = DrawGraphicInfo.DRAWMODE;
                FoDrawGraphicInfo.SetPenColor(System.Drawing.Color.FromArgb(c.A, c.R, c.G, c.B));
            }
            SetInkCanvasDrawAttribEvent(this.strokeDemo.DefaultDrawingAttributes, null);
        }
        #endregion
    }
}
