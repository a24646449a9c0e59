using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Core.Events;

namespace ArcGIS.Desktop.LocationReferencing.Listeners
{
  /// <summary>
  /// Listens to the completed edits of the project and hands them on to the part (EditCompleted),
  /// except while paused: the part's own edits pause it while they run, and the engine pauses it
  /// through the module's GP message listener.
  /// </summary>
  internal sealed class EditEventListener : IDisposable
  {
    private SubscriptionToken _editCompletedToken;

    internal EditEventListener()
    {
      _editCompletedToken = EditCompletedEvent.Subscribe(OnEditCompleted);
    }

    /// <summary>Raised for each completed edit while the listener is not paused.</summary>
    internal event Action<EditCompletedEventArgs> EditCompleted;

    internal bool IsPaused { get; private set; }

    internal void Pause() => IsPaused = true;

    internal void Resume() => IsPaused = false;

    private Task OnEditCompleted(EditCompletedEventArgs args)
    {
      if (!IsPaused)
        EditCompleted?.Invoke(args);
      return Task.CompletedTask;
    }

    public void Dispose()
    {
      if (_editCompletedToken != null)
      {
        EditCompletedEvent.Unsubscribe(_editCompletedToken);
        _editCompletedToken = null;
      }
      EditCompleted = null;
    }
  }
}
