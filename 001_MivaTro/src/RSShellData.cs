/*
 * Fixed byte layouts and process-wide static state shared with the native streaming shell. Each
 * nested struct is the marshalled form of one message. RSSocketClient sends them as bytes through
 * StructToBytes and rebuilds MivaTroDevCheck and RSChatRetInfo from received frames. The static
 * g_ fields hold the single shared copy of this data. The socket reader thread writes g_devinfo
 * and g_ChatRetInfo first and only then invokes the main controller on the UI thread, so the
 * controller always reads values that are already set.
 */
using System;
using System.Runtime.InteropServices;
using NAudio.Wave;
using OpenCvSharp.Extensions;
using OpenCvSharp;
using NAudio.CoreAudioApi;
using System.Windows;
using System.Net.Sockets;
using System.Windows.Interop;
using MivaTro.Model;
using Newtonsoft.Json;
using System.Windows.Controls;
using Newtonsoft.Json.Linq;
namespace MivaTro
{
    public class RSShellData : NotificationBase
    {
        public struct RSLiveStreamhWnd
        {
            public IntPtr MainChannelWin;
            public IntPtr AuxChannelWin;
        };
        /// <summary>
        /// There is no StructLayout attribute, so the defaults apply: sequential layout with ANSI
        /// characters. Each string is an inline 256-byte buffer, 768 bytes in all.
        /// </summary>
        public struct MivaTroInfo
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string RoomID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string UserName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string UserID;
        };
        public struct MivaTroDevCheck
        {
            /// <summary>
            /// UnmanagedType.Bool marshals each flag as a 4-byte Win32 BOOL, so the struct is 16
            /// bytes; a received payload shorter than that produces no struct.
            /// </summary>
            [MarshalAs(UnmanagedType.Bool)]
            public bool bDesktop;
            [MarshalAs(UnmanagedType.Bool)]
            public bool bCamera;
            [MarshalAs(UnmanagedType.Bool)]
            public bool bOutCamera;
            [MarshalAs(UnmanagedType.Bool)]
            public bool bAudio;
        };
        public struct RSSelectDeviceIndex
        {
            public int CameraIndex;
            public int MicPhoneIndex;
        };
        /// <summary>
        /// The Unicode char set makes cMessage an inline buffer of 1024 UTF-16 characters (2048
        /// bytes), placed after the 4-byte iMode.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct RSLiveIMInfo
        {
            public int iMode;    // 0 准备直播 1 停止直播
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
            public string cMessage;
        };
        public struct RSLiveWindowshWnd
        {
            public IntPtr DesktopWin;
            public IntPtr CameraWin;
            public IntPtr OutCameraWin;
            [MarshalAs(UnmanagedType.Bool)]
            public bool bPlay;
        };
        public struct RSLiveExcludedWindowshWnd
        {
            public IntPtr DesktopWin;
            public IntPtr CameraWin;
            public IntPtr OutCameraWin;
            public IntPtr MainToolWin;
            public IntPtr DiscussionWin;
            public IntPtr ToolBarWin;
            public IntPtr ToolMenuWin;
        };
        /// <summary>
        /// The two IntPtr fields follow nine ints, so Marshal.SizeOf is 44 bytes in a 32-bit
        /// process and 56 in a 64-bit one, after alignment padding.
        /// </summary>
        public struct RSLiveStreamMixerInfo
        {
            public int LiveMode;
            public int MainChannelWinX;
            public int MainChannelWinY;
            public int MainChannelWinW;
            public int MainChannelWinH;
            public int AuxChannelWinX;
            public int AuxChannelWinY;
            public int AuxChannelWinW;
            public int AuxChannelWinH;
            public IntPtr mainWin;
            public IntPtr srcWin;

        };
        /// <summary>
        /// Eleven 256-byte ANSI strings followed by IMPort make a 2820-byte block.
        /// </summary>
        public struct RSAliLiveRoomInfo
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string ChannelID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string AppID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string UserID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string Nonce;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string TimeStamp;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string Token;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string GSLB;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string UserName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string IMToken; //for IM
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string IMUserID;  //for IM
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string IMIP;
            public int IMPort;
        };
        public struct RSSDKInfo
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string AppID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string AppSign;
        };
        /// <summary>
        /// Both fields are raw byte arrays, so the Unicode char set does not affect them, and the
        /// struct is 306 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct RSChatRetInfo
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256, ArraySubType = UnmanagedType.I1)]
            public byte[] message;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50, ArraySubType = UnmanagedType.I1)]
            public byte[] userName;
        };
        public static string QRImageUrl { get; set; }
        /// <summary>
        /// Holds the last device check reported by the shell; the reader thread writes it just
        /// before MainController.GetCheckDevReturn runs on the UI thread.
        /// </summary>
        public static MivaTroDevCheck g_devinfo;
        public static RSSelectDeviceIndex g_devIndex;
        public static RSLiveWindowshWnd g_ShowWinHWNDinfo;
        public static RSLiveExcludedWindowshWnd g_ExincludedShowWinHWNDinfo;
        public static RSLiveStreamhWnd g_LiveStreamWin;
        public static RSLiveStreamMixerInfo g_LiveMixerStreamInfo;
        public static MivaTroInfo g_LiveRoomInfo;
        public static RSAliLiveRoomInfo g_AliLiveRoomInfo;
        public static RSSDKInfo g_LivingSdkinfo;
        public static RSLiveIMInfo g_LiveIMInfo;
        /// <summary>
        /// Overwritten by every chat frame. The reader thread waits inside Dispatcher.Invoke, so
        /// GetIMChat always sees the value for its own frame.
        /// </summary>
        public static RSChatRetInfo g_ChatRetInfo;
        public static string g_AppKey = "YOUR_APP_KEY";
        public static int g_iLikesCount { get; set; }
        public static int g_iGiftCount { get; set; }
        public static int g_iLivePopularityCount { get; set; }
        public static string g_strLiveStartTime { get; set; }
        /// <summary>
        /// Created at type initialisation, so it is non-null from the first use of the class unless
        /// it is reassigned.
        /// </summary>
        public static RSEndingInfo g_EndingShowInfo = new RSEndingInfo();
        /// <summary>
        /// Starts as an empty JSON array shared by every user of the class.
        /// </summary>
        public static JArray g_chatJsonArr = new JArray();
    };
}
