using System.Windows.Controls;

namespace ArcGIS.Desktop.Catalog
{
  /// <summary>The base of the server connection dialogs' pages (the ArcGIS Server connection's general page).</summary>
  internal class ServerConnectionViewBase : UserControl
  {
  }
}
