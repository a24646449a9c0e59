using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class StyleProjectItem
  {
    /// <summary>A style the user made or added (personal, user, mobile or web), not one of the system's core styles.</summary>
    public bool IsCustomStyle => StyleType != StyleType.Core && StyleType != StyleType.Invalid;

    /// <summary>A mobile style (.stylx made for mobile maps).</summary>
    public bool IsMobileStyle => StyleType == StyleType.Mobile;
  }
}
