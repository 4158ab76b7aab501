/*
 * Handles upload notifications: only CmdUploadSingleFile does anything, and it starts a background
 * STA thread per request that passes the payload to the model's Add3ClassesUploadRes. Every upload
 * thread shares the single m_Model instance, so calls into it can overlap when several uploads are
 * requested close together.
 */
using onlineClass.UploadModel;
using System.Threading;

namespace onlineClass.Controller
{
    /// <summary>
    /// 主应用程序的上传控制器
    /// </summary>
    public class RSUploadController : IReceiveNotifyInterface
    {
        /// <summary>
        /// 处理接受来自应用运行控制器的命令
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="obj"></param>
        public void HandleNotify(RSShellData.AppNotifyCmd cmd, object obj)
        {
            //上传文件
            if (cmd == RSShellData.AppNotifyCmd.CmdUploadSingleFile)
            {
                UploadSingleFile(obj);
                return;
            }
        }

        private void UploadSingleFile(object obj)
        {
            Thread myThread = new Thread(new ParameterizedThreadStart(ThreadUploadMethod));
            myThread.IsBackground = true;
            myThread.SetApartmentState(ApartmentState.STA);
            myThread.Start(obj);
        }

        private void ThreadUploadMethod(object data)
        {
            // The `as` cast yields null when the payload is not an UpLoadInfo, and that null is
            // still handed to the model.
            RSShellData.UpLoadInfo m_Info = data as RSShellData.UpLoadInfo;
            m_Model.Add3ClassesUploadRes(m_Info);
        }

        //整个模块的数据和行为都应该由UploadModel管理处理
        private RSUploadModel m_Model = new RSUploadModel();
    }
}
