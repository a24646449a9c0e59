namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public partial class ColorRampItem
  {
    /// <summary>The color ramp as CIM XML (what the network analyst layer's solver color settings take); null without a ramp.</summary>
    public string Xml => ColorRamp?.ToXml();
  }
}
