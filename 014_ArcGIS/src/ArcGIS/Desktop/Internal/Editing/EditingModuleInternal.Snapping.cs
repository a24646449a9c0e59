using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Editing
{
  public static partial class EditingModuleInternal
  {
    /// <summary>By map URI, the feature layers that a snapping restriction switched off.</summary>
    private static readonly Dictionary<string, HashSet<string>> _layersOffBySnappingRestriction = new Dictionary<string, HashSet<string>>();

    /// <summary>
    /// Limits snapping in the map to the layers: the listed layers snap, every other feature layer of the map is
    /// switched off. An empty list lifts the restriction: the layers it switched off snap again.
    /// </summary>
    public static Task SetSnappingLayers(Map map, IEnumerable<MapMember> layers)
    {
      if (map == null)
        return Task.CompletedTask;
      var listed = new HashSet<string>((layers ?? Enumerable.Empty<MapMember>()).Where(l => l != null).Select(l => l.URI));
      return QueuedTask.Run(() =>
      {
        var featureLayers = map.GetLayersAsFlattenedList().OfType<FeatureLayer>().ToList();
        List<MapMember> members;
        object[] values;
        lock (_layersOffBySnappingRestriction)
        {
          _layersOffBySnappingRestriction.TryGetValue(map.URI, out HashSet<string> off);
          if (listed.Count == 0)
          {
            _layersOffBySnappingRestriction.Remove(map.URI);
            members = featureLayers.Where(l => off != null && off.Contains(l.URI)).Cast<MapMember>().ToList();
            values = members.Select(_ => (object)true).ToArray();
          }
          else
          {
            off ??= new HashSet<string>();
            foreach (var layer in featureLayers)
              if (listed.Contains(layer.URI))
                off.Remove(layer.URI);
              else
                off.Add(layer.URI);
            _layersOffBySnappingRestriction[map.URI] = off;
            members = featureLayers.Cast<MapMember>().ToList();
            values = featureLayers.Select(l => (object)listed.Contains(l.URI)).ToArray();
          }
        }
        if (members.Count > 0)
          map.UpdateMapMember(members, LayerProperty.Snappability, values);
      });
    }
  }
}
