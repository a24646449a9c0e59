using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Registry;
using ArcGIS.Desktop.Internal.Framework.StateManagement;

namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>
  /// The framework's application model, which needs no window: the configuration, the modules
  /// made from it, the commands and their conditions, the application state, the panes and dock
  /// panes, the current tool and the administrator's settings. The application object
  /// (ArcGIS.Desktop.Framework.FrameworkApplication) exposes it.
  /// </summary>
  public static partial class FrameworkApplication
  {
    /// <summary>Creates the view model of a pane for a configuration record.</summary>
    public delegate Pane CreatePaneDelegate(string paneID, params object[] args);

    /// <summary>How soon an idle action runs once the application is idle.</summary>
    public enum IdleActionPriority
    {
      Normal,
      Low,
    }

    private static readonly object _lock = new object();
    private static AdministratorSettings _adminSettings;
    private static CustomizationRegistry _registry;
    private static ModuleCollection _modules;
    private static Commands _commands;
    private static State _state;
    private static PaneCollection _panes;
    private static DockPaneManager _dockPanes;
    private static bool _testMode;
    private static readonly EventAggregator _eventAggregator = new EventAggregator();
    private static IFrameworkWindow _activeWindow;

    static FrameworkApplication()
    {
      Reset();
    }

    /// <summary>Starts the model afresh: an empty configuration, no modules, no states, no panes.</summary>
    internal static void Reset()
    {
      lock (_lock)
      {
        _modules?.UnloadAll();
        _registry = new CustomizationRegistry();
        _modules = new ModuleCollection(_registry);
        _commands = new Commands(_registry, _modules);
        _state = new State(new StateSet("Application"));
        _panes = new PaneCollection(_registry, _modules);
        _dockPanes = new DockPaneManager(_registry, _modules);
        CurrentTool = null;
        _activeWindow = null;
      }
    }

    /// <summary>The events of the application and of its parts, one instance of each event type.</summary>
    public static EventAggregator EventAggregator => _eventAggregator;

    /// <summary>The pane or dock pane activated last, or null.</summary>
    public static IFrameworkWindow ActiveWindow => _activeWindow;

    /// <summary>Makes the pane or dock pane the active window and tells the subscribers of ActiveWindowChangedEvent.</summary>
    internal static void SetActiveWindow(IFrameworkWindow window)
    {
      if (ReferenceEquals(_activeWindow, window))
        return;
      _activeWindow = window;
      ActiveWindowChangedEvent.Publish(new WindowEventArgs(window));
    }

    /// <summary>
    /// Asks every loaded module whether the application may close; when all agree, closes the
    /// panes and uninitializes the plug-ins and then the modules. Returns whether it closed.
    /// </summary>
    internal static bool Shutdown()
    {
      if (!_modules.CanUnload())
        return false;
      _panes.CloseAllPanes();
      _commands.UninitializeAll();
      _modules.UnloadAll();
      return true;
    }

    /// <summary>
    /// Tells the subscribers of ApplicationClosingEvent that the application is to close; when
    /// none cancels, shuts down as Shutdown does. Returns whether it closed.
    /// </summary>
    public static async Task<bool> ShutdownAsync()
    {
      var args = new System.ComponentModel.CancelEventArgs();
      await ApplicationClosingEvent.PublishAsync(args);
      if (args.Cancel)
        return false;
      return Shutdown();
    }

    /// <summary>True when the application runs under tests: no message boxes, no UI waits.</summary>
    public static bool TestMode
    {
      get => _testMode;
      internal set => _testMode = value;
    }

    private static string _appName;
    private static string _appShortName;

    /// <summary>The application's name: the one the application sets, else the entry assembly's product.</summary>
    public static string AppName
    {
      get => _appName
        ?? (Assembly.GetEntryAssembly() ?? typeof(FrameworkApplication).Assembly).GetCustomAttribute<AssemblyProductAttribute>()?.Product
        ?? AppShortName;
      set => _appName = value;
    }

    /// <summary>The application's name and version, e.g. "Name 3.4.0" (the version of the application's assembly).</summary>
    public static string ProductAndVersion
    {
      get
      {
        Version version = (Assembly.GetEntryAssembly() ?? typeof(FrameworkApplication).Assembly).GetName().Version;
        return version == null ? AppName : AppName + " " + version.ToString(3);
      }
    }

    /// <summary>The application's short name: the one the application sets, else the name of its executable.</summary>
    public static string AppShortName
    {
      get => _appShortName ?? (Assembly.GetEntryAssembly() ?? typeof(FrameworkApplication).Assembly).GetName().Name;
      set => _appShortName = value;
    }

    /// <summary>The nearest ancestor of the type in the visual (then logical) tree. (No constraint on a WPF type, so
    /// that this class loads without WPF.)</summary>
    public static T FindAncestor<T>(System.Windows.DependencyObject element) where T : class
    {
      for (var current = UIHelper.GetParent(element); current != null; current = UIHelper.GetParent(current))
        if (current is T match)
          return match;
      return null;
    }

    [System.Runtime.InteropServices.DllImport("user32.dll")]
    private static extern int GetSystemMetrics(int index);

    /// <summary>1 when the application runs in a remote (terminal) session, else 0.</summary>
    public static int QuerySessionInformation()
    {
      const int SM_REMOTESESSION = 0x1000;
      return OperatingSystem.IsWindows() && GetSystemMetrics(SM_REMOTESESSION) != 0 ? 1 : 0;
    }

    /// <summary>
    /// The product ID of the running application: the Product of the installation file
    /// (ArcGIS.Installation.xml) beside the application, else the main product, ElraVo.
    /// </summary>
    public static string ProductID { get; internal set; } = ReadInstalledProduct();

    private static string ReadInstalledProduct()
    {
      string path = Path.Combine(AppContext.BaseDirectory, "ArcGIS.Installation.xml");
      return (File.Exists(path) ? (string)System.Xml.Linq.XDocument.Load(path).Root?.Attribute("Product") : null) ?? "ElraVo";
    }

    /// <summary>
    /// Whether the application runs as the product, told by its product ID (the product's name). ProBasic and
    /// ProStandard are licence levels of the main product: true only where the licensing grants that level.
    /// </summary>
    public static bool IsRunningAsProProductType(ProProductType productType)
    {
      switch (productType)
      {
        case ProProductType.ProBasic:
          return IsRunningAsProProductType(ProProductType.Pro) && ArcGIS.Core.Licensing.LicenseInformation.Level == ArcGIS.Core.Licensing.LicenseLevels.Basic;
        case ProProductType.ProStandard:
          return IsRunningAsProProductType(ProProductType.Pro) && ArcGIS.Core.Licensing.LicenseInformation.Level == ArcGIS.Core.Licensing.LicenseLevels.Standard;
        case ProProductType.ProductElraVo: return IsProduct("ElraVo");
        case ProProductType.ProductDrone2Map: return IsProduct("Drone2Map");
        case ProProductType.ProductArcGISSure: return IsProduct("ArcGISSure");
        case ProProductType.ProductArcGISAllSource: return IsProduct("ArcGISAllSource");
        case ProProductType.ArcGISRealityForCivilEngineering: return IsProduct("ArcGISRealityForCivilEngineering");
        default: return false;
      }

      static bool IsProduct(string id) => string.Equals(ProductID, id, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>The folder the application runs from.</summary>
    public static string InstallPath => AppContext.BaseDirectory;

    /// <summary>The administrator's settings (read by the application at start).</summary>
    public static AdministratorSettings AdministratorSettings
    {
      get
      {
        lock (_lock)
          return _adminSettings ??= new AdministratorSettings();
      }
      internal set
      {
        lock (_lock)
          _adminSettings = value;
      }
    }

    internal static CustomizationRegistry CustomizationRegistry => _registry;

    internal static Commands Commands => _commands;

    internal static ModuleCollection Modules => _modules;

    /// <summary>The application's states, which conditions test.</summary>
    public static State State => _state;

    public static PaneCollection Panes => _panes;

    public static DockPaneManager DockPaneManager => _dockPanes;

    /// <summary>The module of the ID, created from its configuration on first use; null if none.</summary>
    public static global::ArcGIS.Desktop.Framework.Contracts.Module FindModule(string id) => _modules.Find(id);

    /// <summary>
    /// True when the condition (a configured condition, or else a state of that ID) holds, with
    /// the states of the application and of the active pane.
    /// </summary>
    public static bool IsConditionTrue(string conditionID)
    {
      Pane active = _panes.ActivePane;
      return _registry.IsConditionTrue(conditionID, s => _state.Contains(s) || (active != null && active.State.Contains(s)));
    }

    /// <summary>
    /// The plug-in of the configured command (made on first use) as a wrapper; null when no
    /// command of the ID is configured (nor, with searchSubcomponents, a component of a category).
    /// </summary>
    public static IPlugInWrapper GetPlugInWrapper(string id, bool searchSubcomponents = false) => _commands.GetPlugIn(id, searchSubcomponents);

    /// <summary>Refreshes every command made so far against its condition.</summary>
    internal static void UpdateCommands() => _commands.Update(IsConditionTrue);

    /// <summary>Runs the command of the ID when its condition and OnUpdate let it; returns whether it ran.</summary>
    internal static bool ExecuteCommand(string id, object parameter = null) => _commands.Execute(id, IsConditionTrue, parameter, FiltersAllow);

    private static readonly System.Collections.Generic.List<CustomizationFilter> _customizationFilters = new System.Collections.Generic.List<CustomizationFilter>();

    /// <summary>Adds a filter that sees each command before it runs (once, however often it is added).</summary>
    internal static void RegisterCustomizationFilter(CustomizationFilter filter)
    {
      lock (_customizationFilters)
        if (filter != null && !_customizationFilters.Contains(filter))
          _customizationFilters.Add(filter);
    }

    internal static void UnregisterCustomizationFilter(CustomizationFilter filter)
    {
      lock (_customizationFilters)
        _customizationFilters.Remove(filter);
    }

    /// <summary>Hands the command to every registered filter; false (the command doesn't run) when one of them stops it.</summary>
    private static bool FiltersAllow(string id)
    {
      CustomizationFilter[] filters;
      lock (_customizationFilters)
        filters = _customizationFilters.ToArray();
      bool allow = true;
      foreach (CustomizationFilter filter in filters)
        allow &= filter.OnExecuteCommand(id);
      return allow;
    }

    /// <summary>The current tool, or null.</summary>
    public static Tool CurrentTool { get; private set; }

    /// <summary>
    /// Makes the tool of the ID current: the previous tool is deactivated first. A tool whose
    /// condition is false is not activated. Returns whether the tool became current.
    /// </summary>
    public static async Task<bool> SetCurrentToolAsync(string toolID)
    {
      Tool next = null;
      if (!string.IsNullOrEmpty(toolID))
      {
        next = _commands.GetPlugIn(toolID) as Tool;
        if (next == null)
          return false;
        next.Update(IsConditionTrue);
        if (!next.Enabled)
          return false;
      }
      Tool previous = CurrentTool;
      if (previous == next)
        return true;
      string previousID = previous?.ID;
      if (previous != null)
      {
        previous.IsChecked = false;
        await previous.OnActivateAsync(false);
      }
      CurrentTool = next;
      if (next != null)
      {
        next.IsChecked = true;
        await next.OnActivateAsync(true);
      }
      // A tool that switched itself off while it activated has had that switch told already.
      if (CurrentTool != next)
        return true;
      AttachToolInput();
      ActiveToolChangedEvent.Publish(new ToolEventArgs(previousID, next?.ID));
      return true;
    }

    private static ApplicationTheme _theme = ApplicationTheme.Default;

    /// <summary>The application's theme: high contrast while Windows uses it, else the user's choice.</summary>
    public static ApplicationTheme ApplicationTheme
    {
      get => System.Windows.SystemParameters.HighContrast ? ApplicationTheme.HighContrast : _theme;
      set => _theme = value;
    }

    /// <summary>
    /// Runs the action on the UI thread once the application is idle (after input and rendering;
    /// Low after the other idle work). In test mode, and before the application has a
    /// dispatcher, it runs on the test UI scheduler.
    /// </summary>
    public static void QueueIdleAction(Action action, IdleActionPriority priority = IdleActionPriority.Normal)
    {
      if (action == null)
        throw new ArgumentNullException(nameof(action));
      bool queued = false;
      if (!TestMode)
      {
        try
        {
          queued = QueueOnDispatcher(action, priority);
        }
        catch (System.IO.FileNotFoundException)
        {
          // No WPF runtime here: there is no dispatcher.
        }
      }
      if (!queued)
        Task.Factory.StartNew(action, System.Threading.CancellationToken.None, TaskCreationOptions.None, ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.UIScheduler);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static bool QueueOnDispatcher(Action action, IdleActionPriority priority)
    {
      var dispatcher = System.Windows.Application.Current?.Dispatcher;
      if (dispatcher == null)
        return false;
      dispatcher.BeginInvoke(priority == IdleActionPriority.Low ? System.Windows.Threading.DispatcherPriority.SystemIdle : System.Windows.Threading.DispatcherPriority.ApplicationIdle, action);
      return true;
    }

    /// <summary>Reads each extension's configuration file (Config.daml beside its assembly).</summary>
    internal static void AddConfiguration(string configPath, string containerPath)
    {
      _registry.AddConfiguration(configPath, containerPath);
    }

    /// <summary>The direction of the help's text: right to left for a right-to-left UI language.</summary>
    internal static System.Windows.FlowDirection HelpFlowDirection =>
      System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? System.Windows.FlowDirection.RightToLeft : System.Windows.FlowDirection.LeftToRight;

    /// <summary>The help address of the topic: the help's base address with the topic, or with its start page for "home" or no topic.</summary>
    internal static string GetHelpAddress(ArcGIS.Desktop.Internal.Framework.Contracts.IConfigurationHelp help, string helpContextID)
    {
      if (help == null || string.IsNullOrEmpty(help.WebHelpURL))
        return null;
      string page = string.IsNullOrEmpty(helpContextID) || helpContextID == "home" ? help.HelpStartPage : Uri.EscapeDataString(helpContextID);
      return help.WebHelpURL.TrimEnd('/') + "/" + (page ?? string.Empty).TrimStart('/');
    }
  }
}
