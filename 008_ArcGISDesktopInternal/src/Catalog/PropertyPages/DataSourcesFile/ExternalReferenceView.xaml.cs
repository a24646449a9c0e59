/*
 * Code-behind for a user control; its constructor does nothing beyond loading the XAML markup via
 * InitializeComponent.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.DataSourcesFile
{
    /// <summary>
    /// Interaction logic for ExternalReferenceView.xaml
    /// </summary>
    public partial class ExternalReferenceView : System.Windows.Controls.UserControl
    {
        public ExternalReferenceView()
        {
            InitializeComponent();
        }
    }
}
