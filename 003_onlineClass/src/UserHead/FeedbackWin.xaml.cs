using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MivaTro;
using onlineClass.CommonUserControl;
using onlineClass.UserHead.Model;

namespace onlineClass.UserHead
{
    /// <summary>
    /// 意见反馈窗体
    /// </summary>
    public partial class FeedbackWin : Window
    {
        public FeedbackWin()
        {
            InitializeComponent();
            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.RunMainViewWindowMarkEvent, true);
        }

        //删除图片: 清空该图片框
        private void Pic_BtnDelClick(object sender, MouseButtonEventArgs e)
        {
            SelectUploadImageControl pic = sender as SelectUploadImageControl;
            pic.m_CustomImage = null;
            pic.Img.Source = null;
            pic.ImgDel.Visibility = Visibility.Collapsed;
        }

        private void BtnOk_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RSShellData.RSFeedBackInfo info = new RSShellData.RSFeedBackInfo();
            info.strQuestionType = (cbType.SelectedItem as ComboBoxItem).Content.ToString();
            info.strUserQuestion = tbQuestion.RSText ?? "";
            info.strUserLine = tbContact.Text;
            info.strUserPlatform = Environment.OSVersion.ToString();
            info.strImages = SPPics.Children.OfType<SelectUploadImageControl>().Select(p => p.m_CustomImage).Where(s => s != null).ToArray();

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

        private void BtnCancel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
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
