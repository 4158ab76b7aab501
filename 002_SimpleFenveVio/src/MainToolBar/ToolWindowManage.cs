/*
 * Tracks one current tool window, so showing a window hides the previous one and showing the same
 * window again toggles it off. FoCurWindow is the shared state that every method reads and clears.
 * FoShowWindowList collects windows for CloseAllWindow, which closes them and then empties the
 * list. Hiding keeps a window available to show again, while closing ends it.
 */
using System;
using System.Windows;
using System.Collections.Generic;

namespace SimpleFenveVio.MainToolBar
{
    //工具窗口管理类
    public class ToolWindowManage
    {
        public Window FoCurWindow;

        public List<Window> FoShowWindowList = new List<Window>();

        public void ShowCurWindow(Window oCurWindow)
        {
            if (FoCurWindow != null)
            {
                // Asking for the current window again works as a toggle: it is hidden and no
                // window stays current.
                if (FoCurWindow == oCurWindow)
                {
                    FoCurWindow.Hide();
                    FoCurWindow = null;
                    return;
                }

                // The previous window is still showing, so it is hidden first; the new window is
                // added to the list at most once so CloseAllWindow can close it later.
                if (FoCurWindow.IsVisible)
                {
                    FoCurWindow.Hide();
                    FoCurWindow = oCurWindow;
                    oCurWindow.Show();
                    if (this.FoShowWindowList.IndexOf(oCurWindow) == -1)
                        this.FoShowWindowList.Add(oCurWindow);
                    return;
                }

                // The previous window was already hidden, so only the new window needs to be
                // shown.
                if (!FoCurWindow.IsVisible)
                {
                    FoCurWindow = null;
                    FoCurWindow = oCurWindow;
                    FoCurWindow.Show();
                    if (this.FoShowWindowList.IndexOf(oCurWindow) == -1)
                        this.FoShowWindowList.Add(oCurWindow);
                    return;
                }
            }
            else
            {
                this.FoCurWindow = oCurWindow;
                FoCurWindow.Show();
                if (this.FoShowWindowList.IndexOf(oCurWindow) == -1)
                    this.FoShowWindowList.Add(oCurWindow);
            }
        }

        //隐藏指定窗口
        public void HideWindow(Window oCurWindow)
        {
            if (FoCurWindow != null)
            {
                // When a different window is passed, the current one is also hidden and forgotten,
                // so after this call no window is current.
                if (oCurWindow == FoCurWindow)
                {
                    FoCurWindow.Hide();
                    FoCurWindow = null;
                    return;
                }
                FoCurWindow.Hide();
                FoCurWindow = null;
                oCurWindow.Hide();
            }
            else
                oCurWindow.Hide();
        }

        //隐藏所有窗口
        public void HideAll()
        {
            // Only the current window is hidden; other windows keep their state and stay in the
            // list.
            if (FoCurWindow != null)
            {
                FoCurWindow.Hide();
                FoCurWindow = null;
            }
        }

        //关闭所有窗口
        public void CloseAllWindow()
        {
            foreach (Window oTempWindow in this.FoShowWindowList)
            {
                oTempWindow.Close();
            }
            // Closed windows cannot be shown again, so the list is cleared to drop them.
            this.FoShowWindowList.Clear();
        }
    }
}
