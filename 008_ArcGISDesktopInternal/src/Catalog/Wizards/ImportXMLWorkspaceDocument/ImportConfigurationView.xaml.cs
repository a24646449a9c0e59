/*
 * WPF user control code-behind whose constructor just loads the layout declared in XAML.
 */
using System.Windows.Controls;

using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Catalog.Wizards.ImportXMLWorkspaceDocument
{
  /// <summary>
  /// Interaction logic for ImportConfigurationView.xaml
  /// </summary>
  internal partial class ImportConfigurationView: UserControl
  {
    public ImportConfigurationView()
    {
      // Builds the XAML-declared controls; without this call the view renders empty.
      InitializeComponent();
    }
  }
}
