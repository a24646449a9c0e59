namespace ArcGIS.Desktop.Drone2Map.Project.Options.OM.Products
{
    /// <summary>
    /// Interaction logic for OM3DProductOptions.xaml
    /// </summary>
    public partial class OMD3DProductOptions
    {
        /// <summary>
        /// Code-behind for the 3D product options view; it only loads the XAML.
        /// </summary>
        public OMD3DProductOptions()
        {
            InitializeComponent();
        }
    }
}
