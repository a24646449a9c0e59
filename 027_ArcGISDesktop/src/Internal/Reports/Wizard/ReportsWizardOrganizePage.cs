/*
 * Code-behind for the wizard's organize page; its constructor only builds the XAML content.
 */
namespace ArcGIS.Desktop.Internal.Reports.Wizard
{
  using System.Windows;
  using System.Windows.Controls;

  internal partial class ReportsWizardOrganizePage : UserControl
  {
    public ReportsWizardOrganizePage()
    {
      InitializeComponent();
    }
  }
}
