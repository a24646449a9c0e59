/*
 * Starts up and shuts down the desktop application object. The constructor sets up diagnostics
 * logging, migrates and checks per-user configuration, loads administrator settings, registers
 * this object with native code and builds the application state set. OnStartup then shows the main
 * window, checks the config file, waits for licensing and the update check, and calls
 * OnApplicationReady to finish initialization. Registry and administrator settings live in static
 * fields behind lazily creating accessors; the constructor fills them first so later readers get
 * the configured instances. File-system helpers copy, migrate, export and repair user
 * configuration, and most swallow their errors so startup goes on.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Media;
using System.Configuration;
using System.Runtime.CompilerServices;
using System.Windows.Interop;
using System.Drawing.Imaging;

using QuaneniaSoftware.Products.Docking;
using QuaneniaSoftware.Windows.Controls.Docking;
using QuaneniaSoftware.Windows.Controls.Docking.Serialization;

using QuaneniaSoftware.Windows;
using QuaneniaSoftware.Windows.Controls.Ribbon;

using System.Xml.Linq;
using System.Xml;

using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.StateManagement;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Ribbon;
using ArcGIS.Desktop.Internal.Framework.DAML;
using ArcGIS.Desktop.Internal.Framework.Shortcuts;

using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Toolbars;
using ArcGIS.Desktop.Framework.Registry;
using ArcGIS.Desktop.Framework.Wrappers;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Framework.Utilities;

using ArcGIS.Core.Events;

using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Core.Licensing;
using ArcGIS.Core.Data;
using Version = System.Version;

using ArcGIS.Desktop.Internal.Core;
using System.Reflection.Metadata;
using System.Text.Json;
using ArcGIS.Desktop.Internal.Framework.Diagnostics;
using System.Reflection.Metadata.Ecma335;
using System.Windows.Threading;

using UnsafeNativeMethods = ArcGIS.Desktop.Internal.Framework.Win32.UnsafeNativeMethods;

namespace ArcGIS.Desktop.Framework
{
	///<summary>
	///<para>The application object of a desktop application that uses the Framework.</para> 
	///</summary>
	public partial class FrameworkApplication : Application, IFrameworkMetrics, ISystemWarningHandler, IManagedHost
	{
		#region Private Members

		/// <summary>
		/// Win32 error code used as the process exit code by Terminate and TerminateAndRestart to
		/// report that a restart was requested.
		/// </summary>
		private const int ERROR_RESTART_APPLICATION = 0x000005BB;
		/// <summary>
		/// Message box style flags, combined for the native message box: exclamation icon plus
		/// bringing the box to the foreground.
		/// </summary>
		private const int MB_ICONEXCLAMATION = 0x00000030;
		private const int MB_SETFOREGROUND = 0x00010000;

		private string _name;
		private string _currentToolID;
		
		private object _lock = new object();
		private object _modulesLock = new object();
		private IEventAggregator _eventAggregator;
		private StateSet _stateSet;
		private StateSet _globalStateSet;
		private State _state;
		private Commands _commands;
        private Commands _originalCommands;
		private PaneCollection _panes;
		private DockPaneManager _dockPanes;
		private Dictionary<string, Contracts.Module> _modules;
		private Dictionary<string, CommandWrapper> _commandWrappers;
		private Dictionary<string, Record> _backstageRecords;
		private Dictionary<string, Record> _dockPaneSets;
		private Dictionary<string, DropHandlerRecord> _dropHandlerRecords;
		private Dictionary<string, DropHandler> _dropHandlerList;
		private SmartTimer _timer;
		private int _applicationStateVersion = -1;
        private int _paneStateVersion = -1;
		private string _lastActivePaneID;
		private bool _layoutRestored;
		private List<AddInEntry> _addIns;
		private string _localeName;
		private CustomizationRegistry _registry;
		private FlowDirection _flowDirection;
		private bool _isAppReady;
		private AppOperationManager _operations;
		private bool _highContrastMode;
		private DateTime _appReadyTime;
		/// <summary>
		/// Manual-reset event that starts unsignaled; once set it stays signaled for every waiter
		/// until reset.
		/// </summary>
		private ManualResetEvent _appReadyEvent = new ManualResetEvent(false);
		private int _startupDLLCount;
		private int _startupLocalDLLCount;
		private int _startupThreadCount;
		private long _startupMemoryUsage;
		private object _contextItem;
		private object _contextItemVM;
		private IntPtr _wpfWndHandle = IntPtr.Zero;
		private System.Windows.Controls.Button _closeButton;
		private List<string> _assemblyCacheFolders;
		private List<string> _toolboxCacheFolders;
		private List<string> _projectTemplateCacheFolders;

		private string _localAssemblyCachePath = string.Empty;
		private string _localToolboxCachePath = string.Empty;
		private string _localProjectTemplateCachePath = string.Empty;

		/// <summary>
		/// Owns nothing as created here; CheckForRunningInstance replaces it with a named mutex
		/// that is initially owned by this process.
		/// </summary>
		private Mutex _proRunning = new Mutex(false);
		private bool _layoutLoading;
		private UIElement _startPage;
		private DockSiteLayoutSerializer _layoutSerializer;

		private DockSiteLayoutSerializer _twlayoutSerializer;
		private DependencyObject _d = new DependencyObject();
		private Dictionary<string, long> _namedMetrics = new Dictionary<string, long>();
		private HashSet<string> _unlicensedProducts = new HashSet<string>();

		private ArcGIS.Desktop.Internal.Framework.FrameworkApplication.CreatePaneDelegate _createPaneDelegate;

		private ShortcutManager _shortcutManager = new ShortcutManager();
		private bool _adminCheckForUpdatesAtStarup = true;
		private bool _delayDPSynch;
		private UnhandledGUIExceptionHandler _GUIExceptionHandler = new UnhandledGUIExceptionHandler();
		private string _title;
		private string _subTitle;
		private ImageSource _titleBarImageSource;
		/// <summary>
		/// Maps each settings section name found in user.config to the names of its
		/// string-serialized settings; filled by ReadUserConfigFile.
		/// </summary>
		internal Dictionary<string, HashSet<string>> UserSettings = new Dictionary<string, HashSet<string>>();
		private ApplicationTheme? _theme;
		private int _notificationInterval = 60;
		private NotificationWindow _notificationWindow;
		private bool TwoInstances = false;

		private HashSet<CustomizationFilter> _customizationFilters;
		private Dictionary<string, Record> _productRecs;
		private Task _licenseTask;
		private HelpModel _helpModel;
		private IPersistModule _persistenceObject;
		private bool _dumpDAMLOnStartup = false;
		private ArcGIS.Desktop.Internal.Framework.DDE.DDEInterop _ddeInterop;

		/// <summary>
		/// While false, OnStartup does not run startup. It stores its arguments in
		/// _startUpEventArgs and sets _redoStartup instead.
		/// </summary>
		private bool _isStartupSafe = false;
		private StartupEventArgs _startUpEventArgs;
		private bool _redoStartup = false;
		private bool _disableModuleLoads = false;

		private List<QuaneniaSoftware.Windows.Controls.Docking.DocumentWindow> _notCreatedDocuments = new List<DocumentWindow>();
		private List<QuaneniaSoftware.Windows.Controls.Docking.ToolWindow> _notCreatedToolWindows = new List<ToolWindow>();
		private ContextMenuHelper _contextMenuHelper;
		private bool _initialMenuShortcutSetting;
		private AssemblyResolver _assemblyResolver;
		private List<QuickAccessItem> _defaultQAT;
		private RibbonMenuHelper _ribbonMenuHelper;
		private Dictionary<string, Record> _moduleRecs;
		private Toolbars.ToolbarManager _toolbarManager;
		private DirectoryInfo _installationDir;
		private SerialInvoker _serialInvoker;
		private XDocument _doc;
		private Mutex _addinCleanupMux;
		private Mutex _projectTemplateCacheCleanupMux;
		private Mutex _toolboxCacheCleanupMux;

		protected string _solutionName;
		private static bool? _testMode;
		private static int _lastStateVersion;
		private static bool _lastBackgroundBusyState;
		private static string _initialTWOnlyLayout;
		private static string _toolIDBeingActivated;
		private static string _toolIDBeingDeactivated;
		private static bool _toolActivationCanceled;
		private static Dictionary<string, string> _eueiRegions;
		private static ApplicationProperties _applicationProps;
		private OpenLicensingDlgDelegate _openLicenseDel;

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected TimeSpan _licenseAcquireTime;

		private Announcements.AnnouncementManager _announcementManager;

		[DllImport("DADFLib.dll")]
		[Obsolete()]
		public static extern void Spell_SetLanguage([MarshalAs(UnmanagedType.LPWStr)] string language);

		[DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
		private static extern ushort SetThreadUILanguage(ushort LangId);

		[DllImport("GraphicsDisplayInteraction.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal static extern void ShutdownGraphicsLifetime();

		[DllImport("UIFrameworkUtil.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern void BroadcastCancelExit();
		#endregion

		internal static EueiRegionEnum DefaultEueiRegion { get; set; }

		#region Protected Constructor

		/// <summary>
		/// Creates a new instance of the <see cref="FrameworkApplication"/> class.
		/// </summary>
		protected FrameworkApplication()
		{
			// Assigned directly so that RegSettings in the migration steps and AdminSettingsPath
			// below use this same instance instead of a lazily created one.
			_registrySettings = new RegistrySettings();

			_announcementManager = new Announcements.AnnouncementManager();

            // Workaround for https://github.com/dotnet/runtime/issues/29223
            AppContext.SetSwitch("Switch.System.Xml.AllowDefaultResolver", true);
			// destroy the obsolete user.config if its huge
			try
			{
				// Deletes the roaming user.config when it is over 10 * 1024 * 1024 = 10,485,760
				// bytes. Any failure to open or delete it is ignored so construction continues.
				FileInfo fi = new FileInfo(System.Configuration.ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoaming).FilePath);
				if (fi.Exists && fi.Length > 10 * 1024 * 1024 ) //10 MB
				{
					fi.Delete();
				}
			}
			catch
			{
			}

			// True when the command line contains /enablediagnostics; the flag is read again at
			// each use, so this copy serves the later failure log.
			bool enableDiagnostics = IsDiagnosticsEnabled;
			if(IsDiagnosticsEnabled)
			{
				Utilities.EventLog.Enable(true);

				// The level is everything after "/loglevel=", which is 10 characters long. So
				// "app.exe /loglevel=debug" gives "debug", but if any text follows the value no
				// branch matches and the log level is left unchanged.
				int pos = System.Environment.CommandLine.IndexOf("/loglevel=");

				if(pos >= 0)
				{ 
					string level = System.Environment.CommandLine.Substring(pos+10);
				
					if(level == "debug")
						Utilities.EventLog.EventLogSetLogLevel(Utilities.EventLog.EventType.Debug);
					else if(level == "information")
						Utilities.EventLog.EventLogSetLogLevel(Utilities.EventLog.EventType.Information);
					else if(level == "warning")
						Utilities.EventLog.EventLogSetLogLevel(Utilities.EventLog.EventType.Warning);
					else if (level == "error")
						Utilities.EventLog.EventLogSetLogLevel(Utilities.EventLog.EventType.Error);
				}

				Utilities.EventLog.Write(Utilities.EventLog.EventType.Information, "Application Startup", false);
			}

			// Both migrations run before administrator settings are loaded and before any user
			// setting is read, so the settings read later come from the migrated files.
			MigrateLocalUserConfig(); // V1.1 users:  Migrating user config to the roaming folder
			MigrateLatestUserConfig(); // From roaming folder of a prev version (user hasn't run pro after upgrade msi) => roaming folder of this version. 
			_adminSettings = new AdministratorSettings();
			_adminSettings.Initialize(_registrySettings.AdminSettingsPath);
			ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AdministratorSettings = _adminSettings;

			// When the native system-update check fails, the process ends here. Outside test mode,
			// a message box runs on a worker thread and Wait blocks until the user closes it, then
			// the process terminates with code 0. In test mode it terminates silently.
			if (!UnsafeNativeMethods.CheckForKB2533623())
			{
				if (enableDiagnostics)
					Utilities.EventLog.Write(Utilities.EventLog.EventType.Information, "KB2533623 check failed.  Startup aborted.", false);

				if (!TestMode)
				{
					string title = ArcGIS.Desktop.Framework.Properties.Resources.AppName;
					string message = ArcGIS.Desktop.Framework.Properties.Resources.KB2533623Error;
					Task.Run(() => 
					{
						UnsafeNativeMethods.MessageBoxW(IntPtr.Zero, message, title, MB_SETFOREGROUND | MB_ICONEXCLAMATION);
						UnsafeNativeMethods.TerminateProcess(UnsafeNativeMethods.GetCurrentProcess(), 0);
					}).Wait();
				}
				else
				{
					UnsafeNativeMethods.TerminateProcess(UnsafeNativeMethods.GetCurrentProcess(), 0);
				}
			}

			// Makes OnApplicationReady write the combined customization registry results after
			// initialization.
			if (System.Environment.CommandLine.Contains("/dumpcombineddaml"))
				_dumpDAMLOnStartup = true;

			// Registers this object with native code as the managed host and as the handler for
			// system warnings.
			UnsafeNativeMethods.RegisterManagedHost(this);
			UnsafeNativeMethods.RegisterSystemWarningHandler(this);

			_ddeInterop = new ArcGIS.Desktop.Internal.Framework.DDE.DDEInterop();

			// Stops HwndSource from taking focus while in menu mode, and stops the keyboard from
			// restoring focus automatically.
			HwndSource.DefaultAcquireHwndFocusInMenuMode = false;
			Keyboard.DefaultRestoreFocusMode = RestoreFocusMode.None;

			// For legacy code that checks this
			System.Environment.SetEnvironmentVariable("RunningInElraVo", "True");

			WriteInternetExplorerKey();

			UserExperienceImprovementLog.BeginLogging(string.Empty);

			Assembly assembly = Assembly.GetExecutingAssembly();

			_assemblyResolver = new AssemblyResolver(assembly.GetName().Version);

			// Published only after settings, native registration and the assembly resolver are set
			// up, so code that reads the current application sees a prepared instance.
			_this = this;

			// The scheduler is switched into test mode only when test mode is on; otherwise it
			// keeps its default.
			bool testMode = TestMode;
			if (testMode)
				FrameworkScheduler.SetTestMode(testMode);

			_addIns = new List<AddInEntry>();

			QuickAccessItems = new List<QuickAccessItem>();

			_assemblyCacheFolders = new List<string>();
			_toolboxCacheFolders = new List<string>();
			_projectTemplateCacheFolders = new List<string>();

			object ignored;
			// Native threading services are set up before the state set and the notification
			// manager that follow.
			UnsafeNativeMethods.ThreadingServicesInit(out ignored);

			_stateSet = new StateSet("Application");
			_state = new State(_stateSet);

			NotificationManager notificationManager = new NotificationManager();
			notificationManager.Init();

			_applicationProps = new ApplicationProperties();
			// _path ends as the customization file under the local application data folder.
			// GetCustomizationPath returns it and ExportCustomizations copies it.
			_path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			_path = System.IO.Path.Combine(_path, "Esri");
			_path = System.IO.Path.Combine(_path, "ArcGIS.Desktop.Config.daml");
			
		}

		private static bool IsDiagnosticsEnabled
		{
			get
			{
				return System.Environment.CommandLine.Contains("/enablediagnostics");
			}
		}

		private void UpdateQuaneniaStrings()
		{
			SR.SetCustomString(SRName.NextPane.ToString(), ArcGIS.Desktop.Framework.Properties.Resources.QuaneniaNextPane);
		}
		#endregion

		#region AppDomain admin setting
		private static AdministratorSettings _adminSettings;

		/// <summary>
		/// Creates a bare AdministratorSettings on first use if the constructor hasn't run yet. The
		/// constructor then replaces it with an instance initialized from the admin settings path.
		/// </summary>
		internal static AdministratorSettings AdministratorSettings
		{
			get
			{
				if (_adminSettings == null)
				{
					_adminSettings = new AdministratorSettings();
				}

				return _adminSettings;
			}
		}
		#endregion

		/// <summary>
		/// Ends the process at once, with no normal shutdown. When diagnostics are on, the native
		/// event log is closed first. If _restartRequred is set, ERROR_RESTART_APPLICATION replaces
		/// exitCode.
		/// </summary>
		internal static void Terminate(int exitCode)
		{
			if(IsDiagnosticsEnabled)
			{
				UnsafeNativeMethods.EventLogClose();
			}

			if(_restartRequred)
				UnsafeNativeMethods.TerminateProcess(UnsafeNativeMethods.GetCurrentProcess(), ERROR_RESTART_APPLICATION);
			else
				UnsafeNativeMethods.TerminateProcess(UnsafeNativeMethods.GetCurrentProcess(), (uint)exitCode);
		}
		internal static void TerminateAndRestart()
		{
			if (IsDiagnosticsEnabled)
			{
				UnsafeNativeMethods.EventLogClose();
			}

			UnsafeNativeMethods.TerminateProcess(UnsafeNativeMethods.GetCurrentProcess(), ERROR_RESTART_APPLICATION);
		}

		/// <summary>
		/// Runs at most once per user. The registry flag is written before any copying, so a copy
		/// that fails is never retried. If the roaming user.config already exists, nothing is
		/// copied. Otherwise the roaming app folder is removed (only when it holds no user.config),
		/// and the local app folder is copied over it.
		/// </summary>
		private void MigrateLocalUserConfig()
		{
			//
			//If we've already done that... exit.
			//
			if (RegSettings.IsUserConfigMovedToRoaming)
				return;

			Configuration config = System.Configuration.ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoaming);
			string roamingConfigPath = config.FilePath;

			RegSettings.WriteUserConfigMovedToRoaming(1);
			if (File.Exists(roamingConfigPath))
				return;

			DirectoryInfo di;
			di = Directory.GetParent(Path.GetDirectoryName(roamingConfigPath));
			//Delete the roaming folder if exists to avoid pollution from the old user.config in Roaming
			DeleteUserProfileFolder(roamingConfigPath);

			try
			{
				config = System.Configuration.ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
				DirectoryInfo localDi = Directory.GetParent(Path.GetDirectoryName(config.FilePath));
				if (localDi.Exists)
				{
					// The company folder above the target is created first so CopyDirectory can
					// create the app folder inside it.
					if (!Directory.Exists(di.Parent.FullName))
						Directory.CreateDirectory(di.Parent.FullName);
					CopyDirectory(localDi, di);
				}
			}
			catch
			{ }
		}

		/// <summary>
		/// Recursively copies every file and subfolder, overwriting files that already exist. It
		/// returns early when source and target are the same folder, compared without regard to
		/// case.
		/// </summary>
		private void CopyDirectory(DirectoryInfo source, DirectoryInfo target)
		{
			if (source.FullName.ToLower() == target.FullName.ToLower())
			{
				return;
			}

			// Check if the target directory exists, if not, create it.
			if (Directory.Exists(target.FullName) == false)
			{
				Directory.CreateDirectory(target.FullName);
			}

			// Copy each file into it's new directory.
			foreach (FileInfo fi in source.GetFiles())
			{
				fi.CopyTo(Path.Combine(target.ToString(), fi.Name), true);
			}

			// Copy each subdirectory using recursion.
			foreach (DirectoryInfo diSourceSubDir in source.GetDirectories())
			{
				DirectoryInfo nextTargetSubDir =
					target.CreateSubdirectory(diSourceSubDir.Name);
				CopyDirectory(diSourceSubDir, nextTargetSubDir);
			}
		}
		/// <summary>
		/// Takes a config file path and deletes the folder two levels up with all its content. For
		/// .../app/1.0/user.config that is .../app. It deletes only when no user.config exists
		/// anywhere beneath that folder, and it ignores errors.
		/// </summary>
		private void DeleteUserProfileFolder(string path)
		{
			DirectoryInfo di = Directory.GetParent(Path.GetDirectoryName(path));

			try
			{
				// Careful ! Only delete a folder that contains no user.config file
				if (di != null && di.Exists)
				{
					if (0 == di.GetFiles("user.config", System.IO.SearchOption.AllDirectories).Length)
					{
						Directory.Delete(di.FullName, true);
					}
				}
			}
			catch
			{ }
		}

		private void MigrateLatestUserConfig()
		{
			Configuration config = null;
			try
			{
				config = System.Configuration.ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoaming);
			}
			catch
			{
				return;
			}
			string exeConfigPath = config.FilePath;

			// This could happen if the user deletes the user.config file and then starts pro
			if (File.Exists(exeConfigPath))
				return;

			string curFolderPath = Path.GetDirectoryName(exeConfigPath);
			Version curVersion = null;
			try
			{
				curVersion = new Version(Path.GetFileName(curFolderPath));
			}
			catch { }
			DirectoryInfo mainUserConfig = Directory.GetParent(curFolderPath);

			// Nothing to import if a folder of an older version already exists
			try
			{
				if (curVersion != null && mainUserConfig.Exists)
				{
					foreach (var siblingDir in mainUserConfig.GetDirectories())
					{
						// An existing older version folder next to the current one means an import
						// already happened, so the method stops. A folder name that isn't a
						// version throws, which ends this scan and lets the import run.
						if (new Version(siblingDir.Name)?.CompareTo(curVersion) < 0)
							return;
					}
				}
			}
			catch
			{ }

			try
			{
				//Got all user configs
				DirectoryInfo companyUserConfigCont = mainUserConfig.Parent;
				DirectoryInfo appDirCont = null;
				var procName = System.Diagnostics.Process.GetCurrentProcess().ProcessName;

				if (companyUserConfigCont.Exists)
				{
					// find all sibling directories and find the newest one to copy from
					DirectoryInfo latestVerDir = null;
					Version latestVersion = null;

					DirectoryInfo[] allSubdirs = companyUserConfigCont.GetDirectories();
					foreach (DirectoryInfo ch in allSubdirs)
					{
						// If it the same version as the main directory skip
						if (ch.Name != mainUserConfig.Name)
						{
							// if the directory is created by the same app
							if ((ch.Name.IndexOf(procName, StringComparison.OrdinalIgnoreCase) >= 0) &&
								(ch.Name.IndexOf("StrongName", StringComparison.OrdinalIgnoreCase) >= 0))
							{
								appDirCont = ch;

								try
								{
									foreach (DirectoryInfo verDir in appDirCont.GetDirectories())
									{
										Version nver = new Version(verDir.Name);
										// Keeps the highest version seen across all matching
										// sibling folders. For example, 1.4 and then 2.1 leaves
										// 2.1.
										if (latestVersion == null || latestVersion.CompareTo(nver) < 0)
										{
											latestVersion = nver;
											latestVerDir = verDir;
										}
									}
								}
								catch { }
							}
						}
					}

					if (latestVerDir == null)
						return;
					// The files go into a folder named after the newest version found, under the
					// current app folder, and existing files there are overwritten.
					string dest = Path.Combine(mainUserConfig.FullName, latestVersion.ToString());
					if (!Directory.Exists(dest))
						Directory.CreateDirectory(dest);

					foreach (FileInfo fi in latestVerDir.GetFiles())
					{
						fi.CopyTo(Path.Combine(dest, fi.Name), true);
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Returns a solution name if one was launched
		/// </summary>
		internal string SolutionName { get { return _solutionName?.ToLowerInvariant() ; } }

		internal string GetCustomizationPath()
		{
			return _path;
		}

		string _path;

		/// <summary>
		/// Creates an ArcGIS folder under Documents if needed, to serve as the starting location.
		/// It then asks the core module's file handler for a destination file and returns an empty
		/// string when anything throws.
		/// </summary>
		private string SaveFile()
		{
			try
			{
				string initialPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
				initialPath = Path.Combine(initialPath, "ArcGIS");
				if (!Directory.Exists(initialPath))
					Directory.CreateDirectory(initialPath);

				initialPath = Path.GetFullPath(initialPath);
				ICoreModuleFileHandler moduleFileHandler = FindModule("esri_core_module") as ICoreModuleFileHandler;
				string fileName = moduleFileHandler.SaveFile(ArcGIS.Desktop.Framework.Properties.Resources.ImportCustomizationsTitle, string.Empty,
					ArcGIS.Desktop.Framework.Properties.Resources.ExportCustomizationsFile, ".proExportedUI", initialPath);

				return (fileName);

			}
			catch { }

			return (string.Empty);
		}

		/// <summary>
		/// Does nothing when no customization file exists. Otherwise it copies the file to the
		/// chosen destination, overwriting any existing file, and then writes the quick access
		/// toolbar into that copy. All errors are swallowed.
		/// </summary>
		internal void ExportCustomizations()
		{
			try
			{
                if (!System.IO.File.Exists(_path))
                    return;

				string destination = SaveFile();
                if (!string.IsNullOrEmpty(destination))
				{
                    System.IO.File.Copy(_path, destination, true);
                }
				UpdateExportFileWithQAT(destination);
            }
			catch { }
		}

        void UpdateExportFileWithQAT(string file) 
		{
			try
			{
				// This local _doc shadows the field of the same name, so the field is left
				// unchanged.
				XDocument _doc = XDocument.Load(file);
				CustomizationWriter customizationWriter = new CustomizationWriter(_doc);
				// Reloads the quick access toolbar into the main window's helper before
				// serializing it, so the export reflects its current content.
				FrameworkWindow.Current.QATHelper.LoadQAT();
				var qatContent = FrameworkWindow.Current.QATHelper.QATtoString();
				customizationWriter.AddQAT(qatContent);
				customizationWriter.Save(file);
			}
			catch { }
		}

        #region Registry Settings
		private static RegistrySettings _registrySettings;
		internal static RegistrySettings RegSettings
		{
			get
			{
				if (_registrySettings == null)
				{
					_registrySettings = new RegistrySettings();
				}

				return _registrySettings;
			}
		}
        /// <summary>
        /// Unlike RegSettings, this always forces the user settings to be read again, creating the
        /// settings object first if needed.
        /// </summary>
        internal static void RereadSettings()
        {
            if (_registrySettings == null)
                _registrySettings = new RegistrySettings();

            _registrySettings.ReadUserSettings(true);
        }
		#endregion

		/// <summary>
		/// Checks for the right OS.
		/// </summary>
		internal static bool IsOSOK
		{
			get
			{
				// Accepts versions above 6.1. For example, 6.1 gives false, while 6.2 and 10.0
				// give true.
				Version ver = System.Environment.OSVersion.Version;
				if (ver.Major > 6 || (ver.Major == 6 && ver.Minor > 1))
					return true;
				return false;
			}
		}

        private void CheckForRunningCleanupApp()
        {
            // Starts the cleanup executable that sits beside this assembly and passes it the
            // current process id as its only argument.
            UriBuilder uri = new UriBuilder(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
            string path = System.IO.Path.GetDirectoryName(Uri.UnescapeDataString(uri.Path));
            path += "\\ArcGISCleanup.exe";
            string processId = System.Diagnostics.Process.GetCurrentProcess().Id.ToString();
            System.Diagnostics.Process.Start(path, processId);
        }

        private void CheckForRunningInstance()
        {
            try
            {
                // Creates and owns a machine-wide named mutex for the process lifetime, then
                // starts the cleanup program. Any failure is ignored.
                _proRunning = new Mutex(true, "{A43576FB-FCBE-4F44-8B79-4D4BBEFAB238}");
                CheckForRunningCleanupApp();
            }
            catch (Exception)
            {
            }
        }

		/// <summary>
		/// The method is async void, so startup continues across the awaits below after the base
		/// OnStartup has returned.
		/// </summary>
		protected override async void OnStartup(StartupEventArgs e)
		{
			// Deferred startup: the arguments are kept so startup can run later, once it is safe.
			if (!_isStartupSafe)
			{
				_startUpEventArgs = e;
				_redoStartup = true;
				return;
			}

			if (TwoInstances)
				return;

			// The GUI exception handler is installed before the window is shown, so failures
			// during the rest of startup reach it.
			_GUIExceptionHandler.Install();

			base.OnStartup(e);

			// Show the shell
			Stopwatch watch = new Stopwatch();
			watch.Start();
			ShowWindow();

			watch.Stop();
            IFrameworkMetrics metrics = this;
			metrics.WriteNamedMetric("Startup:ShowWindow", watch.ElapsedMilliseconds);

            // The config file is checked before licensing starts, because a corrupt file may end
            // the process.
            CheckForBadConfigFile();

			if (!TestMode)
			{
				// In test mode, licensing, the update check, context menus and OnApplicationReady
				// are all skipped.
				_licenseTask = OnCheckLicenseAsync();
			}

            if (!TestMode)
            {
                // Wait for our license to be confirmed.
                if (!_licenseTask.IsCompleted)
                {
                    watch.Restart();

                    await _licenseTask;

                    watch.Stop();
                    metrics.WriteNamedMetric("Startup:Wait_for_licensing", watch.ElapsedMilliseconds);
                }

                _licenseTask = null;

                // The update result is handed to the announcement check, which is started without
                // being awaited.
                UpdateStatus updateStatus = await CheckForUpdateAsync();

				// The menu shortcut setting is captured here, once the config file has been
				// verified as readable.
				_initialMenuShortcutSetting = global::ArcGIS.Desktop.Framework.Properties.Settings.Default.ShowShortcutsOnMenus;
				_contextMenuHelper = new ContextMenuHelper();

				OnApplicationReady();
				_announcementManager.CheckForAnnouncementsAsync(updateStatus);
			}

		}

		internal ContextMenuHelper ContextMenuHelper
		{
			get
			{
				return _contextMenuHelper;
			}
		}

        private void CheckForBadConfigFile()
        {
            string path = string.Empty;

            try
            {
                path = System.Configuration.ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoaming).FilePath;
				ReadUserConfigFile(path);
                // Reading a setting forces the settings to load, so a malformed file throws here
                // instead of later.
                _ = ArcGIS.Desktop.Framework.Properties.Settings.Default.CheckForUpdatesAtStartup; // Force a read
                FileAttributes fa = File.GetAttributes(path);
                // Clears only the Hidden attribute and keeps the others. For example,
                // Hidden|Archive becomes Archive.
                if ((fa & FileAttributes.Hidden) == FileAttributes.Hidden)
                {
                    fa &= ~(System.IO.FileAttributes.Hidden);

                    File.SetAttributes(path, fa);
                }
            }
            catch (Exception ex)
            {
				//
				// catch not only for invalid characters in config, but also 
				// if the file is actually open so that upgrade() is unable to update 
				// the file.
				//
                if (ex is ConfigurationErrorsException)
                    path = ((ConfigurationErrorsException)ex).Filename;

                MessageBoxResult result = ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(
                    string.Format(ArcGIS.Desktop.Framework.Properties.Resources.CorruptConfig, System.Environment.NewLine, path),
                    ArcGIS.Desktop.Framework.Properties.Resources.Error, MessageBoxButton.YesNo);

                // Any answer other than Yes ends the process at once.
                if (result == MessageBoxResult.No || result == MessageBoxResult.Cancel || result == MessageBoxResult.None)
                {
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }

                try
                {
                    // Deletes the failing file if it exists. Otherwise it deletes the local
                    // user.config and, when its folder is left empty, removes that folder and the
                    // app folder above it.
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }
                    else
                    {
                        path = System.Configuration.ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath;

                        if (File.Exists(path))
                        {
                            string folderPath = Path.GetDirectoryName(path);
                            File.Delete(path);
                            if (Directory.GetFileSystemEntries(folderPath).Length == 0)
                            {
                                Directory.Delete(folderPath);
                                this.DeleteUserProfileFolder(path);
                            }
                        }
                    }

                    // Settings are upgraded after the delete, so they are rebuilt without the
                    // corrupt file. If this also fails, the user is told and the process is
                    // killed.
                    ArcGIS.Desktop.Framework.Properties.Settings.Default.Upgrade();
                }
                catch
                {
                    ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ArcGIS.Desktop.Framework.Properties.Resources.Unrecoverable,
                ArcGIS.Desktop.Framework.Properties.Resources.Error);
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
            }
        }
		/// <summary>
		/// Collects string-serialized setting names per section. For example,
		/// &lt;userSettings&gt;&lt;S&gt;&lt;setting name="A"
		/// serializeAs="String"/&gt;&lt;/S&gt;&lt;/userSettings&gt; adds "A" to UserSettings["S"].
		/// Sections seen again reuse their set, and duplicate names are kept only once. Any failure
		/// stops processing, and names gathered so far are kept.
		/// </summary>
		private void ReadUserConfigFile(string filePath)
		{
			try
			{
				XDocument doc = null;
				// Opened read-only with read sharing, so the settings system can still read the
				// same file.
				using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					doc = XDocument.Load(fs);
				}

				foreach (XElement applicationSettingElement in doc.Descendants("userSettings"))
				{
					foreach (XElement child in applicationSettingElement.Elements())
					{
						//child.Name was AssemblyName.SettingsClassName
						var key = child.Name.LocalName;
						HashSet<string> settings;
						if (!UserSettings.ContainsKey(key))
						{
							settings = new HashSet<string>();

							UserSettings.Add(key, settings);
						}
						else
						{
							settings = UserSettings[key];
						}

						foreach (XElement settingElement in child.Elements("setting"))
						{
							//If the returned string != String, ignore it
							var serialize = settingElement.Attribute("serializeAs")?.Value;
							// The comparison ignores case, so both "String" and "string" pass,
							// while "Xml" and other kinds are skipped.
							if (serialize.ToLower() != (@"string"))
								continue;
							var name = settingElement.Attribute("name")?.Value;
							if (!string.IsNullOrEmpty(name))
							{
								settings.Add(name);
							}
						}
					}
				}
			}
			catch 
			{ 
				// just in case we cannot process the file...
			}
		}
		/// <summary>
		/// Times ContinueInitializing and records it as a startup metric. It then writes the
		/// combined customization output if that was requested on the command line.
		/// </summary>
		protected internal void OnApplicationReady()
		{
			Stopwatch watch = new Stopwatch();
			IFrameworkMetrics metrics = this;

			watch.Start();
			ContinueInitializing();

			watch.Stop();
			metrics.WriteNamedMetric("Startup:Initialization_complete", watch.ElapsedMilliseconds);

			if (_dumpDAMLOnStartup)
				CustomizationRegistry.WriteResults();

			// The performance meter opens minimized only when the event log is enabled, test mode
			// is off and BlockPerfMeter is false.
			if (Utilities.EventLog.IsEnabled && !TestMode && !BlockPerfMeter)
			{
				PerfMeterWindow.RunPerfMeter(WindowState.Minimized);
			}
		}
	}
}
