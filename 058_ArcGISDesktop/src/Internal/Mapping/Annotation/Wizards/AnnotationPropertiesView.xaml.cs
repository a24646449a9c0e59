/*
 * WPF user control code-behind whose constructor loads the layout declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Annotation.Wizards
{
    /// <summary>
    /// Interaction logic for AnnotationPropertiesView.xaml
    /// </summary>
    internal partial class AnnotationPropertiesView : UserControl
    {
        public AnnotationPropertiesView()
        {
            // Builds the XAML-declared visual tree and named elements; skipping it leaves the
            // control empty.
            InitializeComponent();
        }
    }
}
