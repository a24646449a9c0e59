using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Metadata
{
    /// <summary>
    /// The metadata part's module (esri_metadata_module in its configuration): it holds the last
    /// metadata read for the selected item, which the commands clear when they change it.
    /// </summary>
    internal sealed class MetadataModule : Module
    {
        /// <summary>The last metadata read; its xml is emptied when the item's metadata is changed.</summary>
        internal static MetadataInfo _lastMD;
    }
}
