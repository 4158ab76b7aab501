/*
 * Lets the user pick a background for either the main window or a drawing board, and writes the
 * choice into BackGroupData objects held by the caller. Before showing the window, the caller must
 * set FsCruOpenFrm to "MAIN" or "DRAWBOARD". For "DRAWBOARD" it must also set the first board's
 * data, the repaint callback and the target sizes; a second board is optional. SetThisInterface
 * then hides or shows the sections, and SetslZoom loads the board's zoom into the slider. Each
 * colour, template or picture click updates one or both boards and then calls the repaint callback
 * once. In "MAIN" mode, only the colour buttons change anything.
 */
using System.Windows;
using System;
using Microsoft.Win32;
using System.Drawing;
using System.Windows.Controls;
using SimpleFenveVio.Common;

namespace SimpleFenveVio.MainToolBar {
    public partial class BackGroupSet : System.Windows.Window, LanguageInterface {
        /// <summary>
        /// Gives every button its own BigButtonStyleInfo as DataContext, holding a normal and a
        /// hover image, with CurNormaImg starting as the normal one. At the end it sets the window
        /// name and loads the language strings.
        /// </summary>
        public BackGroupSet() {
            InitializeComponent();
            //关闭按钮
            BigButtonStyleInfo loCloseBtnData = new BigButtonStyleInfo();
            // These absolute pack URIs point at image resources inside the application under
            // PublicValue.ICOPath. The BitmapImage is built as soon as the URI is set, so a
            // missing resource fails here in the constructor.
            loCloseBtnData.NormalImg = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/" + PublicValue.ICOPath + "/Main/main--关闭（黑）.png", UriKind.Absolute));
            loCloseBtnData.OverImg = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/" + PublicValue.ICOPath + "/Main/main--关闭（蓝）.png", UriKind.Absolute));
            loCloseBtnData.CurNormaImg = loCloseBtnData.NormalImg;
            btnClose.DataContext = loCloseBtnData;

            // The colour buttons take their images from resource lookups. FindResource throws if a
            // key cannot be found, so every key listed here must exist in this window's reachable
            // resources.
            BigButtonStyleInfo loBtnData = new BigButtonStyleInfo();
            loBtnData.NormalImg = this.FindResource("blackboard_hongse1") as System.Windows.Media.ImageSource;
            loBtnData.OverImg = this.FindResource("blackboard_hongse2") as System.Windows.Media.ImageSource;
            loBtnData.CurNormaImg = loBtnData.NormalImg;
            Color1.DataContext = loBtnData;
            // The variable gets a new object before each button instead of being changed in place.
            // If one instance were reused, all eight colour buttons would share, and overwrite,
            // the same images.
            loBtnData = new BigButtonStyleInfo();
            loBtnData.NormalImg = this.FindResource("blackboard_lvse1") as System.Windows.Media.ImageSource;
            loBtnData.OverImg = this.FindResource("blackboard_lvse2") as System.Windows.Media.ImageSource;
            loBtnData.CurNormaImg = loBtnData.NormalImg;
            Color2.DataContext = loBtnData;
            loBtnData = new BigButtonStyleInfo();
            loBtnData.NormalImg = this.FindResource("blackboard_lanse1") as System.Windows.Media.ImageSource;
            loBtnData.OverImg = this.FindResource("blackboard_lanse2") as System.Windows.Media.ImageSource;
            loBtnData.CurNormaImg = loBtnData.NormalImg;
            Color3.DataContext = loBtnData;
            loBtnData = new BigButtonStyleInfo();
            loBtnData.NormalImg = this.FindResource("blackboard_huangse1") as System.Windows.Media.ImageSource;
            loBtnData.OverImg = this.FindResource("blackboard_huangse2") as System.Windows.Media.ImageSource;
            loBtnData.CurNormaImg = loBtnData.NormalImg;
            Color4.DataContext = loBtnData;
            loBtnData = new BigButtonStyleInfo();
            loBtnData.NormalImg = this.FindResource("blackboard_heise1") as System.Windows.Media.ImageSource;
            loBtnData.OverImg = this.FindResource("blackboard_heise2") as System.Windows.Media.ImageSource;
            loBtnData.CurNormaImg = loBtnData.NormalImg;
            Color5.DataContext = loBtnData;
            loBtnData = new BigButtonStyleInfo();
            loBtnData.NormalImg = this.FindResource("blackboard_baise1") as System.Windows.Media.ImageSource;
            loBtnData.OverImg = this.FindResource("blackboard_baise2") as System.Windows.Media.ImageSource;
            loBtnData.CurNormaImg = loBtnData.NormalImg;
            Color6.DataContext = loBtnData;
            loBtnData = new BigButtonStyleInfo();
            loBtnData.NormalImg = this.FindResource("blackboard_zise1") as System.Windows.Media.ImageSource;
            loBtnData.OverImg = this.FindResource("blackboard_zise2") as System.Windows.Media.ImageSource;
            loBtnData.CurNormaImg = loBtnData.NormalImg;
            Color7.DataContext = loBtnData;
            loBtnData = new BigButtonStyleInfo();
            loBtnData.NormalImg = this.FindResource("blackboard_fense1") as System.Windows.Media.ImageSource;
            loBtnData.OverImg = this.FindResource("blackboard_fense2") as System.Windows.Media.ImageSource;
            loBtnData.CurNormaImg = loBtnData.NormalImg;
            Color8.DataContext = loBtnData;


            // Images for the four template buttons, in the same order as the handlers
            // Button_Click_1, _3, _4 and _5.
            BigButtonStyleInfo loBtnData2 = new BigButtonStyleInfo();
            loBtnData2.NormalImg = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/" + PublicValue.ICOPath + "/tools/tool--米字格1.png", UriKind.Absolute));
            loBtnData2.OverImg = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/" + PublicValue.ICOPath + "/tools/tool--米字格2.png", UriKind.Absolute));
            loBtnData2.CurNormaImg = loBtnData2.NormalImg;
            Color9.DataContext = loBtnData2;
            loBtnData2 = new BigButtonStyleInfo();
            loBtnData2.NormalImg = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/" + PublicValue.ICOPath + "/tools/tool--田字格1.png", UriKind.Absolute));
            loBtnData2.OverImg = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/" + PublicValue.ICOPath + "/tools/tool--田字格2.png", UriKind.Absolute));
            loBtnData2.CurNormaImg = loBtnData2.NormalImg;
            Color10.DataContext = loBtnData2;
            loBtnData2 = new BigButtonStyleInfo();
            loBtnData2.NormalImg = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/" + PublicValue.ICOPath + "/tools/tool--五线格1.png", UriKind.Absolute));
            loBtnData2.OverImg = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/" + PublicValue.ICOPath + "/tools/tool--五线格2.png", UriKind.Absolute));
            loBtnData2.CurNormaImg = loBtnData2.NormalImg;
            Color11.DataContext = loBtnData2;
            loBtnData2 = new BigButtonStyleInfo();
            loBtnData2.NormalImg = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/" + PublicValue.ICOPath + "/tools/tool--四线格1.png", UriKind.Absolute));
            loBtnData2.OverImg = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/" + PublicValue.ICOPath + "/tools/tool--四线格2.png", UriKind.Absolute));
            loBtnData2.CurNormaImg = loBtnData2.NormalImg;
            Color12.DataContext = loBtnData2;


            // Images for the two preset picture buttons and the button that lets the user choose a
            // file.
            BigButtonStyleInfo loBtnData3 = new BigButtonStyleInfo();
            loBtnData3.NormalImg = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/" + PublicValue.ICOPath + "/tools/tool--默认图片1-1.png", UriKind.Absolute));
            loBtnData3.OverImg = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/" + PublicValue.ICOPath + "/tools/tool--默认图片1-2.png", UriKind.Absolute));
            loBtnData3.CurNormaImg = loBtnData3.NormalImg;
            Color13.DataContext = loBtnData3;
            loBtnData3 = new BigButtonStyleInfo();
            loBtnData3.NormalImg = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/" + PublicValue.ICOPath + "/tools/tool--默认图片2-1.png", UriKind.Absolute));
            loBtnData3.OverImg = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/" + PublicValue.ICOPath + "/tools/tool--默认图片2-2.png", UriKind.Absolute));
            loBtnData3.CurNormaImg = loBtnData3.NormalImg;
            Color14.DataContext = loBtnData3;
            loBtnData3 = new BigButtonStyleInfo();
            loBtnData3.NormalImg = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/" + PublicValue.ICOPath + "/tools/tool--添加图片1.png", UriKind.Absolute));
            loBtnData3.OverImg = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/" + PublicValue.ICOPath + "/tools/tool--添加图片2.png", UriKind.Absolute));
            loBtnData3.CurNormaImg = loBtnData3.NormalImg;
            Color15.DataContext = loBtnData3;
            // FsWindowName must be set before LoadLanguage, because it is the key LoadLanguage
            // passes for every container.
            FsWindowName = "BackGroupSet";
            LoadLanguage();
        }
        /// <summary>
        /// Background data owned by the caller. This window only changes these objects, so the
        /// caller sees the result without any copy step. The first drawing-board field must be
        /// non-null in "DRAWBOARD" mode; the second one is checked for null at every use.
        /// </summary>
        public DrawOperate.BackGroupData FoCurBackGroupDataMain;
        public DrawOperate.BackGroupData FoCurBackGroupDataDrawBoard;
        public DrawOperate.BackGroupData FoCurBackGroupDataDrawBoard2;

        /// <summary>
        /// Selects the target. "MAIN" and "DRAWBOARD" are the only values the handlers check, so
        /// any other value, including null, makes every handler do nothing.
        /// </summary>
        public string FsCruOpenFrm;
        /// <summary>
        /// Called with (null, null) after each drawing-board change. It is not checked for null, so
        /// it must be set before any "DRAWBOARD" click.
        /// </summary>
        public RoutedEventHandler FoChangeBackRepaintEventDrawBoard;

        /// <summary>
        /// Width and height passed with every template, zoom and picture change for the first
        /// board.
        /// </summary>
        public int CurOpenFrmWidth;
        public int CurOpenFrmHeight;

        /// <summary>
        /// The same sizes for the second board. They are used only when
        /// FoCurBackGroupDataDrawBoard2 is non-null.
        /// </summary>
        public int CurOpenFrmWidth2;
        public int CurOpenFrmHeight2;

        /// <summary>
        /// "MAIN" shows only the colour row, so the window shrinks to 240 px high. Any other value
        /// shows all three sections at the full 680 px set in XAML.
        /// </summary>
        public void SetThisInterface() {
            if (FsCruOpenFrm == "MAIN") {
                gridPic.Visibility = Visibility.Hidden;
                gridTemplate.Visibility = Visibility.Hidden;
                Height = 240;
            }
            else {
                gridPic.Visibility = Visibility.Visible;
                gridTemplate.Visibility = Visibility.Visible;
                Height = 680;
            }
        }

        /// <summary>
        /// Shared by all eight colour buttons; the colour is read from the clicked button's
        /// Background rather than from its name.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e) {
            Button loColorBtn = (Button)sender;
            // This cast holds because each colour button's XAML Background is a named colour,
            // which becomes a SolidColorBrush. A button with another kind of brush would throw
            // here.
            System.Windows.Media.Color loBackColor = ((System.Windows.Media.SolidColorBrush)loColorBtn.Background).Color;
            switch (FsCruOpenFrm) {
                case "MAIN": {
                        // For the main window the brush's alpha is copied as it is, and no repaint
                        // callback is called.
                        FoCurBackGroupDataMain.FiDrawBackColor = System.Drawing.Color.FromArgb(
                            loBackColor.A, loBackColor.R, loBackColor.G, loBackColor.B);
                        break;
                    }
                case "DRAWBOARD": {
                        // For drawing boards, alpha is set to 0xFE instead of the brush's value,
                        // so White (255,255,255,255) is stored as (254,255,255,255). The same
                        // value goes into all three colour fields.
                        FoCurBackGroupDataDrawBoard.FiDrawBackColor = Color.FromArgb(
                            0xFE,
                            loBackColor.R,
                            loBackColor.G,
                            loBackColor.B);
                        FoCurBackGroupDataDrawBoard.FiSelectBackColor = FoCurBackGroupDataDrawBoard.FiDrawBackColor;
                        FoCurBackGroupDataDrawBoard.FiBackColor = FoCurBackGroupDataDrawBoard.FiDrawBackColor;
                        // The second board gets its own copy of the same colour. This keeps two
                        // boards that are open together looking the same.
                        if (FoCurBackGroupDataDrawBoard2 != null) {
                            FoCurBackGroupDataDrawBoard2.FiDrawBackColor = Color.FromArgb(
                            0xFE,
                            loBackColor.R,
                            loBackColor.G,
                            loBackColor.B);
                            FoCurBackGroupDataDrawBoard2.FiSelectBackColor = FoCurBackGroupDataDrawBoard2.FiDrawBackColor;
                            FoCurBackGroupDataDrawBoard2.FiBackColor = FoCurBackGroupDataDrawBoard2.FiDrawBackColor;
                        }
                        // Called once, after both boards are updated, so a single repaint shows
                        // both changes.
                        FoChangeBackRepaintEventDrawBoard.Invoke(null, null);
                        break;
                    }
            }

        }

        /// <summary>
        /// Applies a grid template file from the application folder. The zoom is the slider value
        /// divided by 100, so the default 100 gives 1.0f and the range 10–300 gives 0.1f–3.0f. The
        /// current slider position is used, so the template shows at the zoom already chosen.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e) {
            switch (FsCruOpenFrm) {
                case "MAIN": {

                        break;
                    }
                case "DRAWBOARD": {
                        FoCurBackGroupDataDrawBoard.SetBackGroupTemplate(PublicValue.FsAppPath + "TemplateBackGroup\\tmpl_mizigzag.png",
                            CurOpenFrmWidth, CurOpenFrmHeight, (float)(slZoom.Value / 100.0f));
                        if (FoCurBackGroupDataDrawBoard2 != null) {
                            FoCurBackGroupDataDrawBoard2.SetBackGroupTemplate(PublicValue.FsAppPath + "TemplateBackGroup\\tmpl_mizigzag.png",
                            CurOpenFrmWidth2, CurOpenFrmHeight2, (float)(slZoom.Value / 100.0f));
                        }
                        FoChangeBackRepaintEventDrawBoard.Invoke(null, null);
                        break;
                    }
            }
        }
        
        /// <summary>
        /// Same steps as Button_Click_1, with a different template file.
        /// </summary>
        private void Button_Click_3(object sender, RoutedEventArgs e) {
            switch (FsCruOpenFrm) {
                case "MAIN": {

                        break;
                    }
                case "DRAWBOARD": {
                        FoCurBackGroupDataDrawBoard.SetBackGroupTemplate(PublicValue.FsAppPath + "TemplateBackGroup\\tmpl_tianzigzag.png",
                            CurOpenFrmWidth, CurOpenFrmHeight, (float)(slZoom.Value / 100.0f));
                        if (FoCurBackGroupDataDrawBoard2 != null) {
                            FoCurBackGroupDataDrawBoard2.SetBackGroupTemplate(PublicValue.FsAppPath + "TemplateBackGroup\\tmpl_tianzigzag.png",
                            CurOpenFrmWidth2, CurOpenFrmHeight2, (float)(slZoom.Value / 100.0f));
                        }
                        FoChangeBackRepaintEventDrawBoard.Invoke(null, null);
                        break;
                    }
            }
        }

        /// <summary>
        /// Same steps as Button_Click_1, with a different template file.
        /// </summary>
        private void Button_Click_4(object sender, RoutedEventArgs e) {
            switch (FsCruOpenFrm) {
                case "MAIN": {

                        break;
                    }
                case "DRAWBOARD": {
                        FoCurBackGroupDataDrawBoard.SetBackGroupTemplate(PublicValue.FsAppPath + "TemplateBackGroup\\tmpl_staff.png",
                            CurOpenFrmWidth, CurOpenFrmHeight, (float)(slZoom.Value / 100.0f));
                        if (FoCurBackGroupDataDrawBoard2 != null) {
                            FoCurBackGroupDataDrawBoard2.SetBackGroupTemplate(PublicValue.FsAppPath + "TemplateBackGroup\\tmpl_staff.png",
                            CurOpenFrmWidth2, CurOpenFrmHeight2, (float)(slZoom.Value / 100.0f));
                        }
                        FoChangeBackRepaintEventDrawBoard.Invoke(null, null);
                        break;
                    }
            }
        }

        /// <summary>
        /// Same steps as Button_Click_1, with a different template file.
        /// </summary>
        private void Button_Click_5(object sender, RoutedEventArgs e) {
            switch (FsCruOpenFrm) {
                case "MAIN": {

                        break;
                    }
                case "DRAWBOARD": {
                        FoCurBackGroupDataDrawBoard.SetBackGroupTemplate(PublicValue.FsAppPath + "TemplateBackGroup\\tmpl_alphanumericgrid.png",
                            CurOpenFrmWidth, CurOpenFrmHeight, (float)(slZoom.Value / 100.0f));
                        if (FoCurBackGroupDataDrawBoard2 != null) {
                            FoCurBackGroupDataDrawBoard2.SetBackGroupTemplate(PublicValue.FsAppPath + "TemplateBackGroup\\tmpl_alphanumericgrid.png",
                            CurOpenFrmWidth2, CurOpenFrmHeight2, (float)(slZoom.Value / 100.0f));
                        }
                        FoChangeBackRepaintEventDrawBoard.Invoke(null, null);
                        break;
                    }
            }

        }

        /// <summary>
        /// Set only while SetslZoom writes the slider. It stops SlZoom_ValueChanged from writing
        /// that same value back into the board and repainting.
        /// </summary>
        public bool SetslZooming = false;

        /// <summary>
        /// Changes the zoom only when the first board's FiBackGroupType is 3. Otherwise moving the
        /// slider changes nothing, and the new value is used at the next template click. The type
        /// is read only from the first board, and the second board follows that decision.
        /// </summary>
        private void SlZoom_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
            if (SetslZooming) return;
            switch (FsCruOpenFrm) {
                case "MAIN": {

                        break;
                    }
                case "DRAWBOARD": {
                        if (FoCurBackGroupDataDrawBoard.FiBackGroupType == 3) {
                            // Only the template rectangle is recalculated here; the template file
                            // chosen before stays the same.
                            FoCurBackGroupDataDrawBoard.SetTemplateRect(CurOpenFrmWidth, CurOpenFrmHeight, (float)(slZoom.Value / 100.0f));
                            if (FoCurBackGroupDataDrawBoard2 != null) {
                                FoCurBackGroupDataDrawBoard2.SetTemplateRect(CurOpenFrmWidth2, CurOpenFrmHeight2, (float)(slZoom.Value / 100.0f));
                            }
                            FoChangeBackRepaintEventDrawBoard.Invoke(null, null);
                        }
                        break;
                    }
            }

        }
        /// <summary>
        /// Loads the board's stored zoom into the slider, for example 1.5 becomes 150. The WPF
        /// slider forces the value into its 10–300 range, so a stored 0.05 shows as 10. The guard
        /// is cleared after the switch, so it is reset even when FsCruOpenFrm matches neither case.
        /// </summary>
        public void SetslZoom() {
            SetslZooming = true;
            switch (FsCruOpenFrm) {
                case "MAIN": {

                        break;
                    }
                case "DRAWBOARD": {
                        slZoom.Value = FoCurBackGroupDataDrawBoard.FiTemplateZoom * 100;
                        break;
                    }
            }
            SetslZooming = false;
        }

        /// <summary>
        /// Sets the first preset picture. Picture calls take no zoom, only the target sizes.
        /// </summary>
        private void Button_Click_2(object sender, RoutedEventArgs e) {
            switch (FsCruOpenFrm) {
                case "MAIN": {

                        break;
                    }
                case "DRAWBOARD": {
                        FoCurBackGroupDataDrawBoard.SetBackGroupImg(PublicValue.FsAppPath + "TemplateBackGroup\\DefBackGroup1.jpg", CurOpenFrmWidth, CurOpenFrmHeight);
                        if (FoCurBackGroupDataDrawBoard2 != null) {
                            FoCurBackGroupDataDrawBoard2.SetBackGroupImg(PublicValue.FsAppPath + "TemplateBackGroup\\DefBackGroup1.jpg", CurOpenFrmWidth2, CurOpenFrmHeight2);
                        }
                        FoChangeBackRepaintEventDrawBoard.Invoke(null, null);
                        break;
                    }
            }
        }
        /// <summary>
        /// Same steps as Button_Click_2, with the second preset picture.
        /// </summary>
        private void Button_Click_6(object sender, RoutedEventArgs e) {
            switch (FsCruOpenFrm) {
                case "MAIN": {

                        break;
                    }
                case "DRAWBOARD": {
                        FoCurBackGroupDataDrawBoard.SetBackGroupImg(PublicValue.FsAppPath + "TemplateBackGroup\\DefBackGroup2.jpg", CurOpenFrmWidth, CurOpenFrmHeight);
                        if (FoCurBackGroupDataDrawBoard2 != null) {
                            FoCurBackGroupDataDrawBoard2.SetBackGroupImg(PublicValue.FsAppPath + "TemplateBackGroup\\DefBackGroup2.jpg", CurOpenFrmWidth2, CurOpenFrmHeight2);
                        }
                        FoChangeBackRepaintEventDrawBoard.Invoke(null, null);
                        break;
                    }
            }
        }

        /// <summary>
        /// Lets the user choose an image file from disk and applies it to both boards.
        /// </summary>
        private void Button_Click_7(object sender, RoutedEventArgs e) {
            switch (FsCruOpenFrm) {
                case "MAIN": {

                        break;
                    }
                case "DRAWBOARD": {
                        System.Windows.Forms.OpenFileDialog openFileDg = new System.Windows.Forms.OpenFileDialog();
                        openFileDg.Multiselect = true;
                        // The dialog title and filter label come from the language file. The
                        // extension pattern is added after the label, so the filter always lists
                        // jpg, jpeg, png and bmp.
                        openFileDg.Title = PublicValue.ReadLanguageString("BackGroupSet", "Msg1");
                        openFileDg.Filter = PublicValue.ReadLanguageString("BackGroupSet", "Msg2") + "(*.jpg;*.jpeg;*.png;*.bmp)|*.jpg;*.jpeg;*.png;*.bmp";
                        // If the dialog is cancelled, no board changes and the repaint callback is
                        // not called.
                        if (openFileDg.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                            // Multiselect is on, but only FileName is read, which is the first
                            // file selected. Any other selected files are ignored.
                            string fsfilename = openFileDg.FileName;
                            FoCurBackGroupDataDrawBoard.SetBackGroupImg(fsfilename, CurOpenFrmWidth, CurOpenFrmHeight);
                            if (FoCurBackGroupDataDrawBoard2 != null) {
                                FoCurBackGroupDataDrawBoard2.SetBackGroupImg(fsfilename, CurOpenFrmWidth2, CurOpenFrmHeight2);
                            }
                            FoChangeBackRepaintEventDrawBoard.Invoke(null, null);
                        }
                        break;
                    }
            }
        }

        private void Button_Click_8(object sender, RoutedEventArgs e) {
            switch (FsCruOpenFrm) {
                case "MAIN": {

                        break;
                    }
                case "DRAWBOARD": {
                        FoCurBackGroupDataDrawBoard.SetBackGroupImg(PublicValue.FsAppPath + "\\TemplateBackGroup\\DefBackGroup4.jpg", CurOpenFrmWidth, CurOpenFrmHeight);
                        if (FoCurBackGroupDataDrawBoard2 != null) {
                            FoCurBackGroupDataDrawBoard2.SetBackGroupImg(PublicValue.FsAppPath + "\\TemplateBackGroup\\DefBackGroup4.jpg", CurOpenFrmWidth2, CurOpenFrmHeight2);
                        }
                        FoChangeBackRepaintEventDrawBoard.Invoke(null, null);
                        break;
                    }
            }
        }

        /// <summary>
        /// Hides the window instead of closing it, so the same instance keeps its fields and can be
        /// shown again.
        /// </summary>
        private void Button_Click_9(object sender, RoutedEventArgs e) {
            Hide();
        }
        #region 语言切换
        public string FsWindowName { get ; set; }
        /// <summary>
        /// Each call applies language strings to one container, using the window name as the key.
        /// The whole main grid is passed as well, so the caption row is also translated.
        /// </summary>
        public void LoadLanguage() {
            PublicValue.ReadParentLanguage(FsWindowName, gridColor);
            PublicValue.ReadParentLanguage(FsWindowName, gridPic);
            PublicValue.ReadParentLanguage(FsWindowName, gridTemplate);
            PublicValue.ReadParentLanguage(FsWindowName, graidMain);
        }
        #endregion
    }
}
