using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Shapes;



namespace onlineClass.MessageBoxViewMark
{
    /// <summary>
    /// RSMainViewWindowMark.xaml 的交互逻辑
    /// </summary>
    public partial class RSMainViewWindowMark : Window
    {
        RSMainViewWindowMarkViewModel m_vm = new RSMainViewWindowMarkViewModel();

        private static RSMainViewWindowMark staticInstance = null;
        public RSMainViewWindowMark()
        {
            InitializeComponent();
            BindValue();
        }

        public static RSMainViewWindowMark GetInstance()
        {
            if (staticInstance == null)
            {
                staticInstance = new RSMainViewWindowMark();
            }
            return staticInstance;
        }
        private void BindValue()
        {
            RSBindProperty(BindingMode.TwoWay, m_vm, "MainViewWidth", this, Window.WidthProperty);
            RSBindProperty(BindingMode.TwoWay, m_vm, "MainViewHeight", this, Window.HeightProperty);
            RSBindProperty(BindingMode.OneWay, m_vm, "dLeft", this, Window.LeftProperty);
            RSBindProperty(BindingMode.OneWay, m_vm, "dTop", this, Window.TopProperty);
        }
        private void RSBindProperty(BindingMode mode, object obj, string strPath, DependencyObject objDepend, DependencyProperty dp)
        {
            Binding bind = new Binding();
            bind.Mode = mode;
            bind.Source = obj;
            bind.Path = new PropertyPath(strPath);
            BindingOperations.SetBinding(objDepend, dp, bind);
        }
        public object GetVM()
        {
            return m_vm;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            staticInstance = null;
        }   
    }
}
