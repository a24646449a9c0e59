/*
 * WPF user control code-behind whose constructor just loads the markup-defined layout.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Geostatistics.PropertyPages
{
  public partial class SourceView : UserControl
  {
    public SourceView ()
    {
      InitializeComponent();
    }
  }
}
