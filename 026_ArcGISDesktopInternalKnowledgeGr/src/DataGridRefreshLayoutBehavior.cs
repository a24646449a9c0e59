/*
 * Lets a binding force a data grid to re-run its view and, optionally, reset horizontal scrolling.
 * Any change of the TriggerLayoutRefresh attached value, true or false, refreshes the grid's item
 * collection view. If RefreshHorizontalScrollViewOffset is true on the same grid, the scroll
 * viewer named DG_ScrollViewer is then scrolled back to the left edge.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using System.Diagnostics;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal static class DataGridRefreshLayoutBehavior
    {
        #region Fields

        private static readonly DependencyProperty RefreshHorizontalScrollViewOffsetProperty =
            DependencyProperty.RegisterAttached("RefreshHorizontalScrollViewOffset",
            typeof(bool),
            typeof(DataGridRefreshLayoutBehavior),
            new FrameworkPropertyMetadata(false));

        private static readonly DependencyProperty TriggerLayoutRefreshProperty =
            DependencyProperty.RegisterAttached("TriggerLayoutRefresh",
                typeof(bool),
                typeof(DataGridRefreshLayoutBehavior),
                new PropertyMetadata(false,
                    new PropertyChangedCallback(OnTriggerLayoutRefreshPropertyChanged)));

        #endregion

        #region Event Handling

        /// <summary>
        /// Accepts object, but the property is registered as bool, so SetValue rejects any other
        /// value type.
        /// </summary>
        internal static void SetRefreshHorizontalScrollViewOffset(DependencyObject dp, object value)
        {
            dp.SetValue(RefreshHorizontalScrollViewOffsetProperty, value);
        }

        internal static object GetRefreshHorizontalScrollViewOffset(DependencyObject dp)
        {
            return dp.GetValue(RefreshHorizontalScrollViewOffsetProperty);
        }

        internal static void SetTriggerLayoutRefresh(DependencyObject dp, object value)
        {
            dp.SetValue(TriggerLayoutRefreshProperty, value);
        }

        internal static object GetTriggerLayoutRefresh(DependencyObject dp)
        {
            return dp.GetValue(TriggerLayoutRefreshProperty);
        }

        /// <summary>
        /// The new value itself is never used. Only the change matters, so a view model toggles the
        /// bound flag to request each refresh.
        /// </summary>
        private static void OnTriggerLayoutRefreshPropertyChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
        {
            DataGrid dataGrid = dp as DataGrid;
            if (dataGrid != null)
            {
                object newValue = e.NewValue;
                if (newValue is bool)
                {
                    bool triggerLayoutRefresh = (bool)newValue;

                    try
                    {
                        ((CollectionView)dataGrid.Items).Refresh();

                        // The flag is read at refresh time, so it must be set before the trigger
                        // changes to take effect for that refresh.
                        newValue = GetRefreshHorizontalScrollViewOffset(dataGrid);
                        if (newValue is bool && (bool)newValue)
                        {
                            ScrollViewer scrollViewer = VisualLogicalTreeHelper.FindVisualChildByName<ScrollViewer>(
                               dataGrid, "DG_ScrollViewer", true, false);
                            if (scrollViewer != null)
                            {
                                scrollViewer.ScrollToHorizontalOffset(0);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions from the refresh or the scroll-viewer search are only written
                        // to the trace log, so a failed refresh never reaches the caller.
                        Trace.TraceError(ex.Message);
                    }
                }
            }
        }

        #endregion
    }
}
