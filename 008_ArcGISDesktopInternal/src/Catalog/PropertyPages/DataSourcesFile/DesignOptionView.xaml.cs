/*
 * Code-behind for a user control whose constructor only loads its XAML markup through
 * InitializeComponent.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.DataSourcesFile
{
    /// <summary>
    /// Interaction logic for DesignOptionView.xaml
    /// </summary>
    public partial class DesignOptionView : System.Windows.Controls.UserControl
    {
        public DesignOptionView()
        {
            InitializeComponent();
        }
    }
}
