using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Framework.Contracts
{
  /// <summary>
  /// A view model shown inside a host (a pane, a dock pane, an embeddable control) in place of a
  /// window of its own. The host asks CanClose before it takes the dialog down, then ShutDown, then
  /// Dispose; SaveChanges keeps pending edits when the host moves on.
  /// </summary>
  public abstract class HostDialog : ViewModelBase, IDisposable
  {
    /// <summary>The name the host shows for the dialog.</summary>
    public virtual string GetControlName() => GetType().Name;

    /// <summary>Whether the dialog may be taken down now; the base holds nothing that keeps it open.</summary>
    public virtual bool CanClose() => true;

    /// <summary>Keeps pending edits; the base holds none.</summary>
    public virtual Task SaveChanges() => Task.CompletedTask;

    /// <summary>Called by the host when it takes the dialog down, after CanClose.</summary>
    public virtual Task ShutDown() => Task.CompletedTask;

    /// <summary>The base holds nothing to release.</summary>
    public virtual void Dispose()
    {
    }
  }
}
