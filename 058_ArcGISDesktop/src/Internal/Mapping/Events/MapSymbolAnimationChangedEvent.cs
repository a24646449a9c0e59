using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping.Events
{
    /// <summary>
    /// Internal event raised when a map's animation status has changed (its animated symbols were looked up again).
    /// </summary>
    public sealed class MapSymbolAnimationChangedEvent : CompositePresentationEvent<MapSymbolAnimationChangedEventArgs>
    {
        internal static void Publish(MapSymbolAnimationChangedEventArgs args)
        {
            FrameworkApplication.EventAggregator.GetEvent<MapSymbolAnimationChangedEvent>().Broadcast(args);
        }
    }
}
