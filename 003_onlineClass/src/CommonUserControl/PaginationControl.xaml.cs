using System;
using System.Windows;
using System.Windows.Controls;

namespace onlineClass.CommonUserControl
{
    /// <summary>
    /// PaginationControl.xaml 的交互逻辑:翻页,页码由按钮改变时发出PageChanged
    /// </summary>
    public partial class PaginationControl : UserControl
    {
        public event EventHandler<PageChangedEventArgs> PageChanged;

        public static readonly DependencyProperty PageProperty = DependencyProperty.Register(
            "Page", typeof(int), typeof(PaginationControl), new PropertyMetadata(1));//当前页

        public int Page
        {
            get { return (int)GetValue(PageProperty); }
            set { SetValue(PageProperty, value); }
        }

        public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register(
            "PageCount", typeof(int), typeof(PaginationControl), new PropertyMetadata(1));//总页数

        public int PageCount
        {
            get { return (int)GetValue(PageCountProperty); }
            set { SetValue(PageCountProperty, value); }
        }

        public static readonly DependencyProperty RecordCountProperty = DependencyProperty.Register(
            "RecordCount", typeof(int), typeof(PaginationControl), new PropertyMetadata(0));//总条数

        public int RecordCount
        {
            get { return (int)GetValue(RecordCountProperty); }
            set { SetValue(RecordCountProperty, value); }
        }

        public PaginationControl()
        {
            InitializeComponent();
        }

        private void BtnPrev_Click(object sender, RoutedEventArgs e)
        {
            GoToPage(Page - 1);
        }

        private void BtnNext_Click(object sender, RoutedEventArgs e)
        {
            GoToPage(Page + 1);
        }

        private void GoToPage(int page)
        {
            if (page < 1 || page > Math.Max(PageCount, 1) || page == Page)
            {
                return;
            }
            Page = page;
            if (PageChanged != null)
            {
                PageChanged(this, new PageChangedEventArgs(page));
            }
        }
    }
}
