/*
 * Passes subnetwork controller features selected on the active map to the controller dock pane.
 * Activation finds the pane and deactivates the tool if the pane is absent. It then subscribes
 * once to map selection changes and turns on snapping for the active view. Deactivation turns
 * snapping off and unsubscribes through OnDeactivateImpl. A mouse release marks the next selection
 * as made by the tool. The handler then queries controller info and hands the features, domain
 * names and asset groups to the pane, reporting any exception through FlagHasError.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using System.Threading.Tasks;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;

using ArcGIS.Desktop.NetworkAnalysis.Facility;


namespace ArcGIS.Desktop.NetworkAnalysis.Facility.Tools
{
  internal class SelectSourceFeatureTool : SelectTool
  {
    /// <summary>
    /// Kept so that the subscription is made only once and can later be removed.
    /// </summary>
    private SubscriptionToken _SelectionChangedToken = null;

    protected ModifyControllerViewModel _sourcePane = null;
    protected bool _isToolSelection = false;

    public SelectSourceFeatureTool()
      : base()
    {
      _cursorFile = "/ArcGIS.Desktop.NetworkAnalysis.Facility;component/Cursors/EditWhite.cur";
    }

    ~SelectSourceFeatureTool()
    {
    }

    protected override async Task OnActivateAsync(bool active)
    {
      // The base is activated before the pane is checked, so a missing pane is handled by an
      // explicit DeactivateTool.
      await base.OnActivateAsync(active);

      DockPane pane = FrameworkApplication.DockPaneManager.Find("esri_networkanalysis_utility_ModifyControllerPane");
      if (pane == null)
      {
        await base.DeactivateTool();
        return;
      }
      _sourcePane = pane as ModifyControllerViewModel;

      if (_sourcePane == null)
      {
        await base.DeactivateTool();
        return;
      }

      // Panes may be null, and the active pane may not be a viewer; in either case view stays null
      // and snapping is left alone.
      ViewerPaneViewModel viewerPane = FrameworkApplication.Panes == null ? null :
                                                      FrameworkApplication.Panes.ActivePane as ViewerPaneViewModel;
      View view = null;
      if (viewerPane != null)
        view = viewerPane.GetActiveView();

      if (active)
      {
        // The null check stops repeated activations from adding duplicate subscriptions.
        if (_SelectionChangedToken == null)
          _SelectionChangedToken =
             MapSelectionChangedEvent.Subscribe(SelectionChanged, false);

        if (view != null)
          view.SnapEnabled = true;
      }
      else
      {
        if (view != null)
          view.SnapEnabled = false;

        await OnDeactivateImpl();
      }
    }

    protected override Task OnDeactivateImpl()
    {
      ArcGIS.Desktop.Mapping.Events.MapSelectionChangedEvent.Unsubscribe(_SelectionChangedToken);
      _SelectionChangedToken = null;

      return base.OnDeactivateImpl();
    }

    protected override void OnMouseUp(MouseButtonEventArgs e)
    {
      // Only flags the selection as tool-made; base.OnMouseUp is not called.
      _isToolSelection = true;
    }

    private async void SelectionChanged(MapSelectionChangedEventArgs e)
    {
      if (!_isToolSelection && !this.SelectionChipOpen)
        return;

      if (_sourcePane == null)
        return;

      if (e.Selection == null || e.Selection.Count == 0)
        return;

      if (!_sourcePane.IsSelectToolActive)
        return;

      MapViewInternal mapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
      if (mapView == null || e.Map != mapView.Map)
        return;

      try
      {
        (IEnumerable<ServiceContracts.ControllerMapFeature> controllers,
         string[] controllerDomainName,
         string[] controllerAssetGroup) = await NetworkAnalysisFacilityModule.Singleton.
                                                    GetSubnetworkControllerInfoFromSelectionAsync(mapView);
        // An empty result leaves _isToolSelection set, so the next selection change is still
        // processed.
        if (NAFacilityUtil.IsEmpty(controllers))
          return;

        _sourcePane.SetSelectedControllerFeatures(controllers,
                                                  controllerDomainName.ToList(),
                                                  controllerAssetGroup.ToList());
        // Cleared only after the pane accepts the controllers; after an exception the flag stays
        // set.
        _isToolSelection = false;
      }
      catch(SourceErrorException sEx)
      {
        _sourcePane.FlagHasError(sEx);
      }
      catch (Exception e2)
      {
        _sourcePane.FlagHasError(e2);
      }
    }
  }
}
