/*
 * Describes a single-band stretch raster colorizer with a stretch type, gamma, optional color
 * ramp, percent and standard-deviation parameters, and background and NoData handling.
 * GetProperties copies each value that is set into a native property set tagged with type code 3.
 * Colors and the ramp become XML strings, and the stretch type becomes its int value.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Mapping
{
  public class StretchColorizerDefinition : RasterColorizerDefinition
  {
    public CIMColor NoDataColor { get; set; }
    public CIMColor BackgroundColor { get; set; }
    public bool? DisplayBackgroundValue { get; set; }
    public double? BackgroundValue { get; set; }
    public double? MinPercent { get; set; }
    public double? MaxPercent { get; set; }
    public double? StandardDeviationsParam { get; set; }
    public RasterStretchType? StretchType { get; set; }
    public double? Gamma { get; set; }
    public CIMColorRamp ColorRamp { get; set; }
    public int? BandIndex { get; set; }

    /// <summary>
    /// The defaults give a StandardDeviations stretch with gamma 1.0 and no ramp. Background,
    /// percent and standard-deviation settings stay null.
    /// </summary>
    public StretchColorizerDefinition(int bandIndex, RasterStretchType stretchType = RasterStretchType.StandardDeviations, double gamma = 1.0, CIMColorRamp colorRamp = null)
    {
      StretchType = stretchType;
      Gamma = gamma;
      ColorRamp = colorRamp;
      BandIndex = bandIndex;
    }

    /// <summary>
    /// All properties keep their null defaults, so GetProperties writes only the type code until
    /// some are set.
    /// </summary>
    public StretchColorizerDefinition()
    {
    }

    internal override INativePropertySet GetProperties()
    {
      INativePropertySet properties = MappingModule.Current.MapAuthoringService.CreateNativePropertySet();
      if (properties == null)
        return null;

      properties.AddKeyValue("Type", 3);

      if (Gamma.HasValue)
        properties.AddKeyValue("Gamma", Gamma);

      if (NoDataColor != null)
      {
        string noDataColor = XmlUtil.SerializeCartoXObject(NoDataColor);
        properties.AddKeyValue("NoDataColor", noDataColor);
      }

      if (BackgroundColor != null)
      {
        string backgroundColor = XmlUtil.SerializeCartoXObject(BackgroundColor);
        properties.AddKeyValue("BackgroundColor", backgroundColor);
      }

      // Unlike the RGB colorizer, the background here is a single value rather than one value per
      // channel.
      if (BackgroundValue.HasValue)
        properties.AddKeyValue("BackgroundValue", BackgroundValue);

      if (DisplayBackgroundValue.HasValue)
        properties.AddKeyValue("DisplayBackgroundValue", DisplayBackgroundValue);

      if (MinPercent.HasValue)
        properties.AddKeyValue("MinPercent", MinPercent);

      if (MaxPercent.HasValue)
        properties.AddKeyValue("MaxPercent", MaxPercent);

      if (StandardDeviationsParam.HasValue)
        properties.AddKeyValue("StandardDeviationsParam", StandardDeviationsParam);

      // The cast to int puts the enum into the set as its numeric value.
      if (StretchType.HasValue)
        properties.AddKeyValue("StretchType", (int)StretchType.Value);

      if (ColorRamp != null)
      {
        string colorRamp = XmlUtil.SerializeCartoXObject(ColorRamp);
        properties.AddKeyValue("ColorRamp", colorRamp);
      }
      if (BandIndex.HasValue)
        properties.AddKeyValue("BandIndex", BandIndex);

      return properties;
    }
  }
}
