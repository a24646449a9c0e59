using System.ComponentModel;
using System.Linq;
using System.Text.Json.Serialization;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>The assistant's view of the styles' items: an item named by its style and key, and the symbol made from one.</summary>
  internal class StylesAssistantExtension
  {
    [Description("Class containing information about an item (a symbol or a color ramp) of a style.")]
    public class AIStyleItemInformation
    {
      [Description("Name of the style item.")]
      public string Name { get; set; }

      [Description("Key of the style item in its style.")]
      public string Key { get; set; }

      [Description("Path of the style that holds the item.")]
      public string StylePath { get; set; }

      /// <summary>The style's item of that key (else that name); null when the style has none. Runs on the worker thread.</summary>
      [JsonIgnore]
      public StyleItemInternal StyleItem
      {
        get
        {
          string key = string.IsNullOrEmpty(Key) ? Name : Key;
          if (string.IsNullOrEmpty(key))
            return null;
          var found = StyleHelper.SearchItems(StylePath, StyleItemType.Unknown, key, null);
          return found.FirstOrDefault(item => item.ID == key) ?? found.FirstOrDefault(item => item.Name == key);
        }
      }
    }

    /// <summary>
    /// A copy of the style item's symbol with the fill color, outline color and size that are given (null ones left as
    /// the item has them); null when the item holds no symbol. Runs on the worker thread.
    /// </summary>
    public static CIMSymbol GetSymbolFromStyleItemInformation(AIStyleItemInformation styleItemInformation, CIMColor fillColor, CIMColor outlineColor, double? size)
    {
      if (styleItemInformation?.StyleItem?.Item is not CIMSymbol styleSymbol)
        return null;
      var symbol = styleSymbol.Clone();
      if (fillColor != null)
        SymbolUtil.ApplySymbolColor(symbol, false, fillColor);
      if (outlineColor != null)
        SymbolUtil.ApplySymbolColor(symbol, true, outlineColor);
      if (size.HasValue)
        SymbolUtil.ApplySymbolSize(symbol, size.Value);
      return symbol;
    }
  }
}
