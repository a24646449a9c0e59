using System.Windows.Controls;

namespace ArcGIS.Desktop.Defense.ClearingGrids.Views.Options;

/// <summary>
/// Interaction logic for AutoNumberPageView.xaml
/// </summary>
public partial class AutoNumberPageView : UserControl
{
    public AutoNumberPageView()
    {
        // Only loads the markup holding the spatial sort combo box.
        InitializeComponent();
    }
}
