namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Views
{
    /// <summary>
    /// Interaction logic for TimelineMapPaneLoadedView.xaml
    /// </summary>
    internal partial class TimelineMapPaneLoadedView
    {
        /// <summary>
        /// Builds the loaded state: the timeline above, the summary strip below.
        /// </summary>
        public TimelineMapPaneLoadedView()
        {
            InitializeComponent();
        }
    }
}
