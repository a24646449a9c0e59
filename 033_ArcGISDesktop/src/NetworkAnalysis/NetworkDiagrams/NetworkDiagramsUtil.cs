using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams
{
  /// <summary>
  /// The diagrams' helpers: list checks that take a missing list as empty, the diagram and network
  /// layers of a layer list, the map of a name, error display and calls run apart from the caller.
  /// </summary>
  internal static class NetworkDiagramsUtil
  {
    internal static bool IsEmpty(this IEnumerable items) => items == null || !items.GetEnumerator().MoveNext();

    internal static bool IsNullOrEmpty(this IEnumerable items) => IsEmpty(items);

    internal static bool IsSingle(this IEnumerable items) => items != null && items.Cast<object>().Take(2).Count() == 1;

    internal static bool IsMultiple(this IEnumerable items) => items != null && items.Cast<object>().Take(2).Count() == 2;

    internal static IEnumerable<T> Safe<T>(this IEnumerable<T> items) => items ?? Enumerable.Empty<T>();

    internal static bool IsDiagramLayer(MapMember layer) => layer is DiagramLayer;

    internal static bool IsNetworkLayer(MapMember layer) => layer is UtilityNetworkLayer || layer is TraceNetworkLayer;

    /// <summary>A layer that diagrams are made from or shown in: a network layer or a diagram layer.</summary>
    internal static bool IsDiagramContextLayer(Layer layer) => IsNetworkLayer(layer) || IsDiagramLayer(layer);

    internal static IEnumerable<T> FilterLayer<T>(IEnumerable<Layer> layers) where T : Layer => layers.Safe().OfType<T>();

    internal static IEnumerable<string> FilterLayerPath<T>(IEnumerable<Layer> layers) where T : Layer => FilterLayer<T>(layers).Select(layer => layer.URI);

    internal static IEnumerable<Layer> FilterNetworkLayer(IEnumerable<Layer> layers) => layers.Safe().Where(IsNetworkLayer);

    internal static IEnumerable<string> FilterNetworkLayerPath(IEnumerable<Layer> layers) => FilterNetworkLayer(layers).Select(layer => layer.URI);

    /// <summary>The project's map of that name, null where there is none.</summary>
    internal static Map GetMap(string name)
      => (FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule)?.Maps.Safe().FirstOrDefault(map => map.Name == name);

    internal static Map GetMap(MapViewInternal mapView) => mapView?.Map;

    /// <summary>The name itself when no layer of the map has it, else the name followed by the first free number.</summary>
    internal static string FindUniqueDiagramName(Map map, string name)
    {
      var names = new HashSet<string>(map?.GetLayersAsFlattenedList().Select(layer => layer.Name) ?? Enumerable.Empty<string>());
      string uniqueName = name;
      for (int i = 1; names.Contains(uniqueName); i++)
        uniqueName = $"{name} {i}";
      return uniqueName;
    }

    /// <summary>The geoprocessing environment the diagram tools run with: their outputs are overwritten.</summary>
    internal static IReadOnlyList<KeyValuePair<string, string>> OverwriteOutput() => Geoprocessing.MakeEnvironmentArray(overwriteoutput: true);

    internal static void DisplayError(string message, string title = "", MessageType messageType = MessageType.Error)
      => MessageBox.Show(message, title, MessageBoxButton.OK, messageType == MessageType.Warning ? MessageBoxImage.Warning : MessageBoxImage.Error);

    internal static Task RunOnUIThread(Action action)
    {
      var dispatcher = Application.Current?.Dispatcher;
      if (dispatcher == null || dispatcher.CheckAccess())
      {
        action();
        return Task.CompletedTask;
      }
      return dispatcher.InvokeAsync(action).Task;
    }

    /// <summary>Starts the call without waiting; a failure goes to the handler, else is written to the trace with the caller's name.</summary>
    internal static async void NonAwaitCall(Func<Task> call, Action<Exception> onError, string callerName = null)
    {
      try
      {
        await call();
      }
      catch (Exception ex)
      {
        if (onError != null)
          onError(ex);
        else
          System.Diagnostics.Trace.WriteLine($"{callerName}: {ex.Message}");
      }
    }
  }
}
