using System.Windows.Controls;

namespace ArcGIS.Desktop.Defense.ClearingGrids.Views.Options;

/// <summary>
/// Interaction logic for ImportExportPageView.xaml
/// </summary>
public partial class ImportExportPageView : UserControl
{
    public ImportExportPageView()
    {
        // Only loads the markup; this code-behind holds no logic.
        InitializeComponent();
    }
}
