using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Intelligence.Common.Models;

namespace ArcGIS.Desktop.Intelligence.Models
{
    /// <summary>
    /// Symbol images of link chart and timeline items.
    /// </summary>
    internal static partial class ImageSourceUtilities
    {
        /// <summary>
        /// The images of an item with no symbol: no images, and the default node grey as their average colour.
        /// </summary>
        internal static ImageSourceCacheItem NullImageSource { get; } = new ImageSourceCacheItem(null, null, CIMColor.CreateRGBColor(230, 230, 230));
    }
}
