using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.LocationReferencing;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.LocationReferencing
{
  internal static partial class MapUtilities
  {
    /// <summary>Where the mouse is in the active pane's view, in the device's pixels (the viewer's client coordinates); on the application's thread.</summary>
    internal static Point MouseLocation()
    {
      var element = FrameworkApplication.Panes?.ActivePane?.Content as UIElement;
      if (element == null)
        return default(Point);
      var point = Mouse.GetPosition(element);
      var source = PresentationSource.FromVisual(element);
      return source?.CompositionTarget == null ? point : source.CompositionTarget.TransformToDevice.Transform(point);
    }

    /// <summary>The features of the layers under the client point of the active view (with topMost of the top layer only); null without one.</summary>
    internal static Task<SelectionSetInternal> QueryFeaturesEx(Point clientPoint, List<Layer> layers, bool topMost, bool selectFromAllLayers)
    {
      var mapView = MapViewInternal.FromMapView(ActiveMapViewInternal);
      return mapView == null ? Task.FromResult<SelectionSetInternal>(null) : mapView.QueryFeaturesAsync(clientPoint, layers, topMost, selectFromAllLayers);
    }

    /// <summary>
    /// The decimals measures of the layer are rounded to: those of the M resolution the engine keeps for it (0.0001 gives 4);
    /// the network's display precision where the engine knows no resolution.
    /// </summary>
    internal static async Task<int> MeasurePrecision(Network network, int layerId)
    {
      double resolution = await QueuedTask.Run(() => ServiceManager.Find<ServiceContracts.ILocationReferencingService>().GetMResolution(CurrentProjectId, layerId));
      if (resolution > 0)
        return Math.Max(0, (int)Math.Ceiling(-Math.Log10(resolution) - 1e-9));
      return network?.MeasuresDisplayPrecision ?? 0;
    }
  }
}
