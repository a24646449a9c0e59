using System.IO;
using System.Windows.Controls;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>Helpers of the catalog views' content.</summary>
  internal static class ContentUIHelper
  {
    /// <summary>Selects the name being edited without its file extension (all of it when it has none, or for an alias).</summary>
    internal static void SelectTextExcludingExtension(TextBox textBox, ItemBaseVM item)
    {
      string text = textBox.Text ?? string.Empty;
      string extension = item != null && !item.IsEditingAlias ? Path.GetExtension(text) : string.Empty;
      int length = text.Length - extension.Length;
      if (string.IsNullOrEmpty(extension) || length <= 0)
        textBox.SelectAll();
      else
        textBox.Select(0, length);
    }
  }
}
