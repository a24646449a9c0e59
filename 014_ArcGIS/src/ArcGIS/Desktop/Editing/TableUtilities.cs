using System.Diagnostics;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>Helpers of the table control.</summary>
  internal static class TableUtilities
  {
    /// <summary>Writes a line to the debug trace of the table control.</summary>
    [Conditional("DEBUG")]
    public static void TraceLine(string message)
    {
      Debug.WriteLine(message, "Table");
    }
  }
}
