using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Analyst3D.Wizards.TerrainWizard.Pages;

/// <summary>
/// Interaction logic for Page5SummaryView.xaml
/// </summary>
internal partial class Page5SummaryView : UserControl
{
    public Page5SummaryView()
    {
        // Builds the XAML content; named elements exist only after this call.
        InitializeComponent();
    }
}
