namespace ArcGIS.Desktop.LocationReferencing.Models
{
  /// <summary>How the routes of a network are told apart where the user names them: by the route id kept in the feature class, or by the route name (where the network makes the ids).</summary>
  internal enum RouteIdType
  {
    persisted,
    routeName
  }
}
