/*
 * Static HTTP helpers that pick a server base address and call the classroom backend for one room.
 * The base address comes from MainApp.g_bJYLive together with MainApp.g_iSelectUrl, and
 * g_strServerUrl, when set, takes the place of two of the three choices. Each call POSTs either
 * form fields or a JSON body through MyRestClient, then reads a JSON reply whose "code" is 1 on
 * success, with "msg" and "data" beside it. Results go into static fields of RSShellData and
 * MainApp, not return values, except where a method returns a flag, code or string. Some calls run
 * on new threads and one chains into the next; failures are caught and end quietly with a default
 * result.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Windows;
using System.Net.Sockets;

using MivaTro;
using Newtonsoft.Json.Linq;
using RestSharp;
using MivaTro.DerivedClass;

namespace MivaTro
{
   public  class RSHttpIO
    {
        // 服务器地址设置：非空时替代按g_iSelectUrl选出的地址
        public static string g_strServerUrl = null;

        /// <summary>
        /// Returns one of three addresses per g_bJYLive state, chosen by g_iSelectUrl 0, 1 or 2.
        /// Unlike the two getters below, it does not consult g_strServerUrl. Any other index falls
        /// through to the same address as index 0 with g_bJYLive false, whatever that flag holds.
        /// </summary>
        public   static string  GetIQUrl()
        {
            if (false == MainApp.g_bJYLive)
            {
                if (MainApp.g_iSelectUrl == 0) return "https://gateway.cloudclass.example";
                else if (MainApp.g_iSelectUrl == 1) return "http://gateway-dev.devclass.example";
                else if (MainApp.g_iSelectUrl == 2) return "http://gateway-test.devclass.example";
            }
            else
            {
                if (MainApp.g_iSelectUrl == 0) return "https://tcgateway.cloudclass.example";
                else if (MainApp.g_iSelectUrl == 1) return "http://tcgateway-dev.devclass.example";
                else if (MainApp.g_iSelectUrl == 2) return "http://tcgateway-test.devclass.example";
            }   

            return "https://gateway.cloudclass.example";
        }

        /// <summary>
        /// Base address for every /apps/interaction call in this class. A non-empty g_strServerUrl
        /// wins over both flags; otherwise g_bJYLive picks a set and g_iSelectUrl 0–2 picks within
        /// it. An index such as 3 returns the g_bJYLive-false index 0 address even when g_bJYLive
        /// is true.
        /// </summary>
        public static string GetIQThreeClasssUrl()
        {
            if (!string.IsNullOrEmpty(g_strServerUrl)) return g_strServerUrl;
            if (false == MainApp.g_bJYLive)
            {
                if (MainApp.g_iSelectUrl == 0) return "https://ccgateway.cloudclass.example";
                else if (MainApp.g_iSelectUrl == 1) return "http://ccgateway-dev.devclass.example";
                else if (MainApp.g_iSelectUrl == 2) return "http://ccgateway-test.devclass.example";
            }
            else
            {
                if (MainApp.g_iSelectUrl == 0) return "https://tcgateway.cloudclass.example";
                else if (MainApp.g_iSelectUrl == 1) return "http://tcgateway-dev.devclass.example";
                else if (MainApp.g_iSelectUrl == 2) return "http://tcgateway-test.devclass.example";
            }

            return "https://ccgateway.cloudclass.example";
        }

        /// <summary>
        /// Base address for the socket-connect lookup, with the same g_strServerUrl override first.
        /// Index 0 gives one address in both g_bJYLive branches, so that flag only changes the
        /// result for index 2.
        /// </summary>
        public static string GetIMUrl()
        {
            if (!string.IsNullOrEmpty(g_strServerUrl)) return g_strServerUrl;
            if (false == MainApp.g_bJYLive)
            {
                if (MainApp.g_iSelectUrl == 0) return "https://socket.cloudclass.example";
                else if (MainApp.g_iSelectUrl == 1) return "http://203.0.113.10:7901";
                else if (MainApp.g_iSelectUrl == 2) return "http://203.0.113.10:7902";
            }
            else
            {
                if (MainApp.g_iSelectUrl == 0) return "https://socket.cloudclass.example";
                else if (MainApp.g_iSelectUrl == 1) return "http://203.0.113.10:7901";
                else if (MainApp.g_iSelectUrl == 2) return "http://203.0.113.10:7901";
            }

            return "https://socket.cloudclass.example";
        }

        /// <summary>
        /// Fire-and-forget: the caller gets control back at once and has no signal for when, or
        /// whether, RSShellData.QRImageUrl was set.
        /// </summary>
        public static void GetQRCodeImage()
        {
            var url = GetIQThreeClasssUrl() + "/apps/interaction/iaConfig/getPosterUrl";

            string strRet = string.Empty;

            Thread thread = new Thread(() =>
            {
                try
                {
                    Win32Api.OutputDebugString("GetQRCodeImage;::start");

                    var client = new MyRestClient(url);
                    var request = new MyRestRequest(Method.POST);
                    request.AddParameter("id", MainApp.g_RoomID); // adds to POST or URL querystring based on Method

                    IRestResponse response = client.Execute(request);
                    strRet = response.Content;
                    JObject JObj = new JObject();
                    // A network failure, a reply that is not JSON or a missing "msg" throws here
                    // and lands in the catch, which only logs and leaves QRImageUrl as it was.
                    JObj = JObject.Parse(strRet);
                    int iret = (int)JObj["code"];
                    string strMsg = JObj["msg"].ToString();

                    // Only a code of 1 updates the stored image address.
                    if (iret == 1)
                    {
                        string s = JObj["data"].ToString();
                        RSShellData.QRImageUrl = s;
                    }
                }
                catch
                {
                    Win32Api.OutputDebugString("GetQRCodeImage error");
                }
            });

            thread.Start();
        }


        /// <summary>
        /// Runs on the calling thread and blocks until the request returns; the reply is never
        /// inspected, and any exception is swallowed.
        /// </summary>
        public static void EndLiving()
        {
            string strUrl = RSHttpIO.GetIQThreeClasssUrl() + "/apps/interaction/iaRecordedHost/liveUpdateTranscribeTime";

            string strRet = string.Empty;

            try
            {
                var client = new MyRestClient(strUrl);
                var request = new MyRestRequest(Method.POST);
                request.AddParameter("id", Convert.ToString(MainApp.g_RoomID)); // adds to POST or URL querystring based on Method

                // The end time is the local clock in yyyy-MM-dd HH:mm:ss form, sent alongside the
                // start time kept in RSShellData.g_strLiveStartTime.
                string timeEnd = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                request.AddParameter("transcribeEndTimeZh", timeEnd);
                request.AddParameter("transcribeBeginTimeZh", RSShellData.g_strLiveStartTime);

                IRestResponse response = client.Execute(request);
                strRet = response.Content;


            }
            catch (Exception ex)
            {
                strRet = string.Empty;
            }
        }


        /// <summary>
        /// Sends the room id and the collected chat array as one JSON body and returns true only
        /// when the reply parses and carries code 1.
        /// </summary>
        public static bool  EndLivingSendChatsInfo()
        {
            string strUrl = RSHttpIO.GetIQThreeClasssUrl() + "/apps/interaction/iaRecordedHost/bindLiveRes";

            string strRet = string.Empty;

            try
            {
                var client = new MyRestClient(strUrl);
                var request = new MyRestRequest(Method.POST);
               
                string strContentType = "application/json";

                JObject SendInfo = new JObject();

                SendInfo["iaId"] = MainApp.g_RoomID;
                SendInfo["resChatRecordDTOS"] = RSShellData.g_chatJsonArr;

                string strjson = SendInfo.ToString();

                // With ParameterType.RequestBody the parameter name serves as the body's content
                // type, so the JSON object goes out as the request body instead of a form field.
                request.AddParameter(strContentType, SendInfo, ParameterType.RequestBody);
                request.AddHeader("Content-Type", strContentType);

                IRestResponse response = client.Execute(request);
                strRet = response.Content;

            }
            catch (Exception ex)
            {
                strRet = string.Empty;
            }


            // An empty reply, including the one left by a caught exception, counts as failure.
            if (string.IsNullOrEmpty(strRet))
            {
                return false;
            }

            JObject JObj = new JObject();
            int iret;
            try
            {
                JObj = JObject.Parse(strRet);
                // A reply without "code" or "msg" throws and is treated as failure rather than
                // success.
                iret = (int)JObj["code"];
                string strMsg = JObj["msg"].ToString();
            }
            catch
            {
                return false;
            }

            if (iret == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Sends the three live counters from RSShellData and, on code 1, fills
        /// RSShellData.g_EndingShowInfo from the reply's data object.
        /// </summary>
        public static void GetEndingInfo()
        {
            string strUrl = RSHttpIO.GetIQThreeClasssUrl() + "/apps/interaction/iaRecord/getTeachCountInfo";

            string strRet = string.Empty;

            try
            {
                var client = new MyRestClient(strUrl);
                var request = new MyRestRequest(Method.POST);
                request.AddParameter("id", MainApp.g_RoomID); // adds to POST or URL querystring based on Method
                request.AddParameter("likeNum", RSShellData.g_iLikesCount.ToString());
                request.AddParameter("giftNum", RSShellData.g_iGiftCount.ToString());
                request.AddParameter("topNum", RSShellData.g_iLivePopularityCount.ToString());
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");

                IRestResponse response = client.Execute(request);
                strRet = response.Content;

            }
            catch (Exception ex)
            {
                strRet = string.Empty;
            }

            if (string.IsNullOrEmpty(strRet))
            {
                return;
            }

            try
            {
                JObject JObj = new JObject();
                JObj = JObject.Parse(strRet);
                int iret = (int)JObj["code"];
                string strMsg = JObj["msg"].ToString();

                if (iret == 1)
                {
                    // The fields are assigned in order, so if a later key such as "rate" is
                    // missing the exception leaves courseCount already updated and the rest
                    // unchanged.
                    RSShellData.g_EndingShowInfo.iLiveClassCount = (int)JObj["data"]["courseCount"];
                    RSShellData.g_EndingShowInfo.strRanking = JObj["data"]["rate"].ToString();
                    RSShellData.g_EndingShowInfo.strLikesCount = JObj["data"]["likeNum"].ToString();
                    RSShellData.g_EndingShowInfo.strGiftCount = JObj["data"]["giftNum"].ToString();
                    RSShellData.g_EndingShowInfo.strPopularity = JObj["data"]["popularityRanks"].ToString();

                }
            }
            catch
            {
                return;
            }


        }




        //// 发送提示内容
        public static int SendNotice( string str )
        {
            // Returns the server's code unchanged, or -1 when there is no reply or it cannot be
            // read, so a server code of -1 looks the same as a failure.
            string strUrl = RSHttpIO.GetIQThreeClasssUrl() + "/apps/interaction/iaRecord/updateNoticeInfo";

            string strRet = string.Empty;

            try
            {
                var client = new MyRestClient(strUrl);
                var request = new MyRestRequest(Method.POST);
                request.AddParameter("id", MainApp.g_RoomID); // adds to POST or URL querystring based on Method
                request.AddParameter("resInfo", str);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");

                IRestResponse response = client.Execute(request);
                strRet = response.Content;

            }
            catch (Exception ex)
            {
                strRet = string.Empty;
            }

            if (string.IsNullOrEmpty(strRet))
            {
                return -1;
            }

            JObject JObj = new JObject();
            int iret;
            try
            {
                JObj = JObject.Parse(strRet);
                iret = (int)JObj["code"];
                string strMsg = JObj["msg"].ToString();
            }
            catch
            {
                return -1;
            }

            return iret; 
         
        }


        /// <summary>
        /// Loads the teacher id and name for MainApp.g_RoomID into RSShellData.g_LiveRoomInfo,
        /// running synchronously.
        /// </summary>
        public static bool GetUserInfoByID()
        {
            string strUrl = RSHttpIO.GetIQThreeClasssUrl() + "/apps/interaction/iaConfig/get";

            string strRet = string.Empty;

            try
            {
                var client = new MyRestClient(strUrl);
                var request = new MyRestRequest(Method.POST);
                request.AddParameter("id", MainApp.g_RoomID); // adds to POST or URL querystring based on Method
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");

                IRestResponse response = client.Execute(request);
                strRet = response.Content;

            }
            catch (Exception ex)
            {
                strRet = string.Empty;
            }



            if (string.IsNullOrEmpty(strRet))
            {
                return false;
            }

            // 检查返回数据的有效性

            JObject JObj = new JObject();
            int iret;
            try
            {
                JObj = JObject.Parse(strRet);
                iret = (int)JObj["code"];
                string strMsg = JObj["msg"].ToString();

                Win32Api.OutputDebugString(strMsg);

                // The room info is written only for code 1, yet the result below is true for any
                // positive code: a code of 2 returns true with g_LiveRoomInfo left unchanged.
                if (iret == 1)
                {
                    RSShellData.g_LiveRoomInfo.RoomID = MainApp.g_RoomID;
                    RSShellData.g_LiveRoomInfo.UserID = JObj["data"]["teacherId"].ToString();
                    RSShellData.g_LiveRoomInfo.UserName = JObj["data"]["teacherName"].ToString();
                }
            }
            catch
            {
                return false;
            }

            if (iret > 0)
            {
                return true;
            }
            else
            {
                return false;
            }



        }


        /// <summary>
        /// Same request as GetUserInfoByID but only returns the name; every failure path, and any
        /// code other than 1, returns the default "Teacher".
        /// </summary>
        public static string GetUserNameByID()
        {
            string strUrl = RSHttpIO.GetIQThreeClasssUrl() + "/apps/interaction/iaConfig/get";

            string strRet = string.Empty;

            string strUserName = "Teacher";

            try
            {
                var client = new MyRestClient(strUrl);
                var request = new MyRestRequest(Method.POST);
                request.AddParameter("id", MainApp.g_RoomID); // adds to POST or URL querystring based on Method
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");

                IRestResponse response = client.Execute(request);
                strRet = response.Content;

            }
            catch (Exception ex)
            {
                strRet = string.Empty;
                return strUserName; //exception return
            }



            if (string.IsNullOrEmpty(strRet))
            {
                return strUserName;
            }

            // 检查返回数据的有效性

            try
            {
                JObject JObj = new JObject();
                JObj = JObject.Parse(strRet);
                int iret = (int)JObj["code"];
                string strMsg = JObj["msg"].ToString();

                Win32Api.OutputDebugString(strMsg);

                if (iret == 1)
                {
                    strUserName = JObj["data"]["teacherName"].ToString();
                }
            }
            catch
            {
                return strUserName;
            }


            return strUserName;
        }


        /// <summary>
        /// Runs the name lookup on a new thread; on code 1 it stores the name and then starts the
        /// IM lookup, so g_AliLiveRoomInfo gets its name before the IM fields and the socket
        /// command are sent.
        /// </summary>
        public static void  GetUserNameByIDAsync()
        {


            Thread thread = new Thread(() =>
            {

                string strUrl = RSHttpIO.GetIQThreeClasssUrl() + "/apps/interaction/iaConfig/get";

                string strRet = string.Empty;

                string strUserName = "Teacher";


                try
                {
                    var client = new MyRestClient(strUrl);
                    var request = new MyRestRequest(Method.POST);
                    request.AddParameter("id", MainApp.g_RoomID); // adds to POST or URL querystring based on Method
                    request.AddHeader("Content-Type", "application/x-www-form-urlencoded");

                    IRestResponse response = client.Execute(request);
                    strRet = response.Content;

                }
                catch (Exception ex)
                {
                    strRet = string.Empty;
                    return; //exception return
                }



                if (string.IsNullOrEmpty(strRet))
                {
                    return;
                }

                // 检查返回数据的有效性

                try
                {
                    JObject JObj = new JObject();
                    JObj = JObject.Parse(strRet);
                    int iret = (int)JObj["code"];
                    string strMsg = JObj["msg"].ToString();


                    if (iret == 1)
                    {
                        strUserName = JObj["data"]["teacherName"].ToString();

                        RSShellData.g_AliLiveRoomInfo.UserName = strUserName;
                        Win32Api.OutputDebugString("username:" + strUserName);
                        // Starts yet another thread with MainApp.g_IMtoken; this lambda ends right
                        // after, without waiting for it.
                        GetIMChatRoomInfoAsync(MainApp.g_IMtoken);
                    }
                }
                catch
                {
                    return;
                }




            });

            thread.Start();
        }


        /// <summary>
        /// Asks the IM server where to connect with the given token, splits the reply into host and
        /// port on RSShellData.g_AliLiveRoomInfo and sends the whole record to the socket client.
        /// </summary>
        public static void  GetIMChatRoomInfoAsync( string token )
        {
     
            Thread thread = new Thread(() =>
            {

                string strRet = string.Empty;

                string strUrl = RSHttpIO.GetIMUrl() + "/base/socketServer/getConnectUri";
                try
                {
                    var client = new MyRestClient(strUrl);
                    var request = new MyRestRequest(Method.POST);
                    request.AddParameter("connectToken", token); // adds to POST or URL querystring based on Method

                    IRestResponse response = client.Execute(request);
                    strRet = response.Content;

                    JObject JObj = new JObject();
                    JObj = JObject.Parse(strRet);
                    int iret = (int)JObj["code"];
                    string strMsg = JObj["msg"].ToString();

                    // If "data" itself is missing, indexing it throws and the catch ends the
                    // thread; a missing tcpUri key skips the block.
                    if (iret == 1 && null!= JObj["data"]["tcpUri"])
                    {
                        string s1 = JObj["data"]["tcpUri"].ToString();

                        int index1 = s1.LastIndexOf("/") + 1;
                        int index2 = s1.LastIndexOf(":");

                        RSShellData.g_AliLiveRoomInfo.IMIP = s1.Substring(index1, index2 - index1);
                        // A port that is not an integer throws here after IMIP is already set, and
                        // no socket command is sent.
                        RSShellData.g_AliLiveRoomInfo.IMPort = int.Parse(s1.Substring(index2 + 1));

                        (System.Windows.Application.Current as App).MainController.m_SockClient.SendSocketCmd("#RS#ALRMIF",
                                       RSShellData.g_AliLiveRoomInfo);
                    }
                }
                catch
                {
                    strRet = string.Empty;
                }
               
            });

            thread.Start();
        }


        /// <summary>
        /// Synchronous counterpart of GetIMChatRoomInfoAsync that returns the raw tcpUri text, or
        /// null on any failure or missing key, and stores nothing.
        /// </summary>
        public static string GetIMChatRoomInfo(  string token )
        {


            string strRet = string.Empty;

            string url = null;

            string strUrl = RSHttpIO.GetIMUrl() + "/base/socketServer/getConnectUri";
            try
            {
                var client = new MyRestClient(strUrl);
                var request = new MyRestRequest(Method.POST);
                request.AddParameter("connectToken", token); // adds to POST or URL querystring based on Method

                IRestResponse response = client.Execute(request);
                strRet = response.Content;

                JObject JObj = new JObject();
                JObj = JObject.Parse(strRet);
                int iret = (int)JObj["code"];
                string strMsg = JObj["msg"].ToString();

                if (iret == 1 && null != JObj["data"]["tcpUri"])
                {
                     url = JObj["data"]["tcpUri"].ToString();
                }
            }
            catch
            {
                strRet = string.Empty;
            }

            return url;
        }

        /////获取互动学堂接口token---阿里方式
        public static void GetApiInfo( string id )
        {

            // Runs synchronously; on code 1 it may set RSShellData.g_AliLiveRoomInfo.IMToken and
            // MainApp.g_IMRoomID from the reply for room id.
            string strRet = string.Empty;

            string strUrl = RSHttpIO.GetIQThreeClasssUrl() + "/apps/interaction/iaConfig/getLivingParam";

            try
            {
                var client = new MyRestClient(strUrl);
                var request = new MyRestRequest(Method.POST);
                request.AddParameter("iaId", id); // adds to POST or URL querystring based on Method

                IRestResponse response = client.Execute(request);
                strRet = response.Content;

                JObject JObj = new JObject();
                JObj = JObject.Parse(strRet);
                int iret = (int)JObj["code"];
                string strMsg = JObj["msg"].ToString();

                if (iret == 1)
                {
                    // Both keys must be present before type is read; otherwise the token is left
                    // as it was and only roomId below is considered.
                    if (null != JObj["data"]["type"] && null != JObj["data"]["dynamicParameter"])
                    {
                        int  i = JObj["data"]["type"].Value<int>();
                        ////iamPlayer
                        if (i == 2)
                        {
                            JObject JDynpara = new JObject();

                            // dynamicParameter holds JSON text, so it is parsed a second time;
                            // text that is not JSON throws and the catch also skips the roomId
                            // step.
                            JDynpara = JObject.Parse(JObj["data"]["dynamicParameter"].ToString());

                            // Types 2 and 1 are handled the same way: the "paper" value becomes
                            // the IM token only when that property exists, and other types leave
                            // the token untouched.
                            if( null != JDynpara.Property("paper") )
                                RSShellData.g_AliLiveRoomInfo.IMToken = JDynpara["paper"].ToString();
                        }

                        /////iclass 
                        if (i == 1)
                        {
                            JObject JDynpara = new JObject();

                            JDynpara = JObject.Parse(JObj["data"]["dynamicParameter"].ToString());

                            if (null != JDynpara.Property("paper"))
                                RSShellData.g_AliLiveRoomInfo.IMToken = JDynpara["paper"].ToString();

                        }
                    }

                    // roomId is stored for any type, but only when the reply's code is 1.
                    if (null != JObj["data"]["roomId"])
                    {
                        //互动的房间号，连接socket需要用
                        MainApp.g_IMRoomID = JObj["data"]["roomId"].ToString();
                    }

                }
            }
            catch
            {
                strRet = string.Empty;
            }
        }

    }



















}
