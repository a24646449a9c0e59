using System.Windows.Controls;

namespace ArcGIS.Desktop.Defense.ClearingGrids.Views;

/// <summary>
/// Interaction logic for DesignateFeaturesView.xaml
/// </summary>
public partial class DesignateFeaturesView : UserControl
{
    /// <summary>
    /// Only loads the markup; this code-behind holds no logic.
    /// </summary>
    public DesignateFeaturesView()
    {
        InitializeComponent();
    }
}
