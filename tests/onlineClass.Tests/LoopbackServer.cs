using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace onlineClass.Tests
{
    // A loopback HTTP server for the 003 models: replies by path, records each request (a GET's query as its body).
    public sealed class LoopbackServer : IDisposable
    {
        private readonly HttpListener m_listener = new HttpListener();
        public readonly string Url;
        public readonly Dictionary<string, string> Replies = new Dictionary<string, string>();
        public readonly List<(string Path, string Body, string Token)> Requests = new List<(string, string, string)>();

        public LoopbackServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port;
            m_listener.Prefixes.Add(Url + "/");
            m_listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    var ctx = m_listener.GetContext();
                    lock (m_listener) // Dispose waits until the reply in hand has gone out
                    {
                        string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                        if (body.Length == 0) body = ctx.Request.Url.Query.TrimStart('?');
                        string path = ctx.Request.Url.AbsolutePath;
                        lock (Requests) Requests.Add((path, WebUtility.UrlDecode(body), ctx.Request.Headers["AccessToken"]));
                        string reply;
                        if (!Replies.TryGetValue(path, out reply)) reply = "{\"code\":1,\"msg\":\"ok\"}";
                        byte[] data = Encoding.UTF8.GetBytes(reply);
                        ctx.Response.ContentType = "application/json";
                        ctx.Response.OutputStream.Write(data, 0, data.Length);
                        ctx.Response.Close();
                    }
                }
            }
            catch (Exception) { }
        }

        public (string Path, string Body, string Token) Last(string path)
        {
            lock (Requests) return Requests.FindLast(r => r.Path == path);
        }

        public void Dispose()
        {
            lock (m_listener) m_listener.Close();
        }
    }
}
