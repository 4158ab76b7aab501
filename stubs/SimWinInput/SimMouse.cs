/*
 * Stands in for the SimWinInput assembly (not served by the package registry): SimMouse.Act moves
 * the cursor to a screen point and sends one mouse button event there through user32.
 */
using System.Runtime.InteropServices;

namespace SimWinInput
{
    public static class SimMouse
    {
        public enum Action
        {
            LeftButtonDown = 0x0002,
            LeftButtonUp = 0x0004,
        }

        public static void Act(Action action, int x, int y)
        {
            SetCursorPos(x, y);
            mouse_event((int)action, 0, 0, 0, 0);
        }

        [DllImport("user32.dll")]
        private static extern bool SetCursorPos(int x, int y);

        [DllImport("user32.dll")]
        private static extern void mouse_event(int dwFlags, int dx, int dy, int dwData, int dwExtraInfo);
    }
}
