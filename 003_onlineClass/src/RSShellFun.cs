/*
 * Gathers stateless helpers for a WPF client that read only the RSShellData globals (g_SoftVer,
 * g_UserHeadImgPath) and the application's resources. Every network image helper goes through
 * GetImageFromResponse, which returns null on failure; callers catch that and return null or leave
 * the target control unchanged. Bitmaps built off the UI thread are frozen before they are handed
 * back. The session-type converters translate between wire message codes (groupr, o2osr, appPush
 * and so on), the IM_* names and EnumChatSessionType. Methods that call FindResource or touch
 * MergedDictionaries need Application.Current to exist and must run on its thread.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace onlineClass
{
    public static class RSShellFun
    {
        //时间转换(获取时间，是否需要秒)
        public static DateTime TimeStampToDateTime(long timeStamp, bool hasSec = false)
        {
            // The epoch is converted to local time, so the returned DateTime is local.
            DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            TimeSpan toNow;
            // When hasSec is false the stamp is taken as milliseconds and multiplied into 100-ns
            // ticks, so 1000 becomes 10,000,000 ticks, which is one second. When hasSec is true
            // the value is used as raw ticks.
            if (hasSec==false)
                toNow = new TimeSpan(timeStamp * 10000);
            else
                toNow = new TimeSpan(timeStamp);
            return dtStart.Add(toNow);
        }

        //DateTime时间格式转换为Unix时间戳格式
        public static  long LocalDateTimeToUTCTimestamp(DateTime local_datetime)
        {
            DateTime dt_1970 = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            // ToUniversalTime treats a DateTime of Unspecified kind as local. The millisecond
            // difference is truncated toward zero by the cast to long.
            long timeStamp = (long)(local_datetime.ToUniversalTime() - dt_1970).TotalMilliseconds; //相差毫秒数
            return timeStamp;
        }

        //UUID
        public static string NewUUID()
        {
            return Guid.NewGuid().ToString("N");
        }

        //切换界面皮肤
        public static void ChangeSkinResource()
        {
            string path;
            // Only g_SoftVer == 0 selects the first theme; every other value, including -1,
            // selects the second.
            if (RSShellData.g_SoftVer == 0)
            {
                path = "pack://application:,,,/Themes/Themes_Elmerio.xaml";
            }
            else
            {
                path = "pack://application:,,,/Themes/Themes_ThreeClasses.xaml";
            }
            ResourceDictionary skinDict = new ResourceDictionary();
            skinDict.Source = new Uri(path);

            // 移除旧皮肤
            if (Application.Current.Resources.MergedDictionaries[0].Source.IsAbsoluteUri)
            {
                if (Application.Current.Resources.MergedDictionaries[0].Source.OriginalString != skinDict.Source.OriginalString)
                {
                    Application.Current.Resources.MergedDictionaries[0] = skinDict;
                }
            }
            else
            {
                Application.Current.Resources.MergedDictionaries[0] = skinDict;
            }
        }

        //查找父类
        public static T GetAncestor<T>(DependencyObject reference) where T : DependencyObject
        {
            // The search starts at the parent, so reference itself is never returned even when it
            // is a T. The result is null when no ancestor of type T exists.
            var parent = VisualTreeHelper.GetParent(reference);

            while (!(parent is T) && parent != null)
                parent = VisualTreeHelper.GetParent(parent);
            if (parent != null)
                return (T)parent;
            else
                return null;
        }

        /// <summary>
        /// Depth-first search: each child is tested, then its whole subtree is searched before the
        /// next sibling is tried. The first match in that order is returned, or null when none is
        /// found or obj is null.
        /// </summary>
        public static T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            if (obj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
                {
                    var child = VisualTreeHelper.GetChild(obj, i);
                    if (child != null && child is T)
                    {
                        return (T)child;
                    }
                    else
                    {
                        T childOfChild = FindVisualChild<T>(child);
                        if (childOfChild != null)
                            return childOfChild;
                    }
                }
            }

            return null;
        }

        //获取系统缩放DPI
        public static float getDPI()
        {
            // Reads the non-public static Dpi property of SystemParameters by reflection and
            // divides it by 96 to get a scale factor, for example 144 / 96 = 1.5.
            return (int)typeof(SystemParameters).GetProperty("Dpi", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null, null) / 96f;
        }

        // 获取操作系统的版本号  
        public static string get_OSVersion()
        {
            try
            {
                ManagementObjectSearcher mos = new ManagementObjectSearcher("Select * From Win32_OperatingSystem");
                // Only the first WMI result is used, formatted as "Caption Version". An empty
                // result set or any exception gives an empty string.
                foreach (ManagementObject mo in mos.Get())
                    return string.Format("{0} {1}", mo["Caption"] as string, mo["Version"] as string);
                return string.Empty;
            }
            catch (System.Exception)
            {
                return string.Empty;
            }
        }

        // 获取软件版本  
        public static string get_AppVersion()
        {
            string ver = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            int[] ArrayVer = { 0, 0, 0 };
            string strVer = ver;
            for (int i = 0; i < 3; i++)
            {
                int pos = strVer.IndexOf(".");
                ArrayVer[i] = int.Parse(strVer.Substring(0, pos));
                strVer = strVer.Remove(0, pos + 1);
            }
            ver = string.Format("{0}{1:D2}{2:D2}", ArrayVer[0], ArrayVer[1], ArrayVer[2]);
            return ver;
        }

        //http获取用户头像
        public static ImageSource GetUserHeadImg()
        {
            try
            {
                // Returns null without a network call when no avatar URL is set, and also when the
                // download yields no image or any step throws.
                if (string.IsNullOrEmpty(RSShellData.g_UserHeadImgPath))
                    return null;

                System.Drawing.Image image = RSImageExtensions.GetImageFromNet(RSShellData.g_UserHeadImgPath);
                if (image != null)
                {
                    using (image)
                    using (Bitmap bit = new Bitmap(image))
                    {
                        IntPtr ptr = bit.GetHbitmap();
                        try
                        {
                            return Imaging.CreateBitmapSourceFromHBitmap(ptr, IntPtr.Zero, Int32Rect.Empty,
                                BitmapSizeOptions.FromEmptyOptions());
                        }
                        finally
                        {
                            Win32Api.DeleteObject(ptr);
                        }
                    }
                }
                else
                    return null;
            }
            catch
            {
                return null;
            }
        }

        //异步获取网络图片
        public static async void GetOnlineImg(System.Windows.Controls.Image img, string url)
        {
            // Because the method is async void, callers cannot await it and every exception is
            // swallowed here. A failed download leaves img.Source unchanged.
            try
            {
                if (string.IsNullOrEmpty(url))
                    return;

                // The download and decode run on a thread-pool thread. Freezing the bitmap lets it
                // be used from the thread that resumes after the await, which is the UI thread
                // when the method is called from UI code.
                ImageSource src = await Task.Run(() =>
                {
                    // GetImageFromResponse returns null on failure, and MemoryStream then throws
                    // ArgumentNullException, which the outer catch absorbs.
                    MemoryStream ms = new MemoryStream(GetImageFromResponse(url));
                    BitmapImage bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.StreamSource = ms;
                    bitmap.EndInit();
                    bitmap.Freeze();
                    ms.Close();
                    ms.Dispose();
                    return bitmap;
                });

                img.Source = src;
            }
            catch { }
        }

        //获取网络图片
        public static ImageSource GetOnlineImg(string url)
        {
            try
            {
                if (string.IsNullOrEmpty(url))
                    return null;

                // A failed download gives a null byte array, and the resulting exception makes
                // this overload return null.
                MemoryStream ms = new MemoryStream(GetImageFromResponse(url));
                BitmapImage bitmap = new BitmapImage();
                bitmap.BeginInit();
                //为了让图片能够在加载完后释放文件
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.StreamSource = ms;
                bitmap.EndInit();
                // Freezing makes the bitmap read-only so it can be shared across threads.
                bitmap.Freeze();//异步控件线程访问ui控件的锁
                ms.Close();
                ms.Dispose();
                return bitmap;
            }
            catch
            {
                return null;
            }
        }

        //生成二维码
        public static ImageSource CreateQRCode(string content, int width, int height)
        {
            // Margin 0 leaves no quiet zone around the code. Width and height are passed to the
            // encoder as the requested pixel size.
            ZXing.Common.EncodingOptions encodingOptions = new ZXing.QrCode.QrCodeEncodingOptions
            {
                DisableECI = true,
                CharacterSet = "UTF-8",
                Width = width,
                Height = height,
                Margin = 0
            };

            ZXing.BarcodeWriter wr = new ZXing.BarcodeWriter();
            wr.Format = ZXing.BarcodeFormat.QR_CODE;
            wr.Options = encodingOptions;
            // The GDI handle from GetHbitmap is passed to Win32Api.DeleteObject once the
            // BitmapSource has been created. This method has no try block, so encoding errors
            // reach the caller.
            IntPtr ptr;
            using (var bitmap = wr.Write(content))
            {
                ptr = bitmap.GetHbitmap();
            }
            BitmapSource b = Imaging.CreateBitmapSourceFromHBitmap(ptr, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            Win32Api.DeleteObject(ptr);
            return b;
        }

        //获取响应流图片
        public static byte[] GetImageFromResponse(string url, string cookie = null)
        {
            try
            {
                WebRequest request = WebRequest.Create(url);

                // The cookie header is set only when a non-blank cookie string is given.
                if (!String.IsNullOrWhiteSpace(cookie))
                {
                    request.Headers[HttpRequestHeader.Cookie] = cookie;
                }

                using (Stream stream = request.GetResponse().GetResponseStream())
                {
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        byte[] bytes = new byte[1024];
                        int n = 0;
                        // Copies the response in 1024-byte chunks until Read returns 0. Any
                        // failure, including a bad URL or an HTTP error, makes the method return
                        // null.
                        while ((n = stream.Read(bytes, 0, bytes.Length)) != 0)
                        {
                            memoryStream.Write(bytes, 0, n);
                        }
                        return memoryStream.ToArray();
                    }
                }
            }
            catch
            {
                return null;
            }
        }

        //获取时间戳
        public static long GetTimespamoNow()
        {
            // Takes local now minus 1970-01-01, converts ticks to whole seconds (10,000,000 ticks
            // per second), then subtracts 28800 seconds.
            TimeSpan interval = DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0);
            return (long)interval.Ticks / 10000000 - 28800;
        }

        //获取时间戳
        public static string GetStrTimespamoNow(bool flag = true)
        {
            TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            string resTimeStamp = string.Empty;
            // flag true gives milliseconds and false gives seconds since the epoch in UTC.
            // Convert.ToInt64 rounds to the nearest whole value instead of truncating.
            if (flag)
                resTimeStamp = Convert.ToInt64(ts.TotalMilliseconds).ToString();
            else
                resTimeStamp = Convert.ToInt64(ts.TotalSeconds).ToString();
            return resTimeStamp;
        }

        //秒数转换文本
        public static string Time2String(int second)
        {
            // TimeSpan.Hours is only the hour component from 0 to 23, so whole days are dropped
            // from inputs of 86400 or more.
            TimeSpan ts = new TimeSpan(0, 0, second);
            int h = ts.Hours;
            int m = ts.Minutes;
            int s = ts.Seconds;
            string str = null;
            string str1 = System.Windows.Application.Current.FindResource("Hours").ToString();
            string str2 = System.Windows.Application.Current.FindResource("Minutes").ToString();
            string str3 = System.Windows.Application.Current.FindResource("Seconds").ToString();
            // For example, 3725 gives 1 hour 2 minutes 5 seconds, 125 gives 2 minutes 5 seconds
            // and 59 gives 59 seconds. The unit words come from the Hours, Minutes and Seconds
            // resources, and FindResource throws if any of them is missing.
            if (second >= 3600)
            {
                str = string.Format("{0}{1}{2}{3}{4}{5}", h, str1, m, str2, s, str3);
            }
            else if (second < 60)
            {
                str = string.Format("{0}{1}", s, str3);
            }
            else
            {
                str = string.Format("{0}{1}{2}{3}", m, str2, s, str3);
            }
            return str;
        }

        //获取文档资源类型图片
        public static ImageSource GetDocResImg(string name)
        {
            string strName = name.ToLower();
            ImageSource src = null;
            // Matching uses substrings anywhere in the lower-cased name, so "docx" gets the Word
            // icon and "pptx" the PPT icon. Order decides ties: a name containing both "doc" and
            // "mp4" gets the Word icon.
            if (strName.Contains("doc"))
            {
                src = new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgWord.png"));
            }
            else if (strName.Contains("ppt"))
            {
                src = new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgPPT.png"));
            }
            else if (strName.Contains("mp4") || strName.Contains("avi") || strName.Contains("wmv") || strName.Contains("flv"))
            {
                src = new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgVideo.png"));
            }
            else
            {
                src = new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgNormalFile.png"));
            }
            return src;
        }

        //获取文件的后缀名
        public static string FileSuffixName(string fileName)
        {
            // Scans backwards to the last dot. For "a.b.txt" the result is "txt". With no dot the
            // loop ends at -1 and ++i gives 0, so the whole name is returned. A trailing dot gives
            // "".
            int i = fileName.Length - 1;
            for (; i >= 0; i--)
            {
                if (fileName[i] == '.')
                    break;
            }

            ++i;
            return fileName.Remove(0, i);
        }

        //判断图片是否正确
        public static Boolean IsRealImage(string path)
        {
            try
            {
                // Success means System.Drawing could decode the file. Any exception, such as a
                // missing file or an unsupported format, gives false.
                System.Drawing.Image.FromFile(path);
                return true;
            }
            catch
            {
                return false;
            }
        }

        //判断视频是否格式是否正确
        public static Boolean IsRealVideo(string path)
        {
            try
            {
                // With no dot, LastIndexOf returns -1 and the whole path is compared, so a bare
                // "mp4" counts as a video. A null path is caught and gives false.
                string strEnd = path.Substring(path.LastIndexOf(".") + 1);
                strEnd = strEnd.ToLower();

                return new[] { "mp4", "rmvb", "mov", "m4v", "avi", "mkv", "flv", "vob", "wmv", "rm", "dat", "3gp" }.Contains(strEnd);
            }
            catch
            {
                return false;
            }
        }

        //判断文件链接地址是否正确
        public static Boolean IsRealUrl(string path)
        {
            try
            {
                // Accepts http, https or ftp in any letter case, followed by any number of
                // slashes, then host and path characters and an optional query of key=value pairs
                // joined by &.
                Regex objExp = new Regex(@"^([hH][tT]{2}[pP]:/*|[hH][tT]{2}[pP][sS]:/*|[fF][tT][pP]:/*)(([A-Za-z0-9-~]+).)+([A-Za-z0-9-~\/])+(\?{0,1}(([A-Za-z0-9-~]+\={0,1})([A-Za-z0-9-~]*)\&{0,1})*)$"); //正则表达式 判断url是否为正确的网址 包括 Https http ftp
                // Whitespace at both ends is ignored. A null path throws inside the try and gives
                // false.
                string strText = path.Trim();

                if (!objExp.Match(strText).Success)
                {
                    return false;
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        //测算文字的宽度
        public static double MeasureTextWidth(string text, double fontSize, string fontFamily)
        {
            if (text == null) return 0;
            // Uses the invariant culture and left-to-right layout. The brush colour has no effect
            // on the measured width.
            FormattedText fmText = new FormattedText(
                text,
                System.Globalization.CultureInfo.InvariantCulture,
                FlowDirection.LeftToRight,
                new Typeface(fontFamily.ToString()),
                fontSize,
                new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF36363A")));
            // Trailing spaces count toward the width.
            return fmText.WidthIncludingTrailingWhitespace;
        }

        //字节转换为可读取形式
        public static string HumanReadableFilesize(double size)
        {
            string[] units = new[] { " B", " KB", " MB", " GB", " TB", " PB" };
            double mod = 1024.0;
            int i = 0;
            // Divides by 1024 until the value is under 1024, moving one unit up each time. For
            // example, 1536 gives "1.50 KB". Values below 1024, including negatives, stay in
            // bytes. The N2 format uses the current culture's separators.
            while (size >= mod)
            {
                size /= mod;
                i++;
            }
            return string.Format("{0:N2}", size) + units[i];
        }

        //文件大小/S
        public static string FilesizePreSecond(double size, double sec)
        {
            string[] units = new[] { " B/S", " KB/S", " MB/S", " GB/S", " TB/S", " PB/S" };
            double mod = 1024.0;
            int i = 0;
            // The unit is chosen from the total size before dividing by the time. For example,
            // size 2048 and sec 4 give 2 KB / 4, which is "0.50 KB/S".
            while (size >= mod)
            {
                size /= mod;
                i++;
            }
            size /= sec;
            return string.Format("{0:N2}", size) + units[i];
        }

        //图片转换成base64格式
        public static String ImgToBase64String(String Imagefilename)
        {
            string strbaser64 = null;
            try
            {
                using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(Imagefilename))
                {
                    MemoryStream mStream = new MemoryStream();
                    string strImageFilename = Imagefilename.ToLower();
                    // The output format depends on whether "png" appears anywhere in the
                    // lower-cased path, including folder names. Every other file is re-encoded as
                    // JPEG, and the data-URI prefix follows the same test.
                    if (strImageFilename.Contains("png"))
                        bmp.Save(mStream, System.Drawing.Imaging.ImageFormat.Png);
                    else
                        bmp.Save(mStream, System.Drawing.Imaging.ImageFormat.Jpeg);

                    byte[] arr = new byte[mStream.Length];
                    mStream.Position = 0;
                    mStream.Read(arr, 0, (int)mStream.Length);
                    mStream.Close();
                    if (strImageFilename.Contains("png"))
                        strbaser64 = "data:image/png;base64," + Convert.ToBase64String(arr);
                    else
                        strbaser64 = "data:image/jpeg;base64," + Convert.ToBase64String(arr);
                }

                return strbaser64;
            }
            catch (Exception ex)
            {
                // Failures are written to the debug output and the method returns null.
                Win32Api.OutputDebugString("ImgToBase64String 转换失败\nException:" + ex.Message);
                return null;
            }
        }

        //检查用户修改、忘记密码的规则
        public static string CheckPwd(string newpwd,string ckpwd)
        {
            int i = 0;

            // Counts the character classes present: uppercase, digit, lowercase, and a printable
            // ASCII symbol in the range ! to ~ that is not a letter or digit.
            i += Regex.IsMatch(newpwd, "[A-Z]") ? 1 : 0;
            i += Regex.IsMatch(newpwd, "[0-9]") ? 1 : 0;
            i += Regex.IsMatch(newpwd, "[a-z]") ? 1 : 0;
            i += Regex.IsMatch(newpwd, "((?=[!-~]+)[^A-Za-z0-9])") ? 1 : 0;

            // The new password needs 8 to 16 characters and at least three of the four classes.
            // For example, "Abcdefg1" has uppercase, lowercase and digit, so it passes this check.
            if (newpwd.Length >= 8 && newpwd.Length <= 16 && i >= 3)
            {
                // An empty string means both checks passed; otherwise the text of the
                // ForgetPwdTip7 or ForgetPwdTip9 resource is returned. The second check asks
                // whether the two entries are equal.
                if (newpwd.Equals(ckpwd))
                    return "";
                else
                    return System.Windows.Application.Current.FindResource("ForgetPwdTip7").ToString();
            }
            else
            {
                return System.Windows.Application.Current.FindResource("ForgetPwdTip9").ToString();
            }
        }

        //获取模拟的图片地址
        public static string GetModularImgPath(string ImgName)
        {
            string strPath = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            // Only g_SoftVer values 0 and -1 append a subfolder and ImgName. Any other value
            // returns the bare AppData folder path.
            if (RSShellData.g_SoftVer == 0)
            {
                strPath += "\\elmerio\\ResUI\\elmerio\\" + ImgName;
            }
            else if (RSShellData.g_SoftVer == -1)
            {
                strPath += "\\elmerio\\ResUI\\threeclasses\\" + ImgName;
            }
            return strPath;
        }

        //发送消息时，包类型转换
        public static RSShellData.EnumChatSessionType ConterverSessionType(string type)
        {
            // The group codes are tested first, so a string that matches both group and o2o codes
            // maps to Group. Anything unrecognised falls back to AnnouncementNotice, the same
            // result as IM_APP.
            if (type.Contains("IM_GROUP") || type.Contains("groupr") || type.Contains("groupsr") || type.Contains("groups"))
            {
                return RSShellData.EnumChatSessionType.Group;
            }
            else if (type.Contains("IM_O2O") || type.Contains("o2or") || type.Contains("o2osr") || type.Contains("o2os"))
            {
                return RSShellData.EnumChatSessionType.User;
            }
            else if (type.Contains("IM_APP"))
            {
                return RSShellData.EnumChatSessionType.AnnouncementNotice;
            }

            return RSShellData.EnumChatSessionType.AnnouncementNotice;
        }
        /// <summary>
        /// Maps received codes to IM_GROUP, IM_O2O or IM_APP. Unlike the sending overload, unknown
        /// input gives null here.
        /// </summary>
        public static string RecvConterverSessionType(string type)
        {
            if (type.Contains("IM_GROUP") || type.Contains("groupr") || type.Contains("groupsr") || type.Contains("groups"))
            {
                return "IM_GROUP";
            }
            else if (type.Contains("IM_O2O") || type.Contains("o2or") || type.Contains("o2osr") || type.Contains("o2os"))
            {
                return "IM_O2O";
            }
            else if(type.Contains("appPush"))
            {
                return "IM_APP";
            }

            return null;
        }

        /// <summary>
        /// Every value other than Group and User maps to "IM_APP".
        /// </summary>
        public static string ConterverSessionType(RSShellData.EnumChatSessionType type)
        {
            if(RSShellData.EnumChatSessionType.Group == type)
            {
                return "IM_GROUP";
            }
            else if (RSShellData.EnumChatSessionType.User == type)
            {
                return "IM_O2O";
            }

            return "IM_APP";
        }

        /// <summary>
        /// bSelf chooses the variant with "s". For example, ("IM_GROUP", true) gives "groupsr",
        /// which ConterverSessionType maps back to Group. Any type without IM_GROUP or IM_O2O gives
        /// "appPush", which RecvConterverSessionType maps back to "IM_APP".
        /// </summary>
        public static string ConterverMsgCode(string type, Boolean bSelf)
        {
            if (type.Contains("IM_GROUP") && !bSelf)
                return "groupr";
            else if (type.Contains("IM_GROUP") & bSelf)
                return "groupsr";
            else if (type.Contains("IM_O2O") && !bSelf)
                return "o2or";
            else if (type.Contains("IM_O2O") & bSelf)
                return "o2osr";
            else
                return "appPush";
        }

        //JSON补充
        public static T GetJTokenValue<T>(JToken jt, string key)
        {
            // key is a Json.NET SelectToken path such as "data.name". A missing token gives
            // default(T), which is 0 for int and null for string. A token that cannot be converted
            // to T throws from Value<T>.
            JToken jtValue = jt.SelectToken(key);
            if(jtValue != null)
            {
                return jtValue.Value<T>();
            }

            return default(T);
        }

        //字符串是否包含emoji表情
        public static Int32 containsEmoji(string source)
        {
            // Returns the index of the first emoji-like character, or -1 when none is found.
            int len = source.Length;
            int NOSINGLEEMOJI_CODE = -1;
            char[] chars = source.ToArray();
            for (int i = 0; i < len; i++)
            {
                char isEmojiCharacter = chars[i];
                if (0xD800 <= isEmojiCharacter && isEmojiCharacter <= 0xDBFF)
                { // 高位
                    if (i + 1 < len)
                    {
                        char ls = chars[i + 1]; // 低位
                        // Combines a high and low surrogate into one code point. For example, D83D
                        // DE00 gives 0x3D * 0x400 + 0x200 + 0x10000 = 0x1F600, which lies inside
                        // 0x1D000 to 0x1F77F, so index i is returned.
                        int uc = ((isEmojiCharacter - 0xD800) * 0x400) + (ls - 0xDC00) + 0x10000;
                        if (0x1D000 <= uc && uc <= 0x1F77F)
                        {
                            return i;
                        }
                    }
                }
                else
                {
                    // 非四字节Unicode字符
                    if (0x2100 <= isEmojiCharacter && isEmojiCharacter <= 0x27FF && isEmojiCharacter != '☻')
                    {
                        return i;
                    }
                    else if (0x2B05 <= isEmojiCharacter && isEmojiCharacter <= 0x2B07)
                    {
                        return i;
                    }
                    else if (0x2934 <= isEmojiCharacter && isEmojiCharacter <= 0x2935)
                    {
                        return i;
                    }
                    else if (0x3297 <= isEmojiCharacter && isEmojiCharacter <= 0x3299)
                    {
                        return i;
                    }
                    else if (isEmojiCharacter == '\u00a9' || isEmojiCharacter == '\u00ae' || isEmojiCharacter == '\u303d'
                            || isEmojiCharacter == '\u3030' || isEmojiCharacter == '\u2b55' || isEmojiCharacter == '\u2b1c'
                            || isEmojiCharacter == '\u2b1b' || isEmojiCharacter == '\u2b50' || isEmojiCharacter == '\u231a')
                    {
                        return i;
                    }
                    // A character followed by the combining keycap U+20E3 counts as emoji, and the
                    // index of the base character is returned.
                    if (NOSINGLEEMOJI_CODE < 0 && source.Length > 1 && i < source.Length - 1 && chars[i + 1] == '\u20e3')
                    {
                        return i;
                    }
                }
            }
            return NOSINGLEEMOJI_CODE;
        }

        //判断是否是emoji表情
        public static Boolean isEmojiCharacter(char codePoint)
        {
            // Returns true for NUL, tab, LF and CR, for 0x20 to 0xD7FF, and for 0xE000 to 0xFFFD.
            // It returns false for surrogate halves, other control characters, 0xFFFE and 0xFFFF.
            return (codePoint == 0x0) || (codePoint == 0x9) || (codePoint == 0xA)
                    || (codePoint == 0xD) || ((codePoint >= 0x20) && (codePoint <= 0xD7FF))
                    || ((codePoint >= 0xE000) && (codePoint <= 0xFFFD));
        }

        //检查路径是否为网络路径
        public static bool IsUrlPath(string path)
        {
            if (!path.StartsWith("http://", StringComparison.Ordinal) && !path.StartsWith("https://", StringComparison.Ordinal))
                return false;

            return true;
        }

        //获取资源上传文件大小
        public static long GetFileContentLength(string url)
        {
            long filelength = 0;

            try
            {
                // A HEAD request fetches only the headers, with a 5-second timeout.
                HttpWebRequest req = (HttpWebRequest)HttpWebRequest.CreateDefault(new Uri(url));
                req.Method = "HEAD";
                req.Timeout = 5000;
                using (HttpWebResponse response = (HttpWebResponse)req.GetResponse())
                {
                    // Only a 200 response supplies the length. Other statuses and any exception
                    // give 0. ContentLength is -1 when the server sends no length header.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        filelength = response.ContentLength;
                    }
                    response.Close();
                }

                return filelength;
            }
            catch
            {
                return 0;
            }
        }

        /* 扩展方法：用于集合对象深度复制、克隆 */
        public static ObservableCollection<T> DeepCopy<T>(this IEnumerable<T> list) where T : ICloneable
        {
            // Clones each item with ICloneable.Clone and casts it back to T, so how deep the copy
            // goes depends on each item's Clone. Cast throws InvalidCastException if a Clone
            // returns something that is not a T.
            return new ObservableCollection<T>(list.Select(x => x.Clone()).Cast<T>());
        }
    }
}
