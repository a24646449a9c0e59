/*
 * Supports the benchmark-comparison data grid. A template column loads its cell template for each
 * cell and binds the new element to the row value under its BCName column. Extension methods read
 * a row's OBJECTID through its BCValue wrapper and recognise the standard deviation row. A row
 * style selector uses that id to choose a selectable or unselectable row style, both loaded once
 * from a XAML dictionary.
 */
using ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons.Models;
using ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources.BenchmarkComparisons;
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons.Views
{
    internal class BCDataGridTemplateColumn: DataGridTemplateColumn
    {
        public string BCName { get; set; }
        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            FrameworkElement element = (FrameworkElement)(cell.Column as BCDataGridTemplateColumn).CellTemplate.LoadContent();
            if (dataItem is DataRowView row)
            {
                try
                {
                    // If BCName is not a column, the indexer throws; the exception is swallowed
                    // and the element is returned without its own DataContext.
                    var value = row[this.BCName];
                    element.DataContext = value;
                }
                catch
                {

                }
            }
            return element;
        }
    }

    public static class DataRowViewExt
    {
        public static long GetObjectId(this DataRowView view)
        {
            // Returns -1 for a null view, a cell that is not a BCValue, or a value that is neither
            // long, int nor parsable text. For example, a wrapped int 42 gives 42 and a wrapped
            // string "17" gives 17.
            if (view == null) return -1;
            var value = (view.Row["OBJECTID"] as BCValue)?.Value;
            if (value is long longValue) return longValue;
            if (value is int intValue) return intValue;
            if (long.TryParse(value?.ToString(), out long parsed)) return parsed;
            return -1;
        }

        public static bool HasObjectId(this DataRowView view)
        {
            // Zero counts as an id; only the -1 sentinel or a negative parsed value fails.
            return (view.GetObjectId() >= 0);
        }

        public static bool IsStdDevRow(this DataRowView view)
        {
            // Compares the raw cell's string form, not the wrapped value, with the resource label.
            return view.Row["OBJECTID"].ToString() == BenchmarkComparisonsRes.BenchmarkStatisticsStandardDeviation;
        }

    }

    /// <summary>
    /// Add background color to Cmp Std Geos Tab DataGrid
    /// </summary>
    internal class StraightRowStyleSelector : StyleSelector
    {
        private static Style _Selectable = null;
        private static Style _Unselectable = null;
        static StraightRowStyleSelector()
        {
            ResourceDictionary resource = Application.LoadComponent(new Uri("/ArcGIS.Desktop.BusinessAnalyst;component/Views/BCDataGrid.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary;
            _Unselectable = resource["BC_DataGridRowStyle_Straight_Unselectable"] as Style;
            _Selectable = resource["BC_DataGridRowStyle_Straight_Selectable"] as Style;
        }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            // Items that are not DataRowView get the unselectable style, as do rows whose id
            // resolves to a negative number.
            if (item is DataRowView view && view.HasObjectId())
            {
                return _Selectable;
            }
            else
            {
                return _Unselectable;
            }
        }
    }
}
