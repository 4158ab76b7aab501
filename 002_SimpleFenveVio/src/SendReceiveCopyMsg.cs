/*
 * Receives short text commands as WM_COPYDATA messages and, depending on the first keyword found,
 * hides, shows or closes one of two board windows (FoBoardInBoard, FoWindowBoard), switches to
 * board mode, adds a page, or raises the window board above other windows. Both board fields are
 * public and must be assigned by the owner before any command arrives. Outgoing traffic uses the
 * same structure: SendCopyMsg packs a string and sends it synchronously, and SendUpLoadFile builds
 * an '@'-separated upload request for the "RSV7DownLoadTool" window. The form keeps itself
 * off-screen and hides itself shortly after loading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SimpleFenveVio
{

    //本程序中的发送发送消息的程序
    public partial class SendReceiveCopyMsg : Form
    {
        public SimpleFenveVio.DrawOperate.Normal.BoardInBoardInk FoBoardInBoard;
        public SimpleFenveVio.DrawOperate.WinMode.WindowBoardInk FoWindowBoard;
        /// <summary>
        /// WM_COPYDATA is the only message this form handles itself; all others go to the base
        /// window procedure.
        /// </summary>
        private const Int32 WM_COPYDATA = 0x004A;
        public SendReceiveCopyMsg()
        {
            InitializeComponent();
            // Starts the form off-screen so it is not seen before the hide timer hides it.
            Left = -999;
            Top = -999;
        }

        /// <summary>
        /// SendMessage blocks until the target window has processed the message, so the structure
        /// and its marshalled string only need to stay valid for the duration of the call.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        //发送消息命令
        public static extern int SendMessage(IntPtr hwnd, int msg, int wParam, ref COPYDATASTRUCT IParam);

        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        public static extern int FindWindow(string lpClassName,          // points to a class name
            string lpWindowName          // points to a window name
          );

        /// <summary>
        /// Each tick moves the form back to (-9999, -9999), keeping it off the visible desktop
        /// wherever it was.
        /// </summary>
        private void KeepOffScreen_Tick(object sender, EventArgs e)
        {
            Left = -9999;
            Top = -9999;
        }
        protected override void DefWndProc(ref System.Windows.Forms.Message m)
        {


            if (m.Msg == WM_COPYDATA)
            {
                //接收消息
                COPYDATASTRUCT mystr = new COPYDATASTRUCT();
                Type mytype = mystr.GetType();
                // GetLParam copies the sender's structure into managed memory, and lpData is read
                // as an ANSI string to match the LPStr marshalling on the struct.
                mystr = (COPYDATASTRUCT)m.GetLParam(mytype);
                string tmp = mystr.lpData;
                // Keywords are matched by substring and checked in this fixed order, so a message
                // containing several keywords only triggers the earliest branch.
                if (tmp.IndexOf("RSThreeClassHide") >= 0)//隐藏
                {
                    // The board-in-board window is hidden first if visible, and the window board
                    // only when it is not; each board's tool bar and child windows are hidden
                    // before the board itself.
                    if (FoBoardInBoard.IsVisible)
                    {
                        FoBoardInBoard.FoDrawBoardToolBar.HideAllWindow();
                        FoBoardInBoard.FoDrawBoardToolBar.Hide();
                        FoBoardInBoard.Hide();
                    }
                    else if (FoWindowBoard.FbIsVisible)
                    {
                        FoWindowBoard.HideEraserAll();
                        FoWindowBoard.HidePenSet();
                        FoWindowBoard.FoWinModeToolBar.Hide();
                        FoWindowBoard.Hide();
                    }
                }
                else if (tmp.IndexOf("RSThreeClassShow") >= 0)//显示
                {
                    // FiCurAppMode decides which board is reopened: 1 restores FoBoardInBoard, 3
                    // restores FoWindowBoard, and any other mode leaves both hidden.
                    if (PublicValue.FiCurAppMode == 1)
                    {
                        if (!FoBoardInBoard.IsVisible)
                        {
                            FoBoardInBoard.Show();
                            FoBoardInBoard.FoDrawBoardToolBar.Show();
                        }
                    }
                    else if (PublicValue.FiCurAppMode == 3)
                    {
                        if (!FoWindowBoard.IsVisible)
                        {
                            FoWindowBoard.Show();
                            FoWindowBoard.FoWinModeToolBar.Show();
                        }
                    }
                }
                else if (tmp.IndexOf("RSThreeClassClose") >= 0)//关闭
                {
                    // Only FoBoardInBoard is closed; FoWindowBoard is left as it is.
                    FoBoardInBoard.Close();
                }
                else if(tmp.IndexOf("RSV7FTPCOMMAND_FILEDOWNERROR") >= 0)//文件下载错误
                {
                    // The message is split on '@', and its second field names the download source,
                    // compared with "RSFileExproer" and "RSCloudResource".
                    List<string> tplist = tmp.Split('@').ToList();
                  if(tplist[1]== "RSFileExproer")
                    {
                    }
                   else if (tplist[1] == "RSCloudResource")
                    {

                    }
                }
                else if (tmp.IndexOf("RSV7FTPCOMMAND_FILEUPOK") >= 0)//文件上传成功
                {


                }
                else if (tmp.IndexOf("RSV7FTPCOMMAND_FILEUPERROR") >= 0)//文件上传失败
                {


                }
                else if (tmp.IndexOf("RSV7FTPCOMMAND_FTPUSERPASS") >= 0)
                {


                }
                else if (tmp.IndexOf("RSV7GREENBOARDCOMMAND_FILE") >= 0)
                {
                    List<string> tplist = tmp.Split('@').ToList();
                    // A visible window board is switched to board mode; otherwise a visible
                    // board-in-board gets a new page.
                    if (FoWindowBoard.FbIsVisible == true)
                    {
                        FoWindowBoard.ChangeToBoard();
                    }
                    else if(FoBoardInBoard.FbIsVisible)
                    {
                        FoBoardInBoard.FoDrawBoardToolBar.AddNewPage();
                    }
                }
                else if (tmp.IndexOf("RSV7CLOSEMagnifier") >= 0)//关闭放大镜
                {
                    // Once the magnifier closes, the window board is made topmost, but only when
                    // it exists and is visible.
                    if(FoWindowBoard != null && FoWindowBoard.FbIsVisible == true)
                    {
                        FoWindowBoard.Topmost = true;
                    }
                }
                else if (tmp.IndexOf("RSV7CutScreenOK") >= 0)//截图完成
                {
                    if (PublicValue.FiCurAppMode == 2)
                    {
                        List<string> tplist = tmp.Split('@').ToList();
                    }
                    else if (PublicValue.FiCurAppMode == 3)
                    {
                        // In mode 3, the window board's eraser, pen settings and tools are hidden
                        // before it switches to board mode.
                        FoWindowBoard.HideEraserAll();
                        FoWindowBoard.HidePenSet();
                        FoWindowBoard.HideTool();
                        FoWindowBoard.ChangeToBoard();
                        List<string> tplist = tmp.Split('@').ToList();
                    }
                    else
                    {
                        List<string> tplist = tmp.Split('@').ToList();
                    }
                }
            }
            else
                base.DefWndProc(ref m);
        }
        #region"发送发送消息"
        /// <summary>
        /// 发送发送消息
        /// </summary>
        /// <param name="sMsg">发送消息内容</param>
        /// <param name="desHandle">目标句柄</param>
        public void SendCopyMsg(string sMsg, IntPtr desHandle)
        {
            // The length is measured in the default ANSI encoding because lpData is marshalled as
            // LPStr, and cData adds one byte for the terminating null; for example, "abc" gives 3
            // bytes and a cData of 4.
            int len = System.Text.Encoding.Default.GetBytes(sMsg).Length;
            COPYDATASTRUCT cpds;
            cpds.dwData = (IntPtr)100;
            cpds.lpData = sMsg;
            cpds.cData = len + 1;
            SendMessage(desHandle, WM_COPYDATA, 0, ref cpds);
        }

        public void SendUpLoadFile(string sFileName, string sURL, string sDesForm)//上传文件
        {
            // The layout is "RSV7COMMAND_FTPUPLOADFILE@handle@file@url@destination form"; this
            // form's handle lets the download tool send its reply back here by WM_COPYDATA.
            SendCopyMsg("RSV7COMMAND_FTPUPLOADFILE" + "@" + this.Handle.ToString() + "@" +
                            sFileName + "@" + sURL + "@" + sDesForm, (IntPtr)FindWindow(null, "RSV7DownLoadTool"));

        }
        #endregion

        /// <summary>
        /// Fields follow the Win32 COPYDATASTRUCT order (dwData, cbData, lpData), which sequential
        /// layout preserves.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cData;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;
        }


        private void HideAfterLoad_Tick(object sender, EventArgs e)
        {
            // The timer is disabled before hiding so the hide runs only once.
            hideAfterLoad.Enabled = false;
            Hide();
        }

        private void SendReceiveCopyMsg_Load(object sender, EventArgs e)
        {
            // Started on Load, the 500 ms timer hides the form right after it first appears.
            hideAfterLoad.Enabled = true;
            hideAfterLoad.Start();
        }
    }
}
