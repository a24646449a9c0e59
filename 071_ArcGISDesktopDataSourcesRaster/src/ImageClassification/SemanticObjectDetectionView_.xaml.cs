/*
 * Code-behind for a WPF UserControl whose layout is defined in XAML; the constructor only loads
 * that markup through InitializeComponent.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
    /// <summary>
    /// Interaction logic for SemanticObjectDetectionView.xaml
    /// </summary>
    internal partial class SemanticObjectDetectionView : UserControl
    {
        public SemanticObjectDetectionView()
        {
            InitializeComponent();
        }
    }
}
