/*
 * Carries a page index, and optionally the view model for that page, from a publisher to every
 * subscriber of a framework-aggregated event. Subscribe, both Unsubscribe overloads and Publish
 * all look up the same event through GetEvent, so a token from Subscribe can be handed back to the
 * token overload of Unsubscribe.
 */
using System;
using ArcGIS.Desktop.Framework;
using ArcGIS.Core.Events;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules.Events
{
    /// <summary>
    /// Event fired when the RulesPane PageIndex changed because the users clicks Next
    /// </summary>
    internal sealed class RulesPanePageIndexChangedEvent : CompositePresentationEvent<RulesPanePageIndexChangedEventArgs>
    {
        public static SubscriptionToken Subscribe(Action<RulesPanePageIndexChangedEventArgs> action, bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<RulesPanePageIndexChangedEvent>().Register(action, keepSubscriberAlive);
        }

        public static void Unsubscribe(Action<RulesPanePageIndexChangedEventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<RulesPanePageIndexChangedEvent>().Unregister(action);
        }

        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<RulesPanePageIndexChangedEvent>().Unregister(token);
        }

        internal static void Publish(RulesPanePageIndexChangedEventArgs NextPageSourceChangedEventArgs)
        {
            FrameworkApplication.EventAggregator.GetEvent<RulesPanePageIndexChangedEvent>().Broadcast(NextPageSourceChangedEventArgs);
        }
    }

    /// <summary>
    /// Data representing the page index and the PageViewModel
    /// </summary>
    internal sealed class RulesPanePageIndexChangedEventArgs : EventArgs
    {
        /// <summary>
        /// pageViewModel defaults to null, so subscribers must allow PageViewModel to be null when
        /// only an index is published; both values are fixed after construction.
        /// </summary>
        public RulesPanePageIndexChangedEventArgs(int pageIndex, object pageViewModel = null)
        {
            PageViewModel = pageViewModel;
            PageIndex = pageIndex;
        }

        public int PageIndex { get; private set; }
        public object PageViewModel { get; private set; }
    }
}
