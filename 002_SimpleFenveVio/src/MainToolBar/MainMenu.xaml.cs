/*
 * Builds the menu window: each button gets its own BigButtonStyleInfo as DataContext, holding a
 * normal and a hover image from resources, and starts on the normal one. After the images are
 * bound, the window name is set and used to load language text into the main grid. Exit needs
 * FoRSMain assigned beforehand, because it closes that board before stopping a named process and
 * shutting the application down, once CloseAsk is answered yes. Export writes the current page to
 * a JPEG file and shows a hint. Help opens a PDF under the application path only if the file
 * exists.
 */
using System.Windows;
using System.Windows.Media;
using SimpleFenveVio.Common;
using SimpleFenveVio.DrawOperate;
using SimpleFenveVio.DrawOperate.Normal;

namespace SimpleFenveVio.MainToolBar
{
    /// <summary>
    /// MainMenu.xaml 的交互逻辑
    /// </summary>
    public partial class MainMenu : Window,LanguageInterface
    {
        /// <summary>
        /// Board window closed on exit; whoever creates this menu must assign it before the exit
        /// button is clicked, since BtnClose_Click uses it without a null check.
        /// </summary>
        public BoardInBoardInk FoRSMain;

        public MainMenu()
        {
            InitializeComponent();

            // A new info object is made for each button so their hover images stay separate; the
            // variable is reused, but each button keeps its own instance.
            BigButtonStyleInfo oBigButton = new BigButtonStyleInfo();
            oBigButton.NormalImg = (ImageSource)this.FindResource("menu_dakai1");
            oBigButton.OverImg = (ImageSource)this.FindResource("menu_dakai2");
            // The current image starts as the normal one, so each button first shows its non-hover
            // look.
            oBigButton.CurNormaImg = oBigButton.NormalImg;
            btnOpenFile.DataContext = oBigButton;

            oBigButton = new BigButtonStyleInfo();
            oBigButton.NormalImg = (ImageSource)this.FindResource("menu_fenxiang1");
            oBigButton.OverImg = (ImageSource)this.FindResource("menu_fenxiang2");
            oBigButton.CurNormaImg = oBigButton.NormalImg;
            btnShape.DataContext = oBigButton;

            oBigButton = new BigButtonStyleInfo();
            oBigButton.NormalImg = (ImageSource)this.FindResource("menu_daochu1");
            oBigButton.OverImg = (ImageSource)this.FindResource("menu_daochu2");
            oBigButton.CurNormaImg = oBigButton.NormalImg;
            btnOut.DataContext = oBigButton;

            oBigButton = new BigButtonStyleInfo();
            oBigButton.NormalImg = (ImageSource)this.FindResource("menu_help1");
            oBigButton.OverImg = (ImageSource)this.FindResource("menu_help2");
            oBigButton.CurNormaImg = oBigButton.NormalImg;
            btnHelp.DataContext = oBigButton;

            oBigButton = new BigButtonStyleInfo();
            oBigButton.NormalImg = (ImageSource)this.FindResource("menu_tuichu1");
            oBigButton.OverImg = (ImageSource)this.FindResource("menu_tuichu2");
            oBigButton.CurNormaImg = oBigButton.NormalImg;
            btnClose.DataContext = oBigButton;
            // The name must be set before LoadLanguage runs, because it is the key used to find
            // this window's texts.
            this.FsWindowName = "MainMenu";
            LoadLanguage();         
        }

        //退出
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            // The order is: close the board, then stop the process, then end the application;
            // Shutdown ends the program even if other windows are still open.
            CloseAsk oCloseAsk = new CloseAsk();
            oCloseAsk.ShowDialog();
            if (!oCloseAsk.FbOK)
            {
                return;
            }
            this.FoRSMain.Close();
            // The process name is upper-cased before it is passed to KillProcess.
            CommonFunction.KillProcess("V7FTPDownLoad".ToUpper());
            Application.Current.Shutdown();
        }

        //下载文件
        private void BtnShowDownLoad_Click(object sender, RoutedEventArgs e)
        {
            this.Hide();
        }

        //打开文件
        private void BtnOpenFile_Click(object sender, RoutedEventArgs e)
        {
        }

        //形状
        private void BtnShape_Click(object sender, RoutedEventArgs e)
        {
            
        }

        #region LanguageInterface 成员

        public string FsWindowName
        {
            get;
            set;
        }

        public void LoadLanguage()
        {
            // Applies the texts stored under this window's name to the controls inside gridMain.
            PublicValue.ReadParentLanguage(this.FsWindowName, gridMain);
        }

        #endregion

        //导出
        private void BtnOut_Click(object sender, RoutedEventArgs e)
        {
            // Saves the current page, background and strokes, as a JPEG where the user chooses.
            System.Windows.Forms.SaveFileDialog oSaveFileDialog = new System.Windows.Forms.SaveFileDialog
            {
                Filter = @"*.jpg|*.jpg"
            };
            if (oSaveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                FoRSMain.FoInkCanvasDrawOperate.GetPageImgToDesFile(FoRSMain.FoPageList.FoCurPage, oSaveFileDialog.FileName);
                FoRSMain.FoHintMessage.ShowHint(PublicValue.ReadLanguageString(FsWindowName, "Msg1"));
            }
        }

        //帮助
        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            // A missing manual is ignored without any message, so the button does nothing instead
            // of starting explorer on a bad path.
            if (!System.IO.File.Exists(PublicValue.FsAppPath + @"help\helpcn.pdf"))
            {
                return;
            }
            // The PDF path is handed to explorer, which opens it with the program associated with
            // PDF files.
            System.Diagnostics.Process.Start("explorer.exe", PublicValue.FsAppPath + @"help\helpcn.pdf");
        }
    }
}
