/*
 * WPF user control code-behind; its constructor only loads the layout declared in XAML.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.Wizards.GnToUnMigration.Pages
{
  internal partial class SummaryView : UserControl
  {
    public SummaryView()
    {
      InitializeComponent();
    }
  }
}
