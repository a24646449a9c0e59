/*
 * A map tool that opens container editing mode for features the user selects while it is active.
 * When the tool is activated, it subscribes to map selection changes. SelectionChanged acts only
 * on selections flagged through _isToolSelection. It can widen a single point pick to every
 * feature under the click, then looks up containers for the selection. OpenContainerEditModeAsync
 * picks one container, directly or through a modal dialog, and enters editing mode. The
 * subscription token and dialog field are shared by activation and event handling, and
 * deactivation clears both.
 */
using System;
using System.Windows;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;
using System.Diagnostics;
using ArcGIS.Desktop.NetworkAnalysis.Facility.Properties;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Events;
using System.Threading.Tasks;
using System.Windows.Media;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing;
using ArcGIS.Core.Internal.CIM;
using ServiceContracts;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility.Tools
{
  internal class ContainmentViewTool : ContainmentToolBase
  {
    #region Private
    private SubscriptionToken _SelectionChangedToken;
    private SelectContainerDialogBox _selectionDialog = null;
    private SelectFeatureListViewModel _selectionListVM = null;

    /// <summary>
    /// One notification object is reused for every toast, so each display sets ImageSource and
    /// Message first.
    /// </summary>
    private Notification _toastNotification = new Notification();
    #endregion

    public ContainmentViewTool()
    {
      _toastNotification.Title = Resources.EnterContainmentToastCaption;
      _toastNotification.ImageSource = (Application.Current.Resources["Success_Toast48"]) as ImageSource;
    }

    ~ContainmentViewTool()
    {
    }

    #region Activation
    protected override async Task OnActivateAsync(bool active)
    {
      await base.OnActivateAsync(active);

      if (active)
      {
        // The null check keeps a repeated activation from adding a second subscription.
        if (_SelectionChangedToken == null)
          _SelectionChangedToken = MapSelectionChangedEvent.Subscribe(SelectionChanged);
      }
      else
        await OnDeactivateImpl();
    }

    protected override Task OnDeactivateImpl()
    {
      MapSelectionChangedEvent.Unsubscribe(_SelectionChangedToken);
      // Clearing the token lets the next activation subscribe again.
      _SelectionChangedToken = null;

      if (_selectionDialog != null)
      {
        // Closing an open dialog on deactivation ends its modal loop, so no container choice
        // outlives the tool.
        _selectionDialog.Close();
        _selectionDialog = null;
      }

      return Task.CompletedTask;
    }
    #endregion

    private async Task OpenContainerEditModeAsync(List<System.Tuple<FeatureLayer, List<ServiceContracts.AssociatedMapFeature>>> containerSelection)
    {
      // A null or empty container list shows a warning toast and never enters editing mode.
      if (containerSelection == null || containerSelection.Count == 0)
      {
        _toastNotification.ImageSource = (Application.Current.Resources["Warning_Toast48"]) as ImageSource;
        _toastNotification.Message = Resources.EnterContainmentToastMessageNothingSelected;
        FrameworkApplication.AddNotification(_toastNotification);
        return;
      }

      try
      {
        ProgressorSource progressor = new ProgressorSource(Resources.OpenContainmentView);
        var mapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;

        var result = await SelectionSetBuilder.QuerySelectionBuilder(mapView.Map, progressor.Progressor, "");
        var selSet = result;

        // Counts every container feature across all layers, including ones already in the set. For
        // example, one feature in each of two layers gives 2, which leads to the dialog.
        int numberOfFeatureSelected = 0;

        foreach (var elem in containerSelection)
          foreach (var feature in elem.Item2)
          {
            if (!selSet.Contains((MapMember)elem.Item1, feature.OID))
              selSet.Add((MapMember)elem.Item1, feature.OID);
            numberOfFeatureSelected++;
          }

        System.Tuple<FeatureLayer, AssociatedMapFeature> selectedContainerFeature = null;

        // With exactly one feature in total, the only list holding one entry is picked and no
        // dialog is shown.
        if (numberOfFeatureSelected == 1)
        {
          foreach (var elem in containerSelection)
          {
            if (elem.Item2 != null && elem.Item2.Count == 1)
            {
              selectedContainerFeature = new System.Tuple<FeatureLayer, AssociatedMapFeature>(elem.Item1, elem.Item2.First());
              break;
            }
          }
        }
        else
        {
          // The dialog is built and shown on the UI thread, and the lambda writes its choice into
          // selectedContainerFeature for the check below.
          NAFacilityUtil.ExecuteUIThread(()=>
          {
            _selectionDialog = new SelectContainerDialogBox();
            _selectionDialog.Owner = Application.Current.MainWindow;
            _selectionListVM = _selectionDialog.SelectFeatureListViewModel;

            _selectionListVM.SetContainerSelection(containerSelection, selSet.ToSelectionSet());

            bool? dialogResult = _selectionDialog.ShowDialog();

            // Only an explicit false result clears the map selection. Any other result maps the
            // chosen list item back to a layer and feature pair.
            if (dialogResult == false)
            {
              NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView.ClearMapSelection();
            }
            else
            {
              selectedContainerFeature = _selectionListVM.GetSelectedItem(_selectionDialog.SelectFeatureListBox.SelectedItem);
            }

            // Resetting the field re-enables selection handling in SelectionChanged.
            _selectionDialog = null;
          });
        }

        // The value is still null when the dialog was cancelled or when no layer held a single
        // feature.
        if (selectedContainerFeature == null)
        {
          _toastNotification.ImageSource = (Application.Current.Resources["Warning_Toast48"]) as ImageSource;
          _toastNotification.Message = Resources.EnterContainmentToastMessageNothingSelected;
          FrameworkApplication.AddNotification(_toastNotification);

          return;
        }

        await NetworkAnalysisFacilityModule.Singleton.ActivateContainerEditingModeAsync(mapView, selectedContainerFeature, progressor.Progressor);
        // The success toast is shown only after editing mode activation has completed without
        // throwing.
        _toastNotification.ImageSource = (Application.Current.Resources["Success_Toast48"]) as ImageSource;
        _toastNotification.Message = Resources.EnterContainmentToastMessageSuccess;
        FrameworkApplication.AddNotification(_toastNotification);
      }
      catch (Exception ex)
      {
        // Errors here are traced and passed on to the caller, which shows a toast.
        Trace.WriteLine($"--- ContainmentViewTool.OpenContainerEditModeAsync exception ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine($"--- ContainmentViewTool.OpenContainerEditModeAsync exception ---");
        // Rethrowing keeps the original stack, and SelectionChanged turns the message into a
        // warning toast.
        throw;
      } 
    }

    // If a point is selected with a single-click, try to find features using HitTest. Scenario: street light in containment is a point on a line.
    private async Task<bool> AddFeaturesAtClickLocation(Map map)
    {
      // Queries every feature under the click point, not just the single feature the point
      // selection kept.
      var selection = await NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView.QueryFeatures(ClickLocation, false);
      if (selection != null && selection.Count() > 1)
      {
        var newSelection = new SelectionSetBuilder();
        foreach (var item in selection.GetSelection())
        {
          newSelection.Add(item.MapMember, item.Oids);
        }
        // Flagging the selection makes the next change event run through SelectionChanged. That
        // event then has more than one feature, so it skips this widening and goes straight to the
        // container lookup.
        _isToolSelection = true;
        await QueuedTask.Run(() =>
        {
          map.SetSelection(newSelection.ToPublicSelectionSet(), SelectionCombinationMethod.New);
        });
        
        return true;
      }
      return false;
    }
    
    /// <summary>
    /// The handler is async void, so its body catches exceptions itself rather than letting them
    /// escape the event.
    /// </summary>
    private async void SelectionChanged(MapSelectionChangedEventArgs e)
    {
      if (_isToolSelection == false)
        return;
      // The flag is cleared at once, so later selection changes not made by the tool are ignored.
      _isToolSelection = false;
      if (NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView == null ||
          e.Map != NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView.Map)
        return;

      // no selection, no action.
      if ((e.Selection == null) || (e.Selection.Count == 0))
        return;

      // While the selection list (dialog) is alive, don't change the selection through clicks,
      // because clicking the list of conainers in the dialog would clear the selection!

      if (_selectionDialog == null)
      {
        try
        {
          // A single-feature point pick may be widened. When it is, this call returns and the
          // resulting selection event does the rest.
          if (e.IsPointSelection && e.Selection.Count == 1)
          {
            if (await AddFeaturesAtClickLocation(e.Map))
              return;
          }

          // Resolves the current selection of the event's map into container layers and their
          // features, without progress reporting.
          var containerSelection = await NetworkAnalysisFacilityModule.Singleton.GetContainerInfoFromSelectionAsync(e.Map.URI, Progressor.None);

          await OpenContainerEditModeAsync(containerSelection);
        }
        catch (Exception ex)
        {
          // Modify toast notification caption and image to indicate error.
          _toastNotification.ImageSource = (Application.Current.Resources["Warning_Toast48"]) as ImageSource;
          _toastNotification.Message = ex.Message;
          FrameworkApplication.AddNotification(_toastNotification);
        }
      }
    }
  }
}
