/*
 * Runs the QR-code login view: it exposes the QR image, its expiry time and the auto-login choice
 * as properties that raise change notifications, and it passes fetching, scan checks and account
 * login to an RSQRLoginModel built with this instance. A successful image fetch starts a
 * one-second timer. On each tick the model is asked whether the code was scanned. On success the
 * auto-login flag and settings are written, login success is reported to the app controller, and
 * the timer is dropped. QRexpired halts polling and keeps the timer object.
 */
using onlineClass.LoginModel;
using System;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows;

namespace onlineClass.LoginModel
{
    class RSQRLoginViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private System.Windows.Threading.DispatcherTimer m_dispatcherTimer;
        private RSQRLoginModel m_QRLoginModel;

        // 二维码图片
        private ImageSource m_QRImage;
        public ImageSource QRImage
        {
            get { return m_QRImage;}
            set
            {
                m_QRImage = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("QRImage"));
                }
            }
        }

        // 二维码过期时间
        private int m_iExpiredTime;
        public int iExpiredTime { 
            get {return m_iExpiredTime; }
            set 
            {
                m_iExpiredTime = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("iExpiredTime"));
                }
            }
        }

        // 是否支持自动登录
        private bool m_bAutoLogin;
        public bool bAutoLogin
        {
            get { return m_bAutoLogin; }
            set
            {
                m_bAutoLogin = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("bAutoLogin"));
                }
            }
        }

        // 构造
        public RSQRLoginViewModel()
        {
            m_QRLoginModel = new RSQRLoginModel(this);
        }

        //  获取二维码图片
        public bool GetQRImage()
        {
            bool _result = m_QRLoginModel.GetQRCodeImage();
            if (_result)
            {
                // Polling starts only after an image was fetched; if the fetch fails no timer
                // exists, so QRexpired does nothing.
                StartTimer();
            }
            return _result;
        }

        /** @brief 二维码自动登录
         */
        public bool AutoQRLogin(string user, string pwd)
        {
            bool _result = m_QRLoginModel.AccountLogin(user, pwd);
            if (_result)
            {
                (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.LoginSuccessEvent, null);
                RSXMLClass.RSXmlWrite();
            }

            return _result;
        }
        // 扫描二维码结果
        public void StartTimer()
        {
            m_dispatcherTimer = new System.Windows.Threading.DispatcherTimer();
            m_dispatcherTimer.Tick += new EventHandler(QRScanRetTimer);
            // The TimeSpan arguments are days, hours, minutes and seconds, so the scan result is
            // checked once per second.
            m_dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 1);
            m_dispatcherTimer.Start();
        }

        private void QRScanRetTimer(object sender, EventArgs e)
        {
            if (m_QRLoginModel.GetQRScanRet())
            {
                // The flag is stored as 1 or 0, taken from the checkbox value at the moment the
                // scan succeeds.
                if (m_bAutoLogin)
                {
                    RSXMLClass.ibQRAutoLogin = 1;
                }
                else
                {
                    RSXMLClass.ibQRAutoLogin = 0;
                }

                //下次启动默认扫码页
                RSShellData.g_iMainPage = 1;
                RSXMLClass.RSXmlWrite();
                (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.LoginSuccessEvent,null);

                // Clearing the field after stopping means later QRexpired calls see null and do
                // nothing.
                m_dispatcherTimer.Stop();
                m_dispatcherTimer = null;
			}
        }

        public void QRexpired()
        {
            // IsEnabled is false if the timer has already stopped, so stopping it again is
            // skipped.
            if (m_dispatcherTimer != null && m_dispatcherTimer.IsEnabled)
            {
                m_dispatcherTimer.Stop();
            }
        }   
    }
}
