using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The color ramp a symbology page draws its classes with: the ramp itself, or the ramp a style
  /// item or the ramp's XML holds.
  /// </summary>
  public partial class ColorRampItem
  {
    public ColorRampItem(CIMColorRamp colorRamp, string colorRampXML = null)
    {
      ColorRamp = colorRamp ?? (string.IsNullOrEmpty(colorRampXML) ? null : ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeCIMObject(colorRampXML) as CIMColorRamp);
    }

    public ColorRampItem(StyleItemInternal colorRampStyleItem)
      : this(colorRampStyleItem?.GetObject() as CIMColorRamp)
    {
    }

    /// <summary>The ramp a style item holds, marked as the one offered when no other is chosen or not.</summary>
    public ColorRampItem(StyleItemInternal colorRampStyleItem, bool isDefault)
      : this(colorRampStyleItem)
    {
      IsDefault = isDefault;
    }

    /// <summary>The color ramp.</summary>
    public CIMColorRamp ColorRamp { get; }
  }
}
