/*
 * Describes a unique-value raster colorizer by a field name, an optional color ramp and an
 * optional NoData color. GetProperties writes whichever of these are set into a native property
 * set tagged with type code 7.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Mapping
{
  public class UniqueValueColorizerDefinition : RasterColorizerDefinition
  {
    public CIMColorRamp ColorRamp { get; set; }
    public string FieldName { get; set; }
    public CIMColor NoDataColor { get; set; }
    public UniqueValueColorizerDefinition(string fieldName, CIMColorRamp colorRamp = null)
    {
      ColorRamp = colorRamp;
      FieldName = fieldName;
    }
    public UniqueValueColorizerDefinition()
    {
      ColorRamp = null;
      FieldName = null;
    }

    internal override INativePropertySet GetProperties()
    {
      INativePropertySet properties = MappingModule.Current.MapAuthoringService.CreateNativePropertySet();
      if (properties == null)
        return null;

      properties.AddKeyValue("Type", 7);

      if (ColorRamp != null)
      {
        string colorRamp = XmlUtil.SerializeCartoXObject(ColorRamp);
        properties.AddKeyValue("ColorRamp", colorRamp);
      }

      // Only null is skipped here, so an empty FieldName is still added. The classify colorizer,
      // by contrast, skips empty strings.
      if (FieldName != null)
        properties.AddKeyValue("FieldName", FieldName);

      if (NoDataColor != null)
      {
        string noDataColor = XmlUtil.SerializeCartoXObject(NoDataColor);
        properties.AddKeyValue("NoDataColor", noDataColor);
      }

      return properties;
    }
  }
}
