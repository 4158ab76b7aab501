/*
 * Routes application notification commands to the login window and to a security verification
 * dialog that shares one view model. Login success hides the window and sets a flag; app close
 * disposes the tray icon and closes the window; show-window reopens the login page only while that
 * flag is false. A safety-begin command picks a model type from the info's assessment project
 * string, sets which panels of the shared view model are visible, and covers the login window with
 * a mask that owns the dialog. A safety-end command closes the dialog, updates the login page,
 * removes the mask and reactivates the login window.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace onlineClass.Controller
{
    public class RSLoginController : IReceiveNotifyInterface
    {
        /// <summary>
        /// Held as object and cast to Window or MainWindow at each use; only the one-argument
        /// constructor sets it, so every command except auto-login needs that constructor.
        /// </summary>
        private System.Object m_LoginWindow;
        /// <summary>
        /// Set on login success and cleared on app close; CmdShowWindow reads it so a logged-in
        /// user's hidden window is not brought back.
        /// </summary>
        private Boolean     m_bLogin;


        private LoginPage.Safety.RSSecurityWindow                   m_RSSecurityWin;
        /// <summary>
        /// Obtained from the singleton security window; each model built below is bound to this
        /// same view model, so the visibility flags set per case decide which panel the one window
        /// shows.
        /// </summary>
        private LoginPage.Safety.RSSecurityWindowViewModel          m_vm;
        /// <summary>
        /// Replaced by each verification case, and also by RunAutoLogin on its own thread;
        /// ImageCodeVerifyError reuses whatever model the previous call left here.
        /// </summary>
        private LoginPage.Safety.RSSecurityWindowModelBase          m_model;

        private MessageBoxViewMark.RSMainViewWindowMark             m_Mark;

        public RSLoginController()
        {
            
        }
        public RSLoginController(object win)
        {
            m_LoginWindow = win;
        }
        public void HandleNotify(RSShellData.AppNotifyCmd cmd, object obj)
        {
            if (cmd == RSShellData.AppNotifyCmd.CmdLoginSuccess)
            {
                m_bLogin = true;
                ((Window)m_LoginWindow).Hide();
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdCloseApp)
            {
                m_bLogin = false;
                (m_LoginWindow as MainWindow).RSNotifyIcon.Dispose();
                ((Window)m_LoginWindow).Hide();
                ((Window)m_LoginWindow).Close();
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdShowWindow)
            {
                // After a successful login this command does nothing, so the hidden window stays
                // hidden.
                if (m_bLogin == false)
                {
                    RSFramecontroler.JumpPage(RSShellData.NavigationPage.PageLogin);
                    ((Window)m_LoginWindow).Show();
                    ((Window)m_LoginWindow).ShowInTaskbar = true;
                }                
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdSafetyLoginBegin)
            {
                //启动安全登录窗口
                m_RSSecurityWin = LoginPage.Safety.RSSecurityWindow.GetInstance();
                m_vm = m_RSSecurityWin.getVM();

                // With no info the plain model submits an empty request and returns, without
                // showing the mask or the window.
                if (obj == null)
                {
                    m_model = new LoginPage.Safety.RSSecurityWindowModel();
                    m_model.SetVM(m_vm);

                    m_model.SubmitRequest("");                   

                    return;
                }
                
                // obj is expected to be the safety info object; its m_executeSecurityAssessProject
                // string selects one of the branches below.
                RSShellData.RSSafetyInfoClass info = obj as RSShellData.RSSafetyInfoClass;

                if (info.m_executeSecurityAssessProject == "ImageCodeVerify")
                {
                    //展示遮罩，将教师登录窗体盖住
                    RunMark(true);

                    m_model = new LoginPage.Safety.RSSecurityWindowModel();

                    //更改面板的展示效果
                    m_vm.SPImageCodeVisibily                = Visibility.Visible;
                    m_vm.SPAuthorizedMobileCodeVisibily     = Visibility.Collapsed;
                    m_vm.SPNewPwdVisibily                   = Visibility.Collapsed;
                    m_vm.tbMobileNumVisibily                = Visibility.Collapsed;
                    m_vm.tbSubContentVisibily               = Visibility.Collapsed;
                    // Each case hides the skip button when the info marks the step as mandatory
                    // and shows it otherwise.
                    if (info.m_bCannotSkip == true)
                    {
                        m_vm.btnSkipVisibily = Visibility.Collapsed;
                    }
                    else
                    {
                        m_vm.btnSkipVisibily = Visibility.Visible;
                    }

                    m_model.SetVM(m_vm);
                    // Loads a fresh image code before the window is shown.
                    m_model.GetCode(null);

                    m_RSSecurityWin.SetModel(m_model);
                    // Owned by the mask, which RunMark makes owned by the login window, so the
                    // order on screen is login window, mask, then dialog.
                    m_RSSecurityWin.Owner = MessageBoxViewMark.RSMainViewWindowMark.GetInstance();
                    // If the window is already loaded, the dialog is not shown again; an end event
                    // is raised with the stored login page result instead.
                    if (m_RSSecurityWin.IsLoaded == true)
                    {
                        (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.SafetyLoginEndEvent, info.m_loginPageRet);
                    }
                    else
                    {
                        m_RSSecurityWin.Show();
                    }
                }
                // This is a new if, not an else-if on the image-code case; since the strings
                // differ, at most one branch in the chain runs.
                if (info.m_executeSecurityAssessProject == "UserMobileVerify")
                {
                    RunMark(true);
                    m_model = new LoginPage.Safety.RSSecurityWindowUserMobileModel();
                    (m_model as LoginPage.Safety.RSSecurityWindowUserMobileModel).m_info = info;
                    m_model.SetVM(m_vm);

                    m_vm.SPImageCodeVisibily                = Visibility.Collapsed;
                    m_vm.SPAuthorizedMobileCodeVisibily     = Visibility.Visible;
                    m_vm.SPNewPwdVisibily                   = Visibility.Collapsed;
                    m_vm.tbMobileNumVisibily                = Visibility.Collapsed;
                    m_vm.tbSubContentVisibily               = Visibility.Visible;
                    if (info.m_bCannotSkip == true)
                    {
                        m_vm.btnSkipVisibily = Visibility.Collapsed;
                    }
                    else
                    {
                        m_vm.btnSkipVisibily = Visibility.Visible;
                    }

                    m_RSSecurityWin.SetModel(m_model);


                    // Owner is set and Show is called only when the window is not already active,
                    // unlike the other cases, which always call Show.
                    if (m_RSSecurityWin.IsActive == false)
                    {
                        m_RSSecurityWin.Owner = MessageBoxViewMark.RSMainViewWindowMark.GetInstance();
                        m_RSSecurityWin.Show();
                    }

                }
                else if (info.m_executeSecurityAssessProject == "AuthMobileVerify")
                {
                    RunMark(true);
                    m_model = new LoginPage.Safety.RSSecurityWindowAdminMobileModel();
                    (m_model as LoginPage.Safety.RSSecurityWindowAdminMobileModel).m_info = info;
                    m_model.SetVM(m_vm);

                    m_vm.SPImageCodeVisibily                = Visibility.Collapsed;
                    m_vm.SPAuthorizedMobileCodeVisibily     = Visibility.Visible;
                    m_vm.SPNewPwdVisibily                   = Visibility.Collapsed;
                    m_vm.tbMobileNumVisibily                = Visibility.Visible;
                    m_vm.tbSubContentVisibily               = Visibility.Collapsed;
                    if (info.m_bCannotSkip == true)
                    {
                        m_vm.btnSkipVisibily = Visibility.Collapsed;
                    }
                    else
                    {
                        m_vm.btnSkipVisibily = Visibility.Visible;
                    }

                    m_RSSecurityWin.SetModel(m_model);
                    m_RSSecurityWin.Owner = MessageBoxViewMark.RSMainViewWindowMark.GetInstance();
                    m_RSSecurityWin.Show();
                }
                else if ((info.m_executeSecurityAssessProject == "90dayUnsetPassword") || (info.m_executeSecurityAssessProject == "WeakPassword"))
                {
                    RunMark(true);
                    m_model = new LoginPage.Safety.RSSecurityWindowChangePasswordModel();
                    (m_model as LoginPage.Safety.RSSecurityWindowChangePasswordModel).m_info = info;
                    m_model.SetVM(m_vm);

                    m_vm.SPImageCodeVisibily                = Visibility.Collapsed;
                    m_vm.SPAuthorizedMobileCodeVisibily     = Visibility.Collapsed;
                    m_vm.SPNewPwdVisibily                   = Visibility.Visible;
                    m_vm.tbMobileNumVisibily                = Visibility.Collapsed;
                    m_vm.tbSubContentVisibily               = Visibility.Visible;
                    if (info.m_bCannotSkip == true)
                    {
                        m_vm.btnSkipVisibily = Visibility.Collapsed;
                    }
                    else
                    {
                        m_vm.btnSkipVisibily = Visibility.Visible;
                    }

                    m_RSSecurityWin.SetModel(m_model);
                    m_RSSecurityWin.Owner = MessageBoxViewMark.RSMainViewWindowMark.GetInstance();
                    m_RSSecurityWin.Show();
                }
                else if (info.m_executeSecurityAssessProject == "ImageCodeVerifyError")
                {
                    //验证码错误，换一张
                    m_model.GetCode(null);
                }
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdSafetyLoginEnd)
            {
                // GetInstance returns the same window that the begin command showed, so this
                // closes that dialog.
                m_RSSecurityWin = LoginPage.Safety.RSSecurityWindow.GetInstance();
                m_RSSecurityWin.Close();


                // A non-null obj is a result message cast to string and shown on the login page;
                // null means the login page runs its safety login again.
                if (obj != null)
                {
                    (RSFramecontroler.GetMainPage() as LoginPage.RSLoginPage).Lab_LoginRet.Text = (string)obj;
                }
                else
                {
                    (RSFramecontroler.GetMainPage() as LoginPage.RSLoginPage).SafetyLogin();
                }
          
                // The mask is removed only after the login page has been updated, then focus
                // returns to the login window.
                RunMark(false);

                (m_LoginWindow as Window).Activate();
            }
            else if(cmd == RSShellData.AppNotifyCmd.CmdSafetyAutoLogin)
            {
                System.Threading.Thread test = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(RunAutoLogin));
                test.IsBackground = true;
                // The apartment state must be set before Start; WPF objects need an STA thread,
                // and IsBackground lets the process exit without waiting for this thread.
                test.SetApartmentState(System.Threading.ApartmentState.STA);
                test.Start();
            }
        }

        /// <summary>
        /// Runs on the background thread started above; it replaces the shared m_model with a plain
        /// model that has no view model bound and fetches user information over HTTP.
        /// </summary>
        public void RunAutoLogin(object data)
        {
            m_model = new LoginPage.Safety.RSSecurityWindowModel();
            m_model.GetUserInfeFromHttp();
        }
      
        private void RunMark(bool bMark)
        {
            // The mask is a singleton, so both showing and closing act on the same instance.
            m_Mark = MessageBoxViewMark.RSMainViewWindowMark.GetInstance();
            if (bMark == true)
            {
                m_Mark.Owner = m_LoginWindow as Window;
                var vm = m_Mark.GetVM() as MessageBoxViewMark.RSMainViewWindowMarkViewModel;
                // The mask is inset 10 pixels on every side of the login window; for a window at
                // Left 100, Top 50 sized 800 by 600 it sits at 110, 60 with size 780 by 580.
                vm.dLeft = (m_LoginWindow as Window).Left + 10;
                vm.dTop = (m_LoginWindow as Window).Top + 10;
                vm.MainViewWidth = (m_LoginWindow as Window).Width - 20;
                vm.MainViewHeight = (m_LoginWindow as Window).Height - 20;
                m_Mark.Show();
                // Disabled after Show so the mask blocks input to the login window beneath it
                // without taking input itself.
                m_Mark.IsEnabled = false;
            }
            else
            {
                if (m_Mark != null)
                {
                    // The field is cleared after Close, but the next call takes the instance again
                    // from GetInstance.
                    m_Mark.Close();
                    m_Mark = null;
                }
            }
        }

    }
}
