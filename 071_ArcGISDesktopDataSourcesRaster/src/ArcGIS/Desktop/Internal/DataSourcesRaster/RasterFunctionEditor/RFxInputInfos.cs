using ArcGIS.Core.CIM;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor
{
  /// <summary>
  /// A raster or scalar input that the raster function editor opened, as it describes it in JSON
  /// (what the editor's open calls return and what a raster argument stores): the editor's id of
  /// the input, its name, the item it was opened from and, for a scalar, its values.
  /// </summary>
  public class RFxRasterInputInfo
  {
    public long ID { get; set; }

    public string Name { get; set; }

    public bool IsScalar { get; set; }

    public double[] Values { get; set; }

    public ItemInfoValue ItemInfo { get; set; }
  }

  /// <summary>
  /// A table input that the raster function editor opened, as it describes it in JSON: the id, the
  /// name, whether it is a raster's attribute table, and its fields (the XML document of a CIM
  /// Fields).
  /// </summary>
  public class RFxTableInputInfo
  {
    public long ID { get; set; }

    public string Name { get; set; }

    public bool IsRAT { get; set; }

    public string FieldsXml { get; set; }

    public ItemInfoValue ItemInfo { get; set; }
  }

  /// <summary>
  /// A geometry input that the raster function editor opened, as it describes it in JSON: the id,
  /// the name, the extent (the XML document of an EnvelopeN), the shape type, and whether it came
  /// from a raster or stands for each feature of its source.
  /// </summary>
  public class RFxGeometryInputInfo
  {
    public long ID { get; set; }

    public string Name { get; set; }

    public string ExtentXml { get; set; }

    public mitaDorType ShapeType { get; set; }

    public bool IsFromRaster { get; set; }

    public bool UsingIndividualFeatures { get; set; }
  }
}
