namespace ArcGIS.Desktop.Drone2Map.ControlPoints
{
    /// <summary>
    /// Interaction logic for GcpSwatchControl.xaml
    /// </summary>
    public partial class GcpSwatchControl
  {
        /// <summary>
        /// Content comes from the XAML; it has to be loaded before bindings attach.
        /// </summary>
        public GcpSwatchControl()
        {
            InitializeComponent();
        }
    }
}
