/*
 * Connects the module to active-portal changes, routing each change to OnActivePortalChanged
 * through a subscribe and matching unsubscribe.
 */
using ArcGIS.Desktop.Internal.Core.Events;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  public sealed partial class DataSourcesRasterModule
  {
    partial void SubscribeToPortalChange() => ActivePortalChangeEvent.Subscribe(OnActivePortalChanged);

    /// <summary>
    /// Passes the same handler that was subscribed, so that subscription is removed.
    /// </summary>
    partial void UnsubscribeFromPortalChange() => ActivePortalChangeEvent.Unsubscribe(OnActivePortalChanged);
  }
}
