using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Data;
namespace onlineClass.CommonUserControl
{
    /// <summary>
    /// 页码变更事件参数
    /// </summary>
    public class PageChangedEventArgs : EventArgs
    {
        public int Page
        {
            get
            {
                return _Page;
            }
        }
        private int _Page = 1;
        public PageChangedEventArgs(int page)
        {
            _Page = page;
        }
    }

    /// <summary>
    /// ResourcesControl.xaml 的交互逻辑
    /// </summary>
    public partial class ResourcesControl : UserControl
    {
        public ResourcesControlViewModel m_vm = new ResourcesControlViewModel();
        public ResourcesControl()
        {
            InitializeComponent();

            
            
        }

        public void Init(string strfile,string url)
        {
            //文件图标
            this.ImgRes.Source = RSShellFun.GetDocResImg(strfile);

            //文件名称
            this.labName.Text = strfile;

            //文件大小
            int nSize = (int)RSShellFun.GetFileContentLength(url);
            this.labSize.Content = RSShellFun.HumanReadableFilesize(nSize);
        }

        public void InitHadSize()
        {
            RSBindProperty(BindingMode.TwoWay, m_vm, "ImgIconSource", this.ImgRes, Image.SourceProperty);
            RSBindProperty(BindingMode.TwoWay, m_vm, "UploadSliderValue", this.SizeSlider, Slider.ValueProperty);
            RSBindProperty(BindingMode.TwoWay, m_vm, "UploadSliderMinValue", this.SizeSlider, Slider.MinimumProperty);
            RSBindProperty(BindingMode.TwoWay, m_vm, "UploadSliderMaxValue", this.SizeSlider, Slider.MaximumProperty);
            RSBindProperty(BindingMode.TwoWay, m_vm, "UploadSliderVisibility", this.SizeSlider, Slider.VisibilityProperty);
            RSBindProperty(BindingMode.TwoWay, m_vm, "SPSizeVisibility", this.SPSize, StackPanel.VisibilityProperty);
            RSBindProperty(BindingMode.TwoWay, m_vm, "LabSizeValue", this.labSize, Label.ContentProperty);
            RSBindProperty(BindingMode.TwoWay, m_vm, "LabFileName", this.labName, TextBlock.TextProperty);
        }

        /// <summary>
        /// 控件属性绑定
        /// </summary>
        /// <param name="mode">绑定模式</param>
        /// <param name="obj">绑定控件的事件属性变量所在的CS类实例</param>
        /// <param name="strPath">绑定控件的事件属性变量名称</param>
        /// <param name="objDepend">绑定的xml控件名称（UI）</param>
        /// <param name="dp">UI的绑定控件属性名称</param>
        private void RSBindProperty(BindingMode mode, System.Object obj, string strPath, DependencyObject objDepend, DependencyProperty dp)
        {
            Binding bPrintSpeed = new Binding();
            bPrintSpeed.Mode = mode;                                        //Binding模式
            bPrintSpeed.Source = obj;   //绑定的类变量
            bPrintSpeed.Path = new PropertyPath(strPath);                   //绑定的变量（通过：类+变量，来间接绑定该变量）
            BindingOperations.SetBinding(objDepend, dp, bPrintSpeed);       //UI的控件绑定各种类型的变量
        }

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            (App.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.DeleteResourcesControlEvent, this.labName.Text);
        }
    }
}
