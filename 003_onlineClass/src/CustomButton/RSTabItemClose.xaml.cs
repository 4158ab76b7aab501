using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace onlineClass.CustomButton
{
    /// <summary>
    /// 带图标和关闭按钮的标签页
    /// </summary>
    public partial class RSTabItemClose : TabItem
    {
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(RSTabItemClose));
        public static readonly DependencyProperty LogoIconProperty = DependencyProperty.Register("LogoIcon", typeof(ImageSource), typeof(RSTabItemClose));
        public static readonly DependencyProperty LogoIconWidthProperty = DependencyProperty.Register("LogoIconWidth", typeof(double), typeof(RSTabItemClose));
        public static readonly DependencyProperty LogoIconHeigthProperty = DependencyProperty.Register("LogoIconHeigth", typeof(double), typeof(RSTabItemClose));
        public static readonly DependencyProperty LogoPaddingProperty = DependencyProperty.Register("LogoPadding", typeof(Thickness), typeof(RSTabItemClose));
        public static readonly DependencyProperty CloseVisibilityProperty = DependencyProperty.Register("CloseVisibility", typeof(Visibility), typeof(RSTabItemClose));
        public static readonly DependencyProperty ItemMarginProperty = DependencyProperty.Register("ItemMargin", typeof(Thickness), typeof(RSTabItemClose));
        public static readonly RoutedEvent CloseItemEvent = EventManager.RegisterRoutedEvent("CloseItem", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(RSTabItemClose));

        public RSTabItemClose()
        {
            InitializeComponent();
        }

        public CornerRadius CornerRadius { get { return (CornerRadius)GetValue(CornerRadiusProperty); } set { SetValue(CornerRadiusProperty, value); } }
        public ImageSource LogoIcon { get { return (ImageSource)GetValue(LogoIconProperty); } set { SetValue(LogoIconProperty, value); } }
        public double LogoIconWidth { get { return (double)GetValue(LogoIconWidthProperty); } set { SetValue(LogoIconWidthProperty, value); } }
        public double LogoIconHeigth { get { return (double)GetValue(LogoIconHeigthProperty); } set { SetValue(LogoIconHeigthProperty, value); } }
        public Thickness LogoPadding { get { return (Thickness)GetValue(LogoPaddingProperty); } set { SetValue(LogoPaddingProperty, value); } }
        public Visibility CloseVisibility { get { return (Visibility)GetValue(CloseVisibilityProperty); } set { SetValue(CloseVisibilityProperty, value); } }
        public Thickness ItemMargin { get { return (Thickness)GetValue(ItemMarginProperty); } set { SetValue(ItemMarginProperty, value); } }

        public event RoutedEventHandler CloseItem
        {
            add { AddHandler(CloseItemEvent, value); }
            remove { RemoveHandler(CloseItemEvent, value); }
        }
    }
}
