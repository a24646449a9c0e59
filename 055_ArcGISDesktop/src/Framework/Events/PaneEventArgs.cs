using System;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Framework.Events
{
  /// <summary>
  /// The arguments of ActivePaneChangingEvent and ActivePaneChangedEvent: the pane that becomes
  /// active and the one that was active (either may be null).
  /// </summary>
  public class PaneEventArgs : EventArgs
  {
    public PaneEventArgs(Pane incomingPane, Pane outgoingPane)
    {
      IncomingPane = incomingPane;
      OutgoingPane = outgoingPane;
    }

    /// <summary>The pane that becomes active, or null when no pane is left.</summary>
    public Pane IncomingPane { get; }

    /// <summary>The pane that was active, or null.</summary>
    public Pane OutgoingPane { get; }
  }

  /// <summary>The arguments of ActiveToolChangedEvent: the IDs of the tool that was current and of the one that is now.</summary>
  public class ToolEventArgs : EventArgs
  {
    public ToolEventArgs(string previousID, string currentID)
    {
      PreviousID = previousID;
      CurrentID = currentID;
    }

    /// <summary>The ID of the tool that was current, or null.</summary>
    public string PreviousID { get; }

    /// <summary>The ID of the current tool, or null.</summary>
    public string CurrentID { get; }
  }

  /// <summary>The arguments of ActiveWindowChangedEvent: the pane or dock pane that became active.</summary>
  public class WindowEventArgs : EventArgs
  {
    public WindowEventArgs(IFrameworkWindow window)
    {
      Window = window;
    }

    /// <summary>The window that became active, or null.</summary>
    public IFrameworkWindow Window { get; }
  }
}
