using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Defense.Common.Helpers
{
    /// <summary>Looks up and previews the style items the options pages store by style path and key.</summary>
    internal static class SymbolHelper
    {
        /// <summary>The project style's item with the key (null for none); runs on the worker thread.</summary>
        public static Task<StyleItem> GetStyleItem(string stylePath, string key)
        {
            if (string.IsNullOrEmpty(stylePath) || string.IsNullOrEmpty(key))
                return Task.FromResult<StyleItem>(null);
            var style = Project.Current.GetItems<StyleProjectItem>().FirstOrDefault(s => s.Path == stylePath);
            var item = StyleHelper.LookupItem(style, StyleItemType.LineSymbol, key);
            if (item != null)
            {
                item.StylePath = stylePath;
                item.Key = key;
            }
            return Task.FromResult(item);
        }

        // The patch and preview of a StyleItem are those of the symbol item it is (none for other items).
        extension(StyleItem item)
        {
            public ImageSource PreviewImage => (item as SymbolStyleItem)?.PreviewImage;
            public int PatchHeight => (item as SymbolStyleItem)?.PatchHeight ?? 0;
            public int PatchWidth => (item as SymbolStyleItem)?.PatchWidth ?? 0;

            /// <summary>The item's symbol drawn in the color in a patch of the size.</summary>
            public static ImageSource GenerateSymbolPreview(StyleItem styleItem, CIMColor color, int patchHeight, int patchWidth)
            {
                if (styleItem?.GetObject() is not CIMSymbol symbol)
                    return null;
                symbol = CIMObject.Clone(symbol) as CIMSymbol;
                if (color != null)
                    symbol.SetColor(color);
                return new SymbolStyleItem(styleItem.ItemType) { Symbol = symbol, PatchHeight = patchHeight, PatchWidth = patchWidth }.PreviewImage;
            }
        }
    }
}
