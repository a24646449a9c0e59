/*
 * Toggle button that turns showing links on the map on or off for the active link chart pane. A
 * click flips the pane's ShowLinksOnMapEnabled flag, mirrors it in IsChecked and starts
 * ShowLinksOnMapAsync. When a pane becomes active, the activation event handler copies that pane's
 * flag into IsChecked, so the check state follows whichever pane is active.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Events;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Internal.Intelligence.Events;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart
{
  internal class LinkChartShowLinksOnMapButton : LinkChartButtonBase
  {
    #region Constructors
    private LinkChartShowLinksOnMapButton()
    {
      LinkChartActivatedEvent.Subscribe(OnLinkChartActivatedEvent);
    }
    #endregion

    #region Overrides of Button
    protected override void OnClick()
    {
      ProHelper.NonAwaitCall(OnShowLinksOnMap);
    }

    #endregion
    private Task OnShowLinksOnMap()
    {
      if (CurrentLinkChartPane == null)
        return Task.CompletedTask;

      CurrentLinkChartPane.ShowLinksOnMapEnabled = !CurrentLinkChartPane.ShowLinksOnMapEnabled;
      IsChecked = CurrentLinkChartPane.ShowLinksOnMapEnabled;
      return CurrentLinkChartPane.ShowLinksOnMapAsync();
    }

    private void OnLinkChartActivatedEvent(LinkChartActivatedEventArgs args)
    {
      if (!args.IsActive)
        return;
      if (CurrentLinkChartPane == null)
        return;

      IsChecked = CurrentLinkChartPane.ShowLinksOnMapEnabled;
    }
  }
}
