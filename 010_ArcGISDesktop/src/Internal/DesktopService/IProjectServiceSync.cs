/*
 * Declares the callback interface the native project service calls on managed code. It reports
 * project summary creation and project item add, update, repath, rename, remove, delete and
 * property changes. It also reports project close, save and default-item changes. A Pro Projects
 * region covers save-time credential stripping, conflict resolution, pull and delete requests,
 * messages, and portal upload, merge and download state. Some members take a repositoryId and
 * others a projectID as their first argument. Every bool here lacks MarshalAs, so each marshals as
 * VARIANT_BOOL, unlike the one-byte bools of IMapFindServiceSync.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	[ComImport]
	[Guid("A82C4653-82CE-42FB-B9DB-4F0A72B94D59")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IProjectServiceSync
	{
		void OnCreateProjectSummary(int repositoryId, string path, string binaryReferencePath);
		/// <summary>
		/// Carries the item as separate name, path, containerType and data strings.
		/// OnProjectServiceAddProjectItemXml carries it as CIM XML instead.
		/// </summary>
		void OnProjectServiceAddProjectItem(int repositoryId, string name, string path, string containerType, string data, bool bNewItem);
        void OnProjectServiceAddProjectItemXml(int projectID, string cimProjectItemXml, bool bNewItem);
        void OnProjectServiceUpdateProjectItem(int projectID, string cimProjectItemXml);
        void OnProjectServiceRepathProjectItem(int repositoryId, string oldPath, string newPath, string containerType);
		void OnProjectServiceRenameProjectItem(int repositoryId, string name, string path, string containerType);
		void OnProjectServiceRemoveProjectItem(int repositoryId, string path, string containerType);
		void OnProjectServiceDeleteProjectItem(int repositoryId, string path, string containerType);
		void OnProjectServiceUpdateProjectItemProperties(int repositoryId, string path, string containerType, string data);
		void OnProjectServiceAddCIMGISProject(int repositoryId, string xmlGisProject);
		void OnCloseProject(int projectId);
		void OnUpdateProjectDefaultItem(int repositoryId, string containerType, string path);
		void OnSaveProject(int projectId);
        #region Pro Projects
        void OnSavingProProjectStripCredentials(int projectID);
        /// <summary>
        /// The only member here that returns a value to the native caller. It takes a conflict
        /// payload string, a PortalProjectSyncType marshaled as its underlying integer, and showUI.
        /// </summary>
        string OnSavingProProjectGetConflictResolution(int projectId, string conflictUIPayload, PortalProjectSyncType syncType, bool showUI);
        /// <summary>
        /// projectItemPaths arrives as a SAFEARRAY of BSTR.
        /// </summary>
        void OnSavingProProjectNotifyPull(int projectID, string[] projectItemPaths);
        void OnSavingProProjectInvokeDelete(int projectID, string projectItemPath);
        void ShowMessage(string caption, string messsage);
        void OnPortalProjectIsUploadingChanged(bool isUploading);
        void OnPortalProjectIsMergingLocalChanged(bool isMergingLocal);
        void OnPortalProjectIsDownloadingChanged(bool isDownloading);
        /// <summary>
        /// Reports the project ID, a success flag and an error message string.
        /// </summary>
        void OnCloudDriveSaveAsAttempted(int projectId, bool success, string errorMessage);
        #endregion
        /// <summary>
        /// Has the same name stem as IProjectService.ReloadFindProviders, but the two are separate
        /// calls in opposite directions.
        /// </summary>
        void OnInvokeReloadFindProviders();
    }
}
