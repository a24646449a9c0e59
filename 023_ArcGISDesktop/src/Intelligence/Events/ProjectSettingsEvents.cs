/*
 * Defines a payload that carries a ProjectSettingsEventType, and an event class whose static
 * helpers each fetch the same ProjectSettingsEvent from the framework EventAggregator, so
 * subscribers and publishers share one channel. Subscribe returns a token. That token, or the
 * original delegate, can later be passed to Unsubscribe. Publish is internal, so only this
 * assembly can broadcast.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Intelligence.Events
{
    internal sealed class ProjectSettingsEventArgs : EventBase
    {
        public ProjectSettingsEventType Type { get; }

        public ProjectSettingsEventArgs(ProjectSettingsEventType type)
        {
            this.Type = type;
        }
    }

    internal sealed class ProjectSettingsEvent : CompositePresentationEvent<ProjectSettingsEventArgs>
    {
        /// <summary>
        /// Passing true asks the event to hold a strong reference to the action. With the default
        /// false, the caller is responsible for keeping the subscriber alive.
        /// </summary>
        public static SubscriptionToken Subscribe(
            System.Action<ProjectSettingsEventArgs> action, bool keepSubscriberReferenceAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<ProjectSettingsEvent>()
                .Register(action, keepSubscriberReferenceAlive);
        }

        public static void Unsubscribe(System.Action<ProjectSettingsEventArgs> subscriber)
        {
            FrameworkApplication.EventAggregator.GetEvent<ProjectSettingsEvent>()
                .Unregister(subscriber);
        }

        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<ProjectSettingsEvent>()
                .Unregister(token);
        }

        internal static void Publish(ProjectSettingsEventArgs payload)
        {
            FrameworkApplication.EventAggregator.GetEvent<ProjectSettingsEvent>().Broadcast(payload);
        }
    }
}
