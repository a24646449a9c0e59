/*
 * Declares a framework event that reports a change to a DuplicateVerticalParameters value and
 * which parameter changed. Every static helper gets the same event instance from
 * FrameworkApplication.EventAggregator to register, unregister or broadcast, so publishers and
 * subscribers never reference each other.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.Editing
{
    internal sealed class DuplicateVerticalParametersChangedEvent : CompositePresentationEvent<DuplicateVerticalParametersChangedEvent.Args>
    {
        /// <summary>
        /// The payload each subscriber receives: the parameters object and the ParameterChanged
        /// value.
        /// </summary>
        internal sealed class Args : EventArgs
        {
            internal DuplicateVerticalParameters Parameters;
            internal ParameterChanged WhichParameter;

            internal Args(DuplicateVerticalParameters parameters, ParameterChanged whichParameter)
            {
                Parameters = parameters;
                WhichParameter = whichParameter;
            }
        }
        /// <summary>
        /// keepSubscriberAlive is passed to Register unchanged; the returned token is what the
        /// token overload of Unsubscribe expects.
        /// </summary>
        public static SubscriptionToken Subscribe(Action<Args> action, bool keepSubscriberAlive = false)
        {

            return FrameworkApplication.EventAggregator.GetEvent<DuplicateVerticalParametersChangedEvent>().Register(action, keepSubscriberAlive);
        }
        /// <summary>
        /// Removes a subscription by the same delegate that was registered.
        /// </summary>
        public static void Unsubscribe(Action<Args> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<DuplicateVerticalParametersChangedEvent>().Unregister(action);
        }

        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<DuplicateVerticalParametersChangedEvent>().Unregister(token);
        }
        internal static void Publish(Args duplicateVerticalParametersChangedEventArgs)
        {
            FrameworkApplication.EventAggregator.GetEvent<DuplicateVerticalParametersChangedEvent>().Broadcast(duplicateVerticalParametersChangedEventArgs);
        }
        /// <summary>
        /// A public shortcut that wraps the two values in Args before broadcasting.
        /// </summary>
        public static void Publish(DuplicateVerticalParameters parameters, ParameterChanged whichParameter)
        {
            DuplicateVerticalParametersChangedEvent.Publish(new DuplicateVerticalParametersChangedEvent.Args(parameters, whichParameter));
        }
    }
}
