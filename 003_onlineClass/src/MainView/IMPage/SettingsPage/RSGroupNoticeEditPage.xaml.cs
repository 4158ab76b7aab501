/*
 * Page for writing a group notice in a rich text box, reporting its outcome to a host page only
 * through events. Confirming copies the typed plain text into the confirm button's
 * RSGroupNoticeItemViewModel and then raises SendPublishClick, so subscribers can read the
 * finished text from that view model. The back label raises BackClick, while cancel and the close
 * image just collapse the page themselves.
 */
using onlineClass.MainView.IMPage.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace onlineClass.MainView.IMPage.SettingsPage
{
    /// <summary>
    /// RSGroupNoticeEditPage.xaml 的交互逻辑
    /// </summary>
    public partial class RSGroupNoticeEditPage : Page
    {
        public delegate void GroupNoticePublishSendButtonClickedHandle(object sender, MouseButtonEventArgs e);

        /// <summary>
        /// Raised by BtnOk after the notice text has been stored; the sender is the confirm Border,
        /// whose DataContext holds the updated item.
        /// </summary>
        public event GroupNoticePublishSendButtonClickedHandle SendPublishClick;
        /// <summary>
        /// 回退按钮事件句柄
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void BackButtonClickedHandle(object sender, MouseButtonEventArgs e);
        /// <summary>
        /// 回退按钮事件
        /// </summary>
        public event BackButtonClickedHandle BackClick;

        public RSGroupNoticeEditPage()
        {
            InitializeComponent();
        }

        private void ImgBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void ImgClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void labBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the event handled first stops the click from bubbling to parent elements
            // before the host's back logic runs.
            e.Handled = true;
            //回退函数
            if (BackClick != null)
            {
                BackClick(sender, e);
            };        
        }

        private void BtnCancel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Visibility = System.Windows.Visibility.Collapsed;
        }

        private void BtnOk_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Spans the whole FlowDocument, so Text is the plain text of every paragraph; the
            // trailing carriage returns and line feeds it adds are trimmed on the next line. For
            // example, "Exam on Friday\r\n" is stored as "Exam on Friday". That line also casts
            // the sender to Border and its DataContext to RSGroupNoticeItemViewModel, so the
            // handler must be wired to a Border bound to such an item.
            TextRange tr = new TextRange(RTB_Input.Document.ContentStart, RTB_Input.Document.ContentEnd);
            (((sender as Border).DataContext) as RSGroupNoticeItemViewModel).NoticeContent=tr.Text.TrimEnd('\r', '\n');
            if (SendPublishClick != null)
            {
                SendPublishClick(sender, e);
            };
            // Set after subscribers have run, so the click still does not reach parent elements
            // once publishing has been requested.
            e.Handled = true;
        }

        private void ImgClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Visibility = System.Windows.Visibility.Collapsed;
        }
    }
}
