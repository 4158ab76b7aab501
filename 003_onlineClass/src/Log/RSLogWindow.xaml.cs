using onlineClass.CommonUserControl;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace onlineClass.Log
{
    /// <summary>
    /// RSLogWindow.xaml 的交互逻辑
    /// </summary>
    public partial class RSLogWindow : Window
    {
        private RSLogWindowModel m_Model = new RSLogWindowModel();

        public ObservableCollection<RSLogWindowViewModel> LoginList { get; set; }
        public ObservableCollection<RSLogWindowViewModel> OperateList { get; set; }
        public RSLogWindow()
        {
            InitializeComponent();
            m_Model.GetLoginLog(1, 10);
            m_Model.GetOperateLog(1, 10);
            PageCtrl.RecordCount = m_Model.m_log.iTotalLogin;
            PageCtrl.PageCount = (m_Model.m_log.iTotalLogin + 9) / 10;
            PageCtrl.PageChanged += new EventHandler<PageChangedEventArgs>(PageChange);
            PageCtrl2.RecordCount = m_Model.m_log.iTotalOperate;
            PageCtrl2.PageCount = (m_Model.m_log.iTotalOperate + 9) / 10;
            PageCtrl2.PageChanged += new EventHandler<PageChangedEventArgs>(PageChange2);

            LoginList = new ObservableCollection<RSLogWindowViewModel>();
            for(int i = 0; i < m_Model.m_log.listinfo.Count; i++)
            {
                RSLogWindowViewModel RSLog = new RSLogWindowViewModel();
                RSLog.strTime = m_Model.m_log.listinfo[i].strTime;
                RSLog.strOwner = m_Model.m_log.listinfo[i].strName;
                LoginList.Add(RSLog);
            }

            OperateList = new ObservableCollection<RSLogWindowViewModel>();

            for (int i = 0; i < m_Model.m_log.listoperate.Count; i++)
            {
                 RSLogWindowViewModel RSLog = new RSLogWindowViewModel();
                RSLog.strTime = m_Model.m_log.listoperate[i].strTime;
                RSLog.strIp = m_Model.m_log.listoperate[i].strIp;
                RSLog.strOperate = m_Model.m_log.listoperate[i].strName;
                OperateList.Add(RSLog);
            }


            this.DataContext = this;
        }

    
        private void ImgClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        private void PageChange(object sneder,PageChangedEventArgs eventArgs)
        {
            int iPage = eventArgs.Page;

            m_Model.GetLoginLog(iPage, 10);

            AddData();
        }

        private void PageChange2(object sneder, PageChangedEventArgs eventArgs)
        {
            int iPage = eventArgs.Page;

            m_Model.GetOperateLog(iPage, 10);

            AddData2();
        }

        private void AddData()
        {
            for (int i = 0; i < m_Model.m_log.listinfo.Count; i++)
            {
                if (i >= LoginList.Count)
                {
                    LoginList.Add(new RSLogWindowViewModel());
                }
                LoginList[i].strTime = m_Model.m_log.listinfo[i].strTime;
                LoginList[i].strOwner = m_Model.m_log.listinfo[i].strName;
  
            }
            while (LoginList.Count > m_Model.m_log.listinfo.Count)
            {
                LoginList.RemoveAt(LoginList.Count - 1);
            }
        }

        private void AddData2()
        {
            for (int i = 0; i < m_Model.m_log.listoperate.Count; i++)
            {
                if (i >= OperateList.Count)
                {
                    OperateList.Add(new RSLogWindowViewModel());
                }
                OperateList[i].strTime = m_Model.m_log.listoperate[i].strTime;
                OperateList[i].strIp = m_Model.m_log.listoperate[i].strIp;
                OperateList[i].strOperate = m_Model.m_log.listoperate[i].strName;

            }
            while (OperateList.Count > m_Model.m_log.listoperate.Count)
            {
                OperateList.RemoveAt(OperateList.Count - 1);
            }
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }
    }
}
