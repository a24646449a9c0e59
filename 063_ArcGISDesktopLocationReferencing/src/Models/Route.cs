using System;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.LocationReferencing;

namespace ArcGIS.Desktop.LocationReferencing.Models
{
  /// <summary>
  /// A route of a network as the tools find it: its id and name, the dates it is in effect, the
  /// measure it starts at and, on a line network, the line it belongs to.
  /// </summary>
  internal class Route
  {
    /// <summary>The route row's object id (the tools may keep their own index here).</summary>
    internal long ObjectId { get; set; }
    internal string RouteId { get; set; }
    internal string RouteName { get; set; }
    internal Network Network { get; set; }
    internal int NetworkLayerId { get; set; }
    internal LrsLayerInfo NetworkLayerInfo { get; set; }
    internal DateTime? FromDate { get; set; }
    internal DateTime? ToDate { get; set; }
    internal double StartMeasure { get; set; }
    internal string LineId { get; set; }
    internal string LineName { get; set; }
    internal int? LineOrder { get; set; }

    /// <summary>
    /// The first route of the network's feature class that the filter finds (null when none), with
    /// what its row holds of the fields the network names. Runs on the worker thread.
    /// </summary>
    internal static Route GetRoute(Network network, FeatureClass featureClass, QueryFilter queryFilter)
    {
      using (var cursor = featureClass.Search(queryFilter, false))
      {
        if (!cursor.MoveNext() || cursor.Current is not Feature feature)
          return null;

        using (feature)
        {
          var route = new Route
          {
            ObjectId = feature.GetObjectID(),
            Network = network,
            RouteId = Read(feature, network.PersistedFeatureClassRouteIdFieldName) as string,
            RouteName = Read(feature, network.RouteNameFieldName) as string,
            FromDate = Read(feature, network.FromDateFieldName) as DateTime?,
            ToDate = Read(feature, network.ToDateFieldName) as DateTime?,
            LineId = Read(feature, network.LineIdFieldName) as string,
            LineName = Read(feature, network.LineNameFieldName) as string
          };
          var lineOrder = Read(feature, network.LineOrderFieldName);
          if (lineOrder != null)
            route.LineOrder = Convert.ToInt32(lineOrder);
          if (feature.GetShape() is Polyline shape && shape.PointCount > 0)
            route.StartMeasure = shape.Points[0].M;
          return route;
        }
      }
    }

    /// <summary>How a route is listed for the user to pick: by its name, else its id.</summary>
    public override string ToString() => string.IsNullOrEmpty(RouteName) ? RouteId : RouteName;

    /// <summary>The row's value of the field; null where the network names no such field or the value is empty.</summary>
    private static object Read(Feature feature, string fieldName)
    {
      if (string.IsNullOrEmpty(fieldName) || feature.FindField(fieldName) < 0)
        return null;
      var value = feature[fieldName];
      return value is DBNull ? null : value;
    }
  }
}
