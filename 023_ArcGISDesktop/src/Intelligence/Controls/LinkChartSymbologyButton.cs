using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.Services;
using ArcGIS.Desktop.Intelligence.ViewModels;
using System.Linq;

namespace ArcGIS.Desktop.Intelligence.Controls
{
    internal class LinkChartSymbologyButton : Button
    {
        protected override void OnClick()
        {
            // Only the first selected entity and the first selected relationship are used. Any
            // further selections are ignored.
            var selectedEntity = LinkChartTOCHelper.GetSelectedEntitiesAsHashSet().FirstOrDefault();
            var selectedRel = LinkChartTOCHelper.GetSelectedRelationshipsAsHashSet().FirstOrDefault();

            // early exit if the selected object is neither an entity or a relationship
            if (selectedEntity is null && selectedRel is null)
                return;

            // activate the pane. Checks to see if it's been created yet as well
            CoreService.ActivateDockPaneByDamlId("esri_intel_linkchart_PropertiesDockPane");

            // get the pane
            var pane = CoreService.GetDockPaneByDamlId("esri_intel_linkchart_PropertiesDockPane") as LinkChartPropertiesViewModel;
            // This is null if the dock pane is missing or is not a LinkChartPropertiesViewModel.
            // In that case nothing is refreshed.
            if (pane is null)
                return;

            // refresh the view to show the items we've selected.
            pane.Refresh();
        }
    }
}
