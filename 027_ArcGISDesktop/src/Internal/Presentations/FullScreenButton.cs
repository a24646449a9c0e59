using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Presentations
{
  /// <summary>
  /// A button of the full screen windows (the presenter window's end and font size buttons); it is a plain
  /// button that its markup gives content, command or click.
  /// </summary>
  internal class FullScreenButton : Button
  {
  }
}
