/*
 * Filters a DataGrid's rows by the text in an attached FilterText property. Each change installs a
 * fresh predicate on the grid's CollectionView. The predicate keeps a JobQueryRow when any of its
 * non-null values contains the text, ignoring case under the current culture. Null or empty text
 * shows every row.
 */
using ArcGIS.Desktop.Workflow.Models.Queries;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ArcGIS.Desktop.Workflow.WorkflowPane
{
    class DataGridFilter
    {
        public static readonly DependencyProperty FilterProperty = DependencyProperty.RegisterAttached("FilterText", typeof(string), typeof(DataGridFilter),
        new UIPropertyMetadata(null, FilterPropertyChanged));

        private static void FilterPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            var dataGrid = source as DataGrid;

            if (dataGrid == null) { return; }

            var filterText = e.NewValue?.ToString();

            // Only works when ItemsSource is a CollectionView, and nothing happens otherwise. The
            // predicate captures this change's filterText, so a new one is built on every change.
            if (dataGrid?.ItemsSource is CollectionView)
            {
                (dataGrid.ItemsSource as CollectionView).Filter = null;
                (dataGrid.ItemsSource as CollectionView).Filter = new Predicate<object>(obj =>
                {
                    // Any exception inside the predicate hides that row. For example, with
                    // non-empty text, an item that is not a JobQueryRow becomes null and throws on
                    // item.Values.
                    try
                    {
                        var item = obj as JobQueryRow;
                        if(filterText=="" || filterText == null)
                        {
                            return true;
                        }

                        foreach (var value in item.Values.Where(x => x != null))
                        {
                            // Example: filter "abc" against the value "xABCy" gives IndexOf 1,
                            // which is greater than -1, so the row is kept.
                            if (value.ToString().IndexOf(filterText, StringComparison.CurrentCultureIgnoreCase) > -1)
                            {
                                return true;
                            }
                        }
                    }
                    catch
                    {
                    }

                    return false;
                });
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
