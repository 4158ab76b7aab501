using System;
using System.ComponentModel;
using System.Windows;
using MivaTro;
using onlineClass.UserHead.Model;

namespace onlineClass.UserHead
{
    /// <summary>
    /// 意见反馈窗体
    /// </summary>
    public partial class FeedbackWin : Window
    {
        private const int MaxPics = 3;
        private string[] m_strImages = new string[MaxPics];

        public FeedbackWin()
        {
            InitializeComponent();
            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.RunMainViewWindowMarkEvent, true);
        }

        private void BtnPics_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Multiselect = true;
            dlg.Filter = "Image|*.jpg;*.jpeg;*.png;*.bmp";
            if (dlg.ShowDialog() == true)
            {
                m_strImages = new string[MaxPics];
                Array.Copy(dlg.FileNames, m_strImages, Math.Min(MaxPics, dlg.FileNames.Length));
                tbPics.Text = string.Join(";", m_strImages).Trim(';');
            }
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            RSShellData.RSFeedBackInfo info = new RSShellData.RSFeedBackInfo();
            info.strQuestionType = cbType.Text;
            info.strUserQuestion = tbQuestion.Text;
            info.strUserLine = tbContact.Text;
            info.strUserPlatform = Environment.OSVersion.ToString();
            info.strImages = m_strImages;

            FeedbackModel model = new FeedbackModel();
            bool bRet = model.SubmitFeedBack(info);
            RSMessageWindow win = new RSMessageWindow();
            win.Init(model.strRetShow, bRet, true, 1);
            win.Owner = this;
            win.ShowDialog();
            if (bRet)
            {
                Close();
            }
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.RunMainViewWindowMarkEvent, false);
            (sender as Window).Owner.Activate();
        }
    }
}
