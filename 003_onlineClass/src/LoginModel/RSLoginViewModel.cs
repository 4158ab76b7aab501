/*
 * Checks that both sign-in fields are filled before handing them to RSLoginModel, and publishes a
 * localized error through LoginRet, which raises PropertyChanged for bound views.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace onlineClass.LoginModel
{
    class RSLoginViewModel: INotifyPropertyChanged
    {
        public RSLoginViewModel()
        {
            m_LoginModel = new RSLoginModel(this);
        }

        private RSLoginModel m_LoginModel;
        public event PropertyChangedEventHandler PropertyChanged;

        private string m_LoginRet;

        public string LoginRet
        {
            get { return m_LoginRet; }
            set
            {
                m_LoginRet = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("LoginRet"));
                }
            }
        }

        public Boolean AccountLogin(String user,String pwd)
        {
            // Null and empty strings are treated alike: if either field is missing, LoginRet is
            // set to LoginErrorNull and the model is not called.
            if (String.IsNullOrEmpty(user) || String.IsNullOrEmpty(pwd))
            {
                String strLog = Application.Current.FindResource("LoginErrorNull").ToString();
                LoginRet = strLog;
                return false;
            }
            // Only non-empty pairs reach the model, and its result is returned unchanged. No
            // length or character rules are applied at sign-in.
            return m_LoginModel.AccountLogin(user, pwd);
        }
    }
}
