using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Registry;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.StateManagement;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>
  /// The application object's access to the framework's model (modules, commands, states,
  /// panes, tools), which ArcGIS.Desktop.Internal.Framework.FrameworkApplication holds.
  /// </summary>
  public partial class FrameworkApplication : Application
  {
    /// <summary>True when the application runs under tests.</summary>
    public static bool TestMode => Model.TestMode;

    /// <summary>The application's name.</summary>
    public static string AppName
    {
      get => Model.AppName;
      set => Model.AppName = value;
    }

    /// <summary>The product ID of the running application.</summary>
    public static string ProductID => Model.ProductID;

    /// <summary>The application's states, which conditions test.</summary>
    public static State State => Model.State;

    /// <summary>The open panes and the active one.</summary>
    public static PaneCollection Panes => Model.Panes;

    /// <summary>Whether the application runs as the product (or, for a licence level, is granted it).</summary>
    public static bool IsRunningAsProProductType(ProProductType productType) => Model.IsRunningAsProProductType(productType);

    /// <summary>The dock panes.</summary>
    public static DockPaneManager DockPaneManager => Model.DockPaneManager;

    /// <summary>The module of the ID, created from its configuration on first use; null if none.</summary>
    public static Module FindModule(string id) => Model.FindModule(id);

    /// <summary>The direction of the application's text: right to left for a right-to-left UI language.</summary>
    public static FlowDirection FlowDirection =>
      System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;

    /// <summary>The application's theme: high contrast while Windows uses it, else the user's choice.</summary>
    public static ApplicationTheme ApplicationTheme
    {
      get => Model.ApplicationTheme;
      set => Model.ApplicationTheme = value;
    }

    /// <summary>True while the task queue runs or has work waiting.</summary>
    public static bool IsBusy => ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Busy;

    /// <summary>The pane or dock pane activated last, or null.</summary>
    public static IFrameworkWindow ActiveWindow => Model.ActiveWindow;

    /// <summary>The events of the application and of its parts (GetEvent hands out the one instance of an event type).</summary>
    public static ArcGIS.Desktop.Internal.Framework.EventAggregator EventAggregator => Model.EventAggregator;


    /// <summary>Runs the action on the UI thread once the application is idle.</summary>
    public static void QueueIdleAction(System.Action action, Model.IdleActionPriority priority = Model.IdleActionPriority.Normal)
      => Model.QueueIdleAction(action, priority);

    /// <summary>The current tool's ID, or null; setting it makes the tool of the ID current (as SetCurrentToolAsync does).</summary>
    public static string CurrentTool
    {
      get => Model.CurrentTool?.ID;
      set => _ = Model.SetCurrentToolAsync(value);
    }

    /// <summary>Makes the tool of the ID current (null: none).</summary>
    public static Task<bool> SetCurrentToolAsync(string toolID) => Model.SetCurrentToolAsync(toolID);

    /// <summary>The configured command of the ID as a wrapper (its plug-in, made on first use); null if none.</summary>
    public static IPlugInWrapper GetPlugInWrapper(string id, bool searchSubcomponents = false) => Model.GetPlugInWrapper(id, searchSubcomponents);

    internal static CustomizationRegistry CustomizationRegistry => Model.CustomizationRegistry;

    /// <summary>
    /// Builds the context menu of the configured menu: one item a command of the menu (its caption,
    /// enabled state and check, taken again each time the menu opens), a click runs the command; an
    /// inner menu becomes a submenu. Null when no menu of the ID is configured.
    /// </summary>
    public static System.Windows.Controls.ContextMenu CreateContextMenu(string menuID, System.Func<System.Windows.Point?> getLocation = null)
    {
      var ids = GetMenuItemIDs(menuID);
      if (ids == null)
        return null;
      var menu = CreateContextMenu(menuID, ids);
      System.Windows.Point? location = getLocation?.Invoke();
      if (location.HasValue)
      {
        menu.Placement = System.Windows.Controls.Primitives.PlacementMode.AbsolutePoint;
        menu.HorizontalOffset = location.Value.X;
        menu.VerticalOffset = location.Value.Y;
      }
      return menu;
    }

    /// <summary>A context menu of the ID with one item an ID of the list ("separator": a separator).</summary>
    internal static ArcGIS.Desktop.Internal.Framework.Controls.ProContextMenu CreateContextMenu(string menuID, System.Collections.Generic.IEnumerable<string> itemIDs)
    {
      var menu = new ArcGIS.Desktop.Internal.Framework.Controls.ProContextMenu(menuID) { Tag = menuID };
      foreach (string itemID in itemIDs)
      {
        object item = CreateMenuItem(itemID, menu);
        if (item != null)
          menu.Items.Add(item);
      }
      return menu;
    }

    /// <summary>
    /// The IDs of the configured menu's entries in order, "separator" where a separator stands (before an
    /// entry marked separator="true"); null when no menu of the ID is configured.
    /// </summary>
    internal static System.Collections.Generic.List<string> GetMenuItemIDs(string menuID)
    {
      var record = CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeCommand, menuID);
      if (record == null || record.GetContent().Name.LocalName != "menu")
        return null;
      var ids = new System.Collections.Generic.List<string>();
      foreach (System.Xml.Linq.XElement entry in record.GetContent().Elements())
      {
        string refID = (string)entry.Attribute("refID");
        if (entry.Name.LocalName == "separator" || (string)entry.Attribute("separator") == "true")
          ids.Add("separator");
        if (!string.IsNullOrEmpty(refID))
          ids.Add(refID);
      }
      return ids;
    }

    /// <summary>The item of an entry of the menu: a separator, the submenu of an inner menu, or the command's item; null when the command is not configured.</summary>
    private static object CreateMenuItem(string refID, ArcGIS.Desktop.Internal.Framework.Controls.ProContextMenu menu)
    {
      if (refID == "separator")
        return new System.Windows.Controls.Separator();
      var innerIDs = GetMenuItemIDs(refID);
      if (innerIDs != null)
      {
        var submenu = new System.Windows.Controls.MenuItem { Header = CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeCommand, refID).Caption };
        foreach (string innerID in innerIDs)
        {
          object child = CreateMenuItem(innerID, menu);
          if (child != null)
            submenu.Items.Add(child);
        }
        return submenu;
      }
      var wrapper = GetCommandWrapper(refID);
      if (wrapper == null)
        return null;
      var menuItem = new ArcGIS.Desktop.Internal.Framework.Controls.ProMenuItem
      {
        DamlID = refID,
        Header = wrapper.Caption ?? CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeCommand, refID)?.Caption,
        IsEnabled = wrapper.Enabled,
        IsChecked = wrapper.Checked,
        ToolTip = wrapper.Tooltip,
        Tag = refID
      };
      // The click runs after the menu has closed: the command reads what the menu was opened on,
      // and the menu remembers it as its last command.
      menuItem.Click += (sender, args) =>
      {
        ProCurrent?.SetContextItem(menu.DataContext);
        ProCurrent?.SetContextItemVM(menu.DataContext);
        Model.SetLastCommand(menu.DamlID, refID);
        wrapper.PlugIn?.Execute(null);
      };
      return menuItem;
    }


    internal static Commands Commands => Model.Commands;

    /// <summary>Creates the object of a component record.</summary>
    internal static object CreateInstance(Record record, params object[] args) => CustomizationRegistry.CreateInstance(record, args);

    /// <summary>Creates the object of a configuration record.</summary>
    internal static object CreateInstance(ICustomizationRecord record, params object[] args) => CreateInstance((Record)record, args);

    /// <summary>Creates the object of the sub-component of a record that its attribute 'name' names.</summary>
    internal static object CreateInstance(Record record, string name, params object[] args)
    {
      string className = record.ReadAttribute(name);
      var type = CustomizationRegistry.ResolveType(className, record._containerType)
        ?? throw new System.TypeLoadException($"The class '{className}' of '{record.ID}' was not found.");
      return args == null || args.Length == 0 ? System.Activator.CreateInstance(type, true) : System.Activator.CreateInstance(type, args);
    }

    /// <summary>The add-in security level the administrator set (0 when none).</summary>
    public int AdminSecurityLevel { get; set; }

    /// <summary>The add-in security level the user set.</summary>
    public int UserSecurityLevel { get; set; }

    /// <summary>The add-in security level the running configuration asks for.</summary>
    public int ConfigSecurityLevel { get; set; }

    /// <summary>True when the administrator locked the add-in security level.</summary>
    public bool BlockUserAddInOverrides { get; set; }

    /// <summary>True when the performance meter may not be shown.</summary>
    public bool BlockPerfMeter { get; set; }

    /// <summary>True when the add-in tab is hidden.</summary>
    public bool BlockAddInTab { get; set; }

    /// <summary>True when the user may not customize the ribbon.</summary>
    public bool BlockCustomizationDialog { get; set; }

    /// <summary>The running configuration's class; null when the application runs without one.</summary>
    public ConfigurationManager ConfigurationManager { get; internal set; }

    /// <summary>The drop handlers of the configuration, by ID.</summary>
    internal static System.Collections.Generic.Dictionary<string, DropHandlerRecord> DropHandlerRecords =>
      System.Linq.Enumerable.ToDictionary(CustomizationRegistry.GetCustomizationRecords(esriCustomizationRecordType.esriRecTypeDropHandler), r => r.Key, r => (DropHandlerRecord)r.Value);

    private static readonly System.Collections.Generic.Dictionary<string, DragDrop.DropHandler> _dropHandlers = new System.Collections.Generic.Dictionary<string, DragDrop.DropHandler>();

    /// <summary>
    /// The configuration's drop handlers, which DragDrop offers what is dropped; each made once per
    /// record (its object only on first use).
    /// </summary>
    internal static System.Collections.Generic.Dictionary<string, DragDrop.DropHandler> Drophandlers
    {
      get
      {
        lock (_dropHandlers)
        {
          foreach (var record in DropHandlerRecords.Values)
          {
            if (!_dropHandlers.ContainsKey(record.ID))
              _dropHandlers.Add(record.ID, new DragDrop.DropHandler(record.ID, record.ClassName, record.DataType));
          }
          return _dropHandlers;
        }
      }
    }

    /// <summary>Plays a sound when a notification appears (the user's setting).</summary>
    public static bool NotificationPlaySound
    {
      get => ArcGIS.Desktop.Framework.Properties.Settings.Default.NotificationPlaySound;
      set => ArcGIS.Desktop.Framework.Properties.Settings.Default.NotificationPlaySound = value;
    }

    /// <summary>Opens the backstage on the tab of the ID (its first tab when the ID is empty).</summary>
    public static void OpenBackstage(string tabID = "")
    {
      FrameworkWindow.Current?.OpenBackstage(tabID);
    }

    /// <summary>Closes the backstage.</summary>
    public static void CloseBackstage()
    {
      FrameworkWindow.Current?.CloseBackstage();
    }

    /// <summary>Brings the main window to the front (restored when it was minimized).</summary>
    public static void ActivateWindow()
    {
      if (!(FrameworkWindow.Current is Window window))
        return;
      if (window.WindowState == WindowState.Minimized)
        window.WindowState = WindowState.Normal;
      window.Activate();
    }

    /// <summary>
    /// Opens the help on the topic: the configuration's help address (IConfigurationHelp) followed
    /// by the topic, or by its start page for "home" or no topic.
    /// </summary>
    public static void ShowHelpTopic(string helpContextID)
    {
      string address = Model.GetHelpAddress((Current as FrameworkApplication)?.ConfigurationManager as ArcGIS.Desktop.Internal.Framework.Contracts.IConfigurationHelp, helpContextID);
      if (address == null || TestMode)
        return;
      System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(address) { UseShellExecute = true });
    }

    /// <summary>The application's short name (the name of its executable unless the application sets one).</summary>
    public static string AppShortName => Model.AppShortName;

    /// <summary>The UI scale this session runs with (1 when the user chose none).</summary>
    public static double ScaleFactor => RegSettings.CurrentScaleFactor;

    /// <summary>
    /// A function that runs the configured command of the ID on the UI thread (when its condition
    /// lets it); null when no command of the ID is configured (a dock pane's ID, for one).
    /// </summary>
    public static System.Func<Task> ExecuteCommand(string id)
    {
      if (Model.GetPlugInWrapper(id) == null)
        return null;
      return () =>
      {
        var dispatcher = Current?.Dispatcher;
        if (dispatcher == null || dispatcher.CheckAccess())
        {
          Model.ExecuteCommand(id);
          return Task.CompletedTask;
        }
        return dispatcher.InvokeAsync(() => Model.ExecuteCommand(id)).Task;
      };
    }

    /// <summary>
    /// The action that the module declaring the command of the ID runs with the command's arguments (its
    /// ExecuteCommandArgs); null when no command of the ID is configured or its module has no such action.
    /// </summary>
    public static System.Func<object[], Task> ExecuteCommandArgs(string id)
    {
      if (CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypeCommand, id) is not CommandRecord record)
        return null;
      return FindModule(record.ModuleID)?.ExecuteCommandArgs(id);
    }

    /// <summary>The nearest ancestor of the type in the visual (then logical) tree.</summary>
    public static T FindAncestor<T>(DependencyObject element) where T : DependencyObject =>
      UIHelper.FindAncestor<T>(element);

    /// <summary>The current tool, or null.</summary>
    public static Contracts.Tool ActiveTool => Model.CurrentTool;

    /// <summary>The keyboard shortcuts of the configurations (null before the application object is made).</summary>
    internal static ArcGIS.Desktop.Internal.Framework.Shortcuts.ShortcutManager ShortcutManager => _this?._shortcutManager;

    /// <summary>The wrapper of the current tool, or null.</summary>
    internal static ArcGIS.Desktop.Framework.Wrappers.CommandWrapper ActiveToolWrapper =>
      Model.CurrentTool == null ? null : GetCommandWrapper(Model.CurrentTool.ID);

    /// <summary>
    /// The wrapper of the configured command, or null when none is configured. create: the plug-in is
    /// made (its module loaded) when it wasn't yet, else only a made one is wrapped; searchSubcomponents:
    /// the components of the categories count too; refresh: the plug-in's state is refreshed against its
    /// condition first; cache: the one wrapper of the command is kept and handed out again; shortcuts:
    /// the wrapper takes the command's shortcut tables whose conditions are true now.
    /// </summary>
    internal static ArcGIS.Desktop.Framework.Wrappers.CommandWrapper GetCommandWrapper(string id, bool create = true, bool searchSubcomponents = false,
      bool refresh = false, bool cache = true, bool shortcuts = false)
    {
      if (string.IsNullOrEmpty(id) || (!create && !Model.Commands.IsMade(id)) || !(Model.GetPlugInWrapper(id, searchSubcomponents) is Contracts.PlugIn plugIn))
        return null;
      if (refresh)
        plugIn.Update(Model.IsConditionTrue);
      var app = _this;
      ArcGIS.Desktop.Framework.Wrappers.CommandWrapper wrapper = null;
      if (app != null && cache)
      {
        app._commandWrappers ??= new System.Collections.Generic.Dictionary<string, ArcGIS.Desktop.Framework.Wrappers.CommandWrapper>();
        app._commandWrappers.TryGetValue(id, out wrapper);
      }
      if (wrapper == null)
      {
        wrapper = new ArcGIS.Desktop.Framework.Wrappers.CommandWrapper(plugIn,
          Model.CustomizationRegistry.Find(Registry.esriCustomizationRecordType.esriRecTypeCommand, id));
        if (app != null && cache)
          app._commandWrappers[id] = wrapper;
      }
      if (shortcuts)
        wrapper.SetActiveShortcutTables();
      return wrapper;
    }

    /// <summary>Opens the help on the topic (F1 on a control, or the help link of its screen tip).</summary>
    protected internal virtual void OnShowF1Help(string helpTopic) => ShowHelpTopic(helpTopic);

    /// <summary>The ID of the ribbon tab shown, or null.</summary>
    public static string ActiveTab => (FrameworkWindow.Current?.NewRibbon.SelectedTabItem?.Tag as string) ?? FrameworkWindow.Current?.NewRibbon.SelectedTabItem?.Name;

    /// <summary>Shows the ribbon tab of the ID (a tab made from the configuration keeps its ID in Tag or Name).</summary>
    public static void ActivateTab(string tabID)
    {
      QuaneniaSoftware.Windows.Controls.Bars.Ribbon ribbon = FrameworkWindow.Current?.NewRibbon;
      if (ribbon == null || string.IsNullOrEmpty(tabID))
        return;
      foreach (object item in ribbon.Items)
      {
        if (item is QuaneniaSoftware.Windows.Controls.Bars.RibbonTabItem tab && (tab.Tag as string == tabID || tab.Name == tabID))
        {
          ribbon.SelectedTabItem = tab;
          return;
        }
      }
    }

    /// <summary>The user's spelling dictionary.</summary>
    public static SpellingHelper SpellingHelper => Model.SpellingHelper;
  }
}
