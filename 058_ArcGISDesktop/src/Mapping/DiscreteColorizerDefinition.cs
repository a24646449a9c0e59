/*
 * Describes a discrete raster colorizer by a color count, an optional color ramp and an optional
 * NoData color. GetProperties packs whichever of these are set into a native property set tagged
 * with type code 4. The ramp and NoData color are serialized to XML strings, and the count is
 * passed as is.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Mapping
{
  public class DiscreteColorizerDefinition : RasterColorizerDefinition
  {
    public CIMColorRamp ColorRamp { get; set; }
    public int? NumberOfColors { get; set; }
    public CIMColor NoDataColor { get; set; }
    public DiscreteColorizerDefinition(int numberOfColors, CIMColorRamp colorRamp = null)
    {
      ColorRamp = colorRamp;
      NumberOfColors = numberOfColors;
    }

    public DiscreteColorizerDefinition()
    {
      ColorRamp = null;
      NumberOfColors = null;
    }

    /// <summary>
    /// Returns null if the authoring service cannot create a property set.
    /// </summary>
    internal override INativePropertySet GetProperties()
    {
      INativePropertySet properties = MappingModule.Current.MapAuthoringService.CreateNativePropertySet();
      if (properties == null)
        return null;

      properties.AddKeyValue("Type", 4);

      if (NumberOfColors.HasValue)
        properties.AddKeyValue("NumberOfColors", NumberOfColors);

      if (ColorRamp != null)
      {
        string colorRamp = XmlUtil.SerializeCartoXObject(ColorRamp);
        properties.AddKeyValue("ColorRamp", colorRamp);
      }

      if (NoDataColor != null)
      {
        string noDataColor = XmlUtil.SerializeCartoXObject(NoDataColor);
        properties.AddKeyValue("NoDataColor", noDataColor);
      }

      return properties;
    }
  }
}
