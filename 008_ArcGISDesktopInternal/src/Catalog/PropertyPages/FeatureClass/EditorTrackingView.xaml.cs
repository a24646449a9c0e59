/*
 * WPF user control with no logic of its own beyond loading its XAML-defined content.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.FeatureClass
{
    /// <summary>
    /// Interaction logic for EditorTrackingView.xaml
    /// </summary>
    public partial class EditorTrackingView : UserControl
    {
        public EditorTrackingView()
        {
            // Builds the markup's elements; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
