/*
 * Chooses an image for a bound string, using pack-URI resources of the application. With the
 * TaskTodo parameter, the string is searched for localized task-category labels fetched through
 * FindResource, and the first label found selects the matching task icon; a blank image is the
 * default. With any other parameter, a string containing the create-group label maps to its popup
 * icon, a null or empty string maps to the default user-head image, and any other string is
 * returned unchanged.
 */
using System;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Windows.Data;

namespace onlineClass.Converter
{
    public class RSIMStringToImageConverter :IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if((parameter as string) == "TaskTodo")
            {
                // The cast accepts a string or null; any other type throws InvalidCastException.
                string item = (string)value;
                if (!string.IsNullOrEmpty(item))
                {
                    // Checks use Contains and run in this order, so text containing several labels
                    // gets the icon of the earliest check.
                    if (item.Contains(System.Windows.Application.Current.FindResource("TodoTask").ToString()))
                    {
                        return new BitmapImage(new Uri("pack://application:,,,/Image/Todo/ImgTodoTask.png"));
                    }
                    if (item.Contains(System.Windows.Application.Current.FindResource("ComingTask").ToString()))
                    {
                        return new BitmapImage(new Uri("pack://application:,,,/Image/Todo/ImgTodoWillEnd.png"));
                    }
                    if (item.Contains(System.Windows.Application.Current.FindResource("NotdoneTask").ToString()))
                    {
                        return new BitmapImage(new Uri("pack://application:,,,/Image/Todo/ImgTodoOverdue.png"));
                    }
                    if (item.Contains(System.Windows.Application.Current.FindResource("HasdoneTask").ToString()))
                    {
                        return new BitmapImage(new Uri("pack://application:,,,/Image/Todo/ImgTodoEnd.png"));
                    }
                    if (item.Contains(System.Windows.Application.Current.FindResource("MyCreateTask").ToString()))
                    {
                        return new BitmapImage(new Uri("pack://application:,,,/Image/Todo/ImgTodoLaunch.png"));
                    }
                }
                //默认空
                return new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgNull.png"));
            }
            else
            {
                // Same cast rule as above: null is accepted and a non-string throws.
                string item = (string)value;
                if (!string.IsNullOrEmpty(item))
                {
                    if (item.Contains(System.Windows.Application.Current.FindResource("IMCreateGroup").ToString()))
                    {
                        return new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgAddGroupPopup.png"));
                    }
                    // Any other non-empty string is handed back as is, not as a BitmapImage.
                    return value;
                }
                else if (string.IsNullOrEmpty(item))
                {
                    // Null or empty text falls back to the default head image.
                    return new BitmapImage(new Uri("pack://application:,,,/Image/MainView/ImgUserHead.png"));
                }

                return value;
            }
        }

        /// <summary>
        /// One-way conversion; nothing is converted back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
