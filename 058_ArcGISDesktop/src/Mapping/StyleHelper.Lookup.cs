using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A style item holding a color ramp.</summary>
  public class ColorRampStyleItem : StyleItem
  {
    public ColorRampStyleItem() : base(StyleItemType.ColorRamp) { }

    public CIMColorRamp ColorRamp { get; set; }

    public override CIMObject GetObject() => ColorRamp;
  }

  public static partial class StyleHelper
  {
    /// <summary>
    /// The item of the kind in the style whose key, else whose name, is the given one; null when the style has none
    /// (or no style is given). Runs on the worker thread, as the search does.
    /// </summary>
    public static StyleItem LookupItem(StyleProjectItem styleProjectItem, StyleItemType itemType, string key)
    {
      if (styleProjectItem == null || string.IsNullOrEmpty(key))
        return null;
      var found = SearchItems(styleProjectItem.Path, itemType, key, Utilities.GetColorManagementSettingsFromActiveView(true));
      var item = found.FirstOrDefault(i => i.ID == key) ?? found.FirstOrDefault(i => i.Name == key);
      if (item == null)
        return null;
      if (itemType == StyleItemType.ColorRamp)
        return new ColorRampStyleItem { Name = item.Name, ColorRamp = item.GetObject() as CIMColorRamp };
      return new SymbolStyleItem(item.ItemType) { Name = item.Name, Symbol = item.GetObject() as CIMSymbol };
    }
  }
}
