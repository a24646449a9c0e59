/*
 * Builds the neighbor grid's right-click menu each time it opens, choosing commands from the kind
 * of grid element named at the start of the selected-cell string. Commands that change data are
 * added only while an editing layer is active.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;



namespace ArcGIS.Desktop.NeighborhoodExplorer
{
  internal class NeighborhoodDataGridMenu : DynamicMenu
  {
    private NeighborhoodDataGridMenu() : base() { }


    protected override void OnPopup()
    {
      ParametersViewModel _Parameters = NEUtilities.GetMainDockPanel()?.Parameters;

      if (_Parameters == null)
      {
        return;
      }

      string SelectedCell = _Parameters?.NeighborhoodGridSelectedCell;

      if (string.IsNullOrEmpty(SelectedCell))
      {
        return;
      }

      // Nullable: a missing editing view model gives null, which the is true tests treat the same
      // as not editing.
      bool? IsEditing = _Parameters?.EditingViewModel?.IsEditingLayerActive;

      string[] paramdata = SelectedCell.Split("_", System.StringSplitOptions.None);
      // An unrecognized first part matches no case, so the menu opens with no items added.
      switch (paramdata[0])
      {
        case "CELL":
          // For example, CELL_Weight_42 gets the weight copy item, plus paste and edit while
          // editing; any other column gets the plain cell copy.
          if (paramdata.Length > 1 && paramdata[1] == "Weight")
          {
            AddReference("esri_neighborhood_neighborgrid_weightmenu_Copy");
            if (IsEditing is true)
            {
              AddReference("esri_neighborhood_neighborgrid_weightmenu_Paste");
              AddReference("esri_neighborhood_neighborgrid_weightmenu_Edit");
            }
          }
          else
            AddReference("esri_neighborhood_neighborgrid_cellmenu_Copy");
          break;
        case "ROWHEADER":
          AddReference("esri_neighborhood_neighborgrid_rowheaderrmenu_Zoom");
          AddReference("esri_neighborhood_neighborgrid_rowheaderrmenu_Pan");
          if (IsEditing is true)
          {
            AddReference("esri_neighborhood_neighborgrid_rowheaderrmenu_Delete");
          }
          break;
        case "COLHEADER":
          AddReference("esri_neighborhood_neighborgrid_columnheadermenu_SortAsc");
          AddReference("esri_neighborhood_neighborgrid_columnheadermenu_SortDesc");
          break;
      }
      base.OnPopup();
    }
  }
}
