using ArcGIS.Desktop.Core;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// A catalog item that is only what its item info says (name, type, path, description, tags):
  /// the entries a container lists without an item class of their own.
  /// </summary>
  public class ItemInfo : Item
  {
    public ItemInfo(ItemInfoValue iiv) : base(iiv)
    {
    }

    /// <summary>Takes the record the item was made from (its name, type, path and properties) again, as the item's own.</summary>
    protected void Init(ItemInfoValue iiv) => SetItemInfoValue(iiv);

    /// <summary>The sheet parameters of an item that supplies its own, else null.</summary>
    public PropertySheetParams PropertySheetParams() => (this as IPropertySheetParamsProvider)?.GetParams(this);
  }
}
