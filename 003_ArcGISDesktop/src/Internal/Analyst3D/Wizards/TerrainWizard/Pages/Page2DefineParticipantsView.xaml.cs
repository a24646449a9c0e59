/*
 * WPF user control for the participants page whose constructor only loads its XAML markup through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Analyst3D.Wizards.TerrainWizard.Pages;

/// <summary>
/// Interaction logic for Page2DefineParticipantsView.xaml
/// </summary>
internal partial class Page2DefineParticipantsView : UserControl
{
    public Page2DefineParticipantsView()
    {
        InitializeComponent();
    }
}
