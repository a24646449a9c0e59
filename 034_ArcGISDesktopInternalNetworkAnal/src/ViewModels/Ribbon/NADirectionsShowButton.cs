/*
 * Ribbon button that looks up the directions dock pane by ID, then activates it and makes it
 * visible.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Directions;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
  internal sealed class NADirectionsShowButton : Button
  {
    public NADirectionsShowButton() : base() { }

    protected override void OnClick()
    {
      var dockpane = FrameworkApplication.DockPaneManager.Find("esri_networkanalysis_transportation_Directions_DockPane") as NADirectionsViewModel;
      // Null when the pane is missing or not an NADirectionsViewModel; the click then does
      // nothing.
      if (dockpane != null)
      {
        // activate the dockpane
        dockpane.Activate();
        dockpane.IsVisible = true;
      }
    }
  }
}
