/*
 * Values shared by all windows of the board: the current mode (1 board, 3 window mode), the screen
 * working area, the application and temp folders, the icon folder of the pack URIs, and the
 * localized strings, which App.xaml merges from Language/Language.xaml under "window_key".
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace SimpleFenveVio
{
    public static class PublicValue
    {
        public static int FiCurAppMode = 1;
        public static double WorkingAreaWidth = SystemParameters.WorkArea.Width;
        public static double WorkingAreaHeight = SystemParameters.WorkArea.Height;
        public static string FsAppPath = AppDomain.CurrentDomain.BaseDirectory;
        public static string FsCommonTempPath = Path.GetTempPath() + "SimpleFenveVio\\";
        public static string ICOPath = "Images";

        /// <summary>
        /// Sets the localized text of every named control under oParent that has a string.
        /// </summary>
        public static void ReadParentLanguage(string sWindowName, Panel oParent)
        {
            foreach (UIElement oChild in oParent.Children)
            {
                FrameworkElement oElement = oChild as FrameworkElement;
                if (oElement == null) continue;
                string sText = ReadLanguageString(sWindowName, oElement.Name);
                if (sText != "")
                {
                    if (oElement is ContentControl) ((ContentControl)oElement).Content = sText;
                    else if (oElement is TextBlock) ((TextBlock)oElement).Text = sText;
                }
                if (oElement is Panel) ReadParentLanguage(sWindowName, (Panel)oElement);
            }
        }

        public static string ReadLanguageString(string sWindowName, string sKey)
        {
            string sText = Application.Current.TryFindResource(sWindowName + "_" + sKey) as string;
            return sText ?? "";
        }
    }
}
