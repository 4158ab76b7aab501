/*
 * Multi-binding counterpart for the date picker. It either shows a marker when the cell date
 * matches any date in a collection, or turns a time into a quarter-hour slot index. Unmatched
 * cases fall through to Visibility.Collapsed.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Data;

namespace onlineClass.Converter
{
    class RSDateSelectionControlMultiValueConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (parameter as string == "RSShowEllipse")
            {
                // value[0] is the cell date and value[1] the marked dates; a null value[0] throws
                // here.
                if (value[0].GetType() == typeof(DateTime))
                {
                    DateTime _currentDate = (DateTime)value[0];
                    ObservableCollection<DateTime> _values = value[1] as ObservableCollection<DateTime>;

                    if (_values == null)
                    {
                        return Visibility.Collapsed;
                    }
                    else if (_values.Count == 0)
                    {
                        return Visibility.Collapsed;
                    }
                    else
                    {
                        // Only the calendar day is compared; no match falls through to the final
                        // Collapsed.
                        foreach (DateTime _date in _values)
                        {

                            if (_date.Day == _currentDate.Day)
                            {
                                if (_date.Year == _currentDate.Year)
                                {
                                    if (_date.Month == _currentDate.Month)
                                    {
                                        return Visibility.Visible;
                                    }
                                }
                            }

                        }
                    }

                }
            }

            if (parameter as string == "SelectTime")
            {
                // value[1] must be a bool or the cast throws; a non-DateTime value[0] returns
                // Collapsed rather than an int.
                if (value[0].GetType() == typeof(DateTime))
                {
                    DateTime _timeCurrent = (DateTime)value[0];
                    int _hourBase = _timeCurrent.Hour;
                    int _hourEx;
                    if ((bool)value[1])
                    {
                        _timeCurrent = (DateTime)value[0];
                        // The slot index is hour × 4 + minute / 15, e.g. 13:40 gives 52 + 2 = 54,
                        // always within 0–95.
                        _hourEx = _timeCurrent.Minute / 15;
                        if (_hourBase * 4 + _hourEx < 96)
                            return _hourBase * 4 + _hourEx;
                        else
                            return 0;
                    }
                    else
                    {
                        _timeCurrent = (DateTime)value[0];
                        int _min = _timeCurrent.Minute / 15;
                        if (_hourBase * 4 + _min < 96)
                            return _hourBase * 4 + _min;
                        else
                            return 0;
                    }
                }
            }

            return Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
