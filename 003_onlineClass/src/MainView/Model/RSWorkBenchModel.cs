/*
 * Fetches workbench data from a web service over RestSharp and loads it into the observable
 * collections that the caller passes in: top notices and banners, grouped desktop icons, and a
 * save of the user's common apps. Each method sends a form-urlencoded POST with the same headers,
 * taken from the shared RSShellData globals. It then parses the JSON reply and fills collections
 * only when "code" is 1. On any other code, a "msgcode" containing the force-upgrade or token
 * markers is passed to the App controller as an update or access-token event. The methods are
 * async void, so callers cannot await them, and the collections change only after the reply
 * arrives.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using RestSharp;
using System.Windows;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using onlineClass.MainView.ViewModel;
using System.Windows.Controls;

namespace onlineClass.MainView.Model
{
    /// <summary>
    /// Holds no state of its own; every call reads its URL and credentials from RSShellData at the
    /// time it runs.
    /// </summary>
    public class RSWorkBenchModel
    {
        /// <summary>
        /// Notices are capped at iNoticeCount, while banners are all added; ListCloudDesktopImage
        /// may be null, in which case banners are parsed but dropped.
        /// </summary>
        public async void GetCloudDesktopTopInfo(ObservableCollection<RSCloudDesktopNoticeItemViewModel> ListCloudDesktopNotice, ObservableCollection<RSImageListViewControlViewModel> ListCloudDesktopImage, int iNoticeCount)
        {//获取顶部公告、banner等信息
            // Both lists are emptied before the request is sent, so bound views show nothing until
            // the reply is parsed.
            ListCloudDesktopNotice.Clear();
            if (ListCloudDesktopImage != null)
            {
                ListCloudDesktopImage.Clear();
            }
            string str = string.Empty;
            string strApi = RSShellData.g_UrlCloudDesktopTopInfo;
            try
            {
                var client = new RestClient(strApi);
                var request = new RestRequest(Method.POST);
                // RestSharp reads the timeout in milliseconds, so this is 10,000 ms, or ten
                // seconds.
                request.Timeout = 1000 * 10;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                // Control returns to the caller here, and the rest of the method runs when the
                // response comes back.
                var oResponse = await client.ExecuteAsync(request);
                var strContent = oResponse.Content;
                JObject o = new JObject();
                o = JObject.Parse(strContent);
                // A reply without "code", or an empty or non-JSON body, throws here and ends in
                // the catch.
                int Status = (int)o["code"];
                string strMsg = o["msg"].ToString();
                if (Status == 1)
                {
                    // The path selects the "notices" array inside the "data" object, and a missing
                    // array skips notices without error.
                    JToken jToken = o.SelectToken("data.notices");
                    if (jToken != null)
                    {
                        // Both bounds apply: with 5 notices and iNoticeCount 3, items 0 to 2 are
                        // added, and with iNoticeCount 0 none are.
                        for (int i = 0; i < jToken.Count() && i < iNoticeCount; i++)
                        {//业务数据
                            RSCloudDesktopNoticeItemViewModel oNoticeItem = new RSCloudDesktopNoticeItemViewModel();
                            // Value<T> on a missing field throws, so one incomplete notice stops
                            // all later notices and banners, and the items already added stay.
                            oNoticeItem.NoticeTitle = jToken[i].SelectToken("title").Value<string>();
                            oNoticeItem.NoticePublicTime = jToken[i].SelectToken("publishTimeStr").Value<string>();
                            oNoticeItem.NoticePublicUnixTime = jToken[i].SelectToken("publishTime").Value<string>();
                            oNoticeItem.NoticeID = jToken[i].SelectToken("id").Value<string>();
                            oNoticeItem.NoticeReaded = jToken[i].SelectToken("isRead").Value<bool>();
                            ListCloudDesktopNotice.Add(oNoticeItem);
                        }
                    }

                    // Banners are read even when the notice array was absent.
                    JToken jToken01 = o.SelectToken("data.banners");
                    if (jToken01 != null)
                    {
                        for (int i = 0; i < jToken01.Count(); i++)
                        {//业务数据
                            RSImageListViewControlViewModel oItem = new RSImageListViewControlViewModel();
                            oItem.strImageName = jToken01[i].SelectToken("name").Value<string>();
                            oItem.strImageUrl = jToken01[i].SelectToken("url").Value<string>();
                            oItem.strImageLinkUrl = jToken01[i].SelectToken("linkUrl").Value<string>();
                            if (ListCloudDesktopImage != null)
                            {
                                ListCloudDesktopImage.Add(oItem);
                            }
                        }
                    }
                }
                else
                {
                    // A failure code without "msgcode" changes nothing. A token that matches both
                    // the upgrade and token checks only raises the upgrade event, because that
                    // check comes first.
                    if (o.ContainsKey("msgcode"))
                    {
                        if (o["msgcode"].ToString().Contains("app_force_upgrade"))
                        {
                            (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppCheckUpdataEvent, null);
                        }
                        else if (o["msgcode"].ToString().Contains("auth_access_token_invalid") || o["msgcode"].ToString().Contains("auth_access_token_empty"))
                        {
                            (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppAccessTokenError, strMsg);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the call with no message. Items added before the failure stay
                // in the lists.
                str = string.Empty;
            }
        }

        /// <summary>
        /// Neither list is cleared here, so a repeat call appends the groups again. Groups with
        /// modulePos -1 go to the common-apps list, and other non-empty groups go to the main list.
        /// </summary>
        public async void GetDesktopIcon(ObservableCollection<RSCloudDesktopViewModel> ListCloudDesktopIcon, ObservableCollection<RSCloudDesktopViewModel> ListCommonlyCloudDesktopIcon)
        {//获取图标分组数据
            string str = string.Empty;
            string strApi = RSShellData.g_UrlCloudDesktopIcon;
            try
            {
                var client = new RestClient(strApi);
                var request = new RestRequest(Method.POST);
                request.Timeout = 1000 * 10;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                var oResponse = await client.ExecuteAsync(request);
                var strContent = oResponse.Content;
                JObject o = new JObject();
                o = JObject.Parse(strContent);
                int Status = (int)o["code"];
                string strMsg = o["msg"].ToString();
                if (Status == 1)
                {
                    // Each entry of "themeLayouts" becomes one group, and its "layoutItems" become
                    // that group's tiles.
                    JToken jToken = o.SelectToken("data.themeLayouts");
                    if (jToken != null)
                    {
                        for (int i = 0; i < jToken.Count(); i++)
                        {//业务数据
                            RSCloudDesktopViewModel o01 = new RSCloudDesktopViewModel();
                            o01.strTitle = jToken[i].SelectToken("moduleName").Value<string>();
                            // ModulePos decides where the group lands, so a reply without
                            // "modulePos" throws and stops the whole load.
                            o01.ModulePos = jToken[i].SelectToken("modulePos").Value<int>();
                            JToken jToken01 = jToken[i].SelectToken("layoutItems");
                            if (jToken01 != null)
                            {
                                for (int j = 0; j < jToken01.Count(); j++)
                                {
                                    RSCloudDesktopItemViewModel oItemGroup = new RSCloudDesktopItemViewModel();
                                    // Tile fields go through RSShellFun.GetJTokenValue rather than
                                    // SelectToken(...).Value<T>() as used for the group fields
                                    // above.
                                    oItemGroup.CommonApp = RSShellFun.GetJTokenValue<bool>(jToken01[j], "isUsed");
                                    oItemGroup.ImgIcon = RSShellFun.GetJTokenValue<string>(jToken01[j], "itemIcon");
                                    oItemGroup.strFunName = RSShellFun.GetJTokenValue<string>(jToken01[j], "itemName");
                                    oItemGroup.OpenUrl = RSShellFun.GetJTokenValue<string>(jToken01[j], "itemUrl");
                                    oItemGroup.OpenType = RSShellFun.GetJTokenValue<int>(jToken01[j], "winOpenType");
                                    oItemGroup.FunID = RSShellFun.GetJTokenValue<string>(jToken01[j], "itemId");
                                    oItemGroup.ModularID = RSShellFun.GetJTokenValue<string>(jToken01[j], "themeId");
                                    o01.CloudDesktopItem.Add(oItemGroup);
                                }

                                // A group with modulePos -1 is added even when it has no tiles, so
                                // it can still carry the add tile.
                                if (o01.ModulePos == -1)
                                {//常用应用
                                    ListCommonlyCloudDesktopIcon.Add(o01);
                                    //添加
                                    RSCloudDesktopItemViewModel oItemGroup = new RSCloudDesktopItemViewModel();
                                    // Builds the trailing "add" tile from a packed image and a
                                    // localized string resource. Its empty FunID sets it apart
                                    // from real tiles.
                                    oItemGroup.ImgIcon = "pack://application:,,,/Image/Res/Imgadd.png";
                                    // FindResource throws if the key is not in the application
                                    // resources, which sends the call to the catch and its message
                                    // box.
                                    oItemGroup.strFunName = Application.Current.FindResource("WorkBenchAddInCommonlyAppList").ToString();
                                    oItemGroup.FunID = "";
                                    if (ListCommonlyCloudDesktopIcon.Count == 0)
                                    {
                                        RSCloudDesktopViewModel ocvm = new RSCloudDesktopViewModel();
                                        ocvm.CloudDesktopItem.Add(oItemGroup);
                                        ListCommonlyCloudDesktopIcon.Add(ocvm);
                                    }
                                    else
                                    {
                                        // The add tile goes at the end of the first common group,
                                        // which is the group added just above when the list
                                        // started empty.
                                        ListCommonlyCloudDesktopIcon[0].CloudDesktopItem.Add(oItemGroup);
                                    }
                                }
                                else if ((o01.CloudDesktopItem.Count) > 0)
                                {
                                    // Groups with no layout items are left out of the main list.
                                    ListCloudDesktopIcon.Add(o01);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The failure-code handling here is the same as in GetCloudDesktopTopInfo.
                    if (o.ContainsKey("msgcode"))
                    {
                        if (o["msgcode"].ToString().Contains("app_force_upgrade"))
                        {
                            (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppCheckUpdataEvent, null);
                        }
                        else if (o["msgcode"].ToString().Contains("auth_access_token_invalid") || o["msgcode"].ToString().Contains("auth_access_token_empty"))
                        {
                            (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppAccessTokenError, strMsg);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                str = string.Empty;
                // Unlike the top-info call, a failure here is shown to the user.
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Sends the current contents of the common-apps groups to the server as one theme id and a
        /// comma-joined list of item ids, and only shows a message on failure.
        /// </summary>
        public async void SetCommonAppCloudDesktopItem(ObservableCollection<RSCloudDesktopViewModel> ListCommonlyCloudDesktopIcon)
        {
            string str = string.Empty;
            string strApi = RSShellData.g_UrlCloudDesktopCommonAppIconAdd;
            try
            {
                var client = new RestClient(strApi);
                var request = new RestRequest(Method.POST);
                request.Timeout = 1000 * 10;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                // Both values start as null, so with no tiles the parameters go out with null
                // values.
                string strModularid = null;
                string strAppIds = null;
                //拼接所有的资源ID
                foreach (RSCloudDesktopViewModel oGroup in ListCommonlyCloudDesktopIcon)
                {//常用应用分组
                    foreach (RSCloudDesktopItemViewModel oItem in oGroup.CloudDesktopItem)
                    {//常用应用图标
                        if (oItem.ModularID != null)
                        {
                            // The last non-null ModularID seen across all groups wins, so the code
                            // assumes every common tile shares one theme.
                            strModularid = oItem.ModularID;
                        }
                        if (oItem.FunID != null)
                        {
                            // Each non-null id gets a trailing comma. Ids "a", "b" and the add
                            // tile's "" give "a,b,,".
                            strAppIds += oItem.FunID + ",";
                        }
                    }
                }
                // With a form-urlencoded POST, RestSharp sends these parameters in the request
                // body.
                request.AddParameter("themeId", strModularid);
                request.AddParameter("itemIds", strAppIds);
                var oResponse = await client.ExecuteAsync(request);
                var strContent = oResponse.Content;
                JObject obj = new JObject();
                obj = JObject.Parse(strContent);
                int Status = (int)obj["code"];
                string strMsg = obj["msg"].ToString();
                // Success gives no feedback, and a failure shows the server's "msg" text.
                if (Status != 1)
                {
                    System.Windows.MessageBox.Show(strMsg);
                }
            }
            catch (Exception ex)
            {
                str = string.Empty;
                System.Windows.MessageBox.Show(ex.Message);
            }
            // The method has already finished here, since any exception was handled by the catch
            // above.
            return;
        }
    }
}
