/*
 * Starts and shuts down the ArcGIS Pro desktop application. Each constructor reads a /config:
 * argument, then Init registers licensing, sign-on and portal services when none exist and calls
 * Load. Load picks the UI culture and applies registry and configuration-override settings for
 * security levels, update checks, the customize dialog, the performance meter and the add-in tab.
 * It then fills AddInList from InstallDependencies.json, the probed add-ins and any configuration
 * before calling Initialize. The overrides pick the splash screen and start page, apply
 * configuration DAML, open projects from DDE commands or portal links, and on exit wait for idle
 * work and viewers before shutting down services.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Security;
using System.Threading;
using System.Windows.Input;
using ESRI.ArcGIS.ItemIndex;
using Microsoft.Web.WebView2.Core;
using DialogManager = ArcGIS.Desktop.Internal.Framework.DialogManager;
using FrameworkApplication = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;
using Assembly = System.Reflection.Assembly;
using EventLog = ArcGIS.Desktop.Framework.Utilities.EventLog;
using System.Text;
using System.Text.Json;
using System.Security.Permissions;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Framework;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Extensions;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Core.Threading.Tasks;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Core.Language;
using ArcGIS.Desktop.Internal.Core;
using System.IO.Compression;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Core.Properties;
using System.Net.Http;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// The class of an ArcGIS Desktop Application.  There can one (and only one) instance of the ProApp.
	/// </summary>
	/// <example>
	/// The following code, located in another namespace, instantiates the ProApp DesktopApplication.
	/// <code>
	/// using System;
	/// using System.Windows;
	/// using ArcGIS.Desktop.Core;
	///
	/// [STAThread]
	/// static void Main()
	/// {
	///     ProApp Application = new();
	/// }
	/// </code>
	/// </example>
	public sealed class ProApp : ProBasedApp
	{
		#region Static variables
		/// <summary>
		/// Counts every OpenFileFromDDE call in the process, so the first call at startup can be
		/// recognised and skipped.
		/// </summary>
		private static int _ddeOpenCount = 0;
		#endregion

		#region Instance Variables

		/// <summary>
		/// Null when add-ins are disabled, when no configuration file or name is found, or when
		/// processing the file fails; every later override checks it before use.
		/// </summary>
		private ConfigurationOverrides _configOverrides;
		SplashScreen _simpleSplash = null;
		private static string _assemblyPath = null;
		/// <summary>
		/// Null means the constructor did not decide, so Load falls back to the /disableaddins
		/// command-line switch.
		/// </summary>
		private bool? _disableAddIns = null;
		/// <summary>
		/// Window returned by the configuration manager's custom splash; it lives on its own STA
		/// thread, so closing it must go through its dispatcher.
		/// </summary>
		private Window _window = null;
		/// <summary>
		/// Makes the portal registry update in OnActivated run only on the first activation.
		/// </summary>
		private bool initialized = false;
		private const string cTopicOpenFile = "OpenFile";

		/// <summary>
		/// Set while a DDE-triggered project open is in progress, so the retry timer keeps waiting.
		/// </summary>
		private bool _openingFromDDE = false;
		/// <summary>
		/// True while a DDE retry timer is pending; later DDE requests then only replace
		/// _ddeOpenFilePath instead of starting a second timer.
		/// </summary>
		private bool _ddeOpenQueued = false;
		private string _ddeOpenFilePath;
		#endregion

		/// <summary>
		/// Native call that InternalOnExit makes with 30000 before services are shut down; its
		/// return value is ignored.
		/// </summary>
		[DllImport("MappingCoreLib.dll", SetLastError = true, CharSet = CharSet.Unicode,
			  EntryPoint = "WaitForIdleOnPool")]
		static extern int WaitForIdleOnPool(uint timeout);

		private object _httpMgrLock = new object();

		/// <summary>
		/// Every constructor parses the command line before Init, because Load reads _solutionName,
		/// which ParseCommandArgs may have set.
		/// </summary>
		public ProApp()
		{
			ParseCommandArgs();
			Init();
		}

		/// <summary>
		/// The configuration argument replaces any /config: value, but Load can still replace it
		/// with the registry configuration name.
		/// </summary>
		public ProApp(string configuration)
		{
			ParseCommandArgs();
			_solutionName = configuration;
			Init();
		}

		/// <summary>
		/// A value given here takes precedence over the /disableaddins command-line switch in Load.
		/// </summary>
		internal ProApp(bool disableAddIns)
		{
			_disableAddIns = disableAddIns;

			ParseCommandArgs();
			Init();
		}

		private void Init()
		{
			// Without the native engine the start gets the stand-ins of the licence and sign-in
			// services, which refuse: no licence, nobody signed in, and the
			// session's own list of portal connections.
			if (ArcGIS.Desktop.Internal.Framework.Utilities.ServiceManager.Find<ArcGIS.Desktop.Internal.Core.Licensing.ILicensingService>() == null)
				ArcGIS.Desktop.Internal.Framework.Utilities.ServiceManager.Register<ArcGIS.Desktop.Internal.Core.Licensing.ILicensingService>(new ArcGIS.Desktop.Internal.Core.Licensing.NoEngineLicensingService());
			if (ArcGIS.Desktop.Internal.Framework.Utilities.ServiceManager.Find<ArcGIS.Desktop.Internal.Framework.IAGOSignOnService>() == null)
				ArcGIS.Desktop.Internal.Framework.Utilities.ServiceManager.Register<ArcGIS.Desktop.Internal.Framework.IAGOSignOnService>(new ArcGIS.Desktop.Internal.Framework.NoEngineSignOnService());
			if (ArcGIS.Desktop.Internal.Framework.Utilities.ServiceManager.Find<ArcGIS.Desktop.Internal.DesktopService.IPortalManagerService>() == null)
				ArcGIS.Desktop.Internal.Framework.Utilities.ServiceManager.Register<ArcGIS.Desktop.Internal.DesktopService.IPortalManagerService>(new ArcGIS.Desktop.Internal.Framework.NoEnginePortalManagerService());

			AppName = "ArcGIS Pro";
			FrameworkApplication.AppShortName = "ArcGIS";

			// A value of the variable that is not a number makes Convert.ToInt32 throw, and the
			// catch then enables the advanced licence; a number other than 26 leaves the flag
			// unchanged.
			try
			{
				string isAdvRoad = Environment.GetEnvironmentVariable("EsriFeatureClass84", EnvironmentVariableTarget.Process);
				if (isAdvRoad != null)
				{
					if (Convert.ToInt32(isAdvRoad) == 26)
					{
						_enableAdvLicense = false;
					}
				}
			}
			catch 
			{
				_enableAdvLicense = true;
			}
			// Load runs only after AppName and the services above are set, because it reads
			// FrameworkApplication.ProductID and sets up sign-on.
			Load();
		}

		public override string ProjectFileExtension
		{
			get { return ".aprx"; }
		}

		/// <summary>
		/// Test-harness startup: it times sign-on, portal initialisation and the licence check, and
		/// stores the elapsed time in _licenseAcquireTime.
		/// </summary>
		internal async Task TestModeInitialize()
		{
			var watch = new Stopwatch();
			watch.Start();

			this.InitializeSignOn();

			await PortalManager.Current.InitAsync();

			var elmType = LicenseManager.InitProLicense();
			var licenseMgr = CoreModule.GetLicenseManager();
			// CheckingForLicense is true only while the licence check is awaited.
			licenseMgr.CheckingForLicense = true;
			var t = (await CheckForLicenseAsync(licenseMgr, elmType));
			licenseMgr.CheckingForLicense = false;

			watch.Stop();
			_licenseAcquireTime = watch.Elapsed;

			// The application is marked ready only when the first item of the licence result is
			// true; otherwise the method returns without raising readiness.
			if (t.Item1)
			{
				base.OnApplicationReady();
				WaitForReady();
			}
		}

		#region Protected members

		/// <summary>
		/// The first argument starting with /config: in any letter case wins, because of the break.
		/// For example "/CONFIG:Custom" gives _solutionName "Custom".
		/// </summary>
		private void ParseCommandArgs()
		{
			string[] args = Environment.GetCommandLineArgs();
			if (args == null)
				return;

			foreach (string arg in args)
			{
				if (arg.StartsWith("/config:", StringComparison.OrdinalIgnoreCase))
				{
					string s = arg;
					_solutionName = s.Replace("/config:", "", StringComparison.OrdinalIgnoreCase);
					break;
				}
			}
		}
		private void Load()
		{
			Assembly assembly;
			if(!ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)  // normal case call to this constructor from the Starter is from the main assembly - which is the ElraVo.exe
				assembly = Assembly.GetEntryAssembly();
			else // from the test harness, we need to use the current assembly
				assembly = Assembly.GetExecutingAssembly();

			RegistrySettings registrySettings = new RegistrySettings();

			//Get current language culture and check for language pack resources.  If not available, try 'en' culture and en-US UI language.
			CultureInfo culture = LanguageModel.GetUICulture();
			// When the UI culture has no language pack, a non-English culture is rewritten to
			// en-US for later starts, and this run uses the neutral "en" culture.
			if (!registrySettings.SkipLanguagePackVerification && !LanguageModel.AreResourcesAvailable(culture))
			{
				if (culture.TwoLetterISOLanguageName != "en")
					LanguageModel.WriteUICulture("en-US");
				culture = CultureInfo.CreateSpecificCulture("en");
			}

			//Process installParams for pro portals connection
			var prm = new PortalRegistryManager(registrySettings);
			prm.ProcessInstallParams();
			//Check for Portal Admin Setting
			prm.CheckPortalsAdminSetting();
			//Initialize Connectivity Utils
			ConnectivityUtils.Initialize();

			// CreateSubKey opens the sign-in settings key and creates it if missing. The
			// license-portal value is removed only when both it and SOFTWARE_TYPE are present and
			// SOFTWARE_TYPE is CLASSIC in any case.
			RegistryKey loginSettingsKey = Registry.CurrentUser.CreateSubKey(PortalRegistryManager._SignIn_SettingsRegPath);
			if (loginSettingsKey != null)
			{
				bool valueAvailable = true;
				RegistrySettings.ReadString(loginSettingsKey, PortalRegistryManager._License_Portal_Registry, out valueAvailable);
				if (valueAvailable)
				{
					// EVAL or NAMED USER licenses will not be configured to use the license portal back-end value
					//
					RegistryKey licensingKey = Registry.CurrentUser.OpenSubKey($@"Software\ESRI\{FrameworkApplication.ProductID}\Licensing");
					if (licensingKey != null)
					{
						var softwareType = RegistrySettings.ReadString(licensingKey, "SOFTWARE_TYPE", out valueAvailable);
						if (valueAvailable && string.Equals(softwareType, "CLASSIC", StringComparison.OrdinalIgnoreCase))
							loginSettingsKey.DeleteValue(PortalRegistryManager._License_Portal_Registry, throwOnMissingValue: false);
					}
				}
			}
			AdminCheckForUpdatesAtStartup = registrySettings.UpdatesAtStartup;

			try
			{
				// Errors from installing the sign-on dialog callback are ignored, so startup goes
				// on without it.
				SignOn.SetSignOnDlgCallback();
			}
			catch
			{ }

			_assemblyPath = assembly.Location;
			string installDirectory = System.IO.Path.GetDirectoryName(_assemblyPath);

			if(ArcGIS.Desktop.Framework.FrameworkApplication.TestMode) // test harness - swap for ElraVo.exe
			{
				// Climbs two folder levels from the test assembly and points the path at
				// ElraVo.exe. ProInstallPath and the extension and splash lookups then resolve
				// against the install folder.
				installDirectory = System.IO.Path.GetDirectoryName(installDirectory);
				installDirectory = System.IO.Path.GetDirectoryName(installDirectory);
				_assemblyPath = System.IO.Path.Combine(installDirectory, @"ElraVo.exe");
			}

			// A null culture passes null to SetCurrentCulture.
			if (culture != null)
				SetCurrentCulture(culture.Name);
			else
				SetCurrentCulture(null);

			// First pass: _configOverrides is still null here, so only the admin and user levels
			// are set; the Content check below uses these values.
			SetSecurityLevels(registrySettings);

			// The registry configuration name overrides both the command line and the constructor
			// argument.
			if (!string.IsNullOrEmpty(registrySettings.ConfigurationName))
			{
				_solutionName = registrySettings.ConfigurationName;
			}

			//check for addins disabled via a command line arg /disableaddins
			bool disableAddIns = false;
			//check if the constructor call is telling us to disable addins
			if (_disableAddIns != null)
				disableAddIns = _disableAddIns.Value;
			else 
			{
				//see if the exe was started with the command line argument to disable addins
				if (Environment.CommandLine.ToLower().Contains("/disableaddins"))
					disableAddIns = true;
			}

			AddInManager addinMgr = null;
			if (!disableAddIns)
			{ 
				// Content security level at either user or admin scope clears the configuration
				// name, so only the install-folder Config.xml can supply overrides.
				if (this.UserSecurityLevel == (int)SecurityLevel.Content ||
					this.AdminSecurityLevel == (int)SecurityLevel.Content)
					_solutionName = string.Empty;

				if (string.IsNullOrEmpty(_solutionName))
				{
					// installDirectory is reused to hold the full path of "<ProductID>.Config.xml"
					// in the install folder.
					installDirectory = System.IO.Path.Combine(installDirectory, FrameworkApplication.ProductID + ".Config.xml");
					if (System.IO.File.Exists(installDirectory))
					{
						_configOverrides = new ConfigurationOverrides();
						// A file that fails to process leaves no overrides, just as if it were
						// missing.
						if (!_configOverrides.Process(installDirectory))
							_configOverrides = null;
					}
				}
				else
				{
					ConfigurationLocator locator = new ConfigurationLocator();
					_configOverrides = locator.Process(_solutionName, registrySettings);
				}

				// Second pass: now that overrides exist, SetSecurityLevels also sets
				// ConfigSecurityLevel from them.
				if (_configOverrides != null)
				{
					SetSecurityLevels(registrySettings);
					ArcGIS.Desktop.Framework.FrameworkApplication.CheckForUpdatesAtStartup = _configOverrides.CheckForUpdatesAtStartup;
				}

				//Ready to start initializing and loading the AddIns
				addinMgr = new AddInManager(this, registrySettings, _configOverrides, FrameworkApplication.ProductID);
			}

			// The order here fills AddInList: JSON extensions first (adcore at the front), then
			// probed add-ins, then the configuration entry, and Initialize runs only after all of
			// them are listed.
			PreInitialize();

			LoadJsonExtensions();

			if (null != addinMgr)
				addinMgr.ProbeForAddIns();

			// The configuration entry is appended last, after the extensions and any probed
			// add-ins.
			if (_configOverrides != null && _configOverrides.HasValidConfiguration)
			{
				AddInEntry entry = new AddInEntry(_configOverrides.ConfigurationPath, AddInLocation.Desktop);
				entry.IsConfiguration = true;
				AddInList.Add(entry);
			}

			ProcessCustomizeDialog(registrySettings.BlockCusotmizeDialog);
			ProcessPerfMeterSettings(registrySettings.BlockPerfMeter);
			ProcessAddInTabSetting();

			Initialize();
		}

		/// <summary>
		/// AdminLockAddIns blocks user overrides and forces the user level to 0 instead of the
		/// registry value; ConfigSecurityLevel changes only when overrides exist.
		/// </summary>
		private void SetSecurityLevels(RegistrySettings registrySettings)
		{
			bool adminLock = false;
			int admin = 0;
			admin = registrySettings.AdminAddInSecurityLevel;

			if (_configOverrides != null)
			{
				int config = _configOverrides.AddInSecurityLevel;
				ConfigSecurityLevel = config;
			}
			adminLock = registrySettings.AdminLockAddIns;
			AdminSecurityLevel = admin;
			BlockUserAddInOverrides = adminLock;

			int user = 0;
			if (!adminLock)
				user = registrySettings.UserAddInSecurityLevel;
			UserSecurityLevel = user;
		}

		/// <summary>
		/// Full path of the entry executable, or in test mode of ElraVo.exe two folders above the
		/// test assembly; null until Load runs.
		/// </summary>
		internal static string ProInstallPath
		{
			get
			{
				return _assemblyPath;
			}
		}

		/// <summary>
		/// Returns IntPtr.Zero when there is no main window; otherwise the window's Win32 handle
		/// from WindowInteropHelper.
		/// </summary>
		internal static IntPtr GetApplicationHandle()
		{
			if (Application.Current.MainWindow == null)
				return IntPtr.Zero;
			WindowInteropHelper helper = new WindowInteropHelper(Application.Current.MainWindow);
			return helper.Handle;
		}

		private void ProcessProductCodes()
		{
			ArcGIS.Desktop.Framework.FrameworkApplication.RegisterUnlicensedProducts();
		}

		/// <summary>
		/// The configuration value, if it parses as a Boolean, replaces the registry value; a value
		/// that does not parse leaves the registry value in force.
		/// </summary>
		private void ProcessPerfMeterSettings(bool regSetting)
		{
			bool blockPerfMeter = regSetting;
			if (_configOverrides != null)
			{
				string configValue = _configOverrides.BlockPerfMeter;
				if (!string.IsNullOrEmpty(configValue))
				{
					try { blockPerfMeter = Convert.ToBoolean(configValue); }
					catch { }
				}
			}

			// BlockPerfMeter is only ever set to true here, so a false result leaves the existing
			// value. Example: registry false and config "True" sets it; registry true and config
			// "false" does not.
			if (blockPerfMeter)
				BlockPerfMeter = blockPerfMeter;
		}

		private void ProcessAddInTabSetting()
		{
			if (_configOverrides != null)
				BlockAddInTab = _configOverrides.BlockAddInTab;
		}

		/// <summary>
		/// Without overrides only the base configuration runs. With a configuration manager its
		/// DAML string and name are used; otherwise the DAML file named in the overrides is
		/// processed.
		/// </summary>
		protected override void OnConfigure(IConfigureCustomizations configure)
		{
			base.OnConfigure(configure);

			if (_configOverrides == null)
				return;

			bool nameChanged = false;
			if (ConfigurationManager != null)
			{
				string daml = ConfigurationManager.OnCreateDaml();
				if (!string.IsNullOrEmpty(daml))
					configure.Process(daml);

				string name = ConfigurationManager.ApplicationName;
				if (!string.IsNullOrEmpty(name))
				{
					ArcGIS.Desktop.Framework.FrameworkApplication.Name = name;
					nameChanged = true;
				}
			}
			else
			{
				configure.ProcessFile(_configOverrides.DAML);
			}

			// The overrides' application name is used only when the configuration manager did not
			// supply one.
			if (!nameChanged && !string.IsNullOrEmpty(_configOverrides.ApplicationName))
				ArcGIS.Desktop.Framework.FrameworkApplication.Name = _configOverrides.ApplicationName;

			// The theme from the overrides always wins, even when a configuration manager is
			// present.
			if (ArcGIS.Desktop.Framework.FrameworkApplication.ApplicationTheme != _configOverrides.ApplicationTheme)
			{
				ArcGIS.Desktop.Framework.FrameworkApplication.ApplicationTheme = _configOverrides.ApplicationTheme;
			}
		}

		/// <summary>
		/// Same precedence as ProcessPerfMeterSettings. A true result also activates the
		/// esri_core_blockCustomizeDialog state, so DAML conditions on that state react.
		/// </summary>
		private void ProcessCustomizeDialog(bool regSetting)
		{
			bool blockCustomize = regSetting;
			if (_configOverrides != null)
			{
				string configValue = _configOverrides.BlockCustomizeDialog;
				if (!string.IsNullOrEmpty(configValue))
				{
					try { blockCustomize = Convert.ToBoolean(configValue); }
					catch { }
				}
			}

			if (blockCustomize)
			{
				ArcGIS.Desktop.Framework.FrameworkApplication.State.Activate("esri_core_blockCustomizeDialog");
				BlockCustomizationDialog = blockCustomize;
			}
		}

		/// <summary>
		/// Passes when there is no configuration manager; otherwise the manager's licence check
		/// decides.
		/// </summary>
		protected override bool ValidateConfigurationManager()
		{

			if (ConfigurationManager != null)
				if (!ConfigurationManager.OnValidateLicense())
					return false;

			return true;
		}

		/// <summary>
		/// Marks exceptions on the splash threads as handled, so a failing splash does not end the
		/// process.
		/// </summary>
		void SplashScreen_OnUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
		{
			e.Handled = true;
		}

		/// <summary>
		/// Only called when the overrides carry a splash resource ID. A relative assembly name is
		/// resolved against the folder of _assemblyPath; a missing file or any load error means no
		/// splash is shown.
		/// </summary>
		private void ShowSplashResource()
		{
			try
			{
				string configAssemblyName = _configOverrides.AssemblyName;
				if (!Path.IsPathRooted(configAssemblyName))
				{
					configAssemblyName = Path.Combine(Path.GetDirectoryName(
						(new Uri(_assemblyPath)).LocalPath), configAssemblyName);
				}

				if (File.Exists(configAssemblyName))
				{
					Assembly assembly = Assembly.LoadFrom(configAssemblyName);
					_simpleSplash = new SplashScreen(assembly, _configOverrides.SplashScreenResourceID);
					_simpleSplash.Show(false);
				}
			}
			catch
			{ }
		}

		/// <summary>
		/// Invoke blocks until the splash thread has closed the window and cleared _window.
		/// </summary>
		private void CloseCustomSplashScreen()
		{
			_window.Dispatcher.Invoke(new Action(() =>
				 {
					 _window.Close();
					 _window = null;
				 }));
		}

		/// <summary>
		/// The splash runs on its own STA thread with its own dispatcher loop, so it stays
		/// responsive while the main thread starts up; the caller waits at most 5000 ms for it to
		/// appear.
		/// </summary>
		private void ShowCustomSplashScreen()
		{
			// time to display splash Screen so we'll create a new thread where the splash screen will be show/hide
			var mre = new ManualResetEvent(false);   // wait for thread to come up so we don't close before we show
			var showSplashScreen = new Thread(
					 new ThreadStart(() =>
						 {
							 _window = ConfigurationManager.OnShowSplashScreen();
							 Dispatcher dispatch = Dispatcher.CurrentDispatcher;
							 if (dispatch != null)
							 {
								 dispatch.UnhandledException += SplashScreen_OnUnhandledException;
							 }
							 // When the manager returns no window, the built-in splash is shown
							 // from this thread, and that call waits up to 5000 ms on its own
							 // event before this one is set.
							 if (_window == null)
							 {
								 ShowBuiltInSplash(); // revert to built in as custom returned null
								 mre.Set();
								 return;
							 }

							 if (_window != null)
							 {
								 _window.Show();
								 mre.Set();
								 // Closing the window shuts down its dispatcher, which ends
								 // Dispatcher.Run and lets the thread exit.
								 _window.Closed += (a, b) => _window.Dispatcher.InvokeShutdown();
								 Dispatcher.Run();
							 }
						 }
						 ));
			showSplashScreen.SetApartmentState(ApartmentState.STA);
			showSplashScreen.Start();
			mre.WaitOne(5000);
		}
		/// <summary>
		/// Same thread pattern as the custom splash, using SplashScreenView.
		/// </summary>
		private void ShowBuiltInSplash()
		{
			var mre = new ManualResetEvent(false);   // wait for thread to come up so we don't close before we show
			var showSplashScreen = new Thread(
					 new ThreadStart(() =>
					 {
						 try
						 {
							 SplashScreenView splashScreen = null;
							 splashScreen = new SplashScreenView();
							 splashScreen.Show();
							 Dispatcher dispatch = Dispatcher.CurrentDispatcher;
							if (dispatch != null)
							{
								dispatch.UnhandledException += SplashScreen_OnUnhandledException;
							}
							mre.Set();
							 splashScreen.Closed += (a, b) => splashScreen.Dispatcher.InvokeShutdown();
							 Dispatcher.Run();
						 }
						 catch
						 {
							 // The event is set even on failure, so the caller does not wait the
							 // full 5000 ms.
							 mre.Set();
						 }
					 }
					 ));
			showSplashScreen.SetApartmentState(ApartmentState.STA);
			showSplashScreen.Start();
			mre.WaitOne(5000);
		}
		/// <summary>
		/// Showing has this precedence: splash resource ID, then the configuration manager's custom
		/// window, then the built-in view. Test mode shows nothing. Hiding closes whichever of
		/// _simpleSplash, _window or SplashScreenView is active, and ignores errors.
		/// </summary>
		protected override void OnShowSplashScreen(bool show)
		{
			if (show && ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)
			{
				return;
			}
			if (show)
			{
				if (_configOverrides != null)
				{
					if (!string.IsNullOrEmpty(_configOverrides.SplashScreenResourceID))
					{
						ShowSplashResource();
						return;
					}

					if (ConfigurationManager != null)
					{
						ShowCustomSplashScreen();
						return;
					}
					ShowBuiltInSplash();
					return;
				}
				else
				{
					ShowBuiltInSplash();
					return;
				}
			}

			try
			{
				if (_simpleSplash != null)
					_simpleSplash.Close(new TimeSpan(500));
				else if (_window != null)
				{
					CloseCustomSplashScreen();
				}
				else
				{
					SplashScreenView.Shutdown();
				}
			}
			catch { }
		}

		protected override System.Windows.UIElement OnShowStartPage()
		{
			// Recent projects are loaded before any start page is chosen, so a custom page also
			// sees them.
			CoreModule.Current.InitializeRecentProjects();

			// A manager that skips the start page returns null; a manager that returns no page
			// falls back to the built-in StartPage.
			if (ConfigurationManager != null)
			{
				if (ConfigurationManager.SkipStartPage)
					return null;
				FrameworkElement start = ConfigurationManager.OnShowStartPage();
				if (start != null)
					return start;
			}

			UIElement uiEle = new StartPage();
			uiEle.LostMouseCapture += StartPage_LostMouseCapture;
			return uiEle;
		}

		/// <summary>
		/// Moves keyboard focus to the element that lost mouse capture, unless it is a context
		/// menu.
		/// </summary>
		private void StartPage_LostMouseCapture(object sender, MouseEventArgs e)
		{
			var original = e.OriginalSource as IInputElement;
			if (original is not System.Windows.Controls.ContextMenu)
				Keyboard.Focus(original);
		}

		protected override void OnExit(ExitEventArgs e)
		{
			base.OnExit(e);
			InternalOnExit();
		}

		protected override Task<bool> OnPrepareForShutdownAsync()
		{
		    return CoreModule.PrepareForShutdownAsync();
		}

		/// <summary>
		/// Order matters: idle pool work must finish before services and databases shut down, and
		/// BGL graphics are shut down last, after the viewers.
		/// </summary>
		protected override void InternalOnExit()
		{
			base.InternalOnExit();
			//The Idle task may still be running - it needs to finish before we shut down databases in MappingCore and Mapping.
			WaitForIdleOnPool(30000);

			this.ShutdownServices(); // shutdown GPServices

			// If waiting for viewers returns 258 after the 60000 ms limit, the process is killed
			// instead of finishing the remaining shutdown.
			if (258 == FrameworkApplication.WaitForViewersToClose(60000)) // 1 minute.
				Process.GetCurrentProcess().Kill();

			ShutdownBGLGraphics();
		}

		/// <summary>
		/// Reads InstallDependencies.json next to _assemblyPath. For each listed folder it adds its
		/// DAML files, registers its assemblies with the resolver and adds its search-term files. A
		/// missing file or any failure is logged and ends the process with exit code 0.
		/// </summary>
		private void LoadJsonExtensions()
		{
			try
			{
				var dir = Path.GetDirectoryName(_assemblyPath);
				var depPath = Path.Combine(dir, @"InstallDependencies.json");
				if (!File.Exists(depPath))
				{
					EventLog.Write(EventLog.EventType.Error, @"InstallDependencies.json missing!", false);
					Environment.Exit(0);
					return;
				}

				var extensions = JsonConvert.DeserializeObject<ProExtensions>(File.ReadAllText(depPath));
				var folders = extensions.Installation.Folders;
				char sep = System.IO.Path.DirectorySeparatorChar;
				foreach (Folder folder in folders)
				{
					string folderPath = Path.Combine(dir, folder.Path);
					// Only the Assistant folder may be absent; any other missing folder makes
					// EnumerateFiles throw, which the outer catch turns into an exit.
					if (folder.Path == @"Extensions" + sep + @"Assistant")
					{
						if (!Directory.Exists(folderPath)) // skip assistant folder
							continue;
					}

					// get daml
					AddExtensions(folderPath);

					// register assemblies
					foreach (ArcGIS.Desktop.Internal.Core.Extensions.Assembly assembly in
						folder.Assemblies)
					{
						var assemblyName = assembly.Name;

						// The resolver key stays the name as listed, while the file path gets
						// ".dll" added when missing. For example "Foo" maps to Foo.dll in the
						// folder.
						if (!assemblyName.ToLower().EndsWith(".dll"))
							assemblyName = assemblyName = assemblyName + ".dll";

						ArcGIS.Desktop.Framework.FrameworkApplication.AssemblyResolver.AddExtensionAssembly(assembly.Name, Path.Combine(folderPath, assemblyName));
					}

					// get tellme search terms
					AddTellMeSearchTermFiles(folderPath);
				}
			}
			catch
			{
				EventLog.Write(EventLog.EventType.Error, @"Error processing extensions!", false);
				Environment.Exit(0);
			}
		}

		/// <summary>
		/// Only top-level .daml files are read; each becomes an AddInEntry in AddInList.
		/// </summary>
		private void AddExtensions(string directory)
		{
			foreach (var addinFile in Directory.EnumerateFiles(directory, "*.daml", SearchOption.TopDirectoryOnly).Select(file => file))
			{
				AddInEntry entry = new AddInEntry(addinFile);

				// always put AdCore at the front so that if other modules are referencing components in AdCore, it will get loaded and initialized first.
				if (addinFile.ToLower().Contains(@"adcore.daml"))
					AddInList.Insert(0, entry);
				else
					AddInList.Add(entry);
			}
		}

		/// <summary>
		/// Only a file named exactly CommandSearchTerms.xml at the top of the folder is added.
		/// </summary>
		private void AddTellMeSearchTermFiles(string directory)
		{
			foreach (var file in Directory.EnumerateFiles(directory, "CommandSearchTerms.xml", SearchOption.TopDirectoryOnly).Select(file => file))
			{
				ArcGIS.Desktop.Framework.FrameworkApplication.TellMeSearchTermFiles.Add(file);
			}
		}
		#endregion

		#region Overrides

		/// <summary>
		/// On the first activation only, it stores the active portal's URI under HomeServerURIFile
		/// on a UI-priority background task; registry errors are ignored.
		/// </summary>
		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated(e);
			if (this.initialized)
				return;
			this.initialized = true;
			BackgroundTask.Run(TaskPriority.UI, () =>
			{
				var portal = ArcGISPortalManager.Current.GetActivePortal();
				if (portal != null)
				{
					try
					{
						var regKey = Registry.CurrentUser.CreateSubKey(PortalRegistryManager._SignIn_SettingsRegPath);
						if (regKey != null)
							regKey.SetValue(@"HomeServerURIFile", portal.PortalUri.ToString());
					}
					catch { }
				}
			}, BackgroundProgressor.None, TaskContinuationOptions.None);
		}

		/// <summary>
		/// Only the OpenFile topic is supported, compared without regard to case.
		/// </summary>
		protected internal override bool DDEIsTopicSupported(string topic)
		{
			if (string.Compare(topic, cTopicOpenFile, true) == 0)
				return true;
			return false;
		}

		/// <summary>
		/// Expects the form open("path"): skipping 6 characters drops open(" and subtracting 8
		/// drops the closing "). For example open("C:\a.aprx") gives C:\a.aprx.
		/// </summary>
		protected internal override bool DDEExecuteCommand(string topic, string commandString)
		{
			if ((string.Compare(topic, cTopicOpenFile, true) == 0) && commandString.StartsWith("open("))
			{
				const int start = 6;
				string path = commandString.Substring(start, commandString.Length - (start + 2));
				return OpenFileFromDDE(path);
			}
			return false;
		}
		/// <summary>
		/// A request is queued and retried every 200 ms on the dispatcher until the application is
		/// idle, initialised and not already opening from DDE. After 120 busy ticks, about 24
		/// seconds, it gives up.
		/// </summary>
		private bool OpenFileFromDDE(string path)
		{
			// if called at startup (via command line) skip
			//
			if (++_ddeOpenCount == 1)
			{
				// /dde in command line this is an extra call occurring at startup
				//
				if (Environment.CommandLine.Contains(" /dde "))
					return true;
			}

			// A path that does not exist is rejected at once; otherwise the request counts as
			// accepted even if it later times out.
			if (!File.Exists(path))
				return false;

			int retryCount = 0;
			// retry if currently busy and not too close
			_ddeOpenFilePath = path;
			if (!_ddeOpenQueued)
			{
				_ddeOpenQueued = true;
				var timer = new DispatcherTimer(TimeSpan.FromMilliseconds(200), DispatcherPriority.Background, (sender, args) =>
				{
					if (ArcGIS.Desktop.Framework.FrameworkApplication.IsBusy || _openingFromDDE || !ArcGIS.Desktop.Framework.FrameworkApplication.Initialized)
					{
						// stop retrying if the application stays busy
						if (++retryCount > 120)
						{
							(sender as DispatcherTimer).Stop();
							_ddeOpenQueued = false;
						}
					}
					else
					{
						(sender as DispatcherTimer).Stop();

						// A project whose URI already matches the requested path, compared
						// case-sensitively, is not opened again.
						var project = Project.Current;
						// not already the current project
						if ((project != null) && (string.Compare(project.URI, path, false) == 0))
							_ddeOpenQueued = false;
						else
						{
							try
							{
								_openingFromDDE = true;
								_ddeOpenQueued = false;
								CoreModule.OpenProjectAsync(_ddeOpenFilePath).ContinueWith(t =>
								{
									_openingFromDDE = false;
								});
							}
							finally
							{
								_openingFromDDE = false;
							}
						}
					}
				}, Dispatcher.CurrentDispatcher);
				timer.Start();
			}

			return true;
		}

		/// <summary>
		/// A .aprx file is read as a zip archive from a temporary copy; a sourceUrl in
		/// basemanifest.json makes it a portal project. Other URIs are tried as portal item URLs.
		/// Anything without a portal URL opens as a local project.
		/// </summary>
		internal override async Task OpenProjectAsync(string projectUri)
		{
			var portalUrl = string.Empty;
			var projectName = projectUri;

			// Check to see if this is a portable project (not extracted or editable)
			if (Path.HasExtension(projectUri) && Path.GetExtension(projectUri).ToLowerInvariant() == ".aprx")
			{
				// Assume this is a portable project
				try
				{
					projectName = Path.GetFileNameWithoutExtension(projectUri);

					// Copy the file to the local temp directory
					var outputFileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + ".tmp");
					// Copying to a unique temp file lets the archive be read without holding the
					// original file.
					File.Copy(projectUri, outputFileName, true);

					using (var zip = ZipFile.OpenRead(outputFileName))
					{
						var manifestEntry = zip.GetEntry(@"basemanifest.json");
						if (manifestEntry != null)
						{
							using (var src = new StreamReader(manifestEntry.Open()))
							{
								using (var doc = JsonDocument.Parse(src.ReadToEnd()))
								{
									// Try to get the "Source Url"
									var root = doc.RootElement;
									// GetProperty throws when the manifest lacks sourceUrl, so
									// such a file reaches the general catch, which shows the error
									// and returns; a file with no manifest opens as local.
									var portalUrlElement = root.GetProperty(@"sourceUrl");
									portalUrl = portalUrlElement.GetString();
									if (!string.IsNullOrEmpty(portalUrl))
										projectName = Path.GetFileNameWithoutExtension(projectUri);
								}
							}
						}
					}

					// get rid of the local file
					File.SetAttributes(outputFileName, FileAttributes.Normal);
					File.Delete(outputFileName);
				}
				catch (UnauthorizedAccessException)
				{
					// Only shown if user attempts to open a portable project that cannot be modified
					DialogManager.ShowMessageBox(
						string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectErrorOnOpenFMT, projectName) +
						ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectErrorOnOpenUnableToOpenReadOnlyPortalProject,
						ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectOpenPortalProjectCaption, MessageBoxButton.OK, MessageBoxImage.Error);
					// Access errors show the read-only portal project message and stop the open.
					return;
				}
				catch
				{
					DialogManager.ShowMessageBox(
						string.Format(ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectErrorOnOpenFMT, projectName) +
						ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectErrorOnOpenUnableToDetermineProjectType,
						ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectOpenFailure, MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}
			}
			else
			{
				// Try to build the url
				var portalItemUrl = Util.ComputePortalProjectItemUrl(projectUri.TrimEnd('/'));

				// validate the portalProject url if we find a portal for the url
				if (!string.IsNullOrEmpty(portalItemUrl) &&
					CoreModule.ProjectService.GetProProjectExists(portalItemUrl))
				{
					// Computed. Confirmed. The referenced portal project exists. Open it!
					portalUrl = portalItemUrl;
					projectName = Util.GetPortalProjectName(portalItemUrl);
				}
			}

			//if there is a portal url AND a project name, open it as a portal project
			if (!string.IsNullOrEmpty(portalUrl) && !string.IsNullOrEmpty(projectName))
			{
				// The usage log records whether the project was opened from a portal or as a local
				// file.
				ArcGIS.Desktop.Internal.Framework.UserExperienceImprovementLog.Log(ArcGIS.Desktop.Internal.Framework.UserExperienceEventType.ExecuteCommand, "OpenProject", "Portal");

				await CoreModule.Current.OpenProProjectAsync(portalUrl, projectName, string.Empty, string.Empty);
			}
			else
			{
				ArcGIS.Desktop.Internal.Framework.UserExperienceImprovementLog.Log(ArcGIS.Desktop.Internal.Framework.UserExperienceEventType.ExecuteCommand, "OpenProject", "Local");

				await CoreModule.OpenProjectAsync(projectUri);
			}
		}

		protected override string LayoutFile
		{
			get
			{
				// Computed once and cached as LocalApplicationData\ESRI\ArcGISSettings.xml.
				return _layoutFile ??
					   (_layoutFile =
						System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
							@"ESRI\ArcGISSettings.xml"));
			}
		}

		protected override bool ApplicationHasMonetizedExtensions
		{
			get
			{
				return true;
			}
		}

		protected internal override FrameworkElement TitleBarControlPopup
		{
			get
			{
				// Created on first use, but never in test mode, where the property returns null.
				if (_projectTitleBarPopupView == null && !ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)
					_projectTitleBarPopupView = new ProjectTitleBarPopupView();
				return _projectTitleBarPopupView;
			}
		}
		#endregion
		#region Properties

		/// <summary>
		/// Created once when the type initialises and shared by every caller.
		/// </summary>
		public static TimeZoneManager TimeZoneManager { get; } = new TimeZoneManager();

		public static IANATimeZoneManager IANATimeZoneManager { get; } = new IANATimeZoneManager();

		private string _layoutFile;
		private FrameworkElement _projectTitleBarPopupView;
		#endregion

	}
}
