/*
 * Saves and restores the client's login settings, saved accounts and download list as XML files in
 * a Config folder under the user's roaming application-data folder, and builds the service URL
 * table from an address file. Saved accounts live in the static users list, and iUser indexes the
 * selected one. AddRSUserXmlClassList, SetXmlSelectid and UndoAutoStart change that state only in
 * memory; RSXmlWrite writes it out, and RSXmlRead loads it back through DiGuiNode.
 * RSXmlReadAddress fills the gateway table first and then resolves each named endpoint with
 * DiUrlNode, which picks the base address by g_iSelectUrl, so RSXmlRead (which sets g_iSelectUrl)
 * must run first for the saved environment to apply. The download list is written in sorted order
 * and read back into new view models and controls, which are added to the shared download
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using onlineClass.CommonUserControl;
using onlineClass.DownloadView;
using onlineClass.Http;

namespace onlineClass
{
    /// <summary>
    /// Every member is static, so all callers share one account list and one selection for the
    /// whole process; the empty constructor is not needed to use any of it.
    /// </summary>
    class RSXMLClass
    {
        public RSXMLClass()
        {
           
        }
        /// <summary>
        /// Accounts are kept in the order they were added or read; that position is what iUser
        /// refers to and what RSXmlWrite writes as each User id. RSXmlRead appends to this list
        /// without clearing it first.
        /// </summary>
        public static List<RSUserXmlClass> users = new List<RSUserXmlClass>();//登录信息（用来记录用户）
        /// <summary>
        /// Index into users, with -1 meaning no account is selected: RSXmlRead stops before loading
        /// accounts when it reads -1, and GetLastLoginUserInfo returns null for any value outside
        /// the list.
        /// </summary>
        public static int iUser { get; set; }//当前选择的用户
        /// <summary>
        /// 1 makes RSXmlRead restore the saved access token; UndoAutoStart resets it to 0.
        /// </summary>
        public static int iSafetyAutoLogin { get; set; }// 是否自动安全登录
        /// <summary>
        /// Read together with g_iMainPage == 1, this value decides whether the qn and qm attributes
        /// are written by RSXmlWrite and read back by RSXmlRead.
        /// </summary>
        public static int ibQRAutoLogin { get; set; }//是否允许扫码自动登录
        public static string savePath = "";
       
       

        /// <summary>
        /// Inserts or replaces an account, matching on name. The first entry with an equal name is
        /// replaced by the new object in the same position; if none matches, the object is
        /// appended. In both cases iUser ends up pointing at it. Example: with users [a, b], adding
        /// a new b replaces users[1] and sets iUser to 1, while adding c appends it and sets iUser
        /// to 2. The == test is an exact, case-sensitive string comparison, so names that differ
        /// only in case give separate entries.
        /// </summary>
        public static void AddRSUserXmlClassList(RSUserXmlClass user)
        {
            bool flag = false;

            for (int i = 0; i < users.Count; i++)
            {
                if (users[i].name == user.name)
                {
                    // The whole object is swapped, so fields of the old entry are not merged into
                    // the new one.
                    users[i] = user;
                    flag = true;
                    // Selecting the saved account here makes it the one RSXmlWrite records as the
                    // root id.
                    iUser = i;
                    break;
                }
            }

            if (!flag)
            {
                users.Add(user);
                // The new entry is last, so its index is Count - 1.
                iUser = users.Count - 1;
            }
        }

        /// <summary>
        /// Scans users in order and returns the raw dbtimestamp text of the first account whose
        /// userid matches RSShellData.g_UserID. When the list is empty or nothing matches, it
        /// returns the string "0".
        /// </summary>
        public static string GetdbTimestamp()
        {
            foreach (RSUserXmlClass item in users)
            {
                if (item.userid == RSShellData.g_UserID)
                {
                    return item.dbtimestamp;
                }
            }

            return "0";
        }

        /// <summary>
        /// Turns off safety auto login and clears every account's bauto flag. This changes memory
        /// only; it reaches the config file only when RSXmlWrite runs afterwards.
        /// </summary>
        public static void UndoAutoStart()
        {
            iSafetyAutoLogin = 0;
            for (int i = 0; i < users.Count; i++)
            {
                users[i].bauto = 0;
            }
        }

        /// <summary>
        /// Returns the list entry itself, not a copy, so changes to the result change the stored
        /// account. It returns null when iUser is -1, past the end, or the list is empty.
        /// </summary>
        public static RSUserXmlClass GetLastLoginUserInfo()
        {
            if (iUser >= 0 && iUser < users.Count)
            {
                return users[iUser];
            }

            return null;
        }

        /// <summary>
        /// No range check: any index is stored. Out-of-range values make GetLastLoginUserInfo
        /// return null, and RSXmlWrite writes them unchanged.
        /// </summary>
        public static void SetXmlSelectid(int i)
        {
            iUser = i;
        }

        /// <summary>
        /// Builds a Users root whose attributes hold the selection and the global login settings,
        /// adds one User child per account in list order, and saves the root element over the login
        /// config file. The Config folder must already exist, because XElement.Save throws when the
        /// directory is missing.
        /// </summary>
        public static void RSXmlWrite()
        {
            XDocument doc = new XDocument();
            XElement xroot = new XElement("Users");
            // RSXmlRead restores iUser from this attribute, and a value of -1 makes it skip the QR
            // credentials and the account list.
            xroot.SetAttributeValue("id", iUser);
            xroot.SetAttributeValue("Langid", RSShellData.g_LanguageIndex);
            xroot.SetAttributeValue("SelectUrl", RSShellData.g_iSelectUrl);
            xroot.SetAttributeValue("MainPage", RSShellData.g_iMainPage);
            xroot.SetAttributeValue("qa", ibQRAutoLogin);
            // RSXmlRead tests the same two values, after loading them from this same file, before
            // reading qn and qm. The two conditions must change together, or the reader will look
            // for attributes that were never written.
            if (RSShellData.g_iMainPage == 1 && ibQRAutoLogin == 1)
            {
                xroot.SetAttributeValue("qn", RSShellData.g_UserNameID);
                xroot.SetAttributeValue("qm", RSShellData.g_QRAutoLoginPwdMD5);
            }
            //安全登录
            xroot.SetAttributeValue("bSafetyLogin", RSShellData.g_bSafetyLogin);
            xroot.SetAttributeValue("bSafetyAutoLogin", iSafetyAutoLogin);
            // SetAttributeValue removes an attribute when given null, so an empty string is
            // written instead to keep SafetyLoginToken present for the reader.
            xroot.SetAttributeValue("SafetyLoginToken", RSShellData.g_AccessToken == null ? "" : RSShellData.g_AccessToken);
            xroot.SetAttributeValue("Navigation3Class", RSShellData.g_iNavigation3Class);
            //安全登录

            for (int i = 0; i < users.Count; i++)
            {
                XElement xml = new XElement("User");
                // The reader ignores this id and rebuilds users in document order, so a saved
                // iUser still points at the same account after reloading.
                xml.SetAttributeValue("id", i);
                xml.SetElementValue("name", users[i].name);
                xml.SetElementValue("pwd", users[i].pwd);
                xml.SetElementValue("bsave", users[i].bsave);
                xml.SetElementValue("bauto", users[i].bauto);
                xml.SetElementValue("userid", users[i].userid);
                xml.SetElementValue("dbtimestamp", users[i].dbtimestamp);
                xroot.Add(xml);
            }
            // The path is joined with hard-coded backslashes, and the same base folder is used by
            // all the read and write methods here.
            string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\tianwayun\";
            xroot.Save(path + @"Config\onlineClassLoginConfig.xml");
        }

        /// <summary>
        /// Writes every entry of RSShellData.g_DownloadItemList to the download list file, one
        /// Resource element each, replacing any earlier file; the Config folder must exist.
        /// </summary>
        public static void RSDownloadListXmlWrite()
        {
            XDocument doc = new XDocument();
            XElement xroot = new XElement("List");

            List<RSShellData.DownLoadInfo> states = new List<RSShellData.DownLoadInfo>();
            // Two stable sorts are applied one after the other: first newest timestamp first, then
            // highest state first. The result is grouped by state, with the newest timestamps
            // first inside each group. Example: A(state 0, t5), B(state 1, t3), C(state 0, t9)
            // becomes C, A, B after the first sort and B, C, A after the second.
            states = RSShellData.g_DownloadItemList.Values.OrderByDescending(o => o.m_ViewMode.m_lTimestamp).ToList();
            states = states.OrderByDescending(o => o.m_ViewMode.m_iState).ToList();

            for (int i = 0; i < states.Count; i++)
            {
                XElement xml = new XElement("Resource");
                // RSXmlReadDownloadList uses this id as the dictionary key, so it must be present
                // and unique in the file.
                xml.SetAttributeValue("id", states[i].m_resId);
                // resstate is written first, so on reading it is handled before the other fields
                // of the same item.
                xml.SetElementValue("resstate", states[i].m_ViewMode.m_iState);
                xml.SetElementValue("rescompletetimestamp", states[i].m_ViewMode.m_lTimestamp);
                xml.SetElementValue("resname", states[i].m_strfilename);
                xml.SetElementValue("resurl", states[i].m_strUrl);

                xml.SetElementValue("ressavepath", states[i].m_strSavePathExFile);
                xml.SetElementValue("ressavefullpath", states[i].m_strSavePath);
                // The size label's display text is saved, not a byte count.
                xml.SetElementValue("ressize", states[i].m_ViewMode.LabFileSize);

                xroot.Add(xml);
            }
            string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\tianwayun\";
            xroot.Save(path + @"Config\onlineClassDownloadListConfig.xml");
        }

        /// <summary>
        /// Rebuilds the download list from the saved file. For each Resource element it creates a
        /// DownLoadInfo with a new view model and control, binds them, fills the fields from the
        /// child elements in whatever order they appear, adjusts finished items, and adds the
        /// result to g_DownloadItemList. XDocument.Load throws when the file is missing.
        /// Dictionary.Add throws if a resource id is already in the list, including ids loaded by
        /// an earlier call.
        /// </summary>
        public static void RSXmlReadDownloadList()
        {
            XDocument doc = XDocument.Load(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\tianwayun\" + "Config\\onlineClassDownloadListConfig.xml");
            XElement xroot = doc.Root;

            foreach (XElement item in xroot.Elements())
            {
                onlineClass.RSShellData.DownLoadInfo temp = new onlineClass.RSShellData.DownLoadInfo();
                // A Resource element without an id attribute makes attr null, and reading Value
                // then throws.
                XAttribute attr = item.Attribute("id");
                temp.m_resId = attr.Value;
                temp.m_ViewMode = new RSDownloadItemControlViewModel();
                temp.m_control = new RSDownloadItemControl();
                temp.m_ViewMode.m_strResId = temp.m_resId;
                // The control is bound before any field is filled, so the values set below reach
                // it through the view model.
                temp.m_control.BindViewModelValue(temp.m_ViewMode); ;

                // Progress is not stored in the file, so every restored item starts at 0.
                temp.m_ViewMode.SilderProgress = 0;

                foreach (XElement element in item.Elements())
                {
                    if (element.Name == "rescompletetimestamp")
                    {
                        // long.Parse throws on empty or non-numeric text.
                        temp.m_ViewMode.m_lTimestamp = long.Parse(element.Value);
                    }
                    else if (element.Name == "resname")
                    {
                        temp.m_strfilename = element.Value;
                        temp.m_ViewMode.LabFileName = element.Value; ;
                        // The file name also chooses the item's icon through
                        // RSShellFun.GetDocResImg.
                        temp.m_ViewMode.ImgResPath = onlineClass.RSShellFun.GetDocResImg(element.Value);
                    }
                    else if (element.Name == "resurl")
                    {
                        temp.m_strUrl = element.Value;
                        // The length comes from RSShellFun.GetFileContentLength for every restored
                        // item that has a URL, and is used below in the finished-item label.
                        temp.len = RSShellFun.GetFileContentLength(temp.m_strUrl);
                    }
                    else if (element.Name == "ressavepath")
                    {
                        temp.m_strSavePathExFile = element.Value;
                    }
                    else if (element.Name == "ressavefullpath")
                    {
                        temp.m_strSavePath = element.Value;
                    }
                    else if (element.Name == "ressize")
                    {
                        temp.m_ViewMode.LabFileSize = element.Value;
                    }
                    else if (element.Name == "resstate")
                    {
                        // Only a saved state of 2 is remapped, to 1; any other number is kept. For
                        // example, 2 loads as 1 and 0 loads as 0. A value that is not an integer
                        // throws here.
                        if (int.Parse(element.Value) == 2)//运行之前停止的也要停止
                        {
                            temp.m_ViewMode.m_iState = 1;
                        }
                        else
                        {
                            temp.m_ViewMode.m_iState = int.Parse(element.Value);
                        }

                        // RunState runs only when a resstate element exists. Because the writer
                        // puts resstate first, it runs before the timestamp, name, URL and paths
                        // of the same item are filled in.
                        temp.m_control.RunState();
                    }
                }

                // State 0 is treated as finished. The state label shows the DownLoadEnd resource
                // text and the readable size computed from len, and the size label is emptied so
                // the size appears once. FindResource throws if that resource key is missing.
                if (temp.m_ViewMode.m_iState == 0)
                {
                    temp.m_ViewMode.LabDownloadItemState = string.Format("{0} -{1}",
                        Application.Current.FindResource("DownLoadEnd").ToString(), onlineClass.RSShellFun.HumanReadableFilesize(temp.len));
                    temp.m_ViewMode.LabFileSize = "";
                }

                // Add throws on a duplicate resource id, which stops the rest of the file from
                // loading.
                onlineClass.RSShellData.g_DownloadItemList.Add(temp.m_resId, temp);


            }
        }

        //读配置
        public static void RSXmlRead()
        {
            // Restores the root attributes into RSShellData and this class, then, unless the
            // selected index is -1, loads the QR credentials when enabled and appends one account
            // per root child. Every attribute read here must exist: a missing one leaves attr null
            // and reading Value throws, and int.Parse or bool.Parse throw on bad text. A failure
            // part way through leaves the values read before it already assigned.
            XDocument doc = XDocument.Load(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\tianwayun\" + "Config\\onlineClassLoginConfig.xml");
            XElement xroot = doc.Root;
            //选择的语言
            XAttribute attr = xroot.Attribute("Langid");
            RSShellData.g_LanguageIndex = int.Parse(attr.Value);

            //选择的地址
            attr = xroot.Attribute("SelectUrl");
            RSShellData.g_iSelectUrl = int.Parse(attr.Value);

            //启动默认页面
            attr = xroot.Attribute("MainPage");
            RSShellData.g_iMainPage = int.Parse(attr.Value);

            attr = xroot.Attribute("id");
            // iUser is restored before the accounts are loaded, and it is meant to index the list
            // that the loop below rebuilds in document order.
            iUser = int.Parse(attr.Value);

            //二维码登录是否联动帐号密码登录默认为1
            attr = xroot.Attribute("qa");
            ibQRAutoLogin = int.Parse(attr.Value);
            //安全登录是否可以自动
            attr = xroot.Attribute("bSafetyAutoLogin");
            iSafetyAutoLogin = int.Parse(attr.Value);
            // When safety auto login is not 1, g_AccessToken is not touched and keeps whatever
            // value it already had.
            if (iSafetyAutoLogin == 1)
            {
                attr = xroot.Attribute("SafetyLoginToken");
                RSShellData.g_AccessToken = attr.Value;
            }

            //安全登录 是否开启安全登录
            attr = xroot.Attribute("bSafetyLogin");
            // bool.Parse ignores case, so "true" and "True" are both accepted, while "1" throws.
            RSShellData.g_bSafetyLogin = bool.Parse(attr.Value);

            attr = xroot.Attribute("Navigation3Class");
            RSShellData.g_iNavigation3Class = int.Parse(attr.Value);

            // With no account selected, the QR credentials and the account list are skipped even
            // if they are in the file, and users stays as it was.
            if (iUser == -1)
            {
                return;
            }

            //开始启动挂在二维码
            if (RSShellData.g_iMainPage == 1 && ibQRAutoLogin == 1)
            {
                // These attributes are written only under the same condition, using values read
                // earlier from this file.
                attr = xroot.Attribute("qn");
                RSShellData.g_UserNameID = attr.Value;
                attr = xroot.Attribute("qm");
                RSShellData.g_QRAutoLoginPwdMD5 = attr.Value;
            }


            // Every child element of the root is treated as an account, and RSXmlWrite writes only
            // User elements there. Nothing is checked for duplicates, so calling this twice adds
            // each account twice.
            foreach (XElement item in xroot.Elements())
            {
                DiGuiNode(item);
            }
        }
        //读地址
        public static void RSXmlReadAddress()
        {
            // Reads the address file in two passes over the root's children. The first pass builds
            // the gateway table; the second resolves each known endpoint name into a full URL
            // through DiUrlNode. The split means an endpoint element can come before the gateway
            // it refers to in the file. XDocument.Load throws when the file is missing.
            XDocument doc = XDocument.Load(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\tianwayun\" + "Config\\onlineClassAddress.xml");
            IEnumerable<XElement> items = doc.Root.Elements();
            // Clearing first lets the method run again without Add below throwing on gateway ids
            // that are already stored.
            RSShellData.g_gatewayAddr.Clear();
            foreach (XElement item in items)
            {
                if (item.Name == "gateway")
                {
                    // Maps an environment code to a base address, with Pro stored as "0", Dev as
                    // "1" and Test as "2". DiUrlNode looks these codes up using g_iSelectUrl
                    // turned into a string. Other child names are ignored, and a repeated Dev,
                    // Test or Pro child makes Add throw.
                    Dictionary<string, string> t = new Dictionary<string, string>();
                    foreach (XElement element in item.Elements())
                    {
                        if (element.Name == "Dev")
                        {
                            t.Add("1", element.Value);
                        }
                        else if (element.Name == "Test")
                        {
                            t.Add("2", element.Value);
                        }
                        else if (element.Name == "Pro")
                        {
                            t.Add("0", element.Value);
                        }

                    }
                    // A gateway needs an id attribute, and a repeated id makes Add throw.
                    RSShellData.g_gatewayAddr.Add(item.Attribute("id").Value, t);

                }
            }

            // Second pass over the same children. Each known element name sets one RSShellData
            // URL; gateway elements and unknown names fall through with no effect. If a name
            // appears more than once, the last one wins.
            foreach (XElement item in items)
            {
                if (item.Name == "LoginPage")
                {
                    // Each endpoint resolves the same way: with g_iSelectUrl 2 and usegatewayid
                    // naming a gateway whose Test address is B, the stored URL is B followed by
                    // this element's text.
                    RSShellData.g_UrlLoginPage = DiUrlNode(item);
                }
                else if(item.Name == "LoginGetQRImg")
                {
                    RSShellData.g_UrlGetQRImage = DiUrlNode(item);
                }
                else if (item.Name == "LoginGetQRImg")
                {
                    RSShellData.g_UrlGetQRImage = DiUrlNode(item);
                }
                else if (item.Name == "LoginScanQRRet")
                {
                    RSShellData.g_UrlQRSacnRet = DiUrlNode(item);
                }
                else if (item.Name == "LoginSafety")
                {
                    RSShellData.g_UrlSafetyLoginPage = DiUrlNode(item);
                }
                else if (item.Name == "LoginGetImageCodeImg")
                {
                    RSShellData.g_UrlSafetyLoginGetImageCode = DiUrlNode(item);
                }
                else if (item.Name == "LoginSafetySet")
                {
                    RSShellData.g_UrlSafetyLoginSet = DiUrlNode(item);
                }
                else if (item.Name == "LoginSafetyRun")
                {
                    RSShellData.g_UrlSafetyLoginRun = DiUrlNode(item);
                }
                else if (item.Name == "LoginSafetyComplete")
                {
                    RSShellData.g_UrlSafetyLoginComplete = DiUrlNode(item);
                }
                else if (item.Name == "LoginGotUserInfo")
                {
                    RSShellData.g_UrlSafetyLoginGetLoginInfo = DiUrlNode(item);
                }
                else if (item.Name == "ForgetPwdCheckAccount")
                {
                    RSShellData.g_UrlCheckAccount = DiUrlNode(item);
                }
                else if (item.Name == "ForgetPwdGetMobileCode")
                {
                    RSShellData.g_UrlSendMobileCode = DiUrlNode(item);
                }
                else if (item.Name == "ForgetPwdCheckMobileCode")
                {
                    RSShellData.g_UrlCheckMobileCode = DiUrlNode(item);
                }
                else if (item.Name == "ForgetSendNewPwd")
                {
                    RSShellData.g_UrlSendNewPwd = DiUrlNode(item);
                }
                else if (item.Name == "LivingRoomInfo")
                {
                    RSShellData.g_UrlLivingRoomInfo = DiUrlNode(item);
                }
                else if (item.Name == "SwitchSchool")
                {
                    RSShellData.g_UrlSwitchSchool = DiUrlNode(item);
                }
                else if (item.Name == "WokeDesktop")
                {
                    RSShellData.g_UrlWork = DiUrlNode(item);
                }
                else if (item.Name == "OnlineClassPage")
                {
                    RSShellData.g_UrlOnlineClass = DiUrlNode(item);
                }
                else if (item.Name == "AddressPage")
                {
                    RSShellData.g_UrlAddressList = DiUrlNode(item);
                }
                else if (item.Name == "IMPage")
                {
                    RSShellData.g_UrlIM = DiUrlNode(item);
                }
                else if (item.Name == "UserInfoPage")
                {
                    RSShellData.g_UrlUserInfo = DiUrlNode(item);
                }
                else if (item.Name == "IQ3ClassesLivingSpeakerInfo")
                {
                    RSShellData.g_UrlIQ3ClassesLivingSpeakerInfo = DiUrlNode(item);
                }
                else if (item.Name == "IQ3ClassesCourseInfo")
                {
                    RSShellData.g_UrlIQ3ClassesCourseInfo = DiUrlNode(item);
                }
                else if (item.Name == "IQ3ClassesCourseContent")
                {
                    RSShellData.g_UrlIQ3ClassesCourseContent = DiUrlNode(item);
                }
                else if (item.Name == "IQ3ClassesCourseComment")
                {
                    RSShellData.g_UrlIQ3ClassesCourseComment = DiUrlNode(item);
                }
                else if (item.Name == "IQ3ClassesChatRecords")
                {
                    RSShellData.g_UrlIQ3ClassesChatRecords = DiUrlNode(item);
                }
                else if (item.Name == "CourseCenter")
                {
                    RSShellData.g_UrlIQ3ClassesCourseCenter = DiUrlNode(item);
                }
                else if (item.Name == "MinePage")
                {
                    RSShellData.g_UrlIQ3ClassesMy = DiUrlNode(item);
                }
                else if (item.Name == "CourseClass")
                {
                    RSShellData.g_UrlIQ3ClassesStartClass = DiUrlNode(item);
                }
                else if (item.Name == "ExhibitionPage")
                {
                    RSShellData.g_UrlIQ3ClassesExhibition = DiUrlNode(item);
                }
                else if (item.Name == "IQ3ClassesCourseCommentTags")
                {
                    RSShellData.g_UrlIQ3ClassesCourseCommentTags = DiUrlNode(item);
                }
                else if (item.Name == "IQ3ClassesSubmitComment")
                {
                    RSShellData.g_UrlIQ3ClassesSubmitComment = DiUrlNode(item);
                }
                else if (item.Name == "IQ3ClassesHotOnlineRes")
                {
                    RSShellData.g_UrlIQ3ClassCourseHotRes = DiUrlNode(item);
                }
                else if (item.Name == "IQ3ClassesCourseContentCommon")
                {
                    RSShellData.g_UrlIQ3ClassesCourseContentCommon = DiUrlNode(item);
                }
                else if (item.Name == "IQ3ClassesGetPublishInfo")
                {
                    RSShellData.g_UrlIQ3ClassesGetPublishInfo = DiUrlNode(item);
                }
                else if (item.Name == "IQ3ClassesSubmitPublishInfo")
                {
                    RSShellData.g_UrlIQ3ClassesSubmitPublishInfo = DiUrlNode(item);
                }
                else if (item.Name == "IQ3ClassesDelPublishVideo")
                {
                    RSShellData.g_UrlIQ3ClassesDeletePublishVideo = DiUrlNode(item);
                }
                else if (item.Name == "IQ3ClassesPublishGetCourseInfoNetDiskList")
                {
                    RSShellData.g_UrlIQ3ClassesPublishResNetDeskList = DiUrlNode(item);
                }
                else if (item.Name == "IQ3ClassesUploadFilePublishInfo")
                {
                    RSShellData.g_UrlIQ3ClassesUploadRes = DiUrlNode(item);
                }
                else if (item.Name == "IQ3ClassesShareLinkQRCodeUrl")
                {
                    RSShellData.g_UrlShareLinkQRUrl = DiUrlNode(item);
                }
                else if (item.Name == "IQ3ClassesCourseResList")
                {
                    RSShellData.g_UrlIQ3ClassesResList = DiUrlNode(item);
                }
                else if (item.Name == "IQ3ClassesPermission")
                {
                    RSShellData.g_UrlIQ3ClassesPermission = DiUrlNode(item);
                }
                else if (item.Name == "GetAppRunType")
                {
                    RSShellData.g_UrlRunAppType = DiUrlNode(item);
                }
                else if (item.Name == "CheckUpadta")
                {
                    RSShellData.g_UrlCheckUpdata = DiUrlNode(item);
                }
                else if (item.Name == "OperateLog")
                {
                    RSShellData.g_UrlOperateLog = DiUrlNode(item);
                }
                else if (item.Name == "LoginLog")
                {
                    RSShellData.g_UrlLoginLog = DiUrlNode(item);
                }
                else if (item.Name == "Feedback")
                {
                    RSShellData.g_UrlFeedBack = DiUrlNode(item);
                }

                else if (item.Name == "UploadHead")
                {
                    RSShellData.g_UrlChangeHead = DiUrlNode(item);
                }

                else if (item.Name == "MobileCheck")
                {
                    RSShellData.g_UrlCheckMobile = DiUrlNode(item);
                }

                else if (item.Name == "UploadBindMobile")
                {
                    RSShellData.g_UrlChangeMobile = DiUrlNode(item);
                }

                else if (item.Name == "UploadPwd")
                {
                    RSShellData.g_UrlChangePwd = DiUrlNode(item);
                }

                else if (item.Name == "UploadUserName")
                {
                    RSShellData.g_UrlChangeUserName = DiUrlNode(item);
                }

                else if (item.Name == "Logout")
                {
                    RSShellData.g_UrlLogout = DiUrlNode(item);
                }

                else if (item.Name == "UserHeadUserInfo")
                {
                    RSShellData.g_UrlNewUserHead = DiUrlNode(item);
                }

                else if (item.Name == "UserHeadUserInfoUpdate")
                {
                    RSShellData.g_UrlNewUserHeadUpdate = DiUrlNode(item);
                }

                else if (item.Name == "UserHeadUserInfoBindMobilePhoneGetCode")
                {
                    RSShellData.g_UrlNewBindMobileGetCode = DiUrlNode(item);
                }

                else if (item.Name == "UserHeadUserInfoBindMobilePhone")
                {
                    RSShellData.g_UrlNewBindMobile = DiUrlNode(item);
                }

                else if (item.Name == "CloudDesktopTopBar")
                {
                    RSShellData.g_UrlCloudDesktopTopInfo = DiUrlNode(item);
                }
                else if (item.Name == "CloudDesktopIcon")
                {
                    RSShellData.g_UrlCloudDesktopIcon = DiUrlNode(item);
                }
                else if (item.Name == "CloudDesktopAddCommonApp")
                {
                    RSShellData.g_UrlCloudDesktopCommonAppIconAdd = DiUrlNode(item);
                }

                else if (item.Name == "NoticesPage")
                {
                    RSShellData.g_UrlNoticePage = DiUrlNode(item);
                }
                else if (item.Name == "NoticesPageManager")
                {
                    RSShellData.g_UrlNoticePageManager = DiUrlNode(item);
                }
                else if (item.Name == "NoticeContent")
                {
                    RSShellData.g_UrlNoticeContent = DiUrlNode(item);
                }
                else if (item.Name == "NoticeSetAllReaded")
                {
                    RSShellData.g_UrlNoticeSetAllReaded = DiUrlNode(item);
                }
                else if (item.Name == "NoticesCount")
                {
                    RSShellData.g_UrlNoticesCount = DiUrlNode(item);
                }
                else if (item.Name == "NoticePublish")
                {
                    RSShellData.g_UrlNoticePublish = DiUrlNode(item);
                }
                else if (item.Name == "NoticeCanPublish")
                {
                    RSShellData.g_UrlNoticeCanPublish = DiUrlNode(item);
                }
                else if (item.Name == "NoticeDelete")
                {
                    RSShellData.g_UrlNoticeDelete = DiUrlNode(item);
                }
                else if (item.Name == "NoticeSettingGetAdminList")
                {
                    RSShellData.g_UrlNoticeGetAdminList = DiUrlNode(item);
                }
                else if (item.Name == "NoticeSettingSetAdminList")
                {
                    RSShellData.g_UrlNoticeSetAdminList = DiUrlNode(item);
                }
                else if (item.Name == "NoticeSettingDelAdminList")
                {
                    RSShellData.g_UrlNoticeDelAdminList = DiUrlNode(item);
                }
                else if (item.Name == "GetAliRtcInfo")
                {
                    RSShellData.g_UrlAliRtcInfo = DiUrlNode(item);
                }
                else if (item.Name == "GetChatRoomInfo")
                {
                    RSShellData.g_UrlChatRoomInfo = DiUrlNode(item);
                }
                else if (item.Name == "GetSessionList")
                {
                    RSShellData.g_UrlGetSessionList = DiUrlNode(item);
                }
                else if (item.Name == "GetSyncMessageList")
                {
                    RSShellData.g_UrlGetSyncMessageList = DiUrlNode(item);
                }
                else if (item.Name == "SyncMessageRead")
                {
                    RSShellData.g_UrlSyncMessageRead = DiUrlNode(item);
                }
                else if (item.Name == "GetGroupInfoByGroupId")
                {
                    RSShellData.g_UrlGetGroupInfoByGroudId = DiUrlNode(item);
                }
                else if (item.Name == "SettingGroupReName")
                {
                    RSShellData.g_UrlGroupReName = DiUrlNode(item);
                }
                else if (item.Name == "SettingGroupUserReNickName")
                {
                    RSShellData.g_UrlGroupUserReName = DiUrlNode(item);
                }
                else if (item.Name == "GetOfflineMessageList")
                {
                    RSShellData.g_UrlGetOfflineMessageList = DiUrlNode(item);
                }
                else if (item.Name == "SettingIMdisturbSession")
                {
                    RSShellData.g_UrlSettingIMdisturbSession = DiUrlNode(item);
                }
                else if (item.Name == "SettingIMbannedSession")
                {
                    RSShellData.g_UrlSettingIMbannedSession = DiUrlNode(item);
                }
                else if (item.Name == "SettingIMquitGroup")
                {
                    RSShellData.g_UrlSettingIMquitGroup = DiUrlNode(item);
                }
                else if (item.Name == "SettingIMdisbandGroup")
                {
                    RSShellData.g_UrlSettingIMdisbandGroup = DiUrlNode(item);
                }
                else if (item.Name == "SetIMSessionTop")
                {
                    RSShellData.g_UrlSetSessionTop = DiUrlNode(item);
                }
                else if (item.Name == "SetIMSessionHide")
                {
                    RSShellData.g_UrlSetSessionHide = DiUrlNode(item);
                }
                else if (item.Name == "IMChangeGroupIcon")
                {
                    RSShellData.g_UrlChangeGroupIcon = DiUrlNode(item);
                }
                else if (item.Name == "IMGroupTransfer")
                {
                    RSShellData.g_UrlIMGroupTransfer = DiUrlNode(item);
                }
                else if (item.Name == "IMAddressListRoot")
                {
                    RSShellData.g_UrlIMAddressListRoot = DiUrlNode(item);
                }
                else if (item.Name == "IMAddressGroupListByUser")
                {
                    RSShellData.g_UrlIMAddressGroupList = DiUrlNode(item);
                }
                else if (item.Name == "IMAddressCommonContactsListByUser")
                {
                    RSShellData.g_UrlIMAddressCommonUsersList = DiUrlNode(item);
                }
                else if (item.Name == "IMAddressListCreateGroup")
                {
                    RSShellData.g_UrlIMCreateGroup = DiUrlNode(item);
                }
                else if (item.Name == "IMAddressListGetUserOrg")
                {
                    RSShellData.g_UrlAddressUserOrg = DiUrlNode(item);
                }
                else if (item.Name == "IMAddressListGetUserIMToken")
                {
                    RSShellData.g_UrlGetIMToken = DiUrlNode(item);
                }
                else if (item.Name == "IMAddUserToGroup")
                {
                    RSShellData.g_UrlAddUserToGroup = DiUrlNode(item);
                }
                else if (item.Name == "IMAddressListaddCommonContacts")
                {
                    RSShellData.g_UrlAddUserToCommonContacts = DiUrlNode(item);
                }
                else if (item.Name == "IMHistoryMessage")
                {
                    RSShellData.g_UrlGetHistoryMessage = DiUrlNode(item);
                }
                else if (item.Name == "IMGroupRemoveUser")
                {
                    RSShellData.g_UrlGroupRemoveUser = DiUrlNode(item);
                }
                else if (item.Name == "IMAddressSearchUser")
                {
                    RSShellData.g_UrlIMAddressSearchUser = DiUrlNode(item);
                }
                else if (item.Name == "IMAddManagersToGroup")
                {
                    RSShellData.g_UrlAddManagersToGroup = DiUrlNode(item);
                }
                else if (item.Name == "IMGroupRemoveManager")
                {
                    RSShellData.g_UrlRemoveManagerFromGroup = DiUrlNode(item);
                }
                else if (item.Name == "GroupNoticeCreate")
                {
                    RSShellData.g_UrlIMGroupNoticeCreate = DiUrlNode(item);
                }
                else if (item.Name == "GroupNoticeUpdate")
                {
                    RSShellData.g_UrlIMGroupNoticeUpdate = DiUrlNode(item);
                }
                else if (item.Name == "GroupNoticeDelete")
                {
                    RSShellData.g_UrlIMGroupNoticeDelete = DiUrlNode(item);
                }
                else if (item.Name == "IMClearSessionMsg")
                {
                    RSShellData.g_UrlClearSessionMsg = DiUrlNode(item);
                }
                else if (item.Name == "CheckedReMoveSession")
                {
                    RSShellData.g_UrlCheckedRemoveSession = DiUrlNode(item);
                }
                else if (item.Name == "ResUploadCommon")
                {
                    RSShellData.g_UrlResUploadCommon = DiUrlNode(item);
                }
                else if (item.Name == "ResUploadCommonDel")
                {
                    RSShellData.g_UrlResDelUploadCommon = DiUrlNode(item);
                }
                else if (item.Name == "GetPickUserOrgList")
                {
                    RSShellData.g_UrlSelectUsersOrgAndTeachers = DiUrlNode(item);
                }
                else if (item.Name == "GetPickUserStudentList")
                {
                    RSShellData.g_UrlSelectUsersStudent = DiUrlNode(item);
                }
                else if (item.Name == "GetPickUserParentList")
                {
                    RSShellData.g_UrlSelectUsersParent = DiUrlNode(item);
                }
                else if (item.Name == "IMGetSingleSessionInfo")
                {
                    RSShellData.g_UrlIMGetSingleSessionInfo = DiUrlNode(item);
                }
                else if (item.Name == "IMGetSingleSessionInfoNew")
                {
                    RSShellData.g_UrlIMGetSingleSessionInfoNew = DiUrlNode(item);
                }
                else if (item.Name == "IMQueryMessageRead")
                {
                    RSShellData.g_UrlIMQueryMessageRead = DiUrlNode(item);
                }

                else if (item.Name == "TaskGetTodoList")
                {
                    RSShellData.g_UrlTaskGetTodoList = DiUrlNode(item);
                }
                else if (item.Name == "TaskGetTodoListItemContent")
                {
                    RSShellData.g_UrlTaskGetTodoTabItemList = DiUrlNode(item);
                }
                else if (item.Name == "TaskGetTodoAddTask")
                {
                    RSShellData.g_UrlTodoTaskAdd = DiUrlNode(item);
                }
                else if (item.Name == "TaskGetTodoDelTask")
                {
                    RSShellData.g_UrlTodoTaskDel = DiUrlNode(item);
                }
                else if (item.Name == "TaskTodoReadDone")
                {
                    RSShellData.g_UrlTodoTaskReadDone = DiUrlNode(item);
                }
                else if (item.Name == "TaskTodoDetail")
                {
                    RSShellData.g_UrlTodoTaskDetail = DiUrlNode(item);
                }
                else if (item.Name == "TaskTodoReadList")
                {
                    RSShellData.g_UrlTodoTaskReadList = DiUrlNode(item);
                }

                else if (item.Name == "ScheduleMonthHasDates")
                {
                    RSShellData.g_UrlScheduleHasDatesInMonth = DiUrlNode(item);
                }
                else if (item.Name == "ScheduleDay")
                {
                    RSShellData.g_UrlScheduleDay = DiUrlNode(item);
                }
                else if (item.Name == "ScheduleWeek")
                {
                    RSShellData.g_UrlScheduleWeek = DiUrlNode(item);
                }
                else if (item.Name == "ScheduleMonth")
                {
                    RSShellData.g_UrlScheduleMonth = DiUrlNode(item);
                }
                else if (item.Name == "ScheduleDelete")
                {
                    RSShellData.g_UrlScheduleDelete = DiUrlNode(item);
                }
                else if (item.Name == "ScheduleGetEdit")
                {
                    RSShellData.g_UrlScheduleGetEdit = DiUrlNode(item);
                }
                else if (item.Name == "ScheduleEdit")
                {
                    RSShellData.g_UrlScheduleEdit = DiUrlNode(item);
                }
                else if (item.Name == "ScheduleAdd")
                {
                    RSShellData.g_UrlScheduleAdd = DiUrlNode(item);
                }
                else if (item.Name == "ScheduleDealwith")
                {
                    RSShellData.g_UrlScheduleDealwith = DiUrlNode(item);
                }
                else if (item.Name == "ScheduleCreateGroup")
                {
                    RSShellData.g_UrlScheduleCreateGroup = DiUrlNode(item);
                } 
            }
        }

        /// <summary>
        /// Looks up the gateway named by the element's usegatewayid attribute, takes that gateway's
        /// base address for the current g_iSelectUrl, and appends the element text directly with no
        /// separator. A missing attribute throws a null reference error, and an unknown gateway id
        /// or an environment code the gateway lacks throws KeyNotFoundException.
        /// </summary>
        private static string DiUrlNode(XElement item)
        {
            string key = item.Attribute("usegatewayid").Value;
            Dictionary<string, string> valva = RSShellData.g_gatewayAddr[key];

            // The integer becomes its decimal text, for example 0 becomes "0", matching the keys
            // stored in RSXmlReadAddress.
            string s = Convert.ToString(RSShellData.g_iSelectUrl);
            return valva[s] + item.Value;
        }

        /// <summary>
        /// Builds one account from the child elements of a saved User element, matching names
        /// exactly. Fields whose child is absent keep the defaults of a new RSUserXmlClass. The
        /// entry is always appended, even when the element is null, in which case an account with
        /// only default values is added.
        /// </summary>
        private static void DiGuiNode(XElement xroot)
        {
            RSUserXmlClass temp = new RSUserXmlClass();

            if (xroot != null)
            {
                foreach (XElement item in xroot.Elements())
                {
                    if (item.Name == "name")
                    {
                        temp.name = item.Value;
                    }
                    else if (item.Name == "pwd")
                    {
                        temp.pwd = item.Value;
                    }
                    else if (item.Name == "bsave")
                    {
                        // int.Parse throws on empty or non-numeric text, which ends RSXmlRead part
                        // way through the account list.
                        temp.bsave = int.Parse(item.Value);
                    }
                    else if (item.Name == "bauto")
                    {
                        temp.bauto = int.Parse(item.Value);
                    }
                    else if (item.Name == "userid")
                    {
                        temp.userid = int.Parse(item.Value);
                    }
                    else if (item.Name == "dbtimestamp")
                    {
                        // Kept as text, which is the form GetdbTimestamp returns.
                        temp.dbtimestamp = item.Value;
                    }
                }

            }
            users.Add(temp);
        }

    }
}
