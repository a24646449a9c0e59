/*
 * A window whose content is defined by its paired XAML markup.
 */
namespace Geoprocessing.Controls {
    
    
    /// <summary>
    /// CoordinateSystemView
    /// </summary>
    internal partial class CoordinateSystemView : ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow {
        
        public CoordinateSystemView() {
            // Builds the XAML content; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
