/*
 * The job update event follows the same pattern as the comment, attachment and location events:
 * the module is told of each subscription, and the aggregator registers, unregisters and
 * broadcasts.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Workflow.Client;
using ArcGIS.Desktop.Workflow.Client.Events;
using ArcGIS.Desktop.Workflow.Client.Models.Messages;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Events
{
	/// <summary>
	/// A job's properties changed on the server (the message publisher raises it); the job details tabs reload.
	/// </summary>
	internal sealed class JobUpdatedMessageEvent : CompositePresentationEvent<JobMessageEventArgs<JobUpdatedMessage>>
	{
		private JobUpdatedMessageEvent()
		{
		}

		/// <summary>
		/// Returns null when the aggregator is missing; WorkflowClientModule is told of the
		/// subscription in either case.
		/// </summary>
		public static SubscriptionToken Subscribe(Action<JobMessageEventArgs<JobUpdatedMessage>> action, bool keepSubscriberAlive = false)
		{
			WorkflowClientModule.MessageSubscribed();
			return FrameworkApplication.EventAggregator?.GetEvent<JobUpdatedMessageEvent>()?.Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Call once for each Subscribe so that the module's subscribe and unsubscribe calls stay
		/// paired.
		/// </summary>
		public static void Unsubscribe(SubscriptionToken token)
		{
			WorkflowClientModule.MessageUnsubscribed();
			FrameworkApplication.EventAggregator?.GetEvent<JobUpdatedMessageEvent>()?.Unregister(token);
		}

		/// <summary>
		/// Broadcasts the job update to every action registered through Subscribe.
		/// </summary>
		internal static void Publish(JobMessageEventArgs<JobUpdatedMessage> eventArgs)
			=> FrameworkApplication.EventAggregator?.GetEvent<JobUpdatedMessageEvent>()?.Broadcast(eventArgs);
	}
}
