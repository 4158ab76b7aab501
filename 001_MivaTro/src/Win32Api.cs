using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace MivaTro
{
    public static class Win32Api
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int X;
            public int Y;
        }

        // 调试输出：默认的TraceListener在Windows上写到OutputDebugString
        public static void OutputDebugString(string lpOutputString)
        {
            Trace.WriteLine(lpOutputString);
        }

        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        [DllImport("user32.dll")]
        public static extern bool GetCursorPos(out POINT lpPoint);
    }
}
