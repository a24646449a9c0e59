/*
 * Provides a geoprocessing control that picks a time configuration from four fixed groups.
 * MultiDays has a year with start and end days, SpecialDays has no parameters, WholeYear has a
 * single year, and WithinDay has a day of the year with start and end times. Day parameters carry
 * a calendar popup. Opening it turns the typed day number into a date in that parameter's year,
 * and applying it turns the picked date back into a day number. After a value is loaded, the
 * MultiDays year is copied into both of its day parameters, and calendar-only property changes are
 * kept from the base change handling.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using Geoprocessing.Controls.Properties;

namespace Geoprocessing.Controls
{
    [gpControl("component/sa/saTimeConfig.xaml")]
    #region saTimeConfig
    internal class saTimeConfig : fixed_group_control
    {
        #region properties - what to show in UI

        public override fixed_param_group[] Items
        {
            get
            {
                return _all;
            }
        }
        #endregion
        #region params
        private fixed_param_group[] _all;

        /// <summary>
        /// Day-of-year parameter with calendar support. _year starts at the current year and is
        /// changed only by setValueRaw for the MultiDays group, so the WithinDay day keeps the
        /// current year.
        /// </summary>
        internal sealed class ParamDay : simpleNumberT<int>
        {
            internal int _year = DateTime.Now.Year;

            /// <summary>
            /// Only an integer value moves Date; other text leaves the previous date. The range
            /// notifications are raised in every case.
            /// </summary>
            private bool sync_date()
            {
                string s = Value;
                int? val = Number<int>.TryFromString(s);
                if (val != null)
                {
                    Date = FromDayOfYear(_year, (int)val);
                }
                NotifyPropertyChanged("DateStart");
                NotifyPropertyChanged("DateEnd");

                return val == null ? false : true;
            }
            public override string Validate(string str)
            {
                return str;
            }
            /// <summary>
            /// Closes the popup without changing the day value.
            /// </summary>
            public ICommand OnCloseCalendar
            {
                get
                {
                    return new RelayCommand(() =>
                    {
                        IsPopup = false;
                    }, true);
                }
            }
            /// <summary>
            /// Closes the popup, then stores the picked date as a day number; for example, 1 March
            /// 2024 becomes "61".
            /// </summary>
            public ICommand OnApplyCalendar
            {
                get
                {
                    return new RelayCommand(() =>
                    {
                        IsPopup = false;
                        Value = ToDayOfYear(_date).ToString();

                    }, true);
                }
            }
            bool _popup = false;
            /// <summary>
            /// sync_date runs only when opening, and before _popup changes, so the calendar shows
            /// the date for the current day number.
            /// </summary>
            public bool IsPopup
            {
                get
                {
                    return _popup;
                }
                set
                {
                    if (value != _popup)
                    {
                        if (value == true)
                        {
                            sync_date();
                        }
                        _popup = value;
                        NotifyPropertyChanged("IsPopup");
                    }
                }
            }

            /// <summary>
            /// Starts as DateTime's default, 1 January of year 1, until a day number is synced.
            /// </summary>
            private DateTime _date = new DateTime();
            public DateTime Date
            {
                get
                {
                    return _date;
                }
                set
                {
                    if (_date != value)
                    {
                        _date = value;
                        NotifyPropertyChanged("Date");
                    }
                }
            }
            /// <summary>
            /// The selectable range runs from 1 January of _year to 31 December of the following
            /// year.
            /// </summary>
            public DateTime DateStart
            {
                get
                {
                    return new DateTime(_year, 1, 1);
                }
            }
            public DateTime DateEnd
            {
                get
                {
                    // Because DateEnd lies in the following year, a date picked there is still
                    // converted by ToDayOfYear using its own year.
                    return new DateTime(_year + 1, 12, 31);
                }
            }

            /// <summary>
            /// Applies the Gregorian leap rule in sequence: every fourth year, except centuries,
            /// except every 400th year. So 2024 and 2000 are leap years and 1900 is not. It then
            /// sums the months before the date and adds the day; 1 March 2023 gives 31 + 28 + 1 =
            /// 60.
            /// </summary>
            public static int ToDayOfYear(DateTime dateTime)
            {
                int[] days = new[] { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
                int leapYear = 0;

                var year = dateTime.Year;
                if ((year % 4) == 0)
                {
                    leapYear = 1;
                }
                if ((year % 100) == 0)
                {
                    leapYear = 0;
                }
                if ((year % 400) == 0)
                {
                    leapYear = 1;
                }
                if (leapYear == 1)
                {
                    days[1] += 1;
                }
                var day_of_year = 0;

                var day = dateTime.Day;
                var month = dateTime.Month;
                for (int i = 0; i < (month - 1); i++)
                {
                    day_of_year += days[i];
                }
                day_of_year += day;

                return day_of_year;

            }

            /// <summary>
            /// Clamps the day number to 1 through the year's length, then subtracts whole months
            /// until the remainder fits. For day 60 of 2023: 60 − 31 = 29 in February, then 29 − 28
            /// = 1, giving 1 March. Day 400 of 2023 clamps to 365, giving 31 December.
            /// </summary>
            public static DateTime FromDayOfYear(int year, int yearDay)
            {
                int[] days = new[] { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
                int leapYear = 0;
                var yyyy = year;
                if ((yyyy % 4) == 0)
                {
                    leapYear = 1;
                }
                if ((yyyy % 100) == 0)
                {
                    leapYear = 0;
                }
                if ((yyyy % 400) == 0)
                {
                    leapYear = 1;
                }
                if (leapYear == 1)
                {
                    days[1] += 1;
                }

                // 337 is the total of the eleven months other than February, so the maximum is 365
                // or 366.
                int max_day_of_year = ((leapYear == 1) ? 29 : 28) + 337;
                int day_of_year = yearDay;
                if (day_of_year < 1)
                {
                    day_of_year = 1;
                }
                else if (day_of_year > max_day_of_year)
                {
                    day_of_year = max_day_of_year;
                }
                int day = day_of_year;
                int month = 1;
                // The loop stops after November, so any remainder left after the clamp falls in
                // December.
                for (int i = 0; i < 11; i++)
                {
                    if (day <= days[i])
                    {
                        break;
                    }
                    day -= days[i];
                    month += 1;
                }

                var date = new DateTime(yyyy, month, day);

                return date;
            }

            /// <summary>
            /// Wraps the day value in single quotes, e.g. '45'.
            /// </summary>
            public override string ToString()
            {
                return string.Format("'{0}'", _value);
            }

        }
        #endregion

        /// <summary>
        /// SpecialDays has an empty parameter array. Each group gets its own parameter objects, and
        /// bind_params runs after all four groups exist.
        /// </summary>
        public saTimeConfig()
        {
            _all = new[]{
                new fixed_param_group{Type="MultiDays",      Name=Properties.Resources.saTimeConfig_MULTI_DAYS, Params=new ParamNumber[]{new simpleNumberT<int>(){Name=Properties.Resources.saTimeConfig_YEAR}, new ParamDay(){Name=Properties.Resources.saTimeConfig_START_DAY}, new ParamDay(){Name=Properties.Resources.saTimeConfig_END_DAY}}},
                new fixed_param_group{Type="SpecialDays",    Name=Properties.Resources.saTimeConfig_SPECIAL_DAYS,   Params=new ParamNumber[]{}},
                new fixed_param_group{Type="WholeYear",      Name=Properties.Resources.saTimeConfig_WHOLE_YEAR,     Params=new ParamNumber[]{new simpleNumberT<int>(){Name=Properties.Resources.saTimeConfig_YEAR}}},
                new fixed_param_group{Type="WithinDay",      Name=Properties.Resources.saTimeConfig_WITHIN_DAY,     Params=new ParamNumber[]{new ParamDay(){Name=Properties.Resources.saTimeConfig_DAY_OF_YEAR}, new simpleNumberT<double>(){Name=Properties.Resources.saTimeConfig_START_TIME}, new simpleNumberT<double>(){Name=Properties.Resources.saTimeConfig_END_TIME}}},
            };

            bind_params();
        }
        /// <summary>
        /// These names are raised only by ParamDay for the calendar popup, so they stop here and
        /// never reach the base handling.
        /// </summary>
        protected override void Parameter_Changed(object sender, PropertyChangedEventArgs e)
        {
            var pname = e.PropertyName;
            if (pname == "Date" || pname == "IsPopup" || pname == "DateStart" || pname == "DateEnd")
            {
                return;
            }
            base.Parameter_Changed(sender, e);
        }
        /// <summary>
        /// Only the MultiDays group (index 0) is adjusted: its year is copied into both day
        /// parameters. Each day's own value is then stored again without validation, while _block
        /// is set.
        /// </summary>
        public override void setValueRaw(string val)
        {
            base.setValueRaw(val);

            _block = true;

            if (CurSel == 0)
            {
                var year = (_all[0].Params[0] as simpleNumberT<int>).ValueT.Value;

                (_all[0].Params[1] as ParamDay)._year = (int)year;
                _all[0].Params[1].setValue_NoValidate(_all[0].Params[1].Value);
                (_all[0].Params[2] as ParamDay)._year = (int)year;
                _all[0].Params[2].setValue_NoValidate(_all[0].Params[2].Value);
            }

            _block = false;
        }
    }
    #endregion
}
