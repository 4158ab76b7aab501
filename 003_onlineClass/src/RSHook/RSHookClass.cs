using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace onlineClass.RSHook
{
    // 考试锁屏: 考试中屏蔽切换窗口和系统菜单的按键 (Win, Alt+Tab, Alt+Esc, Ctrl+Esc, Alt+F4)
    public class RSHookClass
    {
        private static RSHookClass m_Instance;
        private IntPtr m_hHook = IntPtr.Zero;
        private HookProc m_Proc;

        public static RSHookClass GetInstance()
        {
            if (m_Instance == null)
            {
                m_Instance = new RSHookClass();
            }
            return m_Instance;
        }

        public void SetHook()
        {
            if (m_hHook != IntPtr.Zero)
                return;
            m_Proc = KeyboardProc;
            using (ProcessModule module = Process.GetCurrentProcess().MainModule)
            {
                m_hHook = SetWindowsHookEx(WH_KEYBOARD_LL, m_Proc, GetModuleHandle(module.ModuleName), 0);
            }
        }

        public void UnHook()
        {
            if (m_hHook == IntPtr.Zero)
                return;
            UnhookWindowsHookEx(m_hHook);
            m_hHook = IntPtr.Zero;
        }

        private IntPtr KeyboardProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode >= 0)
            {
                Keys key = (Keys)Marshal.ReadInt32(lParam);
                int flags = Marshal.ReadInt32(lParam, 8);
                bool bAlt = (flags & LLKHF_ALTDOWN) != 0;
                bool bCtrl = (Control.ModifierKeys & Keys.Control) != 0;
                if (key == Keys.LWin || key == Keys.RWin
                    || (bAlt && (key == Keys.Tab || key == Keys.Escape || key == Keys.F4))
                    || (bCtrl && key == Keys.Escape))
                {
                    return (IntPtr)1;
                }
            }
            return CallNextHookEx(m_hHook, nCode, wParam, lParam);
        }

        private const int WH_KEYBOARD_LL = 13;
        private const int LLKHF_ALTDOWN = 0x20;
        private delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, uint dwThreadId);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool UnhookWindowsHookEx(IntPtr hhk);

        [DllImport("user32.dll")]
        private static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr GetModuleHandle(string lpModuleName);
    }
}
