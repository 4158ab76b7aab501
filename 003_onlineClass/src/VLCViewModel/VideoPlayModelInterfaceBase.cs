/*
 * Fetches course, speaker, comment, chat, resource and publish data from a set of HTTP POST
 * endpoints and keeps the parsed results in public fields for the view layer to read. Every method
 * builds a RestSharp request carrying the AppKey, LoginWay, AppClientVersion and AccessToken
 * headers taken from RSShellData statics at call time, so a token changed between calls takes
 * effect on the next request. Most methods then read a JSON envelope of code, msg and data, copy
 * data into RSShellData model objects when code is 1, and otherwise turn a msgcode into an
 * app-level upgrade or token-error event. The methods return nothing except
 * Set3ClassesPublishInfo, so callers read the fields after the synchronous call returns. Some
 * calls depend on earlier ones: editing and deleting publish data needs Get3ClassesPublishInfo
 * first, and the share QR lookup needs the living-preview call first.
 */
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using static onlineClass.RSShellData;

namespace onlineClass.VLCViewModel
{
    /// <summary>
    /// Virtual methods let a derived view model replace any single request while keeping the shared
    /// result fields below. No method here takes a lock, so calling two methods that write the same
    /// field from different threads at once would interleave their writes.
    /// </summary>
    public class VideoPlayModelInterfaceBase
    {
        /// <summary>
        /// Loads the basic course record for resId into m_CourseInfo. A non-1 code leaves the
        /// previous values in place, and any exception replaces m_CourseInfo with a new empty
        /// instance.
        /// </summary>
        public virtual void Get3ClassesCourseInfo(int resId)
        {
            string result = string.Empty;
            string url = RSShellData.g_UrlIQ3ClassesCourseInfo;
            try
            {
                // A new client is built per call against the fixed endpoint, and the request adds
                // no path segment, so the whole address comes from the RSShellData URL field.
                RestClient client = new RestClient(url);
                RestRequest request = new RestRequest(Method.POST);
                // RestSharp reads this timeout in milliseconds, so the call gives up after ten
                // seconds.
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                // The form content type makes the parameters added below go out as a url-encoded
                // body rather than JSON.
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                // The server identifies the course by the resInfoId form field; the int is sent in
                // its decimal text form, for example 1024 becomes resInfoId=1024.
                request.AddParameter("resInfoId", resId);
                // If the body comes back empty or is not JSON, Parse on the next lines throws and
                // control jumps to the catch.
                result = client.Execute(request).Content;


                // The new object is discarded at once and replaced by the result of Parse.
                Newtonsoft.Json.Linq.JObject j_obj = new Newtonsoft.Json.Linq.JObject();
                j_obj = Newtonsoft.Json.Linq.JObject.Parse(result);

                // An explicit int cast on a missing or null "code" throws, so a reply without a
                // code also ends up in the catch.
                int code = (int)j_obj["code"];
                string msg = j_obj["msg"].ToString();

                // Only code 1 counts as success; any other value, including 0 or a negative
                // number, takes the error branch.
                if (code == 1)
                {
                    // Each field is read with a dotted path under data. A missing key makes
                    // SelectToken return null and Value<T> then throws, so m_CourseInfo can be
                    // left half updated before the catch resets it.
                    m_CourseInfo.m_iCollected = j_obj.SelectToken("data.collected").Value<int>();
                    m_CourseInfo.m_strCoverUrl = j_obj.SelectToken("data.coverUrl").Value<string>();
                    m_CourseInfo.m_strCourseInfo = j_obj.SelectToken("data.introduce").Value<string>();
                    m_CourseInfo.m_iCourseScore = j_obj.SelectToken("data.score").Value<int>();
                    m_CourseInfo.m_strCourseName = j_obj.SelectToken("data.name").Value<string>();
                }
                else
                {
                    // The msgcode check is a substring match, so a msgcode containing
                    // "app_force_upgrade" anywhere asks the app to run its update check, and one
                    // containing either token text raises the access-token error with the server's
                    // msg. Any other msgcode, or none, is ignored silently.
                    if (j_obj.ContainsKey("msgcode"))
                    {
                        if (j_obj["msgcode"].ToString().Contains("app_force_upgrade"))
                        {
                            (App.Current as App).AppController.OperateEvent(AppOperateEvent.AppCheckUpdataEvent, null);
                        }
                        else if (j_obj["msgcode"].ToString().Contains("auth_access_token_invalid") || j_obj["msgcode"].ToString().Contains("auth_access_token_empty"))
                        {
                            (App.Current as App).AppController.OperateEvent(AppOperateEvent.AppAccessTokenError, msg);
                        }
                    }
                }
            }
            catch
            {
                // The reset assigns a new object instead of clearing fields, so any code still
                // holding the old m_CourseInfo reference keeps the stale values.
                m_CourseInfo = new RSShellData.CourseInfo();
            }
        }

        /// <summary>
        /// Fills m_CourseContent with the courseware files and videos of course resId. Both lists
        /// are emptied first, so after any failure they hold nothing or only the items parsed
        /// before the error.
        /// </summary>
        public virtual void Get3ClassesCourseContent(int resId)
        {
            // Clearing happens before the request, so a caller reading the lists while this method
            // runs may see them empty.
            m_CourseContent.m_listFile.Clear();
            m_CourseContent.m_listVideo.Clear();
            string result = string.Empty;
            string url = RSShellData.g_UrlIQ3ClassesCourseContent;
            try
            {
                RestClient client = new RestClient(url);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddParameter("resInfoId", resId);
                result = client.Execute(request).Content;


                Newtonsoft.Json.Linq.JObject j_obj = new Newtonsoft.Json.Linq.JObject();
                j_obj = Newtonsoft.Json.Linq.JObject.Parse(result);

                int code = (int)j_obj["code"];
                string msg = j_obj["msg"].ToString();

                if (code == 1)
                {
                    // A null token means the reply has no coursewareList, and the file list then
                    // stays empty instead of throwing.
                    Newtonsoft.Json.Linq.JToken tempToken = j_obj.SelectToken("data.coursewareList");
                    if (tempToken != null)
                    {
                        for (int i = 0; i < tempToken.Count(); i++)
                        {
                            RSShellData.fileInfo tempInfo = new RSShellData.fileInfo();
                            // In this reply the file fields are named fileName, fileUrl, fileType,
                            // id and fileSize; the publish reply further down fills the same
                            // fileInfo type from differently named keys.
                            tempInfo.m_strFileName = tempToken[i].SelectToken("fileName").Value<string>();
                            tempInfo.m_strFilePath = tempToken[i].SelectToken("fileUrl").Value<string>();
                            tempInfo.m_strFileType = tempToken[i].SelectToken("fileType").Value<string>();
                            tempInfo.m_strid = tempToken[i].SelectToken("id").Value<string>();
                            tempInfo.m_strFileSize = tempToken[i].SelectToken("fileSize").Value<string>();
                            m_CourseContent.m_listFile.Add(tempInfo);
                        }
                        
                    }
                    // The video list is parsed independently of the file list, so a reply with
                    // videos but no courseware still fills m_listVideo.
                    tempToken = j_obj.SelectToken("data.videoList");
                    if (tempToken != null)
                    {
                        for (int i = 0; i < tempToken.Count(); i++)
                        {
                            RSShellData.videoInfo tempInfo = new RSShellData.videoInfo();
                            tempInfo.m_iDuration = tempToken[i].SelectToken("duration").Value<int>();
                            tempInfo.m_iResInfoId = tempToken[i].SelectToken("resInfoId").Value<int>();
                            tempInfo.m_iSize = tempToken[i].SelectToken("size").Value<int>();
                            tempInfo.m_iVideoId = tempToken[i].SelectToken("videoId").Value<int>();
                            tempInfo.m_strVideoName = tempToken[i].SelectToken("videoName").Value<string>();
                            tempInfo.m_iVideoOrder = tempToken[i].SelectToken("videoOrder").Value<int>();
                            // The playable address comes from thirdAttachPath and is stored as
                            // m_strVideoPlayPath.
                            tempInfo.m_strVideoPlayPath = tempToken[i].SelectToken("thirdAttachPath").Value<string>();
                            m_CourseContent.m_listVideo.Add(tempInfo);
                        }

                    }
                }
                else
                {
                    // Same msgcode handling as in Get3ClassesCourseInfo: upgrade request or
                    // access-token error, nothing for other codes.
                    if (j_obj.ContainsKey("msgcode"))
                    {
                        if (j_obj["msgcode"].ToString().Contains("app_force_upgrade"))
                        {
                            (App.Current as App).AppController.OperateEvent(AppOperateEvent.AppCheckUpdataEvent, null);
                        }
                        else if (j_obj["msgcode"].ToString().Contains("auth_access_token_invalid") || j_obj["msgcode"].ToString().Contains("auth_access_token_empty"))
                        {
                            (App.Current as App).AppController.OperateEvent(AppOperateEvent.AppAccessTokenError, msg);
                        }
                    }
                }
            }
            catch
            {
                // The exception is swallowed here, so a caller cannot tell a network or parse
                // failure from an empty course.
                string temp = string.Empty;
            }
        }

        /// <summary>
        /// Loads the speaker profile for resId into m_SpeakerInfo, together with the speaker's list
        /// of earlier live classes.
        /// </summary>
        public virtual void Get3ClassesLivingSpeakerInfo(int resId)
        {
            // Only the class list is cleared; the scalar speaker fields keep their previous values
            // until a successful reply overwrites them.
            m_SpeakerInfo.m_listClass.Clear();
            string result = string.Empty;
            string url = RSShellData.g_UrlIQ3ClassesLivingSpeakerInfo;
            try
            {
                RestClient client = new RestClient(url);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddParameter("resInfoId", resId);
                result = client.Execute(request).Content;


                Newtonsoft.Json.Linq.JObject j_obj = new Newtonsoft.Json.Linq.JObject();
                j_obj = Newtonsoft.Json.Linq.JObject.Parse(result);

                int code = (int)j_obj["code"];
                string msg = j_obj["msg"].ToString();

                if (code == 1)
                {
                    // These scalar fields are all read before the class list, so a missing key
                    // here throws before any earlier class is added and leaves m_listClass empty.
                    m_SpeakerInfo.m_strSpeakerName = j_obj.SelectToken("data.speaker").Value<string>();
                    m_SpeakerInfo.m_strSpeakerIntroduce = j_obj.SelectToken("data.speakerIntroduce").Value<string>();
                    m_SpeakerInfo.m_iCourseCount = j_obj.SelectToken("data.courseNumber").Value<int>();
                    m_SpeakerInfo.m_iPopularity = j_obj.SelectToken("data.popularity").Value<int>();
                    m_SpeakerInfo.m_strSchool = j_obj.SelectToken("data.schoolName").Value<string>();
                    m_SpeakerInfo.m_strLevelName = j_obj.SelectToken("data.levelName").Value<string>();
                    m_SpeakerInfo.m_strHeaderUrlPath = j_obj.SelectToken("data.headerUrl").Value<string>();

                    // Each entry of resInfoLiveDTOList becomes one PreviousClass in the order the
                    // server sends.
                    Newtonsoft.Json.Linq.JToken tempToken = j_obj.SelectToken("data.resInfoLiveDTOList");
                    if (tempToken != null)
                    {
                        for (int i = 0; i < tempToken.Count(); i++)
                        {
                            RSShellData.PreviousClass tempInfo = new RSShellData.PreviousClass();
                            tempInfo.m_iResInfoId = tempToken[i].SelectToken("resInfoId").Value<int>();
                            tempInfo.m_strLiveName = tempToken[i].SelectToken("liveName").Value<string>();
                            tempInfo.m_strCoverImageUrl = tempToken[i].SelectToken("coverUrl").Value<string>();
                            // The start time is read as a long because a timestamp may not fit in
                            // an int; the formatted text version is stored separately from
                            // livingTimeStr.
                            tempInfo.m_lBeginTimeStamp = tempToken[i].SelectToken("beginTimeStamp").Value<long>();
                            tempInfo.m_strCourseIntroduce = tempToken[i].SelectToken("courseIntroduce").Value<string>();
                            tempInfo.m_strLiveStartTime = tempToken[i].SelectToken("livingTimeStr").Value<string>();
                            tempInfo.m_strSpeakerName = tempToken[i].SelectToken("speaker").Value<string>();
                            tempInfo.m_strStatus = tempToken[i].SelectToken("statusZh").Value<string>();
                            tempInfo.m_strWatchNumber = tempToken[i].SelectToken("watchNumber").Value<string>();
                            tempInfo.m_strCoverthumImageUrl = tempToken[i].SelectToken("thumbnailCoverUrl").Value<string>();
                            m_SpeakerInfo.m_listClass.Add(tempInfo);
                        }

                    }
                }
                else
                {
                    if (j_obj.ContainsKey("msgcode"))
                    {
                        if (j_obj["msgcode"].ToString().Contains("app_force_upgrade"))
                        {
                            (App.Current as App).AppController.OperateEvent(AppOperateEvent.AppCheckUpdataEvent, null);
                        }
                        else if (j_obj["msgcode"].ToString().Contains("auth_access_token_invalid") || j_obj["msgcode"].ToString().Contains("auth_access_token_empty"))
                        {
                            (App.Current as App).AppController.OperateEvent(AppOperateEvent.AppAccessTokenError, msg);
                        }
                    }
                }
            }
            catch
            {
                string temp = string.Empty;
            }
        }

        /// <summary>
        /// Loads the rating groups for course resId into m_CourseComment, after refreshing the list
        /// of selectable comment tags.
        /// </summary>
        public virtual void Get3ClassesCourseComment(int resId)
        {
            // The tag request runs first and on its own; its failure is swallowed inside that
            // method, so the comment request still goes ahead.
            Get3ClassesCourseCommentTags();
            // The comment list is emptied before the request, so on a failure it stays empty or
            // keeps only groups added before the error.
            m_CourseComment.m_listComments.Clear();
            string result = string.Empty;
            string url = RSShellData.g_UrlIQ3ClassesCourseComment;
            try
            {
                RestClient client = new RestClient(url);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddParameter("resInfoId", resId);
                result = client.Execute(request).Content;


                Newtonsoft.Json.Linq.JObject j_obj = new Newtonsoft.Json.Linq.JObject();
                j_obj = Newtonsoft.Json.Linq.JObject.Parse(result);

                int code = (int)j_obj["code"];
                string msg = j_obj["msg"].ToString();

                if (code == 1)
                {
                    // Each element of groupList is one user's group: name, avatar, user id, score,
                    // the tags that user picked, and that user's individual comments.
                    Newtonsoft.Json.Linq.JToken tempToken = j_obj.SelectToken("data.groupList");
                    if (tempToken != null)
                    {
                        for (int i = 0; i < tempToken.Count(); i++)
                        {
                            RSShellData.UserCommentGroup tempInfo = new RSShellData.UserCommentGroup();
                            tempInfo.m_strUserName = tempToken[i].SelectToken("userName").Value<string>();
                            tempInfo.m_strUserHeaderUrlPath = tempToken[i].SelectToken("userHead").Value<string>();
                            tempInfo.m_iUserId = tempToken[i].SelectToken("userId").Value<int>();
                            tempInfo.m_iScore = tempToken[i].SelectToken("evaluateScore").Value<int>();

                            // Unlike groupList, evaluateTags and commentList are not null-checked,
                            // so a group without either key throws and ends parsing of the whole
                            // reply.
                            Newtonsoft.Json.Linq.JToken tagToken = tempToken[i].SelectToken("evaluateTags");
                            for (int j = 0; j < tagToken.Count(); j++)
                            {
                                tempInfo.m_listTags.Add(tagToken[j].Value<string>());
                            }

                            // Comments are nested inside their group, so one user with three
                            // comments yields one UserCommentGroup holding three UserComment
                            // items.
                            Newtonsoft.Json.Linq.JToken commentToken = tempToken[i].SelectToken("commentList");
                            for (int j = 0; j < commentToken.Count(); j++)
                            {
                                RSShellData.UserComment tempComment = new RSShellData.UserComment();
                                tempComment.m_iId = commentToken[j].SelectToken("id").Value<int>();
                                tempComment.m_strEvaluateContent = commentToken[j].SelectToken("evaluateContent").Value<string>();
                                // The evaluateSecond value is stored in m_iEvaluateSound.
                                tempComment.m_iEvaluateSound = commentToken[j].SelectToken("evaluateSecond").Value<int>();
                                tempComment.m_strEvaluateTime = commentToken[j].SelectToken("evaluateTime").Value<string>();
                                tempInfo.m_listComments.Add(tempComment);
                            }

                            // A group is added only after its tags and comments are complete, so a
                            // failure inside a group never leaves that group half-filled in the
                            // list.
                            m_CourseComment.m_listComments.Add(tempInfo);
                        }
                    }

                }
                else
                {
                    if (j_obj.ContainsKey("msgcode"))
                    {
                        if (j_obj["msgcode"].ToString().Contains("app_force_upgrade"))
                        {
                            (App.Current as App).AppController.OperateEvent(AppOperateEvent.AppCheckUpdataEvent, null);
                        }
                        else if (j_obj["msgcode"].ToString().Contains("auth_access_token_invalid") || j_obj["msgcode"].ToString().Contains("auth_access_token_empty"))
                        {
                            (App.Current as App).AppController.OperateEvent(AppOperateEvent.AppAccessTokenError, msg);
                        }
                    }
                }
            }
            catch
            {
                string temp = string.Empty;
            }
        }

        /// <summary>
        /// Holds the raw data token from the last successful Get3ClassesPublishInfo.
        /// Set3ClassesPublishInfo edits this same tree in place and posts it back, so it stays null
        /// until that getter has succeeded.
        /// </summary>
        public Newtonsoft.Json.Linq.JToken m_PublishInfoJsondata;
        /// <summary>
        /// Loads one page of chat messages for resId into m_ChatRecords. page and rows go to the
        /// server unchanged, and m_iTotal holds the server's total count so the caller can work out
        /// how many pages exist.
        /// </summary>
        public virtual void Get3ClassesChatRecords(int resId,int page,int rows) 
        {
            string result = string.Empty;
            string url = RSShellData.g_UrlIQ3ClassesChatRecords;
            try
            {
                RestClient client = new RestClient(url);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddParameter("resInfoId", resId);
                request.AddParameter("page", page);
                request.AddParameter("rows", rows);
                result = client.Execute(request).Content;
            }
            catch 
            {
                result = string.Empty;
            }

            // An empty body, whether from a thrown exception or from an empty reply, returns
            // before m_ChatRecords is touched, so the previous page stays visible.
            if (string.IsNullOrEmpty(result))
            {
                return;
            }

            Newtonsoft.Json.Linq.JObject j_obj = new Newtonsoft.Json.Linq.JObject();
            // A body that is not valid JSON also returns quietly and keeps the previous page.
            try { j_obj = Newtonsoft.Json.Linq.JObject.Parse(result); } catch { return; }

            // These reads sit outside any try, so a JSON reply without code or msg throws to the
            // caller instead of being swallowed.
            int code = (int)j_obj["code"];
            string msg = j_obj["msg"].ToString();

            if (code == 1)
            {
                // The old page is cleared only once the server has reported success, so a failed
                // fetch keeps the old messages on screen.
                m_ChatRecords.m_ListRows.Clear();
                // The total is read before the rows; if data.total is missing this throws after
                // the list was cleared, which leaves an empty page.
                m_ChatRecords.m_iTotal = j_obj.SelectToken("data.total").Value<int>();

                Newtonsoft.Json.Linq.JToken tempToken = j_obj.SelectToken("data.rows");
                if (tempToken != null)
                {
                    for (int i = 0; i < tempToken.Count(); i++)
                    {
                        RSShellData.ChatContent tempInfo = new RSShellData.ChatContent();

                        tempInfo.m_iId = tempToken[i].SelectToken("id").Value<int>();
                        tempInfo.m_iResid = tempToken[i].SelectToken("resInfoId").Value<int>();
                        tempInfo.m_strUserName = tempToken[i].SelectToken("userName").Value<string>();
                        tempInfo.m_strUserHead = tempToken[i].SelectToken("userHead").Value<string>();
                        // sendTimeStamp is read as an int; a value past int range makes this
                        // conversion throw.
                        tempInfo.m_iTime = tempToken[i].SelectToken("sendTimeStamp").Value<int>();
                        tempInfo.m_strContent = tempToken[i].SelectToken("content").Value<string>();

                        m_ChatRecords.m_ListRows.Add(tempInfo);
                    }
                    // Returning here ends the success path; a success reply without data.rows
                    // falls through and leaves the list cleared with only m_iTotal updated.
                    return;
                }

            }
            else
            {
                if (j_obj.ContainsKey("msgcode"))
                {
                    if (j_obj["msgcode"].ToString().Contains("app_force_upgrade"))
                    {
                        (App.Current as App).AppController.OperateEvent(AppOperateEvent.AppCheckUpdataEvent, null);
                    }
                    else if (j_obj["msgcode"].ToString().Contains("auth_access_token_invalid") || j_obj["msgcode"].ToString().Contains("auth_access_token_empty"))
                    {
                        (App.Current as App).AppController.OperateEvent(AppOperateEvent.AppAccessTokenError, msg);
                    }
                }
            }
        }

        /// <summary>
        /// Loads one hot resource by id into a fresh m_HotRes: its comment groups, like and collect
        /// state, picture list, cover and attachment path. It also points m_CourseComment at the
        /// same comment list.
        /// </summary>
        public virtual void Get3ClassesHotRes(int resId) 
        {
            string result = string.Empty;
            string url = RSShellData.g_UrlIQ3ClassCourseHotRes;
            try
            {
                RestClient client = new RestClient(url);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                // This endpoint takes the key as "id" rather than the resInfoId used by the other
                // course calls.
                request.AddParameter("id", resId);
                result = client.Execute(request).Content;


                Newtonsoft.Json.Linq.JObject j_obj = new Newtonsoft.Json.Linq.JObject();
                j_obj = Newtonsoft.Json.Linq.JObject.Parse(result);

                int code = (int)j_obj["code"];
                string msg = j_obj["msg"].ToString();

                if(code == 1)
                {
                    // m_HotRes is replaced before any field is parsed, so a throw later in this
                    // block leaves a new, partly filled object instead of the previous resource.
                    m_HotRes = new RSShellData.HotOnlineRes();
                    // The comment container is built on the side and attached to m_HotRes only
                    // after the picture list is read.
                    RSShellData.HotResComment tempComment = new RSShellData.HotResComment();
                    Newtonsoft.Json.Linq.JToken tempToken = j_obj.SelectToken("data.resCourseCommentDTO.groupList");
                    // The like, collect and publisher flags below are read only when groupList
                    // exists, so a reply without comments leaves them at their defaults.
                    if (tempToken != null)
                    {
                        for (int i = 0; i < tempToken.Count(); i++)
                        {
                            RSShellData.UserCommentGroup tempInfo = new RSShellData.UserCommentGroup();
                            tempInfo.m_strUserName = tempToken[i].SelectToken("userName").Value<string>();
                            tempInfo.m_strUserHeaderUrlPath = tempToken[i].SelectToken("userHead").Value<string>();
                            tempInfo.m_iUserId = tempToken[i].SelectToken("userId").Value<int>();
                            tempInfo.m_iScore = tempToken[i].SelectToken("evaluateScore").Value<int>();

                            Newtonsoft.Json.Linq.JToken tagToken = tempToken[i].SelectToken("evaluateTags");
                            for (int j = 0; j < tagToken.Count(); j++)
                            {
                                tempInfo.m_listTags.Add(tagToken[j].Value<string>());
                            }

                            Newtonsoft.Json.Linq.JToken commentToken = tempToken[i].SelectToken("commentList");
                            for (int j = 0; j < commentToken.Count(); j++)
                            {
                                RSShellData.UserComment tempItem = new RSShellData.UserComment();
                                tempItem.m_iId = commentToken[j].SelectToken("id").Value<int>();
                                tempItem.m_strEvaluateContent = commentToken[j].SelectToken("evaluateContent").Value<string>();
                                tempItem.m_iEvaluateSound = commentToken[j].SelectToken("evaluateSecond").Value<int>();
                                tempItem.m_strEvaluateTime = commentToken[j].SelectToken("evaluateTime").Value<string>();
                                tempInfo.m_listComments.Add(tempItem);
                            }

                            tempComment.m_listComments.Add(tempInfo);

                        }
                        // These values live at two levels: publisher flag and resInfoId under
                        // resCourseCommentDTO, the like and collect state directly under data.
                        tempComment.m_bPublic = j_obj.SelectToken("data.resCourseCommentDTO.isPublisher").Value<bool>();
                        tempComment.m_iresid = j_obj.SelectToken("data.resCourseCommentDTO.resInfoId").Value<int>();
                        tempComment.m_ibLiked = j_obj.SelectToken("data.isLike").Value<int>();
                        tempComment.m_iLikeNum = j_obj.SelectToken("data.likeNumber").Value<int>();
                        tempComment.m_iCollected = j_obj.SelectToken("data.isCollected").Value<int>();
                    }

                    // Picture URLs are copied as plain strings in server order.
                    tempToken = j_obj.SelectToken("data.picUrls");
                    if (tempToken != null)
                    {
                        m_HotRes.m_picUrls.Clear();
                        for (int i = 0; i < tempToken.Count(); i++)
                        {
                            m_HotRes.m_picUrls.Add(tempToken[i].Value<string>());
                        }
                    }

                    // The comment container is attached here, after the picture list, so a throw
                    // while reading pictures leaves m_HotRes without its comments.
                    m_HotRes.m_Comment = tempComment;
                    m_HotRes.m_coverUrl = j_obj.SelectToken("data.coverUrl").Value<string>();
                    m_HotRes.m_iresinfoid = j_obj.SelectToken("data.resInfoId").Value<int>();
                    m_HotRes.m_thirdAttachId = j_obj.SelectToken("data.thirdAttachId").Value<string>();
                    m_HotRes.m_thirdAttachPath = j_obj.SelectToken("data.thirdAttachPath").Value<string>();
                    // This shares one list object instead of copying it, so later changes through
                    // m_CourseComment also show in m_HotRes.m_Comment.
                    m_CourseComment.m_listComments = tempComment.m_listComments;
                   
                }
                else
                {
                    if (j_obj.ContainsKey("msgcode"))
                    {
                        if (j_obj["msgcode"].ToString().Contains("app_force_upgrade"))
                        {
                            (App.Current as App).AppController.OperateEvent(AppOperateEvent.AppCheckUpdataEvent, null);
                        }
                        else if (j_obj["msgcode"].ToString().Contains("auth_access_token_invalid") || j_obj["msgcode"].ToString().Contains("auth_access_token_empty"))
                        {
                            (App.Current as App).AppController.OperateEvent(AppOperateEvent.AppAccessTokenError, msg);
                        }
                    }
                }
                // Runs after either branch. On code 1 it yields the same list just assigned; on
                // any other code it points the comment list at the comment group of the m_HotRes
                // kept from an earlier call.
                m_CourseComment.m_listComments = m_HotRes.m_Comment.m_listComments;
            }
            catch
            {
                string temp = string.Empty;
            }
        }

        /// <summary>
        /// Reloads m_ListCommentTags, the list of tag strings offered when rating. It takes no
        /// parameters, so the server returns one shared tag set.
        /// </summary>
        public virtual void Get3ClassesCourseCommentTags() 
        {
            // Cleared before the request, so a failed call leaves no tags at all rather than the
            // previous set.
            m_ListCommentTags.Clear();
            string result = string.Empty;
            string url = RSShellData.g_UrlIQ3ClassesCourseCommentTags;
            try
            {
                RestClient client = new RestClient(url);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                // No form parameters are added; the request body carries only the headers'
                // context.
                result = client.Execute(request).Content;


                Newtonsoft.Json.Linq.JObject j_obj = new Newtonsoft.Json.Linq.JObject();
                j_obj = Newtonsoft.Json.Linq.JObject.Parse(result);

                int code = (int)j_obj["code"];
                string msg = j_obj["msg"].ToString();

                if (code == 1)
                {
                    // Here data itself is an array of strings, not an object, so each element is
                    // read directly with Value<string>.
                    Newtonsoft.Json.Linq.JToken tempToken = j_obj.SelectToken("data");
                    if (tempToken != null)
                    {
                        for (int i = 0; i < tempToken.Count(); i++)
                        {
                            // Tags are appended in server order with no duplicate check, so
                            // repeated server entries appear twice.
                            m_ListCommentTags.Add(tempToken[i].Value<string>());

                        }
                    }

                }
                else
                {
                    if (j_obj.ContainsKey("msgcode"))
                    {
                            if (j_obj["msgcode"].ToString().Contains("app_force_upgrade"))
                            {
                                (App.Current as App).AppController.OperateEvent(AppOperateEvent.AppCheckUpdataEvent, null);
                            }
                            else if (j_obj["msgcode"].ToString().Contains("auth_access_token_invalid") || j_obj["msgcode"].ToString().Contains("auth_access_token_empty"))
                            {
                                (App.Current as App).AppController.OperateEvent(AppOperateEvent.AppAccessTokenError, msg);
                            }
                    }
                }
            }
            catch
            {
                string temp = string.Empty;
            }
        }

        /// <summary>
        /// Result fields filled by the fetch methods above and below. Each is replaced or cleared
        /// only by its own method, and readers see whatever the last call left.
        /// </summary>
        public RSShellData.CourseInfo m_CourseInfo = new RSShellData.CourseInfo();
        public RSShellData.CourseContent m_CourseContent = new RSShellData.CourseContent();
        public RSShellData.SpeakerInfo m_SpeakerInfo = new RSShellData.SpeakerInfo();
        /// <summary>
        /// Filled by Get3ClassesCourseComment and also re-pointed by Get3ClassesHotRes, so its
        /// content depends on which of the two ran last.
        /// </summary>
        public RSShellData.CourseComment m_CourseComment = new RSShellData.CourseComment();
        /// <summary>
        /// Replaced as a whole by every successful Get3ClassesHotRes call.
        /// </summary>
        public RSShellData.HotOnlineRes m_HotRes = new RSShellData.HotOnlineRes();
        public RSShellData.LiveClassChatRecords m_ChatRecords = new RSShellData.LiveClassChatRecords();
        /// <summary>
        /// Tag strings filled by Get3ClassesCourseCommentTags, which both the comment fetch and the
        /// resource list fetch call first.
        /// </summary>
        public List<string> m_ListCommentTags = new List<string>();
        /// <summary>
        /// Filled by Get3ClassesCourseContentCommonForLivingPreView. Its m_strSourceId is the key
        /// sent by Get3ClassesShareLinkQRCodeUrl.
        /// </summary>
        public RSShellData.CourseContentCommon m_CourseCommonForLivingPreview = new RSShellData.CourseContentCommon();
        /// <summary>
        /// Set from the data field of a successful share-link reply and otherwise left as it was.
        /// </summary>
        public string m_ShareLinkQRCodeUrl;

        /// <summary>
        /// Loads the common course record used by the live-class preview, including host flag,
        /// status, start time, share address and videos, from the resInfoCommon object in the
        /// reply.
        /// </summary>
        public virtual void Get3ClassesCourseContentCommonForLivingPreView(int resId)
        {
            // Only the video list is cleared; the scalar preview fields keep earlier values until
            // a successful reply overwrites them one by one.
            m_CourseCommonForLivingPreview.m_listVideo.Clear();
            string result = string.Empty;
            string url = RSShellData.g_UrlIQ3ClassesCourseContentCommon;
            try
            {
                RestClient client = new RestClient(url);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddParameter("resInfoId", resId);
                result = client.Execute(request).Content;


                Newtonsoft.Json.Linq.JObject j_obj = new Newtonsoft.Json.Linq.JObject();
                j_obj = Newtonsoft.Json.Linq.JObject.Parse(result);

                int code = (int)j_obj["code"];
                string msg = j_obj["msg"].ToString();

                if (code == 1)
                {
                    // isHost is read as a bool; a reply that sends it as a number or text that
                    // Json.NET cannot turn into a bool throws here.
                    m_CourseCommonForLivingPreview.m_bSpeaker = j_obj.SelectToken("data.resInfoCommon.isHost").Value<bool>();
                    m_CourseCommonForLivingPreview.m_strSpeaker = j_obj.SelectToken("data.resInfoCommon.speaker").Value<string>();
                    m_CourseCommonForLivingPreview.m_strSourceId = j_obj.SelectToken("data.resInfoCommon.sourceId").Value<string>();
                    m_CourseCommonForLivingPreview.m_strCourseIntroduce = j_obj.SelectToken("data.resInfoCommon.introduce").Value<string>();
                    m_CourseCommonForLivingPreview.m_iCollected = j_obj.SelectToken("data.resInfoCommon.collected").Value<int>();
                    m_CourseCommonForLivingPreview.m_strCoverUrl = j_obj.SelectToken("data.resInfoCommon.coverUrl").Value<string>();
                    m_CourseCommonForLivingPreview.m_iLikeNumber = j_obj.SelectToken("data.resInfoCommon.likeNumber").Value<int>();
                    m_CourseCommonForLivingPreview.m_iresInfoId = j_obj.SelectToken("data.resInfoCommon.resInfoId").Value<int>();
                    m_CourseCommonForLivingPreview.m_iState = j_obj.SelectToken("data.resInfoCommon.status").Value<int>();
                    m_CourseCommonForLivingPreview.m_lTime = j_obj.SelectToken("data.resInfoCommon.beginTimeStamp").Value<long>();
                    m_CourseCommonForLivingPreview.m_strCourseName = j_obj.SelectToken("data.resInfoCommon.name").Value<string>();
                    m_CourseCommonForLivingPreview.m_strlivingNotice = j_obj.SelectToken("data.resInfoCommon.livingNotice").Value<string>();
                    m_CourseCommonForLivingPreview.m_strStartTime = j_obj.SelectToken("data.resInfoCommon.timeStr").Value<string>();
                    m_CourseCommonForLivingPreview.m_iCourseType = j_obj.SelectToken("data.resInfoCommon.courseType").Value<int>();
                    // shareUrl is stored for display, while the QR lookup uses m_strSourceId from
                    // a few lines above.
                    m_CourseCommonForLivingPreview.m_strShareUrl = j_obj.SelectToken("data.resInfoCommon.shareUrl").Value<string>();

                    // The video list sits inside resInfoCommon here, one level deeper than in the
                    // plain course content reply.
                    Newtonsoft.Json.Linq.JToken tempToken = j_obj.SelectToken("data.resInfoCommon.videoList");
                    if (tempToken != null)
                    {
                        for (int i = 0; i < tempToken.Count(); i++)
                        {
                            RSShellData.videoInfo tempInfo = new RSShellData.videoInfo();
                            tempInfo.m_iDuration = tempToken[i].SelectToken("duration").Value<int>();
                            tempInfo.m_iResInfoId = tempToken[i].SelectToken("resInfoId").Value<int>();
                            tempInfo.m_iSize = tempToken[i].SelectToken("size").Value<int>();
                            tempInfo.m_iVideoId = tempToken[i].SelectToken("videoId").Value<int>();
                            tempInfo.m_strVideoName = tempToken[i].SelectToken("videoName").Value<string>();
                            tempInfo.m_iVideoOrder = tempToken[i].SelectToken("videoOrder").Value<int>();
                            tempInfo.m_strVideoPlayPath = tempToken[i].SelectToken("thirdAttachPath").Value<string>();
                            m_CourseCommonForLivingPreview.m_listVideo.Add(tempInfo);
                        }

                    }
                }
                else
                {
                    if (j_obj.ContainsKey("msgcode"))
                    {
                        if (j_obj["msgcode"].ToString().Contains("app_force_upgrade"))
                        {
                            (App.Current as App).AppController.OperateEvent(AppOperateEvent.AppCheckUpdataEvent, null);
                        }
                        else if (j_obj["msgcode"].ToString().Contains("auth_access_token_invalid") || j_obj["msgcode"].ToString().Contains("auth_access_token_empty"))
                        {
                            (App.Current as App).AppController.OperateEvent(AppOperateEvent.AppAccessTokenError, msg);
                        }
                    }
                }
            }
            catch
            {
                string temp = string.Empty;
            }

        }

        /// <summary>
        /// Editable publish data for one course, filled by Get3ClassesPublishInfo and passed back
        /// in edited form to Set3ClassesPublishInfo.
        /// </summary>
        public RSShellData.PublishInfo m_PublishInfo = new RSShellData.PublishInfo();
        /// <summary>
        /// Loads the publish form of course resId: it keeps the raw data token for a later save,
        /// and copies name, cover, introduction, videos and courseware into m_PublishInfo.
        /// </summary>
        public virtual void Get3ClassesPublishInfo(int resId)
        {
            // Both lists are cleared before the request, so a failure leaves them empty while the
            // scalar fields keep old values.
            m_PublishInfo.m_listVideo.Clear();
            m_PublishInfo.m_listFile.Clear();
            string result = string.Empty;
            string url = RSShellData.g_UrlIQ3ClassesGetPublishInfo;
            try
            {
                RestClient client = new RestClient(url);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddParameter("resInfoId", resId);
                result = client.Execute(request).Content;


                Newtonsoft.Json.Linq.JObject j_obj = new Newtonsoft.Json.Linq.JObject();
                j_obj = Newtonsoft.Json.Linq.JObject.Parse(result);

                int code = (int)j_obj["code"];
                string msg = j_obj["msg"].ToString();

                if (code == 1)
                {
                    // The whole data token is kept before any field is read, so even a reply that
                    // throws on a later field leaves m_PublishInfoJsondata ready for a save.
                    m_PublishInfoJsondata = j_obj.SelectToken("data");
                    m_PublishInfo.m_strCoverUrl = j_obj.SelectToken("data.coverUrl").Value<string>();
                    m_PublishInfo.m_strName = j_obj.SelectToken("data.name").Value<string>();
                    m_PublishInfo.m_strIntroduce = j_obj.SelectToken("data.introduce").Value<string>();
                    m_PublishInfo.m_iResInfoId = j_obj.SelectToken("data.resInfoId").Value<int>();

                    Newtonsoft.Json.Linq.JToken tempToken = j_obj.SelectToken("data.videoList");
                    if (tempToken != null)
                    {
                        for (int i = 0; i < tempToken.Count(); i++)
                        {
                            RSShellData.videoInfo tempInfo = new RSShellData.videoInfo();
                            tempInfo.m_iDuration = tempToken[i].SelectToken("duration").Value<int>();
                            tempInfo.m_iResInfoId = tempToken[i].SelectToken("resInfoId").Value<int>();
                            tempInfo.m_iSize = tempToken[i].SelectToken("size").Value<int>();
                            tempInfo.m_iVideoId = tempToken[i].SelectToken("videoId").Value<int>();
                            tempInfo.m_strVideoName = tempToken[i].SelectToken("videoName").Value<string>();
                            tempInfo.m_iVideoOrder = tempToken[i].SelectToken("videoOrder").Value<int>();
                            tempInfo.m_strVideoPlayPath = tempToken[i].SelectToken("thirdAttachPath").Value<string>();
                            m_PublishInfo.m_listVideo.Add(tempInfo);
                        }

                    }
                    // Courseware here uses attach-style keys; Set3ClassesPublishInfo writes the
                    // same keys back, so the two stay in step.
                    tempToken = j_obj.SelectToken("data.coursewareList");
                    if (tempToken != null)
                    {
                        for (int i = 0; i < tempToken.Count(); i++)
                        {
                            RSShellData.fileInfo tempInfo = new RSShellData.fileInfo();
                            tempInfo.m_iResInfoId = tempToken[i].SelectToken("resInfoId").Value<int>();
                            // The display name comes from "name" and the download address from
                            // "attachUrl", unlike the fileName and fileUrl keys of the course
                            // content reply.
                            tempInfo.m_strFileName = tempToken[i].SelectToken("name").Value<string>();
                            tempInfo.m_strFilePath = tempToken[i].SelectToken("attachUrl").Value<string>();
                            tempInfo.m_strFileType = tempToken[i].SelectToken("attachType").Value<string>();
                            tempInfo.m_strid = tempToken[i].SelectToken("attachId").Value<string>();
                            tempInfo.m_strFileSize = tempToken[i].SelectToken("attachSize").Value<string>();
                            m_PublishInfo.m_listFile.Add(tempInfo);
                        }

                    }
                }
                else
                {
                    if (j_obj.ContainsKey("msgcode"))
                    {
                        if (j_obj["msgcode"].ToString().Contains("app_force_upgrade"))
                        {
                            (App.Current as App).AppController.OperateEvent(AppOperateEvent.AppCheckUpdataEvent, null);
                        }
                        else if (j_obj["msgcode"].ToString().Contains("auth_access_token_invalid") || j_obj["msgcode"].ToString().Contains("auth_access_token_empty"))
                        {
                            (App.Current as App).AppController.OperateEvent(AppOperateEvent.AppAccessTokenError, msg);
                        }
                    }
                }
            }
            catch
            {
                string temp = string.Empty;
            }
        }

        /// <summary>
        /// Saves an edited publish form. It overwrites cover, name, introduction and the courseware
        /// list in the stored data token, posts the whole token as JSON, and returns the courseType
        /// read from it on success, or -1 on any failure.
        /// </summary>
        public virtual int Set3ClassesPublishInfo(RSShellData.PublishInfo info)
        {
            // Starts at -1 so every early throw, including a null m_PublishInfoJsondata when no
            // publish info was loaded yet, returns -1.
            int result1 = -1;
            try
            {
                // The cover is written under coverFile from m_strCover, a different key and field
                // from the coverUrl that the getter reads.
                m_PublishInfoJsondata["coverFile"] = info.m_strCover;
                m_PublishInfoJsondata["name"] = info.m_strName;
                m_PublishInfoJsondata["introduce"] = info.m_strIntroduce;
                // courseType is read before sending and only becomes the result if the server then
                // answers with code 1; a missing key throws and returns -1.
                result1 = m_PublishInfoJsondata["courseType"].Value<int>();
                // The array is taken from inside the stored token, so clearing and refilling it
                // changes m_PublishInfoJsondata itself, even when the later post fails.
                Newtonsoft.Json.Linq.JArray jArr = m_PublishInfoJsondata.SelectToken("coursewareList") as Newtonsoft.Json.Linq.JArray;
                // The whole courseware list is rebuilt from info, so a file absent from
                // info.m_listFile is removed from the saved form.
                jArr.Clear();
                for (int i = 0; i < info.m_listFile.Count(); i++)
                {
                    Newtonsoft.Json.Linq.JObject j_objtemp = new Newtonsoft.Json.Linq.JObject();
                    j_objtemp["attachId"] = info.m_listFile[i].m_strid;
                    j_objtemp["attachSize"] = info.m_listFile[i].m_strFileSize;
                    j_objtemp["attachType"] = info.m_listFile[i].m_strFileType;
                    j_objtemp["attachUrl"] = info.m_listFile[i].m_strFilePath;
                    // byteAttachSize carries the numeric size from m_iSize next to the text size
                    // in attachSize.
                    j_objtemp["byteAttachSize"] = info.m_listFile[i].m_iSize;
                    j_objtemp["name"] = info.m_listFile[i].m_strFileName;
                    j_objtemp["resInfoId"] = info.m_listFile[i].m_iResInfoId;
                    jArr.Add(j_objtemp);
                }
                string result = string.Empty;
                RestClient client = new RestClient(RSShellData.g_UrlIQ3ClassesSubmitPublishInfo);
                RestRequest request = new RestRequest(Method.POST);
                string param = "application/json";
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                // Unlike the form requests above, this one sends a JSON body, so the header
                // matches that.
                request.AddHeader("Content-Type", "application/json");
                // With ParameterType.RequestBody the first argument is taken as the content type
                // and the token as the body, so the whole edited data object goes out in one
                // request.
                request.AddParameter(param, m_PublishInfoJsondata, ParameterType.RequestBody);
                result = client.Execute(request).Content;
                Newtonsoft.Json.Linq.JObject j_obj = new Newtonsoft.Json.Linq.JObject();
                j_obj = Newtonsoft.Json.Linq.JObject.Parse(result);
                int code = (int)j_obj["code"];
                // Any code other than 1 turns the courseType result into -1; msgcode events are
                // not raised on this path.
                if (code != 1)
                {
                    result1 = -1;
                }
            }
            catch
            {
                result1 = -1;
            }
            return result1;
        }



        /// <summary>
        /// One flat list of every network-disk entry in a folder, gathered across all pages by
        /// Get3ClassesResNetDiskList.
        /// </summary>
        public List<RSShellData.NetDeskInfo> m_NetDeskPage = new List<RSShellData.NetDeskInfo>();
        /// <summary>
        /// Lists the network-disk folder strfolderId by requesting page after page of rows entries
        /// until the server's total is covered, appending every entry to m_NetDeskPage. rows should
        /// be above zero for the page count to reach total.
        /// </summary>
        public virtual void Get3ClassesResNetDiskList(int rows,string strfolderId)
        {
            string result = string.Empty;
            string url = RSShellData.g_UrlIQ3ClassesPublishResNetDeskList;

            // total starts at 0, so if the first request fails the loop condition is false and the
            // method ends after one try.
            int total = 0;
            int page = 0;
            m_NetDeskPage.Clear();

            // Each pass posts one page; with rows 20 and total 45, pages 1, 2 and 3 are fetched
            // because 20 and 40 are below 45 and 60 is not.
            do
            {
                // Pages are numbered from 1, so the increment before the first request sends page
                // 1.
                page++;
                RestClient client = new RestClient(url);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddParameter("page", page);
                request.AddParameter("rows", rows);
                request.AddParameter("orderBy", "create_time");
                // An empty fileName and create_time ordering ask for every entry in the folder,
                // sorted by creation time.
                request.AddParameter("fileName", "");
                request.AddParameter("folderId", strfolderId);

                try
                {
                    result = client.Execute(request).Content;


                    Newtonsoft.Json.Linq.JObject j_obj = new Newtonsoft.Json.Linq.JObject();
                    j_obj = Newtonsoft.Json.Linq.JObject.Parse(result);

                    // This reply has total at the top level and no code field, so success is
                    // judged only by whether total and rows parse.
                    total = int.Parse(j_obj["total"].ToString());

                    Newtonsoft.Json.Linq.JToken tempToken = j_obj.SelectToken("rows");
                    if (tempToken != null)
                    {
                        for (int i = 0; i < tempToken.Count(); i++)
                        {
                            RSShellData.NetDeskInfo tempInfo = new RSShellData.NetDeskInfo();

                            tempInfo.m_ifileSize = tempToken[i].SelectToken("fileSize").Value<int>();
                            tempInfo.m_ifileType = tempToken[i].SelectToken("fileType").Value<int>();
                            tempInfo.m_isDir = tempToken[i].SelectToken("isDir").Value<int>();
                            tempInfo.m_strfileExt = tempToken[i].SelectToken("fileExt").Value<string>();
                            tempInfo.m_strfileId = tempToken[i].SelectToken("id").Value<string>();
                            tempInfo.m_strfileName = tempToken[i].SelectToken("fileName").Value<string>();
                            tempInfo.m_strfilePath = tempToken[i].SelectToken("filePath").Value<string>();
                            tempInfo.m_strfileSizeStr = tempToken[i].SelectToken("fileSizeStr").Value<string>();
                            // treePath is split on '-', so "a-b-c" becomes the three parts a, b
                            // and c.
                            tempInfo.m_strtreePathArr = tempToken[i].SelectToken("treePath").Value<string>().Split('-');
                            m_NetDeskPage.Add(tempInfo);
                        }
                    }
                }
                catch
                {
                    // A failed page is skipped, total keeps its last value, and the loop moves on
                    // to the next page, so the list can have gaps.
                    string temp = string.Empty;
                }
            }
            while (page * rows < total);

        }

        /// <summary>
        /// Deletes one published video. id is an index into m_PublishInfo.m_listVideo, and the
        /// server is sent that entry's video id, so Get3ClassesPublishInfo must have filled the
        /// list first.
        /// </summary>
        public virtual void Delete3ClassesPublishVideo(int id)
        {
            string result = string.Empty;
            string url = RSShellData.g_UrlIQ3ClassesDeletePublishVideo;
            try
            {
                RestClient client = new RestClient(url);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                // An index outside the list throws here and is swallowed by the catch, so nothing
                // is sent.
                request.AddParameter("contentId", m_PublishInfo.m_listVideo[id].m_iVideoId);
                result = client.Execute(request).Content;


                Newtonsoft.Json.Linq.JObject j_obj = new Newtonsoft.Json.Linq.JObject();
                j_obj = Newtonsoft.Json.Linq.JObject.Parse(result);

                int code = (int)j_obj["code"];
                string msg = j_obj["msg"].ToString();

                // On success nothing else happens; m_PublishInfo.m_listVideo still holds the
                // deleted entry until the publish info is loaded again.
                if (code != 1)
                {
                    if (j_obj.ContainsKey("msgcode"))
                    {
                        if (j_obj["msgcode"].ToString().Contains("app_force_upgrade"))
                        {
                            (App.Current as App).AppController.OperateEvent(AppOperateEvent.AppCheckUpdataEvent, null);
                        }
                        else if (j_obj["msgcode"].ToString().Contains("auth_access_token_invalid") || j_obj["msgcode"].ToString().Contains("auth_access_token_empty"))
                        {
                            (App.Current as App).AppController.OperateEvent(AppOperateEvent.AppAccessTokenError, msg);
                        }
                    }
                }

            }
            catch
            {
                string temp = string.Empty;
            }
        }

        /// <summary>
        /// Looks up the QR-code address for sharing the course whose source id was loaded by the
        /// living-preview call, and stores it in m_ShareLinkQRCodeUrl.
        /// </summary>
        public virtual void Get3ClassesShareLinkQRCodeUrl()
        {
            string result = string.Empty;
            string url = RSShellData.g_UrlShareLinkQRUrl;

            try
            {
                RestClient client = new RestClient(url);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
     
                // The id sent is m_strSourceId from the preview record; if the preview was never
                // loaded it is whatever that field holds by default.
                request.AddParameter("id", m_CourseCommonForLivingPreview.m_strSourceId);
                result = client.Execute(request).Content;
            }
            catch (Exception)
            {
                result = string.Empty;

            }

            // An empty reply or a thrown request returns early and keeps the previous QR address.
            if (string.IsNullOrEmpty(result))
            {
                return;
            }

            Newtonsoft.Json.Linq.JObject j_obj = new Newtonsoft.Json.Linq.JObject();
            // Invalid JSON also returns early and keeps the previous address.
            try { j_obj = Newtonsoft.Json.Linq.JObject.Parse(result); } catch { return; }

            // These reads are outside any try, so a JSON reply without code or msg throws to the
            // caller.
            int code = (int)j_obj["code"];
            string msg = j_obj["msg"].ToString();

            if (code == 1)
            {
                // data is stored with ToString, so a plain string comes back as its text while an
                // object or array would come back as JSON text.
                m_ShareLinkQRCodeUrl = j_obj["data"].ToString();
            }
            else
            {
                if (j_obj.ContainsKey("msgcode"))
                {
                    if (j_obj["msgcode"].ToString().Contains("app_force_upgrade"))
                    {
                        (App.Current as App).AppController.OperateEvent(AppOperateEvent.AppCheckUpdataEvent, null);
                    }
                    else if (j_obj["msgcode"].ToString().Contains("auth_access_token_invalid") || j_obj["msgcode"].ToString().Contains("auth_access_token_empty"))
                    {
                        (App.Current as App).AppController.OperateEvent(AppOperateEvent.AppAccessTokenError, msg);
                    }
                }
            }


        }

        /// <summary>
        /// Loads a list of course resources into m_CourseResPageList, and for type 7 also into the
        /// image viewer keyed by resInfoId. The large default rows asks for everything in one page.
        /// </summary>
        public virtual void Get3ClassesCourseResInfoList( int type=7,int page = 1,int rows = 99999999,string sourceType= "CLASS_COMBINE_COURSE")
        {
            // Tags are refreshed first on every call, so this costs two requests.
            Get3ClassesCourseCommentTags();

            string result = string.Empty;
            string url = RSShellData.g_UrlIQ3ClassesResList;
            try
            {
                RestClient client = new RestClient(url);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddParameter("type", type);
                request.AddParameter("page", page);
                // With the default of 99999999 rows and page 1, a single request returns the whole
                // list.
                request.AddParameter("rows", rows);
                request.AddParameter("sourceType", sourceType);
                result = client.Execute(request).Content;


                Newtonsoft.Json.Linq.JObject j_obj = new Newtonsoft.Json.Linq.JObject();
                j_obj = Newtonsoft.Json.Linq.JObject.Parse(result);

                int code = (int)j_obj["code"];
                string msg = j_obj["msg"].ToString();

                if (code == 1)
                {
                    // Both collections are cleared only after a success code, so a failed fetch
                    // leaves the previous list visible.
                    m_CourseResImageListViewerInfo.m_CourseResPageList.Clear();
                    m_CourseResPageList.Clear();
                    Newtonsoft.Json.Linq.JToken jToken = j_obj.SelectToken("data.rows");
                    if (jToken != null)
                    {
                        for (int i = 0; i < jToken.Count(); i++)
                        {
                            RSShellData.HotOnlineRes tempInfo = new RSShellData.HotOnlineRes();
                            tempInfo.m_courseName = jToken[i].SelectToken("courseName").Value<string>();
                            tempInfo.m_coverUrl = jToken[i].SelectToken("coverUrl").Value<string>();
                            tempInfo.m_iresinfoid = jToken[i].SelectToken("resInfoId").Value<int>();
                            tempInfo.m_thirdAttachPath = jToken[i].SelectToken("thirdAttachPath").Value<string>();
                            tempInfo.m_thumbnailCoverUrl = jToken[i].SelectToken("thumbnailCoverUrl").Value<string>();
                            tempInfo.m_iResWidth = jToken[i].SelectToken("width").Value<int>();
                            tempInfo.m_iResHeight = jToken[i].SelectToken("height").Value<int>();
                            m_CourseResPageList.Add(tempInfo);
                            // Only for type 7 is each item also added to the viewer collection;
                            // other types fill just the flat list.
                            if(type==7)
                            {
                                // The viewer collection is keyed by resInfoId and holds the same
                                // HotOnlineRes objects as the flat list, so a change through one
                                // shows in the other.
                                m_CourseResImageListViewerInfo.m_CourseResPageList.Add(tempInfo.m_iresinfoid, tempInfo);
                            }
                        }
                    }
                }
                else
                {
                    if (j_obj.ContainsKey("msgcode"))
                    {
                        if (j_obj["msgcode"].ToString().Contains("app_force_upgrade"))
                        {
                            (App.Current as App).AppController.OperateEvent(AppOperateEvent.AppCheckUpdataEvent, null);
                        }
                        else if (j_obj["msgcode"].ToString().Contains("auth_access_token_invalid") || j_obj["msgcode"].ToString().Contains("auth_access_token_empty"))
                        {
                            (App.Current as App).AppController.OperateEvent(AppOperateEvent.AppAccessTokenError, msg);
                        }
                    }
                }
            }
            catch
            {
                string temp = string.Empty;
            }
        }

        /// <summary>
        /// Resources in server order, filled by Get3ClassesCourseResInfoList for any type.
        /// </summary>
        public List<RSShellData.HotOnlineRes> m_CourseResPageList = new List<RSShellData.HotOnlineRes>();
        /// <summary>
        /// Viewer data whose m_CourseResPageList holds the type 7 resources by resInfoId; it is
        /// cleared on every successful list fetch, whatever the type.
        /// </summary>
        public RSShellData.HotOnlineResImageListViewer m_CourseResImageListViewerInfo = new RSShellData.HotOnlineResImageListViewer();
    }
}
