/*
 * Code-behind whose constructor only loads the view's XAML-defined content through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery
{
  internal partial class HostedImageryWizardView : UserControl
  {
    public HostedImageryWizardView()
    {
      InitializeComponent();
    }
  }
}
