using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  public static partial class StyleHelper
  {
    /// <summary>
    /// The style's item of the kind whose key is the given one (else whose name is); null for no style or when none
    /// has it. A color ramp comes as a ColorRampStyleItem, a symbol as a SymbolStyleItem. Runs on the worker thread.
    /// </summary>
    public static StyleItem LookupItem(StyleProjectItem styleProjectItem, StyleItemType itemType, string key)
    {
      if (styleProjectItem == null || string.IsNullOrEmpty(key))
        return null;
      var found = SearchItems(styleProjectItem.Path, itemType, key, null);
      var item = found.FirstOrDefault(candidate => candidate.ID == key) ?? found.FirstOrDefault(candidate => candidate.Name == key);
      if (item == null)
        return null;
      switch (item.ItemType)
      {
        case StyleItemType.ColorRamp:
          return new ColorRampStyleItem { Name = item.Name, ColorRamp = item.GetObject() as CIMColorRamp };
        case StyleItemType.PointSymbol:
        case StyleItemType.LineSymbol:
        case StyleItemType.PolygonSymbol:
        case StyleItemType.TextSymbol:
        case StyleItemType.MeshSymbol:
          return new SymbolStyleItem(item.ItemType) { Name = item.Name, Symbol = item.GetObject() as CIMSymbol };
      }
      return item;
    }
  }

  /// <summary>A style item holding a color ramp.</summary>
  public class ColorRampStyleItem : StyleItem
  {
    public ColorRampStyleItem() : base(StyleItemType.ColorRamp) { }

    public CIMColorRamp ColorRamp { get; set; }

    public override CIMObject GetObject() => ColorRamp;

    /// <summary>The ramp's name (what the colour-coded layer matches default ramps by).</summary>
    public override string ToString() => Name;
  }
}
