/*
 * Defines the data sent when an app launch action is added (project id, map path and action item
 * id), and a presentation event that carries it. Each static helper gets the event from the
 * framework's event aggregator and registers, unregisters or broadcasts on it. Publish is
 * internal, so only code in this assembly can raise the event.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.Indoors
{
    public class AppLaunchActionEventArgs : EventArgs
    {
        public AppLaunchActionEventArgs(int projectId, string mapPath, Guid actionItemId)
        {
            ProjectId = projectId;
            MapPath = mapPath;
            ActionItemId = actionItemId;
        }
        public int ProjectId { get; set; }

        public string MapPath { get; set; }

        public Guid ActionItemId { get; set; }
    }

    // ReSharper disable once InconsistentNaming
    internal sealed class AddAppLaunchActionEvent : CompositePresentationEvent<AppLaunchActionEventArgs>
    {
        /// <summary>
        /// The returned token can later be given to Unsubscribe(SubscriptionToken) in place of the
        /// original delegate.
        /// </summary>
        public static SubscriptionToken Subscribe(Action<AppLaunchActionEventArgs> action, bool keepSubscriberAlive = false)
        {
            return FrameworkApplication.EventAggregator.GetEvent<AddAppLaunchActionEvent>()
                .Register(action, keepSubscriberAlive);
        }

        public static void Unsubscribe(Action<AppLaunchActionEventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<AddAppLaunchActionEvent>().Unregister(action);
        }

        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<AddAppLaunchActionEvent>().Unregister(token);
        }

        internal static void Publish(AppLaunchActionEventArgs eventArgs)
        {
            FrameworkApplication.EventAggregator.GetEvent<AddAppLaunchActionEvent>().Broadcast(eventArgs);
        }
    }
}
