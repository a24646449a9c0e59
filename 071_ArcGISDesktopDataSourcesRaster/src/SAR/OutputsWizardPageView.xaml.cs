/*
 * WPF user control whose constructor only loads its XAML-defined layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.SAR
{
  internal partial class OutputsWizardPageView : UserControl
  {
    public OutputsWizardPageView()
    {
      InitializeComponent();
    }
  }
}
