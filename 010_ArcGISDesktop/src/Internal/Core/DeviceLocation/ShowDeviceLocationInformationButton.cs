/*
 * Handles a button click that opens the device location information pane. It returns without doing
 * anything when no location source is configured or the pane cannot be found. Otherwise it waits
 * for the location provider to be reinitialised, then shows and activates the pane.
 */
using ArcGIS.Desktop.Core.DeviceLocation;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.DeviceLocation;

namespace ArcGIS.Desktop.Internal.Core.DeviceLocation
{
  #region ShowDeviceLocationInformation
  public class ShowDeviceLocationInformationButton : Button
  {
    public ShowDeviceLocationInformationButton() { }

    protected internal override async void OnClick()
    {
      // nothing to show
      if (DeviceLocationService.InternalInstance.UserSettings.DeviceLocationSource == null)
        return;
      var pane = FrameworkApplication.DockPaneManager.Find("esri_mapping_deviceLocationInfoDockPane");

      if (pane == null)
        return;

      // The reinitialisation is awaited, so the pane appears only after it completes.
      await DeviceLocationService.InternalInstance.ReInitLocationProvider(null);

      pane.IsVisible = true;
      pane.Activate();
    }
  }
  #endregion ShowDeviceLocationInformation
}
