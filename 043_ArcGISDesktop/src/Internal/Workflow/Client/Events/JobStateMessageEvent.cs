/*
 * Wraps the framework event aggregator's job-state message event behind static Subscribe,
 * Unsubscribe and Publish methods. Subscribe and both Unsubscribe overloads notify
 * WorkflowClientModule first, then reach the aggregator. If the aggregator or the event is
 * missing, every call does nothing and Subscribe returns null.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Workflow.Client;
using ArcGIS.Desktop.Workflow.Client.Events;
using ArcGIS.Desktop.Workflow.Client.Models.Messages;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Events
{
	internal sealed class JobStateMessageEvent : CompositePresentationEvent<JobMessageEventArgs<JobStateMessage>>
	{
		private JobStateMessageEvent()
		{
		}

		public static SubscriptionToken Subscribe(
			Action<JobMessageEventArgs<JobStateMessage>> action, bool keepSubscriberAlive = false)
		{
			// The module is told before the aggregator null check, so it hears of the subscription
			// even when no aggregator exists and null is returned.
			WorkflowClientModule.MessageSubscribed();
			return FrameworkApplication.EventAggregator?.GetEvent<JobStateMessageEvent>()
				       ?.Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<JobMessageEventArgs<JobStateMessage>> action)
		{
			WorkflowClientModule.MessageUnsubscribed();
			FrameworkApplication.EventAggregator?.GetEvent<JobStateMessageEvent>()?.Unregister(action);
		}

		public static void Unsubscribe(SubscriptionToken token)
		{
			WorkflowClientModule.MessageUnsubscribed();
			FrameworkApplication.EventAggregator?.GetEvent<JobStateMessageEvent>()?.Unregister(token);
		}

		internal static void Publish(JobMessageEventArgs<JobStateMessage> eventArgs)
			=> FrameworkApplication.EventAggregator?.GetEvent<JobStateMessageEvent>()?.Broadcast(eventArgs);
	}
}
