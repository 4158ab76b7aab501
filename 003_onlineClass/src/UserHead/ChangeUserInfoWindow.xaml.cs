/*
 * Lets the user edit their profile in a WPF window. Construction signals the app controller that
 * the main-view mark is on, loads the user's details into a shared view model and fills a school
 * list from the global school data. Calendar popups write yyyy-MM-dd strings into the view model.
 * Picking a school other than the current one sets a flag, so on confirm a school switch is sent
 * first and the profile update is sent only if that switch succeeds. Closing clears the mark and
 * reactivates the owner window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MivaTro;
using onlineClass.UserHead.Model;

namespace onlineClass.UserHead
{
    /// <summary>
    /// ChangeUserInfoWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ChangeUserInfoWindow : Window
    {
        /// <summary>
        /// View model bound as DataContext; the model, the mobile-binding dialog and the XAML all
        /// read and write this one instance.
        /// </summary>
        ChangeUserInfoViewModel m_vm = new ChangeUserInfoViewModel();

        /// <summary>
        /// Performs the server calls and keeps the last result text in strRetShow, which
        /// RunMessageBox displays.
        /// </summary>
        ChangeUserInfoModel m_Model = new ChangeUserInfoModel();
        /// <summary>
        /// True while the combo box points at a school other than g_currentSchool; checked on
        /// confirm to decide whether to switch schools.
        /// </summary>
        bool bChangeSchool=false;

        public ChangeUserInfoWindow()
        {
            this.InitializeComponent();
            (System.Windows.Application.Current as App).AppController.OperateEvent( RSShellData.AppOperateEvent.RunMainViewWindowMarkEvent, true);
            // Init is async void and returns at its first await, so DataContext is assigned and
            // the constructor finishes before the school list is filled.
            Init();

            this.DataContext = m_vm;
        }

        private async void Init()
        {
            await m_Model.GetNewUserInfo(m_vm);
            if (RSShellData.g_ListSchool.Count>0)
            {
                for (int i = 0; i < RSShellData.g_ListSchool.Count; i++)
                {
                    ChangeUserInfoViewModel.Schools school = new ChangeUserInfoViewModel.Schools();
                    school.iUserid = RSShellData.g_ListSchool[i].m_iUserId;
                    school.strSchoolName = RSShellData.g_ListSchool[i].m_strSchoolName;
                    school.iSchoolID = RSShellData.g_ListSchool[i].m_iSchoolId;
                    m_vm.ListSchools.Add(school);
                    if (RSShellData.g_ListSchool[i].m_iSchoolId==RSShellData.g_currentSchool.m_iSchoolId)
                    {
                        // Selects the entry matching the current school by its list index; if no
                        // school id matches, SelectId keeps its prior value.
                        m_vm.SelectId = i;
                    }
                }
            }
            else
            {
                // With no school list available, a single entry is built from the current school
                // and user id so the combo box is never empty.
                ChangeUserInfoViewModel.Schools school = new ChangeUserInfoViewModel.Schools();
                school.iUserid = RSShellData.g_UserID;
                school.strSchoolName = RSShellData.g_currentSchool.m_strSchoolName;
                school.iSchoolID = RSShellData.g_currentSchool.m_iSchoolId;
                m_vm.ListSchools.Add(school);
            }
        }

        private void BtnCancel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void BtnOk_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Moves keyboard focus to tbContent on mouse down, before the mouse-up handler runs
            // the save.
            Keyboard.Focus(this.tbContent);
        }

        private void ImgClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private async void UploadHead_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CutImage.RSCutImageWindow crop = new CutImage.RSCutImageWindow();
            crop.Topmost = true;
            bool bRet =(bool) crop.ShowDialog().Value;
            if (bRet)
            {
                // Runs only when the crop dialog returned true; SavePath is the cropped image file
                // handed to the upload.
                bRet = await m_Model.UploadHead(crop.SavePath);
                if (bRet)
                {
                    // On success the new head path is read from the global value, and
                    // SetUserHeadEvent tells the app to refresh its avatar; failure shows no
                    // message.
                    m_vm.UserHead = RSShellData.g_UserHeadImgPath;
                    (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.SetUserHeadEvent,null);
                    RunMessageBox(bRet, m_Model.strRetShow);
                }
            }

        }

        private void _btnBirthday_Click(object sender, RoutedEventArgs e)
        {
            if(!this._popBirthday.IsOpen)
            {
                DateTime time;
                // Seeds the calendar with the stored birthday, or today if the string does not
                // parse. The popup is still closed here, so Calen_SelectedDatesChanged ignores
                // this change.
                if(DateTime.TryParse(this.m_vm.Birthday,out time))
                {
                    this.Calen.SelectedDate = time;
                    this.Calen.DisplayDate = time;
                }
                else
                {
                    this.Calen.SelectedDate = DateTime.Now;
                    this.Calen.DisplayDate = DateTime.Now;
                }
                this._popBirthday.PlacementTarget = this._btnBirthday;
                this._popBirthday.IsOpen = true;
            }
        }

        private void TeachingTime_Click(object sender, RoutedEventArgs e)
        {
            if (!this._popTeaching.IsOpen)
            {
                DateTime time;
                if (DateTime.TryParse(this.m_vm.FromTeachingDate, out time))
                {
                    this.CalenTeaching.SelectedDate = time;
                    this.CalenTeaching.DisplayDate = time;
                }
                else
                {
                    this.CalenTeaching.SelectedDate = DateTime.Now;
                    this.CalenTeaching.DisplayDate = DateTime.Now;
                }
                this._popTeaching.PlacementTarget = this.TeachingTime;
                this._popTeaching.IsOpen = true;
            }
        }

        private void _cbSex_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles, so marking it handled keeps ancestor elements from
            // receiving this combo box's change.
            e.Handled = true;
        }

        private void CBSchool_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var index = CBSchool.SelectedIndex;
            // Compares against the global current school, so reselecting the original school
            // clears the flag.
            if (m_vm.ListSchools[index].iSchoolID!=RSShellData.g_currentSchool.m_iSchoolId)
            {
                bChangeSchool = true;
            }
            else
            {
                bChangeSchool = false;
            }
        }

        private void _cbNation_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            e.Handled = true;
        }

        private void CBPolitical_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            e.Handled = true;
        }

        private void Calen_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count == 0)
            {
                return;
            }
            DateTime dates = (DateTime)e.AddedItems[0];
            // Acts only while the popup is open. This separates user clicks from the seeding in
            // _btnBirthday_Click, which runs before IsOpen is set.
            if (this._popBirthday.IsOpen)
            {
                this.Calen.SelectedDate=dates;
                this.Calen.DisplayDate = dates;
                this.m_vm.Birthday = dates.ToString("yyyy-MM-dd");
                this._popBirthday.IsOpen = false;
            }
        }

        private void CalenTeaching_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count == 0)
            {
                return;
            }
            DateTime dates = (DateTime)e.AddedItems[0];
            if (this._popTeaching.IsOpen)
            {
                this.CalenTeaching.SelectedDate = dates;
                this.CalenTeaching.DisplayDate = dates;
                // Same pattern as the birthday calendar: store the picked date as yyyy-MM-dd and
                // close the popup.
                this.m_vm.FromTeachingDate = dates.ToString("yyyy-MM-dd");
                this._popTeaching.IsOpen = false;
            }
        }

        private void RunMessageBox(bool ret,string show)
        {
            RSMessageWindow window = new RSMessageWindow();
            string s = show;
            window.Init(s, ret, true, 1);
            // Centres the message horizontally over this window, 30 units below its top. For
            // example, Left 100, Width 600 and a message Width 300 give 100 + 150 = 250.
            window.Left = this.Left + (this.Width - window.Width) / 2;
            window.Top = this.Top + 30;
            window.Topmost = true;
            window.ShowDialog();
        }

        /// <summary>
        /// Clears the mark set in the constructor, then returns activation to the owner window.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.RunMainViewWindowMarkEvent, false);
            (sender as Window).Owner.Activate();
        }

        private async void BtnOk_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (bChangeSchool)
            {
                var index = CBSchool.SelectedIndex;
                // The school switch must succeed before anything else is saved; on failure the
                // model's message is shown and the profile update is skipped.
                var bSwitch = await m_Model.SwitchSchool(m_vm.ListSchools[index].iSchoolID);
                if (!bSwitch)
                {
                    RunMessageBox(bSwitch, m_Model.strRetShow);
                    return;
                }
                // Updates the global current school after the server accepts the switch, then
                // raises SwitchSchoolEvent for the rest of the app.
                RSShellData.g_currentSchool.m_iSchoolId = m_vm.ListSchools[index].iSchoolID;
                (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.SwitchSchoolEvent, null);
            }
            // The profile update runs whether or not a switch happened; its message is always
            // shown, but the window closes only on success.
            var bRet = await m_Model.UpdateNewUserInfo(m_vm);
            RunMessageBox(bRet, m_Model.strRetShow);
            if (bRet)
            {
                this.Close();
            }
        }

        private void GridTop_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {

                // DragMove needs the left button held down, hence the check.
                DragMove();
            }
        }

        private void labMobileBinding_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            BindingMobileNumWindow bindMobileWindow = new BindingMobileNumWindow();
            // The dialog shares this window's view model, so a mobile number it binds appears here
            // directly.
            bindMobileWindow.DataContext = this.m_vm;
            bindMobileWindow.Owner = this;
            bool bRet = (bool)bindMobileWindow.ShowDialog().Value;
            if (bRet)
            {
                string show = Application.Current.FindResource("ChangeUserMobileBindingSuccess").ToString();
                RunMessageBox(bRet, show);
            }
        }
    }
}
