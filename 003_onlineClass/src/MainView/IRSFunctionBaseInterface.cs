using onlineClass.MainViewModel;

namespace onlineClass.MainView
{
    // 主界面的功能模块 (IRSElmerioModular, IRS3ClassesModular)
    public interface IRSFunctionBaseInterface
    {
        int m_iSchoolid { get; set; }
        void Init(object objControl);
        void InitFunModel(object objControl);
        RSMainViewModelBase GetModel();
        object[] GetModularTabControl();
        void ChangeSwitchBar();
        void RefreshPage();
        void MainViewNewTabItem(RSTabItemInfo info, bool bClassTabControl = false);
        void SelectSwitchBarByName(RSShellData.LeftSwitchBar sbar);
        void SelectNavigationPageByName(RSShellData.NavigationPage page, bool bJumpToTabItemPage = true);
    }
}
