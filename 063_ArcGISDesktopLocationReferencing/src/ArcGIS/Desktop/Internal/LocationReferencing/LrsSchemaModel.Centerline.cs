namespace ArcGIS.Desktop.Internal.LocationReferencing
{
  internal partial class LrsModel
  {
    /// <summary>The name of the LRS's centerline feature class in its geodatabase.</summary>
    internal string CenterlineFCName { get; set; }
    /// <summary>The utility network class the centerline is, or null when it is a plain feature class.</summary>
    internal UtilityNetworkClass CenterlineUtilityNetworkClass { get; set; }

    internal bool IsCenterlineUtilityNetworkClass() => CenterlineUtilityNetworkClass != null;
    internal UtilityNetworkClass GetCenterlineUtilityNetworkClass() => CenterlineUtilityNetworkClass;
  }

  internal partial class LrsFieldNames
  {
    internal CenterlineFieldNames Centerline { get; set; } = new CenterlineFieldNames();
  }

  /// <summary>The centerline feature class's fields; the LRS's default names until its schema says otherwise.</summary>
  internal class CenterlineFieldNames
  {
    internal string RoadwayId { get; set; } = "RoadwayId";
  }

  /// <summary>A centerline that is a utility network class: the fields that carry its route and measures.</summary>
  internal class UtilityNetworkClass
  {
    internal string RouteIdFieldName { get; set; }
    internal string FromMeasureFieldName { get; set; }
    internal string ToMeasureFieldName { get; set; }
  }

  internal partial class AddressClass
  {
    internal string LeftFromFieldName { get; set; }
    internal string LeftToFieldName { get; set; }
    internal string RightFromFieldName { get; set; }
    internal string RightToFieldName { get; set; }
    internal string RoadNameFieldName { get; set; }
  }
}
