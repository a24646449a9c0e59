namespace ArcGIS.Desktop.GeoProcessing {
    /// <summary>
    /// Interaction logic for SchedulerView.xaml
    /// </summary>
    internal partial class SchedulerView : ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow {
        public SchedulerView() {
            // Creates cmb and warning_msg from the XAML; they are null before this call.
            InitializeComponent();
        }
    }
}
