/*
 * Code-behind for a WPF user control whose only work is loading its XAML-defined content when
 * constructed.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.FeatureDataset
{
    /// <summary>
    /// Interaction logic for DataReviewerDefinitionFeatureDatasetView.xaml
    /// </summary>
    public partial class DataReviewerDefinitionFeatureDatasetView : UserControl
    {
        public DataReviewerDefinitionFeatureDatasetView()
        {
            InitializeComponent();
        }
    }
}
