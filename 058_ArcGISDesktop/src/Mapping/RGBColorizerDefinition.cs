/*
 * Describes a three-band RGB raster colorizer with band indexes for red, green and blue, a stretch
 * type with its percent and standard-deviation parameters, a gamma per channel, and background and
 * NoData handling. GetProperties writes every setting that has a value into a native property set
 * with type code 1. The two colors are serialized to XML, and unset values are left out.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Mapping
{
  public class RGBColorizerDefinition : RasterColorizerDefinition
  {
    public CIMColor NoDataColor { get; set; }
    public CIMColor BackgroundColor { get; set; }
    public bool? DisplayBackgroundValue { get; set; }
    public double? BackgroundValueRed { get; set; }
    public double? BackgroundValueGreen { get; set; }
    public double? BackgroundValueBlue { get; set; }
    public double? MinPercent { get; set; }
    public double? MaxPercent { get; set; }
    public double? StandardDeviationsParam { get; set; }
    public double? GammaR { get; set; }
    public double? GammaG { get; set; }
    public double? GammaB { get; set; }
    public RasterStretchType? StretchType { get; set; }
    public int? RedBandIndex { get; set; }
    public int? GreenBandIndex { get; set; }
    public int? BlueBandIndex { get; set; }

    /// <summary>
    /// Sets the band indexes, stretch and gammas. If only the bands are given, the stretch is
    /// StandardDeviations and each gamma is 1. Background values, percents and
    /// StandardDeviationsParam stay null.
    /// </summary>
    public RGBColorizerDefinition(int redBandIndex,int greenBandIndex, int blueBandIndex, RasterStretchType
      stretchType = RasterStretchType.StandardDeviations, double gammaR = 1, double gammaG =1, double gammaB = 1)
    {
      StretchType = stretchType;
      GammaR = gammaR;
      GammaG = gammaG;
      GammaB = gammaB;
      RedBandIndex = redBandIndex;
      GreenBandIndex = greenBandIndex;
      BlueBandIndex = blueBandIndex;
    }

    /// <summary>
    /// With every property null, GetProperties adds only the type code until callers set
    /// properties.
    /// </summary>
    public RGBColorizerDefinition()
    {
      StretchType = null;
      GammaR = null;
      GammaG = null;
      GammaB = null;
      RedBandIndex = null;
      GreenBandIndex = null;
      BlueBandIndex = null;
    }

    internal override INativePropertySet GetProperties()
    {
      INativePropertySet properties = MappingModule.Current.MapAuthoringService.CreateNativePropertySet();
      if (properties == null)
        return null;

      properties.AddKeyValue("Type", 1);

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

      // The != null test on this nullable bool works the same as HasValue.
      if (DisplayBackgroundValue != null)
        properties.AddKeyValue("DisplayBackgroundValue", DisplayBackgroundValue);

      // Each of the three background values has its own key, one per channel, and is added only
      // when set, so a set can carry values for just some of the channels.
      if (BackgroundValueRed.HasValue)
        properties.AddKeyValue("BackgroundValueRed", BackgroundValueRed);

      if (BackgroundValueGreen.HasValue)
        properties.AddKeyValue("BackgroundValueGreen", BackgroundValueGreen);

      if (BackgroundValueBlue.HasValue)
        properties.AddKeyValue("BackgroundValueBlue", BackgroundValueBlue);

      if (MinPercent.HasValue)
        properties.AddKeyValue("MinPercent", MinPercent);

      if (MaxPercent.HasValue)
        properties.AddKeyValue("MaxPercent", MaxPercent);

      if (GammaR.HasValue)
        properties.AddKeyValue("GammaR", GammaR);

      if (GammaG.HasValue)
        properties.AddKeyValue("GammaG", GammaG);

      if (GammaB.HasValue)
        properties.AddKeyValue("GammaB", GammaB);

      if (StandardDeviationsParam.HasValue)
        properties.AddKeyValue("StandardDeviationsParam", StandardDeviationsParam);

      if (RedBandIndex.HasValue)
        properties.AddKeyValue("RedBandIndex", RedBandIndex);

      if (GreenBandIndex.HasValue)
        properties.AddKeyValue("GreenBandIndex", GreenBandIndex);

      if (BlueBandIndex.HasValue)
        properties.AddKeyValue("BlueBandIndex", BlueBandIndex);

      // StretchType is the only value converted to an int before it is added. The other nullables
      // are passed as the nullable value itself.
      if (StretchType.HasValue)
        properties.AddKeyValue("StretchType", (int)StretchType.Value);

      return properties;
    }
  }
}
