using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing
{
  public sealed partial class EditOperation
  {
    private readonly Dictionary<MapMember, List<long>> _creates = new Dictionary<MapMember, List<long>>();
    // The rows the operation created, with their values, to take them away on undo and make them again on redo.
    private readonly List<(MapMember MapMember, long Oid, RowValues Values)> _created = new List<(MapMember, long, RowValues)>();

    /// <summary>Whether the features the operation creates are collected (in <see cref="NewFeatures"/>) rather than only selected.</summary>
    public bool CollectNewFeatures { get; set; }

    /// <summary>Whether the features the operation changes are collected (in <see cref="ModifiedFeatures"/>).</summary>
    public bool CollectModifiedFeatures { get; set; }

    /// <summary>The features the operation created, once it ran with CollectNewFeatures set; else empty.</summary>
    internal SelectionSetBuilder NewFeatures => Collected(CollectNewFeatures, _creates);

    /// <summary>The features the operation changed, once it ran with CollectModifiedFeatures set; else empty.</summary>
    internal SelectionSetBuilder ModifiedFeatures => Collected(CollectModifiedFeatures, _modifies);

    private static SelectionSetBuilder Collected(bool collect, Dictionary<MapMember, List<long>> features)
    {
      var set = new SelectionSetBuilder(features.Keys.FirstOrDefault()?.Map);
      if (collect)
        foreach (var pair in features)
          set.Add(pair.Key, pair.Value);
      return set;
    }

    /// <summary>Queues the split of the layer's feature by the geometry (a point on a line, or a line across lines and polygons).</summary>
    public void Split(Layer layer, long oid, Geometry splitGeometry) => Split(layer, new[] { oid }, splitGeometry);

    /// <summary>
    /// Queues the split of the layer's features by the geometry: each feature the geometry splits keeps
    /// its first piece and each other piece becomes a new feature with the feature's attributes.
    /// </summary>
    public void Split(Layer layer, IEnumerable<long> oids, Geometry splitGeometry)
    {
      if (layer == null)
        throw new ArgumentNullException(nameof(layer));
      if (splitGeometry == null)
        throw new ArgumentNullException(nameof(splitGeometry));
      var ids = oids?.ToList() ?? new List<long>();
      _edits.Add(new QueuedEdit(() => SplitFeatures(layer, ids, splitGeometry), new List<MapMember> { layer },
        ids.Select(oid => Tuple.Create((MapMember)layer, oid)).ToList(), new List<Dataset>(), null));
    }

    private Tuple<bool, string> SplitFeatures(Layer layer, List<long> oids, Geometry splitGeometry)
    {
      if (!(Inspector.GetTable(layer) is FeatureClass featureClass))
        return Tuple.Create(false, $"The layer {layer.Name} has no features to split.");
      using (featureClass)
      {
        string shapeField = featureClass.GetDefinition().GetShapeField();
        bool split = false;
        using (var cursor = featureClass.Search(new QueryFilter { ObjectIDs = oids }, false))
        {
          while (cursor.MoveNext())
          {
            using (var feature = (Feature)cursor.Current)
            {
              var shape = feature.GetShape();
              var pieces = Pieces(shape, splitGeometry);
              if (pieces.Count < 2)
                continue;
              split = true;
              long oid = feature.GetObjectID();
              _changed.Add((layer, oid, new Dictionary<string, object> { [shapeField] = shape }, new Dictionary<string, object> { [shapeField] = pieces[0] }));
              feature.SetShape(pieces[0]);
              feature.Store();
              Record(_modifies, layer, oid);
              foreach (var piece in pieces.Skip(1))
              {
                using (var buffer = featureClass.CreateRowBuffer(feature))
                {
                  buffer[shapeField] = piece;
                  using (var created = featureClass.CreateRow(buffer))
                  {
                    Record(_creates, layer, created.GetObjectID());
                    _created.Add((layer, created.GetObjectID(), RowValues.Of(created)));
                  }
                }
              }
            }
          }
        }
        return split ? Tuple.Create(true, (string)null) : Tuple.Create(false, ErrorMessage ?? "The geometry splits none of the features.");
      }
    }

    // The pieces of the shape: a line split at a point, or lines and polygons cut by a line.
    private static IReadOnlyList<Geometry> Pieces(Geometry shape, Geometry splitGeometry)
    {
      var splitter = GeometryEngine.Instance.Project(splitGeometry, shape.SpatialReference);
      if (shape is Polyline line && splitter is MapPoint point)
      {
        var parts = GeometryEngine.Instance.SplitAtPoint(line, point, true, true, out bool splitOccurred, out _, out _);
        return splitOccurred ? GeometryEngine.Instance.MultipartToSinglePart(parts) : new Geometry[0];
      }
      if (shape is Multipart multipart && splitter is Polyline cutter)
        return GeometryEngine.Instance.Cut(multipart, cutter);
      return new Geometry[0];
    }

    private static void Record(Dictionary<MapMember, List<long>> features, MapMember mapMember, long oid)
    {
      if (!features.TryGetValue(mapMember, out var oids))
        features[mapMember] = oids = new List<long>();
      if (!oids.Contains(oid))
        oids.Add(oid);
    }

    // The features created, for the edit completed event; null when there are none.
    private SelectionSet CreatedSet() => _creates.Count == 0 ? null : SelectionSet.FromDictionary(_creates);

    // Undo takes the created rows away; redo makes them again (under new object ids).
    private void RewriteCreates(bool undo)
    {
      for (int i = 0; i < _created.Count; i++)
      {
        var created = _created[i];
        using (var table = Inspector.GetTable(created.MapMember))
        {
          if (undo)
          {
            using (var cursor = table.Search(new QueryFilter { ObjectIDs = new[] { created.Oid } }, false))
              while (cursor.MoveNext())
                using (var row = cursor.Current)
                  row.Delete();
          }
          else
          {
            using (var buffer = table.CreateRowBuffer())
            {
              created.Values.CopyTo(buffer);
              using (var row = table.CreateRow(buffer))
                _created[i] = (created.MapMember, row.GetObjectID(), created.Values);
            }
          }
        }
      }
    }

    // Selects the features the operation created and changed, as SelectNewFeatures and SelectModifiedFeatures ask.
    private Task SelectEdited()
    {
      var set = new SelectionSetBuilder(_modifies.Keys.Concat(_creates.Keys).FirstOrDefault()?.Map);
      if (SelectModifiedFeatures)
        foreach (var pair in _modifies)
          set.Add(pair.Key, pair.Value);
      if (SelectNewFeatures)
        foreach (var pair in _creates)
          set.Add(pair.Key, pair.Value);
      var map = _modifies.Keys.Concat(_creates.Keys).FirstOrDefault()?.Map;
      if (map == null || set.Count() == 0)
        return Task.CompletedTask;
      return ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() => map.SetSelection(set.ToPublicSelectionSet()));
    }

    /// <summary>The editable values of a row (its shape among them), to make it again.</summary>
    private sealed class RowValues
    {
      private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

      internal static RowValues Of(Row row)
      {
        var values = new RowValues();
        foreach (var field in row.GetFields().Where(field => field.IsEditable && field.FieldType != FieldType.OID && field.FieldType != FieldType.GlobalID))
          values._values[field.Name] = row[field.Name];
        return values;
      }

      internal void CopyTo(RowBuffer buffer)
      {
        foreach (var value in _values)
          buffer[value.Key] = value.Value;
      }
    }
  }
}
