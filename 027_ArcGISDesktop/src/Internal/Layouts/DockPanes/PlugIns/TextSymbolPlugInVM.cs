using ArcGIS.Desktop.Internal.Layouts.Properties;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.PlugIns
{
  /// <summary>The element pane's text symbol plug-in: the symbol plug-in of an entry that takes a text symbol.</summary>
  internal class TextSymbolPlugInVM : StylePlugInVM
  {
    internal override string Caption => Resources.Text;
  }
}
