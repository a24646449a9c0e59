using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The dock pane of the LRS locks table: it shows the locks table view that the module hands it
  /// and hides when the project closes, as the hierarchy dock pane does.
  /// </summary>
  internal sealed class LRLocksTableDockPaneViewModel : DockPane
  {
    private UserControl _activeView;

    public LRLocksTableDockPaneViewModel()
    {
      ProjectClosingEvent.Subscribe(OnProjectClosing);
    }

    ~LRLocksTableDockPaneViewModel()
    {
      ProjectClosingEvent.Unsubscribe(OnProjectClosing);
    }

    /// <summary>The view shown; the view model of the view it replaces is disposed.</summary>
    public UserControl ActiveView
    {
      get => _activeView;
      set
      {
        var previous = _activeView;
        if (SetProperty(ref _activeView, value, () => ActiveView) && previous?.DataContext is IDisposable disposableContext)
          disposableContext.Dispose();
      }
    }

    internal void ShowToolView(UserControl view)
    {
      ActiveView = view;
    }

    private Task OnProjectClosing(ProjectClosingEventArgs evt)
    {
      Hide();
      return Task.FromResult(0);
    }

    protected override void OnHidden()
    {
      ActiveView = null;
      base.OnHidden();
    }
  }
}
