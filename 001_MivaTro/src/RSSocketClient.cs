/*
 * Client for the native shell's local TCP channel. InitClientSocket connects to a fixed loopback
 * port and starts a background thread that reads frames for the rest of the process. Every frame
 * starts with a 10-character tag that begins with #RS#. Outgoing commands are the tag bytes
 * followed by a marshalled struct. Incoming data is split at the #RS# markers, decoded into
 * RSShellData fields or strings, and handed on the UI thread to the hook each program sets
 * (m_OnRecvFrame). The other helpers convert between structs, byte arrays and fixed-length UTF-8
 * buffers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using System.Windows;
using Newtonsoft.Json.Linq;
using OpenCvSharp;
namespace MivaTro
{
    public class RSSocketClient
    {
        private Socket m_clientSock;
        //各程序设置: 收到的壳程序消息(标签, 解出的数据)
        public Action<string, object> m_OnRecvFrame;
        public void InitClientSocket()
        {
            InitClientSocket(59819);
        }

        //主程序按端口连接直播壳程序(59819 直播, 59820 聊天室)
        public void InitClientSocket(int port)
        {
            try
            {
                // If the connect fails, the exception is swallowed and the reader thread still
                // starts; its first Receive then throws and the thread ends quietly.
                IPAddress ip = IPAddress.Parse("127.0.0.1");
                m_clientSock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                IPEndPoint point = new IPEndPoint(ip, port);
                m_clientSock.Connect(point);
            }
            catch
            {

            }
            Thread th = new Thread(new ThreadStart(ReceiveSocketThread));
            // A background thread does not keep the process alive.
            th.IsBackground = true;
            th.Start();
        }

        public void UnInitClientSocket()
        {
            try
            {
                m_clientSock.Shutdown(SocketShutdown.Both);
            }
            catch
            {

            }
            m_clientSock?.Close();
        }

        //聊天室连接: 进入(true)或离开(false)课堂 classid
        public void InitLivingRoomSocket(bool bInit, string classid)
        {
            SendSocketLivingRoom("#RS#LVROOM", new JObject { ["init"] = bInit, ["classid"] = classid });
        }

        //聊天室消息: 10 字节标签后接消息的 JSON 文本
        public void SendSocketLivingRoom(string cmd, object obj)
        {
            SendSocketString(cmd + Newtonsoft.Json.JsonConvert.SerializeObject(obj));
        }

        public static string AnsiToUnicode(string s)
        {
            // Encoding to UTF-8 and decoding back returns the same text, except that lone
            // surrogates become U+FFFD.
            var u8 = Encoding.UTF8.GetBytes(s);//将字符串转为UTF-8编码的字节序列
            return Encoding.UTF8.GetString(u8);
        }

        /// <summary>
        /// Sends only the first Marshal.SizeOf(obj) + 10 bytes, so cmd must encode to exactly ten
        /// UTF-8 bytes. Example: "#RS#CUSCMD" with an RSSelectDeviceIndex (two ints, 8 bytes) sends
        /// 18 bytes. A shorter cmd makes Send throw and a longer one is cut; send errors are
        /// swallowed. All three branches build and send the buffer the same way.
        /// </summary>
        public void SendSocketCmd(string cmd, object obj = null)
        {
            byte[] bf = null;
            if (obj == null)
            {
                // With no struct, st stays 0, so exactly the 10 tag bytes are sent.
                bf = System.Text.Encoding.UTF8.GetBytes(cmd);
                try
                {
                    int st = 0;
                    if (obj != null)
                    {
                        st = Marshal.SizeOf(obj);
                    }
                    m_clientSock.Send(bf, st + 10, SocketFlags.None);
                }
                catch
                {

                }
            }
            else
            {
                if (cmd == "#RS#CUSCMD")
                {
                    bf = System.Text.Encoding.UTF8.GetBytes(cmd);
                    bf = bf.Concat(StructToBytes(obj)).ToArray();
                    try
                    {
                        int st = 0;
                        if (obj != null)
                        {
                            st = Marshal.SizeOf(obj);
                        }
                        m_clientSock.Send(bf, st + 10, SocketFlags.None);
                    }
                    catch
                    {

                    }
                }
                else
                {
                    bf = System.Text.Encoding.UTF8.GetBytes(cmd);
                    bf = bf.Concat(StructToBytes(obj)).ToArray();
                    try
                    {
                        int st = 0;
                        if (obj != null)
                        {
                            st = Marshal.SizeOf(obj);
                        }
                        m_clientSock.Send(bf, st + 10, SocketFlags.None);
                    }
                    catch
                    {

                    }
                }

            }
        }

        /// <summary>
        /// Sends the whole UTF-8 string, with no tag, length or terminator added.
        /// </summary>
        public void SendSocketString(string cmd)
        {
            byte[] bf = null;
            try
            {
                bf = System.Text.Encoding.UTF8.GetBytes(cmd);
                m_clientSock.Send(bf, bf.Length, SocketFlags.None);
            }
            catch
            {

            }
        }

        private void ReceiveSocketThread()
        {
            // Any exception, such as a lost connection or a malformed frame, leaves the loop and
            // ends the thread; nothing restarts it.
            try
            {
                while (true)
                {
                    // A fresh 2 MiB buffer for each read. Because TCP keeps no message boundaries,
                    // one Receive may hold several frames or only part of one.
                    byte[] recvBytes = new byte[2097152];
                    int nRecvLength = m_clientSock.Receive(recvBytes);
                    if (nRecvLength > 0)
                    {
                        // The whole buffer is decoded, including the unused zero bytes after the
                        // nRecvLength received bytes.
                        string strClient = Encoding.UTF8.GetString(recvBytes);
                        // Frame starts are the positions of every #RS# marker, so a marker inside
                        // a payload would also be taken as a frame start.
                        int[] inIndex = GetSubStrCountInStr(strClient, "#RS#", 0);
                        for (int i = 0; i < inIndex.Length; i++)
                        {
                            string substr = strClient.Substring(inIndex[i], 10);
                            // The payload runs to the next marker or to the received byte count.
                            // Example: "#RS#ROOMCT123" received as 13 bytes gives marker 0 and
                            // length 13 - 0 - 10 = 3, so the payload is "123".
                            int length = i + 1 < inIndex.Length ? inIndex[i + 1] - inIndex[i] - 10 : Encoding.UTF8.GetCharCount(recvBytes, 0, nRecvLength) - inIndex[i] - 10;
                            if (substr == "#RS#DEVCKA")
                            {
                                string subInfo = strClient.Substring(inIndex[i] + 10, length);
                                // The payload text is turned back into bytes as ASCII and then
                                // mapped onto the 16-byte struct; ByteToStruct returns null when
                                // fewer bytes are present.
                                byte[] content = Encoding.ASCII.GetBytes(subInfo);
                                object devObj = ByteToStruct(content, typeof(RSShellData.MivaTroDevCheck));
                                if (devObj == null)
                                {
                                    continue;
                                }
                                RSShellData.g_devinfo = (RSShellData.MivaTroDevCheck)devObj;
                                // Invoke is synchronous, so the reader waits until the UI-thread
                                // handler has run after g_devinfo was set.
                                Application.Current.Dispatcher.Invoke((Action)(() =>
                                {
                                    m_OnRecvFrame(substr, RSShellData.g_devinfo);
                                }));
                            }
                            else if (substr == "#RS#ROOMCT")
                            {
                                string info = strClient.Substring(inIndex[i] + 10, length);
                                Application.Current.Dispatcher.Invoke((Action)(() =>
                                {
                                    m_OnRecvFrame(substr, info);
                                }));

                            }
                            else if (substr == "#RS#CHATIF")//接收聊天消息
                            {
                                string info = strClient.Substring(inIndex[i] + 10, length);
                                // The UTF-8 bytes of the payload are fitted into the 306-byte chat
                                // struct, cut or zero-padded to size.
                                byte[] arrByte1 = Encoding.UTF8.GetBytes(info);
                                RSShellData.g_ChatRetInfo = Bytes2Struct<RSShellData.RSChatRetInfo>(arrByte1);
                                Application.Current.Dispatcher.Invoke((Action)(() =>
                                {
                                    m_OnRecvFrame(substr, RSShellData.g_ChatRetInfo);
                                }));

                            }
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Returns every start index of substr at or after StartPos, in order. The search resumes
        /// one character past each hit, so overlapping matches are included: searching "aaa" for
        /// "aa" gives 0 and 1.
        /// </summary>
        public int[] GetSubStrCountInStr(string str, string substr, int StartPos)
        {
            int pos = -1;
            int Count = 0;
            List<int> lsd = new List<int>();
            do
            {
                pos = str.IndexOf(substr, StartPos);
                if (pos > -1)
                {
                    StartPos = pos + 1;
                    Count++; //Count 为出现次数
                    lsd.Add(pos);
                }
            }
            while (pos > -1 && StartPos < str.Length);
            return lsd.ToArray();

        }

        /// <summary>
        /// Copies the first Marshal.SizeOf(type) bytes into unmanaged memory and marshals them as
        /// type. Extra bytes are ignored, and an array that is too short yields null instead of a
        /// partial struct.
        /// </summary>
        public object ByteToStruct(byte[] bytes, Type type)
        {
            int size = Marshal.SizeOf(type);
            if (size > bytes.Length)
            {
                return null;
            }
            //分配结构体内存空间
            IntPtr structPtr = Marshal.AllocHGlobal(size);
            //将byte数组拷贝到分配好的内存空间
            Marshal.Copy(bytes, 0, structPtr, size);
            //将内存空间转换为目标结构体
            object obj = Marshal.PtrToStructure(structPtr, type);
            //释放内存空间
            Marshal.FreeHGlobal(structPtr);
            //返回结构体
            return obj;
        }

        /// <summary>
        /// Unlike ByteToStruct, it never fails on length: the input is cut or zero-padded to the
        /// struct size in a pinned managed buffer, and the pin is released even if marshalling
        /// throws.
        /// </summary>
        protected T Bytes2Struct<T>(byte[] bytes)
        {
            int size = Marshal.SizeOf(typeof(T));
            byte[] buffer = new byte[size];
            Array.Copy(bytes, buffer, Math.Min(bytes.Length, size));
            GCHandle handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            try
            {
                return (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            }
            finally
            {
                handle.Free();
            }
        }
        /// <summary>
        /// Returns the struct's unmanaged byte image, Marshal.SizeOf(structObj) bytes long; the
        /// native buffer is freed even if StructureToPtr throws.
        /// </summary>
        public byte[] StructToBytes(object structObj)
        {
            int size = Marshal.SizeOf(structObj);
            IntPtr buffer = Marshal.AllocHGlobal(size);
            try
            {
                // false, because the newly allocated buffer holds no earlier structure whose
                // contents would need releasing.
                Marshal.StructureToPtr(structObj, buffer, false);
                byte[] bytes = new byte[size];
                Marshal.Copy(buffer, bytes, 0, size);
                return bytes;
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }
        /// <summary>
        /// Decodes a UTF-8 buffer and cuts the text at the first NUL, so a zero-padded fixed-size
        /// field yields only its content.
        /// </summary>
        public string GetDefaultString(byte[] utf8String)
        {
            var array = Encoding.Convert(Encoding.GetEncoding("UTF-8"), Encoding.Unicode, utf8String);
            var result = Encoding.Unicode.GetString(array);
            int end = result.IndexOf('\0');
            if (end >= 0)
            {
                result = result.Substring(0, end);
            }
            return result;
        }

        /// <summary>
        /// Always yields exactly bufferLen bytes: the UTF-8 bytes of inputString, cut at bufferLen
        /// or zero-padded. A cut can split a multi-byte character, and a full buffer has no
        /// terminating zero.
        /// </summary>
        public void GetUTF8Buffer(string inputString, int bufferLen, out Byte[] utf8Buffer)
        {
            utf8Buffer = new Byte[bufferLen];
            Byte[] temp = System.Text.Encoding.UTF8.GetBytes(inputString);
            for (int i = 0; i < temp.Length && i < bufferLen; i++) utf8Buffer[i] = temp[i];
        }
    };
}
