using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Xml.Linq;
using onlineClass.DownloadView;
using Xunit;

namespace onlineClass.Tests
{
    // Downloads: the engine writes the file from a loopback server, the list goes to the settings file.
    [CollectionDefinition("Download", DisableParallelization = true)]
    public class DownloadCollection { }

    [Collection("Download")]
    public class DownloadTests : IDisposable
    {
        private readonly HttpListener m_listener = new HttpListener();
        private readonly string m_url;
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "dl" + Guid.NewGuid().ToString("N"));
        private readonly byte[] m_data = Enumerable.Range(0, 50000).Select(i => (byte)(i % 251)).ToArray();
        private string m_range;

        public DownloadTests()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            m_url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            m_listener.Prefixes.Add(m_url);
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
                    m_range = ctx.Request.Headers["Range"];
                    int start = 0;
                    if (m_range != null)
                    {
                        start = int.Parse(m_range.Substring(6).TrimEnd('-'));
                        ctx.Response.StatusCode = 206;
                    }
                    ctx.Response.ContentLength64 = m_data.Length - start;
                    ctx.Response.OutputStream.Write(m_data, start, m_data.Length - start);
                    ctx.Response.Close();
                }
            }
            catch
            {
            }
        }

        public void Dispose()
        {
            m_listener.Close();
            if (Directory.Exists(m_dir))
                Directory.Delete(m_dir, true);
        }

        // The row view model's constructor touches a WPF image field, so it is made without it.
        private static RSDownloadItemControlViewModel ViewModel(int state)
        {
            var vm = (RSDownloadItemControlViewModel)RuntimeHelpers.GetUninitializedObject(typeof(RSDownloadItemControlViewModel));
            vm.m_iState = state;
            return vm;
        }

        private RSShellData.DownLoadInfo Info() => new RSShellData.DownLoadInfo
        {
            m_resId = "r1",
            m_strUrl = m_url + "file.bin",
            m_strfilename = "file.bin",
            m_strSavePathExFile = m_dir,
            m_strSavePath = Path.Combine(m_dir, "file.bin"),
            m_ViewMode = ViewModel(2),
        };

        [Fact]
        public void DownloadWritesTheFileIntoTheFolderAndEnds()
        {
            var info = Info();
            new RSDownloadModel().DowLoadFile(info);
            Assert.Equal(m_data, File.ReadAllBytes(info.m_strSavePath));
            Assert.Null(m_range);
            Assert.Equal(m_data.Length, info.len);
            Assert.Equal(0, info.m_ViewMode.m_iState);
        }

        [Fact]
        public void ResumedDownloadAsksForTheRestAndAppends()
        {
            var info = Info();
            Directory.CreateDirectory(m_dir);
            File.WriteAllBytes(info.m_strSavePath, m_data.Take(1000).ToArray());
            info.len = m_data.Length;
            new RSDownloadModel().DowLoadFile(info);
            Assert.Equal("bytes=1000-", m_range);
            Assert.Equal(m_data, File.ReadAllBytes(info.m_strSavePath));
        }

        [Fact]
        public void StoppedOrFailedDownloadStaysPaused()
        {
            var info = Info();
            new RSDownloadModel { bRun = false }.DowLoadFile(info);
            Assert.Equal(2, info.m_ViewMode.m_iState);
            info.m_strUrl = "http://127.0.0.1:1/none";
            new RSDownloadModel().DowLoadFile(info);
            Assert.Equal(1, info.m_ViewMode.m_iState);
        }

        [Fact]
        public void DownloadListIsWrittenToTheSettingsFile()
        {
            // The settings folder (ApplicationData) follows XDG_CONFIG_HOME here.
            string old = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", m_dir + "/");
            try
            {
                Directory.CreateDirectory(m_dir);
                var done = Info();
                done.m_ViewMode.m_iState = 0;
                done.m_ViewMode.m_lTimestamp = 5;
                var paused = Info();
                paused.m_resId = "r2";
                paused.m_ViewMode.m_iState = 1;
                paused.m_ViewMode.m_lTimestamp = 9;
                RSShellData.g_DownloadItemList.Clear();
                RSShellData.g_DownloadItemList.Add(done.m_resId, done);
                RSShellData.g_DownloadItemList.Add(paused.m_resId, paused);
                RSXMLClass.RSDownloadListXmlWrite();

                string file = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\tianwayun\" + @"Config\onlineClassDownloadListConfig.xml";
                var rows = XDocument.Load(file).Root.Elements("Resource").ToList();
                Assert.Equal(new[] { "r2", "r1" }, rows.Select(r => (string)r.Attribute("id")));
                Assert.Equal("1", (string)rows[0].Element("resstate"));
                Assert.Equal(m_url + "file.bin", (string)rows[1].Element("resurl"));
                Assert.Equal(done.m_strSavePath, (string)rows[1].Element("ressavefullpath"));
            }
            finally
            {
                RSShellData.g_DownloadItemList.Clear();
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", old);
            }
        }
    }
}

namespace onlineClass.Tests
{
    // Uploads: the common upload posts the file as multipart and reads the stored file's info back.
    [Collection("RSShellData")]
    public class UploadTests : IDisposable
    {
        private readonly LoopbackServer m_server = new LoopbackServer();
        private readonly string m_file = Path.GetTempFileName();

        public UploadTests()
        {
            RSShellData.g_UrlResUploadCommon = m_server.Url + "/upload";
            RSShellData.g_AccessToken = "tok";
            File.WriteAllText(m_file, "file-body");
        }

        public void Dispose()
        {
            m_server.Dispose();
            File.Delete(m_file);
        }

        [Fact]
        public void UploadPostsTheFileAndReturnsTheStoredFile()
        {
            m_server.Replies["/upload"] = "{\"code\":1,\"msg\":\"ok\",\"data\":{\"id\":\"f9\",\"fileExt\":\"txt\",\"fileName\":\"a.txt\",\"fileUrl\":\"http://x/a.txt\",\"fileSize\":9,\"fileIconUrl\":\"i.png\"}}";
            var info = new onlineClass.UploadModel.RSUploadModel().RSUploadRes(m_file, "u1", null);
            Assert.Equal("f9", info.m_strid);
            Assert.Equal("http://x/a.txt", info.m_strFilePath);
            Assert.Equal(9, info.m_iSize);
            var req = m_server.Last("/upload");
            Assert.Equal("tok", req.Token);
            Assert.Contains("name=\"file\"; filename=", req.Body);
            Assert.Contains("file-body", req.Body);
            Assert.Contains("name=\"bid\"\r\n\r\nu1\r\n", req.Body);
        }

        [Fact]
        public void RefusedUploadReturnsNothing()
        {
            m_server.Replies["/upload"] = "{\"code\":0,\"msg\":\"no\"}";
            Assert.Null(new onlineClass.UploadModel.RSUploadModel().RSUploadRes(m_file, "u1", null));
        }

        [Fact]
        public void UploadToAnUnreachableServerFreesTheFile()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            RSShellData.g_UrlResUploadCommon = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/upload";
            probe.Stop();
            Assert.Null(new onlineClass.UploadModel.RSUploadModel().RSUploadRes(m_file, "u1", null));
            new FileStream(m_file, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
        }
    }
}
