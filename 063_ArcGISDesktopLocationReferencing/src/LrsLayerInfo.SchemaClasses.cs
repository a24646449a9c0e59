using ArcGIS.Desktop.Internal.LocationReferencing;

namespace ArcGIS.Desktop.LocationReferencing
{
  internal partial class LrsLayerInfo
  {
    /// <summary>The address class of a centerline layer that has one; null otherwise.</summary>
    internal AddressClass AddressClass { get; set; }
    /// <summary>The intersection class of an intersection layer; null for other layers.</summary>
    internal IntersectionClass IntersectionClass { get; set; }
  }
}
