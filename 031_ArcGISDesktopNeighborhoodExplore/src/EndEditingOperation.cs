/*
 * Ribbon buttons that end or step through a neighbor editing session through the main dock panel's
 * Parameters. Dispose and Save call ResolveEditingChanges with their own resource message and
 * false or true as the second argument, and switch to the neighbor selection tool when it
 * succeeds. Close passes null and true, and on success re-evaluates the panel for its current
 * visibility. Undo and Redo forward to the editing view model and are enabled only while it
 * reports a step to undo or redo; Dispose and Save are enabled only while neighbors have changed
 * during the edit, and Close never sets Enabled itself.
 */
using System.Windows;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.NeighborhoodExplorer.LocalResources;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.NeighborhoodExplorer
{
  public class DisposeEditingChanges : Button
  {
    protected async override void OnClick()
    {
      var mainDP = NEUtilities.GetMainDockPanel();
      if(mainDP is not null)
      {
        bool res = await mainDP.Parameters.ResolveEditingChanges(NeighborhoodResources.EndEditingOperation_Dispose, false, false) ;
        // The tool is switched only when ResolveEditingChanges reports true; on false the current
        // tool stays active.
        if (res)
          await FrameworkApplication.SetCurrentToolAsync("esri_neighboorhood_selectNeighbors");
      }
    }

    protected override void OnUpdate()
    {
      var mainDP = NEUtilities.GetMainDockPanel();
      // Disabled while no neighbor has changed in the session, so there is nothing to discard.
      Enabled = mainDP?.Parameters?.EditingViewModel != null && mainDP.Parameters.EditingViewModel.NeighborsHaveChangedDuringEdit();
      base.OnUpdate();
    }
  }

  public class SaveEditingChanges : Button
  {
    protected async override void OnClick()
    {
      var mainDP = NEUtilities.GetMainDockPanel();
      if (mainDP is not null)
      {
        var res = await mainDP.Parameters.ResolveEditingChanges(NeighborhoodResources.EndEditingOperation_Save, true, false);
        if (res)
          await FrameworkApplication.SetCurrentToolAsync("esri_neighboorhood_selectNeighbors");
      }
    }
    protected override void OnUpdate()
    {
      var mainDP = NEUtilities.GetMainDockPanel();
      // Disabled while no neighbor has changed in the session, so there is nothing to save.
      Enabled = mainDP?.Parameters?.EditingViewModel != null && mainDP.Parameters.EditingViewModel.NeighborsHaveChangedDuringEdit();
      base.OnUpdate();
    }
  }

  public class CloseEditing : Button
  {
    protected async override void OnClick()
    {
      var mainDP = NEUtilities.GetMainDockPanel();
      if (mainDP is not null) // should always be the case where this button is clickable
      {
        var res = await mainDP.Parameters.ResolveEditingChanges(NeighborhoodResources.EndEditingOperation_CloseEditing, null, true);
        // The panel is re-evaluated with its own current visibility once editing has closed.
        if (res)
          mainDP.ReevaluateOnShow(mainDP.IsVisible);
      }
    }

    protected override void OnUpdate()
    {
      base.OnUpdate();
    }
  }

  public class EditingUndo : Button
  {
    protected override void OnClick()
    {
      var mainDP = NEUtilities.GetMainDockPanel();
      // Reached only when OnUpdate has found IsUndoAvailable true, since the button is disabled
      // otherwise.
      if (mainDP is not null)
        mainDP.Parameters.EditingViewModel.UndoOperation();
    }

    protected override void OnUpdate()
    {
      var mainDP = NEUtilities.GetMainDockPanel();
      Enabled = mainDP?.Parameters?.EditingViewModel != null && mainDP.Parameters.EditingViewModel.IsUndoAvailable;
      base.OnUpdate();
    }
  }

  public class EditingRedo : Button
  {
    protected override void OnClick()
    {
      var mainDP = NEUtilities.GetMainDockPanel();
      // Reached only when OnUpdate has found IsRedoAvailable true, since the button is disabled
      // otherwise.
      if (mainDP is not null)
        mainDP.Parameters.EditingViewModel.RedoOperation();
    }

    protected override void OnUpdate()
    {
      var mainDP = NEUtilities.GetMainDockPanel();
      Enabled = mainDP?.Parameters?.EditingViewModel != null && mainDP.Parameters.EditingViewModel.IsRedoAvailable;
      base.OnUpdate();
    }
  }
}
