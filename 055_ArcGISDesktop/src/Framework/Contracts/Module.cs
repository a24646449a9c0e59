using System;

namespace ArcGIS.Desktop.Framework.Contracts
{
  /// <summary>
  /// An extension's module: the framework creates it from its configuration record the first
  /// time it is asked for (FrameworkApplication.FindModule), calls Initialize, and calls
  /// Uninitialize when the application closes. It hears of panes opening, activating and closing.
  /// </summary>
  public abstract class Module : PropertyChangedBase
  {
    /// <summary>The module's ID in the configuration.</summary>
    public string ID { get; internal set; }

    /// <summary>Called once after the module is created; false means it failed to start.</summary>
    protected internal virtual bool Initialize() => true;

    /// <summary>Called when the application closes.</summary>
    protected internal virtual void Uninitialize() { }

    /// <summary>Asked before the application closes; false keeps it open.</summary>
    protected internal virtual bool CanUnload() => true;

    protected internal virtual void OnUpdate() { }

    protected internal virtual void OnPaneOpened(Pane pane) { }

    protected internal virtual void OnPaneActivated(Pane pane) { }

    protected internal virtual void OnPaneDeactivated(Pane pane) { }

    protected internal virtual void OnPaneClosed(Pane pane) { }

    /// <summary>Asked before a pane closes, after the pane itself; setting Cancel keeps it open.</summary>
    protected internal virtual void OnPaneClosing(Pane pane, ArcGIS.Desktop.Framework.Events.CancelRoutedEventArgs e) { }

    /// <summary>The IDs of the module's commands to suggest while the ribbon tab is active; null for none.</summary>
    public virtual string[] GetSuggestedCMDIDs(string activeTabID) => null;

    /// <summary>The module's action for the command ID, run with the command's arguments; null when the module has none.</summary>
    protected internal virtual System.Func<object[], System.Threading.Tasks.Task> ExecuteCommandArgs(string id) => null;

    /// <summary>Whether the module can copy the selection of its active view (no view: false).</summary>
    protected internal virtual System.Threading.Tasks.Task<bool> CanCopyAsync() => System.Threading.Tasks.Task.FromResult(false);
    protected internal virtual System.Threading.Tasks.Task CopyAsync() => System.Threading.Tasks.Task.CompletedTask;
    protected internal virtual System.Threading.Tasks.Task<bool> CanCutAsync() => System.Threading.Tasks.Task.FromResult(false);
    protected internal virtual System.Threading.Tasks.Task CutAsync() => System.Threading.Tasks.Task.CompletedTask;
    protected internal virtual System.Threading.Tasks.Task<bool> CanPasteAsync() => System.Threading.Tasks.Task.FromResult(false);
    protected internal virtual System.Threading.Tasks.Task PasteAsync() => System.Threading.Tasks.Task.CompletedTask;
    protected internal virtual System.Threading.Tasks.Task<bool> CanDeleteAsync() => System.Threading.Tasks.Task.FromResult(false);
    protected internal virtual System.Threading.Tasks.Task DeleteAsync() => System.Threading.Tasks.Task.CompletedTask;
    protected internal virtual System.Threading.Tasks.Task<bool> CanDuplicateAsync() => System.Threading.Tasks.Task.FromResult(false);
    protected internal virtual System.Threading.Tasks.Task DuplicateAsync() => System.Threading.Tasks.Task.CompletedTask;

    /// <summary>Whether the module can copy the paths of its selected items (no view: false).</summary>
    protected internal virtual System.Threading.Tasks.Task<bool> CanCopyPathAsync() => System.Threading.Tasks.Task.FromResult(false);

    /// <summary>The paths of the module's selected items, as copied; empty when none.</summary>
    protected internal virtual System.Threading.Tasks.Task<string> CopyPathAsync() => System.Threading.Tasks.Task.FromResult(string.Empty);
  }
}
