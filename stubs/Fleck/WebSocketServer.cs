// Stands in for Fleck's WebSocketServer and IWebSocketConnection (outside library, not served): a small working
// WebSocket server on TcpListener (RFC 6455 handshake, text frames, ping and close), with the members the client calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Fleck
{
    public interface IWebSocketConnectionInfo
    {
        string ClientIpAddress { get; }
        int ClientPort { get; }
    }

    public interface IWebSocketConnection
    {
        Action OnOpen { get; set; }
        Action OnClose { get; set; }
        Action<string> OnMessage { get; set; }
        Task Send(string message);
        IWebSocketConnectionInfo ConnectionInfo { get; }
    }

    public class WebSocketServer
    {
        private readonly IPEndPoint m_EndPoint;
        private TcpListener m_Listener;
        private Action<IWebSocketConnection> m_Config;

        public bool RestartAfterListenError { get; set; }

        public WebSocketServer(string location, bool supportDualStack = true)
        {
            Uri uri = new Uri(location);
            IPAddress ip = uri.Host == "0.0.0.0" ? IPAddress.Any : IPAddress.Parse(uri.Host);
            m_EndPoint = new IPEndPoint(ip, uri.Port);
        }

        public void Start(Action<IWebSocketConnection> config)
        {
            m_Config = config;
            m_Listener = new TcpListener(m_EndPoint);
            m_Listener.Start();
            m_Listener.BeginAcceptTcpClient(OnAccept, null);
        }

        private void OnAccept(IAsyncResult ar)
        {
            TcpClient client;
            try
            {
                client = m_Listener.EndAcceptTcpClient(ar);
            }
            catch (SocketException)
            {
                if (!RestartAfterListenError)
                    return;
                m_Listener.Stop();
                m_Listener = new TcpListener(m_EndPoint);
                m_Listener.Start();
                m_Listener.BeginAcceptTcpClient(OnAccept, null);
                return;
            }
            m_Listener.BeginAcceptTcpClient(OnAccept, null);
            WebSocketConnection conn = new WebSocketConnection(client);
            m_Config(conn);
            new Thread(conn.Run) { IsBackground = true }.Start();
        }
    }

    internal class WebSocketConnection : IWebSocketConnection, IWebSocketConnectionInfo
    {
        private readonly TcpClient m_Client;
        private readonly NetworkStream m_Stream;
        private readonly object m_SendLock = new object();

        public Action OnOpen { get; set; } = () => { };
        public Action OnClose { get; set; } = () => { };
        public Action<string> OnMessage { get; set; } = x => { };
        public IWebSocketConnectionInfo ConnectionInfo { get { return this; } }
        public string ClientIpAddress { get; private set; }
        public int ClientPort { get; private set; }

        public WebSocketConnection(TcpClient client)
        {
            m_Client = client;
            m_Stream = client.GetStream();
            IPEndPoint remote = (IPEndPoint)client.Client.RemoteEndPoint;
            ClientIpAddress = remote.Address.ToString();
            ClientPort = remote.Port;
        }

        public void Run()
        {
            try
            {
                if (!Handshake())
                    return;
                OnOpen();
                List<byte> message = new List<byte>();
                while (true)
                {
                    byte[] head = ReadExact(2);
                    int opcode = head[0] & 0x0F;
                    bool fin = (head[0] & 0x80) != 0;
                    long len = head[1] & 0x7F;
                    if (len == 126)
                    {
                        byte[] b = ReadExact(2);
                        len = (b[0] << 8) | b[1];
                    }
                    else if (len == 127)
                    {
                        byte[] b = ReadExact(8);
                        len = 0;
                        for (int i = 0; i < 8; i++)
                            len = (len << 8) | b[i];
                    }
                    byte[] mask = (head[1] & 0x80) != 0 ? ReadExact(4) : null;
                    byte[] payload = ReadExact((int)len);
                    if (mask != null)
                        for (int i = 0; i < payload.Length; i++)
                            payload[i] ^= mask[i % 4];

                    if (opcode == 0x8)
                    {
                        SendFrame(0x8, new byte[0]);
                        break;
                    }
                    if (opcode == 0x9)
                    {
                        SendFrame(0xA, payload);
                        continue;
                    }
                    if (opcode == 0x1 || opcode == 0x0)
                    {
                        message.AddRange(payload);
                        if (fin)
                        {
                            OnMessage(Encoding.UTF8.GetString(message.ToArray()));
                            message.Clear();
                        }
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            catch (Exception)
            {
                // a handler's exception closes this connection (1011, internal error), as Fleck does
                try
                {
                    SendFrame(0x8, new byte[] { 0x03, 0xF3 });
                }
                catch (IOException)
                {
                }
            }
            finally
            {
                m_Client.Close();
                OnClose();
            }
        }

        private bool Handshake()
        {
            StringBuilder request = new StringBuilder();
            while (!request.ToString().EndsWith("\r\n\r\n"))
            {
                int b = m_Stream.ReadByte();
                if (b < 0)
                    return false;
                request.Append((char)b);
            }
            string key = null;
            foreach (string line in request.ToString().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (line.StartsWith("Sec-WebSocket-Key:", StringComparison.OrdinalIgnoreCase))
                    key = line.Substring(18).Trim();
            }
            if (key == null)
                return false;
            string accept;
            using (SHA1 sha = SHA1.Create())
                accept = Convert.ToBase64String(sha.ComputeHash(Encoding.ASCII.GetBytes(key + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
            byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: " + accept + "\r\n\r\n");
            m_Stream.Write(reply, 0, reply.Length);
            return true;
        }

        private byte[] ReadExact(int count)
        {
            byte[] buf = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = m_Stream.Read(buf, read, count - read);
                if (n <= 0)
                    throw new IOException("connection closed");
                read += n;
            }
            return buf;
        }

        private void SendFrame(int opcode, byte[] payload)
        {
            MemoryStream frame = new MemoryStream();
            frame.WriteByte((byte)(0x80 | opcode));
            if (payload.Length < 126)
            {
                frame.WriteByte((byte)payload.Length);
            }
            else if (payload.Length <= 0xFFFF)
            {
                frame.WriteByte(126);
                frame.WriteByte((byte)(payload.Length >> 8));
                frame.WriteByte((byte)payload.Length);
            }
            else
            {
                frame.WriteByte(127);
                for (int i = 7; i >= 0; i--)
                    frame.WriteByte((byte)((long)payload.Length >> (8 * i)));
            }
            frame.Write(payload, 0, payload.Length);
            lock (m_SendLock)
                m_Stream.Write(frame.ToArray(), 0, (int)frame.Length);
        }

        public Task Send(string message)
        {
            return Task.Run(() => SendFrame(0x1, Encoding.UTF8.GetBytes(message)));
        }
    }
}
