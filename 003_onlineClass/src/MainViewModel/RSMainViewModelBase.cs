/*
 * Tracks the embedded browser pages of the main window in three name-keyed dictionaries: main tab
 * pages, class tab pages and popup windows. Each entry is an RSCefsharpShowWindowInfo. The Add
 * methods reuse an entry whose name already exists by marking it in use and reloading it with the
 * new URL. Otherwise they build a new entry and pick the browser wrapper and script bridge object
 * from objName. Init must run first, because AddCefsharpShowInfo looks entries up through the
 * controller it stores. Logout and SwitchSchool post to the server with the stored access token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Newtonsoft.Json.Linq;
using onlineClass.Controller;
using onlineClass.Cefsharp;
using System.Windows.Controls;
using System.Windows.Input;
using onlineClass.Cefsharp.JSClass;
using onlineClass.MainView;


namespace onlineClass.MainViewModel
{
    public abstract class RSMainViewModelBase
    {
        /// <summary>
        /// Main tab pages, keyed by title. New entries from AddCefsharpShowInfo are stored here.
        /// </summary>
        public Dictionary<string, RSCefsharpShowWindowInfo> m_CefShowWinDictionary = new Dictionary<string, RSCefsharpShowWindowInfo>();
        /// <summary>
        /// Popup windows, keyed by title. Each entry also carries strObjName, which the remove and
        /// add methods can match on instead of the title.
        /// </summary>
        public Dictionary<string, RSCefsharpShowWindowInfo> m_PopupCefShowWinDictionary = new Dictionary<string, RSCefsharpShowWindowInfo>();
        /// <summary>
        /// Pages for the class tab control, keyed by title.
        /// </summary>
        public Dictionary<string, RSCefsharpShowWindowInfo> m_CefShowWinDictionaryClassTabCtrl = new Dictionary<string, RSCefsharpShowWindowInfo>();
        RSMainViewWindowController m_Controller;
        /// <summary>
        /// obj must be an RSMainViewWindowController. Any other type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public void Init(Object obj)
        {
            m_Controller = (RSMainViewWindowController)obj;
        }

        public Dictionary<string, RSCefsharpShowWindowInfo> GetDictionary()
        {
            return m_CefShowWinDictionary;
        }

        public Dictionary<string, RSCefsharpShowWindowInfo> GetClassTabCtrlCefShowInfoDictionary()
        {
            return m_CefShowWinDictionaryClassTabCtrl;
        }

        public Dictionary<string, RSCefsharpShowWindowInfo> GetPopupWinDictionary()
        {
            return m_PopupCefShowWinDictionary;
        }

        /// <summary>
        /// Reuses an existing page when Name is found and creates a new one otherwise. selectIndex
        /// is recorded as the tab to select, and opentype decides whether the page is hosted in a
        /// navigation frame instead of a browser wrapper.
        /// </summary>
        public void AddCefsharpShowInfo(string Name, string url, string objName, int selectIndex = 0, int opentype = 0)
        {
            bool beReplace = false;

            // The existing entry is looked up in the controller's dictionary, not in
            // m_CefShowWinDictionary. A match there is updated and reloaded when it has a browser
            // wrapper, and no new entry is built.
            foreach (var ele in m_Controller.GetCefShowInfoDictionary())
            {
                if (ele.Key == Name)
                {
                    beReplace = true;
                    ele.Value.bUse = true;
                    ele.Value.TabControlSelectedIndex = selectIndex;

                    if (ele.Value.m_RSCef != null)
                    {
                        ele.Value.m_RSCef.ReLoad(url);
                    }
                }
            }
            if (!beReplace)
            {
                RSCefsharpShowWindowInfo info = new RSCefsharpShowWindowInfo();
                info.m_Page = new RSCefsharpShowControl();

                info.strCloudDesktopTitleName = Name;
                info.TabControlSelectedIndex = selectIndex;

                // This one title always gets the cloud-class bridge, whatever objName the caller
                // passed.
                if (Name == "教研直播")
                {
                    objName = "rscloudclass";
                }

                // objName picks the wrapper type. rscloudclass and rscoursecenterobj also register
                // a script bridge object under that name. Any other objName gets a plain wrapper
                // with no bridge.
                if (objName == "rscloudclass")
                {
                    info.m_RSCef = new RSCefsharpCloudClass();
                    info.m_RSCef.Init(url);
                    (info.m_RSCef as RSCefsharpCloudClass).InitJSIOClass(objName, new RSCloudClass(info.m_RSCef));
                }
                else if (objName == "rscoursecenterobj")
                {
                    info.m_RSCef = new RSCefsharpNormalByWebObject();
                    info.m_RSCef.Init(url);
                    (info.m_RSCef as RSCefsharpNormalByWebObject).InitJSIOClass(objName, new RSCourseCenter(info.m_RSCef));
                }
                else if (opentype == 100 || opentype == 101)
                {
                    info.m_Page.PageShow.Navigate(new Uri(url), objName); 
                }
                else
                {
                    info.m_RSCef = new RSCefsharpNormal();
                    info.m_RSCef.Init(url);
                }    

                // Dictionary.Add throws ArgumentException if Name is already a key in
                // m_CefShowWinDictionary, because the search above only looked in the controller's
                // dictionary.
                m_CefShowWinDictionary.Add(Name, info);
            }
        }

        /// <summary>
        /// Same reuse-or-create pattern for the class tab, searched in
        /// m_CefShowWinDictionaryClassTabCtrl itself. New pages get a fixed 956×540 area at left
        /// 78, top 86.
        /// </summary>
        public void AddClassTabCtrlCefsharpShowInfo(string Name, string url, string objName, int selectIndex = 0)
        {
            bool beReplace = false;

            foreach (var ele in m_CefShowWinDictionaryClassTabCtrl)
            {
                if (ele.Key == Name)
                {
                    beReplace = true;
                    ele.Value.bUse = true;
                    ele.Value.TabControlSelectedIndex = selectIndex;
                    // Entries here are always created with a wrapper, so the reload is called
                    // directly.
                    ele.Value.m_RSCef.ReLoad(url);
                }
            }
            if (!beReplace)
            {
                RSCefsharpShowWindowInfo info = new RSCefsharpShowWindowInfo();
                info.m_Page = new RSCefsharpShowControl();
                info.Width = 956;
                info.Height = 540;
                info.Left = 78;
                info.Top = 86;

                info.strCloudDesktopTitleName = Name;
                info.TabControlSelectedIndex = selectIndex;

                if (objName == "rscloudclass")
                {
                    info.m_RSCef = new RSCefsharpCloudClass();
                    info.m_RSCef.Init(url);
                    (info.m_RSCef as RSCefsharpCloudClass).InitJSIOClass(objName, new RSCloudClass(info.m_RSCef));
                }
                else if (objName == "rscreateclassobj")
                {
                    info.m_RSCef = new RSCefsharpNormalByWebObject();
                    info.m_RSCef.Init(url);
                    (info.m_RSCef as RSCefsharpNormalByWebObject).InitJSIOClass(objName, new RSCourseClass(info.m_RSCef));
                }
                else
                {
                    info.m_RSCef = new RSCefsharpNormal();
                    info.m_RSCef.Init(url);
                }

                m_CefShowWinDictionaryClassTabCtrl.Add(Name, info);
            }
        }

        /// <summary>
        /// With no objName, removes the entry whose key equals Name. With an objName, removes every
        /// popup whose strObjName matches and ignores Name. The keys and values are copied to lists
        /// first so the dictionary can be changed inside the loop.
        /// </summary>
        public void RemovePopupCefsharpShowInfo(string Name, string objName = null)
        {
            List<string> keyArray = m_PopupCefShowWinDictionary.Keys.ToList();
            List<RSCefsharpShowWindowInfo> valueArray = m_PopupCefShowWinDictionary.Values.ToList();

            if (string.IsNullOrEmpty(objName))
            {
                for (int i = 0; i < keyArray.Count; i++)
                {
                    if (keyArray[i] == Name)
                    {
                        m_PopupCefShowWinDictionary.Remove(keyArray[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < valueArray.Count; i++)
                {
                    if (valueArray[i].strObjName== objName)
                    {
                        m_PopupCefShowWinDictionary.Remove(keyArray[i]);
                    }
                }
            }
        }
        /// <summary>
        /// Removes the tab named Name. An entry that has a browser wrapper is closed before
        /// removal, and an entry without one, such as a frame-hosted page, is removed directly.
        /// Iterating copied lists keeps removal inside the loop from breaking the enumeration.
        /// </summary>
        public void TryRemoveCefsharpShowInfo(string Name)
        {
            List<string> keyArray = m_CefShowWinDictionary.Keys.ToList();
            List<RSCefsharpShowWindowInfo> valueArray = m_CefShowWinDictionary.Values.ToList();
            for (int i = 0; i < valueArray.Count; i++)
            {
                if (keyArray[i] == Name && valueArray[i].m_RSCef == null)
                {
                    m_CefShowWinDictionary.Remove(keyArray[i]);
                }

                if (keyArray[i] == Name && valueArray[i].m_RSCef != null)
                {
                    valueArray[i].m_RSCef.Close();

                    m_CefShowWinDictionary.Remove(keyArray[i]);
                }
            }
        }

        /// <summary>
        /// Same close-then-remove logic for the class tab dictionary.
        /// </summary>
        public void TryRemoveCefsharpClassShowInfo(string Name)
        {
            List<string> keyArray = m_CefShowWinDictionaryClassTabCtrl.Keys.ToList();
            List<RSCefsharpShowWindowInfo> valueArray = m_CefShowWinDictionaryClassTabCtrl.Values.ToList();
            for (int i = 0; i < valueArray.Count; i++)
            {
                if (keyArray[i] == Name && valueArray[i].m_RSCef == null)
                {
                    m_CefShowWinDictionaryClassTabCtrl.Remove(keyArray[i]);
                }

                if (keyArray[i] == Name && valueArray[i].m_RSCef != null)
                {
                    valueArray[i].m_RSCef.Close();

                    m_CefShowWinDictionaryClassTabCtrl.Remove(keyArray[i]);
                }
            }
        }

        /// <summary>
        /// Opens a popup window or reuses one. An existing popup is reused when either its title or
        /// its objName matches, and only the first match is reloaded. New windows default to
        /// 1200×740 at position 0,0.
        /// </summary>
        public void AddPopupCefsharpShowInfo(string Name, string url, string objName, int openType)
        {
            bool beReplace = false;

            foreach (var ele in m_PopupCefShowWinDictionary)
            {
                if (ele.Key == Name || ele.Value.strObjName == objName)
                {
                    beReplace = true;
                    ele.Value.bUse = true;
                    ele.Value.m_RSCef.ReLoad(url);
                    break;
                }
            }
            if (!beReplace)
            {
                RSCefsharpShowWindowInfo info = new RSCefsharpShowWindowInfo();
                info.m_Win = new RSCefsharpShowWindow();
                info.m_Win.Width = 1200;
                info.m_Win.Height = 740;
                info.m_Win.m_TitleName = Name;
                
                // openType 11 shows the tool strip and moves the content grid down 40 pixels so
                // the strip does not cover it.
                if(openType ==11)
                {
                    info.m_Win.gridToolWin.Visibility = Visibility.Visible;
                    Thickness thickness = new Thickness(0,40,0,0);
                    info.m_Win.GridShow.Margin = thickness;
                }
                
                info.Left = 0;
                info.Top = 0;
                info.strObjName = objName;
                info.strCloudDesktopTitleName = Name;

                // objName sets the window behaviour. jsObj gives a topmost window with the
                // teaching-assistant bridge. rsdatacenterobj gives a maximized 1920×1080 window.
                // examinationobj gives a maximized, topmost window titled with Name. Anything else
                // gives a plain wrapper.
                if (objName == "jsObj")
                {
                    info.m_Win.Width = 1200;
                    info.m_Win.Height = 740;
                    info.m_Win.Topmost = true;
                    info.m_RSCef = new RSCefsharpTeachAssistant();
                    info.m_RSCef.Init(url);
                    (info.m_RSCef as RSCefsharpTeachAssistant).InitJSIOClass(objName, new RSTeachAssistant(info),info.m_Win);
                }
                else if (objName == "rsdatacenterobj")
                {
                    info.m_Win.Width = 1920;
                    info.m_Win.Height = 1080;
                    info.m_Win.WindowState = WindowState.Maximized;
                    info.m_RSCef = new RSCefsharpNormalByWebObject();
                    info.m_RSCef.Init(url);
                    (info.m_RSCef as RSCefsharpNormalByWebObject).InitJSIOClass(objName, new RSExhibite(info));
                }
                else if (objName == "examinationobj")
                {
                    info.m_Win.Title = Name;
                    info.m_Win.WindowState = WindowState.Maximized;
                    info.m_Win.Topmost = true;
                    info.m_RSCef = new RSCefsharpNormalByWebObject();
                    info.m_RSCef.Init(url);
                    (info.m_RSCef as RSCefsharpNormalByWebObject).InitJSIOClass(objName, new RSExaminationSystem(info));
                }
                else
                {
                    info.m_RSCef = new RSCefsharpNormal();
                    info.m_RSCef.Init(url);
                }

                // Add throws if Name is already a key. This can happen only when the search above
                // found no match by title or objName, so in practice it does not.
                m_PopupCefShowWinDictionary.Add(Name, info);
            }
        }


        /// <summary>
        /// Derived view models decide how these dictionaries are emptied and filled.
        /// </summary>
        public abstract void ClearRSCefsharpShowWindowinfo();
        public abstract void CreateCefsharpShowInfo();

       
    

        /// <summary>
        /// Posts a logout with the current access token. It reports nothing to the caller: the
        /// reply's code and msg are read, and any exception from the request, from parsing or from
        /// a missing field is caught here.
        /// </summary>
        public void Logout()
        {
            string strRetInfo = string.Empty;
            string strurl = RSShellData.g_UrlLogout;
            try
            {
                RestSharp.RestClient client = new RestSharp.RestClient(strurl);
                RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                string strRet = client.Execute(request).Content;

                JObject jRet = new JObject();
                jRet = JObject.Parse(strRet);
                int code = (int)jRet["code"];
                string strmsg = ((System.Object)jRet["msg"]).ToString();

            }

            catch (System.Exception ex)
            {
                string strInfo = ex.ToString();
            }
        }

        /// <summary>
        /// Returns true only when the server answers code 1. If no school in
        /// RSShellData.g_ListSchool has this exact name, schoolId 0 is sent.
        /// </summary>
        public bool SwitchSchool(string name)
        {
            int SchoolID = 0;
            foreach (var ele in RSShellData.g_ListSchool)
            {
                if(ele.m_strSchoolName == name)
                {
                    SchoolID = ele.m_iSchoolId;
                    break;
                }
            }

            string strRetInfo = string.Empty;
            string strurl = RSShellData.g_UrlSwitchSchool;
            try
            {
                RestSharp.RestClient client = new RestSharp.RestClient(strurl);
                RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("schoolId", SchoolID);
                string strRet = client.Execute(request).Content;

                JObject jRet = new JObject();
                jRet = JObject.Parse(strRet);
                int code = (int)jRet["code"];
                string strmsg = ((System.Object)jRet["msg"]).ToString();


                // On failure the msgcode substring checks raise the update-check or token-error
                // event before returning false.
                if (code != 1)
                {
                    if (jRet.ContainsKey("msgcode"))
                    {
                        if (((System.Object)jRet["msgcode"]).ToString().Contains("app_force_upgrade"))
                        {
                            (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppCheckUpdataEvent, null);
                        }
                        else if (((System.Object)jRet["msgcode"]).ToString().Contains("auth_access_token_invalid")
                                 || ((System.Object)jRet["msgcode"]).ToString().Contains("auth_access_token_empty"))
                        {
                            (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppAccessTokenError, strmsg);
                        }
                    }      
                    return false;
                }
            }

            catch
            {
                string strInfo = string.Empty;
                return false;
            }

            return true;
        }
    }
}
