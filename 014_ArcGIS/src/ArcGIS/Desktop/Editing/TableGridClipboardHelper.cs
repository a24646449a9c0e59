using System;
using System.Collections.Generic;
using System.Globalization;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>Reads the table content (rows of tab separated values) that the grid pastes from the clipboard.</summary>
  internal static class TableGridClipboardHelper
  {
    /// <summary>Whether the clipboard holds text to paste.</summary>
    public static bool HasTableContent => EditingModule.Clipboard.ContainsText();

    /// <summary>
    /// The clipboard's rows and their values, and the culture they are written in; a text without tabs
    /// pasted into a text field is one value (its line breaks kept). Null where the clipboard holds no text.
    /// </summary>
    public static (List<string[]> contentData, CultureInfo culture) GetTableContent(esriFieldType? activeFieldType)
    {
      string text = EditingModule.Clipboard.GetText();
      if (string.IsNullOrEmpty(text))
        return (null, CultureInfo.CurrentCulture);
      if (text.EndsWith("\r\n", StringComparison.Ordinal))
        text = text.Substring(0, text.Length - 2);
      else if (text.EndsWith("\n", StringComparison.Ordinal))
        text = text.Substring(0, text.Length - 1);

      var rows = new List<string[]>();
      if (activeFieldType == esriFieldType.esriFieldTypeString && text.IndexOf('\t') < 0)
      {
        rows.Add(new[] { text });
        return (rows, CultureInfo.CurrentCulture);
      }
      foreach (string line in text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None))
        rows.Add(line.Split('\t'));
      return (rows, CultureInfo.CurrentCulture);
    }
  }
}
