using System.Collections.Generic;

namespace onlineClass.Controller
{
    //登记控制器, 把命令依次分发给每个已登记的控制器
    public class RSNotifyBase
    {
        private List<IReceiveNotifyInterface> m_listListener = new List<IReceiveNotifyInterface>();

        public void addListener(IReceiveNotifyInterface listener)
        {
            if (!m_listListener.Contains(listener))
            {
                m_listListener.Add(listener);
            }
        }

        public void notifyListener(RSShellData.AppNotifyCmd cmd, object obj = null)
        {
            // 处理命令时可能登记新的控制器, 所以按副本分发
            foreach (IReceiveNotifyInterface listener in m_listListener.ToArray())
            {
                listener.HandleNotify(cmd, obj);
            }
        }
    }
}
