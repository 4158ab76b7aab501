/*
 * Shows one file or folder as a large icon with its name and a selection checkbox; InitRes sets
 * all of it from the caller's values and keeps the name in m_Show, which callers can read.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace onlineClass.CommonUserControl
{
    /// <summary>
    /// SelectResourcesBigIconControl.xaml 的交互逻辑
    /// </summary>
    public partial class SelectResourcesBigIconControl : UserControl
    {
        public string m_Show = null;

        public SelectResourcesBigIconControl()
        {
            InitializeComponent();
        }
        public void InitRes(string filename, string filesize, int isdir, bool bSelect)
        {
            m_Show = filename;
            // Folders (isdir 1) get a fixed folder image and a hidden checkbox, which still takes
            // its layout space; any other value is treated as a file.
            if (isdir == 1)
            {

                ImgIcon.Source = new BitmapImage(new Uri("pack://application:,,,/Image/Res/Imgfolder.png"));
                Cbox.Visibility = Visibility.Hidden;

            }
            else
            {
                ImgIcon.Source = RSShellFun.GetDocResImg(filename);
                Cbox.Visibility = Visibility.Visible;
            }
            tbShow.Text = filename;

            Cbox.IsChecked = bSelect;
        }
    }
}
