using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.StateManagement;

namespace ArcGIS.Desktop.Framework.Contracts
{
  /// <summary>
  /// The view model of a pane (a document view). The framework creates it from its configuration
  /// record (FrameworkApplication.Panes.Create), gives it an ID and an instance ID, and keeps
  /// track of which pane is active.
  /// </summary>
  public abstract partial class Pane : ViewModelBase, IFrameworkWindow, ArcGIS.Desktop.Framework.DragDrop.IDropTarget
  {
    /// <summary>What is dragged over the pane's view (its view names the pane as its drop handler); the framework's default handling unless the pane overrides it.</summary>
    public virtual void OnDragOver(ArcGIS.Desktop.Framework.DragDrop.DropInfo dropInfo) =>
      ArcGIS.Desktop.Framework.DragDrop.DragDrop.DefaultDropHandler.OnDragOver(dropInfo);

    /// <summary>What is dropped on the pane's view; the framework's default handling unless the pane overrides it.</summary>
    public virtual void OnDrop(ArcGIS.Desktop.Framework.DragDrop.DropInfo dropInfo) =>
      ArcGIS.Desktop.Framework.DragDrop.DragDrop.DefaultDropHandler.OnDrop(dropInfo);

    /// <summary>Whether the pane can copy its selection; a pane without a clipboard answers false and does nothing.</summary>
    protected internal virtual System.Threading.Tasks.Task<bool> CanCopyAsync() => System.Threading.Tasks.Task.FromResult(false);
    protected internal virtual System.Threading.Tasks.Task CopyAsync() => System.Threading.Tasks.Task.CompletedTask;
    protected internal virtual System.Threading.Tasks.Task<bool> CanCutAsync() => System.Threading.Tasks.Task.FromResult(false);
    protected internal virtual System.Threading.Tasks.Task CutAsync() => System.Threading.Tasks.Task.CompletedTask;
    protected internal virtual System.Threading.Tasks.Task<bool> CanPasteAsync() => System.Threading.Tasks.Task.FromResult(false);
    protected internal virtual System.Threading.Tasks.Task PasteAsync() => System.Threading.Tasks.Task.CompletedTask;
    protected internal virtual System.Threading.Tasks.Task<bool> CanPasteSpecialAsync() => System.Threading.Tasks.Task.FromResult(false);
    protected internal virtual System.Threading.Tasks.Task PasteSpecialAsync() => System.Threading.Tasks.Task.CompletedTask;
    protected internal virtual System.Threading.Tasks.Task<bool> CanDeleteAsync() => System.Threading.Tasks.Task.FromResult(false);
    protected internal virtual System.Threading.Tasks.Task DeleteAsync() => System.Threading.Tasks.Task.CompletedTask;
    protected internal virtual System.Threading.Tasks.Task<bool> CanDuplicateAsync() => System.Threading.Tasks.Task.FromResult(false);
    protected internal virtual System.Threading.Tasks.Task DuplicateAsync() => System.Threading.Tasks.Task.CompletedTask;
    protected internal virtual System.Threading.Tasks.Task<bool> CanCopyPathAsync() => System.Threading.Tasks.Task.FromResult(false);
    protected internal virtual System.Threading.Tasks.Task<string> CopyPathAsync() => System.Threading.Tasks.Task.FromResult(string.Empty);

    private string _caption = string.Empty;
    private bool _isActive;

    protected Pane()
    {
      State = new State(new StateSet("Pane"));
    }

    /// <summary>The pane's ID in the configuration.</summary>
    public string ID { get; internal set; }

    private System.Collections.Generic.List<string> _activeShortcutTables;

    /// <summary>True when the pane's shortcut tables that count now differ from those taken last (or none were taken).</summary>
    internal bool HasShortcutStateChanged()
    {
      var now = FrameworkApplication.ShortcutManager?.GetActiveTableIDs(ID) ?? new System.Collections.Generic.List<string>();
      return _activeShortcutTables == null || !System.Linq.Enumerable.SequenceEqual(_activeShortcutTables, now);
    }

    /// <summary>Takes the pane's shortcut tables whose conditions are true now.</summary>
    internal void SetActiveShortcutTables() =>
      _activeShortcutTables = FrameworkApplication.ShortcutManager?.GetActiveTableIDs(ID) ?? new System.Collections.Generic.List<string>();

    /// <summary>The shortcut tables taken last (SetActiveShortcutTables).</summary>
    internal System.Collections.Generic.IEnumerable<string> GetCurrentShortcuts() =>
      _activeShortcutTables ?? new System.Collections.Generic.List<string>();

    /// <summary>Tells this pane apart from other panes of the same ID.</summary>
    public int InstanceID { get; internal set; }

    /// <summary>The ID of the content (e.g. the map) that the pane shows.</summary>
    public string ContentID { get; set; }

    /// <summary>The view that shows the pane, set by the window that hosts it; null until the pane is shown.</summary>
    public System.Windows.DependencyObject Content { get; set; }

    public string Caption
    {
      get => _caption;
      set
      {
        if (SetProperty(ref _caption, value))
          NotifyPropertyChanged(nameof(FullCaption));
      }
    }

    /// <summary>The caption the pane's tab shows.</summary>
    public string FullCaption => Caption;

    /// <summary>True while the pane is at work (its view shows it busy).</summary>
    public virtual bool IsBusy => false;

    public bool IsActive { get => _isActive; internal set => SetProperty(ref _isActive, value); }

    public bool IsClosed { get; internal set; }

    /// <summary>True once the pane has been initialized (InitializeAsync has run).</summary>
    public bool Initialized { get; internal set; }

    /// <summary>True once the pane has been active.</summary>
    public bool HasBeenActivated { get; internal set; }

    /// <summary>The pane's own states, which conditions see while the pane is active.</summary>
    public State State { get; }

    /// <summary>Any object the owner keeps with the pane.</summary>
    public object Tag { get; set; }

    /// <summary>Makes this the active pane.</summary>
    public void Activate() => Owner?.Activate(this);

    /// <summary>Closes the pane.</summary>
    public void Close() => Owner?.ClosePane(InstanceID);

    internal PaneCollection Owner { get; set; }

    protected internal virtual Task InitializeAsync() => Task.CompletedTask;

    protected internal virtual Task UninitializeAsync() => Task.CompletedTask;

    protected internal virtual void OnActivate(bool isActive) { }

    /// <summary>Asked before the pane closes; setting Cancel keeps it open.</summary>
    protected internal virtual void OnClosing(ArcGIS.Desktop.Framework.Events.CancelRoutedEventArgs e) { }

    /// <summary>Called once the pane has closed.</summary>
    protected internal virtual void OnClosed() { }

    /// <summary>The undo stack of the pane's content; null when the pane has none.</summary>
    public virtual OperationManager OperationManager => null;

    /// <summary>True for a secondary pane (a pane that goes with another, e.g. docked below it); a pane of that kind overrides it.</summary>
    public virtual bool Secondary => false;

    /// <summary>The horizontal mouse wheel turned over the pane (screen position, key state, wheel delta); a pane that scrolls sideways overrides it.</summary>
    public virtual void OnMouseHWheel(short xPos, short yPos, short keyState, short wheelDelta) { }
  }

  /// <summary>
  /// The view model of a dock pane. The framework creates one per configuration record the first
  /// time it is asked for (FrameworkApplication.DockPaneManager.Find) and keeps it.
  /// </summary>
  public abstract partial class DockPane : ViewModelBase, IFrameworkWindow, ArcGIS.Desktop.Framework.DragDrop.IDropTarget
  {
    /// <summary>What is dragged over the dock pane's view (its view names the dock pane as its drop handler); the framework's default handling unless the dock pane overrides it.</summary>
    public virtual void OnDragOver(ArcGIS.Desktop.Framework.DragDrop.DropInfo dropInfo) =>
      ArcGIS.Desktop.Framework.DragDrop.DragDrop.DefaultDropHandler.OnDragOver(dropInfo);

    /// <summary>What is dropped on the dock pane's view; the framework's default handling unless the dock pane overrides it.</summary>
    public virtual void OnDrop(ArcGIS.Desktop.Framework.DragDrop.DropInfo dropInfo) =>
      ArcGIS.Desktop.Framework.DragDrop.DragDrop.DefaultDropHandler.OnDrop(dropInfo);

    /// <summary>Whether the pane can copy its selection; a pane without a clipboard answers false and does nothing.</summary>
    protected internal virtual System.Threading.Tasks.Task<bool> CanCopyAsync() => System.Threading.Tasks.Task.FromResult(false);
    protected internal virtual System.Threading.Tasks.Task CopyAsync() => System.Threading.Tasks.Task.CompletedTask;
    protected internal virtual System.Threading.Tasks.Task<bool> CanCutAsync() => System.Threading.Tasks.Task.FromResult(false);
    protected internal virtual System.Threading.Tasks.Task CutAsync() => System.Threading.Tasks.Task.CompletedTask;
    protected internal virtual System.Threading.Tasks.Task<bool> CanPasteAsync() => System.Threading.Tasks.Task.FromResult(false);
    protected internal virtual System.Threading.Tasks.Task PasteAsync() => System.Threading.Tasks.Task.CompletedTask;
    protected internal virtual System.Threading.Tasks.Task<bool> CanPasteSpecialAsync() => System.Threading.Tasks.Task.FromResult(false);
    protected internal virtual System.Threading.Tasks.Task PasteSpecialAsync() => System.Threading.Tasks.Task.CompletedTask;
    protected internal virtual System.Threading.Tasks.Task<bool> CanDeleteAsync() => System.Threading.Tasks.Task.FromResult(false);
    protected internal virtual System.Threading.Tasks.Task DeleteAsync() => System.Threading.Tasks.Task.CompletedTask;
    protected internal virtual System.Threading.Tasks.Task<bool> CanDuplicateAsync() => System.Threading.Tasks.Task.FromResult(false);
    protected internal virtual System.Threading.Tasks.Task DuplicateAsync() => System.Threading.Tasks.Task.CompletedTask;
    protected internal virtual System.Threading.Tasks.Task<bool> CanCopyPathAsync() => System.Threading.Tasks.Task.FromResult(false);
    protected internal virtual System.Threading.Tasks.Task<string> CopyPathAsync() => System.Threading.Tasks.Task.FromResult(string.Empty);

    private string _caption = string.Empty;
    private bool _isVisible;
    private DockPaneState _dockState = DockPaneState.Docked;

    public string ID { get; internal set; }

    /// <summary>The view that shows the dock pane, set by the window that hosts it; null until the dock pane is shown.</summary>
    public System.Windows.DependencyObject Content { get => _content; set { _content = value; OnSetContent(); } }
    private System.Windows.DependencyObject _content;

    /// <summary>The dock pane's view was set (Content); a dock pane that hooks its view's events overrides it.</summary>
    protected internal virtual void OnSetContent() { }

    /// <summary>The dock pane's shortcut tables whose conditions are true now.</summary>
    internal System.Collections.Generic.IEnumerable<string> ShortcutRecords => FrameworkApplication.ShortcutManager?.GetActiveTableIDs(ID);

    public string Caption { get => _caption; set => SetProperty(ref _caption, value); }

    /// <summary>True while the dock pane is shown; setting it shows or hides the dock pane.</summary>
    public bool IsVisible
    {
      get => _isVisible;
      set
      {
        if (!SetProperty(ref _isVisible, value))
          return;
        if (value)
          OnShow(true);
        else
        {
          OnShow(false);
          OnHidden();
        }
      }
    }

    /// <summary>
    /// Where the dock pane is: hidden while it isn't shown (unless it is unpinned to an edge), else
    /// where it was put (docked at first). Setting Hidden hides it; another place shows it there.
    /// </summary>
    public DockPaneState DockState
    {
      get => IsVisible || _dockState == DockPaneState.Unpinned ? _dockState : DockPaneState.Hidden;
      set
      {
        if (value == DockPaneState.Hidden)
        {
          Hide();
        }
        else
        {
          _dockState = value;
          if (value != DockPaneState.Unpinned)
            IsVisible = true;
        }
        NotifyPropertyChanged(nameof(DockState));
      }
    }

    private bool _enabled = true;

    /// <summary>False for a dock pane that can't be opened now (for example its extension is not licensed): it is not activated.</summary>
    public bool Enabled { get => _enabled; set => SetProperty(ref _enabled, value); }

    /// <summary>Shows the dock pane and makes it active.</summary>
    public void Activate(bool focus = false)
    {
      if (!Enabled)
        return;
      IsVisible = true;
      OnActivate(true);
      ArcGIS.Desktop.Internal.Framework.FrameworkApplication.SetActiveWindow(this);
    }

    void IFrameworkWindow.Activate() => Activate(false);

    /// <summary>Hides the dock pane.</summary>
    public void Hide()
    {
      IsVisible = false;
    }

    protected internal virtual Task InitializeAsync() => Task.CompletedTask;

    protected internal virtual Task UninitializeAsync() => Task.CompletedTask;

    protected internal virtual void OnShow(bool isVisible) { }

    protected internal virtual void OnHidden() { }

    protected internal virtual void OnActivate(bool isActive) { }

    protected internal virtual void OnUpdate() { }

    /// <summary>The dock pane's view; none unless the dock pane makes one.</summary>
    protected internal virtual System.Windows.Controls.Control OnCreateContent() => null;

    /// <summary>The undo stack of the dock pane's content; null when the dock pane has none.</summary>
    public virtual OperationManager OperationManager => null;

    /// <summary>True while the dock pane is at work (its view shows it busy).</summary>
    public virtual bool IsBusy => false;

    private bool _hasHelp;
    private string _helpContextID;

    /// <summary>True when the dock pane offers help (F1 while it is active opens it).</summary>
    public bool HasHelp { get => _hasHelp; set => SetProperty(ref _hasHelp, value); }

    /// <summary>The help topic of the dock pane.</summary>
    public string HelpContextID { get => _helpContextID; set => SetProperty(ref _helpContextID, value); }

    /// <summary>Help was asked for on the dock pane: opens its topic; a dock pane whose topic depends on its content overrides it.</summary>
    protected internal virtual void OnHelpRequested() => FrameworkApplication.ShowHelpTopic(HelpContextID);

    /// <summary>The framework's help request on the dock pane: false when the dock pane offers none.</summary>
    internal bool RequestHelp()
    {
      if (!HasHelp)
        return false;
      OnHelpRequested();
      return true;
    }

    /// <summary>The horizontal mouse wheel turned over the dock pane (screen position, key state, wheel delta); a dock pane that scrolls sideways overrides it.</summary>
    public virtual void OnMouseHWheel(short xPos, short yPos, short keyState, short wheelDelta) { }
  }

  /// <summary>A page of a property sheet: it is modified by the user and committed by OK.</summary>
  public abstract class Page : ViewModelBase
  {
    private bool _isModified;
    private bool _isValid = true;
    private bool _isSelected;
    private bool _isEnabled = true;
    private bool _isInitialized;

    /// <summary>The arguments the sheet was opened with.</summary>
    public object[] Data { get; internal set; }

    /// <summary>The page's ID in the configuration.</summary>
    public string ID { get; internal set; }

    /// <summary>False while the page's view takes no input (e.g. while the page loads).</summary>
    public bool IsEnabled { get => _isEnabled; set => SetProperty(ref _isEnabled, value); }

    /// <summary>True once the page has loaded what it shows; the page sets it.</summary>
    public bool IsInitialized { get => _isInitialized; set => SetProperty(ref _isInitialized, value); }

    public bool IsModified { get => _isModified; set => SetProperty(ref _isModified, value); }

    public bool IsValid { get => _isValid; set => SetProperty(ref _isValid, value); }

    private bool _hasError;

    /// <summary>True while the page shows an error (its view and the sheet's tab mark it); the page sets it.</summary>
    public bool HasError { get => _hasError; set => SetProperty(ref _hasError, value); }

    /// <summary>True while the page is the one the sheet shows.</summary>
    public bool IsSelected { get => _isSelected; internal set => SetProperty(ref _isSelected, value); }

    protected internal virtual Task InitializeAsync() => Task.CompletedTask;

    /// <summary>Called when the page is to load what it shows again (its options reset or its item changed).</summary>
    protected internal virtual Task ReinitializeAsync() => Task.CompletedTask;

    protected internal virtual Task CommitAsync() => Task.CompletedTask;

    /// <summary>Called when the sheet closes without OK: the page drops its changes.</summary>
    protected internal virtual Task CancelAsync() => Task.CompletedTask;

    protected internal virtual void Uninitialize() { }

    /// <summary>Has every page of the open sheet this page is on load what it shows again (e.g. after its options were reset).</summary>
    protected async Task ReloadSheetAsync()
    {
      var registry = ArcGIS.Desktop.Internal.Framework.FrameworkApplication.CustomizationRegistry;
      foreach (var record in registry.GetCustomizationRecords(ArcGIS.Desktop.Framework.Registry.esriCustomizationRecordType.esriRecTypePropertySheet).Values)
      {
        if (!(record is ArcGIS.Desktop.Framework.Registry.PropertySheetRecord sheet) || !System.Linq.Enumerable.Any(sheet.Pages, p => p.ID == ID))
          continue;
        foreach (var pageRecord in sheet.Pages)
          if (ArcGIS.Desktop.Framework.PropertySheet.Page(pageRecord.ID) is Page page)
            await page.ReinitializeAsync();
      }
    }

    /// <summary>Commits the page when it was modified; a page that isn't valid is not committed.</summary>
    internal async Task<bool> ApplyAsync()
    {
      if (!IsValid)
        return false;
      if (IsModified)
      {
        await CommitAsync();
        IsModified = false;
      }
      return true;
    }
  }
}
