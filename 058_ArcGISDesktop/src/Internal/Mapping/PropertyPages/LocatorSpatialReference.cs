using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Internal.Mapping.PropertyPages
{
  /// <summary>
  /// A locator's spatial reference as the find service gives it: its values by key, each the XML of a spatial reference;
  /// the locator's own is under its name, else the first is taken.
  /// </summary>
  internal class LocatorSpatialReference
  {
    private readonly SpatialReference _spatialReference;

    public LocatorSpatialReference(SpatialReference spatialReference)
    {
      _spatialReference = spatialReference;
    }

    public LocatorSpatialReference(string locatorName, Dictionary<string, string> values)
    {
      string xml = values == null ? null : locatorName != null && values.TryGetValue(locatorName, out string own) ? own : values.Values.FirstOrDefault();
      if (!string.IsNullOrEmpty(xml))
        _spatialReference = SpatialReferenceBuilder.FromXml(xml);
    }

    public SpatialReference GetSpatialReference() => _spatialReference;
  }
}
