using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.LocationReferencing
{
  /// <summary>An intersection feature class of the hierarchy: its fields and the feature classes that intersect its network's routes.</summary>
  internal class IntersectionClass
  {
    internal string Name { get; set; }
    /// <summary>The largest Z difference at which features still intersect; zero or less when Z is not considered.</summary>
    internal double MaxZDifference { get; set; }
    internal string ParentNetworkDescriptionFieldName { get; set; }
    internal string IntersectionIdFieldName { get; set; }
    internal string IntersectionNameFieldName { get; set; }
    internal string RouteIdFieldName { get; set; }
    internal string FeatureIdFieldName { get; set; }
    internal string IntersectingFeatureClassNameFieldName { get; set; }
    internal string FromDateFieldName { get; set; }
    internal string ToDateFieldName { get; set; }
    internal string MeasureFieldName { get; set; }
    internal List<IntersectingFeatureClassProperties> IntersectingFeatureClassNames { get; set; } = new List<IntersectingFeatureClassProperties>();
  }

  /// <summary>One feature class whose features intersect the network's routes.</summary>
  internal class IntersectingFeatureClassProperties
  {
    internal string FeatureClassName { get; set; }
    internal string IdFieldName { get; set; }
    internal string DescriptionFieldName { get; set; }
    internal string NameSeparator { get; set; }
  }
}
