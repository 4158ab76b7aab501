using System;
using System.Windows;

namespace MivaTro
{
    class MainApp
    {
        public static string g_appId;
        public static string g_channelId ;
        public static string g_userId;
        public static string g_nonce;
        public static string g_timeStamp;
        public static string g_token;
        public static string g_gslb;
        public static string g_IMtoken;
        public static string g_IMUserID;

        public static string g_AccessToken = string.Empty;
        public static string g_RoomID = null;
         public static int g_iSelectUrl = -1;//0:华为云  1：阿里云
        public static string g_IMRoomID = null;

        public static string strApptype = "AliRtc";
        public static bool g_bJYLive = false;

         
        [STAThread]
        public static void Main(string[] args)
        {
              if (args.Length == 2)
            {
                g_iSelectUrl = int.Parse(args[1]);//0中国-海外-华为云：0，阿里：1；2：旁路中国-海外华为(access_token有用)
                     
            }
              else if (args.Length == 12)
              {
                  g_iSelectUrl = int.Parse(args[0]);//0中国-海外-华为云：0，阿里：1；2：旁路中国-海外华为(access_token有用)
                  g_AccessToken = args[1];

                  g_appId = args[2];
                  g_channelId = args[3];
                  g_userId = args[4];
                  g_nonce = args[5];
                  g_timeStamp = args[6];
                  g_token = args[7];
                  g_gslb = args[8];
                  g_RoomID = args[9];
                  g_IMtoken = args[10];
                  g_IMUserID = args[11];


                  strApptype = "AliRtc";


              }
              else if (args.Length > 12)
              {
                  g_iSelectUrl = int.Parse(args[0]);//0中国-海外-华为云：0，阿里：1；2：旁路中国-海外华为(access_token有用)
                  g_AccessToken = args[1];

                  g_appId = args[2];
                  g_channelId = args[3];
                  g_userId = args[4];
                  g_nonce = args[5];
                  g_timeStamp = args[6];
                  g_token = args[7];
                  g_gslb = args[8];

                  g_RoomID = args[9];
                  g_IMtoken = args[10];
                  g_IMUserID = args[11];


                  g_bJYLive = true;
                  strApptype = "AliRtc";          
              }

            App app = new App();
            app.InitializeComponent();
            app.Run();
        }
    }
}
