using System;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.LocationReferencing;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.LocationReferencing.Models
{
  /// <summary>
  /// A calibration point as its row holds it (the network and route it calibrates, its measure, the dates it is in effect
  /// and its shape), with what the tools learn of it on the map (its network, layers and route name).
  /// </summary>
  internal class CalibrationPoint
  {
    internal long ObjectId { get; set; }
    /// <summary>The network id of the row; -1 where the row gives none.</summary>
    internal int NetworkId { get; set; } = -1;
    internal string RouteId { get; set; }
    internal string RouteName { get; set; }
    internal double Measure { get; set; }
    internal DateTime? FromDate { get; set; }
    internal DateTime? ToDate { get; set; }
    /// <summary>The point, in the active map's spatial reference where there is one.</summary>
    internal Geometry Shape { get; set; }
    internal Network Network { get; set; }
    internal int LayerId { get; set; }
    internal int NetworkLayerId { get; set; }

    /// <summary>
    /// The calibration point of the feature class's row with the object id, read through the LRS's calibration point
    /// field names; null where no such row is. Runs on the worker thread.
    /// </summary>
    internal static CalibrationPoint GetCalibrationPoint(long objectId, LrsModel lrs, FeatureClass featureClass)
    {
      if (featureClass == null)
        return null;
      var fields = lrs?.FieldNames.CalibrationPoint ?? new CalibrationPointFieldNames();
      using (var cursor = featureClass.Search(new QueryFilter { ObjectIDs = new[] { objectId } }, false))
      {
        if (!cursor.MoveNext() || cursor.Current is not Feature feature)
          return null;
        using (feature)
        {
          var networkId = Read(feature, fields.NetworkId);
          var measure = Read(feature, fields.Measure);
          Geometry shape = feature.GetShape();
          var mapSR = MapView.Active?.Map?.SpatialReference;
          if (shape != null && mapSR != null && !SpatialReference.AreEqual(shape.SpatialReference, mapSR))
            shape = GeometryEngine.Instance.Project(shape, mapSR);
          return new CalibrationPoint
          {
            ObjectId = objectId,
            NetworkId = networkId == null ? -1 : Convert.ToInt32(networkId),
            RouteId = Read(feature, fields.RouteId)?.ToString(),
            Measure = measure == null ? double.NaN : Convert.ToDouble(measure),
            FromDate = Read(feature, fields.FromDate) as DateTime?,
            ToDate = Read(feature, fields.ToDate) as DateTime?,
            Shape = shape
          };
        }
      }
    }

    private static object Read(Feature feature, string fieldName)
    {
      if (string.IsNullOrEmpty(fieldName) || feature.FindField(fieldName) < 0)
        return null;
      var value = feature[fieldName];
      return value is DBNull ? null : value;
    }
  }
}
