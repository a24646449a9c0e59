using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.LocationReferencing;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// One layer or table of the active map that takes part in an LRS, as the extension caches it:
  /// the map layer's id, the feature class behind it and, for a network layer, its network.
  /// </summary>
  internal partial class LrsLayerInfo
  {
    internal int LayerId { get; set; }
    internal string FeatureClassName { get; set; }
    internal Network Network { get; set; }
    /// <summary>The LRS the layer belongs to; null for a layer of no LRS.</summary>
    internal LrsModel Lrs { get; set; }
    internal LrsEntityType LrsEntityType { get; set; } = LrsEntityType.none;
    internal bool AllowEditing { get; set; }
    internal LrsConnectionType LrsConnectionType { get; set; }
    /// <summary>The event table of an event layer (its event type); null for other layers.</summary>
    internal EventTable EventInfo { get; set; }

    /// <summary>
    /// The rows of the engine's layer info table, one a layer, in the column order of the
    /// properties above: layer id, feature class name, entity type, editing allowed, connection
    /// type. No rows give an empty list.
    /// </summary>
    /// <summary>The M tolerance the layer's measures are compared with (see MapUtilities.GetMTolerance).</summary>
    internal System.Threading.Tasks.Task<double> GetMTolerance(ArcGIS.Core.Geometry.SpatialReference spatialReference) => MapUtilities.GetMTolerance(this, spatialReference);

    /// <summary>The calibration point feature class's name as a direct geodatabase connection opens it.</summary>
    internal string GetCalibrationPointNameForClientConnection() => Lrs?.CalibrationPointFeatureClassName;

    /// <summary>The layer of the active map with this layer's id; null where the active map has none.</summary>
    internal ArcGIS.Desktop.Mapping.Layer ActiveLayer => ArcGIS.Desktop.Mapping.ExtendsLayer.GetLayer(MapUtilities.ActiveMap, LayerId);

    internal static List<LrsLayerInfo> FromRows(object[,] rows)
    {
      var infos = new List<LrsLayerInfo>();
      if (rows == null)
        return infos;
      for (int row = rows.GetLowerBound(0); row <= rows.GetUpperBound(0); row++)
      {
        int column = rows.GetLowerBound(1);
        infos.Add(new LrsLayerInfo
        {
          LayerId = Convert.ToInt32(rows[row, column]),
          FeatureClassName = rows[row, column + 1] as string,
          LrsEntityType = (LrsEntityType)Convert.ToInt32(rows[row, column + 2]),
          AllowEditing = Convert.ToBoolean(rows[row, column + 3]),
          LrsConnectionType = (LrsConnectionType)Convert.ToInt32(rows[row, column + 4])
        });
      }
      return infos;
    }
  }
}
