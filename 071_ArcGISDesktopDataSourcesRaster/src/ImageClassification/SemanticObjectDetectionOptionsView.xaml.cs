/*
 * Code-behind for a MetroWindow dialog whose constructor only calls InitializeComponent, which
 * builds the window from its XAML markup.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
    /// <summary>
    /// Interaction logic for SemanticObjectDetectionOptionsView.xaml
    /// </summary>
    internal partial class SemanticObjectDetectionOptionsView : MetroWindow
    {
        public SemanticObjectDetectionOptionsView()
        {
            InitializeComponent();
        }
    }
}
