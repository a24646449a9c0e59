/*
 * Code-behind for the supplemental page view; its constructor only loads the XAML-defined content.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Reports.Wizard
{
  /// <summary>
  /// Interaction logic for ReportsWizardCustomSupplementalPage.xaml
  /// </summary>
  internal partial class ReportsWizardCustomSupplementalPage : UserControl
  {
    public ReportsWizardCustomSupplementalPage()
    {
      InitializeComponent();
    }
  }
}
