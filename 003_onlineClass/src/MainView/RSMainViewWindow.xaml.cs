/*
 * Code-behind for the main window: it receives its controller at construction and passes clicks on
 * user info, settings, back, forward and reload on to it or to the app controller. It also handles
 * its own minimize, maximize/restore, close-to-hide behaviour and the placement of small companion
 * windows. Pop-up browser windows are looked up in the controller's dictionary by title or object
 * name and shown centred, and the default browser module is reloaded on request.
 * m_bRSWindowsMaxState mirrors the maximized state and is kept in step by MaxAndNormalWin and
 * MainWin_StateChanged. Closing is cancelled unless m_bCloseApp is set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Linq;

using onlineClass.Controller;
using onlineClass.Cefsharp;
using onlineClass.UserHead;

using System.Windows.Media.Animation;
using System;

namespace onlineClass.MainView
{
	/// <summary>
	/// RSMainViewWindow.xaml 的交互逻辑
	/// 主界面窗口
	/// </summary>
	public partial class RSMainViewWindow : Window
	{
		private RSMainViewWindowViewModel m_vm = new RSMainViewWindowViewModel();

		//  主界面窗体的窗体逻辑控制器
		public RSMainViewWindowController m_Controller;

		//  弹出CefShow窗口
		public RSCefsharpShowWindow m_CefSharpPopupWin;
		//  主界面窗体默认cefsharp模块
		public RSCefsharpBase m_CefSharpBase;
		//  二维码界面
		private RSShowQRView m_qrView;
		//  更多界面
		private RSPopupMoreView m_MoreView;


		//  弹出的CefShow窗口，与主窗口的差异位置
		//  弹出窗口的左侧位置
		public int m_iCefSharpShowWinLeft;
		//  弹出窗口的顶部位置
		public int m_iCefSharpShowWinTop;
		//  主窗口是否最大化的变量
		public bool m_bRSWindowsMaxState = false;


		/// <summary>
		/// Leaves m_Controller null, so this constructor fits only when no handler that reaches the
		/// controller will run.
		/// </summary>
		public RSMainViewWindow()
		{
			InitializeComponent();
		}

		public RSMainViewWindow(object ob)
		{
			InitializeComponent();

			// The argument must be an RSMainViewWindowController: any other type throws
			// InvalidCastException, and null is stored as null.
			m_Controller = (RSMainViewWindowController)ob;

			// Limits a maximized window to the desktop work area, which excludes the taskbar, plus
			// 8 in each dimension; for example, a 1920x1040 work area gives a cap of 1928x1048.
			this.MaxHeight = SystemParameters.WorkArea.Height + 8;
			this.MaxWidth = SystemParameters.WorkArea.Width + 8;
		}

		//  窗口创建完成初始化事件
		private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }


		//  主窗口创建完成后设置头像图片
		public void SetUserHeadImage()
        {
			Img_User.Source = RSShellFun.GetUserHeadImg();
		}

		//  切换身份时调用，清除每个标签下原有的标签页
		public void ClearTabItem()
		{
			// GetModularTabControl() is queried again on every pass. Only indexes 0 and 1 are
			// trimmed, and any later tab controls are left as they are. Each trimmed control keeps
			// just the first tab whose header matches one of two localized resource strings, and
			// that tab becomes selected.
			for (int i = 0; i < m_Controller.m_Modular.GetModularTabControl().Count(); i++)
			{
				if (i == 0)
				{
					// Headers that are not strings become null and never match. FindResource
					// throws if a key is missing from the resources.
					foreach (TabItem item in (m_Controller.m_Modular.GetModularTabControl()[i] as TabControl).Items)
					{
						if ((item.Header as string) == Application.Current.FindResource("MainNavigationCloudDesktopBtnNew").ToString() ||
							(item.Header as string) == Application.Current.FindResource("MainNavigationCourseBtn").ToString())
						{
							(m_Controller.m_Modular.GetModularTabControl()[i] as TabControl).Items.Clear();
							(m_Controller.m_Modular.GetModularTabControl()[i] as TabControl).Items.Add(item);
							(m_Controller.m_Modular.GetModularTabControl()[i] as TabControl).SelectedIndex = 0;
							// The break is required because Items.Clear changes the collection
							// being enumerated, and the next loop step would throw
							// InvalidOperationException. If no header matches, the control keeps
							// all its tabs.
							break;
						}
					}
				}
				else if(i == 1)
                {
					// Same trimming as index 0, but matched against the two cloud-class header
					// resources.
					foreach (TabItem item in (m_Controller.m_Modular.GetModularTabControl()[i] as TabControl).Items)
					{
						if ((item.Header as string) == Application.Current.FindResource("MainNavigationCloudClassBtn").ToString() ||
							(item.Header as string) == Application.Current.FindResource("MainNavigationCloudClassStudentBtn").ToString())
						{
							(m_Controller.m_Modular.GetModularTabControl()[i] as TabControl).Items.Clear();
							(m_Controller.m_Modular.GetModularTabControl()[i] as TabControl).Items.Add(item);
							(m_Controller.m_Modular.GetModularTabControl()[i] as TabControl).SelectedIndex = 0;
							break;
						}
					}
                }
			}
		}

		//  清除
		public void ClearWin()
		{
			// Only the references are dropped and the windows are not closed. Until m_CefSharpBase
			// is assigned again, ShowCefsharp and ShowIMNewUserIdCefsharp do nothing.
			m_CefSharpPopupWin = null;
			m_CefSharpBase = null;

			//  切换身份时调用，清除每个标签下原有的标签页
			this.ClearTabItem();
		}

		//  用户操作最小化按钮时调用
		public void HideWin()
		{
			// Only minimizes, so the taskbar entry stays, unlike the close button path.
			WindowState = WindowState.Minimized;
		}

		//  弹出一个cefshow窗口的通知
		public void ShowPopupCefShowWin(RSTabItemInfo info)
		{
			// Delegates directly to ShowCefsharpPopupWin.
			ShowCefsharpPopupWin(info);
		}

		//  鼠标移入个人信息区
		private void Grid_UserInfo_MouseEnter(object sender, MouseEventArgs e)
		{
		}

		//  鼠标移除个人信息区
		private void Grid_UserInfo_MouseLeave(object sender, MouseEventArgs e)
		{
		}

		//  鼠标点击上层的个人信息区，跳转到个人信息界面
		private void Grid_UserInfo_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			//  切换到个人信息界面
			this.m_Controller.MainViewSwitchPage(RSShellData.NavigationPage.PageUserInfo);
		}

		//  鼠标点击切换学校图标，弹出学校列表
		private void Img_UserSwitch_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			ListControlView win = new ListControlView();
			// The icon's bottom-left corner, (0, ActualHeight), is converted to screen coordinates
			// so the list opens just below the icon. For example, an icon at screen (500,40) that
			// is 24 high places the list at (500,64).
			Point pt = Img_UserSwitch.PointToScreen(new Point(0, Img_UserSwitch.ActualHeight));
			// The owner keeps the list above the main window and closes it together with the main
			// window.
			win.Owner = this;
			win.Width = win.m_iWidth;
			win.Height = win.m_iHeight;
			win.Left = pt.X;
			win.Top = pt.Y;
			win.Show();
			// Marking the event handled stops ancestor elements from also handling this press.
			e.Handled = true;
		}

		//  显示个人信息的信息展示框
		public void RunUserInfo()
		{
			// Maximized uses the screen origin because Left and Top keep the restored position
			// while maximized. In the normal state, a window at (200,100) puts the pop-up at
			// (200,180).
			UserPopupWin win = new UserPopupWin();
			UserPopupViewModel currentVm = (win.GetUserPopupViewModel() as UserPopupViewModel);

			//  主窗口为最大化状态的场合
			if (WindowState == WindowState.Maximized)
			{
				currentVm.dLeft = 0;
				currentVm.dTop = 80;
			}
			//  主窗口不为最大化状态的场合
			else
			{
				currentVm.dLeft = Left;
				currentVm.dTop = Top + 80;
			}

			//  显示个人信息内容
			currentVm.strName = RSShellData.g_UserRealName;
			//  循环总学校信息，获取当前学校的信息
			foreach (RSShellData.SchoolInfo info in RSShellData.g_ListSchool)
			{
				// The loop has no break, so if ids repeat, the last matching school wins. With no
				// match, strSchool keeps its default value.
				if (RSShellData.g_currentSchool.m_iSchoolId == info.m_iSchoolId)
				{
					//  设置学校名
					currentVm.strSchool = info.m_strSchoolName;
				}
			}
			//  显示个人信息的小窗口头像图标
			currentVm.ImgSource = RSShellFun.GetUserHeadImg();

			// Shown non-modal and owned by this window, then activated so it takes focus at once.
			win.Owner = this;
			win.Show();
			win.Activate();
		}

		//  设置背景图片，用于切换皮肤
		public void SetBKImage(bool bWork = false)
		{



		}

		//  鼠标进入最小化按钮
		private void Grid_min_MouseEnter(object sender, MouseEventArgs e)
		{
		}

		//  鼠标离开最小化按钮
		private void Grid_min_MouseLeave(object sender, MouseEventArgs e)
		{
		}

		//  鼠标对最小化按钮左键按下
		private void Grid_min_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			//  最小化窗口
			WindowState = WindowState.Minimized;
		}

		//  鼠标进入最大化按钮
		private void Grid_max_MouseEnter(object sender, MouseEventArgs e)
		{
		}

		//  鼠标离开最大化按钮
		private void Grid_max_MouseLeave(object sender, MouseEventArgs e)
		{
		}

		//  鼠标进入关闭按钮
		private void Grid_close_MouseEnter(object sender, MouseEventArgs e)
		{
		}

		//  鼠标离开关闭按钮
		private void Grid_close_MouseLeave(object sender, MouseEventArgs e)
		{
		}

		//  鼠标在最大化按钮上按下左键
		private void Grid_max_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			//  最大化或还原窗口
			MaxAndNormalWin();

			// Keeps ancestors such as the title bar from also receiving this press.
			e.Handled = true;
		}

		//  鼠标在退出按钮上按下左键
		private void Grid_close_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			//  隐藏所有独立启动的cefsharp
			HideCefsharpWin();

			//  隐藏窗口
			WindowState = WindowState.Minimized;
			// The window is only minimized and hidden from the taskbar, and it stays open.
			// Whatever brings it back must set ShowInTaskbar to true again.
			ShowInTaskbar = false;
		}

		//  窗口的位置移动发生改变事件
		private void MainWin_LocationChanged(object sender, EventArgs e)
		{
		}

		//  窗口的状态发生改变事件
		private void MainWin_StateChanged(object sender, EventArgs e)
		{
			//  窗体为最大或普通状态改变通知
			if (WindowState == WindowState.Maximized || WindowState == WindowState.Normal)
			{
				//  获取当前窗口为最大状态的场合
				if (WindowState == WindowState.Maximized)
				{
					// Updating the flag here keeps MaxAndNormalWin correct when the state changes
					// by other means. The minimized state does not touch the flag, so restoring
					// from minimized keeps the previous value.
					m_bRSWindowsMaxState = true;

					//  设置相关图片
					RSThemesImagePath.ImgMax = "MainView\\ImgNormal_N.png";
					// While maximized, the button shows the restore images. The paths are stored
					// on the shared RSThemesImagePath.
					RSThemesImagePath.ImgMaxOver = "MainView\\ImgNormal.png";
				}
				//  获取当前窗口为普通状态的场合
				else if (WindowState == WindowState.Normal)
				{
					m_bRSWindowsMaxState = false;

					//  设置相关图片
					RSThemesImagePath.ImgMax = "MainView\\ImgMax_N.png";
					RSThemesImagePath.ImgMaxOver = "MainView\\ImgMax.png";
				}

				// Activates after every maximize or restore, including a restore from minimized.
				Activate();
			}
		}

		//  主窗口状态发生改变
		private void MainWin_SizeChanged(object sender, SizeChangedEventArgs e)
		{
		}

		//  Grid主网格上鼠标按下
		private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
		}

		/// <summary>
		/// 鼠标在Grid主网格上移动
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Grid_Main_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
		{
		}

		/// <summary>
		/// 最大化或普通化窗体
		/// </summary>
		private void MaxAndNormalWin()
		{
			//  如果当前不是最大化窗口
			if (!m_bRSWindowsMaxState)
			{
				// The toggle follows the flag, not WindowState. Setting WindowState raises
				// StateChanged, which sets the same flag again and swaps the button images.
				m_bRSWindowsMaxState = true;
				WindowState = WindowState.Maximized;
			}
			//  如果当前为最大化窗口
			else
			{
				m_bRSWindowsMaxState = false;
				WindowState = WindowState.Normal;
			}
		}

		//<summary>
		//显示cefsharp窗体
        //</summary>
		//<param name= "info" > </param>
		public void ShowCefsharpPopupWin(RSTabItemInfo info)
		{
			//  循环支持弹出的cefshow窗口
			foreach (KeyValuePair<string, RSCefsharpShowWindowInfo> item in m_Controller.GetPopupWinCefShowInfoDictionary())
			{
				//  判断当前tabitem类型是否为在cefshow弹出窗口中显示
				if (item.Key == info.strShowTitle || item.Value.strObjName == info.strObjName)
				{
					//  班主任点击时，按权限进行提示
					if (item.Key == Application.Current.FindResource("Patrolclass").ToString() && item.Value.strObjName == "jsObj")
					{
						// Applies only to the entry whose key is the Patrolclass resource and
						// whose object name is "jsObj". Without g_PermissionPatrolclass, a topmost
						// modal message is shown and the method returns without opening the
						// pop-up.
						if (!RSShellData.g_PermissionPatrolclass)
						{
							RSMessageBoxNormalChanelOk win = new RSMessageBoxNormalChanelOk();
							win.getViewModel().strTitle = Application.Current.FindResource("MessageBoxTitle").ToString();
							win.getViewModel().strBtnOk = Application.Current.FindResource("MessageBoxBtnOk").ToString();
							win.getViewModel().strBtnCencel = Application.Current.FindResource("MessageBoxBtnClose").ToString();
							win.getViewModel().strContent = Application.Current.FindResource("MessageBoxTopNoPermission").ToString();
							win.getViewModel().ImgLogoVisibility = Visibility.Visible;
							win.getViewModel().strImgLogoPath = "../Image/Res/Imglogo.png";
							win.Topmost = true;
							// ShowDialog blocks until the box closes. The result is not read, so
							// both buttons end the same way.
							bool? bResult = win.ShowDialog();
							return;
						}
					}

					//  使当前窗体显示在屏幕中央
					item.Value.m_Win.WindowStartupLocation = WindowStartupLocation.CenterScreen;

					//  当前弹出窗口显示
					item.Value.m_Win.Show();
					//  设置弹出窗口为激活窗口
					item.Value.m_Win.Activate();

					// Once the window is visible, ChangeShow hands it this entry's browser module,
					// m_RSCef.
					ShowPopupCefsharp(item.Value);

					// An entry matches on either the title or the object name. The first match in
					// dictionary order wins; if nothing matches, nothing is shown.
					break;
				}
			}
		}

		//  根据窗体信息，获取cefshow窗口
		public void ShowPopupCefsharp(RSCefsharpShowWindowInfo info)
		{
			// info.m_Win must be non-null here.
			info.m_Win.ChangeShow(info.m_RSCef);
		}

		//  显示主界面窗口的默认CefSharpBase
		public void ShowCefsharp(bool bReload = false)
		{
			//  判断当前窗口的cefsharp窗体是否存在
			if (null != m_CefSharpBase)
			{
				// Without bReload nothing happens, even when the browser module exists. A reload
				// always goes back to GetHomePage().
				if (bReload)
				{
					m_CefSharpBase.ReLoad(m_CefSharpBase.GetHomePage());
				}
			}
		}

		/// <summary>
		/// 直接跳转到cefshow窗口中的即时通讯界面，并跳转到确定的用户
		/// </summary>
		/// <param name="userid"></param>
		public void ShowIMNewUserIdCefsharp(string userid)
		{
			if (null != m_CefSharpBase)
            {
				// "&id=" is appended without encoding, so the home page URL needs an existing
				// query string. For example, home "…/im?t=x" with userid "42" becomes
				// "…/im?t=x&id=42".
				m_CefSharpBase.ReLoad(m_CefSharpBase.GetHomePage() + "&id=" + userid);
			}
		}

		//  显示更多界面弹出窗口
		public void ShowMoreBtnPopView()
        {
			//  为全局的更多窗口信息赋值
			m_MoreView = RSPopupMoreView.GetInstance();
			// The panel's left edge sits at the right edge of grid column 0, and its bottom lines
			// up with the window bottom. For a normal window at (100,50) with Height 700, column
			// width 80 and panel height 300, Left is 180 and Top is 450.
			bool bMax = WindowState == WindowState.Maximized;
			m_MoreView.Left = (bMax ? 0 : Left) + Grid_Main.ColumnDefinitions[0].ActualWidth;
			m_MoreView.Top = (bMax ? 0 : Top) + (bMax ? ActualHeight : Height) - m_MoreView.Height;

			//  更多窗口显示
			m_MoreView.Show();
		}

		//  隐藏CefsharpWin
		public void HideCefsharpWin()
		{
		}

		//  鼠标点击设置按钮
		private void Grid_Setting_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			//  进入设置界面
			m_Controller.MainViewClickSetting();
		}

		//  鼠标点击“下载APP”
		private void SpAppDown_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{

		}

		//  鼠标移入“下载APP”
		private void SpAppDown_MouseEnter(object sender, MouseEventArgs e)
		{
			//  设置“下载APP”UI的状态
			ImgQR.Source = new BitmapImage(new Uri("pack://application:,,,/Image/MainView/ImgQR.png"));
			// Highlighted colour on hover; SpAppDown_MouseLeave sets the plain colour back.
			LabQR.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF00C15D"));

			//  设置“下载APP”时“扫描二维码”UI的位置
			double qrLeft = this.Left + this.Width;
			double qrTop = this.Top;
			double qrHeight = ImgQR.Height;
			// A new topmost window is created on each enter, and SpAppDown_MouseLeave closes the
			// one held in m_qrView.
			m_qrView = new RSShowQRView();
			m_qrView.Topmost = true;
			m_qrView.Left = qrLeft - 320;
			m_qrView.Top = qrTop + qrHeight + 30 ;
			m_qrView.Show();
		}

		//  鼠标移除“下载APP”
		private void SpAppDown_MouseLeave(object sender, MouseEventArgs e)
		{
			//  关闭二维码窗口
			if (null != m_qrView)
			{
				// The null check covers a leave that comes before any enter.
				m_qrView.Close();
			}

			//  设置“下载APP”UI的状态
			ImgQR.Source = new BitmapImage(new Uri("pack://application:,,,/Image/MainView/ImgQR_N.png"));
			// Restores the non-hover image and colour.
			LabQR.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF6A6A6F"));
		}

		//  鼠标移入更多按钮
		private void BtnMore_MouseEnter(object sender, MouseEventArgs e)
		{
			//  设置“更多按钮”图片
			ImgMore.Source = new BitmapImage(new Uri("pack://application:,,,/Image/MainView/ImgMore.png"));
		}

		//  鼠标移出更多按钮
		private void BtnMore_MouseLeave(object sender, MouseEventArgs e)
		{
			//  设置“更多按钮”图片
			ImgMore.Source = new BitmapImage(new Uri("pack://application:,,,/Image/MainView/ImgMore_N.png"));
		}

		//  鼠标左键在更多按钮上抬起
		private void BtnMore_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			//  解除当前鼠标的捕获
			this.BtnMore.ReleaseMouseCapture();

			//  弹出更多界面弹出窗口
			//  为全局的更多窗口信息赋值
			this.m_MoreView = RSPopupMoreView.GetInstance();
			// Uses the same placement rule as ShowMoreBtnPopView.
			bool bMax = WindowState == WindowState.Maximized;
			this.m_MoreView.Left = (bMax ? 0 : Left) + this.Grid_Main.ColumnDefinitions[0].ActualWidth;
			this.m_MoreView.Top = (bMax ? 0 : Top) + (bMax ? ActualHeight : Height) - this.m_MoreView.Height;

			//  更多窗口显示
			this.m_MoreView.Show();
		}

		//  鼠标左键按下更多按钮
		private void BtnMore_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Capturing the mouse makes sure BtnMore_MouseLeftButtonUp reaches this button even if
			// the pointer moves off it. The up handler releases the capture first.
			this.BtnMore.CaptureMouse();
		}

		//  鼠标点击返回 图标
		private void ImgBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			//  设置Home页面的免刷新
			RSShellData.g_SoftVer = 0;

			//  根据皮肤标识类设置不同的皮肤页面
			RSShellFun.ChangeSkinResource();

			//  设置主窗口的UI
			m_Controller.SetMainViewWindowUI();
		}

		//  鼠标点击前进 图标
		private void ImgGoto_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			//  设置Home页面的刷新
			RSShellData.g_SoftVer = -1;

			//  根据皮肤标识类设置不同的皮肤页面
			RSShellFun.ChangeSkinResource();

			//  设置主窗口的UI
			m_Controller.SetMainViewWindowUI();

			//  设置后退图标按钮状态
			GridBack.Visibility = Visibility.Visible;
		}

		//  鼠标移入 返回区域
		private void GridBack_MouseEnter(object sender, MouseEventArgs e)
		{
			//  设置返回按钮为 高亮状态
			ImgBack.Source = new BitmapImage(new Uri("pack://application:,,,/Image/MainView/ImgBack.png"));
			//  设置字体为 高亮状态
			LabBack.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF00C15D"));
		}

		//  鼠标移除 返回区域
		private void GridBack_MouseLeave(object sender, MouseEventArgs e)
		{
			//  设置返回按钮为 低亮状态
			ImgBack.Source = new BitmapImage(new Uri("pack://application:,,,/Image/MainView/ImgBack_N.png"));
			//  设置字体为 低亮状态
			LabBack.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF9899A1"));
		}

		//  鼠标点击 返回区域
		private void GridBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			//  设置Home页面的免刷新
			RSShellData.g_SoftVer = 0;

			//  设置后退图标按钮状态
			GridBack.Visibility = Visibility.Collapsed;

			//  设置云教学系统的文字状态
			LabMainAppTitle.Visibility = Visibility.Hidden;

			//  设置主窗口的UI
			m_Controller.SetMainViewWindowUI();

			//  根据皮肤标识类设置不同的皮肤页面
			RSShellFun.ChangeSkinResource();
		}

		//  鼠标移入刷新
		private void ImgReload_MouseEnter(object sender, MouseEventArgs e)
		{
			//  设置刷新图标状态
			ImgReload.Source = new BitmapImage(new Uri("pack://application:,,,/Image/MainView/ImgUrlReload.png"));
		}

		//  鼠标移出刷新
		private void ImgReload_MouseLeave(object sender, MouseEventArgs e)
		{
			//  设置刷新图标状态
			ImgReload.Source = new BitmapImage(new Uri("pack://application:,,,/Image/MainView/ImgUrlReload_N.png"));
		}

		//  强制刷新当前置顶的cefsharp窗口页面
		private void ImgReload_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			//  刷新当前置顶的cefsharp窗口
			Application.Current.Dispatcher.BeginInvoke(
				new Action(() =>
				{
					(Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.RefreshTopmostCefsharpWinEvent, null);
				}));

			// The refresh runs later through BeginInvoke, after this handler has returned. Marking
			// the event handled keeps ancestors from handling the click.
			e.Handled = true;
		}

		//  主窗口关闭时，取消关闭 (退出程序时除外)
		public bool m_bCloseApp = false;
		/// <summary>
		/// Every close request is cancelled, so the window stays alive. An exit path must set
		/// m_bCloseApp to true before closing it.
		/// </summary>
		private void MainWin_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = !m_bCloseApp;
		}

		/// <summary>
		/// 鼠标点击窗口切换栏时
		/// Calls the System.Windows.Controls.Control.OnMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs) method.
		/// This allows the Window, which is hosting a Win32 control (such as a WindowsFormsHost)
		/// to receive a MouseDown event also when the window is not first activated.
		/// </summary>
		/// <param name="e"></param>
		private void BorderSwitchbar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            // Queued through the Dispatcher so the base handling and the double-click check run
            // after this event finishes. A ClickCount of 2 or more toggles maximize and restore.
            this.Dispatcher.BeginInvoke(
                   new Action(() =>
                   {
                       // Passes the same event args to Window's own OnMouseLeftButtonDown.
                       base.OnMouseLeftButtonDown(e);
                       if (e.LeftButton == MouseButtonState.Pressed)
					   {
						   //two clicks
						   if (e.ClickCount >= 2)
						   {
							   //改变屏幕最大化和恢复正常大小
							   MaxAndNormalWin();
						   }
					   }
                   }));
		}

		//  主窗口点击鼠标左键单击的处理
		private void Grid_Main_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			//  抽屉动画为显示状态
			if (DrawerCef.Visibility == Visibility.Visible)
			{
				// A mouse-up anywhere on the main grid collapses both drawers, and each one is
				// checked separately.
				DrawerCef.Visibility = Visibility.Collapsed;
			}
			if (Drawer.Visibility == Visibility.Visible)
			{
				Drawer.Visibility = Visibility.Collapsed;
			}
		}

		//  Frame显示加载完成时
		private void FrameShow_LoadCompleted(object sender, NavigationEventArgs e)
		{
			// Extra data given when navigating is passed on to the page. The page content must
			// implement IRSPageBase, because the as-cast gives null otherwise.
			if (e.ExtraData != null)
			{
				(e.Content as IRSPageBase).SetExtraData(e.ExtraData);
			}
		}
	}
}
