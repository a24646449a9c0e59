using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Xml.Linq;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Diagnostics;
using ArcGIS.Desktop.Internal.Framework.Ribbon;
using QuaneniaSoftware.Windows.Controls.Bars;
using QuaneniaSoftware.Windows.Themes.Generation;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>
  /// The start, configuration and shutdown of the application object: the application (the
  /// launcher's ProApp) makes its list of configurations (AddInList), calls PreInitialize and
  /// Initialize, which read them; Run then shows the main window (OnStartup), waits for the
  /// licence (OnCheckLicenseAsync) and loads the modules (ContinueInitializing).
  /// </summary>
  public partial class FrameworkApplication
  {
    private static FrameworkApplication _this;
    private static bool _restartRequred;
    private static readonly List<string> _tellMeSearchTermFiles = new List<string>();
    private bool _splashShown;

    [DllImport("DADFLib.dll", EntryPoint = "ShutdownServices")]
    private static extern void ShutdownServicesNative();

    #region The application object

    /// <summary>The running application object (null before it is made).</summary>
    internal static FrameworkApplication ProCurrent => _this;

    /// <summary>The name the application shows (its title); the application name until a configuration sets one.</summary>
    public static string Name
    {
      get => _this?._name ?? AppName;
      set
      {
        if (_this == null)
          return;
        _this._name = value;
        _this.UpdateWindowTitle();
      }
    }

    /// <summary>True once the modules are loaded and the application is ready.</summary>
    public static bool Initialized => _this != null && _this._isAppReady;

    /// <summary>The command search term files of the extensions (CommandSearchTerms.xml), which the start collects.</summary>
    public static List<string> TellMeSearchTermFiles => _tellMeSearchTermFiles;

    /// <summary>Finds the extensions' assemblies, which the start registers by name.</summary>
    public static AssemblyResolver AssemblyResolver => _this?._assemblyResolver;

    /// <summary>The module that keeps the application's state with the project.</summary>
    public static IPersistModule PersistenceManager
    {
      get => _this?._persistenceObject;
      set
      {
        if (_this != null)
          _this._persistenceObject = value;
      }
    }

    /// <summary>True to look for updates at start: the user's choice, unless the administrator turned it off.</summary>
    public static bool CheckForUpdatesAtStartup
    {
      get => (_this == null || _this._adminCheckForUpdatesAtStarup) && ArcGIS.Desktop.Framework.Properties.Settings.Default.CheckForUpdatesAtStartup;
      set => ArcGIS.Desktop.Framework.Properties.Settings.Default.CheckForUpdatesAtStartup = value;
    }

    /// <summary>The configurations the application reads at start, in order (the core's first).</summary>
    public List<AddInEntry> AddInList => _addIns;

    /// <summary>False when the administrator turned off the check for updates at start.</summary>
    public bool AdminCheckForUpdatesAtStartup
    {
      get => _adminCheckForUpdatesAtStarup;
      set => _adminCheckForUpdatesAtStarup = value;
    }

    /// <summary>The quick access toolbar's commands.</summary>
    internal List<QuickAccessItem> QuickAccessItems { get; set; }

    #endregion

    #region What the application overrides

    /// <summary>Shows (true) or closes (false) the splash screen.</summary>
    protected virtual void OnShowSplashScreen(bool show)
    {
    }

    /// <summary>The page shown when the application is ready; null for none.</summary>
    protected virtual UIElement OnShowStartPage() => null;

    /// <summary>Asked before the application closes; false keeps it open.</summary>
    protected virtual Task<bool> OnPrepareForShutdownAsync() => Task.FromResult(true);

    /// <summary>The file that keeps the window's layout between sessions.</summary>
    protected virtual string LayoutFile =>
      Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ESRI", Model.AppShortName + "Settings.xml");

    /// <summary>Lets the application add configuration of its own after the list's.</summary>
    protected virtual void OnConfigure(IConfigureCustomizations configure)
    {
    }

    /// <summary>
    /// Lets the application register theme definitions of its own before the main window takes
    /// the theme; the intent is that of the application's theme.
    /// </summary>
    protected virtual void UpdateTheme(ThemeIntent themeIntent)
    {
    }

    /// <summary>True when the main window shows the command search box.</summary>
    protected internal virtual bool IsCommandSearchVisible => true;

    /// <summary>True when the quick access toolbar shows its customize button.</summary>
    protected internal virtual bool IsQatCustomizeButtonVisible => true;

    /// <summary>Lets the application change a menu of the ribbon (its kind in the arguments) before it opens.</summary>
    protected internal virtual void OnRibbonMenuOpening(object sender, BarMenuEventArgs e)
    {
    }

    /// <summary>Checks the application's licence; the application waits for it before it loads its modules.</summary>
    protected internal virtual Task OnCheckLicenseAsync() => Task.CompletedTask;

    /// <summary>Prepares the sign-in that the licence check may need.</summary>
    protected internal virtual void InitializeSignOn()
    {
    }

    /// <summary>The controls shown in the window's title bar; null for none.</summary>
    protected internal virtual UIElement OnUpdateWindowControls() => null;

    /// <summary>The popup of the window's title.</summary>
    protected internal virtual FrameworkElement TitleBarControlPopup => null;

    /// <summary>True when the application handles DDE commands of the topic.</summary>
    protected internal virtual bool DDEIsTopicSupported(string topic) => false;

    /// <summary>Runs a DDE command; returns whether it ran.</summary>
    protected internal virtual bool DDEExecuteCommand(string topic, string commandString) => false;

    /// <summary>Checks the application's configuration manager (its licence) once the configurations are read; false stops the application.</summary>
    protected virtual bool ValidateConfigurationManager() => true;

    /// <summary>True for an application whose extensions are licensed through the portal (products with a licence code).</summary>
    protected virtual bool ApplicationHasMonetizedExtensions => false;

    /// <summary>The framework's part of the exit, which the application runs from its own: the user settings are saved and the event log closed.</summary>
    protected virtual void InternalOnExit()
    {
      ArcGIS.Desktop.Framework.Properties.Settings.Default.Save();
      if (IsDiagnosticsEnabled)
        ArcGIS.Desktop.Internal.Framework.Win32.UnsafeNativeMethods.EventLogClose();
    }

    #endregion

    #region Start

    /// <summary>
    /// Called by the application before it lists its configurations: shows the splash screen
    /// and resets the framework's model, so that the list's configurations are the only ones.
    /// </summary>
    protected void PreInitialize()
    {
      Model.Reset();
      _installationDir = new DirectoryInfo(AppContext.BaseDirectory);
      if (!_splashShown)
      {
        _splashShown = true;
        OnShowSplashScreen(true);
      }
    }

    /// <summary>
    /// Reads the configurations of AddInList in order, then the application's own
    /// (OnConfigure), and prepares the sign-in; the start may then go on (OnStartup).
    /// </summary>
    protected void Initialize()
    {
      foreach (AddInEntry entry in _addIns.ToList())
      {
        try
        {
          ReadConfiguration(entry);
        }
        catch (Exception e) when (e is IOException || e is System.Xml.XmlException || e is InvalidDataException || e is UnauthorizedAccessException)
        {
          Utilities.EventLog.Write(Utilities.EventLog.EventType.Error, $"Configuration not read: {entry.Path}. {e.Message}", false);
        }
      }
      OnConfigure(new ConfigureCustomizations(daml => Model.CustomizationRegistry.AddConfiguration(daml, ContainerOf(daml, _installationDir?.FullName ?? AppContext.BaseDirectory))));
      if (!ValidateConfigurationManager() || !ConfigurationAllowsStart())
      {
        Shutdown();
        return;
      }
      InitializeSignOn();

      _isStartupSafe = true;
      if (_redoStartup)
      {
        _redoStartup = false;
        OnStartup(_startUpEventArgs);
      }
    }

    /// <summary>
    /// Reads one configuration: an extension's DAML, whose classes are in the assembly its root
    /// names (defaultAssembly) in the same folder; or an add-in or configuration archive, which is
    /// unpacked to the user's assembly cache first (its Config.daml, and the assemblies under Install).
    /// </summary>
    internal void ReadConfiguration(AddInEntry entry)
    {
      if (string.IsNullOrEmpty(entry.Path) || !File.Exists(entry.Path))
        return;
      var script = new Registry.Script(entry.Path, null);
      XDocument daml = script.XMLDoc();
      if (daml == null)
        return;
      bool archive = !string.Equals(Path.GetExtension(entry.Path), ".daml", StringComparison.OrdinalIgnoreCase);
      // The application's core configuration is its database: the running configuration may change it first.
      if (!archive && string.Equals(Path.GetFileName(entry.Path), "ADCore.daml", StringComparison.OrdinalIgnoreCase))
        ConfigurationManager?.OnUpdateDatabase(daml);
      if (archive && !_assemblyCacheFolders.Contains(script.CacheFolder))
      {
        _assemblyCacheFolders.Add(script.CacheFolder);
        // The add-in's assemblies are found by name, as the extensions' are (its classes in them named with them).
        string install = Path.Combine(script.CacheFolder, "Install");
        foreach (string assembly in Directory.Exists(install) ? Directory.EnumerateFiles(install, "*.dll") : Enumerable.Empty<string>())
          AssemblyResolver?.AddExtensionAssembly(Path.GetFileName(assembly), assembly);
      }
      Model.CustomizationRegistry.AddConfiguration(daml, ContainerOf(daml, archive ? Path.Combine(script.CacheFolder, "Install") : script.CacheFolder));
    }

    /// <summary>Tells the running configuration that the application initializes; false when it cancels the start.</summary>
    private bool ConfigurationAllowsStart()
    {
      var args = new System.ComponentModel.CancelEventArgs();
      ConfigurationManager?.OnApplicationInitializing(args);
      return !args.Cancel;
    }

    /// <summary>The path of the assembly that a configuration's root names (defaultAssembly) in the folder; null when it names none.</summary>
    private static string ContainerOf(XDocument daml, string folder)
    {
      string assembly = (string)daml.Root?.Attribute("defaultAssembly");
      return string.IsNullOrEmpty(assembly) ? null : Path.Combine(folder, assembly);
    }

    /// <summary>Adds a note (key and text) to the crash report that the engine writes if the application fails.</summary>
    public static void SetCrashDumpComment(string key, string comment) => Model.SetCrashDumpComment(key, comment);

    /// <summary>Adds a filter that sees the commands the user runs and may stop them.</summary>
    public static void RegisterCustomizationFilter(CustomizationFilter filter) => Model.RegisterCustomizationFilter(filter);

    /// <summary>Takes the filter away.</summary>
    public static void UnregisterCustomizationFilter(CustomizationFilter filter) => Model.UnregisterCustomizationFilter(filter);

    /// <summary>
    /// Lets the web browser controls of the application render as the current browser engine
    /// does (the per-program browser emulation setting of the user).
    /// </summary>
    private static void WriteInternetExplorerKey()
    {
      if (TestMode || !OperatingSystem.IsWindows())
        return;
      try
      {
        string exe = Path.GetFileName(Environment.ProcessPath ?? string.Empty);
        using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION"))
          key?.SetValue(exe, 11001, Microsoft.Win32.RegistryValueKind.DWord);
      }
      catch (UnauthorizedAccessException)
      {
      }
    }

    /// <summary>Runs the application in the culture of the name (null: the system's).</summary>
    protected void SetCurrentCulture(string cultureName)
    {
      CultureInfo culture = string.IsNullOrEmpty(cultureName) ? CultureInfo.InstalledUICulture : CultureInfo.GetCultureInfo(cultureName);
      _localeName = culture.Name;
      CultureInfo.DefaultThreadCurrentUICulture = culture;
      CultureInfo.DefaultThreadCurrentCulture = culture;
      Thread.CurrentThread.CurrentUICulture = culture;
      Thread.CurrentThread.CurrentCulture = culture;
      _flowDirection = culture.TextInfo.IsRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
      if (!TestMode && OperatingSystem.IsWindows())
        SetThreadUILanguage((ushort)culture.LCID);
    }

    /// <summary>Shows the main window (from OnStartup), its ribbon made from the configurations read.</summary>
    private void ShowWindow()
    {
      ApplicationTheme theme = ApplicationTheme;
      UpdateTheme(theme == ApplicationTheme.Dark ? ThemeIntent.Dark : theme == ApplicationTheme.HighContrast ? ThemeIntent.HighContrast : ThemeIntent.Light);
      var window = new FrameworkWindow
      {
        Title = Name,
        FlowDirection = _flowDirection,
        TitleBarControls = OnUpdateWindowControls(),
        TitleBarPopup = TitleBarControlPopup,
      };
      if (window.NewRibbon.QuickAccessToolBarContent is RibbonQuickAccessToolBar qat)
        qat.IsCustomizeButtonVisible = IsQatCustomizeButtonVisible;
      window.NewRibbon.MenuOpening += OnRibbonMenuOpening;
      window.BuildRibbon();
      MainWindow = window;
      _wpfWndHandle = new WindowInteropHelper(window).EnsureHandle();
      window.Show();
    }

    /// <summary>
    /// Loads the modules that load at start, fills the quick access toolbar (the configurations' and
    /// the user's commands), closes the splash screen, shows the start page and
    /// marks the application ready (after the licence; from OnApplicationReady).
    /// </summary>
    private void ContinueInitializing()
    {
      Model.Modules.LoadAutoLoadModules();
      Model.UpdateCommands();
      if (MainWindow is FrameworkWindow ribbonWindow)
      {
        ribbonWindow.QATHelper.LoadQuickAccessToolbar();
        ribbonWindow.QATHelper.LoadQAT();
      }
      OnShowSplashScreen(false);
      _startPage = OnShowStartPage();
      if (_startPage != null && MainWindow is FrameworkWindow window)
        window.StartPage = _startPage;
      _appReadyTime = DateTime.Now;
      _isAppReady = true;
      _appReadyEvent.Set();
      ConfigurationManager?.OnApplicationReady();
      ArcGIS.Desktop.Framework.Events.ApplicationReadyEvent.Publish(EventArgs.Empty);
    }

    /// <summary>Waits until the application is ready (the modules loaded).</summary>
    protected void WaitForReady()
    {
      _appReadyEvent.WaitOne();
    }

    /// <summary>Waits until the application is ready or the time (milliseconds; -1: no limit) is up; false when the time ran out.</summary>
    protected bool WaitForReady(int millisecondsTimeout) => _appReadyEvent.WaitOne(millisecondsTimeout);

    /// <summary>The result of the look for a newer version at start.</summary>
    internal enum UpdateStatus
    {
      /// <summary>Not looked for: the user or the administrator turned it off.</summary>
      NotChecked,
      /// <summary>Looked for; no source of updates answered.</summary>
      NoUpdate,
    }

    /// <summary>
    /// Looks for a newer version when the settings ask for it. The program ships no source of
    /// updates, so the answer is that there is none.
    /// </summary>
    private Task<UpdateStatus> CheckForUpdateAsync() =>
      Task.FromResult(CheckForUpdatesAtStartup ? UpdateStatus.NoUpdate : UpdateStatus.NotChecked);

    #endregion

    #region Products and licensing

    /// <summary>
    /// Registers the products that need no licence: each configured product without a licence
    /// code is available, and its state (its ID) is turned on.
    /// </summary>
    public static void RegisterUnlicensedProducts()
    {
      if (_this == null)
        return;
      foreach (Registry.Record record in CustomizationRegistry.GetCustomizationRecords(Registry.esriCustomizationRecordType.esriCustomizationRecordTypeMonetizedExtension).Values)
      {
        if (record is Registry.ProductRecord product && string.IsNullOrEmpty(product.Code) && _this._unlicensedProducts.Add(product.ID))
          State.Activate(product.ID);
      }
    }

    /// <summary>
    /// A product's licence was given back: it is unlicensed again, and its state is turned off.
    /// </summary>
    public static void AddUnlicensedProduct(string productID)
    {
      if (_this != null && _this._unlicensedProducts.Add(productID))
        State.Deactivate(productID);
    }

    /// <summary>
    /// A product's licence was checked out: it is no longer unlicensed, and its state is turned on.
    /// </summary>
    public static void RemoveUnlicensedProduct(string productID)
    {
      if (_this != null && _this._unlicensedProducts.Remove(productID))
        State.Activate(productID);
    }

    /// <summary>
    /// Registers the products that the signed-in portal user is licensed for, in an application whose
    /// extensions are licensed through the portal. Nobody signed in: none, and any earlier ones are turned off.
    /// </summary>
    public static void RegisterPortalProducts(bool signedOn, bool notify)
    {
      if (_this == null || !_this.ApplicationHasMonetizedExtensions)
        return;
      foreach (Registry.Record record in CustomizationRegistry.GetCustomizationRecords(Registry.esriCustomizationRecordType.esriCustomizationRecordTypeMonetizedExtension).Values)
      {
        if (record is Registry.ProductRecord product && !string.IsNullOrEmpty(product.Code) && !signedOn)
          State.Deactivate(product.ID);
      }
      if (notify)
        Model.UpdateCommands();
    }

    #endregion

    #region Shutdown

    /// <summary>Closes the application: asks the application, the closing event's subscribers and the modules, then shuts down.</summary>
    public static async void Close() => await ShutdownAsync();

    /// <summary>Closes the application as Close does; returns false when the application, a subscriber of the closing event or a module keeps it open.</summary>
    public static async Task<bool> ShutdownAsync()
    {
      FrameworkApplication app = _this;
      if (app == null)
        return false;
      if (!await app.OnPrepareForShutdownAsync())
        return false;
      if (!await Model.ShutdownAsync())
        return false;
      app.Dispatcher.Invoke(() => app.Shutdown());
      return true;
    }

    /// <summary>Shuts down the engine's services (geoprocessing and the other native services).</summary>
    protected void ShutdownServices()
    {
      ShutdownServicesNative();
    }

    /// <summary>Ends the display's graphics (after the viewers closed).</summary>
    protected void ShutdownBGLGraphics()
    {
      ShutdownGraphicsLifetime();
    }

    #endregion

    #region Native host (IManagedHost, ISystemWarningHandler)

    void IManagedHost.LoadModule(string moduleID) => Dispatcher.Invoke(() => FindModule(moduleID));

    unsafe void IManagedHost.InvokeOnGUI(nint funcPtr) => Dispatcher.Invoke(() => ((delegate* unmanaged<void>)funcPtr)());

    nint IManagedHost.GetMainWindow() => _wpfWndHandle;

    void IManagedHost.Shutdown(bool restart)
    {
      _restartRequred = restart;
      Dispatcher.BeginInvoke(new Action(Close));
    }

    /// <summary>Shows an engine's warning: modal ones at once, the others when the UI is free.</summary>
    void ISystemWarningHandler.HandleWarning(string id, string message, SystemWarningSeverity severity, uint helpContext)
    {
      Action show = () => MessageBox.Show(message, Name, MessageBoxButton.OK, MessageBoxImage.Warning);
      if (severity == SystemWarningSeverity.warningCriticalModal || severity == SystemWarningSeverity.warningModal)
        Dispatcher.Invoke(show);
      else
        Dispatcher.BeginInvoke(show, DispatcherPriority.ApplicationIdle);
    }

    void ISystemWarningHandler.ShowToast(string title, string message, uint helpContext) =>
      Dispatcher.BeginInvoke(new Action(() => MessageBox.Show(message, title, MessageBoxButton.OK, MessageBoxImage.Information)), DispatcherPriority.ApplicationIdle);

    void ISystemWarningHandler.AddNotification(string id, string message, string details, bool showInfo, uint helpContext) =>
      Dispatcher.BeginInvoke(new Action(() => MessageBox.Show(string.IsNullOrEmpty(details) ? message : message + Environment.NewLine + details, Name,
        MessageBoxButton.OK, MessageBoxImage.Information)), DispatcherPriority.ApplicationIdle);

    #endregion

    #region Metrics (IFrameworkMetrics)

    [DllImport("DADFLib.dll", EntryPoint = "GetFrameworkCounter")]
    private static extern uint GetFrameworkCounter([MarshalAs(UnmanagedType.LPWStr)] string counterName);

    [DllImport("DADFLib.dll", EntryPoint = "GetActiveHTTPRequests")]
    private static extern void GetActiveHTTPRequestsNative([MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_RECORD)] out ActiveHTTPRequest[] requests);

    TimeSpan IFrameworkMetrics.StartupTime => _isAppReady ? _appReadyTime - Process.GetCurrentProcess().StartTime : TimeSpan.Zero;
    TimeSpan IFrameworkMetrics.LicenseTime => _licenseAcquireTime;
    int IFrameworkMetrics.StartupDLLCount => _startupDLLCount;
    int IFrameworkMetrics.StartupLocalDLLCount => _startupLocalDLLCount;
    long IFrameworkMetrics.StartupMemoryUsage => _startupMemoryUsage;
    int IFrameworkMetrics.StartupThreadCount => _startupThreadCount;
    int IFrameworkMetrics.CurrentDLLCount => Process.GetCurrentProcess().Modules.Count;
    int IFrameworkMetrics.CurrentLocalDLLCount => Process.GetCurrentProcess().Modules.Cast<ProcessModule>()
      .Count(m => m.FileName.StartsWith(AppContext.BaseDirectory, StringComparison.OrdinalIgnoreCase));
    int IFrameworkMetrics.CurrentThreadCount => Process.GetCurrentProcess().Threads.Count;
    long IFrameworkMetrics.CurrentMemoryUsage => Process.GetCurrentProcess().PrivateMemorySize64;
    uint IFrameworkMetrics.GetCIMReadCounter => GetFrameworkCounter("CIMRead");
    uint IFrameworkMetrics.GetCIMUpdateCounter => GetFrameworkCounter("CIMUpdate");
    uint IFrameworkMetrics.GetUICIMReadCounter => GetFrameworkCounter("UICIMRead");
    uint IFrameworkMetrics.GetUICIMUpdateCounter => GetFrameworkCounter("UICIMUpdate");
    uint IFrameworkMetrics.TotalHungTime => GetFrameworkCounter("HungTime");
    uint IFrameworkMetrics.TotalTaskTime => GetFrameworkCounter("TaskTime");
    uint IFrameworkMetrics.TotalBlockedTime => GetFrameworkCounter("BlockedTime");
    uint IFrameworkMetrics.TotalPaneConstructTime => GetFrameworkCounter("PaneConstructTime");
    uint IFrameworkMetrics.TotalRequestCount => GetFrameworkCounter("RequestCount");
    uint IFrameworkMetrics.TotalRequestCancelCount => GetFrameworkCounter("RequestCancelCount");
    uint IFrameworkMetrics.HTTPRequestCount => GetFrameworkCounter("HTTPRequestCount");
    uint IFrameworkMetrics.HTTPRequestCancelCount => GetFrameworkCounter("HTTPRequestCancelCount");
    uint IFrameworkMetrics.HTTPRequestTimeoutCount => GetFrameworkCounter("HTTPRequestTimeoutCount");

    ActiveHTTPRequest[] IFrameworkMetrics.GetActiveHTTPRequests()
    {
      GetActiveHTTPRequestsNative(out ActiveHTTPRequest[] requests);
      return requests ?? Array.Empty<ActiveHTTPRequest>();
    }

    long IFrameworkMetrics.ReadNamedMetric(string metricName)
    {
      lock (_namedMetrics)
        return _namedMetrics.TryGetValue(metricName, out long value) ? value : 0;
    }

    void IFrameworkMetrics.WriteNamedMetric(string metricName, long value)
    {
      lock (_namedMetrics)
        _namedMetrics[metricName] = value;
    }

    IList<string> IFrameworkMetrics.GetNamedMetricNames()
    {
      lock (_namedMetrics)
        return _namedMetrics.Keys.ToList();
    }

    #endregion
  }
}
