using System;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ServiceContracts;
using MapFramework = ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility.Tools
{
  /// <summary>
  /// Map tool that loads the device picked on the active map into the terminal connection editor
  /// pane.
  /// </summary>
  class SelectConnectionDeviceFeatureTool : SelectTool
  {
    private SubscriptionToken _SelectionChangedToken;
    protected ModifyTerminalConnectionViewModel _terminalConnectionPane = null;
    protected bool _isToolSelection = false;

    public SelectConnectionDeviceFeatureTool()
    {
      _cursorFile = "/ArcGIS.Desktop.NetworkAnalysis.Facility;component/Cursors/EditWhite.cur";
    }

    #region Tool Overrides

    ~SelectConnectionDeviceFeatureTool()
    {
    }

    protected override Task OnActivateAsync(bool active)
    {
      base.OnActivateAsync(active);

      // Without the connection editor pane the tool deactivates itself, so it never subscribes or
      // changes snapping.
      var modifyPane = MapFramework.FrameworkApplication.DockPaneManager.Find("esri_networkanalysis_utility_ModifyTerminalConnectionPane");
      if (modifyPane == null)
      {
        return base.DeactivateTool();
      }

      _terminalConnectionPane = modifyPane as ModifyTerminalConnectionViewModel;
      if (_terminalConnectionPane == null)
      {
        return base.DeactivateTool();
      }

      // Get the active map view to toggle snapping
      var viewerPane = MapFramework.FrameworkApplication.Panes?.ActivePane as ViewerPaneViewModel;
      ArcGIS.Desktop.Internal.Mapping.View mapView = null;
      if (viewerPane != null)
        mapView = viewerPane.GetActiveView();

      if (active)
      {
        // The null check keeps repeated activations from subscribing the handler twice.
        if (_SelectionChangedToken == null)
          _SelectionChangedToken = MapSelectionChangedEvent.Subscribe(SelectionChanged);


        if (mapView != null)
          mapView.SnapEnabled = true;
      }
      else
      {
        // Snapping is turned on only while the tool is active and switched off again here.
        if (mapView != null)
          mapView.SnapEnabled = false;

        OnDeactivateImpl();
      }

      return Task.FromResult(false);
    }

    protected override Task OnDeactivateImpl()
    {
      base.OnDeactivateImpl();

      MapSelectionChangedEvent.Unsubscribe(_SelectionChangedToken);
      // Clearing the token lets the next activation subscribe again.
      _SelectionChangedToken = null;

      return Task.FromResult(0);
    }

    protected override void OnMouseUp(MouseButtonEventArgs e)
    {
      // Marks the next selection change as made by this tool so SelectionChanged reads it.
      _isToolSelection = true;
    }

    #endregion Tool Overrides

    #region Private Methods

    /// <summary>
    /// Handler is async void, so nothing awaits it; every failure has to be caught below and
    /// reported to the pane rather than left to escape.
    /// </summary>
    private async void SelectionChanged(MapSelectionChangedEventArgs e)
    {
      if (!_isToolSelection && (!this.SelectionChipOpen))
      {
        // Do not read the selection, if the selection was not made by this tool
        // Also do not select if the Shift (selection chip) is pressed
        return;
      }

      _isToolSelection = false;

      if (_terminalConnectionPane == null)
      {
        return;
      }

      if ((e.Selection == null) || (e.Selection.Count == 0))
      {
        return;
      }

      if (!_terminalConnectionPane.IsSelectDeviceToolActive)
      {
        // Default handling only
        // This is a terminal connection, so we'll do nothing here
        return;
      }

      // Check that affected map is our viewer
      var activeMapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
      // Selections in any map other than the active view's map are ignored.
      if ((activeMapView == null) || (e.Map != activeMapView.Map))
      {
        return;
      }

      try
      {
        // Verify that selection is only the single line and get the loaded info. Will throw exception otherwise.
        var devInfo = await NetworkAnalysisFacilityModule.Singleton.GetDeviceInfoFromSelectionAsync(activeMapView, _terminalConnectionPane.GetSelectedLineFeature());
        var device = devInfo.Item1;
        var deviceTerminals = devInfo.Item2;

        // Check if this method was called while a segment was selected, but no device.
        if (device.globalID == Guid.Empty)
        {
          _terminalConnectionPane.Reset(false, true);
          return;
        }

        _terminalConnectionPane.SetSelectedDeviceFeature(device, deviceTerminals);
      }
      catch (DeviceFeatureErrorException ex)
      {
        // Device errors and unexpected exceptions pass true; terminal connection errors pass
        // false.
        _terminalConnectionPane.FlagHasError(ex, true);
      }
      catch (TerminalConnectionErrorException ex)
      {
        _terminalConnectionPane.FlagHasError(ex, false);
      }
      catch (Exception ex)
      {
        _terminalConnectionPane.FlagHasError(ex, true);
      }
    }

    #endregion Private Methods
  }
}
