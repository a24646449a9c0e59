/*
 * Declares an internal enumeration of named sharing kinds with no explicit values, so each
 * member's number comes only from its position.
 */
namespace ArcGIS.Desktop.Sharing
{
    internal enum SharingType
    {
        /// <summary>
        /// As the first member with no assigned value, this is 0, which is also what
        /// default(SharingType) and an unset field hold.
        /// </summary>
        SharingTypeUnknown,
        SharingTypeWebMap,
        SharingTypeWebLayer,
        SharingTypeWebLayerNew,
        SharingTypeSelectionWebLayer,
        SharingTypeSelectionWebLayerNew,
        SharingTypeWebImageLayer,
        SharingTypePackage,
        SharingTypeLayerPackage,
        SharingTypeBaseMapPackage,
        SharingTypeProjectPackage,
        SharingTypeProjectTemplate,
        SharingTypeOverwriteWebLayer,
        SharingTypeOverwriteSelectionWebLayer,
        SharingTypeGPPackage,
        SharingTypeGeocodeService,
        /// <summary>
        /// This member is 16, a separate value from the zero default held by SharingTypeUnknown.
        /// </summary>
        SharingTypeEmpty,
        SharingTypeWebTool,
        SharingTypeWebStyle,
        SharingTypeMobileMapPackage,
        SharingTypeTaskItem,
        SharingTypeElevationService,
        SharingTypeMapService,
        SharingTypeGPService,
        SharingTypeImageService,
        SharingTypeOverwriteMapService,
        SharingTypeSDCX,
        SharingTypeTDS,
        SharingTypeDeepLearningPackage,
        SharingTypeSelectionWebTable,
        SharingTypeOverwriteSelectionWebTable,
        SharingTypeOverwriteGeocodeService,
        SharingTypeHostedMapImageLayer,
        SharingTypeSaveWebMap,
        SharingTypeOverwriteWebTool,
        SharingTypeOverwriteImageService,
        SharingTypeOverwriteWebImageLayer,
        SharingTypeStageOfflineSDToPortal,
        SharingTypeSelectionLayerStageOfflineSDToPortal,
        /// <summary>
        /// Members count up by one in declaration order, making this last member 39; inserting or
        /// reordering earlier members shifts every later number, while appending leaves existing
        /// values unchanged.
        /// </summary>
        SharingTypeStageOfflineSDToStandaloneServer
    }
}
