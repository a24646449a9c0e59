using QuaneniaSoftware.Windows.Controls.DataGrid;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Workflow.Models;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Workflow.Models.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.Workflow
{
  /// <summary>
  /// Interaction logic for WorkflowPaneView.xaml
  /// </summary>
  internal partial class WorkflowPaneView : UserControl, IDisposable
  {
    private MapControlInternal mapControl;
    private bool bSelectionChanged;
    public WorkflowPaneView()
    {
      InitializeComponent();
      DataContextChanged += (s, e) =>
      {
        //get the old view model's map view
        var oldVm = e.OldValue as WorkflowPaneViewModel;
        //get the new view model's map view
        var vm = e.NewValue as WorkflowPaneViewModel;
        // The map is loaded here for a view model whose MapView already exists, since no MapView
        // change notification will arrive for it.
        MapViewInternal mapView = vm?.MapView;
        if (mapView != null)
        {
          LoadMap(mapView, vm.Path);
        }
        //property changed handlers for the views view model
        if (oldVm != null)
          oldVm.PropertyChanged -= WorkflowPaneViewModel_PropertyChanged;
        if (vm != null)
          vm.PropertyChanged += WorkflowPaneViewModel_PropertyChanged;
      };
    }

    public void Dispose()
    {
      Dispose(true);
    }

    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        // The active view is released first, through the same path LoadMap uses, and then the
        // control itself.
        if (mapControl != null)
        {
          DisposeView(mapControl.ActiveView);
          mapControl.Dispose();
        }
      }
    }

    #region VMProperty Changed Handler

    /// <summary>
    /// property changed for the view models properties
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void WorkflowPaneViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      //watch for a change to the MapView property.
      if (e.PropertyName == "MapView")
      {
        WorkflowPaneViewModel vm = sender as WorkflowPaneViewModel;
        // PropertyChanged can be raised off the UI thread, and the map control must be built on
        // the dispatcher.
        System.Windows.Application.Current.Dispatcher.Invoke(
           new Action(() => { LoadMap(vm.MapView, vm.Path); }));
      }
      if (e.PropertyName == "SelectedItems")
      {
        var selection = (sender as WorkflowPaneViewModel).SelectedItems;
        // Mirrors the view model's selection into the grid. Adding rows here fires
        // SelectionChanged, which in turn updates the map.
        JobQueryDataGrid.SelectedItems.Clear();
        foreach (JobQueryRow item in selection)
        {
          JobQueryDataGrid.SelectedItems.Add(item);
        }
      }
    }
    #endregion

    #region LoadMap
    /// <summary>
    /// Load a new Map View into the mini-map
    /// </summary>
    /// <param name="view">The new view</param>
    /// <param name="path">path to the job file used to initialize the view navigation</param>
    private void LoadMap(MapViewInternal view, string path)
    {
      Logger.Log(() => { return "MapView property changed,"; }, (int)Logger.LogCategory.Performance, "LoadMap");
      if (this.mapControl == null)
      {
        Logger.Log(() => { return "Creating new MapControl"; }, (int)Logger.LogCategory.Performance, "LoadMap");
        this.mapControl = new MapControlInternal();
        Logger.Log(() => { return "Done creating MapControl"; }, (int)Logger.LogCategory.Performance, "LoadMap");
      }
      // The previous view is kept so it can be disposed only after the control has switched to the
      // new one.
      View oldView = mapControl.ActiveView;

      Logger.Log(() => { return "Setting the MapControl's ActiveView"; }, (int)Logger.LogCategory.Performance, "LoadMap");
      mapControl.ActiveView = view;
      Logger.Log(() => { return "Done setting the MapControl's ActiveView"; }, (int)Logger.LogCategory.Performance, "LoadMap");

      // Without a view the control is dropped, and the content below is set to null, which clears
      // the mini-map.
      if (view == null)
      {
        // dispose of the map control if we don't have a view
        this.mapControl.Dispose();
        this.mapControl = null;
      }
      else
      {
        Logger.Log(() => { return "Initializing the MapControl"; }, (int)Logger.LogCategory.Performance, "LoadMap");
        // Navigation must be assigned before InitializeComponent so the view starts from the job
        // file path.
        view.Navigation = new CustomViewerNavigation(view, path, null);
        this.mapControl.InitializeComponent();
        Logger.Log(() => { return "Done initializing the MapControl"; }, (int)Logger.LogCategory.Performance, "LoadMap");
      }
      this.JobsAOIMapContent.Content = this.mapControl;
      // Disposing the old view last keeps it alive until nothing displays it anymore.
      DisposeView(oldView);
      Logger.Log(() => { return "Done updating map"; }, (int)Logger.LogCategory.Performance, "LoadMap");
    }

    private static void DisposeView(View view)
    {
      if (view == null)
        return;

      //only clean up the view if uninitializing it did not fault
      view.UninitializeView().ContinueWith(t =>
      {
        if (!t.IsFaulted)
        {
          view.Navigation = null;
          view.Dispose();
        }
      });
    }
    #endregion

    #region UI events
    /// <summary>
    /// Event handler for collapsing an expander in the UI
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnExpanderCollapsed(object sender, RoutedEventArgs e)
    {
      // While the map expander is disabled, the pane does not force the other expander open.
      if (!JobsAOIMapExpander.IsEnabled)
        return;

      Expander expander = e.Source as Expander;
      //if its one expander in the pane, set the other one to be expanded
      if (expander == JobQueryResultsExpander)
      {
        JobsAOIMapExpander.IsExpanded = true;
      }
      else if (expander == JobsAOIMapExpander)
      {
        JobQueryResultsExpander.IsExpanded = true;
      }
    }

    /// <summary>
    /// When the AOI map expander is expanded, update the map selection if the job selection
    /// changed while the map was not visible.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnExpanderExpanded(object sender, RoutedEventArgs e)
    {
      if (!JobsAOIMapExpander.IsEnabled)
        return;

      // Only the map expander triggers the refresh, and only when a selection change was deferred
      // while the map was hidden.
      if (((e.Source as Expander) == JobsAOIMapExpander) && (mapControl != null) && bSelectionChanged)
      {
        UpdateMapControl(JobQueryDataGrid);
        bSelectionChanged = false;
      }
    }
    /// <summary>
    /// When selecting job rows within the data grid on the UI, update the selection on extent indicator by calling this method
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void JobQueryDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // Marks the selection as stale; it is cleared only once the map has actually been updated,
      // so OnExpanderExpanded can catch up later.
      bSelectionChanged = true;
      // The close and reopen actions are turned on only when the matching user privilege state is
      // already active.
      if (FrameworkApplication.State.Contains("esri_workflow_workflowCloseJobUserPrivilegeState"))
        FrameworkApplication.State.Activate("esri_workflow_CloseJobEnabledState");
      if (FrameworkApplication.State.Contains("esri_workflow_workflowCanReopenClosedJobsUserPrivilegeState"))
        FrameworkApplication.State.Activate("esri_workflow_ReopenJobEnabledState");
      // With the map hidden, updating is deferred until OnExpanderExpanded.
      if (mapControl != null && JobsAOIMapExpander.IsExpanded) // no need to update the map if the aoi map is not visible
      {
        ThemedDataGrid dg = e.Source as ThemedDataGrid;
        UpdateMapControl(dg);
        bSelectionChanged = false;
      }
    }
    /// <summary>
    /// Being async void, any exception escapes to no caller; the catch below logs failures instead
    /// of letting them reach the dispatcher.
    /// </summary>
    private async void UpdateMapControl(ThemedDataGrid dg)
    {
      try
      {
        MapViewInternal view = mapControl.ActiveView as MapViewInternal;
        //ensure that view is not busy and clear any selection
        if (!view.Busy)
        {
          view.ClearSelection();
          view.IdentifyWindowManager.ClosePopups();
        }
        IEnumerable<JobQueryRow> selectedrows = dg.SelectedItems.Cast<JobQueryRow>().ToList();
        if (selectedrows != null && selectedrows.Count() > 0)
        {
          string whereClause = null;

          // query AOI layers
          FeatureLayer featureLayer = view.Map.Layers
            .FirstOrDefault(l => l.Name.Contains("JTX_JOBS_AOI")) as FeatureLayer;
          if (featureLayer != null)
          {
            string jobIDFieldName = featureLayer.Name + ".JOB_ID";
            whereClause = BuildWhereClause(selectedrows);
            // Layer selection has to run on the QueuedTask thread, so each query is awaited there
            // in turn.
            await QueuedTask.Run(() =>
            {
              var queryFilter = new QueryFilter();
              // The layer name is prefixed to JOB_ID, giving a qualified field such as
              // "<layer>.JOB_ID in (12,40)".
              queryFilter.WhereClause = jobIDFieldName + whereClause;
              // Select is only called for its effect of selecting the matching features on the
              // map; the cursor is disposed without being read.
              using (var rowCursor = featureLayer.Select(queryFilter))
              {
              }
            });
          }

          // query POI layers
          featureLayer = view.Map.Layers
            .FirstOrDefault(l => l.Name.Contains("JTX_JOBS_POI")) as FeatureLayer;
          if (featureLayer != null)
          {
            string jobIDFieldName = featureLayer.Name + ".JOB_ID";
            await QueuedTask.Run(() =>
            {
              var queryFilter = new QueryFilter();
              // Reuses the AOI clause when one was built; if no AOI layer was found, the clause is
              // built here instead, so the POI query never depends on the AOI layer existing.
              queryFilter.WhereClause = jobIDFieldName + (whereClause ?? BuildWhereClause(selectedrows));
              using (var rowCursor = featureLayer.Select(queryFilter))
              {
              }
            });
          }
        }
      }
      catch (Exception ex)
      {
        Logger.Log(() => { return String.Format("Failed to update map selection to match job list selection: {0}", ex.Message); },
          (int)Logger.LogCategory.Performance, "UpdateMapControl");
      }
    }
    private string BuildWhereClause(IEnumerable<JobQueryRow> selectedRows)
    {
      string idList = "";
      foreach (JobQueryRow row in selectedRows)
      {
        idList = idList + row.JobID + ",";
      }
      // Every selected row adds its ID and a comma, so the trailing comma is cut off here. For IDs
      // 12 and 40 the text is "12,40,", giving " in (12,40)". An empty selection would leave an
      // empty string, and Substring(0, -1) would throw, so callers must pass at least one row.
      return " in (" + idList.Substring(0, idList.Length - 1) + ")";
    }

    private void Expander_Expanded(object sender, RoutedEventArgs e)
    {
      Visual visual = sender as Visual;

      // Walks up from the expander until it reaches its containing row; if no row is found,
      // nothing changes.
      while (visual != null)
      {
        if (visual is DataGridRow)
        {
          DataGridRow gridRow = (DataGridRow)visual;
          gridRow.DetailsVisibility = Visibility.Visible;



          (this.DataContext as WorkflowPaneViewModel).PopualateDetails(gridRow.Item);
          break;
        }
        visual = VisualTreeHelper.GetParent(visual) as Visual;
      }
    }

    private void Expander_Collapsed(object sender, RoutedEventArgs e)
    {
      Visual visual = sender as Visual;

      while (visual != null)
      {
        if (visual is DataGridRow)
        {
          DataGridRow gridRow = (DataGridRow)visual;
          gridRow.DetailsVisibility = Visibility.Collapsed;
          break;
        }
        visual = VisualTreeHelper.GetParent(visual) as Visual;
      }
    }

    private void SearchTextBox_Search(object sender, RoutedEventArgs e)
    {
      (this.DataContext as WorkflowPaneViewModel).SearchText = SearchTextBox.Text;
    }

    private void Button_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      // Marking the event handled stops the click from also selecting the row; only clicks on the
      // ID text open the job.
      e.Handled = true;
      TextBlock source = e.Source as TextBlock;
      if (source == null)
        return;

      JobQueryRow row = source.DataContext as JobQueryRow;
      if (row == null)
        return;

      (this.DataContext as WorkflowPaneViewModel).OpenJobRowCommand.Execute(row.JobID);
    }
    #endregion
  }
}
