/*
 * Creates the tool window's ToolWinData with live not started, ShowBtn off and the message window
 * hidden. The values are set on the data object directly, so this view model raises no
 * notifications.
 */
using MivaTro.Model;

namespace MivaTro.ViewModel
{
    /// <summary>
    /// 工具窗口VM属性设置处理
    /// </summary>
    public class ToolWindowViewModel : NotificationBase
    {
          public ToolWinData m_ToolWinData = new ToolWinData();
          public ToolWindowViewModel()
          {
              m_ToolWinData.StartLive = false;
              m_ToolWinData.ShowBtn = false;
              m_ToolWinData.MessageWinVisibility = System.Windows.Visibility.Hidden;
          }

    }
}
