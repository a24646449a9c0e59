/*
 * Defines a WPF user control whose constructor just builds the layout declared in its paired XAML.
 */
namespace ArcGIS.Desktop.Internal.Presentations {
    
    
    /// <summary>
    /// PresentationOverlayControl
    /// </summary>
    internal partial class PresentationOverlayControl : System.Windows.Controls.UserControl {
        
        /// <summary>
        /// InitializeComponent loads the XAML markup; skipping it leaves the control empty and its
        /// named elements null.
        /// </summary>
        public PresentationOverlayControl() {
            InitializeComponent();
        }
    }
}
