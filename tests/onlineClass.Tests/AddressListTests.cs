using System;
using System.Collections.ObjectModel;
using System.Web;
using Newtonsoft.Json.Linq;
using onlineClass.MainView.AddressListPage.ViewModel;
using onlineClass.MainView.IMModel;
using onlineClass.MainView.IMPage.ViewModel;
using Xunit;

namespace onlineClass.Tests
{
    // The address list's requests and the lists built from the replies, against a loopback server. The
    // organisation root, organisation children of a node and the group list read resource strings (Application)
    // while building, and error replies go through OperateHttpErrorCode (Application), so those are checked by
    // reading only.
    [Collection("RSShellData")]
    public class AddressListTests : IDisposable
    {
        private readonly LoopbackServer m_server = new LoopbackServer();

        public AddressListTests()
        {
            RSShellData.g_UrlAddUserToCommonContacts = m_server.Url + "/addContact";
            RSShellData.g_UrlIMCreateGroup = m_server.Url + "/createGroup";
            RSShellData.g_UrlAddUserToGroup = m_server.Url + "/addToGroup";
            RSShellData.g_UrlIMAddressSearchUser = m_server.Url + "/search";
            RSShellData.g_UrlIMAddressCommonUsersList = m_server.Url + "/common";
            RSShellData.g_UrlGetIMToken = m_server.Url + "/imToken";
            RSShellData.g_UrlIMGetSingleSessionInfo = m_server.Url + "/session";
            RSShellData.g_UrlIMAddressListRoot = m_server.Url + "/tree";
        }

        public void Dispose()
        {
            m_server.Dispose();
        }

        [Fact]
        public void SearchFillsTheResultListWithPeopleAndTheirDetails()
        {
            m_server.Replies["/search"] = "{\"code\":1,\"msg\":\"ok\",\"data\":[{\"name\":\"张三\",\"id\":7,\"type\":\"TEACHER\",\"hasChild\":false,"
                + "\"attributesMap\":{\"orgName\":\"一年级\",\"userHead\":\"http://h/7.png\",\"userId\":\"70\"}},"
                + "{\"name\":\"一年级\",\"id\":3,\"type\":\"GRADE\",\"hasChild\":true}]}";
            var vm = new RSAddressListPageTreeViewModel();
            vm.ObsItemContent.Add(new RSAddressListPageTreeItemContentViewModel());
            Assert.True(RSIMAndAddrListModel.GetInstance().HttpSearchIMAddressList(vm, "张").Result);
            Assert.Equal("张", HttpUtility.ParseQueryString(m_server.Last("/search").Body)["name"]);
            Assert.Equal(2, vm.ObsItemContent.Count);
            Assert.Equal("张三", vm.ObsItemContent[0].MainTitle);
            Assert.Equal(7, vm.ObsItemContent[0].NodeId);
            Assert.Equal("http://h/7.png", vm.ObsItemContent[0].ImgItem);
            Assert.Equal("70", vm.ObsItemContent[0].VMItem.UserId);
            Assert.True(vm.ObsItemContent[1].HasChildrens);
        }

        [Fact]
        public void OpeningANodeTakesItsHeaderAndReplacesItsPeople()
        {
            m_server.Replies["/tree"] = "{\"code\":1,\"msg\":\"ok\",\"data\":[{\"name\":\"一年级\",\"id\":3,\"type\":\"GRADE\",\"hasChild\":true,"
                + "\"childNodes\":[{\"name\":\"张三\",\"id\":70,\"type\":\"TEACHER\",\"hasChild\":false,"
                + "\"attributesMap\":{\"orgName\":\"一年级\",\"userHead\":\"http://h/7.png\",\"userId\":\"70\"}}]}]}";
            var vm = new RSAddressListPageTreeViewModel();
            vm.ObsItemContent.Add(new RSAddressListPageTreeItemContentViewModel());
            Assert.True(RSIMAndAddrListModel.GetInstance().HttpGetgIMAddressListNode(vm, 3, "9", "GRADE").Result);
            var form = HttpUtility.ParseQueryString(m_server.Last("/tree").Body);
            Assert.Equal("3", form["parentOrgId"]);
            Assert.Equal("9", form["schoolId"]);
            Assert.Equal("GRADE", form["nodeType"]);
            Assert.Equal("一年级", vm.HeaderNode);
            Assert.Equal(3, vm.NodeId);
            var person = Assert.Single(vm.ObsItemContent);
            Assert.Equal("张三", person.MainTitle);
            Assert.Equal("一年级", person.SubTitle);
            Assert.False(person.IsGroup);
            Assert.Equal("3", person.SchoolId);
            Assert.Equal("http://h/7.png", person.ImgItem);
            Assert.Equal("70", person.VMItem.UserId);
        }

        [Fact]
        public void CommonContactsTakeTheContactIdAndType()
        {
            m_server.Replies["/common"] = "{\"code\":1,\"msg\":\"ok\",\"data\":{\"rows\":[{\"contactUserId\":70,\"id\":5,\"contactUserName\":\"张三\","
                + "\"type\":\"ORG\",\"contactUserType\":\"TEACHER\"}]}}";
            var tab = new RSAddressListPageTabControlViewModel();
            Assert.True(RSIMAndAddrListModel.GetInstance().HttpGetgIMAddressCommonUsersList(tab).Result);
            var item = Assert.Single(tab.ObsAddressListTabItem);
            Assert.Equal(70, item.ItemId);
            Assert.False(item.BGroup);
            Assert.Equal("张三", item.UserInfoVM.MainTitle);
            Assert.Equal("70", item.UserInfoVM.VMItem.UserId);
            Assert.Equal("TEACHER", item.UserInfoVM.VMItem.NodeType);
        }

        [Fact]
        public void StartingAChatFetchesTheImTokenThenTheNewSession()
        {
            m_server.Replies["/imToken"] = "{\"code\":1,\"msg\":\"ok\",\"data\":\"imtok70\"}";
            string strToken = RSIMAndAddrListModel.GetInstance().HttpGetIMToken("70").Result;
            Assert.Equal("imtok70", strToken);
            Assert.Equal("70", HttpUtility.ParseQueryString(m_server.Last("/imToken").Body)["userId"]);

            m_server.Replies["/session"] = "{\"code\":1,\"msg\":\"ok\",\"data\":{\"sessionId\":\"s70\",\"sessionName\":\"张三\",\"receiverId\":70,"
                + "\"sessionType\":\"IM_O2O\",\"setting\":{\"disturb\":true}}}";
            var session = new RSChatSessionItemViewModel();
            Assert.True(RSIMAndAddrListModel.GetInstance().AddrListGetSingleSessionInfoNew(session, strToken, "IM_O2O"));
            var form = HttpUtility.ParseQueryString(m_server.Last("/session").Body);
            Assert.Equal("imtok70", form["sessionId"]);
            Assert.Equal("IM_O2O", form["sessionType"]);
            Assert.Equal("s70", session.SessionId);
            Assert.Equal("张三", session.StrUserName);
            Assert.Equal(RSShellData.EnumChatSessionType.User, session.ChatSessionType);
            Assert.True(session.BDisturb);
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
    }
}
