/*
 * Shows a yes/no confirmation window whose two image buttons set FbOK and then close it, so the
 * caller reads FbOK after the window has closed. Each button gets its own style object holding a
 * normal and a hover image taken from resources, and the window name set in the constructor is the
 * key LoadLanguage passes to PublicValue.ReadParentLanguage along with the main grid.
 */
using System.Windows;
using System.Windows.Controls;
using SimpleFenveVio.Common;


namespace SimpleFenveVio.DrawOperate
{
    /// <summary>
    /// CloseAsk.xaml 的交互逻辑
    /// </summary>
    public partial class CloseAsk : Window,LanguageInterface
    {   
        /// <summary>
        /// Stays false when the window is closed without pressing either button, because only the
        /// two click handlers assign it.
        /// </summary>
        public bool FbOK;
        public CloseAsk()
        {
            InitializeComponent();

            var oStyle = new BigButtonStyleInfo();
            oStyle.NormalImg = (System.Windows.Media.ImageSource)FindResource("blackboard_sure1");
            oStyle.OverImg = (System.Windows.Media.ImageSource)FindResource("blackboard_sure2");
            oStyle.CurNormaImg = oStyle.NormalImg;
            this.btnOK.DataContext = oStyle;

            oStyle = new BigButtonStyleInfo();           
            oStyle.NormalImg = (System.Windows.Media.ImageSource)FindResource("blackboard_cancel1");
            oStyle.OverImg = (System.Windows.Media.ImageSource)FindResource("blackboard_cancel2");
            oStyle.CurNormaImg = oStyle.NormalImg;
            this.btnCancel.DataContext = oStyle;

            FsWindowName = "CloseAsk";
            LoadLanguage();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            FbOK = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            FbOK = false;
            Close();
        }

        public string FsWindowName { get; set; }
        public void LoadLanguage()
        { 
            PublicValue.ReadParentLanguage(FsWindowName, gridMain);
        }
    }
}
