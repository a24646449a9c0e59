/*
 * Ribbon buttons on this control choose a date filter: each handler stores a SearchDate in Date
 * and calls SetDate, which turns it into a search clause and writes it to DateRange on the
 * DataContext view model. GetDate builds the clause as " created:[start TO end]" with both bounds
 * in milliseconds since 1970-01-01. It returns an empty string when no filter is chosen or a
 * custom range is incomplete. The two date pickers supply bounds only for the custom range.
 */
using System;
using System.Windows.Controls;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;
using QuaneniaSoftware.Windows.Controls.Editors;

namespace ArcGIS.Desktop.Internal.Catalog
{
    /// <summary>
    /// Interaction logic for SearchDateModified.xaml
    /// </summary>
    internal partial class DateModified : UserControl
    {
        /// <summary>
        /// Null means no filter, and GetDate then yields an empty clause.
        /// </summary>
        internal SearchDate? Date { get; set; }
        /// <summary>
        /// Filled from DataContext on the first SetDate call and reused afterwards, even if
        /// DataContext changes.
        /// </summary>
        private DateCreatedVM _vm = null;

        public DateModified()
        {
            InitializeComponent();
            // Both pickers are capped at the moment the control was built.
            DateBox1.Maximum = DateTime.Now;
            DateBox2.Maximum = DateTime.Now;
        }

        private void Button_Today(object sender, ExecuteRoutedEventArgs e)
        {
            Date = SearchDate.Today;
            SetDate();
        }

        private void Button_Yesterday(object sender, ExecuteRoutedEventArgs e)
        {
            Date = SearchDate.Yesterday;
            SetDate();
        }

        private void Button_Week(object sender, ExecuteRoutedEventArgs e)
        {
            Date = SearchDate.Week;
            SetDate();
        }

        private void Button_Month(object sender, ExecuteRoutedEventArgs e)
        {
            Date = SearchDate.Month;
            SetDate();
        }

        private void Button_ApplyDateRange(object sender, ExecuteRoutedEventArgs e)
        {
            Date = SearchDate.Range;
            SetDate();
        }

        private void Button_Clear(object sender, ExecuteRoutedEventArgs e)
        {
            Date = null;
            SetDate();
        }

        private void SetDate()
        {
            if (_vm == null)
                _vm = this.DataContext as DateCreatedVM;
            _vm.DateRange = GetDate();
        }

        private string GetDate()
        {
            if (Date == null)
                return string.Empty;

            SearchDate date = (SearchDate)Date;
            // Both bounds start at now. Each case moves d1 back to a midnight, and only Yesterday
            // and Range also change d2.
            DateTime day = DateTime.Now;
            DateTime d1 = day;
            DateTime d2 = day;
            long unix1 = 0;
            long unix2 = 0;

            switch (date)
            {
                case SearchDate.Yesterday:
                    day = DateTime.Now.AddDays(-1);
                    d1 = new DateTime(day.Year, day.Month, day.Day);
                    // Truncates the starting now to today's midnight, so Yesterday spans exactly
                    // one day, e.g. midnight of the 4th to midnight of the 5th.
                    d2 = new DateTime(d2.Year, d2.Month, d2.Day);
                    break;

                case SearchDate.Today:
                    day = DateTime.Now;
                    d1 = new DateTime(day.Year, day.Month, day.Day);
                    break;

                case SearchDate.Week:
                    // On the 10th at 15:00 this gives d1 as midnight of the 3rd, while d2 stays at
                    // the current time.
                    day = DateTime.Now.AddDays(-7);
                    d1 = new DateTime(day.Year, day.Month, day.Day);
                    break;

                case SearchDate.Month:
                    day = DateTime.Now.AddMonths(-1);
                    d1 = new DateTime(day.Year, day.Month, day.Day);
                    break;

                case SearchDate.Range:
                    day = DateTime.Now.AddMonths(-1);
                    // Without both picker values no range clause is built.
                    if (DateBox1.Value == null || DateBox2.Value == null)
                        return string.Empty;
                    // Picker values are used as they are, including any time part, and their order
                    // is not checked.
                    d1 = (DateTime)DateBox1.Value;
                    d2 = (DateTime)DateBox2.Value;
                    break;

                default:
                    return "";
            }

            unix1 = UnixTime(d1);
            unix2 = UnixTime(d2);

            return string.Format(" created:[{0} TO {1}]", unix1.ToString(), unix2.ToString());
        }

        private long UnixTime(DateTime time)
        {
            TimeSpan t = time - new DateTime(1970, 1, 1, 0, 0, 0);
            // The cast comes before the multiplication, so fractions of a second are dropped: 1.9
            // s gives 1000, not 1900.
            return (long)t.TotalSeconds * 1000;
        }
    }
}
