/*
 * Declares COM interfaces through which sharing work runs: packaging and publishing requests go
 * out through IPackagingSubService and IPublishingSubService, while IDataStoreManagerSync and
 * IProgressSync carry data store validation results and progress updates. Each interface is
 * IUnknown-based and marked ComImport, so the runtime calls its methods by vtable slot, and each
 * Guid must match the interface ID on the COM side.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    /// <summary>
    /// Methods are called by slot position, so reordering, inserting or removing members in any of
    /// these interfaces shifts every later slot and calls the wrong method. EditorBrowsable Never
    /// only hides the interfaces from IntelliSense.
    /// </summary>
    [Guid("AB74F6F9-51CD-4C22-BD19-8C3D08C38D7E")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal interface IDataStoreManagerSync
    {
        void OnValidateDataStore(ArcGIS.Desktop.Sharing.DataStoreItem dataStoreItem);

        void OnValidatePortalDataStore(string serverId, ArcGIS.Desktop.Sharing.DataStoreItem dataStoreItem, string errorMessage);
    }

    [Guid("AB29E305-C3C1-4960-8C7C-18BA4846019B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface IPackagingSubService
    {
        /// <summary>
        /// Without PreserveSig, the int is the method's out-value, and a failing HRESULT is raised
        /// as a COMException rather than returned.
        /// </summary>
        int Package(ref ArcGIS.Desktop.Sharing.SharingInfo packagingInfo);
    }

    [Guid("83D29FD9-21E0-4A7B-93E2-C5F130D8AF76")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface IProgressSync
    {
        void OnProgressMessage(string txt);

        void OnProgressPos(int pos);
    }

    [Guid("BA32F3D3-4233-4C4D-9818-96DF7113A581")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface IPublishingSubService
    {
        /// <summary>
        /// Each SharingInfo is passed by ref, so changes the callee makes to it are visible to the
        /// caller after the call.
        /// </summary>
        int Publish(ref ArcGIS.Desktop.Sharing.SharingInfo sharingInfo);

        int PublishWebMap(ref ArcGIS.Desktop.Sharing.SharingInfo sharingInfo);

        int PublishWebScene(ref ArcGIS.Desktop.Sharing.SharingInfo sharingInfo);

        int PublishWebStyle(ref ArcGIS.Desktop.Sharing.SharingInfo sharingInfo);

        string[] InitializePublishing(ref ArcGIS.Desktop.Sharing.SharingInfo sharingInfo);

        string[] InitializeCaching(ref ArcGIS.Desktop.Sharing.SharingInfo sharingInfo);

        int SaveAsSDFile(ref ArcGIS.Desktop.Sharing.SharingInfo sharingInfo);

        int SaveAsSDDraft(ref ArcGIS.Desktop.Sharing.SharingInfo sharingInfo);

        /// <summary>
        /// sceneServiceID and sceneServiceURL are in/out, so values the callee writes come back to
        /// the caller.
        /// </summary>
        int PublishSceneServiceFromExistingFeatureService(string featureServiceItemID, string sceneNameService, ref string sceneServiceID, ref string sceneServiceURL);

        int UpdateJobStatus(string updateJobMsg);

        int RemoveJob(int jobID);

        int RemoveFinishedJobs();

        int UpdateJobLogFilesOnStart(bool externalProcess);

        int GetProcessingStatus(ref ArcGIS.Desktop.Sharing.eOverallProcessingStatus overallProcessingStatus, bool vbUpdateLogFiles);

        int ResumeProcessingJobs(bool pendingJobs, bool failedJobs, bool cancelledJobs);

        int UpdateCachingStatus(string jobIDs, bool bUpdateIndividually);

        void InitializeSharingJob(ref ArcGIS.Desktop.Sharing.SharingInfo sharingInfo);

        int SaveWebLayer(ref ArcGIS.Desktop.Sharing.SharingInfo sharingInfo);
    }
}
