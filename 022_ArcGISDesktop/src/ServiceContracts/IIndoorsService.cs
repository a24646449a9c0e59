/*
 * Declares the COM service the Indoors application calls to manage groups, categories and launch
 * action items inside a map, along with a few layer, licensing and install queries. Nearly every
 * call is keyed by a project id and a map path. Most writes return an int and most reads return
 * JSON strings. The interface derives from IUnknown only, so calls bind by vtable slot and the
 * method order here must match the native interface exactly.
 */
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    /// <summary>
    /// C# declaration of the  (COM) interface used by the Indoors application.
    /// </summary>
    [ComImport]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [Guid("20FCDD2F-0D81-4597-8158-73AAE8686B05")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IIndoorsService 
    {
        /// <summary>
        /// Structs are passed by ref but marked In, so they are marshaled to the callee only and
        /// any changes the callee makes are not copied back. Strings cross as BSTRs and string
        /// arrays as SAFEARRAYs by default.
        /// </summary>
        int AddDefaultCategories(int projectID, string mapPath, [In, MarshalAs(UnmanagedType.Struct)] ref IndoorsGroupInfo groupInfo, int layerId, string layerName, bool newGroup, [In, MarshalAs(UnmanagedType.Struct)] ref IndoorsCategoryInfo categoryInfo);
        int AddCategory(int projectID, string mapPath, string parentGroupId, [In, MarshalAs(UnmanagedType.Struct)] ref IndoorsCategoryInfo categoryInfo);
        int AddGroup(int projectID, string mapPath, [In, MarshalAs(UnmanagedType.Struct)] ref IndoorsGroupInfo groupInfo);
        int MoveGroups(int projectID, string mapPath, string[] groupIds, int newIndex);
        int MoveCategories(int projectID, string mapPath, string[] categoryIds, string[] oldGroupIds, string newGroupId, int newIndex);
        int GroupCategories(int projectID, string mapPath, [In, MarshalAs(UnmanagedType.Struct)] ref IndoorsGroupInfo groupInfo, string[] categoryIds);
        /// <summary>
        /// No method has a PreserveSig attribute, so each return value is the native out-retval,
        /// and a failing HRESULT is thrown as an exception instead of being returned.
        /// </summary>
        string GetCategoriesJSON (int projectID, string mapPath, string groupId);
        string GetCategoryJSON(int projectID, string mapPath, string categoryId);
        string GetCategoryBaseJSON(int projectID, string mapPath, string itemId);

        bool DisconnectCategories(int projectID, string mapPath, string layerURI, bool disconnect);
        string GetRootCategoryIdsJSON(int projectID, string mapPath);
        bool DoesCategoryNameExist(int projectID, string mapPath, string name);
        int RenameCategory(int projectID, string mapPath, string itemId, string newName);
        int RemoveCategories(int projectId, string mapPath, string[] categoryIds);
        int RemoveGroups(int projectId, string mapPath, string[] groupIds);
        int RemoveGroupsAndCategories(int projectId, string mapPath, string[] groupIds, string[] categoryIds);
        
        int UpdateCategoryIcons (int projectId, string mapPath, string itemId, [In, MarshalAs(UnmanagedType.Struct)] ref IconInfo iconInfo);
        int UpdateCategoryExpression (int projectId, string mapPath, string categoryId, string expression);
        int UpdateCategoryFieldMappings (int projectId, string mapPath, [In, MarshalAs(UnmanagedType.Struct)] ref IndoorsCategoryInfo categoryInfo);
        int UpdateCategorySearchFields (int projectId, string mapPath, string categoryId, string[] searchFields);
        int UpdateCategorySuggestionTemplate (int projectId, string mapPath, string categoryId, string suggestionTemplate);
        void RepairDisconnectedLayer(int projectId, string mapPath, string selectedCategoryId, string newLayerUri, string newFeatureServiceLayerUrl, string newDynamicMapServiceUrl, int newDynamicMapServiceSublayerId);
        int AddLaunchActionItem(int projectID, string mapPath, [In, MarshalAs(UnmanagedType.Struct)] ref AppLaunchActionItemInfo actionInfo);
        string GetActionItemsJSON(int projectID, string mapPath);
        int RemoveLaunchActionItem(int projectID, string mapPath, string actionItemId);
        int EditLaunchActionItem(int projectID, string mapPath, [In, MarshalAs(UnmanagedType.Struct)] ref AppLaunchActionItemInfo actionInfo);

        bool IsCategoryLaunchActionTarget(int projectID, string mapPath, string categoryId);
        bool IsLicensed(bool bPortalStateChanged);

        /// <summary>
        /// The result is an untyped native pointer, and the interop layer neither wraps it nor
        /// reference-counts it.
        /// </summary>
        nint GetFeatureClass(int projectId, int layerId);
        string GetInstallDir();
        /// <summary>
        /// The hint crosses as the enum's underlying 32-bit integer, so its numeric values have to
        /// agree with the native side.
        /// </summary>
        void UpdateLayer(int projectId, int layerId, esriLayerUpdateHint hint);
        void RemoveTransientMapFromRepositoryDatasets(int projectID, string transientMapURI);
        /// <summary>
        /// The handle passes through as a plain pointer-sized value, and this declaration does no
        /// marshaling or ownership transfer for it.
        /// </summary>
        void EncodeBitmap(nint hPNG);
        
        string GetFeatureServiceSpacePlannerReadiness(int projectId, int layerId);
    }

}
