using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Core.DeviceLocation
{
  /// <summary>
  /// Implements a button to open the location sources options page.
  /// </summary>
  public class LocationDeviceOptionsButton : ArcGIS.Desktop.Framework.Contracts.Button
  {
    public LocationDeviceOptionsButton()
    {
    }

    /// <summary>
    /// Opens the options sheet on the location sources page identified by this id.
    /// </summary>
    protected internal override void OnClick()
    {
      CoreModule.InternalCoreModule.ShowOptionsSheet( "esri_core_locationSourcesPage" );
    }
  }
}
