/*
 * Adds an AutoScrollIntoView attached property for DataGrid that keeps the selected row scrolled
 * into view. Setting it to true subscribes to SelectionChanged and scrolls to any row that is
 * already selected. Setting it to false unsubscribes. Each scroll is queued on the grid's
 * dispatcher, refreshes layout and then calls ScrollIntoView. Exceptions are written to the trace
 * and swallowed.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView
{
  public partial class DataGridBehavior
  {
    #region markers

    public static readonly DependencyProperty AutoScrollIntoViewProperty =
        DependencyProperty.RegisterAttached("AutoScrollIntoView",
        typeof(bool), typeof(DataGridBehavior), new UIPropertyMetadata(false, OnAutoScrollIntoViewWhenSelectionChanged));

    public static bool GetAutoScrollIntoView(DataGrid dataGrid)
    {
      return (bool)dataGrid.GetValue(AutoScrollIntoViewProperty);
    }

    public static void SetAutoScrollIntoView(DataGrid dataGrid, bool value)
    {
      dataGrid.SetValue(AutoScrollIntoViewProperty, value);
    }

    #endregion
    #region function

    /// <summary>
    /// WPF calls this only when the value actually changes, so setting true twice does not
    /// subscribe the handler twice.
    /// </summary>
    private static void OnAutoScrollIntoViewWhenSelectionChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
    {
      DataGrid dataGrid = depObj as DataGrid;
      if (dataGrid == null) return;
      // A non-bool value is ignored and leaves the subscription as it was.
      if (!(e.NewValue is bool)) return;
      try
      {
        if ((bool)e.NewValue)
        {
          dataGrid.SelectionChanged += OnDataGridSelectionChanged;

          if (dataGrid.SelectedItem != null)
          {
            // The scroll is deferred so it runs after the current property change. The grid and
            // its selection are checked again inside the callback, because they may have changed
            // by then.
            dataGrid.Dispatcher.BeginInvoke((Action)(() => 
            {
              try
              {
                if (dataGrid != null && dataGrid.SelectedItem != null && dataGrid.Items != null && dataGrid.Items.Count > 0)
                {
                  // Layout is brought up to date before scrolling so ScrollIntoView works on the
                  // grid's current state.
                  dataGrid.UpdateLayout();
                  dataGrid.ScrollIntoView(dataGrid.SelectedItem);
                }
              }
              catch
              {
                Trace.WriteLine("DataGrid AutoScrollIntoView Behavior");
              }
            }));              
          }
        }
        else
          dataGrid.SelectionChanged -= OnDataGridSelectionChanged;
      }
      catch
      {
        Trace.WriteLine("DataGrid AutoScrollIntoView Behavior");
      }
    }

    private static void OnDataGridSelectionChanged(object sender, RoutedEventArgs e)
    {
      try
      {
        // SelectionChanged is a routed event that also bubbles up from selectors inside the grid.
        // Only the grid's own selection changes pass this check.
        if (sender != e.OriginalSource)
          return;
        DataGrid dataGrid = e.OriginalSource as DataGrid;
        if (dataGrid != null)
        {
          if (dataGrid.SelectedItem != null)
          {
            dataGrid.Dispatcher.BeginInvoke((Action)(() =>
            {
              try
              {
                if (dataGrid != null && dataGrid.SelectedItem != null && dataGrid.Items != null && dataGrid.Items.Count > 0)
                {
                  dataGrid.UpdateLayout();
                  dataGrid.ScrollIntoView(dataGrid.SelectedItem);
                }
              }
              catch
              {
                Trace.WriteLine("DataGrid AutoScrollIntoView Behavior");
              }
            }));
          }
        }
      }
      catch
      {
        Trace.WriteLine("DataGrid AutoScrollIntoView Behavior");
      }      
    }
    #endregion
  }
}
