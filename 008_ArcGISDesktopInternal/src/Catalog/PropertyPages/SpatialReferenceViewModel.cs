using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages
{
  /// <summary>
  /// The spatial reference section of a catalog page (a parcel dataset's, a data sources file's
  /// geolocation, a scene layer package's source): the rows of the spatial reference property set
  /// (SPATIAL_REFERENCE_TYPE, SPATIAL_REFERENCE_NAME, SPATIAL_REFERENCE_UNITS ...), with its horizontal
  /// and vertical WKT kept apart for the pages that build a spatial reference from them.
  /// </summary>
  internal class SpatialReferenceViewModel : PropertiesViewModel
  {
    internal const string WktKey = "WKT";
    internal const string VerticalWktKey = "VERTICAL_WKT";

    private bool _hasSpatialReferenceProperties;

    public bool HasSpatialReferenceProperties
    {
      get => _hasSpatialReferenceProperties;
      private set => SetProperty(ref _hasSpatialReferenceProperties, value, () => HasSpatialReferenceProperties);
    }

    public string Wkt { get; private set; } = string.Empty;

    public string VerticalWkt { get; private set; } = string.Empty;

    /// <summary>
    /// A null set leaves no rows and HasSpatialReferenceProperties false; the WKT entries are kept
    /// but not shown as rows.
    /// </summary>
    public Task Initialize(INativePropertySet properties)
    {
      Wkt = string.Empty;
      VerticalWkt = string.Empty;
      if (properties == null)
      {
        DisplayProperties?.Clear();
        HasSpatialReferenceProperties = false;
        return Task.CompletedTask;
      }
      if (properties.ContainsKey(WktKey))
        Wkt = Convert.ToString(properties.GetValue(WktKey)) ?? string.Empty;
      if (properties.ContainsKey(VerticalWktKey))
        VerticalWkt = Convert.ToString(properties.GetValue(VerticalWktKey)) ?? string.Empty;

      var rows = GetDisplayProperties(properties);
      for (int i = rows.Count - 1; i >= 0; i--)
      {
        if (rows[i].PropertyName == WktKey || rows[i].PropertyName == VerticalWktKey)
          rows.RemoveAt(i);
      }
      DisplayProperties = rows;
      HasSpatialReferenceProperties = rows.Count > 0 || !string.IsNullOrEmpty(Wkt);
      return Task.CompletedTask;
    }
  }
}
