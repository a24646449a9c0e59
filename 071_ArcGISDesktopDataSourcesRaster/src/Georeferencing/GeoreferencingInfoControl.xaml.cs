/*
 * Shows a movable overlay whose title and detail text are pushed into its data context by
 * UpdateInfo.
 */
namespace ArcGIS.Desktop.DataSourcesRaster.Georeferencing
{
    /// <summary>
    /// A movable overlay control for displaying georeferencing info.
    /// </summary>
    internal partial class GeoreferencingInfoControl : MovableOverlayControl
    {
        public GeoreferencingInfoControl()
        {
            InitializeComponent();
            InitDataContext();
        }

        internal void UpdateInfo(string title, string details)
        {
            // Dynamic binding resolves both properties at run time, so a context lacking them
            // throws.
            dynamic dataContext = DataContext;
            if (dataContext == null) return;

            // A null argument leaves that text unchanged, so callers can update just one.
            if (title != null) dataContext.InfoControlTitle = title;
            if (details != null) dataContext.DetailedInfoText = details;
        }

    }
}
