using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>The view of a pane that hosts a viewer (a layout, an image); each view keeps the number it was made with.</summary>
  public class ViewerPaneView : UserControl
  {
    protected int _id;
  }
}
