/*
 * Code-behind for a WPF user control that adds no behavior beyond loading its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.TerritoryDesign.Controls
{
    /// <summary>
    /// Interaction logic for MapDropTargetOverlayControl.xaml
    /// </summary>
    public partial class MapDropTargetOverlayControl : UserControl
    {
        public MapDropTargetOverlayControl()
        {
            // Builds the elements declared in the XAML; without this call the control shows
            // nothing.
            InitializeComponent();
        }
    }
}
