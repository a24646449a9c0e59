using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Representations;
using ArcGIS.Desktop.Framework.Utilities;
using QuaneniaSoftware.Windows.Controls.Bars;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>
  /// The application's main window: the controls of its title bar, the start page until the
  /// user leaves it, then the application's panes. It keeps its place for the next session
  /// (Settings.MainWindowPlacement, which the splash screen reads to open on the same monitor).
  /// </summary>
  public partial class FrameworkWindow : Window
  {
    private readonly DockPanel _root = new DockPanel();
    private readonly ContentControl _titleBar = new ContentControl();
    private readonly ContentControl _content = new ContentControl();
    private readonly Border _footer = new Border { Visibility = Visibility.Collapsed, Padding = new Thickness(6, 3, 6, 3) };
    private UIElement _startPage;

    /// <summary>The docking site of the window's working area.</summary>
    internal readonly FrameworkDockSite dockSite = new FrameworkDockSite();

    public FrameworkWindow()
    {
      Current = this;
      NewRibbon = new Ribbon { QuickAccessToolBarContent = new RibbonQuickAccessToolBar() };
      DockPanel.SetDock(_titleBar, Dock.Top);
      DockPanel.SetDock(NewRibbon, Dock.Top);
      _root.Children.Add(_titleBar);
      _root.Children.Add(NewRibbon);
      DockPanel.SetDock(_footer, Dock.Top);
      _root.Children.Add(_footer);
      // The window's working area is the docking site: it hosts the content and floats panes in windows of their own.
      // The docking library gives the site no look of its own (no theme style): it shows its content.
      dockSite.Template = new ControlTemplate(typeof(FrameworkDockSite)) { VisualTree = new FrameworkElementFactory(typeof(ContentPresenter)) };
      dockSite.Content = _content;
      _root.Children.Add(dockSite);
      Content = _root;
      Width = 1280;
      Height = 800;
      WindowStartupLocation = WindowStartupLocation.CenterScreen;
      // F1 (the help command's key) opens the help of the active dock pane, when it offers help.
      CommandBindings.Add(new System.Windows.Input.CommandBinding(System.Windows.Input.ApplicationCommands.Help,
        (s, e) => (FrameworkApplication.ActiveWindow as Contracts.DockPane)?.RequestHelp(),
        (s, e) => e.CanExecute = FrameworkApplication.ActiveWindow is Contracts.DockPane { HasHelp: true }));
    }

    /// <summary>The application's main window (the last one made).</summary>
    public static FrameworkWindow Current { get; private set; }

    /// <summary>The pane a docking window shows (its Tag holds the pane's instance ID); null for none.</summary>
    internal Contracts.Pane DocumentWindowToPane(QuaneniaSoftware.Windows.Controls.Docking.DocumentWindow documentWindow) =>
      documentWindow?.Tag is uint instanceID ? FrameworkApplication.Panes.FindPane(instanceID) : null;

    /// <summary>True while one of the framework's context menus is open.</summary>
    public bool IsContextMenuOpen { get; set; }

    /// <summary>True to show the command's ID in its screen tip (for those who write configurations).</summary>
    public bool ShowIdOnTooltip { get; set; }

    /// <summary>
    /// Puts the command's keyboard shortcut after its heading in the element's screen tip: the
    /// shortcut of the current tool's tables, then the active pane's, the active dock pane's, then
    /// the global one; just the heading when none is enabled.
    /// </summary>
    internal void UpdateTooltipWithShortcut(ArcGIS.Desktop.Framework.Wrappers.CommandWrapper wrapper, DependencyObject element)
    {
      if (wrapper == null || element == null)
        return;
      var manager = FrameworkApplication.ShortcutManager;
      string heading = string.IsNullOrEmpty(wrapper.TooltipHeading) ? wrapper.Caption : wrapper.TooltipHeading;
      ArcGIS.Desktop.Internal.Framework.Shortcuts.ShortCut shortcut = null;
      if (manager != null)
      {
        var scopes = new System.Collections.Generic.List<string>();
        if (Model.CurrentTool != null)
          scopes.AddRange(manager.GetActiveTableIDs(Model.CurrentTool.ID));
        if (FrameworkApplication.Panes.ActivePane != null)
          scopes.AddRange(manager.GetActiveTableIDs(FrameworkApplication.Panes.ActivePane.ID));
        if (FrameworkApplication.ActiveWindow is Contracts.DockPane dockPane)
          scopes.AddRange(manager.GetActiveTableIDs(dockPane.ID));
        shortcut = System.Linq.Enumerable.FirstOrDefault(manager.GetShortcutList(scopes), s => s.CommandRefID == wrapper.ID)
          ?? manager.GetGlobalShortcut(wrapper.ID);
      }
      QuaneniaSoftware.Windows.Controls.Ribbon.UI.ScreenTipService.SetScreenTipHeader(element,
        shortcut == null || shortcut.IsDisabled ? heading : heading + " (" + shortcut.DisplayString + ")");
    }

    /// <summary>The controls the application puts in the title bar (e.g. the sign-in status).</summary>
    public UIElement TitleBarControls
    {
      get => _titleBar.Content as UIElement;
      set => _titleBar.Content = value;
    }

    /// <summary>The popup that opens from the window's title.</summary>
    public FrameworkElement TitleBarPopup { get; set; }

    /// <summary>The start page while it shows; setting null leaves it.</summary>
    public UIElement StartPage
    {
      get => _startPage;
      set
      {
        _startPage = value;
        _content.Content = value;
      }
    }

    /// <summary>Shows the bar below the ribbon with the message (and its image), fading in when animated.</summary>
    internal void ShowFooter(string message, ImageSource image, bool animate)
    {
      var panel = new StackPanel { Orientation = Orientation.Horizontal };
      if (image != null)
        panel.Children.Add(new Image { Source = image, Width = 16, Height = 16, Margin = new Thickness(0, 0, 6, 0) });
      panel.Children.Add(new TextBlock { Text = message, VerticalAlignment = VerticalAlignment.Center });
      _footer.Child = panel;
      _footer.Visibility = Visibility.Visible;
      if (animate)
        _footer.BeginAnimation(OpacityProperty, new System.Windows.Media.Animation.DoubleAnimation(0, 1, TimeSpan.FromMilliseconds(400)));
    }

    /// <summary>Hides the bar below the ribbon.</summary>
    internal void HideFooter()
    {
      _footer.Visibility = Visibility.Collapsed;
      _footer.Child = null;
    }

    /// <summary>Whether the backstage closes by itself once a project opens (false keeps it open, e.g. after a failed open).</summary>
    internal bool BackstageAutoCloses { get; set; } = true;

    /// <summary>True while the backstage (the application menu's full view) is open.</summary>
    public bool IsBackStageOpen { get; private set; }

    /// <summary>The window's ribbon, with its quick access toolbar.</summary>
    public Ribbon NewRibbon { get; }

    /// <summary>A button that opens the backstage on the tab of the ID.</summary>
    internal FrameworkElement CreateBackstageItem(string tabID, bool forQuickAccess)
    {
      var button = new BarButton { Tag = "backstageID|" + tabID, Label = tabID };
      button.Click += (s, e) => OpenBackstage(tabID);
      return button;
    }

    /// <summary>A button that opens the property sheet of the ID on its page.</summary>
    internal FrameworkElement CreatePropertyPageItem(string sheetID, string pageID, bool forQuickAccess)
    {
      var button = new BarButton { Tag = sheetID + "|" + pageID, Label = pageID };
      button.Click += (s, e) => Model.ExecuteCommand(sheetID, pageID);
      return button;
    }

    /// <summary>A button for a command that a customization adds (one the configuration gives no representation); null when no such command is configured.</summary>
    internal Task<FrameworkElement> CreateCustomCommandElement(string commandID, bool forQuickAccess)
    {
      if (Model.GetPlugInWrapper(commandID) == null)
        return Task.FromResult<FrameworkElement>(null);
      FrameworkElement element = CreateElement(new CommandRepresentation(commandID), forQuickAccess);
      BindControl(element, false, forQuickAccess);
      return Task.FromResult(element);
    }

    /// <summary>The ID of the backstage tab shown while the backstage is open.</summary>
    public string BackstageTabID { get; private set; }

    /// <summary>Opens the backstage on the tab of the ID.</summary>
    internal void OpenBackstage(string tabID)
    {
      BackstageTabID = tabID;
      IsBackStageOpen = true;
      // The running configuration shows its own page on the about tab.
      if (tabID == AboutTabID && (Application.Current as ArcGIS.Desktop.Framework.FrameworkApplication)?.ConfigurationManager?.OnShowAboutPage() is FrameworkElement about)
      {
        _backstagePage = about;
        _content.Content = about;
      }
    }

    /// <summary>The ID of the backstage's about tab.</summary>
    internal const string AboutTabID = "esri_core_aboutTab";

    private FrameworkElement _backstagePage;

    /// <summary>Closes the backstage.</summary>
    internal void CloseBackstage()
    {
      IsBackStageOpen = false;
      BackstageTabID = null;
      if (_backstagePage != null)
      {
        _backstagePage = null;
        _content.Content = _startPage;
      }
    }

    [System.Runtime.InteropServices.DllImport("user32.dll")]
    private static extern uint GetQueueStatus(uint flags);

    /// <summary>True when no keyboard or mouse input waits in the window's thread queue.</summary>
    public bool IsInputIdle
    {
      get
      {
        const uint QS_INPUT = 0x0407;
        return (GetQueueStatus(QS_INPUT) >> 16) == 0;
      }
    }

    protected override void OnClosing(CancelEventArgs e)
    {
      base.OnClosing(e);
      if (!e.Cancel)
        SavePlacement();
    }

    /// <summary>
    /// Writes the window's place as "WP|flags|showCmd|minX|minY|maxX|maxY|left|top|right|bottom",
    /// in device pixels.
    /// </summary>
    private void SavePlacement()
    {
      Rect bounds = WindowState == WindowState.Normal ? new Rect(Left, Top, ActualWidth, ActualHeight) : RestoreBounds;
      if (bounds.IsEmpty)
        return;
      DpiScale dpi = VisualTreeHelper.GetDpi(this);
      int Px(double value, double scale) => (int)Math.Round(value * scale);
      int showCmd = WindowState == WindowState.Maximized ? 3 : WindowState == WindowState.Minimized ? 2 : 1;
      Properties.Settings.Default.MainWindowPlacement = string.Join("|", "WP", "0", showCmd.ToString(CultureInfo.InvariantCulture), "-1", "-1", "-1", "-1",
        Px(bounds.Left, dpi.DpiScaleX).ToString(CultureInfo.InvariantCulture), Px(bounds.Top, dpi.DpiScaleY).ToString(CultureInfo.InvariantCulture),
        Px(bounds.Right, dpi.DpiScaleX).ToString(CultureInfo.InvariantCulture), Px(bounds.Bottom, dpi.DpiScaleY).ToString(CultureInfo.InvariantCulture));
      Properties.Settings.Default.Save();
    }
  }
}
