using System.Windows.Controls;

namespace ArcGIS.Desktop.Defense.ClearingGrids.Views.Options;

/// <summary>
/// Interaction logic for GridLinePageView.xaml
/// </summary>
public partial class GridLinePageView : UserControl
{
    public GridLinePageView()
    {
        // Only loads the markup; this code-behind holds no logic.
        InitializeComponent();
    }
}
