/*
 * Defines a framework-aggregated event and the payload it hands to subscribers: an execution ID, a
 * native handle, the source map and a session number. All four static methods resolve the same
 * event through GetEvent. Handlers registered with Subscribe therefore receive each payload given
 * to Publish. A handler can be removed either by passing the original delegate or by passing the
 * token that Subscribe returned.
 */
using System;
using ArcGIS.Desktop.Framework;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules.Events
{
    /// <summary>
    /// Event that is fired after the ReviewerRules Run task is called.
    /// </summary>
    internal sealed class ReviewerRulesRunClickedEvent : CompositePresentationEvent<ReviewerRulesRunTaskEventArgs>
    {
        public static SubscriptionToken Subscribe(Action<ReviewerRulesRunTaskEventArgs> action, bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<ReviewerRulesRunClickedEvent>().Register(action, keepSubscriberAlive);
        }

        public static void Unsubscribe(Action<ReviewerRulesRunTaskEventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<ReviewerRulesRunClickedEvent>().Unregister(action);
        }

        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<ReviewerRulesRunClickedEvent>().Unregister(token);
        }

        internal static void Publish(ReviewerRulesRunTaskEventArgs reviewerRulesRunTaskEventArgs)
        {
            FrameworkApplication.EventAggregator.GetEvent<ReviewerRulesRunClickedEvent>().Broadcast(reviewerRulesRunTaskEventArgs);
        }
    }

    /// <summary>
    /// Data representing the Execution ID and the execution handle
    /// </summary>
    internal sealed class ReviewerRulesRunTaskEventArgs : EventArgs
    {
        /// <summary>
        /// The constructor is the only place these four values are set, and the private setters
        /// keep the payload fixed once it is published.
        /// </summary>
        public ReviewerRulesRunTaskEventArgs(string Id, IntPtr handle, Map sourceMap, int sessionID)
        {
            ExecutionID = Id;
            ExecutionHandle = handle;
            SourceMap = sourceMap;
            SessionID = sessionID;
        }

        public IntPtr ExecutionHandle { get; private set; }
        public Map SourceMap { get; private set; }
        public string ExecutionID { get; private set; }
        public int SessionID { get; private set; }
    }
}
