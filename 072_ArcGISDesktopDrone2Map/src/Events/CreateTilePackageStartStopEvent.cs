/*
 * Announces the start and end of a tile package job through the application's event aggregator.
 * Publish builds the arguments and broadcasts them on the one event instance that GetEvent gives
 * for this type. Subscribe and both Unsubscribe methods reach that same instance, so every call
 * goes through these static members.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.Drone2Map.Events
{
    /// <summary>
    /// IsRunning true marks the start of a tile package job and false its end; WasCancelled is only
    /// meaningful with false.
    /// </summary>
    internal sealed class CreateTilePackageStartStopEventArgs : System.EventArgs
    {
        public bool IsRunning
        { get; }

        public bool WasCancelled
        { get; }

        /// <summary>
        /// wasCancelled defaults to false, so Publish(true) marks a start without setting it.
        /// </summary>
        public CreateTilePackageStartStopEventArgs(bool isRunning, bool wasCancelled = false)
        {
            IsRunning = isRunning;
            WasCancelled = wasCancelled;
        }
    }

    internal sealed class CreateTilePackageStartStopEvent : CompositePresentationEvent<CreateTilePackageStartStopEventArgs>
    {
        /// <summary>
        /// Declared new to hide the base class's members of the same name; keep the returned token
        /// to pass to Unsubscribe(token) later.
        /// </summary>
        public static new SubscriptionToken Subscribe(Action<CreateTilePackageStartStopEventArgs> action, bool keepSubscriberAlive = false)
            => FrameworkApplication.EventAggregator.GetEvent<CreateTilePackageStartStopEvent>().Register(action, keepSubscriberAlive);

        public static new void Unsubscribe(Action<CreateTilePackageStartStopEventArgs> action)
            => FrameworkApplication.EventAggregator.GetEvent<CreateTilePackageStartStopEvent>().Unregister(action);

        public static new void Unsubscribe(SubscriptionToken token)
            => FrameworkApplication.EventAggregator.GetEvent<CreateTilePackageStartStopEvent>().Unregister(token);

        public static void Publish(bool isRunning, bool wasCancelled = false)
            => FrameworkApplication.EventAggregator.GetEvent<CreateTilePackageStartStopEvent>().Broadcast(new CreateTilePackageStartStopEventArgs(isRunning, wasCancelled));
    }
}
