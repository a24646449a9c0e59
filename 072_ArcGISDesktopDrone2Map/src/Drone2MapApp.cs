using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Runtime.InteropServices;
using System.IO;
using System.Reflection;

using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using System.Xml.Linq;

using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core.Language;
using System.Windows.Threading;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;

using System.Threading;
using QuaneniaSoftware.Windows.Controls.Bars;
using QuaneniaSoftware.Windows.Themes;
using QuaneniaSoftware.Windows.Themes.Generation;

using Microsoft.Win32;

using ArcGIS.Desktop.Drone2Map.BrowseFilter;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using RegistrySettings = ArcGIS.Desktop.Core.RegistrySettings;

namespace ArcGIS.Desktop.Drone2Map
{
  public class Drone2MapApp : ProBasedApp
  {
    private Window _window = null;
    private static string _assemblyPath;
    public static string AssemblyPath => _assemblyPath;

    [DllImport("MappingCoreLib.dll", EntryPoint = "WaitForIdleOnPool", CharSet = CharSet.Unicode, SetLastError = true)]
    static extern int WaitForIdleOnPool(uint timeout);

    public Drone2MapApp()
    {
      // Base does stuff, but we want to catch exceptions
      try
      {
        Init();
      }
      catch
      { }
    }

    public FileVersionInfo ApplicationVersion
    {
      get
      {
        Assembly oEntryAssembly = Assembly.GetEntryAssembly();
        return oEntryAssembly == null ? null : FileVersionInfo.GetVersionInfo(oEntryAssembly.Location);
      }
    }

    /// <summary>
    /// Keys are prefixes of the internal document version, and values are the display prefixes that
    /// replace them. Both 2.8 and 2.9 map to 2021.1.
    /// </summary>
    private readonly IDictionary<string, string> _proDocumentToD2mDocumentVersion = new Dictionary<string, string>()
    {
        //D2M	   Pro
        //x	      3.2		Drone2Map 1.1 or earlier projects
        //2.0.x		2.4.x
        //2.1.x   2.5.x
        //2.2.x   2.6.x
        //2.3.x   2.7.x
        //2021.1.x	2.8.x 2.9.x   ( 2.9 was a typo in the version, should have been 3.0
        //2022.1.x  3.0.x
        //2023.1.x  3.1.x
        //2023.2.x  3.2.x
        //2024.1.x  3.3.x
        //2024.2.x  3.4.x
        //202y.1.x  3.y.x
        //202y.2.x  3.y+1.x

        ["2.4."] = "2.0.",
        ["2.5."] = "2.1.",
        ["2.6."] = "2.2.",
        ["2.7."] = "2.3.",
        ["2.8."] = "2021.1.",
        ["2.9."] = "2021.1.",
        ["3.0."] = "2022.1.",
        ["3.1."] = "2023.1.",
        ["3.2."] = "2023.2.",
        ["3.3."] = "2024.1.",
        ["3.4."] = "2024.2.",
        ["3.5."] = "2025.1.",
        ["3.6."] = "2025.2.",
        ["3.7."] = "2026.1.",
        ["3.8."] = "2026.2.",
        ["3.9."] = "2027.1.",
        ["4.0."] = "2027.2.",
        ["4.1."] = "2028.1.",
        ["4.2."] = "2028.2.",
    };

    void Init()
    {
            // adjust activation options
            this.BlockSavePromptOnProjectClose = true;

            // we need to do this early as the RECENT list shoudl be up to date when we open a project
            this.ConfigurationManager = new Drone2MapConfigurationManager();
      try
      {
                this.ConfigurationManager.ReadSettings();
                // *4.1 workaround - trying to fix the rogue 'save' button on the QAT. The callback seems to get a 'save project' command and 
                // then it tries to activate it (the 'save project' app's python exe).
                // We can see the command launched but for some reason the app never seems to activate. This need some research
                if (this.ConfigurationManager.QatPosition != 0)
                {
                    this.ConfigurationManager.WriteXML("esri_core_saveProjectButton", 0 /*bottom*/, doRewrite: false);
                }
            }
      catch {
                // OK if there is no configuraiton file
            }

      // Tell the framework what we're called - cosmetic only
      AppName = ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID;
      // Runs after ReadSettings. A missing or unreadable configuration file is tolerated by the
      // empty catch above.
      ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppShortName = ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID;

      // load all the Drone2Map startup shenanigans
      Load();
    }

        /// <summary>
        /// Applies updated D2M theme settings using the provided theme intent.
        /// Registers a custom D2M theme definition with modified color/styling
        /// when the intent is UpdateTheme.
        /// </summary>
        /// <param name="themeIntent">The intent describing how the theme should be updated (e.g. UpdateTheme).</param>
        protected override void UpdateTheme(ThemeIntent themeIntent)
        {
            if (themeIntent == ThemeIntent.UpdateTheme)
            {
                ThemeManager.RegisterThemeDefinition(new ThemeDefinition("Custom", themeIntent) 
                {
                    BarItemBackgroundStateKind = BackgroundStateKind.FillHint,

                    BaseGrayscaleSaturation = 0,
                    ButtonBackgroundGradientKind = GradientKind.ThreeStop,
                    DockGuideColorFamilyName = ColorFamilyName.PrimaryAccent,
                    GrayMin = 30,
                    GraySilverRatio = 0.45,
                    PreviewTabColorFamilyName = ColorFamilyName.PrimaryAccent,
                    ProgressColorFamilyName = ColorFamilyName.PrimaryAccent,
                    PrimaryAccentColorFamilyName = ColorFamilyName.PrimaryAccent,
                    WindowColorFamilyName = ColorFamilyName.PrimaryAccent,
                    BaseColorGreen = System.Windows.Media.Color.FromRgb(35, 101, 51),
                    RequireDarkerBorders = false,
                    TabCornerRadius = 0.0,
                    ToolBarButtonCornerRadius = 3.0
                });
            }
        }

    protected internal override bool IsCommandSearchVisible
    {
      get { return false; }
    }

    protected internal override bool IsQatCustomizeButtonVisible
    {
      // for 3.0 this button opens the Shared UI for Esri Software, location and password sections
      get { return false; }
    }

    // same implementation as Pro app - remove the 'custom customize' button from the Project Tab Group dropdown
    // since it causes a crash for some reason.
    protected internal override void OnRibbonMenuOpening(object sender, BarMenuEventArgs e)
    {
      // The App will overwrite the QAT dropdown menus for old Project-based QAT
      // The App will overwrite the TabGroup dropdown menus for new Document-based QAT, i.e. Project tab group
      if ((e.Kind == BarMenuKind.QuickAccessToolBarDropDown) ||
          (e.Kind == BarMenuKind.TabGroupDropDown))
      {
        e.Menu.Items.Clear();
      }
    }

    protected internal override async Task OnCheckLicenseAsync()
    {
      await InitializeLicensing();

      // more initialization was done here for data extract task, but we don't need this for Drone2Map
      InitializeGeoprocessing();
    }

    internal override XElement LoadSystemBrowseFiltersXML(string browseFiltersXmlFullPath)
    {
      var x = base.LoadSystemBrowseFiltersXML(browseFiltersXmlFullPath);
      return BrowseFilterCustomization.Execute(x);
    }

    public override string ProjectFileDisplayVersionFromCIMDocumentVersion(string docVersion)
    {
      if (!string.IsNullOrWhiteSpace(docVersion))
      {
        foreach (var pair in _proDocumentToD2mDocumentVersion)
        {
          // Only the first matching prefix is rewritten. For example, "3.3.12345" becomes
          // "2024.1.12345". A version with no matching prefix, or a null or blank one, is returned
          // unchanged.
          if (docVersion.StartsWith(pair.Key))
            return docVersion.Replace(pair.Key, pair.Value);
        }
      }
      return docVersion;
    }

    protected internal override bool CanSuppressNotification(ArcGIS.Desktop.Framework.Notification notification)
    {
      if (AddDataRes.LayerHasNoVcsDetails.Equals(notification?.Message))
        return true;

      return false;
    }

    #region Geoprocessing
    private void InitializeGeoprocessing()
    {
      var gp = FrameworkApplication.FindModule("esri_geoprocessing_module");
    }
    #endregion

    #region test initialize

    internal async Task TestModeInitialize()
    {
      System.Diagnostics.Stopwatch watch = new System.Diagnostics.Stopwatch();
      watch.Start();
      // Initialize sign on services (connect with backend)
      try
      {
        SignOn.SetSignOnDlgCallback();
        SignOn.Init();
      }
      catch {}

      var err = LicenseManager.InitProLicense();

      LicenseManager licenseMgr = CoreModule.GetLicenseManager();
      licenseMgr.CheckingForLicense = true;
      // The stopwatch covers sign-on, license initialization and the license check. The app is
      // marked ready only when the check succeeds.
      var result = await CheckForLicenseAsync(licenseMgr, err);
      licenseMgr.CheckingForLicense = false;
      watch.Stop();

      _licenseAcquireTime = watch.Elapsed;

      if (result.Item1)
      {
        base.OnApplicationReady();
        WaitForReady(-1);
      }

      return;
    }

    #endregion

    public override string ProjectFileExtension => ".d2mx";

    private void Load()
    {
      Assembly assembly;

      // This entry assembly is for project loading. If the program is being run in Visual Studio for testing purposes, 
      // it needs to get the executing assembly and rebuild the path. This is just a solution for debugging purposes.
      if (!FrameworkApplication.TestMode)
      {
        assembly = Assembly.GetEntryAssembly();
      }
      else
      {
        // Running the test system for developing
        assembly = Assembly.GetExecutingAssembly();
      }

      // Load the resource strings culture manually so that it's available to all later loading. We load the UI culture from registry
      // if its available. If not, we let .NET determine the culture and remember it to the registry:

      RegistrySettings rs = new RegistrySettings();
      CultureInfo ci = LanguageModel.GetUICulture();
      // When resources for the detected culture are missing, a non-English culture is persisted as
      // en-US and the session falls back to "en". The skip setting bypasses this check.
      if (!rs.SkipLanguagePackVerification && !LanguageModel.AreResourcesAvailable(ci))
      {
        if (ci.TwoLetterISOLanguageName != "en")
          LanguageModel.WriteUICulture("en-US");
        ci = CultureInfo.CreateSpecificCulture("en");
      }

      new PortalRegistryManager(rs).MergeRegistryPortalList();

      // If we're expecting a 'Drone2Map' license type then remove the 'CLASSIC' portal registry key created at start up.
      // This clears Pro's offline entitlements registry key preventing the app from falling back to Single Use if a
      // Drone2Map license could not be found
      RegistryKey reg = Registry.CurrentUser.CreateSubKey(PortalRegistryManager._SignIn_SettingsRegPath);
      if (reg != null)
      {
        bool bExists = true;
        RegistrySettings.ReadString(reg, PortalRegistryManager._License_Portal_Registry, out bExists);
        // The portal license value is deleted only when the product's Licensing key reports
        // SOFTWARE_TYPE CLASSIC, compared without regard to case.
        if (bExists)
        {
        RegistryKey licensingRegKey = Registry.CurrentUser.OpenSubKey(@"Software\ESRI\" + ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID + @"\Licensing");
        if (licensingRegKey != null)
        {
          string productType = RegistrySettings.ReadString(licensingRegKey, "SOFTWARE_TYPE", out bExists);
          if (bExists && string.Equals(productType, "CLASSIC", StringComparison.OrdinalIgnoreCase))
            reg.DeleteValue(PortalRegistryManager._License_Portal_Registry, false);
         }
        }
      }

    // Load setting to determine whether to check for updates at start up
    AdminCheckForUpdatesAtStartup = rs.UpdatesAtStartup;

      // Initialize sign on services (connect with backend)
      try
            {
        SignOn.SetSignOnDlgCallback();
            }
      catch {
                // failed to contact SING ON service. service may be down.
                // We need this to proceed to open project
             }



      // store off the path as not to search for it later
      _assemblyPath = assembly.Location;
      string rootDir = System.IO.Path.GetDirectoryName(_assemblyPath);

      // when running in test we need to go up 2 dirs
      if (FrameworkApplication.TestMode)
      {
        // In test mode the binaries sit two folders below the root, so the path is rebuilt to
        // point at Drone2Map.exe there.
        rootDir = System.IO.Path.GetDirectoryName(rootDir);
        rootDir = System.IO.Path.GetDirectoryName(rootDir);

        // reset the assemby path so we can pass the correct one to react. This lets the rect test harness app find Drone2Map.exe
        _assemblyPath = System.IO.Path.Combine(rootDir, "Drone2Map.exe");
      }



      if (ci != null)
      {
        SetCurrentCulture(ci.Name);
      }
      else
        SetCurrentCulture(null); //default to current system Windows UI culture.

      // The culture must be set before PreInitialize, and extensions must be registered before
      // Initialize, so both are in place for the later loading.
      PreInitialize();

      // now load the Drone2Map AddIn customization dlamls (assuming none exist yet)
      LoadExtensions();

      // load the Drone2Map themes, images, etc
      // always use the dark theme
      FrameworkApplication.ApplicationTheme = ApplicationTheme.Dark;

      Initialize();

      LoadDrone2MapResources();
    }


    private void LoadDrone2MapResources()
    {
      ResourceDictionary appResourceDictionary = System.Windows.Application.Current.Resources;
      appResourceDictionary.BeginInit();
      // This is an assignment, not a comparison: the theme is forced to Dark, so only the Dark
      // branch ever runs.
      switch (FrameworkApplication.ApplicationTheme = ApplicationTheme.Dark)
      {
                case ApplicationTheme.HighContrast:
                    appResourceDictionary.MergedDictionaries.Add(new FrameworkResourceDictionary { Source = new Uri("pack://application:,,,/ArcGIS.Desktop.Drone2Map.Resources;component/Images.xaml") });
                    break;

        case ApplicationTheme.Dark:

          // remove 'default light' theme resources
          // Remove the standard Images.xaml - it has the same keys as the custom one
          var toRemove = appResourceDictionary.MergedDictionaries.Where(x => x.Source != null).FirstOrDefault(x => x.Source.AbsoluteUri.Contains("/Images.xaml"));
          if (toRemove != null)
            appResourceDictionary.MergedDictionaries.Remove(toRemove);

          // Add dark theme + custom images

                    appResourceDictionary.MergedDictionaries.Add(new FrameworkResourceDictionary { Source = new Uri("pack://application:,,,/ArcGIS.Desktop.Drone2Map.Resources;component/Themes/DarkD2M.xaml") });
                    appResourceDictionary.MergedDictionaries.Add(new FrameworkResourceDictionary { Source = new Uri("pack://application:,,,/ArcGIS.Desktop.Drone2Map.Resources;component/ImagesDark.xaml") });
                    break;


        case ApplicationTheme.Default:
        default:
                    appResourceDictionary.MergedDictionaries.Add(new FrameworkResourceDictionary { Source = new Uri("pack://application:,,,/ArcGIS.Desktop.Drone2Map.Resources;component/Images.xaml") });
          break;
      }

      appResourceDictionary.EndInit();
    }


    ///<summary>
    ///Get D2M Extensions from the application folder
    ///</summary>
    ///<returns></returns>
    private void LoadExtensions()
    {
      string rootDir = System.IO.Path.GetDirectoryName(_assemblyPath);
      if (string.IsNullOrWhiteSpace(rootDir)) return;

      string extDirInstall = System.IO.Path.Combine(rootDir, "Extensions");

      // This checks rootDir, not the Extensions folder, so the ADCore.daml entry is added even
      // when Extensions does not exist.
      if (!System.IO.Directory.Exists(rootDir)) return;
      List<string> addinPaths = new List<string>()
      {
        System.IO.Path.Combine(extDirInstall, "Core", "ADCore.daml" )
    };
      foreach (var addinPath in addinPaths)
      {
        AddInEntry currentAddIn = new AddInEntry(addinPath, AddInLocation.Local);
        AddInList.Add(currentAddIn);
      }
    }

    ///** BASE METHOD OVERRIDES ***/


    protected override UIElement OnShowStartPage()
    {
      bool bAdvanced = Drone2MapModule.Instance.D2MService.IsDrone2MapAdvancedLicensed;
      Util.ApplicationStateUtils.SetState("esri_drone2map_AdvancedLicenseState", bAdvanced);

      var sp = new StartPage();

      return sp;
    }


    ///**** SPLASH SCREEN ****/

    // Base class implementation shows a splash screen. We don't like it because it can't show if it got embedded, 
    // and I don't know how to change the splash screen.
    // OnShowSplashScreen is a client side API
    // ShowSplashScreenAtStartup is an ESRI side attribute on the application (framework.resource)
    private void ShowCustomSplashScreen()
    {
      // The splash screen runs on its own STA thread with its own dispatcher, so it stays
      // responsive while the main thread starts up. The caller blocks until it is shown, or at
      // most 5 seconds, or until creating it fails.
      var displayed = new ManualResetEvent(false);
      // Start custom splash screen on a different uithread
      var thread = new System.Threading.Thread(() =>
      {
        try
        {
          this._window = new SplashScreen();
          var dispacher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
          if (dispacher != null)
          {
            dispacher.UnhandledException += SplashScreen_OnUnhandledException;
          }

          if (_window != null)
          {
            this._window.Show();
            displayed.Set();
            this._window.Closed += (object s, EventArgs e) =>
            {
              // Closing the window ends that thread's Dispatcher.Run loop, which lets the splash
              // thread exit.
              this._window.Dispatcher.InvokeShutdown();
            };
            System.Windows.Threading.Dispatcher.Run();
          }
        }
        catch
        {
          displayed.Set();
        }
      });
      thread.SetApartmentState(System.Threading.ApartmentState.STA);
      thread.Start();
      displayed.WaitOne(5000);
    }



    // in case we have an unhundled exception on the custom splash screen thread, we don't want to crash,
    // so we need to catch it and ignore it (custom splash screen is not critical for the app)
    private void SplashScreen_OnUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
    {
      e.Handled = true; // doing this to catch exception in code bellow, don't know more effective way to catch, Console.WriteLine
    }

    private void CloseCustomSplashScreen()
    {
      // Shutdown and close are marshalled onto the splash thread, which owns the window. If no
      // splash was shown, this does nothing.
      this._window?.Dispatcher?.Invoke(
      (Action)(() =>
      {
        // since we cannot use window.ShowSplashScreen=False, this will have to work
        SplashScreen.Shutdown();
        _window.Close();
        _window = null;
      }));
    }

    protected override void OnShowSplashScreen(bool show)
    {
      // emprically, it seems that Show is always called to be the value of FrameorkApplicaiton.TestMode
      if (show == true && FrameworkApplication.TestMode)
        return;

      if (show == true)
        ShowCustomSplashScreen();
      else
      {
        try
        {
          // see UWG-3469. Install log says we fail to close the splash screen in non-test scenario
          CloseCustomSplashScreen();
        }
        catch {
        }
      }
    }

    ///**** SPLASH SCREEN ****/

    #region Shutdown
    protected override void OnExit(ExitEventArgs e)
    {
      base.OnExit(e);

      this.InternalOnExit();
    }

    protected override void InternalOnExit()
    {
      // can cause side effects like heap corruption in Report2GoTask
      Drone2MapModule.Instance.ClearTempFiles();

      base.InternalOnExit();

      // don't wait for the GarbageCollector to shutdown the engine interface
      Drone2MapModule.Instance.WorkspaceEngineInterface?.Shutdown();

      Drone2MapModule.Instance.D2MService?.Shutdown();

      if (_isConcurrentUse)
        LicenseManager.LicensingService.ExtensionManager_End();

      // Waits up to 30 seconds for the native pool to go idle before services are shut down.
      WaitForIdleOnPool(30000);
      ShutdownServices();

      // A result of 258 matches the Win32 WAIT_TIMEOUT value. If viewers have not closed within 60
      // seconds, the process is killed, and ShutdownBGLGraphics is skipped.
      if (258 == ArcGIS.Desktop.Internal.Framework.FrameworkApplication.WaitForViewersToClose(60000)) {
        Process.GetCurrentProcess().Kill();
      }

      ShutdownBGLGraphics();
    }

    protected override async Task<bool> OnPrepareForShutdownAsync()
    {
      //Give the model a chance to ask the user to cancel a long running D2M0 operation
      if (!await Drone2MapModule.Instance.D2MService.VerifyUserWantsToStopActionIfProcessingAsync(StopProcessingCheckMode.Shutdown))
        return false;

      await Drone2MapModule.Instance.TryPrepareProjectForClosing();

      return await CoreModule.PrepareForShutdownAsync();
    }


    #endregion shutdown

    protected override void OnActivated(EventArgs e)
    {
      base.OnActivated(e);

      // Refresh the HomeServer URI saved in the registry used by the browser based services
      // during Pro application start up only occurs in the constructor, whwe need to update this
      // whenever the active portal changes. Browser based services use this setting at start up to
      // determine the URI to use to make sign in attempts to a portal. Sign in attempts with the
      // Service Center browser based services still happen at Pro application start up.
      // Note : This block cannot run on the UI thread because of how GetActivePortal is implemented
      Task.Run(() =>
      {
        // Runs off the UI thread. Every activation rewrites the home server URI with the current
        // active portal.
        var portal = ArcGISPortalManager.Current.GetActivePortal();
        if (portal != null)
        {
          using (RegistryKey key = Registry.CurrentUser.CreateSubKey(PortalRegistryManager._SignIn_SettingsRegPath))
            key?.SetValue(@"HomeServerURIFile", portal.PortalUri.ToString());
        }
      });
    }

    internal override async Task OpenProjectAsync(string projectUri)
    {
      await Drone2MapModule.Instance.OpenD2mxProject(projectUri);
    }


    protected override string LayoutFile
    {
      get
      {
        return String.Empty;
      }
    }
    protected override string LicenseGuardMutexId
    {
      get
      {
        return "35233855-A187-4BF4-947D-35390FE1505C";
      }
    }
  }
}
