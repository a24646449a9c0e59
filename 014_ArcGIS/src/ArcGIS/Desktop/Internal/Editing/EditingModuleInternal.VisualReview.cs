using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Editing
{
  public static partial class EditingModuleInternal
  {
    // The fields of an error feature that a visual review mark fills: what the mark says and the
    // reviewed feature it points back to (its table's id, object id and global id).
    internal const string VisualReviewErrorTypeField = "ErrorType";
    internal const string VisualReviewFeatureClassIDField = "FeatureClassID";
    internal const string VisualReviewFeatureObjectIDField = "FeatureObjectID";
    internal const string VisualReviewFeatureGlobalIDField = "FeatureGlobalID";

    /// <summary>Whether features can be marked as visual review errors: the active map has a connected error layer to take the marks.</summary>
    public static bool CanSelectFeaturesMarkAsVisualReviewError() => HasVisualReviewErrorLayer(MapView.Active?.Map);

    /// <summary>
    /// Marks the features of the active map's layer with the id as visual review errors, each
    /// with its own shape, in one edit operation.
    /// </summary>
    public static async Task<bool> SelectFeaturesMarkAsVisualReviewError(int layerID, int errorType, string description, int severity, IEnumerable<long> oids)
    {
      var layer = MapView.Active?.Map?.GetLayersAsFlattenedList().OfType<BasicFeatureLayer>()
        .FirstOrDefault(member => ((IInternalMapMember)member).ID == layerID);
      if (layer == null)
        throw new ArgumentException($"No layer of the active map has the id {layerID}.", nameof(layerID));
      var features = await QueuedTask.Run(() => ReadShapes(layer, oids));
      return await AddFeatureVisualReviewError(errorType, description, severity, new Dictionary<MapMember, List<(long, Geometry)>> { [layer] = features });
    }

    /// <summary>
    /// Marks features as visual review errors with the shapes given (a sketch drawn for each), in
    /// one edit operation: each mark is an error feature of the error layer of its shape's kind.
    /// </summary>
    public static Task<bool> AddFeatureVisualReviewError(int errorType, string description, int severity, Dictionary<MapMember, List<(long, Geometry)>> features)
    {
      var map = MapView.Active?.Map;
      var marks = features.SelectMany(feature => feature.Value.Select(mark => (Layer: feature.Key, Oid: mark.Item1, Shape: mark.Item2))).ToList();
      var errorLayers = marks.Select(mark => FindVisualReviewErrorLayer(map, mark.Shape)).ToList();
      if (marks.Count == 0 || errorLayers.Contains(null))
        return Task.FromResult(false);
      var operation = new EditOperation { Name = "Mark as visual review error" };
      AddCallback(operation, () =>
      {
        for (int i = 0; i < marks.Count; i++)
          WriteVisualReviewError(errorLayers[i], marks[i].Layer, marks[i].Oid, marks[i].Shape, errorType, description, severity);
        return Tuple.Create(true, (string)null);
      }, errorLayers.Distinct());
      return operation.ExecuteAsync();
    }

    /// <summary>Whether the map has a connected error layer.</summary>
    internal static bool HasVisualReviewErrorLayer(Map map) =>
      map?.GetLayersAsFlattenedList().Any(layer => layer is GeodatabaseErrorLayer && layer.ConnectionStatus == ConnectionStatus.Connected) == true;

    /// <summary>The sublayer of the map's connected error layers that keeps errors of the shape's kind (points, lines or polygons), or null.</summary>
    internal static FeatureLayer FindVisualReviewErrorLayer(Map map, Geometry shape)
    {
      if (map == null || shape == null)
        return null;
      var shapeTypes = shape.GeometryType switch
      {
        GeometryType.Point or GeometryType.Multipoint => new[] { mitaDorType.mitaDorPoint, mitaDorType.mitaDorMultipoint },
        GeometryType.Polyline => new[] { mitaDorType.mitaDorPolyline },
        GeometryType.Polygon or GeometryType.Envelope => new[] { mitaDorType.mitaDorPolygon },
        _ => new mitaDorType[0]
      };
      return map.GetLayersAsFlattenedList().OfType<GeodatabaseErrorLayer>()
        .Where(errorLayer => errorLayer.ConnectionStatus == ConnectionStatus.Connected)
        .SelectMany(errorLayer => errorLayer.Layers.OfType<FeatureLayer>())
        .FirstOrDefault(errorLayer => shapeTypes.Contains(errorLayer.ShapeType));
    }

    // The shapes of the layer's features with the object ids.
    private static List<(long, Geometry)> ReadShapes(BasicFeatureLayer layer, IEnumerable<long> oids)
    {
      var shapes = new List<(long, Geometry)>();
      using (var table = Inspector.GetTable(layer))
      using (var cursor = table.Search(new QueryFilter { ObjectIDs = oids.ToList() }, false))
        while (cursor.MoveNext())
          using (var row = cursor.Current)
            shapes.Add((row.GetObjectID(), (row as Feature)?.GetShape()));
      return shapes;
    }

    // Writes one error feature: the mark's shape, type, description and severity, and the reviewed feature it points to.
    private static void WriteVisualReviewError(FeatureLayer errorLayer, MapMember layer, long oid, Geometry shape, int errorType, string description, int severity)
    {
      using (var source = Inspector.GetTable(layer))
      using (var errors = errorLayer.GetFeatureClass())
      using (var buffer = errors.CreateRowBuffer())
      {
        var definition = errors.GetDefinition();
        void Set(string field, object value)
        {
          if (definition.FindField(field) >= 0)
            buffer[field] = value;
        }
        Set(definition.GetShapeField(), shape);
        Set(VisualReviewErrorTypeField, errorType);
        Set(ErrorInspector.GdbErrorInspectorFields.ErrorMessage, description);
        Set(ErrorInspector.GdbErrorInspectorFields.Severity, severity);
        Set(VisualReviewFeatureClassIDField, source.GetID());
        Set(VisualReviewFeatureObjectIDField, oid);
        if (source.GetDefinition().HasGlobalID())
        {
          using (var cursor = source.Search(new QueryFilter { ObjectIDs = new[] { oid } }, false))
            if (cursor.MoveNext())
              using (var row = cursor.Current)
                Set(VisualReviewFeatureGlobalIDField, row.GetGlobalID());
        }
        errors.CreateRow(buffer).Dispose();
      }
    }
  }
}
