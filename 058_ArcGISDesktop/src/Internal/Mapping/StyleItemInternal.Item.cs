using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping;

public partial class StyleItemInternal
{
  /// <summary>The CIM object of the item (a symbol, a color ramp, ...).</summary>
  public CIMObject Item => GetObject();
}
