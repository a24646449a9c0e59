/*
 * Code-behind for a WPF UserControl whose constructor only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Reports.PropertyPages
{
  internal partial class ReportSourcePropPage : UserControl
  {
    public ReportSourcePropPage()
    {
      InitializeComponent();
    }
  }
}
