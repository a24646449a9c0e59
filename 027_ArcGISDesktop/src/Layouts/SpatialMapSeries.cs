using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Layouts
{
  /// <summary>
  /// A map series whose pages are the features of an index layer in the series' map frame. The
  /// field type lists and name hints below pick the default fields of a new series.
  /// </summary>
  public class SpatialMapSeries : MapSeries
  {
    internal SpatialMapSeries()
    {
    }

    internal static readonly FieldType[] NameFieldTypes = { FieldType.String, FieldType.SmallInteger, FieldType.Integer, FieldType.BigInteger, FieldType.Single, FieldType.Double };
    internal static readonly string[] NameFieldHints = { "name", "title", "label" };
    internal static readonly FieldType[] SortFieldTypes = { FieldType.String, FieldType.SmallInteger, FieldType.Integer, FieldType.BigInteger, FieldType.Single, FieldType.Double, FieldType.Date, FieldType.OID };
    internal static readonly FieldType[] NumberFieldTypes = { FieldType.SmallInteger, FieldType.Integer, FieldType.BigInteger };
    internal static readonly string[] NumberFieldHints = { "pagenumber", "page_number", "pagenum", "page" };
    internal static readonly FieldType[] CategoryFieldTypes = { FieldType.String, FieldType.SmallInteger, FieldType.Integer, FieldType.BigInteger };
    internal static readonly string[] CategoryFieldHints = { "category", "group" };
    internal static readonly FieldType[] RotationFieldTypes = { FieldType.SmallInteger, FieldType.Integer, FieldType.BigInteger, FieldType.Single, FieldType.Double };
    internal static readonly string[] RotationFieldHints = { "rotation", "angle" };
    internal static readonly FieldType[] ScaleFieldTypes = { FieldType.SmallInteger, FieldType.Integer, FieldType.BigInteger, FieldType.Single, FieldType.Double };
    internal static readonly string[] ScaleFieldHints = { "scale" };
    internal static readonly FieldType[] SpatialReferenceFieldTypes = { FieldType.String, FieldType.SmallInteger, FieldType.Integer };
    internal static readonly string[] SpatialReferenceFieldHints = { "spatialreference", "spatial_reference", "wkid", "sr" };
    internal static readonly FieldType[] PictureFieldTypes = { FieldType.String, FieldType.Blob, FieldType.Raster };
    internal static readonly string[] PictureFieldHints = { "picture", "image", "photo", "path" };

    /// <summary>
    /// The index layer of the series, found by its URI in the series' map frame.
    /// </summary>
    internal BasicFeatureLayer IndexLayer
    {
      get
      {
        var indexLayerUri = (CIMMapSeries as CIMSpatialMapSeries)?.IndexLayerURI;
        if (string.IsNullOrEmpty(indexLayerUri))
          return null;
        return MapFrame?.FindLayer(indexLayerUri) as BasicFeatureLayer;
      }
    }

    /// <summary>
    /// With no map assigned yet the series counts as enabled; a map without a feature layer to
    /// index the pages disables it.
    /// </summary>
    internal static bool IsEnabled(MapFrame mapFrame)
    {
      if (mapFrame?.Map == null)
        return true;
      return FindDefaultIndexLayer(mapFrame) != null;
    }

    /// <summary>
    /// The URI of the first polygon feature layer of the frame's map (the usual index layer),
    /// else of its first feature layer; null when it has none.
    /// </summary>
    internal static string FindDefaultIndexLayer(MapFrame mapFrame)
    {
      LayoutUtil.EnsureCIMThread();
      var layers = mapFrame?.Map?.GetLayersAsFlattenedList()?.OfType<BasicFeatureLayer>().ToList();
      if (layers == null || !layers.Any())
        return null;
      var layer = layers.FirstOrDefault(l => l.ShapeType == mitaDorType.mitaDorPolygon) ?? layers.First();
      return layer.URI;
    }

    /// <summary>
    /// The name of the first field of one of the given types whose name or alias contains one
    /// of the hints (earlier hints win); without such a field, the first field of those types
    /// when <paramref name="useFirstOfType"/> is set, else null.
    /// </summary>
    internal static string FindDefaultField(IEnumerable<FieldDescription> fieldDescriptions, IEnumerable<FieldType> fieldTypes, IEnumerable<string> hints, bool useFirstOfType)
    {
      var fields = fieldDescriptions?.Where(fd => fieldTypes.Contains(fd.Type)).ToList();
      if (fields == null || !fields.Any())
        return null;
      foreach (var hint in hints ?? Enumerable.Empty<string>())
      {
        var field = fields.FirstOrDefault(fd => fd.Name.IndexOf(hint, StringComparison.OrdinalIgnoreCase) >= 0
                                             || (fd.Alias ?? "").IndexOf(hint, StringComparison.OrdinalIgnoreCase) >= 0);
        if (field != null)
          return field.Name;
      }
      return useFirstOfType ? fields.First().Name : null;
    }

    /// <summary>
    /// The field types as the field picker lists them.
    /// </summary>
    internal static List<esriFieldType> ToCIM(IEnumerable<FieldType> fieldTypes)
    {
      return fieldTypes.Select(ft => (esriFieldType)(int)ft).ToList();
    }
  }
}
