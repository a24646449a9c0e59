using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.Internal.Core.Events
{
  public class ProjectViewLayoutEventArgs
  {
    /// <summary>
    /// Gets or sets the PaneID of the targeted ViewPane.
    /// </summary>
    public uint PaneID {
      get; set;
    }

    /// <summary>
    /// Gets or sets the <see cref="ProjectViewLayoutAction"/> that has taken place.
    /// </summary>
    public ProjectViewLayoutAction Action {
      get; set;
    }

    /// <summary>
    /// Gets or sets the GIS Project content <see cref="ArcGIS.Desktop.Core.Item"/> being targeted.
    /// </summary>
    public ArcGIS.Desktop.Core.Item Item {
      get; set;
    }

    /// <summary>
    /// Constructs the event args with PaneID automatically populated with current active pane.
    /// </summary>
    /// <param name="action">The action.</param>
    public ProjectViewLayoutEventArgs(ProjectViewLayoutAction action) {
      // PaneID stays 0 when no pane is active at construction.
      if (FrameworkApplication.Panes.ActivePane != null)
        this.PaneID = (uint)FrameworkApplication.Panes.ActivePane.InstanceID;
      this.Action = action;
    }

    /// <summary>
    /// Constructs the event args with PaneID automatically populated with current active pane.
    /// </summary>
    /// <param name="targetItem">The target item.</param>
    /// <param name="action">The action.</param>
    public ProjectViewLayoutEventArgs(ArcGIS.Desktop.Core.Item targetItem, ProjectViewLayoutAction action)
      : this(action) {
      // The chained constructor has already set PaneID and Action before Item is assigned here.
      this.Item = targetItem;
    }
  }
}
