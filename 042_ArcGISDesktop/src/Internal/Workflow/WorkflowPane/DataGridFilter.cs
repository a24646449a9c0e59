/*
 * Filters a DataGrid's rows by text through the attached FilterText property. Each change installs
 * a new predicate on the grid's CollectionView that shows a row when any non-null value of the
 * JobQueryRow contains the text, ignoring case under the current culture, while empty or null text
 * shows every row. The predicate captures the text at the time of the change, so it is rebuilt on
 * every change.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Windows.Data;
using ArcGIS.Desktop.Workflow.Models.Queries;

namespace ArcGIS.Desktop.Internal.Workflow.WorkflowPane
{
    internal class DataGridFilter
    {
        public static readonly DependencyProperty FilterProperty = DependencyProperty.RegisterAttached("FilterText", typeof(string), typeof(DataGridFilter), new UIPropertyMetadata(FilterPropertyChanged));

        private static void FilterPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            if (!(source is DataGrid dataGrid)) return;

            string filterText = e.NewValue?.ToString();

            // Only applies when ItemsSource is itself a CollectionView; other sources stay
            // unfiltered, and text set before ItemsSource is assigned has no effect until the text
            // changes again.
            if (dataGrid?.ItemsSource is CollectionView)
            {
                ((CollectionView)dataGrid.ItemsSource).Filter = null;
                ((CollectionView)dataGrid.ItemsSource).Filter = (obj) =>
                {
                    try
                    {
                        JobQueryRow jobRow = obj as JobQueryRow;
                        if (filterText == "" || filterText == null) return true;

                        var values = jobRow.Values.Where(x => x != null);
                        foreach (var val in values)
                        {
                            // Substring match on each value's ToString text: the filter "ed"
                            // matches the value "Created", and dates and numbers match in their
                            // culture-formatted form.
                            if (val.ToString().IndexOf(filterText, StringComparison.CurrentCultureIgnoreCase) > -1)
                                return true;
                        }
                    }
                    catch { }
                    // Reached when no value matches or when an exception was swallowed, as for a
                    // row that is not a JobQueryRow, so such rows are hidden while filter text is
                    // set.
                    return false;
                };
            }
        }

        public static void SetFilterText(DependencyObject element, string value)
        {
            element.SetValue(FilterProperty, value);
        }

        public static string GetFilterText(DependencyObject element)
        {
            return element.GetValue(FilterProperty) as string;
        }
    }
}
