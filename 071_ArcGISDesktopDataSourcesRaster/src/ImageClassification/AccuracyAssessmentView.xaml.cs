/*
 * Code-behind for a WPF user control. Its constructor only loads the control's XAML-defined
 * content through InitializeComponent, and the class declares no fields or logic of its own, so
 * whatever the view shows and does comes from the markup and its data context.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
    /// <summary>
    /// Interaction logic for AccuracyAssessmentView.xaml
    /// </summary>
    internal partial class AccuracyAssessmentView : UserControl
    {
        public AccuracyAssessmentView()
        {
            // Named elements and bindings declared in the XAML exist only after this call, so code
            // added to the constructor must come after it.
            InitializeComponent();
        }
    }
}
