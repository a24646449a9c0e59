/*
 * Describes a shaded relief raster colorizer that combines a color ramp with hillshade settings
 * such as z factor, azimuth, altitude, hillshade and scaling type, pixel size terms and edge
 * handling. GetProperties builds a native property set tagged with type code 9 and adds only the
 * settings that have values. The color ramp is serialized to an XML string.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Mapping
{
  public class ShadedReliefColorizerDefinition : RasterColorizerDefinition
  {
    public CIMColorRamp ColorRamp { get; set; }
    public ColorizerHillshadeType? HillShadeType { get; set; }
    public ColorizerScalingType? ScalingType { get; set; }
    public double? ZFactor { get; set; }
    public double? Azimuth { get; set; }
    public double? Altitude { get; set; }
    public double? PixelSizePower { get; set; }
    public double? PixelSizeFactor { get; set; }
    public bool? RemoveEdgeEffect { get; set; }
    public bool? UseMapIlluminationProperties { get; set; }

    /// <summary>
    /// Sets only the z factor, altitude, azimuth and ramp. The parameter list puts altitude before
    /// azimuth, so positional arguments must follow that order.
    /// </summary>
    public ShadedReliefColorizerDefinition(double zFactor, double altitude, double azimuth, CIMColorRamp colorRamp = null)
    {
      ZFactor = zFactor;
      Azimuth = azimuth; 
      Altitude = altitude;
      ColorRamp = colorRamp;
    }

    /// <summary>
    /// Also sets the hillshade and scaling type, which default to Traditional and None. In both
    /// constructors, the pixel size, edge and illumination settings stay null.
    /// </summary>
    public ShadedReliefColorizerDefinition(double zFactor, double altitude, double azimuth, CIMColorRamp colorRamp = null,
      ColorizerHillshadeType hillshadeType = ColorizerHillshadeType.Traditional, ColorizerScalingType scalingType = ColorizerScalingType.None)
    {
      ZFactor = zFactor;
      Azimuth = azimuth;
      Altitude = altitude;
      HillShadeType = hillshadeType;
      ScalingType = scalingType;
      ColorRamp = colorRamp;
    }

    /// <summary>
    /// Leaves every setting null, so only the type code is written until properties are set.
    /// </summary>
    public ShadedReliefColorizerDefinition()
    {
      ColorRamp = null;
    }

    /// <summary>
    /// Returns null when no property set can be created.
    /// </summary>
    internal override INativePropertySet GetProperties()
    {
      INativePropertySet properties = MappingModule.Current.MapAuthoringService.CreateNativePropertySet();
      if (properties == null)
        return null;

      properties.AddKeyValue("Type", 9);

      if (ColorRamp != null)
      {
        string colorRamp = XmlUtil.SerializeCartoXObject(ColorRamp);
        properties.AddKeyValue("ColorRamp", colorRamp);
      }

      if (HillShadeType.HasValue)
        properties.AddKeyValue("HillShadeType", HillShadeType);

      if (ScalingType.HasValue)
        properties.AddKeyValue("ScalingType", ScalingType);

      if (ZFactor.HasValue)
        properties.AddKeyValue("ZFactor", ZFactor);

      if (Azimuth.HasValue)
        properties.AddKeyValue("Azimuth", Azimuth);

      if (Altitude.HasValue)
        properties.AddKeyValue("Altitude", Altitude);

      if (PixelSizeFactor.HasValue)
        properties.AddKeyValue("PixelSizeFactor", PixelSizeFactor);

      if (PixelSizePower.HasValue)
        properties.AddKeyValue("PixelSizePower", PixelSizePower);

      if (RemoveEdgeEffect.HasValue)
        properties.AddKeyValue("RemoveEdgeEffect", RemoveEdgeEffect);

      if (UseMapIlluminationProperties.HasValue)
        properties.AddKeyValue("UseMapIlluminationProperties", UseMapIlluminationProperties);

      return properties;
    }
  }
}
