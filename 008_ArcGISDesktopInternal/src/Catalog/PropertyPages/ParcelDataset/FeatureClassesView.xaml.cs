using ArcGIS.Desktop.Internal.Catalog.PropertyPages.Topology;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.ParcelDataset {
    /// <summary>
    /// Interaction logic for FeatureClassesView.xaml
    /// </summary>
    public partial class FeatureClassesView : System.Windows.Controls.UserControl {

        /// <summary>
        /// the constructor detailing what is to happen on creation of this view
        /// </summary>
        public FeatureClassesView() {
            // The XAML holds only an empty Grid, so this view shows nothing and binds nothing.
            InitializeComponent();

        }
    }
}
