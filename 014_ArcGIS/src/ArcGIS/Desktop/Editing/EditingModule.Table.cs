using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core.Events;

namespace ArcGIS.Desktop.Editing
{
  internal sealed partial class EditingModule
  {
    private SubscriptionToken _projectClosed;
    private SubscriptionToken _projectOpened;

    /// <summary>The clipboard the table grid copies cell text to.</summary>
    internal static EditingClipboard Clipboard { get; } = new EditingClipboard();

    /// <summary>True from the close of a project until another opens: the table grid then commits no pending row edit.</summary>
    internal static bool IsProjectClosed { get; private set; }

    private void SubscribeProjectState(bool subscribe)
    {
      if (subscribe)
      {
        _projectClosed = ProjectClosedEvent.Subscribe(args => IsProjectClosed = true, true);
        _projectOpened = ProjectOpenedEvent.Subscribe(args => IsProjectClosed = false, true);
        return;
      }
      if (_projectClosed != null)
        ProjectClosedEvent.Unsubscribe(_projectClosed);
      if (_projectOpened != null)
        ProjectOpenedEvent.Unsubscribe(_projectOpened);
      _projectClosed = _projectOpened = null;
    }
  }
}
