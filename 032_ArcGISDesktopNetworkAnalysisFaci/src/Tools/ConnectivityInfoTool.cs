/*
 * Map tool that, on a left mouse press in the active map view, identifies the network elements
 * under the cursor and shows their connectivity in a dock pane. Activation stores the active map
 * view, turns snapping on and installs cursor feedback, and deactivation releases them. On a click
 * it picks the utility network layer path, falling back to the trace network layer path. Inside
 * the Identify callback it asks the module for an XML description of the elements, parses it into
 * NetworkElement objects and passes them to ConnectivityInfoPaneViewModel.InitializeAsync. Layers
 * and ContainerType are reset to null and eNone on every activation change and passed unchanged to
 * the query.
 */
using System;
using System.Windows.Input;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

using ServiceContracts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Feedback;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.NetworkAnalysis.Facility.Models;
using ArcGIS.Desktop.NetworkAnalysis.Facility.ViewModels;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using System.Windows;
using Point = System.Windows.Point;
using ArcGIS.Desktop.NetworkAnalysis.Facility.LocalResources;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility.Tools
{
  internal sealed class ConnectivityInfoTool : Tool
  {
    /// <summary>
    /// Map view captured at activation. It is null while the tool is inactive or when no map view
    /// was active, and SetSnapping skips the view in that case.
    /// </summary>
    private MapViewInternal _mapView;
    /// <summary>
    /// Last activation state that was applied, so a repeated call with the same value does nothing.
    /// </summary>
    private bool _active;

    internal ConnectivityInfoTool() : base()
    {
       Cursor = GetCursor(@"/ArcGIS.Desktop.NetworkAnalysis.Facility;component/Cursors/crosshair.cur");
    }

    /// <summary>
    /// Resolves a relative pack path through the WPF application's resource streams. A missing
    /// resource or any exception while loading falls back to the standard arrow cursor, so the
    /// constructor never fails because of the cursor file.
    /// </summary>
    private static Cursor GetCursor(string cursorFile)
    {
      try
      {
        var uri = new System.Uri(cursorFile, System.UriKind.Relative);
        System.Windows.Resources.StreamResourceInfo info = System.Windows.Application.GetResourceStream(uri);

        return info == null ? Cursors.Arrow : new Cursor(info.Stream);
      }
      catch
      {
        return Cursors.Arrow;
      }
    }

    private List<Layer> Layers { get; set; }

    private esriContainerType ContainerType { get; set; }

    protected override async Task OnActivateAsync(bool active)
    {
      // The base activation completes first, then the state change below runs synchronously.
      await base.OnActivateAsync(active);
      OnActivateImplAsync(active);
    }

    /// <summary>
    /// Turns snapping on for the stored view, when there is one, and globally. It replaces the snap
    /// mode list with a single default SnapMode entry, then sets the edge and end modes from the
    /// two flags.
    /// </summary>
    internal void SetSnapping(bool endSnappingOn, bool edgeSnappingOn)
    {
      if (_mapView != null)
        _mapView.SnapEnabled = true;

      Snapping.IsEnabled = true;
      Snapping.SetSnapModes(new SnapMode[1]);
      Snapping.SetSnapMode(SnapMode.Edge, endSnappingOn);
      Snapping.SetSnapMode(SnapMode.End, edgeSnappingOn);
    }

    private void OnActivateImplAsync(bool active)
    {
      // Repeated activations or deactivations are ignored.
      if (active == _active)
        return;

      if (active)
      {
        _mapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
        if (_mapView == null)
          return;

        SetSnapping(true, true);

        Layers = null;
        ContainerType = esriContainerType.eNone;

        // The cursor feedback and the tool input mode send map mouse input to this tool.
        _mapView.Feedback = new CursorFeedback(this);
        _mapView.UserInputMode = (UserInputMode.Tool);

        _active = active;
      }
      else
      {
        // The view is only restored when an earlier activation actually captured it.
        if (_mapView != null)
        {
          SetSnapping(false, false);
          _mapView.Feedback = null;
          _mapView = null;
        }
        Layers = null;
        ContainerType = esriContainerType.eNone;
        _active = active;
      }
    }

    protected override void OnUpdate()
    {
      base.OnUpdate();
    }

    protected override void OnMouseDown(MouseButtonEventArgs e)
    {
      MapViewInternal mapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
      ArcGIS.Desktop.Mapping.Map map = NAFacilityUtil.GetMap(mapView);
      // Only a left-button press on an active map view that has a map goes on to the identify
      // step.
      if (mapView == null || map == null)
        return;

      if (e == null || e.ChangedButton != MouseButton.Left)
        return;

      string baseNetworkLayerPath = NetworkAnalysisFacilityModule.Singleton.GetUtilityNetworkLayerPath(map);
      // A utility network takes precedence. An empty result from both lookups still proceeds, and
      // InitializeAsync then only clears the pane.
      if (string.IsNullOrEmpty(baseNetworkLayerPath))
        baseNetworkLayerPath = NetworkAnalysisFacilityModule.Singleton.GetTraceNetworkLayerPath(map);

      // Identify runs the async callback with no explicit point. Any exception inside the callback
      // is written to the trace log and is not rethrown to the tool.
      mapView.Identify(default(Point?), false, false, async () =>
      {
        try
        {
          string networkElements = await NetworkAnalysisFacilityModule.Singleton.QueryNetworkElementsInfoAsync(Layers,
                                                                                                               mapView,
                                                                                                               baseNetworkLayerPath,
                                                                                                               ContainerType);
          if (String.IsNullOrEmpty(networkElements))
            return;

          DockPane pane = FrameworkApplication.DockPaneManager.Find("esri_networkanalysis_utility_ConnectivityInfo_Pane");
          if (pane == null)
            return;

          // Dispatcher.Invoke runs the pane activation on the UI thread and blocks until it
          // finishes.
          System.Windows.Application.Current.Dispatcher.Invoke(() =>
          {
            pane.Activate();
          });

          ConnectivityInfoPaneViewModel viewModel = pane as ConnectivityInfoPaneViewModel;
          if (viewModel == null)
            return;

          Collection<NetworkElement> networkElementsCollection = new Collection<NetworkElement>();
          // The map's internal ID and the chosen layer path are stamped onto each parsed element.
          BuildNetworkElementList(networkElementsCollection, networkElements, ((IInternalMap)map).ID, baseNetworkLayerPath);
          await viewModel.InitializeAsync(networkElementsCollection, map, baseNetworkLayerPath);
        }
        catch (Exception ex)
        {
          System.Diagnostics.Trace.TraceError(ex.ToString());
        }
      }, false, null);
    }

    /// <summary>
    /// Deserializes the XML into a PropertySet, and each top-level property whose value has a
    /// non-empty PropertyArray becomes one NetworkElement, in document order. A null collection or
    /// empty XML leaves the collection unchanged, and a null deserialization result adds nothing.
    /// </summary>
    private void BuildNetworkElementList(Collection<NetworkElement> networkElements, string networkElementsXml, int mapID, string utilityNetworkLayerPath)
    {
      if (networkElements == null || String.IsNullOrEmpty(networkElementsXml)) return;

      PropertySet ps = XmlUtil.DeserializeXML<PropertySet>(networkElementsXml, false);

      if (ps != null)
      {
        foreach (PropertySetProperty eachElement in NAFacilityUtil.Safe(ps.PropertyArray))
        {
          PropertySet data = eachElement.Value as PropertySet;
          if (NAFacilityUtil.IsEmpty(data.PropertyArray))
            continue;

          NetworkElement networkElement = new NetworkElement(data, mapID, utilityNetworkLayerPath);
          networkElements.Add(networkElement);
        }
      }
    }
  }
}
