using System;
using System.Threading.Tasks;
using ArcGIS.Core.Events;
using View = ArcGIS.Desktop.Internal.Mapping.View;

namespace ArcGIS.Desktop.Internal.Layouts
{
  /// <summary>
  /// Listens to a view's sketch events (finished, cancelled, changed) for one tool at a time and
  /// hands them to the tool's handlers in the order they come, one after the other.
  /// </summary>
  internal class ViewSketchEventHandler
  {
    private SubscriptionToken _cancelledToken, _updatedToken, _completeToken;
    private Func<View.ViewSketchCancelledEventArgs, Task> _cancelled;
    private Func<View.ViewSketchUpdatedEventArgs, Task<bool>> _modified;
    private Func<View.ViewSketchCompleteEventArgs, Task<bool>> _finished;
    private Task _last = Task.CompletedTask;
    private readonly object _lock = new object();

    /// <summary>The first subscriber's handlers stay until it unsubscribes.</summary>
    internal void SubscribeToSketchEvents(Func<View.ViewSketchCancelledEventArgs, Task> cancelled,
      Func<View.ViewSketchUpdatedEventArgs, Task<bool>> modified, Func<View.ViewSketchCompleteEventArgs, Task<bool>> finished)
    {
      if (_completeToken != null)
        return;
      _cancelled = cancelled;
      _modified = modified;
      _finished = finished;
      _cancelledToken = View.ViewSketchCancelledEvent.Subscribe(e => Queue(() => _cancelled?.Invoke(e)));
      _updatedToken = View.ViewSketchUpdatedEvent.Subscribe(e => Queue(() => _modified?.Invoke(e)));
      _completeToken = View.ViewSketchCompleteEvent.Subscribe(e => Queue(() => _finished?.Invoke(e)));
    }

    internal void UnSubscribeFromSketchEvents()
    {
      if (_completeToken == null)
        return;
      View.ViewSketchCancelledEvent.Unsubscribe(_cancelledToken);
      View.ViewSketchUpdatedEvent.Unsubscribe(_updatedToken);
      View.ViewSketchCompleteEvent.Unsubscribe(_completeToken);
      _cancelledToken = _updatedToken = _completeToken = null;
      _cancelled = null;
      _modified = null;
      _finished = null;
    }

    private void Queue(Func<Task> handler)
    {
      lock (_lock)
        _last = _last.ContinueWith(_ => handler() ?? Task.CompletedTask).Unwrap();
    }
  }
}
