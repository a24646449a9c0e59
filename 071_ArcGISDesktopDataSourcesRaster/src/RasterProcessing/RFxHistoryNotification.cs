/*
 * Shows a raster-functions notification with the given message, and clicking it removes the
 * notification and opens the function history.
 */
using System.Windows;
using System.Windows.Media;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterProcessing
{
  internal class RFxHistoryNotification : Notification
  {
    public RFxHistoryNotification(string message)
    {
      Title = ArcGIS.Desktop.DataSourcesRaster.LocalResources.RasterResources.RasterFunctions;
      ImageSource = Application.Current.Resources["RasterFunctions32"] as ImageSource;
      Message = message;
    }

    protected override void OnClick()
    {
      // The notification is removed before the history is shown, so each click acts only once.
      FrameworkApplication.RemoveNotification(this);
      DataSourcesRasterModule.ShowRFxHistory();
    }
  }
}
