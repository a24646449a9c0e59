using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Catalog
{
  /// <summary>
  /// A locator that the project connects to (its "LocatorsConnection" container holds it), typed by its find
  /// provider; it keeps the provider's properties, which the project saves with it.
  /// </summary>
  public sealed class LocatorsConnectionProjectItem : ProjectItem
  {
    internal const string ContainerTypeName = "LocatorsConnection";

    internal LocatorsConnectionProjectItem(ItemInfoValue iiv)
      : base(iiv)
    {
      ContainerType = ContainerTypeName;
    }

    /// <summary>Saved in the project under its container's type with the provider's properties.</summary>
    public override ProjectItemInfo GetInfo()
    {
      return new ProjectItemInfo
      {
        Name = Name,
        Type = ContainerTypeName,
        Path = Path,
        Data = ((IItemInternal)this).PropertiesXml ?? string.Empty,
      };
    }
  }
}
