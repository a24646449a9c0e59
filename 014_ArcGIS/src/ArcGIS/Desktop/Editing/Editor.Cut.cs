using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing
{
  internal sealed partial class Editor
  {
    /// <summary>
    /// The features that the cut line crosses, with their count: of the map's selection (selectedOnly),
    /// else of the map's visible layers. Only line and polygon layers are taken, with editableOnly
    /// only the editable ones; with includeHidden, layers that are switched off are taken too.
    /// </summary>
    internal async Task<Tuple<SelectionSetBuilder, int>> QueryCutFeatures(Map map, Geometry cutGeometry, bool includeHidden, bool selectedOnly, bool editableOnly, CancelableProgressor progressor)
    {
      if (map == null || cutGeometry == null)
        return Tuple.Create<SelectionSetBuilder, int>(null, 0);
      var candidates = selectedOnly ? await SelectionSetBuilder.QuerySelection(map) : null;
      return await QueuedTask.Run(() =>
      {
        var result = new SelectionSetBuilder(map);
        foreach (var layer in map.GetLayersAsFlattenedList().OfType<BasicFeatureLayer>())
        {
          if (progressor?.CancellationToken.IsCancellationRequested == true)
            break;
          var shapeType = EditUtil.GetShapeType(layer);
          if ((shapeType != GeometryType.Polyline && shapeType != GeometryType.Polygon) || (editableOnly && !EditingModule.IsEditable(layer)))
            continue;
          if (!includeHidden && !EditingModule.IsLayerVisible(layer, false))
            continue;
          if (candidates != null && !candidates.MapMembers.Contains(layer))
            continue;
          var cutter = GeometryEngine.Instance.Project(cutGeometry, layer.GetSpatialReference());
          using (var cursor = layer.Search(new ArcGIS.Core.Data.SpatialQueryFilter { FilterGeometry = cutter, SpatialRelationship = ArcGIS.Core.Data.SpatialRelationship.Crosses }))
          {
            while (cursor.MoveNext())
            {
              using (var row = cursor.Current)
              {
                long oid = row.GetObjectID();
                if (candidates == null || candidates.GetLayerSelection().Any(sel => sel.Item1 == layer && sel.Item2.Contains(oid)))
                  result.Add(layer, oid);
              }
            }
          }
        }
        return Tuple.Create(result, result.Count());
      });
    }
  }
}
