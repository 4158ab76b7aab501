using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using onlineClass;


namespace onlineClass
{
    /// <summary>
    /// RSMessageBoxNormalChanelOk.xaml 的交互逻辑
    /// </summary>
    public partial class RSMessageBoxNormalChanelOk : Window
    {
        private RSMessageBoxViewModel m_vm = new RSMessageBoxViewModel();
        public RSMessageBoxNormalChanelOk()
        {
            InitializeComponent();
            Init();
        }

        public void Init()
        {
            RSBindProperty(BindingMode.TwoWay, m_vm, "strTitle", LabTitle, Label.ContentProperty);

            RSBindProperty(BindingMode.TwoWay, m_vm, "strImgLogoPath", ImgLogo, Image.SourceProperty);

            RSBindProperty(BindingMode.TwoWay, m_vm, "ImgLogoVisibility", ImgLogo, UIElement.VisibilityProperty);

            RSBindProperty(BindingMode.TwoWay, m_vm, "strContent", tbContent, TextBox.TextProperty);

            RSBindProperty(BindingMode.TwoWay, m_vm, "strBtnOk", labOk, Label.ContentProperty);

            RSBindProperty(BindingMode.TwoWay, m_vm, "strBtnCencel", labBtnCancel, Label.ContentProperty);

        }

        public RSMessageBoxViewModel getViewModel()
        {
            return m_vm;
        }

        private void RSBindProperty(BindingMode mode, object obj, string strPath, DependencyObject objDepend, DependencyProperty dp)
        {
            Binding bind = new Binding();

            bind.Mode = mode;

            bind.Source = obj;

            bind.Path = new PropertyPath(strPath);

            BindingOperations.SetBinding(objDepend, dp, bind);
        }

        private void ImgClose_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ImgClose.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"pack://application:,,,/Image/Res/ImgClossBig.png", System.UriKind.Absolute));
        }

        private void ImgClose_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ImgClose.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"pack://application:,,,/Image/Res/ImgClossBig_N.png", System.UriKind.Absolute));
        }

        private void ImgClose_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void BtnCancel_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            BtnCancel.Background = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFF0F0F0"));
        }

        private void BtnCancel_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            BtnCancel.Background = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFFFFFFF"));
        }

        private void BtnCancel_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

        }

        private void BtnOk_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            BtnOk.Background = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF2ACF7A"));
        }

        private void BtnOk_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            BtnOk.Background = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF00C15D"));
        }

        private void BtnOk_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        private void BtnCancel_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
            DialogResult = false;
            if (m_vm.cancelevent != RSShellData.AppOperateEvent.NoneEvent)
            {
                (Application.Current as App).AppController.OperateEvent(m_vm.cancelevent);
            }

            Close();
        }

        private void BtnOk_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
            DialogResult = true;
            if (m_vm.okevent != RSShellData.AppOperateEvent.NoneEvent)
            {
                (Application.Current as App).AppController.OperateEvent(m_vm.okevent);
            }

            Close();
        }
    }
}
