/*
 * WPF user control for the pyramid properties page whose constructor only loads its XAML markup
 * through InitializeComponent.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Analyst3D.Wizards.TerrainWizard.Pages;

/// <summary>
/// Interaction logic for Page3PyramidPropertiesView.xaml
/// </summary>
internal partial class Page3PyramidPropertiesView : UserControl
{
    public Page3PyramidPropertiesView()
    {
        InitializeComponent();
    }
}
