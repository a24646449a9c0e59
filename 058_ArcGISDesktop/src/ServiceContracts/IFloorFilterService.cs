/*
 * Declares a COM interface based on IUnknown for floor filtering. It has a licence check and site,
 * facility and level queries under a repository id and layer path. It also has getters and setters
 * that exchange filter settings and map floor-aware properties as XML strings. QueryFacilities
 * takes a site id and QueryLevels a facility id, so the queries narrow from site to facility to
 * level.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("259FE1B8-39BA-4B10-86A2-79A4E5CBD333")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IFloorFilterService
    {
        bool IsIndoorsLicensed(bool bPortalStateChange);

        /// <summary>
        /// The rectangular object array comes back over COM as a SAFEARRAY of VARIANTs, so callers
        /// index it by row and column.
        /// </summary>
        object[,] QuerySites(int repositoryID, string siteLayerPath);

        object[,] QueryFacilities(int repositoryID, string siteId, string facilityLayerPath);

        object[,] QueryLevels(int repositoryID, string facilityId, string levelLayerPath);

        string[] QueryDisplayLevels(int repositoryID, string facilityLayerPath, string levelLayerPath, string selectedSiteId, string selectedFacilityId, string selectedLevelId, bool useVerticalOrder, string verticalOrder);

        void SetFloorAwareLayersFilter(int repositoryID, string mapPath, string floorFilterSettingsXML);

        void SetDefaultFloorFilterSettings(int repositoryID, string mapPath, string floorFilterSettingsXML);

        string GetDefaultFloorFilterSettings(int repositoryID, string mapPath);

        void SetMapFloorAwareProperties(int repositoryID, string mapPath, string floorAwarePropertiesXML);

        string GetMapFloorAwareProperties(int repositoryID, string mapPath);

        /// <summary>
        /// The vertical order here is a 64-bit long, unlike the string verticalOrder taken by
        /// QueryDisplayLevels.
        /// </summary>
        double GetHeightFromLevel(int repositoryID, string levelLayerPath, string facilityId, long selectedVerticalOrder);
    }
}
