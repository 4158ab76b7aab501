using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json.Linq;
using onlineClass.MainView.AddressListPage.ViewModel;
using onlineClass.MainView.IMModel;
using Xunit;

namespace onlineClass.Tests
{
    // The address list's requests against a loopback listener. Paths that read a reply through
    // RSShellFun.GetJTokenValue (tree root and nodes, search, common contacts, groups, IM token, session
    // info) do not load without WPF (RSShellFun names DependencyObject), so they are checked by reading only;
    // so are error replies, which go through OperateHttpErrorCode (Application).
    [Collection("AddressList")]
    public class AddressListTests : IDisposable
    {
        private readonly HttpListener m_listener = new HttpListener();
        private readonly string m_url;
        private string m_reply = "";
        private string m_path, m_body, m_token;

        public AddressListTests()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            m_url = "http://127.0.0.1:" + port;
            m_listener.Prefixes.Add(m_url + "/");
            m_listener.Start();
            RSShellData.g_AccessToken = "tok";
            RSShellData.g_UrlAddUserToCommonContacts = m_url + "/addContact";
            RSShellData.g_UrlIMCreateGroup = m_url + "/createGroup";
            RSShellData.g_UrlAddUserToGroup = m_url + "/addToGroup";
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    var ctx = m_listener.GetContext();
                    m_path = ctx.Request.Url.AbsolutePath;
                    m_token = ctx.Request.Headers["AccessToken"];
                    using (var r = new StreamReader(ctx.Request.InputStream))
                        m_body = r.ReadToEnd();
                    byte[] b = Encoding.UTF8.GetBytes(m_reply);
                    ctx.Response.OutputStream.Write(b, 0, b.Length);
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
        }

        private NameValueCollection Form() => HttpUtility.ParseQueryString(m_body);

        [Fact]
        public void AddContactPostsTheUserAndItsType()
        {
            m_reply = "{\"code\":1,\"msg\":\"ok\"}";
            Assert.True(RSIMAndAddrListModel.GetInstance().HttpAddUserToCommonContacts("70", "TEACHER").Result);
            Assert.Equal("/addContact", m_path);
            Assert.Equal("70", Form()["contactUserId"]);
            Assert.Equal("TEACHER", Form()["contactUserType"]);
        }

        private static ObservableCollection<RSAddressListPageTreeItemContentViewModel> Selection()
        {
            return new ObservableCollection<RSAddressListPageTreeItemContentViewModel>
            {
                new RSAddressListPageTreeItemContentViewModel { NodeId = 70, HeaderNode = "张三", ImgItem = "h70", NodeType = "TEACHER" },
                new RSAddressListPageTreeItemContentViewModel { NodeId = 3, HeaderNode = "一年级", NodeType = "GRADE" },
                new RSAddressListPageTreeItemContentViewModel { NodeId = 80, HeaderNode = "李四", NodeType = "STUDENT", IsRequester = true },
            };
        }

        [Fact]
        public void CreateGroupSendsPeopleAndOrganisationsApartAndLeavesOutExistingMembers()
        {
            m_reply = "{\"code\":1,\"msg\":\"ok\"}";
            Assert.True(RSIMAndAddrListModel.GetInstance().HttpCreateGroup("讨论组", Selection()).Result);
            Assert.Equal("/createGroup", m_path);
            var jo = JObject.Parse(m_body);
            Assert.Equal("讨论组", (string)jo["name"]);
            var member = Assert.Single((JArray)jo["groupMemberList"]);
            Assert.Equal(70, (int)member["userId"]);
            Assert.Equal("张三", (string)member["userName"]);
            var org = Assert.Single((JArray)jo["orgList"]);
            Assert.Equal(3, (int)org["orgId"]);
            Assert.Equal("GRADE", (string)org["orgType"]);
        }

        [Fact]
        public void AddingMembersNamesTheGroup()
        {
            m_reply = "{\"code\":1,\"msg\":\"ok\"}";
            Assert.True(RSIMAndAddrListModel.GetInstance().HttpAddUserToGroup(12, Selection()).Result);
            Assert.Equal("/addToGroup", m_path);
            var jo = JObject.Parse(m_body);
            Assert.Equal(12, (int)jo["groupId"]);
            Assert.Single((JArray)jo["groupMemberList"]);
        }
    }

    [CollectionDefinition("AddressList", DisableParallelization = true)]
    public class AddressListCollection { }
}
