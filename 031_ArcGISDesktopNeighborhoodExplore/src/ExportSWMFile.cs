using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.NeighborhoodExplorer.LocalResources;

namespace ArcGIS.Desktop.NeighborhoodExplorer
{
  public class ExportSWMFile : Button
  {
    protected override async void OnClick()
    {
      NeighborhoodDockPaneViewModel neigh = NEUtilities.GetMainDockPanel();
      if (neigh != null)
      {
        // Exports only an applied neighborhood, and only after any pending edits have been
        // resolved; if resolving returns false, nothing is saved.
        if (neigh?.CurrentLayerWithNeighborhoodInfo != null && neigh.CurrentLayerWithNeighborhoodInfo.IsApplied)
        {
          //need to make sure there are no editing pending
          var par = (ParametersViewModel)neigh.CurrentLayerWithNeighborhoodInfo;
          if (await par.ResolveEditingChanges(NeighborhoodResources.EndEditingOperation_Export))
          {
            par.SaveSWM();
          }
        }
      }
    }

    protected override void OnUpdate()
    {
      NeighborhoodDockPaneViewModel neigh = NEUtilities.GetMainDockPanel();
      if (neigh == null || neigh.HideAll)
      {
        Enabled = false;
      }
      else
      {
        if (neigh != null)
        {
          if (neigh?.CurrentLayerWithNeighborhoodInfo != null)
          {
            Enabled = neigh.CurrentLayerWithNeighborhoodInfo.IsApplied;

            //Can't export neighbor data by polygon number.
            string field_name = "";
            if (Enabled)
            {
              neigh.CurrentLayerWithNeighborhoodInfo.GetPropertyUsed("FieldName", out field_name);
            }
            if (Enabled && (neigh.CurrentLayerWithNeighborhoodInfo?.OIDFieldName!=null) &&
                (field_name == neigh.CurrentLayerWithNeighborhoodInfo.OIDFieldName))
              Enabled = false;

            //If Non-Focal target polygon mode is set, then a swm export can't be done, since the focal polygon is not part of it
            if (neigh.IncludeFocal && neigh.CurrentLayerWithNeighborhoodInfo.IsApplied)
              Enabled = false;
          }
        }
      }
      base.OnUpdate();
    }
  }
}
