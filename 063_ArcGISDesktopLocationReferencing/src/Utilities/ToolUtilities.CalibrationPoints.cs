using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.LocationReferencing.Utilities
{
  internal static partial class ToolUtilities
  {
    /// <summary>
    /// The calibration point layers of the active map (only the drawn ones when visibleOnly); null where there are none,
    /// after telling the user (the message, which names the layer to add, in a box with the tool's name).
    /// </summary>
    public static async Task<List<LrsLayerInfo>> GetPresentCalibrationPointLayers(LocationReferencingExtension lrExtension, string message, string toolName, bool visibleOnly)
    {
      var layers = lrExtension.ActiveMapLrsLayerInfos
        .Where(info => info.LrsEntityType == LrsEntityType.calibrationPoint)
        .Where(info => info.ActiveLayer is Layer layer && (!visibleOnly || layer.IsVisible))
        .ToList();
      if (layers.Count > 0)
        return layers;

      await MapUtilities.ShowMessageBox(string.Format(message, ToolRes.CalibrationPoint), toolName, MessageBoxButton.OK, MessageBoxImage.Warning);
      return null;
    }

    /// <summary>
    /// The features of the layer's feature class within the cursor's pixels around the client point, as a selection of
    /// the layer (empty where none are there; null without an active map view). Runs on the worker thread.
    /// </summary>
    public static Task<SelectionSetInternal> QuerySnapppedLocation(FeatureClass featureClass, Layer layer, Point clientPoint)
    {
      var mapView = MapView.Active;
      if (mapView == null || featureClass == null || layer == null)
        return Task.FromResult<SelectionSetInternal>(null);

      MapPoint point = mapView.ClientToMap(clientPoint);
      MapPoint corner = mapView.ClientToMap(new Point(clientPoint.X + CursorTolerancePixels, clientPoint.Y + CursorTolerancePixels));
      double tolerance = System.Math.Max(System.Math.Abs(corner.X - point.X), System.Math.Abs(corner.Y - point.Y));
      var filter = new SpatialQueryFilter
      {
        FilterGeometry = EnvelopeBuilderEx.CreateEnvelope(point.X - tolerance, point.Y - tolerance, point.X + tolerance, point.Y + tolerance, point.SpatialReference),
        SpatialRelationship = SpatialRelationship.Intersects
      };

      var oids = new List<long>();
      using (RowCursor cursor = featureClass.Search(filter, false))
      {
        while (cursor.MoveNext())
        {
          using (var row = cursor.Current)
            oids.Add(row.GetObjectID());
        }
      }
      var ids = MapMemberIDSetInternal.FromDictionary(new Dictionary<Layer, List<long>> { [layer] = oids });
      return Task.FromResult(SelectionSetInternal.FromMapMemberIDSetInternal(ids));
    }
  }
}
