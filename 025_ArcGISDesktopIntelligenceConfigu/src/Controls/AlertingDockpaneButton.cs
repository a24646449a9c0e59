/*
 * Shows the alerting dock pane by its DAML id when the button is clicked.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.Services;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
  /// <summary>
  /// Open the alerting dockpane
  /// </summary>
  internal class AlertingDockPaneButton : Button
  {
    protected override void OnClick()
    {
      CoreService.ActivateDockPaneByDamlId("esri_icap_AlertingDockPane");
    }
  }
}
