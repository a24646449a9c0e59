using Microsoft.Win32;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    /// <summary>
    /// Attributes that the default OpenLR mapping assigns.
    /// </summary>
    internal enum LiveOpenLRTrafficDefaultAttributeMappingTypes
    {
        FunctionalRoadClass,
        FormOfWay,
        TrafficAllowed,
        Length
    }

    /// <summary>
    /// Type of service or feed at the configured OpenLR location; None means it has not been set.
    /// </summary>
    public enum LiveOpenLRTrafficFeedCategory
    {
        /// <summary>
        /// OpenLR traffic feed category is not specified.
        /// </summary>
        None,
        /// <summary>
        /// OpenLR traffic default service.
        /// </summary>
        DefaultService,
        /// <summary>
        /// OpenLR traffic general service.
        /// </summary>
        GeneralService,
        /// <summary>
        /// OpenLR traffic unknown service.
        /// </summary>
        UnknownService,
        /// <summary>
        /// OpenLR traffic feeds containe service.
        /// </summary>
        FeedsContainerService,
        /// <summary>
        /// OpenLR general feed.
        /// </summary>
        GeneralFeed,
        /// <summary>
        /// OpenLR unknown feed.
        /// </summary>
        UnknownFeed
    }
}
