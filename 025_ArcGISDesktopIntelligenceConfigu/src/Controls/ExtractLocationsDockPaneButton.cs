/*
 * Button that brings up the extract-locations dock pane by activating it through its DAML ID.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.Services;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
    internal class ExtractLocationsDockPaneButton : Button
    {
        protected override void OnClick()
        {
            CoreService.ActivateDockPaneByDamlId("esri_extractlocations_dockPane");
        }
    }
}
