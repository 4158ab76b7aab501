/*
 * Formats dates for a date-picker control, with the converter parameter selecting the mode. The
 * modes give the day-cell text, a today marker's visibility, date or time strings, and hour or
 * quarter-hour indexes. Unknown parameters and unsupported value types return null.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace onlineClass.Converter
{
    public class RSDateSelectionControlConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // In this mode and in RSShowEllipse, SelectHour and SelectMinute, value must be
            // non-null, because GetType is called on it directly.
            if (parameter as string == "RSContent")
            {
                if (value.GetType() == typeof(DateTime))
                {
                    DateTime _date = (DateTime)value;

                    DateTime _current = DateTime.Now;

                    // Matches today by day, year and month of the local clock; a match shows the
                    // localized today text, and anything else returns the day of the month as an
                    // int.
                    if (_date.Day == _current.Day)
                    {
                        if (_date.Year == _current.Year)
                        {
                            if (_date.Month == _current.Month)
                            {
                                return Application.Current.FindResource("DateSelectionDateToday").ToString();
                            }
                        }
                    }
                    return (_date.Day);
                }

                return null;
            }



            if (parameter as string == "RSShowEllipse")
            {
                if (value.GetType() == typeof(ObservableCollection<DateTime>))
                {
                    ObservableCollection<DateTime> _values = value as ObservableCollection<DateTime>;
                    // Visible if any date in the collection falls on today; empty collections and
                    // other value types give Collapsed.
                    foreach (DateTime _date in _values)
                    {
                        DateTime _current = DateTime.Now;

                        if (_date.Day == _current.Day)
                        {
                            if (_date.Year == _current.Year)
                            {
                                if (_date.Month == _current.Month)
                                {
                                    return Visibility.Visible;
                                }
                            }
                        }
                    }

                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }


            if (parameter as string == "FromatDate")
            {
                if (value != null)
                {
                    if (value.GetType() == typeof(DateTime))
                    {
                        return (((DateTime)value).ToString("yyyy-MM-dd"));
                    }

                    if (value.GetType() == typeof(string))
                    {
                        // DateTime.Parse uses the current thread culture, not the culture
                        // argument, and throws on unparsable text.
                        return (DateTime.Parse(value as string).ToString("yyyy-MM-dd"));
                    }
                }


            }

            if (parameter as string == "FromatTime")
            {
                if (value != null)
                {
                    if (value.GetType() == typeof(DateTime))
                    {
                        // The escaped colon gives a literal ':' instead of the culture's time
                        // separator; HH is the 24-hour clock, e.g. '14:05'.
                        return (((DateTime)value).ToString(@"HH\:mm"));
                    }

                    if (value.GetType() == typeof(string))
                    {
                        return (DateTime.Parse(value as string).ToString(@"HH\:mm"));
                    }
                }


            }

            if (parameter as string == "SelectHour")
            {
                if (value.GetType() == typeof(DateTime))
                {
                    // Returns the hour, 0–23.
                    return ((DateTime)value).Hour;
                }
            }

            if (parameter as string == "SelectMinute")
            {
                if (value.GetType() == typeof(DateTime))
                {
                    // Quarter-hour index 0–3, e.g. minute 47 gives 3.
                    return ((DateTime)value).Minute / 15;
                }
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
