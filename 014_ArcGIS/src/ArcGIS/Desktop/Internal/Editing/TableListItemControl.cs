using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Editing
{
  /// <summary>
  /// Control that the knowledge graph options page places for its file type lists; the page sets nothing on it.
  /// </summary>
  public class TableListItemControl : UserControl
  {
  }
}
