using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Popups
{
  /// <summary>
  /// Control that the knowledge graph overview configuration view places; the view sets nothing on it.
  /// </summary>
  public class PopupsOptionsControl : UserControl
  {
  }
}
