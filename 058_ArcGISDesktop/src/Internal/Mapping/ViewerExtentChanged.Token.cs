using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public sealed partial class ViewerExtentChanged
  {
    /// <summary>Ends the subscription that <see cref="Subscribe"/> returned the token of.</summary>
    public static void Unsubscribe(SubscriptionToken token) =>
      FrameworkApplication.EventAggregator.GetEvent<ViewerExtentChanged>().Unregister(token);
  }
}
