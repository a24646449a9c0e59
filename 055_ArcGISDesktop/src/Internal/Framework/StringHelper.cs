using System.Windows;

namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>
  /// Text as the application's language shows it.
  /// </summary>
  public static class StringHelper
  {
    private const char RightToLeftMark = '\u200F';

    /// <summary>
    /// In a right-to-left language the text starts with the right-to-left mark, so that a text
    /// beginning with a left-to-right part (a number, a unit, a name) still reads in the
    /// language's direction; otherwise the text is unchanged.
    /// </summary>
    public static string FixBidirectionalText(string text)
    {
      if (string.IsNullOrEmpty(text) || ArcGIS.Desktop.Framework.FrameworkApplication.FlowDirection != FlowDirection.RightToLeft || text[0] == RightToLeftMark)
        return text;
      return RightToLeftMark + text;
    }
  }
}
