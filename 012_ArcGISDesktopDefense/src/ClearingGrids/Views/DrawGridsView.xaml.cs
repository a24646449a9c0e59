using System.Windows.Controls;

namespace ArcGIS.Desktop.Defense.ClearingGrids.Views;

/// <summary>
/// Interaction logic for DrawGridsView.xaml
/// </summary>
public partial class DrawGridsView : UserControl
{
    public DrawGridsView()
    {
        // Only loads the markup; this code-behind holds no logic.
        InitializeComponent();
    }
}
