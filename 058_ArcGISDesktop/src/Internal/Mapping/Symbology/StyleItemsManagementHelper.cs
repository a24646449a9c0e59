using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>Helps to copy style items into a style.</summary>
  internal static class StyleItemsManagementHelper
  {
    /// <summary>
    /// Whether the items may be saved in the style of the path: when the style already holds an item with the key of
    /// one of them, the saved item gets a new key, and the user is told so and may cancel (false).
    /// </summary>
    public static bool PromptUserIfNewKeysGenerated(string stylePath, List<StyleItemInternal> items)
    {
      bool newKeys = items.Any(item => !string.IsNullOrEmpty(item.Key)
                                       && StyleSearchManager.LookupStyleItem(StyleItemType.Unknown, stylePath, item.Key) != null);
      if (!newKeys)
        return true;
      return DialogManager.ShowMessageBox(SymbolRes.NewKeysGeneratedMessage, SymbolRes.AutoGenerateSymbolKey, MessageBoxButton.OKCancel, MessageBoxImage.Information) != MessageBoxResult.Cancel;
    }
  }
}
