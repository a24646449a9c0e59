using ArcGIS.Desktop.Intelligence.Interfaces;

namespace ArcGIS.Desktop.Intelligence.Configuration.Models
{
    internal partial class ImageSourceUtilities
    {
        /// <summary>The swatch caches of a timeline pane, with the logger of the module that the pane reports to.</summary>
        internal ImageSourceUtilities(IEventLogger eventLogger)
        {
            EventLogger = eventLogger;
        }

        internal IEventLogger EventLogger { get; }
    }
}
