/*
 * Code-behind for a XAML user control that adds no logic beyond loading its markup.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Analyst3D.Wizards.TerrainWizard
{
    /// <summary>
    /// Interaction logic for TerrainWizardDockPaneView.xaml
    /// </summary>
    internal partial class TerrainWizardDockPaneView : UserControl
    {
        public TerrainWizardDockPaneView()
        {
            // Builds the controls declared in the XAML; without this call the view shows no
            // content.
            InitializeComponent();
        }
    }
}
