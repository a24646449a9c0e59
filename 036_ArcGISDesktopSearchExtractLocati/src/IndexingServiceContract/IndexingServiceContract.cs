/*
 * Declares managed views of three COM interfaces from an external indexing component, plus the
 * integer enums that cross the COM boundary with them. Because the interfaces are imported rather
 * than implemented, the runtime finds each one on a COM object by its Guid and calls methods by
 * vtable slot, in the order listed here. None of them uses PreserveSig, so a failing HRESULT
 * becomes a thrown exception, and the native retval becomes the C# return value. The configuration
 * interface exchanges IndexingTargetInfo records with esriIndexingType and esriIndexingStatus
 * values. The service interface works on index paths and ItemInfoValue records.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace IndexingServiceContract
{

    /// <summary>
    /// Result of CreateIndexingTask, where only 0 means success. The explicit numbers must stay
    /// unchanged, because the value crosses COM as a plain integer.
    /// </summary>
    internal enum esriCreateIndexinTaskResult
    {

        esriCreateIndexinTaskResultSuccess = 0,

        esriCreateIndexinTaskResultErrorLogOn = 1,

        esriCreateIndexinTaskResultErrorSession = 2,

        esriCreateIndexinTaskResultErrorGeneric = 3
    }
    /// <summary>
    /// No values are given, so members number from 0 in declaration order: Hourly is 0, Daily 1,
    /// Weekly 2, Monthly 3, Once 4 and Never 5. Inserting or reordering a member shifts every later
    /// value.
    /// </summary>
    internal enum esriIndexingFrequency
    {

        esriIndexingFrequencyHourly,

        esriIndexingFrequencyDaily,

        esriIndexingFrequencyWeekly,

        esriIndexingFrequencyMonthly,

        esriIndexingFrequencyOnce,

        esriIndexingFrequencyNever,
    }

    /// <summary>
    /// Comes back through the out parameter of GetIndexingStatus and goes into
    /// UpdateIndexingStatus. The fixed values 0 to 8 make Unknown, which is also the default of an
    /// unset field, equal to 0.
    /// </summary>
    internal enum esriIndexingStatus
    {

        esriIndexingStatusUnknown = 0,

        esriIndexingStatusStarted = 1,

        esriIndexingStatusPartialDone = 2,

        esriIndexingStatusDone = 3,

        esriIndexingStatusPaused = 4,

        esriIndexingStatusFailed = 5,

        esriIndexingStatusAborted = 6,

        esriIndexingStatusNeedToClear = 7,

        esriIndexingStatusSkipped = 8,
    }

    /// <summary>
    /// Selects which kind of indexing GetIndexingStatus and UpdateIndexingStatus refer to. Unknown
    /// is 0, the same as a default-initialized value.
    /// </summary>
    internal enum esriIndexingType
    {

        esriIndexingTypeUnknown = 0,

        esriIndexingTypeIncremental = 1,

        esriIndexingTypeFull = 2,

        esriIndexingTypeThumbnail = 3,
    }

    /// <summary>
    /// With InterfaceIsIUnknown, calls go through the vtable slots that follow the three IUnknown
    /// methods, in the order the members appear here. Adding, removing or moving a member misroutes
    /// every call declared after it. EditorBrowsable Never hides the interface from IntelliSense.
    /// </summary>
    [ComImport, EditorBrowsable(EditorBrowsableState.Never), Guid("AE5E3F13-1902-4E52-8CEE-EFE9015835CD"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IIndexingConfigurationService
    {

        void SetAdminSettingPath(string path);

        /// <summary>
        /// VariantBool marshals the result as a 16-bit VARIANT_BOOL, where true is -1 and false is
        /// 0. Every other member carrying this attribute uses the same encoding.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetIsAdminLockedIndexing();

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetIsAdminLockedIndexNetworkConnections();

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetIsAdminLockedSkipServerConnections();

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetIsAdminEnabledIndexing();

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetIsAdminAllowIndexNetworkConnections();

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetIsAdminSetSkipServerConnections();

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetIsAdminLockedGlobalIndexes();

        /// <summary>
        /// Strings marshal as BSTR by default in COM interop. The callee allocates each returned
        /// string, and the marshaler copies it into a .NET string and frees the native one.
        /// </summary>
        string GetGlobalIndexes();

        string GetDefaultIndexRootFolder();

        string GetDefaultTempProjectIndexRootFolder(string projectPath, bool bCreate, bool bTestMode);

        string GetDefaultResourceIndexFolder();

        string GetDefaultProjectIndexFolder(string projectPath, bool bCreate);

        string GetDefaultTempProjectIndexFolder(string projectPath, bool bCreate, bool bTestMode);

        string GetDefaultThumbnailFolder();

        string GetDefaultLogPath();

        string GetDefaultLogMTLPath();

        string GetDefaultLogTDNPath();

        string GetDefaultLogIntermediatePath();

        string GetDefaultConfigFolder();

        string GetDefaultConfigPath();

        string GetDefaultConnectionsFolderPath();

        string GetDefaultProgressLogPath();

        string GetDefaultExcludesFilePath();

        string GetDefaultCompletedFilePath();

        string GetExcludedPathsFromSystem();

        void SetExcludedPathsFromSystem();

        string GetCompletedPathsFromSystem();

        void SetCompletedPathsFromSystem();

        bool GetIndexingTaskExists();

        /// <summary>
        /// parentHandle goes across as a raw pointer-sized value. If the HRESULT reports failure,
        /// an exception is thrown and no enum result is seen; otherwise the caller checks for the
        /// value 0.
        /// </summary>
        esriCreateIndexinTaskResult CreateIndexingTask(IntPtr parentHandle, string startTime, string endTime, int secondsFromNow, bool useCredentials, bool isDefaultTask, bool isTempTask);

        void DeleteIndexingTask(bool isTempTask);

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetIsConfigVersionIsUpToDate();

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetSavedConfigurationExists();

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetIsIndexFileMissing(string targetPath, string indexPath);

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetIsIndexingGoingOn();

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetWasRunning();

        void SetWasRunning([MarshalAs(UnmanagedType.VariantBool)] bool bRunning);

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetIsIndexingEnabled();

        void SetIsIndexingEnabled([MarshalAs(UnmanagedType.VariantBool)] bool bEnabled);

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetRunEvenLoggedOut();

        void SetRunEvenLoggedOut([MarshalAs(UnmanagedType.VariantBool)] bool bAlwaysRun);

        string GetIndexPath(string targetPath);

        string GetExcludedFoldersFromUser(string targetPath);

        void SetExcludedFoldersFromUser(string targetPath, string excludedPaths);

        void AddExcludeFolderFromUser(string targetPath, string folder);

        void RemoveExcludeFolder(string targetPath, string folder);

        string GetSelfControlledIndexPaths();

        string GetOthersControlledIndexPaths();

        void SetOthersControlledIndexPaths(string indexPaths);

        void AddOthersControlledIndexFolder(string folder);

        void RemoveOthersControlledIndexFolder(string folder);

        string GetGlobalFolders();

        string SetGlobalFolders(string globalFolders);

        void AddGlobalFolder(string folder);

        void RemoveGlobalFolder(string folder);

        string GetIndexingTargetPaths([MarshalAs(UnmanagedType.VariantBool)] bool loadSystemPaths);

        /// <summary>
        /// The struct is returned by value, so the caller gets a marshaled copy, and editing it
        /// changes only that local copy.
        /// </summary>
        IndexingTargetInfo GetIndexingTargetByPath(string targetPath);

        /// <summary>
        /// ref marshals the struct in and back out, so field changes made by the native side during
        /// the call appear in the caller's variable.
        /// </summary>
        void AddIndexingTarget(ref IndexingTargetInfo targetInfo, [MarshalAs(UnmanagedType.VariantBool)] bool skipIfAncestorExists, [MarshalAs(UnmanagedType.VariantBool)] bool persist);

        void RemoveIndexingTarget(string targetPath, string owner);

        /// <summary>
        /// Also takes the struct by ref, so the caller's copy reflects whatever the callee writes
        /// into it.
        /// </summary>
        void UpdateIndexingTarget(ref IndexingTargetInfo targetInfo);

        /// <summary>
        /// Yields two results: the string return and the status through out. The callee writes the
        /// out value, so whatever status held before the call is not read.
        /// </summary>
        string GetIndexingStatus(string targetPath, esriIndexingType indexingType, out esriIndexingStatus status);

        /// <summary>
        /// Takes the target by ref together with the type, status and time string, so one call
        /// carries both the target record and its new state.
        /// </summary>
        void UpdateIndexingStatus(ref IndexingTargetInfo targetInfo, esriIndexingType indexingType, esriIndexingStatus status, string time);

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetIndexingTargetExists(string targetPath);

        string GetEffectivePath(string inputTargetPath, [MarshalAs(UnmanagedType.VariantBool)] bool isBrowsing, [MarshalAs(UnmanagedType.VariantBool)] bool getRelative);

        string GetTargetsInGroup(string targetPath);

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetIsIndexingTargetIgnorable(string targetPath);

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetIsExcluded(string targetPath);

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetIsAncestorOfRegisteredPaths(string targetPath, [MarshalAs(UnmanagedType.VariantBool)] bool bIncludeSelf);

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetCanTargetIndexBeDeleted(string targetPath);

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool UpdateSDEConfiguration(string orgTargetPath, string owner, string indexPath);

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetIsBeingIndexed(string targetPath);

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetIndexLocalContainers();

        void SetIndexLocalContainers([MarshalAs(UnmanagedType.VariantBool)] bool bIndex);

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetIndexNetworkConnections();

        void SetIndexNetworkConnections([MarshalAs(UnmanagedType.VariantBool)] bool bIndex);

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetSkipServerConnections();

        void SetSkipServerConnections([MarshalAs(UnmanagedType.VariantBool)] bool bSkips);

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetRunScheduledIndexingWhenProIsRunning();

        void SetRunScheduledIndexingWhenProIsRunning([MarshalAs(UnmanagedType.VariantBool)] bool bRun);

        /// <summary>
        /// Integer getters and setters in this group pass plain 32-bit values with no conversion on
        /// either side.
        /// </summary>
        int GetNumberOfIndexingThreads();

        void SetNumberOfIndexingThreads(int threadsNum);

        int GetMaximumLogSize();

        void SetMaximumLogSize(int numInMB);

        int GetMaximumMemoryUsage();

        void SetMaximumMemoryUsage(int numInMB);

        int GetMinimumFreeDiskSpace();

        void SetMinimumFreeDiskSpace(int numInMB);

        int GetDefaultIncrementalIndexingInterval();

        int GetDefaultFullIndexingInterval();

        int GetDefaultThumbnailGenerationInterval();

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetIsLoggingEnabled();

        void SetIsLoggingEnabled([MarshalAs(UnmanagedType.VariantBool)] bool bEnabled);

        string GetIndexSize(string targetPath);

        void UpdateConfigurationOwnerInfo(string owner, string targets);

        void OnRename(string orgTargetPath, string newTargetPath);

        string SaveToXML();

        void LoadFromXML(string inXML);

        void LoadSavedConfiguration();

        void Save();

        void Reset();

        string Clean();
    }

    /// <summary>
    /// A separate COM interface with its own Guid. Its vtable starts again right after IUnknown,
    /// independent of the slot order of the other two interfaces.
    /// </summary>
    [ComImport, EditorBrowsable(EditorBrowsableState.Never), Guid("A5BE5763-3A58-48E8-A343-8FE003482D69"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IIndexingServer
    {

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetIsIndexingServerReady();

        /// <summary>
        /// msgCode is an unsigned 32-bit value passed unchanged, so codes above int.MaxValue still
        /// arrive intact.
        /// </summary>
        void SendServerMessage(uint msgCode, string message);

        void SetIsTestMode(uint modeCode);
    }

    /// <summary>
    /// Another imported interface with its own slot layout. Its GetIsIndexingServerReady is a
    /// distinct slot from the method of the same name on IIndexingServer, so it must be called
    /// through a reference of this interface type.
    /// </summary>
    [ComImport, EditorBrowsable(EditorBrowsableState.Never), Guid("250FF4F5-6C21-4BF9-82BE-4EA22A79837D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IIndexingService
    {

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetIsIndexingServerReady();

        void BuildIndex(string indexPath, string finalProjectIndexPath, string targetPaths, string currentProjectPath, [MarshalAs(UnmanagedType.VariantBool)] bool replaceIndex);

        void RebuildIndex(string targetPath, string currentProjectPath);

        /// <summary>
        /// LPArray passes only a pointer to the first ItemInfoValue, so the native side learns the
        /// length solely from itemInfoValuesSize. That count must not exceed itemInfoVals.Length,
        /// or the callee reads past the array.
        /// </summary>
        void AddItemInfos(string indexPath, int projectID, [MarshalAs(UnmanagedType.LPArray)] ESRI.ArcGIS.ItemIndex.ItemInfoValue[] itemInfoVals, int itemInfoValuesSize);

        /// <summary>
        /// A single ItemInfoValue goes by ref rather than as a one-element array. Any changes the
        /// callee makes come back in the caller's variable.
        /// </summary>
        void AddToIndex(string indexPath, int projectID, ref ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfoVal);

        void UpdateIndex(string indexPath, int projectID, ref ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfoVal);

        void UpdateIndexByMetadata(string indexPath, int projectID, ref ESRI.ArcGIS.ItemIndex.ItemInfoValue iiv, string mdXML);

        void UpdateThumbnail(string indexPath, string targetPath, string typeID, string thumbnailFilePath);

        void DeleteFromIndex(string indexPath, string targetPath, string typeID, string currentProjectPath, [MarshalAs(UnmanagedType.VariantBool)] bool bIsContainer, [MarshalAs(UnmanagedType.VariantBool)] bool removeEntry);

        void DeleteItemInfos(string indexPath, string targetPaths);

        void UpdateSDEIndexAndConfiguration(string indexPath, string projectPath, string sdeFilePath);

        /// <summary>
        /// Both the original and the new item values are passed by ref, so each is marshaled in and
        /// copied back out after the call.
        /// </summary>
        void OnRename(string currentProjectPath, string indexPath, ref ESRI.ArcGIS.ItemIndex.ItemInfoValue orgItemInfoValue, ref ESRI.ArcGIS.ItemIndex.ItemInfoValue newItemInfoValue);

        /// <summary>
        /// sources and target are single strings, and isMove and forceToDelete travel as
        /// VARIANT_BOOL flags.
        /// </summary>
        void OnDragDrop(string currentProjectPath, string indexPath, string sources, string target, [MarshalAs(UnmanagedType.VariantBool)] bool isMove, [MarshalAs(UnmanagedType.VariantBool)] bool forceToDelete);

        void OnRenameMapOrLayout(string indexPath, string uri, string newName, string virtualPath);

        void OnProjectSaved(string currentProjectPath, string resourceIndexPath, string projectIndexPath, string tempProjectIndexPath, string targetPaths);

        void OnFeatureClassEdited(string targetPaths);

        void DeleteIndex(string indexFolderPath);

        void CopyIndex(string fromIndexFolderPath, string toIndexFolderPath);

        void RemoveIndexingTarget(string targetPath, string currentProjectPath);

        void UpdateTargetOwner(string currentProjectPath, string projectIndexPath, string targets);

        void UpdateIndexingConfiguration(string xmlString);

        void RemoveTempIndexFolder(string tempIndexFolder);

        void OnExtensionTypesModified();

        void ShutdownIndexerAfterIndexingDone(int taskLengthType);

        void StartIndexerIfNotStarted();

        void ForceShutdown();

        void SetIndexPaths(string resourceIndexPath, string projectIndexPath, string tempProjectIndexPath);

        string GetCurrentResourceIndexPath();

        string GetCurrentProjectIndexPath();

        string GetCurrentProjectTempIndexPath();

        string GetIndexPath(string targetPath);

        void NotifyInTestMode(bool bTestMode, bool bNotifyServer);

        void NotifyIndexingSettingsModified();

        void RecursiveDeleteFolder(string path, bool deleteSelf);

        void StartIndexing(string targetPath);

        void StopIndexing(string targetPath);

        /// <summary>
        /// Takes two event names as strings. Like every call here, it is synchronous: the calling
        /// thread blocks until the native method returns or its failure HRESULT is raised as an
        /// exception.
        /// </summary>
        void WaitForIndexingTasksToComplete(string highPriorityNamedEventID, string lowPriorityNamedEventID);
    }
}  // namespace IndexingServiceContract
