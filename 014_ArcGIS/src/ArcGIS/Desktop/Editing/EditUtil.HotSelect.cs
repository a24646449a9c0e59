using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing
{
  internal static partial class EditUtil
  {
    /// <summary>Whether the view shows a scene (3D) rather than a map.</summary>
    internal static bool Is3D(MapViewInternal mapView) => mapView != null && !mapView.Is2D;

    /// <summary>Whether the layer draws in the active view (it and each group layer above it switched on there).</summary>
    internal static bool IsEffectivelyVisible(Layer layer) => EditingModule.IsLayerVisible(layer, true);

    /// <summary>The layer as a feature layer; null for other layers.</summary>
    internal static FeatureLayer GetFeatureLayer(Layer layer) => layer as FeatureLayer;

    /// <summary>Whether the layer's data may be edited.</summary>
    internal static bool IsEditable(Layer layer) => EditingModule.IsEditable(layer);

    /// <summary>Runs the function when there is one; a fault is handled and not raised again.</summary>
    internal static async Task SafeCall(Func<Task> function)
    {
      if (function == null)
        return;
      try
      {
        await function();
      }
      catch (Exception ex)
      {
        BlindCatchHandler(ex);
      }
    }

    /// <summary>The only item (of those that match); the default when there is none or more than one.</summary>
    internal static T HighlanderOrDefault<T>(this IEnumerable<T> items, Func<T, bool> predicate = null)
    {
      var matches = (predicate == null ? items.Safe() : items.Safe().Where(predicate)).Take(2).ToList();
      return matches.Count == 1 ? matches[0] : default(T);
    }
  }
}
