/*
 * Code-behind for a WPF user control whose content InitializeComponent loads from XAML.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Analyst3D.TinEditor
{
  public partial class TinEditorOverlay: UserControl
  {
    public TinEditorOverlay()
    {
      InitializeComponent();
    }
  }
}
