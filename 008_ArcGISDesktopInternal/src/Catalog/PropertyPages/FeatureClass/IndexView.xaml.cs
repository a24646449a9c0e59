using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.FeatureClass
{
    /// <summary>
    /// Interaction logic for IndexView.xaml
    /// </summary>
    public partial class IndexView : UserControl
    {
        public IndexView()
        {
            // Loads the XAML layout; skipping it leaves the page empty and named elements null.
            InitializeComponent();
        }
    }
}
