using ArcGIS.Core.Data;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ESRI.ArcGIS.ItemIndex;
using System.Linq;

namespace ArcGIS.Desktop.Intelligence.Common.Services
{
    /// <summary>
    /// A class for holding the native intel service static methods
    /// </summary>
    public static class IntelService
    {
        /// <summary>
        /// Resolved once by the static constructor and never checked for null, so every method
        /// below depends on ServiceManager finding the native service.
        /// </summary>
        private static readonly IIntelService sNativeIntelService;

        /// <summary>
        /// static constructor
        /// </summary>
        static IntelService()
        {
            // A failure in this lookup surfaces as a TypeInitializationException on the first use
            // of IntelService.
            sNativeIntelService = ServiceManager.Find<IIntelService>();
        }

        #region Intel Native Service Methods
        //Keep the Docs in sync with IIntelService's Docs...

        /// <summary>
        /// returns the data from the given map and linkchart query...
        /// </summary>
        /// <param name="repositoryID">the project repository id of the map within the project.</param>
        /// <param name="mapPath">The relative data source path to the map</param>
        /// <param name="linkChartURI">The URI to the linkchart within the map</param>
        /// <param name="dpiX">The output medium DPI in X</param>
        /// <param name="dpiY">The output medium DPI in Y</param>
        /// <param name="symbolScalar">The symbol scale factor</param>
        /// <param name="symbolHighlightRGBA">The current application highlight color</param>
        /// <returns>return the data from the given map and linkchart query...</returns>
        public static IntelLinkChartNodeData GetLinkChartNodeData(int repositoryID, string mapPath, string linkChartURI, int dpiX, int dpiY,
            int symbolScalar, double[] symbolHighlightRGBA)
        {
            // Thin pass-through to the native service; the arguments are passed on exactly as
            // received.
            return sNativeIntelService.GetLinkChartNodeData(repositoryID, mapPath, linkChartURI, dpiX, dpiY, symbolScalar, symbolHighlightRGBA);
        }

        /// <summary>
        /// returns the data from the given map and linkchart for the given entity ids...
        /// </summary>
        /// <param name="repositoryID">the project repository id of the map within the project.</param>
        /// <param name="mapPath">The relative data source path to the map</param>
        /// <param name="linkChartURI">The URI to the linkchart within the map</param>
        /// <param name="entityIds">The entities guids that define the node list</param>
        /// <param name="dpiX">The output medium DPI in X</param>
        /// <param name="dpiY">The output medium DPI in Y</param>
        /// <param name="symbolScalar">The symbol scale factor</param>
        /// <param name="symbolHighlightRGBA">The current application highlight color</param>
        /// <returns>returns the data from the given map and linkchart for the given entity ids...</returns>
        public static IntelLinkChartNodeData GetLinkChartNodeDataForEntities(int repositoryID, string mapPath, string linkChartURI, string[] entityIds, int dpiX, int dpiY,
            int symbolScalar, double[] symbolHighlightRGBA)
        {
            // Same as GetLinkChartNodeData, but the nodes are restricted to the given entity ids.
            return sNativeIntelService.GetLinkChartNodeDataForEntities(repositoryID, mapPath, linkChartURI, entityIds, dpiX, dpiY, symbolScalar, symbolHighlightRGBA);
        }

        /// <summary>
        /// returns the linkchart link data for the given map and linkchart/// </summary>
        /// <param name="repositoryID">the project repository id of the map within the project.</param>
        /// <param name="mapPath">The relative data source path to the map</param>
        /// <param name="linkChartURI">The URI to the linkchart within the map</param>
        /// <returns>returns the linkchart link data for the given map and linkchart/// </returns>
        public static IntelLinkChartLinkData GetLinkChartLinkData(int repositoryID, string mapPath, string linkChartURI)
        {
            // Link data takes no DPI or symbol arguments, because only node and timeline queries
            // render symbols.
            return sNativeIntelService.GetLinkChartLinkData(repositoryID, mapPath, linkChartURI);
        }

        /// <summary>
        /// returns the data for the given map and timeline/// </summary>
        /// <param name="repositoryID">the project repository id of the map within the project.</param>
        /// <param name="mapPath">The relative data source path to the map</param>
        /// <param name="timelineURI">The URI to the timeline within the map</param>
        /// <param name="dpiX">The output medium DPI in X</param>
        /// <param name="dpiY">The output medium DPI in Y</param>
        /// <param name="symbolScalar">The symbol scale factor</param>
        /// <param name="symbolHighlightRGBA">The current application highlight color</param>
        /// <returns>returns the data for the given map and timeline/// </returns>
        public static IntelTimelineTemporalData GetTimelineTemporalData(int repositoryID, string mapPath, string timelineURI, int dpiX, int dpiY,
            int symbolScalar, double[] symbolHighlightRGBA)
        {
            // Returns temporal data for the whole timeline; the overloads below narrow it to map
            // members, layers or swimlanes.
            return sNativeIntelService.GetTimelineTemporalData(repositoryID, mapPath, timelineURI, dpiX, dpiY, symbolScalar, symbolHighlightRGBA);
        }

        /// <summary>
        /// returns the data for the given map and timeline for the given map members ids...
        /// </summary>
        /// <param name="repositoryID">the project repository id of the map within the project.</param>
        /// <param name="mapPath">The relative data source path to the map</param>
        /// <param name="timelineURI">The URI to the timeline within the map</param>
        /// <param name="mapMemberUris">The URIs that can be found in the map/layer/table</param>
        /// <param name="dpiX">The output medium DPI in X</param>
        /// <param name="dpiY">The output medium DPI in Y</param>
        /// <param name="symbolScalar">The symbol scale factor</param>
        /// <param name="symbolHighlightRGBA">The current application highlight color</param>
        /// <returns>returns the data for the given map and timeline for the given map members ids...</returns>
        public static IntelTimelineTemporalData GetTimelineTemporalDataForMapMembers(int repositoryID, string mapPath, string timelineURI, string[] mapMemberUris, int dpiX, int dpiY,
            int symbolScalar, double[] symbolHighlightRGBA)
        {
            return sNativeIntelService.GetTimelineTemporalDataForMapMembers(repositoryID, mapPath, timelineURI, mapMemberUris, dpiX, dpiY, symbolScalar, symbolHighlightRGBA);
        }

        /// <summary>
        /// Same as GetTimelineTemporalDataForMapMembers, but the data is narrowed by the given
        /// layer URIs.
        /// </summary>
        public static IntelTimelineTemporalData GetTimelineTemporalDataForLayers(int repositoryID, string mapPath, string timelineURI, string[] layerUris, int dpiX, int dpiY,
            int symbolScalar, double[] symbolHighlightRGBA)
        {
            return sNativeIntelService.GetTimelineTemporalDataForLayers(repositoryID, mapPath, timelineURI, layerUris, dpiX, dpiY, symbolScalar, symbolHighlightRGBA);
        }

        /// <summary>
        /// returns the data for the given map and timeline for the given swimlane ids...
        /// </summary>
        /// <param name="repositoryID">the project repository id of the map within the project.</param>
        /// <param name="mapPath">The relative data source path to the map</param>
        /// <param name="timelineURI">The URI to the timeline within the map</param>
        /// <param name="swimlanesUris">The URIs that can be found in the timeline's swimlanes collection</param>
        /// <param name="dpiX">The output medium DPI in X</param>
        /// <param name="dpiY">The output medium DPI in Y</param>
        /// <param name="symbolScalar">The symbol scale factor</param>
        /// <param name="symbolHighlightRGBA">The current application highlight color</param>
        /// <returns>returns the data for the given map and timeline for the given swimlane ids...</returns>
        public static IntelTimelineTemporalData GetTimelineTemporalDataForSwimlanes(int repositoryID, string mapPath, string timelineURI, string[] swimlanesUris, int dpiX, int dpiY,
            int symbolScalar, double[] symbolHighlightRGBA)
        {
            return sNativeIntelService.GetTimelineTemporalDataForSwimlanes(repositoryID, mapPath, timelineURI, swimlanesUris, dpiX, dpiY, symbolScalar, symbolHighlightRGBA);
        }

        /// <summary>
        /// returns the data for the given map and timeline's summary...
        /// </summary>
        /// <param name="repositoryID">the project repository id of the map within the project.</param>
        /// <param name="mapPath">The relative data source path to the map</param>
        /// <param name="timelineURI">The URI to the timeline within the map</param>
        /// <param name="dpiX">The output medium DPI in X</param>
        /// <param name="dpiY">The output medium DPI in Y</param>
        /// <param name="symbolScalar">The symbol scale factor</param>
        /// <param name="selectedTimeRanges">The timeline's currently selected time ranges</param>
        /// <param name="selectedItemCount">The item count with the selected time ranges</param>
        /// <returns>returns the data for the given map and timeline's summary...</returns>
        public static IntelTimelineSummaryData GetTimelineSummaryData(int repositoryID, string mapPath, string timelineURI, int dpiX, int dpiY,
            int symbolScalar, TimeRangeStr[] selectedTimeRanges, int selectedItemCount)
        {
            // The selected item count is passed along with the ranges and is not worked out from
            // them here.
            return sNativeIntelService.GetTimelineSummaryData(repositoryID, mapPath, timelineURI, dpiX, dpiY, symbolScalar, selectedTimeRanges, selectedItemCount);
        }

        /// <summary>
        /// returns true if the given dataset can edit
        /// </summary>
        /// <param name="dataset">given dataset to check</param>
        /// <returns>returns true if the given dataset can edit</returns>
        public static bool GetCanEditFromDataset(ArcGIS.Core.Data.Dataset dataset)
        {
            // Only the native handle of the dataset crosses to the native service, so the dataset
            // must stay open for the duration of the call.
            return sNativeIntelService.GetCanEditFromDataset(dataset.Handle);
        }

        /// <summary>
        /// returns true if the given raster catalog item can focus on (can we open it?)
        /// </summary>
        /// <param name="itemInfoValue">given dataset to check</param>
        /// <returns>returns true if the given raster catalog item can focus on (can we open it?)</returns>
        public static bool GetCanFocusFromRasterItemInfoValue(ItemInfoValue itemInfoValue)
        {
            // The item info value is handed over unchanged; whether the raster can be focused is
            // decided entirely on the native side.
            return sNativeIntelService.GetCanFocusFromRasterItemInfoValue(itemInfoValue);
        }

        /// <summary>
        /// returns the given NITF raster colorizer from the given item info value
        /// </summary>
        /// <param name="itemInfoValue">given NITF raster to check</param>
        /// <returns>e given NITF raster colorizer from the given item info value</returns>
        public static CIMRasterColorizer GetColorizerFromNitfItemInfoValue(ItemInfoValue itemInfoValue)
        {
            // The native side returns a serialized CIM payload, which becomes a CIMRasterColorizer
            // only after the CIMPayloadUtil deserialization below.
            var nativePayload = sNativeIntelService.GetColorizerFromNitfItemInfoValue(itemInfoValue);
            return ArcGIS.Desktop.Mapping.MappingModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMRasterColorizer>(nativePayload);
        }

        /// <summary>
        /// returns the given NITF raster layer name from the given item info value
        /// </summary>
        /// <param name="itemInfoValue">given NITF raster to check</param>
        /// <returns>e given NITF raster layer name from the given item info value /// </returns>
        public static string GetLayerNameFromNitfItemInfoValue(ItemInfoValue itemInfoValue)
        {
            // The layer name is taken from the NITF item info exactly as the native service
            // reports it.
            return sNativeIntelService.GetLayerNameFromNitfItemInfoValue(itemInfoValue);
        }

        #endregion
    }
}
