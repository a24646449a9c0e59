/*
 * Starts neighborhood editing from the ribbon and keeps the button's enabled state and disabled
 * tooltip in step with the pane and any open edit session. While it updates, it also enables the
 * include-focal option only when no layer is being edited.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.NeighborhoodExplorer.LocalResources;


namespace ArcGIS.Desktop.NeighborhoodExplorer
{
  public class OpenEditToolbar : Button
  {
    protected override void OnClick()
    {
      ParametersViewModel param = NEUtilities.GetMainDockPanel()?.Parameters;

      if (param == null)
      {
        return;
      }
      param.StartEditingNeighborhood();
    }

    protected override void OnUpdate()
    {
      NeighborhoodDockPaneViewModel neigh = NEUtilities.GetMainDockPanel();

      EditingViewModel ev = neigh?.Parameters?.EditingViewModel;

      // The tooltip is chosen apart from the enabled state, so an open edit session shows its own
      // reason.
      DisabledTooltip = NeighborhoodResources.DisableEditing_Base;
      if (ev != null && ev.IsAnyLayerEditing)
      {
        DisabledTooltip = NeighborhoodResources.DisableEditing_EditingOpen;
      }

      if (neigh == null || neigh.HideAll || !neigh.IsVisible || neigh.Parameters.SelectedNeighbor == null)
      {
        Enabled = false;
      }
      else
      {
        if (ev == null)
        {
          Enabled = true;
        }
        else
        {
          Enabled = !ev.IsAnyLayerEditing;
          if (!Enabled)
          {
            neigh.EnableIncludeFocal = false;
          }
          else
          {
            neigh.EnableIncludeFocal = true;
          }
        }
      }

      //Can't do any edits on a non-focal table
      if (neigh != null && neigh.IncludeFocal)
      {
        // This check runs last, so it overrides every earlier outcome, including the ev == null
        // case.
        Enabled = false;
      }

      base.OnUpdate();
    }
  }
}
