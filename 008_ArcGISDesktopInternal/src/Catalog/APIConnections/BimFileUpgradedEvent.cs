using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Catalog.APIConnections
{
  /// <summary>Arguments of the BIM file upgrade event: the file's item, and whether its upgrade starts (else it ended).</summary>
  internal class BimFileUpgradedEventArgs : EventArgs
  {
    internal BimFileUpgradedEventArgs(Item item, bool isStarting)
    {
      Item = item;
      IsStarting = isStarting;
    }

    internal Item Item { get; }

    internal bool IsStarting { get; }
  }

  /// <summary>Published when the upgrade of a BIM file to the current version starts and when it ends.</summary>
  internal sealed class BimFileUpgradedEvent : CompositePresentationEvent<BimFileUpgradedEventArgs>
  {
    internal static void Publish(BimFileUpgradedEventArgs eventArgs)
      => FrameworkApplication.EventAggregator.GetEvent<BimFileUpgradedEvent>().Broadcast(eventArgs);
  }
}
