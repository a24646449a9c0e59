/*
 * Carries the new show-field-alias flag and exposes static subscribe, unsubscribe and publish
 * helpers that each fetch the single ShowFieldAliasChangedEvent from the framework
 * EventAggregator. ShowFieldAliasTipCommand subscribes here. Its handler ignores the payload value
 * and instead re-reads the stored setting, so the setting must already hold the new value when
 * this is published.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Intelligence.Events
{
    internal sealed class ShowFieldAliasChangedEventArgs : EventBase
    {
        public bool ShowFieldAlias { get; }

        public ShowFieldAliasChangedEventArgs(bool showFieldAlias)
        {
            this.ShowFieldAlias = showFieldAlias;
        }
    }

    internal sealed class ShowFieldAliasChangedEvent
        : CompositePresentationEvent<ShowFieldAliasChangedEventArgs>
    {
        public static SubscriptionToken Subscribe(
            System.Action<ShowFieldAliasChangedEventArgs> action, bool keepSubscriberReferenceAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<ShowFieldAliasChangedEvent>()
                .Register(action, keepSubscriberReferenceAlive);
        }

        public static void Unsubscribe(System.Action<ShowFieldAliasChangedEventArgs> subscriber)
        {
            FrameworkApplication.EventAggregator.GetEvent<ShowFieldAliasChangedEvent>()
                .Unregister(subscriber);
        }

        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<ShowFieldAliasChangedEvent>()
                .Unregister(token);
        }

        /// <summary>
        /// Broadcast hands the payload to every registered action. Because the method is internal,
        /// only this assembly raises the event.
        /// </summary>
        internal static void Publish(ShowFieldAliasChangedEventArgs payload)
        {
            FrameworkApplication.EventAggregator.GetEvent<ShowFieldAliasChangedEvent>().Broadcast(payload);
        }
    }
}
