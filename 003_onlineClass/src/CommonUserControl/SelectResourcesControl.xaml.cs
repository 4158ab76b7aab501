/*
 * Shows one file or folder as a list row with icon, name, size and selection checkbox, all set by
 * InitRes from the caller's values.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace onlineClass.CommonUserControl
{
    /// <summary>
    /// SelectResourcesControl.xaml 的交互逻辑
    /// </summary>
    public partial class SelectResourcesControl : UserControl
    {
        public SelectResourcesControl()
        {
            InitializeComponent();
        }

        public void InitRes(string filename, string filesize, int isdir, bool bSelect)
        {
            // For folders (isdir 1) the size panel is collapsed and takes no space, while the
            // checkbox is only hidden and keeps its space; any other value is treated as a file
            // whose icon RSShellFun.GetDocResImg picks from the name.
            if (isdir == 1)
            {

                ImgIcon.Source = new BitmapImage(new Uri("pack://application:,,,/Image/Res/Imgfolder.png"));
                SPSize.Visibility = Visibility.Collapsed;
                Cbox.Visibility = Visibility.Hidden;

            }
            else
            {
                ImgIcon.Source = RSShellFun.GetDocResImg(filename);
                SPSize.Visibility = Visibility.Visible;
                Cbox.Visibility = Visibility.Visible;
            }
            LabShow.Content = filename;
            tbSize.Content = filesize;
            Cbox.IsChecked = bSelect;
        }

    }
}
