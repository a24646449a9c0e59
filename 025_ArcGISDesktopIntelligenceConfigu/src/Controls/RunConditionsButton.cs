/*
 * Shows the alerting dock pane and then broadcasts a request for every condition to be run.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.Configuration.Events;
using ArcGIS.Desktop.Intelligence.Services;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
  /// <summary>
  /// Open the alerting dockpane and run conditions
  /// </summary>
  internal class RunConditionsButton : Button
  {
    protected override void OnClick()
    {
      // The pane is shown first, so the broadcast goes out with the alerting pane already active.
      CoreService.ActivateDockPaneByDamlId("esri_icap_AlertingDockPane");
      // RunAll with a null first argument addresses all conditions, not a single one.
      ConditionEvent.Publish(new ConditionEventArgs(null, ConditionEventType.RunAll));
    }
  }
}
