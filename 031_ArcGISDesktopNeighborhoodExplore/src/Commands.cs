/*
 * Handlers for the neighbor grid's context menu. Each reads the selected-cell string from the main
 * dock pane's parameters and splits it on underscores to find a column name or a neighbor ID.
 * Paste, edit and delete act only while editing is active. Closing the explorer clears editing,
 * deactivates the state, hides the pane and empties the cache before it switches tools.
 */
using System.Linq;
using System.Windows;


namespace ArcGIS.Desktop.NeighborhoodExplorer
{
  class Commands
  {
    public static void WeightsTable_CopyWeight()
    {
      ParametersViewModel pvm = NEUtilities.GetMainDockPanel()?.Parameters;

      if (pvm == null || string.IsNullOrEmpty(pvm.NeighborhoodGridSelectedCell))
      {
        return;
      }

      // A selected cell such as CELL_Weight_42 splits into three parts, and the third part, 42, is
      // matched against each neighbor's UniqueID. Fewer parts, or a non-numeric third part, copies
      // nothing.
      string[] names = pvm.NeighborhoodGridSelectedCell.Split("_");
      if (names.Count() >= 3 && long.TryParse(names[2], out long id))
      {
        Neighbor nb = pvm?.SelectionData?.FirstOrDefault(x => x.UniqueID == id);
        if (nb != null)
        {
          Clipboard.SetText(nb.Weight.ToString());
        }
      }
    }


    public static void WeightsTable_PasteWeight()
    {
      ParametersViewModel pvm = NEUtilities.GetMainDockPanel()?.Parameters;

      if (pvm == null || string.IsNullOrEmpty(pvm.NeighborhoodGridSelectedCell))
      {
        return;
      }

      if ((pvm?.EditingViewModel == null) || !pvm.EditingViewModel.IsEditingLayerActive)
      {
        return;
      }

      // Clipboard text that does not parse as a double, such as an empty clipboard, is ignored, so
      // no weight changes.
      if (double.TryParse(Clipboard.GetText(), out double val))
      {
        string[] names = pvm.NeighborhoodGridSelectedCell.Split("_");
        if (names.Count() >= 3 && long.TryParse(names[2], out long id))
        {
          pvm.EditingViewModel.ChangeEditNeighborWeight(id, val);
        }
      }
    }

    public static void WeightsTable_Edit()
    {
      ParametersViewModel pvm = NEUtilities.GetMainDockPanel()?.Parameters;

      if (pvm == null)
      {
        return;
      }

      if ((pvm?.EditingViewModel == null) || !pvm.EditingViewModel.IsEditingLayerActive)
      {
        return;
      }

      // The focused cell and the grid are static references kept by the view; without both there
      // is nothing to put into edit mode.
      if (ParameterAndGalleryView.thisCell == null || ParameterAndGalleryView.thisGrid == null)
      {
        return;
      }

      ParameterAndGalleryView.thisCell.Focus();
      ParameterAndGalleryView.thisGrid.BeginEdit();
    }

    public static void WeightsTable_Copy()
    {
      ParametersViewModel pvm = NEUtilities.GetMainDockPanel()?.Parameters;

      if (pvm == null || string.IsNullOrEmpty(pvm.NeighborhoodGridSelectedCell))
      {
        return;
      }

      string[] names = pvm.NeighborhoodGridSelectedCell.Split("_");
      if (names.Count() >= 3 && long.TryParse(names[2], out long id))
      {
        Neighbor nb = pvm?.SelectionData?.FirstOrDefault(x => x.UniqueID == id);
        if (nb != null)
        {
          // Uses the same cell decoding as WeightsTable_CopyWeight, but copies the neighbor's
          // UniqueID instead of its weight.
          Clipboard.SetText(nb.UniqueID.ToString());
        }
      }
    }

    public static void WeightsTable_SortAsc()
    {

      ParametersViewModel pvm = NEUtilities.GetMainDockPanel()?.Parameters;

      if (pvm == null)
      {
        return;
      }

      // The second part is the column name. Spaces are stripped, so header text such as Neighbor
      // Weight becomes NeighborWeight before it is passed as the sort key; true asks for ascending
      // order.
      string[] names = pvm.NeighborhoodGridSelectedCell.Split("_");
      pvm.SetSelectionDataSorting(names[1].Replace(" ", ""), true);
    }

    public static void WeightsTable_SortDesc()
    {
      ParametersViewModel pvm = NEUtilities.GetMainDockPanel()?.Parameters;

      if (pvm == null)
      {
        return;
      }

      string[] names = pvm.NeighborhoodGridSelectedCell.Split("_");
      pvm.SetSelectionDataSorting(names[1].Replace(" ", ""), false);
    }

    public void WeightsTable_DeleteNeighbor()
    {
      ParametersViewModel pvm = NEUtilities.GetMainDockPanel()?.Parameters;

      if (pvm == null || string.IsNullOrEmpty(pvm.NeighborhoodGridSelectedCell))
      {
        return;
      }

      if (pvm.EditingViewModel == null || !pvm.EditingViewModel.IsEditing)
      {
        return;
      }

      string[] names = pvm.NeighborhoodGridSelectedCell.Split("_");
      // Row-header strings carry the neighbor ID in their second part, for example ROWHEADER_42,
      // so the index here is 1 rather than the 2 used for cells.
      if (names.Count() >= 2 && long.TryParse(names[1], out long id))
      {
        Neighbor nb = pvm?.SelectionData?.FirstOrDefault(x => x.UniqueID == id);
        if (nb != null)
        {
          pvm.EditingViewModel.RemoveOperation(nb);
        }
      }
    }

    public void WeightsTable_ZoomTo()
    {
      NEUtilities.ZoomToSelected();
    }

    public void WeightsTable_PanTo()
    {
      NEUtilities.PanToSelected();
    }

    /// <summary>
    /// Because it is async void, the menu can call it without awaiting; the tool switch at the end
    /// may finish after control has returned to the caller.
    /// </summary>
    public static async void CloseNeighborhoodExplorer()
    {
      NeighborhoodDockPaneViewModel neigh = NEUtilities.GetMainDockPanel();
      if (neigh?.Parameters != null)
      {
        neigh.Parameters.ClearEditingViewModel();
      }
      // The state is deactivated and the pane hidden even when no dock pane view model is found.
      ArcGIS.Desktop.Framework.FrameworkApplication.State.Deactivate("esri_neighborhoodSelected");
      var nedp = ArcGIS.Desktop.Framework.FrameworkApplication.DockPaneManager.Find("esri_neighborhood_configuration");
      if (nedp != null)
      {
        nedp.Hide();
      }

      if (neigh != null)
      {
        //remove the neighborhood lists from the cache
        neigh.CleanCache(null);
      }

      await ArcGIS.Desktop.Framework.FrameworkApplication.SetCurrentToolAsync("esri_mapping_exploreTool");
    }
  }
}
