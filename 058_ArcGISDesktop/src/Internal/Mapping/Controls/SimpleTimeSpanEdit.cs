using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Controls
{
  /// <summary>
  /// The edit box of a time span (the presentation page pane's video start, end and length, a transition's duration
  /// and a page's hold time); the pages that show it name it only, so it is the text box it edits in.
  /// </summary>
  public class SimpleTimeSpanEdit : TextBox
  {
  }
}
