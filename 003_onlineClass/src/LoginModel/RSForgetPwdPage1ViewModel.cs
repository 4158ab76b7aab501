/*
 * Checks an account name on the first password recovery page before handing it to
 * RSForgetPwdModel, and reports local rejections through CheckAccountRet so bound views can show
 * the localized message. The model is created with this instance passed in.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace onlineClass.LoginModel
{
    class RSForgetPwdPage1ViewModel : INotifyPropertyChanged
    {
        public RSForgetPwdModel m_Model;
        public RSForgetPwdPage1ViewModel()
        {
            m_Model = new RSForgetPwdModel(this);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private string m_CheckAccountRet;

        public string CheckAccountRet
        {
            get { return m_CheckAccountRet; }
            set
            {
                m_CheckAccountRet = value;
                SetPropertyChanged("CheckAccountRet");
            }
        }
        private void SetPropertyChanged(string str)
        {
            if (PropertyChanged != null)
            {

                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(str));
            }
        }
        public Boolean CheckAccount(String strAccount)
        {
            // An account that contains the ForgetPwdTip2 resource text is rejected with that same
            // text as the message, and the model is not asked.
            if (strAccount.Contains(Application.Current.FindResource("ForgetPwdTip2").ToString()))
            {
                // 账号不合法
                CheckAccountRet = Application.Current.FindResource("ForgetPwdTip2").ToString();
                return false;
            }
            else
            {
                // Both bounds are inclusive. For example, 'abc12' (5 characters) gets
                // ForgetPwdTip8, while 'abc123' (6) goes to the model, whose result is returned
                // unchanged.
                if (strAccount.Length >= 6 && strAccount.Length <= 16)
                {
                    return m_Model.CheckAccount(strAccount);
                }
                else
                {
                    // 账号长度不合法
                    CheckAccountRet = Application.Current.FindResource("ForgetPwdTip8").ToString();
                    return false;
                }
            }
        }  
    }
}
