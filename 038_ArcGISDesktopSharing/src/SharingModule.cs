/*
 * Hosts the sharing module: a process-wide singleton that finds the native sharing service and
 * keeps the active sharing session, a cached session and the current server connection ID in
 * static fields. Most service calls are wrapped in QueuedTask.Run so callers can await them off
 * the UI thread. Initialize starts background monitoring: a timer that polls external processing
 * status, a file watcher that reconciles finished jobs from the main sharing log, portal event
 * handlers that refresh the Indoors license flag, and a geoprocessing history listener that
 * toggles a UI state. The session helpers set the connection ID (0 once the portal sign-on check
 * passes), and many wrappers fall back to it when passed -1. The service calls back through the
 * sync interfaces at the end, which move analyzer results onto the UI thread and forward progress
 * and data store validation to panes.
 */
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.History;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Core.Events;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Sharing
{
	#region Class SharingModule

	/// <summary>
	/// A module is a singleton that is created upon loading of the assembly that contains the implementation.
	/// In general modules are used to host functionality that is broader than user interface extension.
	/// A module can host one or more DAML extension implementations, where appropriate.
	/// </summary>
	internal class SharingModule : Module, ISharingModule, ServiceContracts.ISharingSync, ServiceContracts.IProgressSync, ServiceContracts.IDataStoreManagerSync
	{
		// Singleton
		private static SharingModule _this = null;
		/// <summary>
		/// The session that the sharing UI works against, holding its ID, active portal URI and
		/// analyzer results. The Open*Tab and CreateSharingSessionAsync helpers replace it, and the
		/// analyzer callbacks at the end of the class read it.
		/// </summary>
		private static SharingSession _activeSharingSession = null;
		/// <summary>
		/// Holds a session set aside by CreateSharingSessionAsync(true), so that
		/// SetCachedSharingSessionToActive can later restore it as the active session.
		/// </summary>
		private static SharingSession _cachedSharingSession = null;
		/// <summary>
		/// Backing field for SharingService. The getter fills it lazily, Initialize fills it
		/// eagerly, and Uninitialize clears it.
		/// </summary>
		private static ServiceContracts.ISharingService _sharingService = null;
		/// <summary>
		/// Current target connection. -1 means none is chosen, 0 is set once the portal sign-on
		/// check passes, and other values come from SetServerConnectionID. Many wrappers use it in
		/// place of a connection argument of -1.
		/// </summary>
		private static int _currentServerConnectionID = -1;
		/// <summary>
		/// Last service type passed to OpenPublishingTabAsync or OpenPackageTabAsync.
		/// OpenPublishingTabAsync turns Unknown into MapServer before storing it.
		/// </summary>
		private static eSVCServiceType _currentServiceType = eSVCServiceType.MapServer;

		/// <summary>
		/// Drives CheckExternalServerStatus. It is created in Initialize and disposed in
		/// Uninitialize.
		/// </summary>
		private static Timer _timer;
		// Log File Watcher
		private static FileSystemWatcher _logFileWatcher = null;
		/// <summary>
		/// Full path of the main sharing job log. The watcher filters on this file, and
		/// CheckSucceededJob parses it as XML.
		/// </summary>
		private static string _sharingMainLogPath;

        /// <summary>
        /// While this stays false, every read of RunningExternalSharingProcess opens the registry
        /// again.
        /// </summary>
        private static bool _initSharingProcessFlag = false;
        /// <summary>
        /// Starts as true. It becomes false only when the registry value
        /// RunningInternalSharingProcess is greater than zero.
        /// </summary>
        private static bool _runningExternalProcess = true;  //flag - "RunningInternalSharingProcess"
        /// <summary>
        /// Set by SetStartExternalProcess. Until then, the timer callback returns at once.
        /// </summary>
        private static bool _startedExternalProcess = false;
		/// <summary>
		/// IDs of jobs seen in progress in the log, kept so that later status changes can be
		/// matched. List.Find returns the matching value or 0, so the lookups treat any result of 0
		/// or less as absent and rely on job IDs being positive.
		/// </summary>
		private static List<int> _inProcessJobs = new List<int>();
		/// <summary>
		/// Last write time of the log already handled, so repeated watcher events for the same
		/// write do not parse the file again.
		/// </summary>
		private static DateTime _lastRead = DateTime.MinValue;
		/// <summary>
		/// Single-slot gate so overlapping CheckSucceededJob runs handle the log one at a time. One
		/// file write can raise several watcher events.
		/// </summary>
		private static readonly SemaphoreSlim _checkSucceededJobLock = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Last overall status, from the service poll or SetProcessingStatus. A value of Idle makes
        /// the timer callback skip polling.
        /// </summary>
        private static eOverallProcessingStatus _processingStatus = eOverallProcessingStatus.overallProcessingStatusUnknown;
        /// <summary>
        /// Tri-state cache. Null means no check has set it yet, so the first read of
        /// HasIndoorsOrganizationExt runs a check.
        /// </summary>
        private static bool? _hasIndoorsOrganizationExt = null;

        // E_SHR_INVALID_PARAMETERS: SRVR.E_SHR_INVALID_PARAMETERS = -2147219455;
        private const int E_SHR_INVALID_PARAMETERS = unchecked((int)0x80040801);
        // E_SHR_INVALID_CONNECTION: SRVR.E_SHR_INVALID_CONNECTION = -2147219454;
        private const int E_SHR_INVALID_CONNECTION = unchecked((int)0x80040802);

        // E_SHR_UNKNOWN_SERVERTYPE
        private const int E_SHR_UNKNOWN_SERVERTYPE = unchecked((int)0x80040803);
        // E_SHR_CREATE_MANIFEST_FAILURE: ERR_BASE + 4: 04/02/2019 -- renamed from E_SHR_CAN_NOT_NOT_SAVE_SD_DRAFT_FILE
        private const int E_SHR_CREATE_MANIFEST_FAILURE = unchecked((int)0x80040804);
        // E_SHR_SAVING_MANIFEST_FAILURE: ERR_BASE + 5: 04/02/2019 -- renamed from E_SHR_CAN_NOT_NOT_SAVE_SD_DRAFT_FILE
        private const int E_SHR_SAVING_MANIFEST_FAILURE = unchecked((int)0x80040805);

        #region "Internal Object Values"

        /// <summary>
        /// Provides a reference to the IMappingModule that is embedded within ArcGIS Pro.
        /// </summary>
		internal static ArcGIS.Desktop.Internal.Mapping.IInternalMappingModule MappingInternal
		{
			// Looks up the module by its DAML ID on every read. The as cast gives null if the
			// module is not loaded or does not implement the interface.
			get { return FrameworkApplication.FindModule("esri_mapping") as ArcGIS.Desktop.Internal.Mapping.IInternalMappingModule; }
		}

        /// <summary>
        /// Provides a reference to the IInternalCoreModule that is embedded within ArcGIS Pro.
        /// </summary>
        internal static ArcGIS.Desktop.Internal.Core.IInternalCoreModule CoreInternal
		{
			// Same per-read lookup for the core module. The session helpers use it for sign-on,
			// and CheckSucceededJob uses it for folder refreshes.
			get { return FrameworkApplication.FindModule("esri_core_module") as ArcGIS.Desktop.Internal.Core.IInternalCoreModule; }
		}

        /// <summary>
        /// Provides a reference to the IInternalArcGISRasterModule that is embedded within ArcGIS Pro.
        /// </summary>
        internal static ArcGIS.Desktop.Internal.Core.IInternalArcGISRasterModule InternalRasterModule
		{
			// Same per-read lookup pattern; null when the raster module is absent or of another
			// type.
			get { return FrameworkApplication.FindModule("esri_datasourcesraster") as ArcGIS.Desktop.Internal.Core.IInternalArcGISRasterModule; }
		}

        /// <summary>
        /// Target for the IProgressSync callbacks. While it is null, progress messages and
        /// positions from the service are dropped.
        /// </summary>
        internal static ProgressorSourceBase ActiveProgressSource { get; set; }

		#endregion

        /// <summary>
        /// Retrieves a reference to the C++ API's SharingService object.
        /// </summary>
        internal static ServiceContracts.ISharingService SharingService
        {
            get
            {
                // Lazy lookup for callers that run before Initialize, or after Uninitialize has
                // cleared the field.
                if (_sharingService == null)
                {
                    _sharingService = Internal.Framework.Utilities.ServiceManager.Find<ServiceContracts.ISharingService>();
                    // Registers the module for service callbacks only when the service supports
                    // registration and Current resolves. Otherwise the service is cached with no
                    // callback target.
                    if (_sharingService is Internal.Framework.Utilities.IDesktopServiceRegisterSync && Current != null)
                        (_sharingService as Internal.Framework.Utilities.IDesktopServiceRegisterSync).Advise(Current);
                }
                return _sharingService;
            }
        }

        /// <summary>
        /// Provides a reference to the IAnalyzingSubService of the sharing engine.
        /// </summary>
        internal static ServiceContracts.IAnalyzingSubService AnalyzingSubService
        {
            // Each sub-service property casts the same service object to one interface. The result
            // is null when the service does not implement it, which is why Initialize null-checks
            // PublishingSubService.
            get { return SharingService as ServiceContracts.IAnalyzingSubService; }
		}

        /// <summary>
        /// Provides a reference to the IStagingSubService of the sharing engine.
        /// </summary>
        internal static ServiceContracts.IStagingSubService StagingSubService
        {
            get { return SharingService as ServiceContracts.IStagingSubService; }
        }

        /// <summary>
        /// Provides a reference to the IPackagingSubService of the sharing engine.
        /// </summary>
        internal static ServiceContracts.IPackagingSubService PackagingSubService
        {
            get { return SharingService as ServiceContracts.IPackagingSubService; }
        }

        /// <summary>
        /// Provides a reference to the IPublishingSubService of the sharing engine.
        /// </summary>
        internal static ServiceContracts.IPublishingSubService PublishingSubService
        {
            get { return SharingService as ServiceContracts.IPublishingSubService; }
        }

        /// <summary>
        /// Data store sub-service used by the DocDB comparison and the cloud store display helpers
        /// below.
        /// </summary>
        internal static ServiceContracts.IDataStoreManagerSubService DataStoreManagerSubService
        {
            get { return SharingService as ServiceContracts.IDataStoreManagerSubService; }
        }

        /// <summary>
        /// Cache estimate sub-service, obtained with the same cast as the others.
        /// </summary>
        internal static ServiceContracts.ICacheEstimateSubService CacheEstimateSubService
        {
            get { return SharingService as ServiceContracts.ICacheEstimateSubService; }
        }

		internal static bool RunningExternalSharingProcess
        {
            get
			{
				// Reads HKCU\Software\ESRI\<product ID>\Sharing. Convert.ToInt32 turns a missing
				// value (null) into 0, so with no key or no value the result stays true. A stored
				// value of 1 makes it false.
				if (_initSharingProcessFlag == false)
				{
                    using (RegistryKey pKey = Registry.CurrentUser.OpenSubKey(@"Software\ESRI\" + Internal.Framework.FrameworkApplication.ProductID + @"\Sharing"))
					if (pKey != null)
						if (Convert.ToInt32(pKey.GetValue("RunningInternalSharingProcess")) > 0)
							_runningExternalProcess = false;
				}
				return _runningExternalProcess;
			}
        }

        /// <summary>
        /// Lazily evaluated license flag. It falls back to false whenever the check could not set
        /// the cache.
        /// </summary>
        internal static bool HasIndoorsOrganizationExt
		{
			get
			{
				// The first read blocks until the queued license query finishes.
				if (_hasIndoorsOrganizationExt == null)
					CheckIndoorsOrganizationLicense();

				// safety check 
				if (_hasIndoorsOrganizationExt == null)
					return false;

				// The cast is reached only after the null checks above, so it cannot throw.
				return (bool)_hasIndoorsOrganizationExt;
			}
		}

		/// <summary>
		/// Retrieve the singleton instance to this module here
		/// </summary>
		public static SharingModule Current
        {
            // Resolves the module the framework registered as "esri_sharing". Once Initialize has
            // run, _this already holds the instance.
            get
            {
                if (_this == null)
                    _this = FrameworkApplication.FindModule("esri_sharing") as SharingModule;
                return _this;
            }
        }

		/// <summary>
		/// The framework constructs the module. The singleton field is set in Initialize, not here.
		/// </summary>
		public SharingModule()
		{
		}

		#region Overrides

        /// <summary>
        /// Runs once when the framework loads the module. The singleton and the service must be in
        /// place first, because the startup task, timer, watcher and event handlers all reach them
        /// through Current and SharingService. It throws if a second instance initializes or if no
        /// sharing service is registered.
        /// </summary>
        protected override bool Initialize()
        {
			//Create singleton.  Only one instance is allowed.
			if (_this != null)
				throw new InvalidOperationException("Only one instance of the Sharing Manager class (module) can be created.");
            _this = this;

            // Registers this instance for service callbacks, in case the SharingService getter has
            // not already found and advised the service.
            if (_sharingService == null)
            {
                _sharingService = Internal.Framework.Utilities.ServiceManager.Find<ServiceContracts.ISharingService>();
                if (_sharingService is Internal.Framework.Utilities.IDesktopServiceRegisterSync)
                    (_sharingService as Internal.Framework.Utilities.IDesktopServiceRegisterSync).Advise(this);
            }

            // Without the service, none of the module's calls could work, so initialization fails
            // here.
            if (_sharingService == null)
                throw new InvalidOperationException("SharingManager() - Unable to find SharingService.");

			// old service checks done
			_sharingMainLogPath = SharingProcessesPaneViewModel.SharingMainLogPath;
			// Fire-and-forget startup work on the thread pool. When a log already exists, job log
			// files are updated and caching status is reset. Failures are traced and otherwise
			// ignored, so Initialize does not wait for them or fail because of them.
			Task.Run(() =>
            {
				try
				{
					// Skipped when no log file exists yet, as on a first run.
					if ((PublishingSubService != null) && (File.Exists(_sharingMainLogPath)))
					{
						PublishingSubService.UpdateJobLogFilesOnStart(RunningExternalSharingProcess);
                        PublishingSubService.UpdateCachingStatus("", false);
					}
				}
				catch
				{
					System.Diagnostics.Trace.WriteLine("Failed to update job log files on start");
				}
			});

			// setup 5s delay timer
			_timer = new Timer(CheckExternalServerStatus, null, 5000, 30000);

			// Watcher setup is wrapped in an empty catch. A failure to create the directory or the
			// watcher leaves log-driven job reconciliation off without failing initialization.
			try
			{
				// FileSystemWatcher Setup 
				string sharingLogFileDir = Path.GetDirectoryName(_sharingMainLogPath);
				// FileSystemWatcher needs an existing directory for its Path, so the directory is
				// created first.
				if (!Directory.Exists(sharingLogFileDir))
					Directory.CreateDirectory(sharingLogFileDir);

				_logFileWatcher = new FileSystemWatcher();
				_logFileWatcher.Path = sharingLogFileDir;
				// The filter limits events to the log file itself, not other files in the same
				// folder.
				_logFileWatcher.Filter = Path.GetFileName(_sharingMainLogPath);
                // Only last-write and creation-time changes raise Changed, so attribute or
                // security changes do not trigger a reparse.
                _logFileWatcher.NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.CreationTime;
				_logFileWatcher.Changed += OnSharingResultChanged;
				// Begin watching
				_logFileWatcher.EnableRaisingEvents = true;
			}
			catch { }

            // Both portal events rerun the Indoors license check, so the cached flag follows the
            // signed-in organization.
            PortalSignOnChangedEvent.Subscribe(OnPortalSignOnChanged);
            ActivePortalChangeEvent.Subscribe(OnActivePortalChanged);
            // Initial pass with a non-null argument, so property handlers are attached to current
            // history items right away. Later passes come from the GP history changed event
            // subscribed next.
            update_history_status(new EventArgs());
            ArcGIS.Desktop.Internal.GeoProcessing.commonEvent<ArcGIS.Desktop.Internal.GeoProcessing.GPHistoryChangedEvent, EventArgs>.Subscribe(update_history_status, false);
            return base.Initialize();
        }

        /// <summary>
        /// Activates the container state while any GP history item failed or succeeded with
        /// warnings, and deactivates it otherwise. A non-null argument means the call came from a
        /// history change event. In that case each succeeded or executing item gets a weak
        /// PropertyChanged handler, so a later status change on that item runs this method again
        /// with null, which skips re-attaching.
        /// </summary>
        private static void update_history_status(EventArgs e)
        {
            // With no project open there is no history to inspect, and the state is left as it is.
            if (Project.Current == null)
                return;

            // activate the state if we have errors or warnings. this will play the animation
            var container = ((Internal.Core.IInternalProject)Project.Current).GetProjectItemContainer("GPHistory");
            // The null-conditional makes a missing GPHistory container yield null, which ends the
            // method.
            IEnumerable<ArcGIS.Desktop.Internal.Core.History.IHistoryItem> agg = container?.Cast<ArcGIS.Desktop.Internal.Core.History.IHistoryItem>();
            if (agg == null)
                return;

            // One failed or warning item is enough to keep the state active, and the handler
            // re-attach step below is skipped.
            if (agg.Any(item => (item.Status == Internal.DesktopService.esriHistoryItemStatus.Failed ||
                                item.Status == Internal.DesktopService.esriHistoryItemStatus.SucceededWithWarnings)))
            {
                ArcGIS.Desktop.Framework.FrameworkApplication.State.Activate("esri_geoprocessing_historyContainerState");
            }
            else
            {
                if (e != null)
                {
                    // Succeeded and executing items are watched because their status can still
                    // change, for example an executing item that later fails.
                    var toBeCleaned = agg.Where(item => (item.Status == Internal.DesktopService.esriHistoryItemStatus.Succeeded ||
                                                        item.Status == Internal.DesktopService.esriHistoryItemStatus.Executing))
                                                        .Select(it =>
                                                        {
                                                            // Removing before adding keeps at most one handler
                                                            // per item when repeated events reach the same item.
                                                            // The weak event manager does not keep the items
                                                            // alive through the subscription.
                                                            System.Windows.WeakEventManager<ArcGIS.Desktop.Framework.Contracts.PropertyChangedBase, System.ComponentModel.PropertyChangedEventArgs>.RemoveHandler(it.Data as ArcGIS.Desktop.Framework.Contracts.PropertyChangedBase, "PropertyChanged", Prop_Changed);
                                                            System.Windows.WeakEventManager<ArcGIS.Desktop.Framework.Contracts.PropertyChangedBase, System.ComponentModel.PropertyChangedEventArgs>.AddHandler(it.Data as ArcGIS.Desktop.Framework.Contracts.PropertyChangedBase, "PropertyChanged", Prop_Changed);
                                                            return 1;
                                                        });
                    // Select is lazy. Count() enumerates it so that the handler changes above run;
                    // the count itself is discarded.
                    toBeCleaned.Count();
                }
                ArcGIS.Desktop.Framework.FrameworkApplication.State.Deactivate("esri_geoprocessing_historyContainerState");
            }
        }

        /// <summary>
        /// Any property change on a watched item triggers a recheck with null, which only toggles
        /// the state.
        /// </summary>
        private static void Prop_Changed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
           update_history_status(null);
        }

        /// <summary>
        /// Runs on a watcher thread. CheckSucceededJob is async void, so this handler returns
        /// without waiting for the log to be parsed.
        /// </summary>
        private static void OnSharingResultChanged(object sender, FileSystemEventArgs e)
        {
			CheckSucceededJob();
		}

		/// <summary>
		/// Called by Framework when ArcGIS is closing.
		/// </summary>
        protected override void Uninitialize()
        {
            // Teardown mirrors Initialize: unregister service callbacks, stop the timer and
            // watcher, drop the active session and service references, and unsubscribe the three
            // event handlers.
            base.Uninitialize();
            if (_sharingService is Internal.Framework.Utilities.IDesktopServiceRegisterSync)
                (_sharingService as Internal.Framework.Utilities.IDesktopServiceRegisterSync).Unadvise();
            if (_timer != null)
                _timer.Dispose();
            _timer = null;

            if (_logFileWatcher != null)
            {
                // Events are disabled and the handler detached before Dispose, so late Changed
                // events do not reach CheckSucceededJob during shutdown.
                _logFileWatcher.EnableRaisingEvents = false;
                _logFileWatcher.Changed -= OnSharingResultChanged;
                _logFileWatcher.Dispose();
            }
            _logFileWatcher = null;

            _activeSharingSession = null;
            _sharingService = null;

            PortalSignOnChangedEvent.Unsubscribe(OnPortalSignOnChanged);
            ActivePortalChangeEvent.Unsubscribe(OnActivePortalChanged);

            ArcGIS.Desktop.Internal.GeoProcessing.commonEvent<ArcGIS.Desktop.Internal.GeoProcessing.GPHistoryChangedEvent, EventArgs>.Unsubscribe(update_history_status);
        }
		#endregion

		#region Misc Methods

        /// <summary>
        /// Maps the type label found in the fourth field of a server item string to
        /// eServerItemType, using exact case-sensitive matches. Unknown labels give Unknown. For
        /// package labels, the item name's extension chooses the x variant: "Map Package" with
        /// "city.mpkx" gives MapPackageMPKX, while "city.mpk" gives MapPackageMPK.
        /// </summary>
        internal static eServerItemType GetServerItemTypeFromString(string ServerItemType, string ServerItemName = "")
        {
            switch (ServerItemType)
            {
                case "Folder":
                    return eServerItemType.Folder;
                case "File":
                    return eServerItemType.File;
                case "Feature Service":
                    return eServerItemType.FeatureService;
                // "Map Service" items map to TiledService. IsExistingServiceAsync relies on this
                // when it searches portal items for a map server.
                case "Map Service":
                    return eServerItemType.TiledService;
                case "Layer Package":
                    // EndsWith is case-sensitive here, so "ROADS.LPKX" falls through to
                    // LayerPackageLPK.
                    if (ServerItemName.EndsWith(".lpkx"))
                        return eServerItemType.LayerPackageLPKX;
                    return eServerItemType.LayerPackageLPK;
                case "Map Package":
                    if (ServerItemName.EndsWith(".mpkx"))
                        return eServerItemType.MapPackageMPKX;
                    return eServerItemType.MapPackageMPK;
                case "Project Package":
                    return eServerItemType.ProjectPackage;
                case "Project Template":
                    return eServerItemType.ProjectTemplate;
                case "Web Map":
                    return eServerItemType.WebMap;
                case "Web Scene":
                    return eServerItemType.WebScene;
                case "Service Definition":
                    return eServerItemType.ServiceDefinition;
                case "Map Images":
                    return eServerItemType.MapImages;
                case "Basemap Package":
                    if (ServerItemName.EndsWith(".bpkx"))
                        return eServerItemType.BasemapPackageBPKX;
                    return eServerItemType.BasemapPackageBPK;
                case "KML":
                    return eServerItemType.KMLService;
                case "Geocoding Service":
                    return eServerItemType.GeocodeService;
                case "Style":
                    return eServerItemType.WebStyle;
                // Mobile map packages have a single variant, regardless of the item name.
                case "Mobile Map Package":
                    return eServerItemType.MobileMapPackageMMPK;
                case "Deep Learning Package":
                    return eServerItemType.DeepLearningPackageDLPK;
                case "Pro Project":
                    return eServerItemType.EnterpriseProject;
                default:
                    return eServerItemType.Unknown;
            }
        }

        /// <summary>
        /// Timer callback, first run 5 seconds after Initialize and then every 30 seconds. It does
        /// nothing until an external process has been started, and nothing while the last status is
        /// Idle. Otherwise, in external process mode, it asks the service for status on the thread
        /// pool and stores the result, so a reported Idle stops further polling.
        /// </summary>
        internal static async void CheckExternalServerStatus(object o)
        {
			if (!_startedExternalProcess || _processingStatus == eOverallProcessingStatus.overallProcessingStatusIdle)
				return;

			if ((PublishingSubService != null) && (RunningExternalSharingProcess == true))
				await Task.Run(() =>
				{
					try
					{
                        eOverallProcessingStatus processingStatus = eOverallProcessingStatus.overallProcessingStatusUnknown;
                        // Only the status written through the ref argument is kept. Exceptions are
                        // traced, and the stored status is then left unchanged.
                        bool bSuccess = PublishingSubService.GetProcessingStatus(ref processingStatus, true) != 0;
                        _processingStatus = processingStatus;

					}
					catch
					{
						System.Diagnostics.Trace.WriteLine("Failed to check external service status");
					}
				});
		}

		/// <summary>
		/// Can be called any number of times; only the first call changes state.
		/// </summary>
		internal static void SetStartExternalProcess()
		{
			if (!_startedExternalProcess)
				_startedExternalProcess = true;
		}

		/// <summary>
		/// Lets callers set the status directly. Setting Idle silences the timer callback, and any
		/// other value re-enables it once the external process flag is set.
		/// </summary>
		internal static void SetProcessingStatus(eOverallProcessingStatus newProcessingStatus)
		{ _processingStatus = newProcessingStatus; }

		/// <summary>
		/// Matches finished jobs against the XML job log, under the semaphore. A missing file
		/// clears the tracked IDs, and an unchanged write time returns early. Otherwise the log is
		/// read with retries while another writer may hold it. Tracked jobs that now report success
		/// refresh either the portal's user content or the local file's parent folder.
		/// </summary>
		internal static async void CheckSucceededJob()
		{
			await _checkSucceededJobLock.WaitAsync();
			try
			{
			// Check File Exists 
			if (File.Exists(_sharingMainLogPath) == false)
			{
				_inProcessJobs.Clear();
				return;
			}

			// The write time is recorded before parsing. If every read attempt fails, the next
			// event for the same timestamp is therefore skipped.
			DateTime dt = File.GetLastWriteTime(_sharingMainLogPath);
			if (dt == _lastRead)
				return;
			else
				_lastRead = dt;

			// Try read file 5 times max
            int readCount = 0;
			bool continueRead = true;
			// Up to five read attempts, with 300 ms waits before attempts two to five, giving the
			// writer about 1.2 s. For example, if attempts one to four throw and five succeeds,
			// the log is still processed; a fifth failure leaves the loop.
			while (continueRead == true)
			{
                if (readCount > 0)
                    await Task.Delay(300);
				try
				{
                    readCount++;
                    var xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(SharingProcessJobs));
					// FileShare.ReadWrite allows the read to open the file while the writing
					// process still has it open. A half-written file usually fails to deserialize
					// and falls into the retry.
					var fs = new FileStream(_sharingMainLogPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
					SharingProcessJobs loadFile;
					try
					{
						loadFile = xmlSerializer.Deserialize(fs) as SharingProcessJobs;
					}
					finally
					{
						// Closed in finally, so a deserialization exception does not leave the
						// handle open before the next attempt.
						fs.Close();
					}
					// An absent or empty job list means nothing is running, so all tracking is
					// cleared.
					if ((loadFile.Items == null) || ((fs != null) && (loadFile.Items.Count() == 0)))
					{
						_inProcessJobs.Clear();
						break;
					}

					// Walks the jobs from last to first; each branch below acts on one job entry.
					for (int i = loadFile.Items.Count() - 1; i >= 0; i--)
					{
                        // In-progress jobs are added once; a Find result of 0 or less counts as
                        // not yet tracked.
                        if (loadFile.Items[i].Status == SharingJob.status_InProgress)
                        {
                            if (_inProcessJobs.Find((x) => { return x == loadFile.Items[i].JobID; }) <= 0)
                                _inProcessJobs.Add(loadFile.Items[i].JobID);
                        }
                        else if (loadFile.Items[i].Status == SharingJob.status_Succeeded)
						{
							// Only jobs previously seen in progress are acted on. Succeeded
							// entries already present when monitoring began cause no refresh.
							int idx = _inProcessJobs.Find((x) => { return x == loadFile.Items[i].JobID; });
							if (idx > 0)
							{
								// Pro finished the job. Remove the job in the list.
								_inProcessJobs.Remove(idx);
                                // Web job. Refresh if we succeeded
                                if (!string.IsNullOrEmpty(loadFile.Items[i].URL))
                                {
                                    // Jobs with a URL are web jobs. Portal content is refreshed
                                    // only when the job's portal string exactly equals the active
                                    // portal URL.
                                    string portalURL = await SignOn.GetActivePortalAsync();
                                    if (portalURL == loadFile.Items[i].Portal)
                                        await ItemCacheFactory.Current.RefreshOnlineUserContent();
                                }
                                else
                                {
                                    // Local, fix 2.y_a 4896 uncheckout failed after publishing hosted feature successfully
                                    var dataFile = new FileInfo(loadFile.Items[i].Name);
                                    // Local jobs treat the job name as a file path, and the core
                                    // module refreshes that path's parent in the project.
                                    if ((dataFile != null) && (dataFile.Directory != null))
                                        await CoreInternal.RefreshParentAsync(dataFile.FullName);
                                }
                            }
                        }
						else
						{
                            // Any other status only drops the job from tracking, with no refresh.
                            int idx = _inProcessJobs.Find((x) => { return x == loadFile.Items[i].JobID; });
                            if (idx > 0)
                                // Pro finished the job. Remove the job in the list.
                                _inProcessJobs.Remove(idx);
                        }
					}
					// Reached only after a full pass, which ends the retry loop.
					continueRead = false;
				}
				catch (Exception)
				{
                    // Any read, parse or refresh exception is swallowed and retried until the
                    // fifth attempt.
                    if (readCount >= 5)
                        break;
				}
			}
			}
			finally
			{
				// Released in finally, so early returns and exceptions never leave the gate held.
				_checkSucceededJobLock.Release();
			}
		}

		#endregion

		#region IsIndoorsLicense
        /// <summary>
        /// Portal change handler. It blocks on the license check, and any exception is swallowed so
        /// event delivery is not disturbed.
        /// </summary>
        private void OnActivePortalChanged(ActivePortalChangeEventArgs obj)
        {
            try
            {
                CheckIndoorsOrganizationLicense();
            }
            catch { }
        }
        
        /// <summary>
        /// Same blocking recheck for sign-on or sign-off, with exceptions swallowed.
        /// </summary>
        private void OnPortalSignOnChanged(PortalSignOnChangedEventArgs args)
        {
            try
            {
                CheckIndoorsOrganizationLicense();
            }
            catch { }
		}

        /// <summary>
        /// Runs the service query on the queued task and blocks the caller with Wait until it ends.
        /// Any failure leaves _hasIndoorsOrganizationExt as it was, which can still be null.
        /// </summary>
        internal static void CheckIndoorsOrganizationLicense()
		{
			try
			{
				QueuedTask.Run(() =>
				{
					try
					{
						_hasIndoorsOrganizationExt = SharingService.IsIndoorsOrganizationalCapabilityAvailable();
					}
					catch { }
				}).Wait();
			}
			catch { }
		}
		#endregion

        #region Connection/Credential APIs

        /// <summary>
        /// Stores the new connection ID and returns the previous one, for example 3 when moving
        /// from 3 to 5. It contains no await, so the returned task is already complete.
        /// </summary>
        internal static async Task<int> SetServerConnectionID(int currentServerConnectionID)
        {
			int temp = _currentServerConnectionID;
            _currentServerConnectionID = currentServerConnectionID;
            return temp;
        }

        /// <summary>
        /// Plain read of the current connection ID, -1 when none is chosen.
        /// </summary>
        internal static int GetServerConnectionID()
        {
            return _currentServerConnectionID;
        }

        internal static SharingSession GetActiveSharingSession()
        {
            return _activeSharingSession;
        }

        /// <summary>
        /// Returns the active session only when its ID equals the given one. An empty ID or no
        /// active session gives null. The argument must not be null, since its Length is read
        /// first.
        /// </summary>
        internal static SharingSession GetSharingSession(string sharingSessionID)       
        {
            if (sharingSessionID.Length <= 0)
                return null;

            if (_activeSharingSession == null)
                return null;

            if (_activeSharingSession.GetSessionID() == sharingSessionID)
                return _activeSharingSession;

            return null;
        }

        /// <summary>
        /// This method allows ArcGIS Pro Tasks to force an explicit update on available connections.
        /// </summary>
        async Task ISharingModule.UpdatePortalConnectionsAsync()
        {
            // Productized GPServer can now cache ~12 hours. 
            //If user performed any action on available credential/connection - this explicit call has to be made to refresh
            await QueuedTask.Run(() =>
            {
                //setting the last parameter(context) to Pro to support Productized GPServer polling for sharing activities
                try
                {
                    // Refreshes every portal connection. A COMException is treated as an invalid
                    // connection and ignored, so the returned task completes normally.
                    SharingService.UpdatePortalConnections("", true, false, false, "", eSharingContext.eSharingContextPro);
                }
                catch (COMException)
                {
                    //Invalid Connection
                }
            });
        }

		/// <summary>
		/// This method should never need to by called.
		/// SharingSession object should initialize the variable and update any server connections that were dynamically created.
		/// However, we do experience some issues with dynamically created connections and invalid server id.
		///
		/// This method helps the Sharing Manager to pass on the server id score for debugging purposes
		/// </summary>
        internal static async Task<Dictionary<int, ItemInfoValueBasic>> GetServerConnectionsAsync(string portalURL = "", bool portalOnly = false, string serverTypes = "", bool checkAllServer = false)
        {
			// Builds a map from connection ID to connection info. Key 0 is the ArcGIS Online
			// connection when the service reports one. The other keys are the typeID values of
			// connections returned as JSON after a refresh. Only connections whose userCanPublish
			// is exactly "true" and serverIsReadOnly is exactly "false" are kept.
			Dictionary<int, ItemInfoValueBasic> serverConnectionItemInfos = new Dictionary<int, ItemInfoValueBasic>();

            // -1 is passed to the service when no project is open.
            int repositoryID = -1;
            if (Project.Current != null)
                repositoryID = Project.Current.GetID();

			await QueuedTask.Run(() =>
            {
                try
                {
                    // Report 
                    string connectionInfo = "";
                    // The connection text filled in through the ref argument becomes the name of
                    // the ArcGIS Online entry.
                    if (SharingService.IsConnectedToAGO("", ref connectionInfo))
					{
						string agoConnection = connectionInfo;
                        ItemInfoValueBasic agsItemValue = new ItemInfoValueBasic();
                        agsItemValue.Initialize(null, agoConnection, "0", null, "AGOServer", "No Description yet",
                                                null, false, false, true, false, false, false, false, false, null, null, null, null, null, -1, null, null);
                        if (serverConnectionItemInfos.Count() == 0)
                            serverConnectionItemInfos.Add(0, agsItemValue);
                    }

                    // the rest server connections
                    //setting the last parameter(context) to Pro to support Productized GPServer polling for sharing activities
                    SharingService.UpdatePortalConnections(portalURL, true, portalOnly, checkAllServer, serverTypes, eSharingContext.eSharingContextPro);
                    // Connections for the repository come back as a JSON document. A blank string
                    // leaves serverConnectionItems null and adds nothing.
                    string connections = SharingService.GetAGSConnections(repositoryID);
                    ServerConnectionItems serverConnectionItems = null;

                    if (!string.IsNullOrWhiteSpace(connections))
                        serverConnectionItems = JsonSerializer.Deserialize<ServerConnectionItems>(connections);

                    if (serverConnectionItems != null)
                    {
						long Count = serverConnectionItems.connectionItems.Count();
						for (int k = 0; k < Count; ++k)
						{
							ServerConnectionItem currentServerConnectionItem = serverConnectionItems.connectionItems.ElementAt(k);

							if ((currentServerConnectionItem.userCanPublish == "true")
									&& (currentServerConnectionItem.serverIsReadOnly == "false"))
							{
								ItemInfoValueBasic itemInfo = new ItemInfoValueBasic();
								itemInfo.Initialize(null, currentServerConnectionItem.name, currentServerConnectionItem.typeID, currentServerConnectionItem.name, null, currentServerConnectionItem.description,
									currentServerConnectionItem.url,
									(currentServerConnectionItem.isFederatedServer == "true"),
									(currentServerConnectionItem.isHosted == "true"),
									(currentServerConnectionItem.userCanPublish == "true"),
									(currentServerConnectionItem.userInAdminGroup == "true"),
									(currentServerConnectionItem.serverIsReadOnly == "true"),
									(currentServerConnectionItem.allowGPService == "true"),
									(currentServerConnectionItem.isKnowledgeServer == "true"),
									(currentServerConnectionItem.isEndeavour == "true"),
									currentServerConnectionItem.serverSideID, currentServerConnectionItem.adminUrl, currentServerConnectionItem.serverRole, currentServerConnectionItem.serverTypes, currentServerConnectionItem.owningSystemUrl, currentServerConnectionItem.serverVersion, currentServerConnectionItem.serverJSON, currentServerConnectionItem.connectionFilePath);
								// Convert.ToInt32 throws on a non-numeric typeID, and
								// Dictionary.Add throws on a duplicate key, including a typeID of
								// "0" when the ArcGIS Online entry exists. Either case lands in
								// the catch below.
								serverConnectionItemInfos.Add(Convert.ToInt32(currentServerConnectionItem.typeID), itemInfo);
							}
						}
					}
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex);
                    // Every failure becomes a generic Exception after tracing.
                    // OpenPublishingTabAsync and OpenPackageTabAsync ignore it, while
                    // CreateSharingSessionAsync(bool) turns it into false.
                    throw new Exception("GetServerConnectionsAsync() - Failed to gather connections");
                }
            });
            return serverConnectionItemInfos;
        }

        /// <summary>
        /// Builds a string array containing the portal's current folder structure. Also, you must explicitly specify <paramref name="repositoryID"/>.
        /// </summary>
        /// <param name="repositoryID">The ID of the desired project repository.</param>
        /// <param name="progressor">To support long process </param>
        /// <param name="connectionID">An optional param that to overwrite current session's managerID and connectionID</param>
        /// <returns>A string array containing all of the user's current portal folder names.</returns>
        async Task<string[]> ISharingModule.GetPortalFoldersAsync(int repositoryID, Progressor progressor, int connectionID)
        {
            // Interface entry point; forwards unchanged to the static implementation.
            return await GetPortalFoldersAsync(repositoryID, progressor, connectionID);
        }

        /// <summary>
        /// Builds a string array containing the portal's current folder structure.
        /// </summary>
        /// <param name="repositoryID">The ID of the repository to populated folders list from.</param>
        internal static async Task<string[]> GetPortalFoldersAsync(int repositoryID, Progressor progressor, int connectionID = -1)
        {
			// Returns folder names for the repository on the given connection, or on the current
			// one when connectionID is -1. COM failures are rethrown as a generic Exception. The
			// progressor is passed to QueuedTask.Run.
			string[] portalFolders = null;
			await QueuedTask.Run(() =>
            {
                try
                {
                    //setting the last parameter(context) to Pro to support Productized GPServer polling for sharing activities
                    portalFolders = SharingService.GetServerFolders(repositoryID, (connectionID != -1) ? connectionID.ToString() : _currentServerConnectionID.ToString());
                }
                catch (COMException ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex);
                    //Invalid Connection
                    throw new Exception("GetPortalFoldersAsync() - Failed to gather folders from server");
                }
            },progressor);
            return portalFolders;
        }

		internal ItemInfoValueBasic GetCurrentServerConnections()
        {
			// Used by Services Function
            ItemInfoValueBasic returnItemValue = new ItemInfoValueBasic();
            return returnItemValue;
        }

        /// <summary>
        /// For connection "0" (the portal), the check lists portal items of the matching type in
        /// the folder and compares names. For any other connection, it asks the server whether the
        /// service exists.
        /// </summary>
        internal static async Task<bool> IsExistingServiceAsync(int repositoryID, string connectionID, Progressor progressor, string folderName, string serviceName, eSVCServiceType serviceType, bool useCache)
        {
			// Item search for map image layer
			if (String.Compare(connectionID, "0") == 0)
            {
				// MapServer looks for TiledService items, which are "Map Service" items. Every
				// other service type looks for MapImages items.
				eServerItemType itemType = (serviceType == eSVCServiceType.MapServer) ? eServerItemType.TiledService : eServerItemType.MapImages;
				List<ServerItem> serverItems = await SharingModule.GetServerItemsAsync(repositoryID, connectionID, (int)itemType, "", folderName, progressor, useCache);
				if (serverItems.Count == 0)
					return false;
				// Names must match exactly, including case. An empty list returns false before the
				// loop.
				foreach (ServerItem serverItem in serverItems)
					if (serverItem._name == serviceName)
						return true;
				return false;
			}

			// The service type enum is passed as its integer value.
			return await GetServiceExistsAsync(repositoryID, connectionID, (int)serviceType, serviceName, folderName, progressor);
		}

        /// <summary>
        /// Creates a default sddraft manifest and returns its path. It returns "" when the service
        /// could not generate a path, and in that case no manifest is written. With no manifestPath
        /// the service chooses the path using the current connection ID. Otherwise the given path
        /// is used, made unique first if requested. COM failures are rethrown as a generic
        /// Exception.
        /// </summary>
        internal static async Task<string> CreateDefaultManifestAsync(int repositoryID, string activeMapPath, string sharingName, string sharingID, string onPremisePath, eSVCServiceType eServiceType, string serviceSubType, int connectionID, 
			string manifestPath = "", int sharingTemplateID = -1, bool makeUniqueFileName = false, string layerList = "", string tableList = "", 
            string tilingSchemaFile = "", bool loadTilingFromBasemapLayer = false, bool isViewingModeGlobalScene = false, bool forVectorTileService = false, bool offlineSD = false,
			GISClient.esriSVCServerType eServerType = GISClient.esriSVCServerType.esriSVCServerType_Unknown)
        {
            string sdDraftFilePath = "";
            await QueuedTask.Run(() =>
            {
                try
                {
                    //setting the last parameter(context) to Pro to support Productized GPServer polling for sharing activities
                    if (manifestPath.Length == 0)
					{
                        //setting the last parameter(context) to Pro to support Productized GPServer polling for sharing activities
                        sdDraftFilePath = SharingService.GenerateSDDraftFilePath(repositoryID, eServiceType, sharingName, _currentServerConnectionID.ToString(), makeUniqueFileName);
                    }
                    else
                    {
                        // NextAvailableFilename is used only when makeUniqueFileName is true;
                        // otherwise an existing file at manifestPath is targeted as is.
                        sdDraftFilePath = (makeUniqueFileName == true) ? SharingUtilities.NextAvailableFilename(manifestPath) : manifestPath;
					}
                    // An empty path ends the queued work with no manifest, and the caller receives
                    // "".
                    if (sdDraftFilePath == "")
					{
						// This happens some time, mostly when not signed in
						return;
					}
						

                    // With no tiling schema file and loadTilingFromBasemapLayer true, bTiled is
                    // true. With a schema file given, it is false whatever the flag says.
                    bool bTiled = String.IsNullOrWhiteSpace(tilingSchemaFile) ? loadTilingFromBasemapLayer : false;
                    // The final argument is true only for the LightweightOnline server type. The
                    // manifest targets connectionID, while a generated path was based on
                    // _currentServerConnectionID.
                    SharingService.CreateDefaultManifest(repositoryID, activeMapPath, sharingName, sharingID, onPremisePath, connectionID.ToString(), eServiceType, serviceSubType,
						sdDraftFilePath, sharingTemplateID, layerList, tableList, tilingSchemaFile, bTiled, isViewingModeGlobalScene, forVectorTileService, offlineSD, (eServerType == GISClient.esriSVCServerType.esriSVCServerType_LightweightOnline));
                }
                catch (COMException)
                {
                    throw new Exception("Failed to create the Default Manifest (sddraft file)");
                }
            });
            return sdDraftFilePath;
		}

        /// <summary>
        /// A blank path returns null without contacting the server. Otherwise the path is trimmed
        /// and the created folder's item ID is returned. A null portalURL is passed through, and
        /// the progressor defaults to Progressor.None.
        /// </summary>
        internal static async Task<string> CreateFolderAsync(string folderPath, string portalURL = null, Progressor progressor = null)
        {
			if (String.IsNullOrWhiteSpace(folderPath))
                return null;

            folderPath = folderPath.Trim();
            string folderItemID = "";
            await QueuedTask.Run(() =>
            {
                try
                {
                    //setting the last parameter(context) to Pro to support Productized GPServer polling for sharing activities
                    folderItemID = SharingService.CreateFolder(portalURL, folderPath);
                }
                catch (COMException)
                {
                    throw new Exception("CreateFolderAsync(...): Failed to create folder on server");
                }
            },progressor ?? Progressor.None);
            return folderItemID;
        }

        /// <summary>
        /// A blank name returns false without contacting the server. Otherwise the name is trimmed
        /// and the service result is returned. COM failures are rethrown as a generic Exception.
        /// </summary>
        internal static async Task<bool> DeleteFolderAsync(string folderName, string portalURL = null)
        {
			if (String.IsNullOrWhiteSpace(folderName))
                return false;

            folderName = folderName.Trim();
            bool bSuccess = false;
            await QueuedTask.Run(() =>
            {
                try
                {
                    //setting the last parameter(context) to Pro to support Productized GPServer polling for sharing activities
                    bSuccess = SharingService.DeleteFolder(portalURL, folderName);
                }
                catch (COMException)
                {
                    throw new Exception("DeleteFolderAsync() - Failed to delete folder on server");
                }
            });
            return bSuccess;
        }

        /// <summary>
        /// The string "-1" is replaced by the current connection ID before forwarding.
        /// </summary>
        async Task<object> ISharingModule.GetServerValueAsync(int repositoryID, string connectionID, string valueName, string categoryName, bool useCache, Progressor progressor)
        {
			if (String.Compare(connectionID, "-1") == 0)
				connectionID = GetServerConnectionID().ToString();

			return await GetServerValueAsync(repositoryID, connectionID, valueName, categoryName, useCache, progressor);
		}

		/// <summary>
		/// Any exception turns into null, so a null result means either no value or a failed call.
		/// </summary>
		internal static Task<object> GetServerValueAsync(int repositoryID, string connectionID, string valueName, string categoryName, bool useCache, Progressor progressor = null)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					// Used by Services Function
					object resultObject = null;
					//setting the last parameter(context) to Pro to support Productized GPServer polling for sharing activities
					SharingService.GetServerValue(repositoryID, connectionID, valueName, categoryName, useCache, out resultObject);
					return resultObject;
				}
				catch (Exception)
				{
					return null;
				}
			}, progressor ?? Progressor.None);
		}

        /// <summary>
        /// Reads a configuration value for one service through the out argument. COM failures are
        /// rethrown as a generic Exception.
        /// </summary>
        internal static async Task<object> GetServiceValueAsync(int repositoryID, string connectionID, string serviceName, eSVCServiceType eServiceType, string valueName, string categoryName, bool useCache)
        {
            bool bSuccess = false;
            object resultObject = null;
            await QueuedTask.Run(() =>
            {
                try
                {
                    // Used by Services Function
                    //setting the last parameter(context) to Pro to support Productized GPServer polling for sharing activities
                    SharingService.GetServiceValue(repositoryID, connectionID, serviceName, eServiceType, valueName, categoryName, useCache, out resultObject);
                    bSuccess = (resultObject != null);
                }
                catch (COMException)
                {
                    throw new Exception("GetServiceValueAsync(...): Failed to fetch value from service configuration");
                }
            });
            return resultObject;
        }
        #endregion

        #region Sharing Session APIs

        /// <summary>
        /// The connection ID is cleared together with the session. With no active session, both are
        /// left as they are.
        /// </summary>
        internal static void ResetActiveSession()
        {
            if (_activeSharingSession != null)
            {
                _activeSharingSession.Reset();
                _activeSharingSession = null;
                _currentServerConnectionID = -1;
            }
        }

		/// <summary>
		/// Prepares a publishing session for one service type, with Unknown treated as MapServer.
		/// An active session for the same item is reused; a different one is reset first. When no
		/// connection is chosen, connections are refreshed (failures ignored), and a passed portal
		/// sign-on check sets the ID to 0. A new session is created and this method returns true
		/// even when the check fails.
		/// </summary>
		internal static async Task<bool> OpenPublishingTabAsync(eSVCServiceType eServiceType = eSVCServiceType.Unknown)
        {
			_currentServiceType = eServiceType;
			if (_currentServiceType == eSVCServiceType.Unknown)
				_currentServiceType = eSVCServiceType.MapServer;
			string CIMPath = SharingUtilities.GetSharingItemID(_currentServiceType);

			// The session ID here is the item path from GetSharingItemID, so reopening for the
			// same service type returns the current session.
			if (_activeSharingSession != null)
            {
                if (CIMPath == _activeSharingSession.GetSessionID())
                    return true; //We are done here
                else  //start new sharing session by default
                {
                    _activeSharingSession.Reset();
                    _activeSharingSession = null;
                }
			}
				
            // A portal URL override read from the registry takes priority over the active portal.
            string portalURL = SharingUtilities.GetOverwritePortalURLFromRegistry();

			// Each sharing session will be targeted against 1 server connection so no need to refresh the value (only fixes the duplicated AGO entries)
			// USING THE SAME CASE AS CLI
			if (_currentServerConnectionID == -1)
			{
				// Make sure we have updated connections
				try
				{
					// Only the refresh side effect matters; the returned map is discarded.
					Dictionary<int, ItemInfoValueBasic> serverConnectionItemInfos = await GetServerConnectionsAsync(portalURL, true);
				}
				catch { }

				// The sign-on check uses the same portal URL, which may be the empty override.
				// When the check fails, the ID stays -1.
				var signOn = SharingModule.CoreInternal.GetSignOn();
                // 2.x 09/16/22 display warning if the credential id is bad -- throws NS_E_SSLCERTIFICATE_ERROR COM error
				if ((signOn != null) && (await signOn.GetIsSignedInAsync(portalURL, true) == true))
					_currentServerConnectionID = 0;
			}

			_activeSharingSession = new SharingSession();
            _activeSharingSession.SetSessionID(CIMPath);
			// The session URI is the override URL when set, and otherwise the active portal.
			_activeSharingSession.CurrentActiveURI = (String.IsNullOrEmpty(portalURL) != true) ? portalURL : await ArcGIS.Desktop.Internal.Core.SignOn.GetActivePortalAsync();

            return true;
        }

        bool ISharingModule.SetCachedSharingSessionToActive()
        {
            return SetCachedSharingSessionToActive();
        }

        /// <summary>
        /// Moves a cached session back to active, resetting the current active one first. Returns
        /// false and changes nothing when no session is cached.
        /// </summary>
        internal static bool SetCachedSharingSessionToActive()
        {
            bool functionReturnValue = false;
            if (_cachedSharingSession != null)
            {
                _activeSharingSession?.Reset(); // Release the socket that is open.  The socket is held open 
                _activeSharingSession = null;   // to keep the broker alive
                _activeSharingSession = _cachedSharingSession;
                _cachedSharingSession = null;
                functionReturnValue = true;
            }
            return functionReturnValue;
        }

        ISharingUtilities ISharingModule.GetSharingUtilities()
        {
            // A new utilities object is returned on every call.
            return new Sharing.SharingUtilities();
        }

        async Task<bool> ISharingModule.CreateSharingSessionAsync(bool cacheActiveSharingSession)
        {
			// New Sharing Session Requirement
			return await CreateSharingSessionAsync(cacheActiveSharingSession);
		}

        /// <summary>
        /// Creates a new sharing session.
        /// </summary>
        /// <param name="cacheActiveSharingSession">Whether the active session is kept as the cached session instead of being reset.</param>
		internal static async Task<bool> CreateSharingSessionAsync(bool cacheActiveSharingSession)
		{
			// Starts a fresh session with a GUID ID. With caching requested, the current active
			// session moves to the cache, and any older cached session is reset first. Otherwise
			// the active session is reset. Returns false when the connection refresh throws or the
			// portal sign-on check fails; in that case no new session exists.
			if (cacheActiveSharingSession == true)
			{
				// The older cached session is reset before being replaced, so two cached sessions
				// are never held.
				if (_cachedSharingSession != null)
				{
					_cachedSharingSession?.Reset();
					_cachedSharingSession = null;
				}
				// The active session moves to the cache without a reset. If the method returns
				// false later, both fields still reference this same session.
				_cachedSharingSession = _activeSharingSession;
			}
			else
			{
				_activeSharingSession?.Reset();
				_activeSharingSession = null;
			}

			string portalURL = SharingUtilities.GetOverwritePortalURLFromRegistry();

			// Each sharing session will be targeted against 1 server connection so no need to refresh the value (only fixes the duplicated AGO entries)
			// USING THE SAME CASE AS CLI
			if (_currentServerConnectionID == -1)
			{
				try
				{
					Dictionary<int, ItemInfoValueBasic> serverConnectionItemInfos = await GetServerConnectionsAsync(portalURL, true);
				}
				catch { return false; }

				var signOn = SharingModule.CoreInternal.GetSignOn();
				// 2.x 09/16/22 display warning if the credential id is bad -- throws NS_E_SSLCERTIFICATE_ERROR COM error
				if ((signOn != null) && (await signOn.GetIsSignedInAsync(portalURL, true) == true))
					_currentServerConnectionID = 0;
				else
					return false;
			}

			// New Sharing Session
			_activeSharingSession = new SharingSession();
			// A random GUID, so GetSharingSession matches only callers that were given this ID.
			_activeSharingSession.SetSessionID(Guid.NewGuid().ToString());
			_activeSharingSession.CurrentActiveURI = (String.IsNullOrEmpty(portalURL) != true) ? portalURL : await ArcGIS.Desktop.Internal.Core.SignOn.GetActivePortalAsync();

			return true;
		}

		/// <summary>
		/// Builds a session from a newly generated default manifest for the service type's item. It
		/// requires a chosen connection and returns false when the ID is -1, the manifest call
		/// throws, or no path is produced. Project.Current is read outside the try, so a project
		/// must be open.
		/// </summary>
		internal static async Task<bool> CreateSharingSessionAsync(eSVCServiceType eServiceType, eSharingOperation eOperationType = eSharingOperation.Unknown)
		{
            if (_currentServerConnectionID == -1)
                return false;

            string itemID = SharingUtilities.GetSharingItemID(eServiceType);
            string itemName = SharingUtilities.UpdateFileName(SharingUtilities.GetSharingItemName(eServiceType));
            string onPremisePath = SharingUtilities.GetOnPremisePath();
            string manifestPath = "";
            int repositoryID = Project.Current.GetID();
            string mapPath = itemID;
            string sdDraftFilePath = "";
            try
            {
                // manifestPath is empty, so the service chooses the sddraft location, and no
                // unique name is forced.
                sdDraftFilePath = await SharingModule.CreateDefaultManifestAsync(repositoryID, mapPath, itemName, itemID, onPremisePath, eServiceType, "", _currentServerConnectionID, manifestPath, -1, false);
            }
            catch (Exception)
            {
                return false;
            }

			if (String.IsNullOrEmpty(sdDraftFilePath))
				return false;

			_activeSharingSession = new SharingSession();
			// The session is initialized from the generated sddraft file before the method reports
			// success.
			await _activeSharingSession.Initialize(sdDraftFilePath);
			return true;
		}

        /// <summary>
        /// Always refreshes connections against the default portal (failures ignored) and sets the
        /// ID to 0 when signed in. It then replaces any active session with a fresh one bound to
        /// the active portal and returns true.
        /// </summary>
        internal static async Task<bool> OpenPackageTabAsync(eSVCServiceType eServiceType = eSVCServiceType.MapServer, eSharingOperation eOperationType = eSharingOperation.Unknown)
        {
			_currentServiceType = eServiceType;

			// Make sure we have updated connections
			try
			{
				Dictionary<int, ItemInfoValueBasic> serverConnectionItemInfos = await GetServerConnectionsAsync("", true);
			}
			catch { }

			var signOn = SharingModule.CoreInternal.GetSignOn();
			// 2.x 09/16/22 display warning if the credential id is bad -- throws NS_E_SSLCERTIFICATE_ERROR COM error
			if ((signOn != null) && (await signOn.GetIsSignedInAsync("", true) == true))
				_currentServerConnectionID = 0;

			// Somehow a cached sharing session breaks share as packages (shows a map + its layer (layer part is not desired. Neither is is in the new packaging behavior)
			if (_activeSharingSession != null)
            {
                _activeSharingSession.Reset();
                _activeSharingSession = null;
            }
            _activeSharingSession = new SharingSession();
            _activeSharingSession.CurrentActiveURI = await ArcGIS.Desktop.Internal.Core.SignOn.GetActivePortalAsync();
            return true;
        }

        /// <summary>
        /// Creates a session that is not bound to a portal; "NoPortalConnection" is the URI used
        /// for such sessions. A mismatched sharing type returns false and leaves the active session
        /// alone.
        /// </summary>
        internal static bool OpenMapServiceTab(SharingType sharingType)
        {
            if (sharingType != SharingType.SharingTypeMapService)
                return false;

            _activeSharingSession = new SharingSession();
            // 9:18 Release_2.6, debug "Image publish" added a flag instead of being connection sensitive
            _activeSharingSession.CurrentActiveURI = "NoPortalConnection"; 
            return true;
        }

        /// <summary>
        /// Unlike the other tab helpers, this one ignores its argument and always creates a session
        /// that is not bound to a portal.
        /// </summary>
        internal static bool OpenSaveOfflineSDTab(SharingType sharingType)
        {
			_activeSharingSession = new SharingSession();
			// 9:18 Release_2.6, debug "Image publish" added a flag instead of being connection sensitive
			_activeSharingSession.CurrentActiveURI = "NoPortalConnection";
			return true;
		}

		/// <summary>
		/// Same pattern for GP services: a wrong type returns false, and otherwise a session that
		/// is not bound to a portal is created.
		/// </summary>
		internal static bool OpenGPServiceTab(SharingType sharingType)
        {
            if (sharingType != SharingType.SharingTypeGPService)
                return false;

            _activeSharingSession = new SharingSession();
            _activeSharingSession.CurrentActiveURI = "NoPortalConnection";
            return true;
        }

        /// <summary>
        /// Same pattern for image services.
        /// </summary>
        internal static bool OpenImageServiceTab(SharingType sharingType)
        {
            if (sharingType != SharingType.SharingTypeImageService)
                return false;

            _activeSharingSession = new SharingSession();
            _activeSharingSession.CurrentActiveURI = "NoPortalConnection";
            return true;
        }

		#endregion

		#region Misc 12/12 Implementation APIs

		/// <summary>
		/// Asks the service whether the named file exists online. COM failures are traced and
		/// rethrown as a generic Exception.
		/// </summary>
		internal static async Task<bool> IsFileExistOnline(string fileName)
        {
            bool fileExist = false;
            await QueuedTask.Run(() =>
            {
                try
                {
                    //setting the last parameter(context) to Pro to support Productized GPServer polling for sharing activities
                    fileExist = SharingService.DoesFileExistOnline(fileName);
                }
                catch (COMException ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex);
                    //Invalid Connection
                    throw new Exception("IsFileExistOnline() - Failed to gather connections");
                }
                return fileExist;
            });
            return fileExist;
        }

        /// <summary>
        /// Reports whether an ArcGIS Online connection exists; the connection text from the ref
        /// argument is discarded.
        /// </summary>
        internal static async Task<bool> IsConnectedToAGO()
        {
            bool isConnectedToAGO = false;
            await QueuedTask.Run(() =>
            {
                try
                {
                    // Report all 
                    string connectionInfo = "";
                    //setting the last parameter(context) to Pro to support Productized GPServer polling for sharing activities
                    isConnectedToAGO = SharingService.IsConnectedToAGO("", ref connectionInfo);
                }
                catch (COMException ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex);
                    //No Connection Information
                    throw new Exception("IsConnectedToAGO() - Failed to get connection state");
                }
                return isConnectedToAGO;
            });
            return isConnectedToAGO;
        }

        /// <summary>
        /// Returns a pair: whether the name is in use, and whether the existing item is in the
        /// recycle bin. A blank name returns (false, false) without calling the service.
        /// </summary>
        internal static async Task<Tuple<bool, bool>> IsServiceNameInUseAsync(int repositoryID, string connectionID, string serviceName, string serviceType, bool localCache = false, Progressor progressor = null)
        {
			bool isServiceNameInUse = false;
			bool isInRecycleBin = false;
			if (String.IsNullOrWhiteSpace(serviceName))
                return new Tuple<bool, bool>(false, false);

			return await QueuedTask.Run(() =>
            {
                try
                {
                    // Report all 
                    //setting the last parameter(context) to Pro to support Productized GPServer polling for sharing activities
                    isServiceNameInUse = SharingService.IsServiceNameInUse(repositoryID, connectionID, serviceName, serviceType, localCache, ref isInRecycleBin);
                }
                catch (COMException ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex);
                    //No Connection Information
                    throw new Exception("IsServiceNameInUseAsync() - Failed to check service name");
                }
                return new Tuple<bool, bool>(isServiceNameInUse, isInRecycleBin);
            },progressor);
        }

		/// <summary>
		/// Queries the service for suggest support of the named item at the path. COM failures are
		/// rethrown as a generic Exception.
		/// </summary>
		internal static async Task<bool> IsSuggestSupportedAsync(string path, string name, Progressor progressor)
        {
            bool isSuggestSupported = false;
            await QueuedTask.Run(() =>
            {
                try
                {
                    isSuggestSupported = SharingService.IsSuggestSupported(path, name);
                }
                catch (COMException ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex);
                    throw new Exception("IsSuggestSupportedAsync() - Failed to check service name");
                }
                return isSuggestSupported;
            },progressor);
            return isSuggestSupported;
        }

		/// <summary>
		/// Returns the server type string for the connection, with the same COM failure handling.
		/// </summary>
		internal static async Task<string> GetServerTypeAsync(int repositoryID, string connectionID, Progressor progressor)
        {
            return await QueuedTask.Run(() =>
            {
                try
                {
                    return SharingService.GetServerType(repositoryID, connectionID);
                }
                catch (COMException ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex);
                    throw new Exception("GetServerTypeAsync() - Failed to check service name");
                }
            },progressor);
        }

		/// <summary>
		/// The one-slot array is only a placeholder; the service result replaces it, or the call
		/// throws.
		/// </summary>
		internal static async Task<string[]> GetClustersAsync(int repositoryID, string connectionID, Progressor progressor)
        {
            string[] clusters = new string[1];
            await QueuedTask.Run(() =>
            {
                try
                {
                    clusters = SharingService.GetClusters(repositoryID, connectionID);
                }
                catch (COMException ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex);
                    throw new Exception("GetClustersAsync() - Failed to check service name");
                }
                return clusters;
            },progressor);
            return clusters;
        }

        /// <summary>
        /// The service array must hold at least four entries, which become the four tuple parts in
        /// order. Fewer entries throw IndexOutOfRangeException when the tuple is built after the
        /// await.
        /// </summary>
        internal static async Task<Tuple<string, string, string, string>> GetGeocodePropsAsync(int repositoryID, string connectionID, SharingInfo sharingInfo, string path, string name, Progressor progressor)
        {
            string[] geocodeProps = new string[1];
            await QueuedTask.Run(() =>
            {
                try
                {
                    geocodeProps = SharingService.GetGeocodeProps(repositoryID, connectionID, ref sharingInfo, path, name);
                }
                catch (COMException ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex);
                    throw new Exception("GetGeocodePropsAsync() - Failed to check service name");
                }
                return new Tuple<string, string, string, string>(geocodeProps[0], geocodeProps[1], geocodeProps[2], geocodeProps[3]);
            },progressor);
            return new Tuple<string, string, string, string>(geocodeProps[0], geocodeProps[1], geocodeProps[2], geocodeProps[3]);
        }

		/// <summary>
		/// Asks the server whether a service of the given item type and name exists in the folder.
		/// The repository ID is included so that name uniqueness can be checked against it.
		/// </summary>
		internal static Task<bool> GetServiceExistsAsync(int repositoryID, string connectionID, int serverItemType, string serviceName, string folderName, Progressor progressor)
		{
			return QueuedTask.Run(() =>
			{
				// May 2020 -- repositoryID is needed to check service name uniqueness when using new GP service (we will not proceed to another 5 seconds wait time in the non unique scenario)
				bool bResult = false;
				try
				{
					bResult = SharingService.GetServiceExists(repositoryID, connectionID, serverItemType, serviceName, folderName);
				}
				catch (COMException ex)
				{
					System.Diagnostics.Trace.WriteLine(ex);
					throw new Exception("GetServiceExistsAsync() - Failed to execute method");
				}
				return bResult;
			}, progressor);
		}

        /// <summary>
        /// Lists server items as comma-separated strings with seven fields: name, title, folder,
        /// type label, item ID, create date and access. A string with fewer fields throws
        /// IndexOutOfRangeException, which is not caught here. A null list yields an empty result.
        /// </summary>
        internal static Task<List<ServerItem>> GetServerItemsAsync(int repositoryID, string connectionID, int serverItemTypes, string serviceSubType, string folderName, Progressor progressor, bool useCache)
        {
            return QueuedTask.Run(() =>
            {
                List<ServerItem> ServerItems = new List<ServerItem>();

                try
                {
					//setting the last parameter(context) to Pro to support Productized GPServer polling for sharing activities
                    string[] serverItems = SharingService.GetServerItems(repositoryID, connectionID, serverItemTypes, folderName, useCache);
                    if (serverItems != null)
                    {
                        foreach (string serverItem in serverItems)
                        {
                            string[] arrItem = serverItem.Split(',');
                            // The type comes from the label and the item name, as in
                            // GetServerItemTypeFromString. The service subtype is always stored as
                            // empty.
                            ServerItems.Add(new ServerItem(arrItem[0], arrItem[1], arrItem[2], (int)GetServerItemTypeFromString(arrItem[3], arrItem[0]), "", arrItem[4], arrItem[5], arrItem[6]));
                        }
                    }

                }
                catch (COMException ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex);
                    throw new Exception("GetServerItemsAsync() - Failed to gather service items");
                }
                return ServerItems;
            },progressor);
        }

        /// <summary>
        /// Plain data holder for one server item, matching the seven listed fields plus a subtype.
        /// It serves both as a parsed result and as the search filter in DoesServerItemExistAsync
        /// and GetUniqueNameAsync.
        /// </summary>
        internal class ServerItem
        {
            public ServerItem(string name = "", string title = "", string folder = "",
                                int itemType = (int)eServerItemType.Unknown,	// Service Type
                                string serviceSubType = "",							// OGC WFS, OGC WMS, or OGC WMTS from a KML item
                                string itemID = "", string createDate = "", string accessAndSecurity = "")
            {
                _name = name;
                _title = title;
                _folder = folder;
                _itemType = itemType;
                _serviceSubType = serviceSubType;
                _itemID = itemID;
                _createDate = createDate;
                _accessAndSecurity = accessAndSecurity;
            }

            public string _name;
            public string _title;
            public string _folder;
            public int _itemType;  // eServerItemType
            public string _serviceSubType; // for EnterpriseserviceURLs(MapService): eSVCServiceType.MapServer, eSVCServiceType.KMLServer,  eSVCServiceType.eSVCServiceTypeLeastCostPath		
            public string _itemID;  // e.g. Used in reading the original config file
            public string _createDate;
            public string _accessAndSecurity;
        }

		/// <summary>
		/// Uses the current connection ID and the project ID, or 0 without a project, and always
		/// bypasses the cache.
		/// </summary>
		async Task<string> ISharingModule.GetUniqueNameAsync(string rootName, string folder, int itemType)
		{
			int managerID = GetServerConnectionID();
			ServerItem serverItem = new ServerItem(rootName, "", folder, itemType, "", "", "", "");
			return await GetUniqueNameAsync((Project.Current != null) ? Project.Current.GetID() : 0, managerID.ToString(), serverItem, Progressor.None, false);
		}

        /// <summary>
        /// Finds a name not used by items of the same type in the folder by trying rootName plus 1
        /// up to 65535, comparing case-insensitively against each item's first field. The root name
        /// is returned unchanged if the list is null or every suffix is taken.
        /// </summary>
        internal static Task<string> GetUniqueNameAsync(int repositoryID, string connectionID, ServerItem serverItem, Progressor progressor, bool useCache)
        {
            return QueuedTask.Run(() =>
            {
                string uniqueName = serverItem._name;
                try
                {
					// Page through Server items and find non-conflicting item name
                    string[] serverItems = SharingService.GetServerItems(repositoryID, connectionID, serverItem._itemType, serverItem._folder, useCache);
                    if (serverItems != null)
                    {
                        // For example, with root "Map" and existing items "map1" and "MAP2", the
                        // loop rejects Map1 and Map2 and returns "Map3". An unused root is still
                        // given a suffix, so "Map" with no items returns "Map1".
                        for (int nIndex = 1; nIndex < 65536; ++nIndex)
                        {
                            string name = serverItem._name + nIndex.ToString();
                            bool match = false;
                            foreach (string currentServerItem in serverItems)
                            {
                                string[] arrItem = currentServerItem.Split(',');
                                if (name.ToLower() == arrItem[0].ToLower())
                                {
                                    match = true;
                                    break;
                                }
                            }
                            if (!match)
                            {
                                uniqueName = name;
                                break;
                            }
                        }
                    }

                }
                catch (COMException ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex);
                    throw new Exception("GetUniqueNameAsync() - Error while analysing existing items on the server for discovering a unique new name");
                }
                return uniqueName;
            },progressor);
        }

        async Task<bool> ISharingModule.DoesServerItemExistAsync(string name, string title, string folder, int itemType, string serviceSubType, string itemID, string createDate, string accessAndSecurity)
        {
            int managerID = GetServerConnectionID();
            ServerItem serverItem = new ServerItem(name, title, folder, itemType, serviceSubType, itemID, createDate, accessAndSecurity);
            return await DoesServerItemExistAsync((Project.Current != null) ? Project.Current.GetID() : 0, managerID.ToString(), serverItem, Progressor.None, false);
        }

        /// <summary>
        /// Returns true if any listed item matches every field set on the filter. Empty name,
        /// title, item ID, create date and access fields act as wildcards, a folder of "_AllFiles_"
        /// matches any folder, and an Unknown type matches any type. Comparisons ignore case.
        /// </summary>
        internal static Task<bool> DoesServerItemExistAsync(int repositoryID, string connectionID, ServerItem serverItem, Progressor progressor = null, bool useCache = false)
        {
			// Metadata needs to check for uniqueness of "Name, (Title)?, CreateDate, Item ID and Folder" before deleting
			// Publishing server treats it as "Name and Folder" 
			return QueuedTask.Run(() =>
            {
				bool bExist = false;
                try
                {
					//setting the last parameter(context) to Pro to support Productized GPServer polling for sharing activities
                    string[] serverItems = SharingService.GetServerItems(repositoryID, connectionID, serverItem._itemType, serverItem._folder, useCache);
                    if (serverItems != null)
                    {
                        foreach (string currentServerItem in serverItems)
                        {
                            string[] arrItem = currentServerItem.Split(',');
							// Type is tested first, so later fields are compared only for items of
							// the requested type.
							if (serverItem._itemType == (int)eServerItemType.Unknown || serverItem._itemType == (int)GetServerItemTypeFromString(arrItem[3], arrItem[0]))
							{
								// Possible deleting file
								if (String.IsNullOrEmpty(serverItem._name) || String.Compare(serverItem._name.ToLower(), arrItem[0].ToLower()) == 0)
								{
									// Possible Title Change 
									if (String.IsNullOrEmpty(serverItem._title) || (String.Compare(serverItem._title.ToLower(), arrItem[1].ToLower()) == 0))
									{
										// new folder name change
										if ((serverItem._folder == "_AllFiles_") || (String.Compare(serverItem._folder.ToLower(), arrItem[2].ToLower()) == 0))
										{
											// Server item... need to check against item_id so we don't remove the related item_id by accident, esp when using new gp jobs tool
											if (String.IsNullOrEmpty(serverItem._itemID) || (String.Compare(serverItem._itemID.ToLower(), arrItem[4].ToLower()) == 0))
											{
												// Item create date mostly used by service item
												if (String.IsNullOrEmpty(serverItem._createDate) || (String.Compare(serverItem._createDate.ToLower(), arrItem[5].ToLower()) == 0))
												{
													// File access
													if (String.IsNullOrEmpty(serverItem._accessAndSecurity) || (String.Compare(serverItem._accessAndSecurity.ToLower(), arrItem[6].ToLower()) == 0))
													{
														bExist = true;
														break;
													}
												}
											}
										}
									}
								}
							}
                        }
					}

                }
                catch (COMException ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex);
                    throw new Exception("DoesServerItemExistAsync() - Error while analysing existing items on the server");
                }
                return bExist;
            },progressor);
        }

        /// <summary>
        /// Runs on the thread pool rather than the queued task. Every exception becomes false.
        /// </summary>
        internal static Task<bool> DoesWebItemExistAsync(string name, string folder, string itemType)
        {
            return Task.Run(() =>
            {
                bool bExist = false;
                try
                {
                    bExist = SharingService.IsWebItemExisted(name, folder, itemType);
                }
                catch { }
                return bExist;
			});
        }

		/// <summary>
		/// Returns whether the layer is supported for the service type and whether it is supported
		/// as a feature service layer. A connectionID of -1 means the current connection. COM
		/// failures are rethrown as a generic Exception.
		/// </summary>
		internal static async Task<Tuple<bool, bool>> IsSupportedLayerAsync(int repositoryID, string mapPath, string layerPath, eSVCServiceType serviceType, Progressor progressor = null, bool isFeatureServiceEnabled = false, string offlineSDVersion = "", int connectionID = -1)
        {
            bool isSupportedLayer = false;
            bool isFeatureServiceSupportedLayer = false;
            await QueuedTask.Run(() =>
            {
                try
                {
                    //setting the last parameter(context) to Pro to support Productized GPServer polling for sharing activities
                    isSupportedLayer = SharingService.IsSupportedLayer(repositoryID, (connectionID == -1) ? GetServerConnectionID().ToString() : connectionID.ToString(), mapPath, layerPath, offlineSDVersion, serviceType, isFeatureServiceEnabled, out isFeatureServiceSupportedLayer);
                }
                catch (COMException ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex);
                    throw new Exception("IsSupportedLayerAsync() - Failed to check supported layer");
                }
                return new Tuple<bool, bool>(isSupportedLayer, isFeatureServiceSupportedLayer);
            },progressor);
            return new Tuple<bool, bool>(isSupportedLayer, isFeatureServiceSupportedLayer);
        }

		/// <summary>
		/// Checks whether the layer can go into a web map or web scene. The true default is
		/// returned only if the call completes; COM failures are rethrown.
		/// </summary>
		internal static async Task<bool> IsWebMapSupportedLayerAsync(int repositoryID, string mapPath, string layerPath, bool isWebScene, bool isViewingModeGlobalScene,  Progressor progressor = null)
        {
            bool isWebmapSupportedLayer = true;
            await QueuedTask.Run(() =>
            {
                try
                {
                    //setting the last parameter(context) to Pro to support Productized GPServer polling for sharing activities
                    isWebmapSupportedLayer = SharingService.IsWebMapSupportedLayer(repositoryID, mapPath, layerPath, isWebScene, isViewingModeGlobalScene);
                }
                catch (COMException ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex);
                    throw new Exception("IsWebMapSupportedLayerAsync() - Failed to check webmap supported layer");
                }
                return isWebmapSupportedLayer;
            },progressor);
            return isWebmapSupportedLayer;
        }

        /// <summary>
        /// Returns the service's feature count for the layer, or throws a generic Exception on a
        /// COM failure.
        /// </summary>
        internal static async Task<int> GetFeatureCountAsync(int repositoryID, string layerPath, Progressor progressor)
        {
            int featureCount = 0;
            await QueuedTask.Run(() =>
            {
                try
                {
					//setting the last parameter(context) to Pro to support Productized GPServer polling for sharing activities
                    featureCount = SharingService.GetFeatureCount(repositoryID, layerPath);
                }
                catch (COMException ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex);
                    throw new Exception("GetFeatureCountAsync() - Failed to check layer feature count");
                }
                return featureCount;
            },progressor);
            return featureCount;
        }

		/// <summary>
		/// The assessment comes back through the out argument as an untyped object that the caller
		/// must interpret.
		/// </summary>
		internal static async Task<object> PreAssessMapAsync(int repositoryID, string mapPath, Progressor progressor)
        {
            object resultObject = null;
            await QueuedTask.Run(() =>
            {
                try
                {
					//setting the last parameter(context) to Pro to support Productized GPServer polling for sharing activities
                    SharingService.PreAssessMap(repositoryID, mapPath, out resultObject);
                    return resultObject;
                }
                catch (COMException ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex);
                    throw new Exception("PreAssessMapAsync() - Failed to pre assess map layers");
                }
            },progressor);
            return resultObject;
        }


		/// <summary>
		/// Lets the service decide whether the estimated tile count and size warrant an ArcGIS
		/// Online credit warning.
		/// </summary>
		internal static async Task<bool> DoesShowAGOCreditWarningAsync(long estimatedTileCount, long estimatedTileSizeInMB, Progressor progressor)
        {
            bool showWarning = false;
            await QueuedTask.Run(() =>
            {
                try
                {
                    //setting the last parameter(context) to Pro to support Productized GPServer polling for sharing activities
                    showWarning = SharingService.DoesShowAGOCreditWarning(estimatedTileCount,estimatedTileSizeInMB);
                }
                catch (COMException ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex);
                    throw new Exception("DoesShowAGOCreditWarningAsync() - Failed to check tile count warning");
                }
                return;
            },progressor);
            return showWarning;
        }

		/// <summary>
		/// Resolves a connection ID from a URL, optionally limited to servers. It returns -1 only
		/// if the service returns it; COM failures throw.
		/// </summary>
		internal static async Task<int> GetConnectionIDFromURL(string url, bool bServerOnly)
        {
            int connectionID = -1;
			await QueuedTask.Run(() =>
			{
				try
				{
					connectionID = SharingService.GetConnectionIDFromURL(url, bServerOnly);
				}
				catch (COMException)
				{
					throw new Exception("GetConnectionIDFromURL(...): Failed to fetch value");
				}
			});
			return connectionID;
		}

		/// <summary>
		/// Adds a standalone server connection. Any exception leaves the ID at -1. The resulting
		/// ID, including -1, becomes the current connection ID, and it is returned with the filled
		/// info.
		/// </summary>
		internal static async Task<Tuple<int, ItemInfoValueBasic>> AddStandaloneServerConnection(string targetServer)
		{
			int connectionID = -1;
			ItemInfoValueBasic itemInfoValueBasic = new ItemInfoValueBasic();
			await QueuedTask.Run(() =>
			{
				try
				{
					connectionID = SharingService.AddStandaloneServerConnection(targetServer, ref itemInfoValueBasic);
				}
				catch (Exception) { }
			});
			await SharingModule.SetServerConnectionID(connectionID);
			return new Tuple<int, ItemInfoValueBasic>(connectionID, itemInfoValueBasic);
		}

		/// <summary>
		/// Returns the locator publishing support text for the .ags file, or an empty string if the
		/// call throws.
		/// </summary>
		internal static async Task<string> GetLocatorPublishingServerSupportAsync(string agsFilePath)
		{
            string serverSupport = string.Empty;
			await QueuedTask.Run(() =>
			{
				try
				{
					serverSupport = SharingService.GetAGSPublishLocatorSupport(agsFilePath);
				}
				catch (Exception) { }
			});
			return serverSupport;
		}

		/// <summary>
		/// Returns success plus an error message. A thrown exception gives false, with the
		/// exception message or, when that is empty, a generic resource string.
		/// </summary>
		internal static async Task<Tuple<bool, string>> RegisterSharedDataStore(int repositoryID, int connectionID, bool registeringDatabase, string datastoreName, string connectionString)
        {
            bool result = false;
            string errorMessage = "";
            await QueuedTask.Run(() => {

                try
                {
                    SharingService.RegisterSharedDataStore(repositoryID, connectionID, registeringDatabase, datastoreName, connectionString, ref result, ref errorMessage);
                }
                catch (Exception ex)
                {
                    result = false;
                    if ((ex.Message != null) && (ex.Message.Length > 0))
                        errorMessage = ex.Message;
                    else
                        errorMessage = Properties.Resources.RegisterSharedDatastoreGenericFailure;
				}
            });
            return new Tuple<bool, string>(result, errorMessage);
        }

		/// <summary>
		/// Any exception is reported as false.
		/// </summary>
		internal static async Task<bool> IsGlobalSceneDefaultWGS84Async(int repositoryID, string mapPath)
        {
            bool defaultWGS84 = false;
            await QueuedTask.Run(() =>
            {
                try
                {
                    defaultWGS84 = SharingService.IsGlobalSceneDefaultWGS84(repositoryID, mapPath);
                }
                catch (Exception)
                {
                    defaultWGS84 = false;
                }
            });
            return defaultWGS84;
        }

        /// <summary>
        /// Same pattern: true only when the service confirms a basemap.
        /// </summary>
        internal static async Task<bool> IsMapHasBaseMapAsync(int repositoryID, string mapPath)
        {
            bool hasBaseMap = false;
            await QueuedTask.Run(() =>
            {
                try
                {
                    hasBaseMap = SharingService.IsMapHasBaseMap(repositoryID, mapPath);
                }
                catch (Exception)
                {
                    hasBaseMap = false;
                }
            });
            return hasBaseMap;
        }

        /// <summary>
        /// The tuple order is paths, data mosaics, existing services, which differs from the
        /// service's out argument order. After a failure, all three are null.
        /// </summary>
        internal static async Task<Tuple<string[], string[], string[]>> GetGroundElevationSourceLocalDataAync(int repositoryID, string mapPath)
        {
            string[] paths = null;
            string[] dataMosaics = null;
            string[] exitingServices = null;
            await QueuedTask.Run(() =>
            {
                try
                {
                    paths = SharingService.GetGroundElevationSourceLocalData(repositoryID, mapPath, out exitingServices, out dataMosaics); 
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex);
                }
            });
            return new Tuple<string[], string[], string[]>(paths, dataMosaics, exitingServices);
        }

		/// <summary>
		/// Returns the layer name and scheme file, or ("", "") when the service reports no scheme
		/// or throws.
		/// </summary>
		internal static async Task<Tuple<string, string>> GetSceneDefaultTilingSchemeFileAsync(int repositoryID, string mapPath, bool createFile = true, bool checkBasemapOnly = false)
		{
			string layerName = "";
			string defaultSchemeFile = "";
			bool hasTilingScheme = false;
			await QueuedTask.Run(() =>
			{
				try
				{
					hasTilingScheme = SharingService.GetSceneDefaultTilingSchemeFile(repositoryID, mapPath, checkBasemapOnly, createFile, out layerName, out defaultSchemeFile);
				}
				catch (Exception ex)
				{
					System.Diagnostics.Trace.WriteLine(ex);
				}
			});
			return (hasTilingScheme == true) ? new Tuple<string, string>(layerName, defaultSchemeFile) : new Tuple<string, string>("", "");
		}

        /// <summary>
        /// Same contract as the scene variant, for link charts.
        /// </summary>
        internal static async Task<Tuple<string, string>> GetLinkChartDefaultTilingSchemeFileAsync(int repositoryID, string mapPath, bool createFile = true, bool checkBasemapOnly = false)
        {
            string layerName = "";
            string defaultSchemeFile = "";
            bool hasTilingScheme = false;
            await QueuedTask.Run(() =>
            {
                try
                {
                    hasTilingScheme = SharingService.GetLinkChartDefaultTilingSchemeFile(repositoryID, mapPath, checkBasemapOnly, createFile, out layerName, out defaultSchemeFile);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex);
                }
            });
            return (hasTilingScheme == true) ? new Tuple<string, string>(layerName, defaultSchemeFile) : new Tuple<string, string>("", "");
        }
        #endregion

        #region API For New GPServer Jobs 
            /// <summary>
            /// Returns an error code and XML. The code is 0 on success; on a COMException it is the
            /// HResult and the XML stays empty.
            /// </summary>
            internal static async Task<Tuple<int, string>> InitTaskToolboxAsync(int repositoryID, string historyItem)
		{
			string xml = string.Empty;
			int code = 0;
			await QueuedTask.Run(() =>
			{
				try
				{
					xml = SharingService.InitTaskToolbox(repositoryID, historyItem);
				}
				catch (COMException ex)
				{
					code = ex.HResult;
					System.Diagnostics.Trace.WriteLine(ex);
				}
			});
			return new Tuple<int, string>(code, xml);
		}
		/// <summary>
		/// Same code and XML contract as InitTaskToolboxAsync, for a tool path with no history
		/// item.
		/// </summary>
		internal static async Task<Tuple<int, string>> InitTaskToolboxNonHistoryAsync(string toolPath)
		{
			string xml = string.Empty;
			int code = 0;
			await QueuedTask.Run(() =>
			{
				try
				{
					xml = SharingService.InitTaskToolboxNonHistory(toolPath);
				}
				catch (COMException ex)
				{
					code = ex.HResult;
					System.Diagnostics.Trace.WriteLine(ex);
				}
			});
			return new Tuple<int, string>(code, xml);
		}

		/// <summary>
		/// Uses ErrorCode instead of HResult, and keeps 0 if the exception reports 0.
		/// </summary>
		internal static async Task<Tuple<int, string>> InitTaskAsync(int repositoryID, string toolboxPath, string historyItem)
		{
			string xml = string.Empty;
			int code = 0;
			await QueuedTask.Run(() =>
			{
				try
				{
					xml = SharingService.InitTask(repositoryID, toolboxPath, historyItem);
				}
				catch (COMException ex)
				{
                    if (ex.ErrorCode != 0)
                    {
                        code = ex.ErrorCode;
                    }

					System.Diagnostics.Trace.WriteLine(ex);
				}
			});
			return new Tuple<int, string>(code, xml);
		}
        /// <summary>
        /// Same error code handling as InitTaskAsync, for a tool outside history.
        /// </summary>
        internal static async Task<Tuple<int, string>> InitTaskNonHistoryAsync(string toolPath, string taskToolboxPath)
        {
            string xml = string.Empty;
            int code = 0;
			await QueuedTask.Run(() =>
			{
				try
				{
					xml = SharingService.InitTaskNonHistory(toolPath, taskToolboxPath);
				}
				catch (COMException ex)
				{
                    if (ex.ErrorCode != 0)
                    {
                        code = ex.ErrorCode;
                    }

					System.Diagnostics.Trace.WriteLine(ex);
				}
			});
			return new Tuple<int, string>(code, xml);
		}

		/// <summary>
		/// Runs on the caller's thread without a queued task or a catch, so service exceptions
		/// reach the caller.
		/// </summary>
		internal static string UpdateTasks(int repositoryID, string toolboxPath, string updates, bool usingAsync, double serverVersion, SharingInfo sharingInfo)
		{
			return SharingService.UpdateTasks(repositoryID, toolboxPath, updates, usingAsync, serverVersion, ref sharingInfo);
		}

		/// <summary>
		/// Checks the calling thread before the service call. COM failures are traced and reported
		/// as false.
		/// </summary>
		internal static bool RemoveTask(int repositoryID, string toolboxPath, string historyItem)
		{
            Interop.ThrowOnWrongThread();
            try
			{
				return SharingService.RemoveTask(repositoryID, toolboxPath, historyItem);
			}
			catch (COMException ex)
			{
				System.Diagnostics.Trace.WriteLine(ex);
				return false;
			}
		}

		/// <summary>
		/// -1 when no project is open.
		/// </summary>
		internal static int CurrentProjectID => Project.Current?.GetID() ?? -1;

		/// <summary>
		/// Uses the current project's ID. A COM failure gives "".
		/// </summary>
		internal static Task<string> QueryTask(string taskPath)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					return SharingService.QueryTask(CurrentProjectID, taskPath);
				}
				catch (COMException ex)
				{
					System.Diagnostics.Trace.WriteLine(ex);
					return "";
				}
			});
		}

		/// <summary>
		/// Has the same thread check and false-on-COM-failure contract as RemoveTask.
		/// </summary>
		internal static bool ShareTaskItem(string itemID, bool bWithEveryone, bool bWithOrganization, string groups, string[] selectedCategories)
		{
            Interop.ThrowOnWrongThread();
            try
			{
				return SharingService.ShareTaskItem(itemID, bWithEveryone, bWithOrganization, groups, selectedCategories);
			}
			catch (COMException ex)
			{
				System.Diagnostics.Trace.WriteLine(ex);
				return false;
			}
		}
		#endregion


		#region 2.x

		// 7/24 new for cli check as well
		internal static async Task<bool> IsKMLOrVectorTileLayerDatasourceLocal(int repositoryID, string mapPath, string layerPath)
		{
			// Any exception leaves the result at false, which reports the data as not local.
			bool isLocalData = false;
			await QueuedTask.Run(() =>
			{
				try
				{                        
					isLocalData = SharingService.IsKMLOrVectorTileLayerDatasourceLocal(repositoryID, mapPath, layerPath);
				}
				catch (Exception ex)
				{
					System.Diagnostics.Trace.WriteLine(ex);
				}
			});
			return isLocalData;
		}

		/// <summary>
		/// Returns the tiling scheme file of the existing service item, or "" when there is none or
		/// the call throws.
		/// </summary>
		internal static async Task<string> GetExistingServiceTilingSchemeFileAsync(ESRI.ArcGIS.ItemIndex.ItemInfoValue iiv)
		{
			string tilingSchemeFile = "";
			bool hasTilingScheme = false;
			await QueuedTask.Run(() =>
			{
				try
				{
					hasTilingScheme = SharingService.GetExistingServiceTilingSchemeFile(ref iiv, out tilingSchemeFile);

				}
				catch (Exception ex)
				{
					hasTilingScheme = false;
					System.Diagnostics.Trace.WriteLine(ex);
				}
			});
			return (hasTilingScheme == true) ? tilingSchemeFile : "";
		}

		/// <summary>
		/// Returns (file, name), the reverse of the out argument order. It returns null rather than
		/// empty strings when no scheme is found.
		/// </summary>
		internal static async Task<System.Tuple<string, string>> GetSuggestedTilingSchemeFileAsync(int repositoryID, string mapPath, string dataPath, eSVCServiceType serviceType)
        {
            string tilingSchemeFile = "";
            string tilingSchemeName = "";
            bool hasTilingScheme = false;
            await QueuedTask.Run(() =>
            {
                try
                {
                    hasTilingScheme = SharingService.GetSuggestedTilingSchemeFile(repositoryID, mapPath, dataPath, serviceType, out tilingSchemeName, out tilingSchemeFile);
                    
                }
                catch (Exception ex)
				{
                    hasTilingScheme = false;
					System.Diagnostics.Trace.WriteLine(ex);
                }
            });
            return (hasTilingScheme == true) ? new Tuple<string, string>(tilingSchemeFile, tilingSchemeName) : null;
        }

		/// <summary>
		/// Same null-on-missing contract and (file, name) order as the suggested-scheme helper.
		/// </summary>
		internal static async Task<System.Tuple<string, string>> GetBasemapTilingSchemeFileAsync(int repositoryID, string mapPath)
        {
            string tilingSchemeFile = "";
            string tilingSchemeName = "";
            bool hasTilingScheme = false;
            await QueuedTask.Run(() =>
            {
                try
                {
                    hasTilingScheme = SharingService.GetBasemapTilingSchemeFile(repositoryID, mapPath, out tilingSchemeName, out tilingSchemeFile);

                }
                catch (Exception ex)
                {
                    hasTilingScheme = false;
                    System.Diagnostics.Trace.WriteLine(ex);
                }
            });
            return (hasTilingScheme == true) ? new Tuple<string, string>(tilingSchemeFile, tilingSchemeName) : null;
		}

		/// <summary>
		/// Returns "" on any failure.
		/// </summary>
		internal static async Task<string> GetSceneServiceLayerSubTypeAsync(int repositoryID, string layerPath)
		{
			string subType = "";
			await QueuedTask.Run(() =>
			{
				try
				{
					subType = SharingService.GetSceneServiceLayerSubType(repositoryID, layerPath);
				}
				catch (Exception ex)
				{
					subType = "";
					System.Diagnostics.Trace.WriteLine(ex);
				}
			});
			return subType;
		}

		/// <summary>
		/// Blank input is returned as is, which may be null. A failed service call returns "".
		/// </summary>
		internal static async Task<string> GetDatabaseConnectionDisplayStringAsync(string sdeConnectionString)
		{
			return await QueuedTask.Run(() =>
			{
				if (String.IsNullOrWhiteSpace(sdeConnectionString))
					return sdeConnectionString;

				try
				{
					return SharingService.GetDatabaseConnectionDisplayString(sdeConnectionString);
				}
				catch (Exception ex)
				{
					System.Diagnostics.Trace.WriteLine(ex);
					return String.Empty;
				}
			});
		}

		/// <summary>
		/// Two blank strings count as the same and one blank as different; the service compares
		/// only when both are set. Failures give false.
		/// </summary>
		internal static async Task<bool> IsDatabaseConnectionStringSameAsync(string sdeConnectionStringA, string sdeConnectionStringB)
		{
			return await QueuedTask.Run(() =>
			{
				if (String.IsNullOrWhiteSpace(sdeConnectionStringA) && String.IsNullOrWhiteSpace(sdeConnectionStringB))
					return true;

				if (String.IsNullOrWhiteSpace(sdeConnectionStringA) || String.IsNullOrWhiteSpace(sdeConnectionStringB))
					return false;

				try
				{
					return SharingService.IsDatabaseConnectionStringSame(sdeConnectionStringA, sdeConnectionStringB);
				}
				catch (Exception ex)
				{
					System.Diagnostics.Trace.WriteLine(ex);
					return false;
				}
			});
		}

		/// <summary>
		/// Same blank-string rules, but the comparison is done by the data store sub-service.
		/// </summary>
		internal static async Task<bool> IsDocDBConnectionStringSameAsync(string sdeConnectionStringA, string sdeConnectionStringB)
		{
			return await QueuedTask.Run(() =>
			{
				if (String.IsNullOrWhiteSpace(sdeConnectionStringA) && String.IsNullOrWhiteSpace(sdeConnectionStringB))
					return true;

				if (String.IsNullOrWhiteSpace(sdeConnectionStringA) || String.IsNullOrWhiteSpace(sdeConnectionStringB))
					return false;

				try
				{
					return DataStoreManagerSubService.IsSameDocDbConnections(sdeConnectionStringA, sdeConnectionStringB);
				}
				catch (Exception ex)
				{
					System.Diagnostics.Trace.WriteLine(ex);
					return false;
				}
			});
		}

		/// <summary>
		/// Blank input is returned unchanged. The credential type is included in the display string
		/// by default.
		/// </summary>
		internal static async Task<string> GetCloudStoreConnectionDisplayStringAsync(string cloudConnectionString, bool withCredentialType = true)
		{
			return await QueuedTask.Run(() =>
			{
				if (String.IsNullOrWhiteSpace(cloudConnectionString))
					return cloudConnectionString;

				try
				{
					return DataStoreManagerSubService.GetCloudStoreConnectionDisplayString(cloudConnectionString, withCredentialType);
				}
				catch (Exception ex)
				{
					System.Diagnostics.Trace.WriteLine(ex);
					return String.Empty;
				}
			});
		}

		/// <summary>
		/// Returns the service result and the supportAll flag from the ref argument. Failures give
		/// (false, false).
		/// </summary>
		internal static async Task<Tuple<bool, bool>> Is3DLayerDataSupportByRef(int repositoryID, string layerPath, bool supportFGDB)
		{
			return await QueuedTask.Run(() =>
			{
				bool supportAll = false;
				try
				{
					bool result = SharingService.Is3DLayerDataSupportByRef(repositoryID, layerPath, supportFGDB, ref supportAll);
                    return Tuple.Create(result, supportAll);
				}
				catch (Exception ex)
				{
					System.Diagnostics.Trace.WriteLine(ex);
					return new Tuple<bool, bool> (false, false);
				}
			});
		}
        /// <summary>
        /// Returns the level-of-detail caching status text for the service, or "" on failure.
        /// </summary>
        internal static async Task<string> RetrieveCachingStatusAsync(int repositoryID, string connectionID, string serviceName, string serviceType)
        {
            string lodInfos = string.Empty;
            await QueuedTask.Run(() =>
            {
                try
                {
                    lodInfos = SharingService.RetrieveCachingStatus(repositoryID, connectionID, serviceName, serviceType);
                }
                catch (Exception ex)
                {
                    lodInfos = string.Empty;
                    System.Diagnostics.Trace.WriteLine(ex);
                }
                return lodInfos;
            });

            return lodInfos;
        }

		/// <summary>
		/// Returns whether the active user can update the item, and whether it exists. Tuple
		/// arguments are evaluated left to right, so itemExist is read only after the awaited call
		/// has set it. After a failure, it stays true.
		/// </summary>
		internal static async Task<Tuple<bool, bool>> CanActiveUserUpdateServiceItem(string itemID)
		{
			bool itemExist = true;
			return new Tuple<bool, bool>(
				await QueuedTask.Run(() =>
				{
					try
					{
						return SharingService.CanActiveUserUpdateServiceItem(itemID, out itemExist);
					}
					catch (Exception)
					{
						return false;
					}
				}), itemExist);
		}

		/// <summary>
		/// Ignores failures, including a closed project, and returns "".
		/// </summary>
		internal static async Task<string> GetWebItemIDFromURL(string dataURL)
		{
			return await QueuedTask.Run(() =>
			{
				// There is no guarantee that the user have the same connection when using GPHistory vs. the one chosen in the new tool wizard
				try
				{
					return SharingService.GetServiceItemIDFromData(Project.Current.GetID(), dataURL);
				}
				catch (Exception)
				{
					return "";
				}
			});
		}

		/// <summary>
		/// Same failure handling; returns the service's source URI or "".
		/// </summary>
		internal static async Task<string> GetMapSourceURIFromPath(string path)
		{
			return await QueuedTask.Run(() =>
			{
                try
                {
                    return SharingService.GetMapSourceURI(Project.Current.GetID(), path);
                }
				catch (Exception)
				{
					return "";
				}
			});
		}
		#endregion

		#region IServicesSync

		int ServiceContracts.ISharingSync.OnItemPublished(string sharingItemID)
		{
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
            }));
            return 0;
        }

        /// <summary>
        /// Service callback that can arrive on any thread. Off the UI thread, it calls itself again
        /// synchronously through the dispatcher, so the result is added to the observable
        /// collection on the UI thread. Without an active session, the result is dropped.
        /// </summary>
        void ServiceContracts.ISharingSync.OnAddAnalyzerRecord(AnalyzeResult result)
        {
            if (Application.Current.Dispatcher.CheckAccess() == false)
            {
                Application.Current.Dispatcher.Invoke(new Action<AnalyzeResult>(((ServiceContracts.ISharingSync)this).OnAddAnalyzerRecord), System.Windows.Threading.DispatcherPriority.Normal, result);
                return;
            }

            SharingSession activePage = GetActiveSharingSession();
            if (activePage == null)
                return;
            activePage.AnalyzeSession.AnalyzerResultsCollection.Add(result);
        }

        void ServiceContracts.ISharingSync.OnUpdateAnalyzerRecord(AnalyzeResult result)
        {
            if (Application.Current.Dispatcher.CheckAccess() == false)
            {
                Application.Current.Dispatcher.Invoke(new Action<AnalyzeResult>(((ServiceContracts.ISharingSync)this).OnUpdateAnalyzerRecord), System.Windows.Threading.DispatcherPriority.Normal, result);
                return;
            }

            SharingSession activePage = GetActiveSharingSession();
            if (activePage == null)
                return;
            // Replaces the record at its stored index. An index beyond the collection is ignored
            // rather than added.
            if (result.nIndex < activePage.AnalyzeSession.AnalyzerResultsCollection.Count)
                activePage.AnalyzeSession.AnalyzerResultsCollection[result.nIndex] = result;
        }

        void ServiceContracts.ISharingSync.OnAddPerformanceAnalyzerRecord(AnalyzeResult result)
        {
            if (Application.Current.Dispatcher.CheckAccess() == false)
            {
                Application.Current.Dispatcher.Invoke(new Action<AnalyzeResult>(((ServiceContracts.ISharingSync)this).OnAddPerformanceAnalyzerRecord), System.Windows.Threading.DispatcherPriority.Normal, result);
                return;
            }

			// A layer record needs at least two type entries. The second pair names the layer when
			// its type code is 1.
			if  (result.objectInfo.typeIDs == null || (result.objectInfo.typeIDs.Length < 2))
				return;

			string layerURI = string.Empty;
			if (result.objectInfo.types[1] == 1)
				layerURI = result.objectInfo.typeIDs[1];

			if (string.IsNullOrEmpty(layerURI))
				return;

			// active active tab - need to restrict by table tept so we don't add counts from the original call "onAddAnalyzerRecord" 
			if (MappingInternal.ActiveMapView == null)
                return;

            // The record goes to the performance pane only if that pane exists and a map view is
            // active, keyed by the view's ID.
            AnalyzePerformancePaneViewModel pane = FrameworkApplication.DockPaneManager.Find("esri_sharing_performanceAnalyzePane") as AnalyzePerformancePaneViewModel;
            if (pane == null)
                return;

            // string mapName, string layerName, AnalyzeResult result
            pane.AddPerformanceRecord(((ArcGIS.Desktop.Internal.Mapping.View)MappingInternal.ActiveMapView).ViewerID, layerURI, result);
        }
        #endregion

        #region IProgressSync
        /// <summary>
        /// Service progress text goes to the active progress source, if one is set.
        /// </summary>
        void ServiceContracts.IProgressSync.OnProgressMessage(string txt)
        {
            if (ActiveProgressSource == null)
                return;
            ActiveProgressSource.Message = txt;
        }

        void ServiceContracts.IProgressSync.OnProgressPos(int pos)
        {
            if (ActiveProgressSource == null)
                return;
            // The cast does not check range: a position of -1 becomes 4294967295.
            ActiveProgressSource.Value = (uint)pos;
        }
        #endregion

        #region IDataStoreManagerSync
        /// <summary>
        /// Forwards validation results to the Manage Data Stores pane only if the pane exists.
        /// </summary>
        void ServiceContracts.IDataStoreManagerSync.OnValidateDataStore(DataStoreItem dataStoreItem)
        {
            var pane = FrameworkApplication.DockPaneManager.Find("esri_sharing_manageDataStoresPane") as ManageDataStoresPaneViewModel;
            if (pane == null)
                return;

            pane.UpdateDataStoreStatus(dataStoreItem);
        }

        /// <summary>
        /// Same forwarding for portal data stores, with the server ID and error text.
        /// </summary>
        void ServiceContracts.IDataStoreManagerSync.OnValidatePortalDataStore(string serverId, DataStoreItem dataStoreItem, string errorMessage)
        {
            var pane = FrameworkApplication.DockPaneManager.Find("esri_sharing_manageDataStoresPane") as ManageDataStoresPaneViewModel;
            if (pane == null)
                return;

            pane.UpdatePortalDataStoreStatus(serverId, dataStoreItem, errorMessage);
        }
        #endregion
    }
	#endregion
}
