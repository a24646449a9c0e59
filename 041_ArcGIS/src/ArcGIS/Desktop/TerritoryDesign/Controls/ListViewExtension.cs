/*
 * Attached properties that drive a WPF ListView from a DataTableSource and its column list.
 * Setting the source makes it the ItemsSource, forces a layout pass and then refreshes auto-width
 * columns. Setting the column list reconciles the GridView's GridViewColumnEx columns against it
 * by ColumnGUID: matched columns are updated, unmatched ones removed, and newcomers added or
 * inserted next to their successor. Auto-width columns are re-measured by briefly changing their
 * Width, either after a new source or when the auto-update flag changes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.TerritoryDesign.Controls
{
    /// <summary>
    ///  handles ListView add/update dynamics properties
    /// </summary>
    public class ListViewExtension 
    {
        /// <summary>
        /// DataTableSource property for a ListView
        /// </summary>
        public static readonly DependencyProperty DataTableSourceProperty =
            DependencyProperty.RegisterAttached("DataTableSource", typeof(DataTableSource), typeof(ListViewExtension),
            new FrameworkPropertyMetadata(null, OnDataTableSourceChanged)); // default value

        /// <summary>
        /// Is autoupdating the column widths?
        /// </summary>
        public static readonly DependencyProperty IsAutoUpdatingColumnWidthsProperty =
           DependencyProperty.RegisterAttached(
                           "IsAutoUpdatingColumnWidths",
                           typeof(int),
                           typeof(ListViewExtension),
                           new UIPropertyMetadata(-1, OnIsAutoUpdatingColumnWidthsChanged));

        /// <summary>
        /// Brief add/update of the column in a GridView
        /// </summary>
        public static readonly DependencyProperty DataTableSourceColumnsProperty =
            DependencyProperty.RegisterAttached("DataTableSourceColumns", typeof(DataTableSourceColumns), typeof(ListViewExtension),
           new UIPropertyMetadata(null, OnDataTableSourceColumnsChanged));

        /// <summary>
        /// Reconciles the grid in place rather than rebuilding it, so existing columns keep their
        /// current order and state and only newcomers are positioned. An empty grid simply receives
        /// every column in list order.
        /// </summary>
        private static void OnDataTableSourceColumnsChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            if (o is ListView listView)
            {
                if (listView.View is GridView gridView)
                {
                    if (gridView.Columns.Count > 0)
                    {
                        DataTableSourceColumns newColumns = e.NewValue as DataTableSourceColumns;
                        // A null or empty list removes every column.
                        if (newColumns == null || newColumns.Count == 0)
                        {
                            gridView.Columns.Clear();
                        }
                        else
                        {
                            // This copy ends up holding only the entries that matched no existing
                            // column, that is, the ones still to be added.
                            DataTableSourceColumns newColumnsSave = new DataTableSourceColumns(newColumns);

                            // Walks backwards so RemoveAt does not shift the indices of columns
                            // not yet visited.
                            for (int idx = gridView.Columns.Count - 1; idx >= 0; idx--)
                            {
                                GridViewColumnEx gc = gridView.Columns[idx] as GridViewColumnEx;

                                // Columns are matched only by ColumnGUID, never by position or
                                // header.
                                int newIndx = newColumns.FindIndex(c => c.ColumnGUID.Equals(gc.ColumnGUID));
                                // remove any columns not included
                                if (newIndx >= 0)
                                {
                                    // update exising columns
                                    gc.UpdateColumn(listView, newColumns[newIndx]);

                                    newColumnsSave.Remove(newColumns[newIndx]);
                                }
                                else gridView.Columns.RemoveAt(idx);
                            }

                            // add any new columns
                            for (int idx = newColumnsSave.Count - 1; idx >= 0; idx--)
                            {
                                // Newcomers are handled from last to first, so the column that
                                // follows each one in the new list is already in the grid when it
                                // is placed. Example: the grid holds [A,C] and the new list is
                                // [A,B,C,D], leaving [B,D]. D is last in the list and is appended,
                                // giving [A,C,D]. B is followed by C, found at grid index 1, and
                                // is inserted there, giving [A,B,C,D].
                                var newColumn = newColumnsSave[idx];
                                int newIndx = newColumns.FindIndex(c => c.ColumnGUID.Equals(newColumn.ColumnGUID));

                                // newest one, just add to the end
                                if (newIndx == (newColumns.Count - 1))
                                {
                                    gridView.Columns.Add(new GridViewColumnEx(newColumn, listView));
                                }
                                else
                                {
                                    // add at the index before the "next" new column index
                                    DataTableSourceColumn ndx = newColumns[newIndx + 1];
                                    // Searches the grid for the successor's GUID and inserts the
                                    // newcomer at that index, which puts it just before the
                                    // successor. Only the first match is used.
                                    for (int idx2 = gridView.Columns.Count - 1; idx2 >= 0; idx2--)
                                    {
                                        GridViewColumnEx gc = gridView.Columns[idx2] as GridViewColumnEx;
                                        if (gc.ColumnGUID.Equals(ndx.ColumnGUID))
                                        {
                                            gridView.Columns.Insert(idx2, new GridViewColumnEx(newColumn, listView));
                                            break;
                                        }
                                    }
                                }
                            }

                        }
                    }
                    else
                    {
                        foreach (DataTableSourceColumn col in e.NewValue as DataTableSourceColumns)
                        {
                            gridView.Columns.Add(new GridViewColumnEx(col, listView));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Any change of the stored int triggers a refresh, and the value itself is not read here.
        /// Setting true twice in a row changes nothing and refreshes only once, while the first
        /// false after the default -1 does refresh.
        /// </summary>
        private static void OnIsAutoUpdatingColumnWidthsChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            if (o is ListView listView)
            {
                if (listView.View is GridView gridView)
                {
                    UpdateColumnWidths(gridView);
                }
            }
        }

        /// <summary>
        /// Update ListView column width.
        /// </summary>
        public static void UpdateColumnWidths(GridView gridView)
        {
            // Only columns in auto width (NaN) are touched, and fixed widths are left alone.
            foreach (var column in gridView.Columns)
            {
                // Width is a dependency property, so assigning NaN to a column that is already NaN
                // raises no change and triggers no re-measure. Going through 0 first forces WPF to
                // size the column to its current content again.
                if (double.IsNaN(column.Width))
                {
                    // hack
                    column.Width = 0;

                    // this is what you really want
                    column.Width = double.NaN;
                }
            }
        }

        /// <summary>
        /// Get IsAutoUpdatingColumnWidths
        /// </summary>
        public static bool GetIsAutoUpdatingColumnWidths(ListView listView)
        {
            // Maps the stored int to bool: the default -1 and the 0 written for false both read as
            // false, and only the 1 written for true reads as true.
            return (int)listView.GetValue(IsAutoUpdatingColumnWidthsProperty) > 0;
        }

        /// <summary>
        /// Set IsAutoUpdatingColumnWidths
        /// </summary>
        public static void SetIsAutoUpdatingColumnWidths(ListView listView, bool value)
        {
            listView.SetValue(IsAutoUpdatingColumnWidthsProperty, value ? 1 : 0);
        }
        #region DataTableSource Property

        /// <summary>
        /// Get the DataTableSource value
        /// </summary>
        public static DataTableSource GetDataTableSource(DependencyObject d)
        {
            return (DataTableSource)d.GetValue(DataTableSourceProperty);
        }

        /// <summary>
        /// Set the DataTableSource value
        /// </summary>
        public static void SetDataTableSource(DependencyObject d,
                                              DataTableSource value)
        {
            d.SetValue(DataTableSourceProperty, value);
        }

        /// <summary>
        /// Implement a call back to monitor whenever the value of "DataTableSource" changed.
        /// </summary>
        private static void OnDataTableSourceChanged(DependencyObject d,
                                                     DependencyPropertyChangedEventArgs e)
        {
            // The callback casts without checking, so the property is meant for ListView targets.
            var obj = d as ListView;
            DataTableSource newValue = e.NewValue as DataTableSource;
            // Holding the source's SyncRoot keeps the rebinding and layout pass from overlapping
            // other code that locks the same root. With a null source a fresh object is locked,
            // which excludes nothing.
            lock (newValue?.SyncRoot ?? new object())
            {
                // tie to new table
                obj.ItemsSource = newValue;

                // for some reason a repaint is need after an update
                obj.InvalidateMeasure();
                // The invalidations followed by UpdateLayout run layout synchronously, so the rows
                // are measured before the column widths are refreshed below.
                obj.InvalidateArrange();
                obj.InvalidateVisual();
                obj.UpdateLayout();

                // Auto-width columns are recomputed against the rows of the new source.
                if (obj.View is GridView gridView)
                {
                    UpdateColumnWidths(gridView);
                }
            }
        }

        public static DataTableSourceColumns GetDataTableSourceColumns(DependencyObject d)
        {
            return (DataTableSourceColumns)d.GetValue(DataTableSourceColumnsProperty);
        }

        public static void SetDataTableSourceColumns(DependencyObject d,
                                              DataTableSourceColumns value)
        {
            d.SetValue(DataTableSourceColumnsProperty, value);
        }
        #endregion//DataTableSource Property
    }
}
