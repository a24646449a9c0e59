/*
 * WPF user control code-behind that only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Geostatistics.PropertyPages
{
  public partial class ReportView : UserControl
  {
    public ReportView ()
    {
      InitializeComponent();
    }
  }
}
