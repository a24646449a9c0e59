using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System.Windows;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using DialogManager = ArcGIS.Desktop.Internal.Framework.DialogManager;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>The part's way into the mapping module, the active map and the project.</summary>
  internal static partial class MapUtilities
  {
    internal static IInternalMappingModule InternalMapping => FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;

    internal static MapView ActiveMapView => MapView.Active;

    /// <summary>The view the tools draw their graphics in: the active one.</summary>
    internal static MapView ActiveMapViewInternal => MapView.Active;

    internal static Map ActiveMap => MapView.Active?.Map;

    /// <summary>The map's id in the engine; -1 for no map.</summary>
    internal static int GetMapId(Map map) => map is IInternalMap internalMap ? internalMap.ID : -1;

    /// <summary>The active map's id; -1 when no map view is active.</summary>
    internal static int ActiveMapId => GetMapId(ActiveMap);

    internal static int CurrentProjectId => Project.Current.GetID();

    internal static void ShowDialog(ViewModelBase viewModel) => DialogManager.ShowDialog(viewModel);

    /// <summary>
    /// The M tolerance measures of the network layer are compared with: the spatial reference's
    /// when one is given, else the one the engine keeps for the layer. Runs on the worker thread.
    /// </summary>
    internal static Task<double> GetMTolerance(LrsLayerInfo networkLayer, SpatialReference spatialReference) =>
      QueuedTask.Run(() => spatialReference != null ? spatialReference.MTolerance
        : ServiceManager.Find<ServiceContracts.ILocationReferencingService>().GetMTolerance(CurrentProjectId, networkLayer.LayerId));

    /// <summary>Whether the route feature at the index runs against its measures (its first point's M above its last's); false for no such feature.</summary>
    internal static bool IsRouteReversed(List<Feature> routeFeatures, int index)
    {
      if (index < 0 || index >= routeFeatures.Count || routeFeatures[index].GetShape() is not Polyline shape || shape.IsNullOrEmpty())
        return false;
      return shape.FromPoint().M > shape.ToPoint().M;
    }

    /// <summary>Shows the message on the application's thread, from whichever thread asks.</summary>
    internal static Task<MessageBoxResult> ShowMessageBox(string message, string caption, MessageBoxButton button, MessageBoxImage image) =>
      FrameworkApplication.Current.Dispatcher.InvokeAsync(() => DialogManager.ShowMessageBox(message, caption, button, image)).Task;
  }
}
