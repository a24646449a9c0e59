namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.DataSourcesFile
{
    /// <summary>
    /// Interaction logic for ColorView.xaml
    /// </summary>
    public partial class ColorView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// All layout and bindings for the color table live in the XAML loaded here.
        /// </summary>
        public ColorView()
        {
            InitializeComponent();
        }
    }
}
