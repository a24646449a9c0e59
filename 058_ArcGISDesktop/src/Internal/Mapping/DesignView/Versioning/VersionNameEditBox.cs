using System;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.Versioning
{
  internal class VersionNameEditBox : EditBox
  {
    #region Properties
    private VersionsPaneViewModel VersionsPane { get; set; }
    #endregion // Properties

    public VersionNameEditBox()
      : base()
    {
      // The pane is looked up again on every pane switch, so the filter always goes to the active
      // versions pane.
      ActivePaneChangedEvent.Subscribe(OnActivePaneChanged, false);
      VersionsPane = WorkspaceViewManager.GetActiveVersionsPane();
    }

    protected override void OnTextChange(string versionNameFilter)
    {
      base.OnTextChange(base.Text);

      if (VersionsPane != null)
        VersionsPane.VersionNameFilter = base.Text;
    }

    protected void OnActivePaneChanged(PaneEventArgs e)
    {
      // Get the active workspace pane.
      VersionsPane = WorkspaceViewManager.GetActiveVersionsPane();

      // Update the search text and filter.
      if (VersionsPane != null)
      {
        // Workaround a binding issue where the ETB is cleared but the EditBox binding doesn't get updated.
        if (base.Text == VersionsPane.VersionNameFilter)
        {
          // Setting the same value raises no change, so it is toggled through empty to force one.
          var curFilter = base.Text;
          VersionsPane.VersionNameFilter = string.Empty;
          VersionsPane.VersionNameFilter = curFilter;
        }

        // The box then shows the filter of the newly active pane.
        base.Text = VersionsPane.VersionNameFilter;
      }
    }
  }
}
