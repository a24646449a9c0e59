using System;
using System.Windows;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  internal static partial class ImageResourceUtility
  {
    /// <summary>
    /// The cursor of a cursor file (a pack path holding a group of sizes; the size asked for is the one the tools
    /// draw); the fallback cursor when the file cannot be read.
    /// </summary>
    internal static Cursor CreateCursorFromGroup(string cursorFile, int size, Cursor fallback)
    {
      try
      {
        var stream = Application.GetResourceStream(new Uri(cursorFile, UriKind.RelativeOrAbsolute))?.Stream;
        return stream == null ? fallback : new Cursor(stream, true);
      }
      catch (Exception)
      {
        return fallback;
      }
    }
  }
}
