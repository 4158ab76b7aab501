/*
 * View model for a small control window of check boxes, whose state is kept in a FrogWinData
 * instance. Every property reads and writes that object and raises a change notification on each
 * set, even when the value is unchanged. The constructor wires each command to a handler that
 * passes the matching check box state to App.MainController. The three video-source commands all
 * go through GetLiveViewWinCount, which sends all three states together. SetCameraCheckBox aligns
 * those three check boxes with the device flags in RSShellData.g_devinfo.
 */
using System;
using MivaTro.Model;
using System.Windows;
using System.Runtime.CompilerServices;


namespace MivaTro.ViewModel
{
    /// <summary>
    /// 直播Frog小互动窗口的ViewModel
    /// </summary>
    public class FrogWinViewModel : NotificationBase
    {
        #region  属性
        /// <summary>
        /// FrogWinData数据类
        /// </summary>
        public FrogWinData m_FrogWinData = new FrogWinData();

        /// <summary>
        /// 直播人气
        /// </summary>
        public string LivePopularityCount
        {
            get
            {
                return m_FrogWinData.LivePopularityCount;
            }
            set
            {
                // Assigning fields of m_FrogWinData directly skips this notification, so bound
                // controls update only when changes go through these properties.
                m_FrogWinData.LivePopularityCount = value;
                RaisePropertyChanged("LivePopularityCount");
            }
        }
        /// <summary>
        /// 传屏checkbox选中的值
        /// </summary>
        public bool CBScreenChecked
        {
            get
            {
                return m_FrogWinData.CBScreenChecked;
            }
            set
            {
                m_FrogWinData.CBScreenChecked = value;
                RaisePropertyChanged("CBScreenChecked");
            }
        }
        /// <summary>
        /// 业务摄像头checkbox选中的值
        /// </summary>
        public bool CBInCameraChecked
        {
            get
            {
                return m_FrogWinData.CBInCameraChecked;
            }
            set
            {
                m_FrogWinData.CBInCameraChecked = value;
                RaisePropertyChanged("CBInCameraChecked");
            }
        }
        /// <summary>
        /// 三说摄像头checkbox选中的值
        /// </summary>
        public bool CBOutCameraChecked
        {
            get
            {
                return m_FrogWinData.CBOutCameraChecked;
            }
            set
            {
                m_FrogWinData.CBOutCameraChecked = value;
                RaisePropertyChanged("CBOutCameraChecked");
            }
        }
        /// <summary>
        /// 传屏checkbox失效的值
        /// </summary>
        public bool CBScreenEnable
        {
            get
            {
                return m_FrogWinData.CBScreenEnable;
            }
            set
            {
                m_FrogWinData.CBScreenEnable = value;
                RaisePropertyChanged("CBScreenEnable");
            }
        }
        /// <summary>
        /// 业务摄像头checkbox失效的值
        /// </summary>
        public bool CBInCameraEnable
        {
            get
            {
                return m_FrogWinData.CBInCameraEnable;
            }
            set
            {
                m_FrogWinData.CBInCameraEnable = value;
                RaisePropertyChanged("CBInCameraEnable");
            }
        }
        /// <summary>
        /// 三说摄像头checkbox失效的值
        /// </summary>
        public bool CBOutCameraEnable
        {
            get
            {
                return m_FrogWinData.CBOutCameraEnable;
            }
            set
            {
                m_FrogWinData.CBOutCameraEnable = value;
                RaisePropertyChanged("CBOutCameraEnable");
            }
        }
        /// <summary>
        /// 美颜checkbox选中的值
        /// </summary>
        public bool cbBeautyChecked
        {
            get
            {
                return m_FrogWinData.cbBeautyChecked;
            }
            set
            {
                m_FrogWinData.cbBeautyChecked = value;
                RaisePropertyChanged("cbBeautyChecked");
            }
        }
        /// <summary>
        /// 聊天checkbox选中的值
        /// </summary>
        public bool cbChatChecked
        {
            get
            {
                return m_FrogWinData.cbChatChecked;
            }
            set
            {
                m_FrogWinData.cbChatChecked = value;
                RaisePropertyChanged("cbChatChecked");
            }
        }
        /// <summary>
        /// 直播软件checkbox选中的值
        /// </summary>
        public bool cbTalleNixChecked
        {
            get
            {
                return m_FrogWinData.cbTalleNixChecked;
            }
            set
            {
                m_FrogWinData.cbTalleNixChecked = value;
                RaisePropertyChanged("cbTalleNixChecked");
            }
        }
        /// <summary>
        /// 二维码checkbox选中的值
        /// </summary>
        public bool cbQRCodeChecked
        {
            get
            {
                return m_FrogWinData.cbQRCodeChecked;
            }
            set
            {
                m_FrogWinData.cbQRCodeChecked = value;
                RaisePropertyChanged("cbQRCodeChecked");
            }
        }

        /// <summary>
        /// Frog按钮状态
        /// </summary>
        public bool MenuOpen
        {
            get
            {
                return m_FrogWinData.MenuOpen;
            }
            set 
            {
                m_FrogWinData.MenuOpen = value;
                RaisePropertyChanged("MenuOpen");
            }
        }
        #endregion

        #region UI_Command绑定
        /// <summary>
        /// 聊天监控的点击事件
        /// </summary>
        public CustomCommand CbChatClickCommand { get; set; }
        /// <summary>
        /// 美颜点击的事件
        /// </summary>
        public CustomCommand CbBeautyClickCommand { get; set; }
        /// <summary>
        /// 直播软件的点击事件
        /// </summary>
        public CustomCommand CbTalleNixClickCommand { get; set; }
        /// <summary>
        /// 二维码的点击事件
        /// </summary>
        public CustomCommand CbQRCodeClickCommand { get; set; }
        /// <summary>
        /// 传屏的点击事件
        /// </summary>
        public CustomCommand CbScreenClickCommand { get; set; }
        /// <summary>
        /// 业务摄像头的点击事件
        /// </summary>
        public CustomCommand CbInCameraClickCommand { get; set; }
        /// <summary>
        /// 三说摄像头的点击事件
        /// </summary>
        public CustomCommand CbOutCamerClickCommand { get; set; }
        /// <summary>
        /// 退出的点击事件
        /// </summary>
        public CustomCommand CbExitClickCommand { get; set; }

        /// <summary>
        /// 美颜点击事件的Excute方法
        /// </summary>
        /// <param name="param">参数</param>
        public void CbBeautyClickExcute(object param)
        {
            // Ignores param and reads cbBeautyChecked instead, so it depends on the check box
            // binding having written the new state before the command runs.
            App app1 = System.Windows.Application.Current as App;
            app1.MainController.OnSecLiveFaceBeautfy(cbBeautyChecked); 
        }
        #endregion
        /// <summary>
        /// 构造方法
        /// </summary>
        public FrogWinViewModel()
        {  
            // Every command uses CanExcute, which always returns true, so every bound control
            // stays enabled whatever the state.
            CbBeautyClickCommand = new CustomCommand();
            CbBeautyClickCommand.ExecuteAction = CbBeautyClickExcute;
            CbBeautyClickCommand.CanExecuteAction = CanExcute;

            CbChatClickCommand = new CustomCommand();
            CbChatClickCommand.ExecuteAction = CbChatClickExcute;
            CbChatClickCommand.CanExecuteAction = CanExcute;

            CbTalleNixClickCommand = new CustomCommand();
            CbTalleNixClickCommand.ExecuteAction = CbTalleNixClickExcute;
            CbTalleNixClickCommand.CanExecuteAction = CanExcute;

            CbQRCodeClickCommand = new CustomCommand();
            CbQRCodeClickCommand.ExecuteAction = CbQRCodeClickExcute;
            CbQRCodeClickCommand.CanExecuteAction = CanExcute;

            CbScreenClickCommand = new CustomCommand();
            CbScreenClickCommand.ExecuteAction = CbScreenClickExcute;
            CbScreenClickCommand.CanExecuteAction = CanExcute;

            CbInCameraClickCommand = new CustomCommand();
            CbInCameraClickCommand.ExecuteAction = CbInCameraClickExcute;
            CbInCameraClickCommand.CanExecuteAction = CanExcute;

            CbOutCamerClickCommand = new CustomCommand();
            CbOutCamerClickCommand.ExecuteAction = CbOutCamerClickExcute;
            CbOutCamerClickCommand.CanExecuteAction = CanExcute;

            CbExitClickCommand = new CustomCommand();
            CbExitClickCommand.ExecuteAction = CbExitClickExcute;
            CbExitClickCommand.CanExecuteAction = CanExcute;
           

            // Initial state before any device check: all three sources checked and enabled, only
            // the live-software option on among the extra panels, and the menu closed. These
            // values go through the setters, so each one raises a notification.
            LivePopularityCount = "4396+";
            CBInCameraChecked = true;
            CBOutCameraChecked = true;
            CBScreenChecked = true;
            cbBeautyChecked = false;
            cbChatChecked = false;
            cbTalleNixChecked = true;
            cbQRCodeChecked = false;
            CBInCameraEnable = true;
            CBOutCameraEnable = true;
            CBScreenEnable = true;

            MenuOpen = false;
        }
        /// <summary>
        /// 设置checkbox的checked和enable状态
        /// </summary>
        public void SetCameraCheckBox()
        {
            // Each source's Checked and Enable values follow the same device flag. A missing
            // device therefore cannot be selected, while a present one is forced back to checked
            // even if the user had cleared it. This method does not itself request the live view
            // windows.
            if (RSShellData.g_devinfo.bCamera)
            {
                CBInCameraChecked = true;
                CBInCameraEnable = true;
            }
            else
            {
                CBInCameraChecked = false;
                CBInCameraEnable = false;
            }

            if (RSShellData.g_devinfo.bOutCamera)
            {
                CBOutCameraChecked = true;
                CBOutCameraEnable = true;
            }
            else
            {
                CBOutCameraChecked = false;
                CBOutCameraEnable = false;
            }

            if(RSShellData.g_devinfo.bDesktop)
            {
                CBScreenChecked = true;
                CBScreenEnable = true;
            }
            else
            {
                CBScreenChecked = false;
                CBScreenEnable = false;
            }
        }
        /// <summary>
        /// CanExcute
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public bool CanExcute(object param)
        {
            return true;
        }
        /// <summary>
        /// 点击聊天监控事件的Excute方法
        /// </summary>
        /// <param name="param"></param>
        public void CbChatClickExcute(object param)
        {
            App app1 = System.Windows.Application.Current as App;
            // Shows or hides the chat window according to the state the click just set.
            app1.MainController.ShowIMWin(cbChatChecked);
        }
        /// <summary>
        /// 点击直播软件事件的Excute方法
        /// </summary>
        /// <param name="param"></param>
        public void CbTalleNixClickExcute(object param)
        {
            App app1 = System.Windows.Application.Current as App;
            // Convert.ToInt32 maps the check state to an integer, true to 1 and false to 0,
            // because TalleNixShow takes a number.
            app1.MainController.TalleNixShow(Convert.ToInt32(cbTalleNixChecked));
        }
        /// <summary>
        /// 点击二维码事件的Excute方法
        /// </summary>
        /// <param name="param"></param>
        public void CbQRCodeClickExcute(object param)
        {
            App app1 = System.Windows.Application.Current as App;
            // Passes the QR code check box state through in the same way.
            app1.MainController.ShowQRCodeWin(cbQRCodeChecked);
        }
        /// <summary>
        /// 通知创建LiveViewWindow数量
        /// </summary>
        public void GetLiveViewWinCount()
        {
            App app1 = System.Windows.Application.Current as App;
            // All three windows are requested together from the current flags, so the controller
            // receives the full set whichever box changed. For example, unchecking the screen box
            // with both cameras on sends false, true, true.
            app1.MainController.CreateMainLiveViewWindow(CBScreenChecked);
            app1.MainController.CreateSecLiveViewWindow(CBInCameraChecked);
            app1.MainController.CreateThirdLiveViewWindow(CBOutCameraChecked);

        }
        /// <summary>
        /// 点击传屏事件的Excute方法
        /// </summary>
        /// <param name="param"></param>
        public void CbScreenClickExcute(object param)
        {
            // The three source handlers share this path, so they differ only in which flag the
            // click changed.
            GetLiveViewWinCount();
        }
        /// <summary>
        /// 点击业务摄像头事件的Excute方法
        /// </summary>
        /// <param name="param"></param>
        public void CbInCameraClickExcute(object param)
        {
            GetLiveViewWinCount();
        }
        /// <summary>
        /// 点击三说摄像头事件的Excute方法
        /// </summary>
        /// <param name="param"></param>
        public void CbOutCamerClickExcute(object param)
        {
            GetLiveViewWinCount();
        }
        /// <summary>
        /// 点击退出事件的Excute方法
        /// </summary>
        /// <param name="param"></param>
        public void CbExitClickExcute(object param)
        {           
            // Closes the menu through the property so the bound view is notified before
            // MivaTroClose is called.
            MenuOpen = false;
            App app1 = System.Windows.Application.Current as App;

            app1.MainController.MivaTroClose();
        }       
    }
}
