/*
 * Code-behind for a MetroWindow whose constructor only loads its XAML-defined content through
 * InitializeComponent.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Interaction logic for DepthPriorityView.xaml
  /// </summary>
  internal partial class DepthPriorityView : MetroWindow
  {
    public DepthPriorityView()
    {
      InitializeComponent();
    }
  }
}
