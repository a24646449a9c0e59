/*
 * Code-behind for a user control that only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.SnappingControl
{
  internal partial class LayoutSnappingTrayView : UserControl
  {
    public LayoutSnappingTrayView()
    {
      InitializeComponent();
    }
  }
}
