/*
 * Declares the COM interface managed code uses for project operations in a native service.
 * OpenProject, CreateProject and the Pro project open and create calls produce a project, and most
 * other members take its int projectID. Project items are addressed by containerType plus
 * catalogPath, or by CIM XML. Settings and defaults come in Put/Get or Save/Load pairs, and a Pro
 * Projects region handles portal-backed projects: URLs, existence, locking and manifests. Some
 * bools use explicit VariantBool, which matches the COM default for unannotated bools. Members
 * bind by vtable position, so their order must be kept.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Runtime.InteropServices.ComTypes;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	/// <summary>
	/// PreserveSig is not set, so native HRESULT failures become managed exceptions and each return
	/// value maps to the out-retval parameter.
	/// </summary>
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	[ComImport]
	[Guid("70511CCA-FD44-48E7-B274-EC4970C3E582")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IProjectService
	{
        /// <summary>
        /// result is passed by ref, so the native call can write its outcome back into the caller's
        /// variable. openReadOnly marshals as VARIANT_BOOL.
        /// </summary>
        void OpenProject(string projectPath, bool openReadOnly, ref OpenProjectResult result);
        int CreateProject(string projectPath);
        /// <summary>
        /// PortalProjectSyncType marshals as its underlying integer, and isInternal as
        /// VARIANT_BOOL.
        /// </summary>
        void SaveProject(int projectId, string projectPath, ArcGIS.Desktop.Core.PortalProjectSyncType portalProjectSyncType, bool isInternal);
        void SaveACopyProject(int projectId, string projectPath);
        bool ReplaceProjectWithBackup(string targetProjectPath, string backupProjectPath);
        void SaveAsMSD(int projectId, string msdPath);
        void CloseProject(int projectId);
        void SaveViewState(int projectID, string viewLayoutXML, string arrayOfCIMViewXml);
        /// <summary>
        /// Returns a SAFEARRAY of BSTR and also writes two out strings. importParams is passed by
        /// ref.
        /// </summary>
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        string[] ImportItem(int projectId, string type, string filePath, ref ImportParameters importParams, out string logFilePath, out string catPath);
        void RemoveItem(int projectId, string catalogPath);
        /// <summary>
        /// PutModuleSettings, GetModuleSettings and RemoveModuleSettings form one group, and
        /// SaveModuleSettings and LoadModuleSettings another. All are keyed by project and module
        /// name with XML strings.
        /// </summary>
        void PutModuleSettings(int projectID, string moduleName, string xmlSettings);
        string GetModuleSettings(int projectID, string moduleName);
        void RemoveModuleSettings(int projectID, string moduleName);
        void SaveModuleSettings(int projectID, string moduleName, string xmlSettings);
        string LoadModuleSettings(int projectID, string moduleName);
        /// <summary>
        /// Takes the item as separate fields, whereas AddCIMProjectItem and UpdateProjectItem take
        /// one CIM XML string.
        /// </summary>
        void AddProjectItem(int projectID, string containerType, string catalogPath, string alias, string data, bool storeRelativePath);
        void AddCIMProjectItem(int projectID, string cimProjectItemXml);
        void UpdateProjectItem(int projectID, string cimProjectItemXml);
        void UpdateProjectItemPath(int projectID, string containerType, string oldPath, string newPath);
        string GetProjectItemProperties(int projectID, string containerType, string catalogPath);
        void UpdateProjectItemAlias(int projectID, string containerType, string catalogPath, string alias);
        void UpdateProjectItemProperties(int projectID, string containerType, string catalogPath, string data);
        void RemoveProjectItem(int projectID, string containerType, string catalogPath);
        void DeleteProjectItem(int projectID, string containerType, string catalogPath);
        void NotifyProjectSummaryAddProjectItem(int projectID, string cimProjectItemXml);
        /// <summary>
        /// Returns an INativePropertySet, the key/value interface declared alongside this one.
        /// </summary>
        INativePropertySet ConstructPropertySet();
        /// <summary>
        /// Each project default (geodatabase, toolbox, spatial reference, folder) has a Put and a
        /// Get keyed by projectID.
        /// </summary>
        void PutDefaultGeoDatabase(int projectID, string gdbName);
        string GetDefaultGeoDatabase(int projectID);
        void PutDefaultToolbox(int projectID, string toolboxPath);
        string GetDefaultToolbox(int projectID);
        void PutDefaultSpatialReference(int projectID, string spatialRefXml);
        string GetDefaultSpatialReference(int projectID);
        void PutDefaultFolder(int projectID, string folderPath);
        string GetDefaultFolder(int projectID);
        void CreateGDB(string parentFolder, string gdbName);
        void CreateTBX(string parentFolder, string tbxName);
        /// <summary>
        /// Takes no project ID and returns an int.
        /// </summary>
        int GetCIMUpdateCounter();
        void Shutdown();
        /// <summary>
        /// Returns an explicit VARIANT_BOOL and fills four version outputs plus an error hint
        /// string. isPortalProject is an out bool with default marshaling.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetCanOpen(
          string projectOrPackageUri,
          [MarshalAs(UnmanagedType.BStr)] out string docVersion,
          [MarshalAs(UnmanagedType.BStr)] out string appVersion,
          out int versionLevel,
          out int minorVersionLevel,
          [MarshalAs(UnmanagedType.BStr)] out string errorHint,
          out bool isPortalProject);
        bool IsProjectOutOfSync(int projectID);
        void UpdateProjectLinkInfo(int projectID, string sourceURI, string pkinfoFile);
        void PutSourceURI(int projectID, string sourceURI);
        string GetSourceURI(int projectID);
        #region Pro Projects
        string GetProProjectCachePath(string proProjectUrl, string proProjectName, string proProjectCacheDirectory);
        /// <summary>
        /// Both Pro project entry points, like OpenProject, write into a ref OpenProjectResult.
        /// </summary>
        void CreateProProject(string proProjectName, string proProjectCacheDirectory, ProProjectSharingInfo proProjectSharingInfo, ref OpenProjectResult result);
        void OpenProProject(string proProjectUrl, string proProjectName, bool openReadOnly, string proProjectCacheDirectory, ref OpenProjectResult result);
        void OpenProProjectEx(string projectPath, bool openReadOnly, bool mergeProProjectOnOpen, ref OpenProjectResult result);
        string SaveProProject(int projectId, string folderID, string projectName);
        string SaveProProjectCacheOnly(int projectId);
        /// <summary>
        /// Returns a string and also writes the project URL through an out parameter.
        /// </summary>
        string EstablishProProject(ProProjectSharingInfo proProjectSharingInfo, string proProjectCacheDirectory, out string proProjectUrl);
        void PutProProjectUrl(int projectId, string proProjectUrl);
        /// <summary>
        /// Returns a VARIANT_BOOL and writes the URL through an out parameter. GetProProjectBaseUrl
        /// below returns its bool with default marshaling.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetProProjectUrl(int projectId, string projectPath, out string proProjectUrl);
        bool GetProProjectBaseUrl(string proProjectUrl, out string proProjectBaseUrl);
        /// <summary>
        /// Returns its result only through the out parameter.
        /// </summary>
        void GetProProjectBaseUrlWithoutExistenceCheck(string proProjectUrl, out string proProjectBaseUrl);
        bool GetProProjectExistsEx(string proProjectUrl);
        bool GetProProjectExists(string proProjectUrl);
        void DeleteProProject(string proProjectUrl);
        /// <summary>
        /// LockProProject and UnlockProProject take only the project URL, and
        /// GetProProjectLockStatus reports the state through an out LockStatusResult.
        /// </summary>
        void LockProProject(string proProjectUrl);
        void UnlockProProject(string proProjectUrl);
        void GetProProjectLockStatus(string proProjectUrl, out LockStatusResult lockStatus);
        void SetDefaultSaveProjectLimit(int limit);
        void UpdateProjectItemPropertiesStripCredentials(int projectID, string containerType, string catalogPath, string data);
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool ResourceCountExceedsLimit(int projectID);
        /// <summary>
        /// The thumbnail options are set as two CIM enums and a map URI, and
        /// GetProjectThumbnailOptions returns the same three values through out parameters.
        /// </summary>
        void PutProjectThumbnailOptions(int projectID, ArcGIS.Core.CIM.ProjectThumbnailGenerationMethod generationMethod, ArcGIS.Core.CIM.ProjectThumbnailAutomaticGenerationSource automaticGenerationSource, string mapURI);
        void GetProjectThumbnailOptions(int projectID, out ArcGIS.Core.CIM.ProjectThumbnailGenerationMethod generationMethod, out ArcGIS.Core.CIM.ProjectThumbnailAutomaticGenerationSource automaticGenerationSource, out string mapURI);
        #endregion
        /// <summary>
        /// OnBeginOpeningProject and OnEndOpeningProject take no arguments and come as a begin/end
        /// pair.
        /// </summary>
        void OnBeginOpeningProject();
        void OnEndOpeningProject();
        /// <summary>
        /// Takes either an IStream from System.Runtime.InteropServices.ComTypes or an XML string as
        /// the source for the returned ICIMPayload.
        /// </summary>
        ICIMPayload CreateCIMPayload(IStream optionalStream, string optionalXMLString);
        void GetRemoteManifestJSON(string proProjectUrl, out string manifestJSON);
        void SetSavePointLocation(string savePointLocation);
        void GetBaseManifestJSON(int projectID, out string manifestJSON);
        void TryNormalizePortalItemUrl(string proProjectUrl, out string normalizedProProjectUrl);
        /// <summary>
        /// Writes the same version outputs as GetCanOpen plus adjustedVerLevel, but returns no
        /// bool.
        /// </summary>
        void GetDocumentVersionInfo(string projectOrPackageUri, out string docVersion, out string appVersion, out int verLevel, out int minorVerLevel, out int adjustedVerLevel);
        void ReloadFindProviders();
        /// <summary>
        /// GetDisplayUnitSettings and SetDisplayUnitSettings exchange display units as an
        /// ICIMPayload.
        /// </summary>
        ICIMPayload GetDisplayUnitSettings(int projectID);
        void SetDisplayUnitSettings(int projectID, ICIMPayload pDisplayUnitSettingsPayload);
        void GetProProjectDefaults(string proProjectUrl, out string defaultGeodatabase, out string defaultToolbox, out string homeFolder);
        void GetFacingUrls(string proProjectUrl, out string restFacingUrl, out string htmlFacingUrl);
        void LockFGDB(string fgdbCatalogPath);
    }
}
