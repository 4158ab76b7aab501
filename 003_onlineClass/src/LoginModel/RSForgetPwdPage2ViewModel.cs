/*
 * Serves the second password recovery page: it requests a phone code and sets a new password
 * through RSForgetPwdModel, which is created with this view model. A new password is checked
 * locally first and reaches the model only if it passes. Local failures are reported through
 * ReSetPwdRet; the model reports the code request through SendMobileCodeRet.
 */
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

namespace onlineClass.LoginModel
{
    class RSForgetPwdPage2ViewModel : INotifyPropertyChanged
    {
        public RSForgetPwdModel m_Model;
        public RSForgetPwdPage2ViewModel()
        {
            m_Model = new RSForgetPwdModel(this);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private string m_SendMobileCodeRet;

        public string SendMobileCodeRet
        {
            get { return m_SendMobileCodeRet; }
            set
            {
                m_SendMobileCodeRet = value;
                SetPropertyChanged("SendMobileCodeRet");
            }
        }
        private string m_ReSetPwdRet;

        public string ReSetPwdRet
        {
            get { return m_ReSetPwdRet; }
            set
            {
                m_ReSetPwdRet = value;
                SetPropertyChanged("ReSetPwdRet");
            }
        }
        private void SetPropertyChanged(string str)
        {
            if (PropertyChanged != null)
            {

                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(str));
            }
        }

        public Boolean SendMobileCode()
        {
           // Goes straight to the model with no local checks.
           return m_Model.SendMobileCode();
        }

        public Boolean ReSetNewPwd(String code,String newpwd,String ckpwd)
        {
            // When CheckPwd fails, it has already set ReSetPwdRet, so only false is returned here.
            // The code argument is never checked locally.
            if (CheckPwd(newpwd, ckpwd))
            {
                return m_Model.ReSetNewPwd(code, newpwd);
            }
            return false;
        }

        private Boolean CheckPwd(String newpwd, String ckpwd)
        {
            // Counts how many of four character classes appear: uppercase, digit, lowercase and
            // symbol.
            int has = 0;
            has += Regex.IsMatch(newpwd, "[A-Z]") ? 1 : 0;
            has += Regex.IsMatch(newpwd, "[0-9]") ? 1 : 0;
            has += Regex.IsMatch(newpwd, "[a-z]") ? 1 : 0;
            // A symbol is a printable ASCII character from '!' to '~' that is not a letter or
            // digit. Spaces and non-ASCII characters count toward none of the classes.
            has += Regex.IsMatch(newpwd, "((?=[!-~]+)[^A-Za-z0-9])") ? 1 : 0;
            // For example, 'abcDEF12' is 8 characters long with three classes and goes on to the
            // match check, while 'abcdefg1' has only two classes and gets ForgetPwdTip9.
            if (newpwd.Length >= 8 && newpwd.Length <= 16 && has >= 3)
            {
                // The confirmation is compared only after the strength rules pass, so a weak
                // password reports ForgetPwdTip9 even when the two entries differ.
                if (newpwd.Equals(ckpwd))
                {
                    return true;
                }
                else
                {
                    // 密码输入不一致
                    ReSetPwdRet = Application.Current.FindResource("ForgetPwdTip7").ToString();
                    return false;
                } 
            }
            else
            {
                // 密码不合法
                ReSetPwdRet = Application.Current.FindResource("ForgetPwdTip9").ToString();
                return false;
            }
        }
    }
}
