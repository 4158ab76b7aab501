/*
 * Window where the user writes a notice with title, organisation, text, attachments and three
 * audience check boxes, then publishes it. m_vm is the data context and holds the attachment
 * paths. On OK the fields are copied into it and validated, and each attachment is uploaded in
 * list order. The view model, the resulting file id and the audience flags then go to
 * RSNoticesModel.PublishNotice. Results and validation messages appear through CallMessageWin as
 * modal windows placed over this one.
 */
using MivaTro;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using onlineClass.MainView.ViewModel;
using onlineClass.MainView.Model;
using System.Windows.Media.Animation;
using onlineClass.SelectUserWin.ViewModel;
using onlineClass.CommonUserControl;
using onlineClass.UploadModel;
using System.Windows.Threading;

namespace onlineClass.MainView.ModularPage.Notice
{
    /// <summary>
    /// RSPublishNoticeWindow.xaml 的交互逻辑
    /// </summary>
    public partial class RSPublishNoticeWindow : Window
    {
        private RSNoticePublishViewModel m_vm = new RSNoticePublishViewModel();

        private RSNoticesModel m_Model = new RSNoticesModel();

        public RSPublishNoticeWindow()
        {
            InitializeComponent();
            this.DataContext = m_vm;
        }

        //关闭窗体
        private void ImgClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Every chosen path is appended to ObsAttItem without a duplicate check, so picking the
        /// same file twice lists it twice.
        /// </summary>
        private void labAddAttachments_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Filter = "All files (*.*)|*.*";

            dlg.Multiselect = true;

            if (dlg.ShowDialog() == true)
            {
                foreach (string name in dlg.FileNames)
                {
                    m_vm.ObsAttItem.Add(name);
                }
            }
        }

        private void _close_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Each attachment row's close image has its path string as DataContext. Remove drops
            // only the first equal entry, so duplicates go one per click.
            string info = (sender as System.Windows.Controls.Image).DataContext as string;
            m_vm.ObsAttItem.Remove(info);
        }

        private async void BtnOk_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_vm.NoticeOrg = TBOrg.Text;
            m_vm.NoticeTitle = NoticeTitle.txtWatermark.Text;

            TextRange textRange = new TextRange(NoticeContent.txtWatermark.Document.ContentStart, NoticeContent.txtWatermark.Document.ContentEnd);
            // The rich text range ends with a line break, so trailing CR and LF are cut. A box
            // holding only an empty paragraph then counts as empty for the check below.
            m_vm.NoticeContent = textRange.Text.TrimEnd('\r', '\n');

            if (string.IsNullOrEmpty(m_vm.NoticeTitle))
            {
                CallMessageWin(Application.Current.FindResource("WorkBenchNoticePublishTip1").ToString(), false);
                return;
            }
            if (string.IsNullOrEmpty(m_vm.NoticeContent))
            {
                CallMessageWin(Application.Current.FindResource("WorkBenchNoticePublishTip2").ToString(), false);
                return;
            }
            // Starts from a fresh UUID, and each upload's returned id replaces it. With
            // attachments A then B, B is uploaded under the id returned for A, and PublishNotice
            // gets the id returned for B. With no attachments the fresh UUID is passed unchanged.
            string strFileID = RSShellFun.NewUUID();
            foreach (string strAttItem in m_vm.ObsAttItem)
            {
                RSUploadModel uploadModel = new RSUploadModel();
                RSShellData.fileInfo uploadOkInfo = uploadModel.RSUploadRes(strAttItem, strFileID, null);
                if(uploadOkInfo != null)
                {
                    strFileID = uploadOkInfo.m_strid;
                }
                else
                {
                    // One failed upload stops here, before PublishNotice is called.
                    CallMessageWin(Application.Current.FindResource("WorkBenchNoticePublishRet").ToString(), false);
                    return;
                }
            } 

            // The order is teacher, student, parent. IsChecked.Value throws if a box is in its
            // null (indeterminate) state.
            bool[] bclasss = new bool[] { _ckTeacher.IsChecked.Value, _ckStudent.IsChecked.Value, _ckParent.IsChecked.Value };
             //发布消息
            if (await m_Model.PublishNotice(m_vm, strFileID, bclasss))
            {
                CallMessageWin(Application.Current.FindResource("WorkBenchNoticePublishRetSucc").ToString(), true);
                // The window closes only on success, so after a failure the entered text stays for
                // another try.
                this.Close();
            }
            else
            {
                CallMessageWin(Application.Current.FindResource("WorkBenchNoticePublishRet").ToString(), false);
            }
        }

        private void BtnCancel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Centres the message horizontally over this window. For example, Left 100, Width 800 and
        /// a message width of 400 give Left 300. Top is taken from Owner, so Owner must be set
        /// before this is called.
        /// </summary>
        public void CallMessageWin(string content, bool ret)
        {
            RSMessageWindow messageWin = new RSMessageWindow();
            string comment = content;
            messageWin.Init(comment, ret, true, 1);
            messageWin.Left = this.Left + (this.Width - messageWin.Width) / 2;
            messageWin.Top = this.Owner.Top + 20;
            messageWin.ShowDialog();
        }

        private void _top_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }
    }
}
