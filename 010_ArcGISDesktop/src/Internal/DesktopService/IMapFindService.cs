/*
 * Declares the COM interface that managed code uses to drive a native find and geocoding service.
 * Many calls identify their context with the same group of arguments (paneGUID, resultType,
 * projectID, viewerID, mapPath). GetFindSessionID returns an integer for such a group, and the
 * members that take a findSessionID use that integer instead. Options, properties and results
 * cross the boundary mostly as strings, rank-2 object arrays or INativePropertySet instances, and
 * several geocoding calls also take an IGeocodeTableCallback. The interface derives from IUnknown
 * only, so the native vtable follows declaration order and members must not be reordered or
 * inserted.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	/// <summary>
	/// ComImport with this Guid binds the interface to the native IID, and EditorBrowsable(Never)
	/// only hides it from IntelliSense. PreserveSig is not set, so a failing HRESULT from any
	/// member surfaces as a managed exception, and each declared return value maps to the native
	/// out-retval parameter.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[ComImport]
	[Guid("57AEB2BE-36B4-4B4D-BCDF-CC38970DEEAB")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IMapFindService
	{
        /// <summary>
        /// Returns an int for the five context arguments. GetFindSession, RemoveResults,
        /// GetFindProviders, GetResults, GetObjectResults and the rematch cache methods take an int
        /// of this kind in their findSessionID parameter.
        /// </summary>
        int GetFindSessionID(
            string paneGUID,
            MapFindResultType resultType,
            int projectID,
            int viewerID,
            string mapPath);
        string GetFindSession(int findSessionID); 
        /// <summary>
        /// Takes the context group plus searchText, an options string and nCandCount, and returns
        /// an int. Strings go as BSTR, the COM default for interface methods, so a null searchText
        /// arrives as a null BSTR.
        /// </summary>
        int FindResults(
            string paneGUID,
            MapFindResultType resultType,
            int projectID,
            int viewerID,
            string mapPath,
            string searchText,
            string searchOptionsXml,
            int nCandCount);
        void RemoveResults(int findSessionID);
        void RemoveGraphics(
            string paneGUID,
            MapFindResultType resultType,
            int projectID,
            int viewerID,
            string mapPath);
        void LoadGraphics(
            string paneGUID,
            MapFindResultType resultType,
            int projectID,
            int viewerID,
            string mapPath);
        /// <summary>
        /// The int[] goes out as a SAFEARRAY of VT_I4. The object[,] comes back as a
        /// two-dimensional SAFEARRAY of VARIANT, which the runtime turns into a rank-2 managed
        /// array. GetLocatorCandidatePopupInfo uses the same argument and return shape.
        /// </summary>
        object[,] UpdateSelectedGraphic(
            string paneGUID,
            MapFindResultType resultType,
            int projectID,
            int viewerID,
            string mapPath,
            int[] selectedCandidates);
        void LoadResults(
            string paneGUID,
            MapFindResultType resultType,
            int projectID,
            int viewerID,
            string mapPath);
        string[] GetFindProviders(int findSessionID);
        /// <summary>
        /// Needs both a session ID and one provider path, whereas GetFindProviders needs only the
        /// session ID. Both return a SAFEARRAY of BSTR.
        /// </summary>
        string[] GetResults(int findSessionID, string findProviderPath);
        /// <summary>
        /// PanTo and ZoomTo take only a viewer ID and a geometry string, not the full context group
        /// used by ZoomToAll.
        /// </summary>
        void PanTo(
            int viewerID,
            string geometry);
        void ZoomTo(
            int viewerID,
            string geometry);
        void ZoomToAll(
            string paneGUID,
            MapFindResultType resultType,
            int projectID,
            int viewerID,
            string mapPath);
        /// <summary>
        /// projectIsOpening is forced to a one-byte bool (I1). Without MarshalAs, a bool in a COM
        /// interface marshals as a two-byte VARIANT_BOOL, so the attribute must match the native
        /// parameter type.
        /// </summary>
        void AddLocalFindProvider(
            int projectID,
            string catalogPath,
            int viewerID,
            string mapPath,
            string Name,
            [MarshalAs(UnmanagedType.I1)]bool projectIsOpening);

        void AddRematchFindProvider(
            string paneGUID,
            int projectID,
            int viewerID,
            string mapPath,
            string tablePath);
        /// <summary>
        /// This return has no MarshalAs, so it marshals as VARIANT_BOOL, unlike the I1 returns of
        /// ProcessCreditsForAddress, IsAGOWorldLocator and RenameLocalFindProvider. The same
        /// default applies to IsRematchAddressesSupported, IsAGOWorldLocatorAttached and
        /// ValidateExceptionsFile.
        /// </summary>
        bool IsRematchFindProviderCreditConsuming(
            string paneGUID,
            int projectID,
            int viewerID,
            string mapPath,
            string tablePath);
        bool IsRematchAddressesSupported(
            int projectID,
            string mapPath,
            string tablePath);
        void RemoveLocalFindProvider(int projectID, string catalogPath);
        /// <summary>
        /// Returns a rank-2 object array for the map coordinates x and y, and isRematch is a
        /// one-byte bool. ReverseGeocodePoint instead names a specific provider path and name and
        /// has no rematch flag.
        /// </summary>
        object[,] ReverseGeocode(
            string paneGUID,
            int projectID,
            int viewerID,
            string mapPath,
            double x,
            double y,
            [MarshalAs(UnmanagedType.I1)]bool isRematch);
        object[,] ReverseGeocodePoint(
            string paneGUID,
            int projectID,
            int viewerID,
            string mapPath,
            string findProviderPath,
            string findProviderName,
            double x,
            double y);
        string[] GetRematchSubfields(
            string paneGUID,
            int projectID,
            int viewerID,
            string mapPath,
            string tablePath,
            string subFields);
        /// <summary>
        /// The geometry comes back as a raw IntPtr, so the runtime neither converts it nor manages
        /// its lifetime. StringToGeometry returns the same kind of raw pointer.
        /// </summary>
        INativePropertySet MatchCandidate(
            string paneGUID,
            int projectID,
            int viewerID,
            string mapPath,
            int candidateID,
            string cacheKey,
            out IntPtr geometry);
        /// <summary>
        /// long is 64-bit here, so startIndex, count and each returned ID map to 64-bit native
        /// integers, and the result is a SAFEARRAY of VT_I8.
        /// </summary>
        long[] GetFeatureIDs(
            int projectID,
            string mapPath,
            long startIndex,
            long count,
            string query);
        string CreateCandidateFromMapPoint(
            string paneGUID,
            int projectID,
            int viewerID,
            string mapPath,
            double x,
            double y,
            [MarshalAs(UnmanagedType.I1)]bool create);
        /// <summary>
        /// The return is marshaled as a one-byte bool, so the native method must return a
        /// single-byte value.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        bool ProcessCreditsForAddress(
            string paneGUID,
            MapFindResultType resultType,
            int projectID,
            int viewerID,
            string mapPath,
            string providerPath);

        /// <summary>
        /// Besides the context, takes the active user and portal URL strings, and refresh is a
        /// one-byte bool.
        /// </summary>
        void InitFindProviders(
            int projectID,
            int viewerID,
            string mapPath,
            string activeUser,
            string activePortalURL,
            string paneGUID,
            [MarshalAs(UnmanagedType.I1)]bool refresh);
        void UpdateProviders(
            string paneGUID,
            int projectID,
            int viewerID,
            string mapPath,
            string updates);
        string QueryFindProviderProperties(
            int projectId,
            int viewerID,
            string mapPath,
            string findProviderPath,
            string findProviderName,
            string locators);
        string QueryRematchFindProviderProperties(
            int projectId,
            int viewerID,
            string mapPath,
            string findProviderPath,
            string findProviderName,
            string locators);
        string QueryAliasTableProperties(
            int projectId,
            int viewerID,
            string mapPath,
            string aliasTablePath,
            string findProviderPath,
            string findProviderName);
        /// <summary>
        /// Takes the properties as one XML string plus an addedLocators string.
        /// QueryFindProviderProperties returns the string form for the same provider path and name.
        /// </summary>
        void SetFindProviderProperties(
            int projectID,
            int viewerID,
            string mapPath,
            string findProviderPath,
            string findProviderName,
            string xmlProperties,
            string addedLocators);
        INativePropertySet QueryFindProviderSpatialReference(
            int projectID,
            int viewerID,
            string mapPath,
            string findProviderPath,
            string findProviderName);
        string VerifyExpression(
            int projectId,
            int viewerID,
            string mapPath,
            string findProviderPath,
            string findProviderName,
            string expression);
        string VerifyLocator(
            int projectId,
            string findProviderPath,
            string findProviderName);

        string CreateIndex(
            int projectID,
            string mapPath,
            string layerPath,
            string indexInfo);
        [return: MarshalAs(UnmanagedType.I1)]
        bool RenameLocalFindProvider(
            int projectID,
            string catalogPath,
            string oldName,
            string newName);
        #region Geocoding
        string GetAsyncBatchGeocodingURL(int projectID);
        /// <summary>
        /// pSync is passed to the native side as a COM interface pointer. AsyncBatchGeocode and
        /// AutoRematchRecordSet take the same IGeocodeTableCallback type.
        /// </summary>
        string GetAsyncBatchGeocodingFieldMap(
            int projectID,
            string locatorPath,
            string tablePath,
            string mapMemberURI,
            string asyncBaseUrl,
            IGeocodeTableCallback pSync);
        string GetRematchFieldMap(
            int projectID,
            string locatorPath,
            string mapMemberURI);
        string GetCountryAndCategoryInfo(
            int projectID,
            string locatorPath);
        /// <summary>
        /// GetEstimatedCostInfo takes a locator path, while GetEstimatedCostInfoAttached takes a
        /// table path. Both take a 64-bit count and return a double.
        /// </summary>
        double GetEstimatedCostInfo(
            int projectID,
            string locatorPath,
            long numGeocodes);
        double GetEstimatedCostInfoAttached(
            int projectID,
            string tablePath,
            long numGeocodes);
        long GetFileNumRows(int projectID, string filePath);
        string GetAvailableCreditsInfo(
            int projectID,
            string locatorPath);
        string GetResultOrderInfo(
            int projectID,
            string locatorPath,
            string locatorName);
        /// <summary>
        /// Takes an int and eight strings, then the one-byte bools isTable and addToMap, then
        /// pSync. Arguments bind by position at the native boundary, so their order must match the
        /// native signature exactly.
        /// </summary>
        string AsyncBatchGeocode(
            int projectID,
            string geocodeParameters,
            string geocodeServiceURL,
            string inputTable,
            string country,
            string category,
            string outputName,
            string locationType,
            string asyncBaseUrl,
            [MarshalAs(UnmanagedType.I1)]bool isTable,
            [MarshalAs(UnmanagedType.I1)]bool addToMap,
            IGeocodeTableCallback pSync);
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsAGOWorldLocator(int projectID, string locatorPath);
        bool IsAGOWorldLocatorAttached(int projectID, string tablePath);
        string GetPortalItemURL(string item);
        #endregion
        #region Helpers
        string CheckOutputParameter(
            string outputFCPath,
            [MarshalAs(UnmanagedType.I1)]bool autogenerate);
        IntPtr StringToGeometry(string geomStr);
        /// <summary>
        /// The uint marshals as an unsigned 32-bit value.
        /// </summary>
        string GetResourceString(uint resourceID);
        string GetFindProviderInfo(
            int projectID,
            string locatorPath,
            string locatorName,
            [MarshalAs(UnmanagedType.I1)]bool checkNameUniqueness);
        string GetLocalLocatorType(string locatorPath);
        #endregion
        /// <summary>
        /// Uses the same arguments as GetResults but returns a rank-2 object array instead of
        /// strings.
        /// </summary>
        object[,] GetObjectResults(int findSessionID, string findProviderPath);
        /// <summary>
        /// Returns nothing. providerIdx, start and count are 32-bit ints, and projectID comes
        /// before paneGUID here, unlike most context-taking members.
        /// </summary>
        void VIRQueryResults(
            int projectID,
            string paneGUID,
            MapFindResultType resultType,
            int viewerID,
            string mapPath,
            int providerIdx, 
            int start,
            int count);
        /// <summary>
        /// Returns an int, and RemovePopupGraphic takes an int graphicID. isResult has no
        /// MarshalAs, so it goes as VARIANT_BOOL.
        /// </summary>
        int CreatePopupGraphic(
            int projectID,
            int viewerID,
            string mapPath,
            double loc_x,
            double loc_y,
            bool isResult);
        /// <summary>
        /// Takes two coordinate pairs, search and result, where CreatePopupGraphic takes one.
        /// </summary>
        int CreatePopupLineGraphic(
            int projectID,
            int viewerID,
            string mapPath,
            double search_x,
            double search_y,
            double result_x,
            double result_y);
        void RemovePopupGraphic(
            int projectID,
            int viewerID,
            string mapPath,
            int graphicID);
        string ConvertMouseToMap(
            int projectID,
            int viewerID,
            string mapPath,
            double mouse_x,
            double mouse_y);
        string VerifyTable(
            int projectId,
            string tablePath,
            string whereClause);
        string GetDefaultLocationType(
            int projectID,
            string findProviderPath,
            string findProviderName);
        object[,] GetLocatorCandidatePopupInfo(
            string paneGUID,
            MapFindResultType resultType,
            int projectID,
            int viewerID,
            string mapPath,
            int[] selectedCandidates);
        string AsyncBatchGeocodingRemoveUploadedItems(string items);
        /// <summary>
        /// Returns a SAFEARRAY of interface pointers that the runtime wraps as INativePropertySet
        /// objects. selectedOIDs goes as 64-bit values.
        /// </summary>
        INativePropertySet[] AutoRematchRecordSet(string paneGUID,int projectID, int viewerID, string mapPath,int layerID,
            long[] selectedOIDs,string searchOptionsXml,IGeocodeTableCallback pSync);
        /// <summary>
        /// candidateID is a long here but an int in MatchCandidate, so the two native signatures
        /// differ in width. geometry is again a raw IntPtr.
        /// </summary>
        INativePropertySet MatchCandidateToSelectionSet(string paneGUID, int projectID, int viewerID, string mapPath,
            long candidateID,long[] selectedOIDs,string[] cacheKeys,out IntPtr geometry);
        void LoadProjectFindProvider(int projectID, string path, string cimProjectItemXml, int count, int index);
        void LoadMapFindProviders(int projectID, string mapPath, int count, int index);
        /// <summary>
        /// candidateID is 64-bit, and showCrosshair is a one-byte bool.
        /// </summary>
        void FlashCandidates(
            string paneGUID,
            int projectID,
            int viewerID,
            string mapPath,
            string findProviderPath,
            long candidateID,
            [MarshalAs(UnmanagedType.I1)]bool showCrosshair
            );
        void LoadProjectFindProviders(int projectID);
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsConfiguredForSearch(string locatorPath);
        /// <summary>
        /// The flag is marshaled as a one-byte bool.
        /// </summary>
        void SetLoggingFlag([MarshalAs(UnmanagedType.I1)]bool flag);

        /// <summary>
        /// InitializeRematchCache and SaveRematchCache are both keyed by session ID, not by the
        /// context group.
        /// </summary>
        void InitializeRematchCache(int findSessionID, string datasetPath);
        void SaveRematchCache(int findSessionID);
        /// <summary>
        /// Returns an int, not a bool.
        /// </summary>
        int IsSplitAddressReviewSupported(int projectID, string memberPath);
        string GetSplitAddressReviewInfo(int projectID, string memberPath);
        void WriteException(string tablePath, string dataConnectionXml, string fieldMappingXml, string tableType);
        bool ValidateExceptionsFile(string tablePath, string dataConnectionXml);
        /// <summary>
        /// optimize has no MarshalAs, so it goes as VARIANT_BOOL.
        /// </summary>
        void CreateMissingStatusField(int projectID, string memberPath, bool optimize);
        string QueryLocatorViewProperties(
            int projectId,
            int viewerID,
            string mapPath,
            string findProviderPath,
            string findProviderName);
        /// <summary>
        /// Takes the same five arguments as QueryLocatorViewProperties plus xmlProperties.
        /// </summary>
        void UpdateLocatorViewProperties(
            int projectID,
            int viewerID,
            string mapPath,
            string findProviderPath,
            string findProviderName,
            string xmlProperties);
        INativePropertySet GetLocatorMetadata(string locatorPath);
        string FTI_GetIndexedFields(
            int projectID,
            string mapMemberPath);
        string GetBatchGeocodeServices();
    }
}
