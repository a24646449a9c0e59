using System;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using DialogManager = ArcGIS.Desktop.Internal.Framework.DialogManager;

namespace ArcGIS.Desktop.Indoors
{
  /// <summary>The part's way into the mapping module, the active map and the project.</summary>
  internal static partial class MapUtilities
  {
    /// <summary>The mapping module's own view of the active map (null when none is active).</summary>
    internal static MapViewInternal ActiveMapViewInternal => (FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule)?.ActiveMapView;

    internal static Map ActiveMap => MapView.Active?.Map;

    internal static MapView ActiveMapView => MapView.Active;

    /// <summary>The map's id in the engine; -1 for no map.</summary>
    internal static int GetMapId(Map map) => map is IInternalMap internalMap ? internalMap.ID : -1;

    /// <summary>The active map's id; -1 when no map view is active.</summary>
    internal static int ActiveMapId => GetMapId(ActiveMap);

    internal static int CurrentProjectId => Project.Current.GetID();

    /// <summary>Runs the action on the application's thread, from whichever thread asks.</summary>
    internal static Task RunOnUIThread(Action action) => FrameworkApplication.Current.Dispatcher.InvokeAsync(action).Task;

    /// <summary>Shows the message on the application's thread, from whichever thread asks.</summary>
    internal static Task<MessageBoxResult> ShowMessageBox(string message, string caption, MessageBoxButton button, MessageBoxImage image) =>
      FrameworkApplication.Current.Dispatcher.InvokeAsync(() => DialogManager.ShowMessageBox(message, caption, button, image)).Task;
  }
}
