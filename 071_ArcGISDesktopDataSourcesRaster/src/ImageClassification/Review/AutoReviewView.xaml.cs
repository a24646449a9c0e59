/*
 * WPF user control code-behind whose constructor only loads the layout declared in its XAML.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification.Review
{
    /// <summary>
    /// Interaction logic for AutoReviewView.xaml
    /// </summary>
    internal partial class AutoReviewView : UserControl
    {
        public AutoReviewView()
        {
            // Builds the XAML-declared elements; without this call the control shows nothing.
            InitializeComponent();

        }
    }
}
