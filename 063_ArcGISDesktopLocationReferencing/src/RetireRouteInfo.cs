namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>A route that a reassignment retires (whole or in part), as the second screen lists it and the engine takes it.</summary>
  internal class RetireRouteInfo
  {
    public long ObjectId { get; set; }
    public string RouteId { get; set; }
    public string RouteName { get; set; }
    public double FromMeasure { get; set; }
    public double ToMeasure { get; set; }
    public double MinMeasure { get; set; }
    public double MaxMeasure { get; set; }
    public int LineOrder { get; set; }
  }
}
