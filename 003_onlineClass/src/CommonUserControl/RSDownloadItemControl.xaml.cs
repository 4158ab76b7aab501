#region USING_DIRECTIVES

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

using static onlineClass.RSShellData;

using onlineClass.DownloadView;
#endregion

namespace onlineClass.CommonUserControl
{
    /// <summary>
    /// RSDownloadItemControl.xaml 的交互逻辑
    /// </summary>
    public partial class RSDownloadItemControl : UserControl
    {
        RSDownloadItemControlViewModel m_vm;


        public RSDownloadItemControl()
        {
            InitializeComponent();
        }

        public void BindViewModelValue(object vm)
        {
            m_vm = vm as RSDownloadItemControlViewModel;

            RSBindProperty(BindingMode.TwoWay, m_vm, "ImgResPath", this.ImgRes, Image.SourceProperty);
            RSBindProperty(BindingMode.TwoWay, m_vm, "LabFileName", this.LabName, ContentControl.ContentProperty);
            RSBindProperty(BindingMode.TwoWay, m_vm, "LabFileSize", this.LabFileSize, ContentControl.ContentProperty);

            RSBindProperty(BindingMode.TwoWay, m_vm, "SilderProgress", this.SizeSlider, RangeBase.ValueProperty);
            RSBindProperty(BindingMode.TwoWay, m_vm, "LabDownloadItemState", this.LabState, ContentControl.ContentProperty);
        }

        public void RunState()
        {
            if (2 == m_vm.m_iState)
            {
                ImgRun.Source = new BitmapImage(new Uri("pack://application:,,,/Image/DownloadView/ImgPause.png"));

                ImgRun.Visibility = Visibility.Visible;
                ImgOpen.Visibility = Visibility.Hidden;
                SizeSlider.Visibility = Visibility.Visible;
                LabState.Visibility = Visibility.Hidden;
            }
            else if (1 == m_vm.m_iState)
            {
                ImgRun.Source = new BitmapImage(new Uri("pack://application:,,,/Image/DownloadView/ImgRun.png"));

                ImgRun.Visibility = Visibility.Visible;
                ImgOpen.Visibility = Visibility.Hidden;
                SizeSlider.Visibility = Visibility.Visible;
                LabState.Visibility = Visibility.Hidden;
            }
            else if (0 == m_vm.m_iState)
            {
                ImgRun.Visibility = Visibility.Hidden;
                ImgOpen.Visibility = Visibility.Visible;
                SizeSlider.Visibility = Visibility.Hidden;
                LabState.Visibility = Visibility.Visible;
            }
        }

        private void RSBindProperty(BindingMode mode, object obj, string strPath, DependencyObject objDepend, DependencyProperty dp)
        {
            Binding binding = new Binding();
            binding.Mode = mode;
            binding.Source = obj;
            binding.Path = new PropertyPath(strPath);

            BindingOperations.SetBinding(objDepend, dp, binding);
        }

        private void ImgOpen_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                (Application.Current as App).AppController.OperateEvent(AppOperateEvent.DownLoadOpenSavePathEvent, m_vm.m_strResId);
            });
        }
        
        private void ImgRun_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (1 == m_vm.m_iState)
            {
                m_vm.m_iState = 2;
            }
            else
            {
                m_vm.m_iState = 1;
            }

            RunState();

            Application.Current.Dispatcher.Invoke(() =>
            {
                (Application.Current as App).AppController.OperateEvent(AppOperateEvent.DownLoadStateChangeEvent, m_vm.m_strResId);
            });
        }

        private void ImgEnd_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_vm.m_iState = -1;

            Application.Current.Dispatcher.Invoke(() =>
            {
                (Application.Current as App).AppController.OperateEvent(AppOperateEvent.DownLoadStateChangeEvent, m_vm.m_strResId);
            });
        }
    }
}
