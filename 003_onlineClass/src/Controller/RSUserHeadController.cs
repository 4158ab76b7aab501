/*
 * Turns user-menu notifications into actions. A CmdUserHeadFun payload is a boxed int menu index,
 * and each index either opens a child window owned by the window given to SetOwnerWin or asks the
 * app controller to log out or exit. A CmdAppCheckUpdataRet payload is a boxed bool, forwarded to
 * the About window most recently opened through this controller. SetOwnerWin should run before any
 * menu command, because otherwise the child windows get a null Owner.
 */
using System.Windows;

namespace onlineClass.Controller
{
    /// <summary>
    /// 功能入口数据控制器
    /// </summary>
    public class RSUserHeadController : IReceiveNotifyInterface
    {
        /// <summary>
        /// 菜单命令集合
        /// </summary>
        private enum UserHeadCmd
        {
            /// <summary>
            /// Indexes map to RunFunction cases: NewWin is -1 and does nothing, then UserInfo 0,
            /// UserPwd 1, Feedback 2, AboutUs 3, SwitchAccount 4, ExitApp 5. For example, index 4
            /// triggers a logout.
            /// </summary>
            NewWin = -1,
            UserInfo = 0,
            UserPwd,
            Feedback,
            AboutUs,
            SwitchAccount,
            ExitApp,
        }

        /// <summary>
        /// 关于我们
        /// </summary>
        onlineClass.UserHead.AboutUSWin m_About;
        /// <summary>
        /// 所属窗口
        /// </summary>
        Window m_OwnerWin;

        /// <summary>
        /// 构造函数
        /// </summary>
        public RSUserHeadController()
        {
        }

        /// <summary>
        /// 设置 所属窗口
        /// </summary>
        /// <param name="win">所属窗口</param>
        public void SetOwnerWin(Window win)
        {
            m_OwnerWin = win;
        }

        /// <summary>
        /// 处理接受来自应用运行控制器的命令
        /// </summary>
        /// <param name="cmd">命令</param>
        /// <param name="obj">数据对象</param>
        public void HandleNotify(RSShellData.AppNotifyCmd cmd, object obj)
        {
            if (cmd == RSShellData.AppNotifyCmd.CmdUserHeadFun)
            {
                // The unboxing cast requires the payload to be a boxed int; any other type throws
                // InvalidCastException.
                RunFunction((int)obj);
            }

            if (cmd == RSShellData.AppNotifyCmd.CmdAppCheckUpdataRet)
            {
                // The update-check result is ignored until the About window has been opened at
                // least once; after that it goes to the latest instance, even if that window has
                // since been closed.
                if (m_About != null)
                {
                    m_About.UpdataRet((bool)obj);
                }
            }
        }


        /// <summary>
        /// 执行菜单命令
        /// </summary>
        /// <param name="index">菜单idnex</param>
        private void RunFunction(int index)
        {
            switch (index)
            {
                case (int)UserHeadCmd.NewWin:
                    break;
                case (int)UserHeadCmd.UserInfo:
                    {
                        onlineClass.UserHead.ChangeUserInfoWindow win = new onlineClass.UserHead.ChangeUserInfoWindow();
                        win.Owner = m_OwnerWin;
                        win.Topmost = true;
                        win.Show();
                        win.Activate();
                        break;
                    }
                case (int)UserHeadCmd.UserPwd:
                    {
                        onlineClass.UserHead.ChangePassword win = new onlineClass.UserHead.ChangePassword();
                        win.Owner = m_OwnerWin;
                        win.Topmost = true;
                        win.Show();
                        win.Activate();
                        break;
                    }
                case (int)UserHeadCmd.Feedback:
                    {
                        onlineClass.UserHead.FeedbackWin win = new onlineClass.UserHead.FeedbackWin();
                        win.Owner = m_OwnerWin;
                        win.Topmost = true;
                        win.Show();
                        win.Activate();
                        break;
                    }
                case (int)UserHeadCmd.AboutUs:
                    {
                        // Each AboutUs selection creates a new window and replaces the stored
                        // reference, so only the newest instance receives update results. Unlike
                        // the other windows, it is not set Topmost.
                        m_About = new UserHead.AboutUSWin();
                        m_About.Owner = m_OwnerWin;
                        m_About.Show();
                        m_About.Activate();
                        break;
                    }
                case (int)UserHeadCmd.SwitchAccount:
                    {
                        // Invoke runs synchronously on the UI thread. Auto-start is undone and the
                        // XML settings are written before LogoutEvent is raised, so the saved
                        // configuration reflects the switch before logout handling begins.
                        App.Current.Dispatcher.Invoke(() =>
                        {
                            RSXMLClass.UndoAutoStart();
                            RSXMLClass.RSXmlWrite();
                            (App.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.LogoutEvent, null);
                        });
                        break;
                    }
                case (int)UserHeadCmd.ExitApp:
                    {
                        App.Current.Dispatcher.Invoke(() =>
                        {
                            (App.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.NotifyIconMenuCloseEvent, null);
                        });
                        break;
                    }
                // Unknown indexes, including anything outside -1 to 5, are ignored silently.
                default:
                    break;
            }
        }
    }
}
