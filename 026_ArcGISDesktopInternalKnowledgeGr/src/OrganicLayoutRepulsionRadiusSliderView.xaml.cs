/*
 * Code-behind for a WPF user control whose constructor only loads the layout defined in its XAML
 * through InitializeComponent.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// Interaction logic for OrganicLayoutRepulsionRadiusSliderView.xaml
    /// </summary>
    internal partial class OrganicLayoutRepulsionRadiusSliderView : UserControl
    {
        public OrganicLayoutRepulsionRadiusSliderView()
        {
            InitializeComponent();
        }
    }
}
