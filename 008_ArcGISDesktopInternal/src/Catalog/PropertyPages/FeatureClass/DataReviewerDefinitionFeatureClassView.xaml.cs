/*
 * Code-behind for a WPF user control whose only work is loading its XAML-defined content when
 * constructed.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.FeatureClass
{
    /// <summary>
    /// Interaction logic for DataReviewerDefinitionFeatureClassView.xaml
    /// </summary>
    public partial class DataReviewerDefinitionFeatureClassView : UserControl
    {
        public DataReviewerDefinitionFeatureClassView()
        {
            InitializeComponent();
        }
    }
}
