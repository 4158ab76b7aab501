using System;
using System.Collections.ObjectModel;
using System.Web;
using Newtonsoft.Json.Linq;
using onlineClass.MainView.AddressListPage.ViewModel;
using onlineClass.MainView.IMModel;
using Xunit;

namespace onlineClass.Tests
{
    // The address list's requests against a loopback server. Paths that read a reply through
    // RSShellFun.GetJTokenValue (tree root and nodes, search, common contacts, groups, IM token, session
    // info) do not load without WPF (RSShellFun names DependencyObject), so they are checked by reading only;
    // so are error replies, which go through OperateHttpErrorCode (Application).
    [Collection("RSShellData")]
    public class AddressListTests : IDisposable
    {
        private readonly LoopbackServer m_server = new LoopbackServer();

        public AddressListTests()
        {
            RSShellData.g_UrlAddUserToCommonContacts = m_server.Url + "/addContact";
            RSShellData.g_UrlIMCreateGroup = m_server.Url + "/createGroup";
            RSShellData.g_UrlAddUserToGroup = m_server.Url + "/addToGroup";
        }

        public void Dispose()
        {
            m_server.Dispose();
        }

        [Fact]
        public void AddContactPostsTheUserAndItsType()
        {
            Assert.True(RSIMAndAddrListModel.GetInstance().HttpAddUserToCommonContacts("70", "TEACHER").Result);
            var form = HttpUtility.ParseQueryString(m_server.Last("/addContact").Body);
            Assert.Equal("70", form["contactUserId"]);
            Assert.Equal("TEACHER", form["contactUserType"]);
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
            Assert.True(RSIMAndAddrListModel.GetInstance().HttpCreateGroup("讨论组", Selection()).Result);
            var jo = JObject.Parse(m_server.Last("/createGroup").Body);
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
            Assert.True(RSIMAndAddrListModel.GetInstance().HttpAddUserToGroup(12, Selection()).Result);
            var jo = JObject.Parse(m_server.Last("/addToGroup").Body);
            Assert.Equal(12, (int)jo["groupId"]);
            Assert.Single((JArray)jo["groupMemberList"]);
        }
    }
}
