/*
 * Handles start-up notifications by running model work on background STA threads. One thread
 * checks for an update; the other loads the app run type and permissions. The run-type command
 * waits with Join for its thread, while the update check runs without blocking the caller. When an
 * update exists and the user agrees, the updater is launched with the model's update URL and the
 * process exits.
 */
using System;
using System.Threading;
using onlineClass.PreRunAppModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace onlineClass.Controller
{
    public class RSPreRunAppController : IReceiveNotifyInterface
    {
        /// <summary>
        /// CmdAppCheckUpdata returns at once. CmdRunAppType blocks the caller until GetAppRunType
        /// and Get3ClassSomePermission have both returned.
        /// </summary>
        public void HandleNotify(RSShellData.AppNotifyCmd cmd, object obj)
        {
            if (cmd == RSShellData.AppNotifyCmd.CmdAppCheckUpdata)
            {
                Thread m_ThreadRunInRule = new Thread(RunUpdate);
                m_ThreadRunInRule.IsBackground = true;
                m_ThreadRunInRule.SetApartmentState(ApartmentState.STA);
                m_ThreadRunInRule.Start();
            }else if(cmd == RSShellData.AppNotifyCmd.CmdRunAppType)
            {
                Thread m_RunAppType = new Thread(GetAppType);
                m_RunAppType.IsBackground = true;
                m_RunAppType.SetApartmentState(ApartmentState.STA);
                m_RunAppType.Start();
                m_RunAppType.Join();

            }
        }
        public void GetAppType(Object data)
        {
            model.GetAppRunType();
            model.Get3ClassSomePermission();
        }
        /// <summary>
        /// One model object is shared by both threads.
        /// </summary>
        RSPreRunAppModel model = new RSPreRunAppModel();
        public void RunUpdate(Object data)
        {
            // The check result is stored globally and reported to the app controller before any
            // dialog appears.
            bool bupdata = model.CheckUpdate();
            RSShellData.g_bCanUpdata = bupdata;
            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppCheckUpdataRetEvent,bupdata);
            if (bupdata) {          
                // Both versions are divided by 100 with integer division. For example, 30205 and
                // 30105 become 302 and 301, a difference of 1.
                int iver = model.m_iUpdateVersion / 100;
                int iver1 = int.Parse(RSShellData.g_AppVersion) / 100;
                RSMessageBoxNormalChanelOk temp = new RSMessageBoxNormalChanelOk();
                temp.getViewModel().strTitle = Application.Current.FindResource("MessageBoxUploadTitle").ToString();
                temp.getViewModel().strBtnOk = Application.Current.FindResource("UpdateBtnOk").ToString();
                temp.getViewModel().strBtnCencel = Application.Current.FindResource("UpdateBtnCancel").ToString();
                // m_updateType 0 shows UpdateTip and any other value shows UpdateTip2; the same
                // value later decides what a refusal does.
                if (model.m_updateType == 0)
                {
                    temp.getViewModel().strContent = Application.Current.FindResource("UpdateTip").ToString();
                }else
                {
                    temp.getViewModel().strContent = Application.Current.FindResource("UpdateTip2").ToString();
                }
                temp.getViewModel().ImgLogoVisibility = Visibility.Visible;
                temp.getViewModel().strImgLogoPath = "../Image/Res/Imglogo.png";
                //窗口设置为置顶
                temp.Topmost = true;
                // ShowDialog blocks this worker thread until the user answers, and its result
                // replaces bupdata.
                bupdata = temp.ShowDialog().Value;
                if(bupdata == false )
                {
                    // With update type 0, a refusal just returns and the application keeps
                    // running.
                    if(model.m_updateType == 0)
                    {
                        return;
                    }else
                    {
                        Application.Current.Dispatcher.Invoke(() => Application.Current.Shutdown());
                        if(iver-iver1 <= 1)
                            return;
                        Application.Current.Dispatcher.Invoke(() => Application.Current.Shutdown());
                    }
                    
                }
                UInt32 fMask = 0x40;

                Win32Api.Shellexecuteinfo ExecuteInfo = new Win32Api.Shellexecuteinfo();
                // cbSize must hold the size of the structure, as ShellExecuteEx requires.
                ExecuteInfo.cbSize = System.Runtime.InteropServices.Marshal.SizeOf(ExecuteInfo);
                ExecuteInfo.lpVerb = "open";
                ExecuteInfo.lpFile = "IQUpdate.exe";
                ExecuteInfo.nShow = 5;
                ExecuteInfo.fMask = fMask;
                // The update URL is passed to IQUpdate.exe as its only argument.
                ExecuteInfo.lpParameters = string.Format("{0}", model.m_strUpdateUrl);
                Win32Api.ShellExecuteEx(ref ExecuteInfo);                
                // Ends the process with exit code 0 right after the launch, without waiting for
                // the updater.
                System.Environment.Exit(0);
            }
        }
    }
}
