using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Controls;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public abstract partial class View
  {
    /// <summary>The element that hosts the view's viewer window (null while the view is in no pane or window).</summary>
    public virtual ViewerHost ViewerHost { get; set; }

    /// <summary>Whether the view's viewer is shown in a pane or window (it has a host to lay items over).</summary>
    public bool HasViews => ViewerHost != null;

    /// <summary>Clears the selection of the view's container on the worker thread.</summary>
    public Task ClearElementSelectionAsync() => QueuedTask.Run(ClearElementSelection);

    /// <summary>Gives the mouse button or wheel the action in the viewer (the presentation pane takes them away while presenting).</summary>
    public void SetMouseLayout(InputMouseLayout mousePart, InputMouseAction action) => _viewer?.SetMouseLayout(mousePart, action);

    /// <summary>The viewer no longer takes the key action.</summary>
    public void DisableKeyAction(InputKeyAction action) => _viewer?.DisableInputKeysAction(action);

    /// <summary>Raised when the viewer drew for the first time.</summary>
    public event EventHandler InitialDraw;

    /// <summary>Raised when the viewer starts a drawing.</summary>
    public event EventHandler ViewerDrawingStarted;

    /// <summary>The form of the handlers of <see cref="MajorOperationCompleted"/>.</summary>
    public delegate void MajorOperationCompletedEventHandler(View view, MajorOperationsCode code, bool succeeded);

    /// <summary>Raised when the engine tells the view that a major operation (a map opened, the extent changed, ...) is done.</summary>
    public event MajorOperationCompletedEventHandler MajorOperationCompleted;

    private void RaiseInitialDraw() => InitialDraw?.Invoke(this, EventArgs.Empty);

    private void RaiseViewerDrawingStarted() => ViewerDrawingStarted?.Invoke(this, EventArgs.Empty);
  }
}
