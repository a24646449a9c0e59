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
  }
}
