/*
 * Three events, one each for job comment, attachment and location changes, that share one pattern.
 * The private constructors mean that instances come only from the event aggregator's GetEvent.
 * Subscribe tells WorkflowClientModule that a message was subscribed and then registers the
 * action; Unsubscribe tells it that one was unsubscribed and then unregisters the token; Publish
 * broadcasts the arguments to the registered actions. When FrameworkApplication.EventAggregator is
 * null, Subscribe returns null and the other calls do nothing, yet the module is still told of
 * both subscribing and unsubscribing, so each Subscribe should be matched by exactly one
 * Unsubscribe.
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
	/// A comment was added to a job on the server; the comments tab reloads.
	/// </summary>
	internal sealed class JobCommentUpdatedMessageEvent : CompositePresentationEvent<JobMessageEventArgs<JobCommentUpdatedMessage>>
	{
		/// <summary>
		/// Private, so only the aggregator's GetEvent can create the single instance it hands out
		/// for this type.
		/// </summary>
		private JobCommentUpdatedMessageEvent()
		{
		}

		/// <summary>
		/// With keepSubscriberAlive at its default of false, the event holds no strong reference to
		/// the subscriber, so the subscriber's owner must stay referenced for the action to keep
		/// running.
		/// </summary>
		public static SubscriptionToken Subscribe(Action<JobMessageEventArgs<JobCommentUpdatedMessage>> action, bool keepSubscriberAlive = false)
		{
			WorkflowClientModule.MessageSubscribed();
			return FrameworkApplication.EventAggregator?.GetEvent<JobCommentUpdatedMessageEvent>()?.Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// The module is told before the token is unregistered, even when the token is null or the
		/// aggregator is missing.
		/// </summary>
		public static void Unsubscribe(SubscriptionToken token)
		{
			WorkflowClientModule.MessageUnsubscribed();
			FrameworkApplication.EventAggregator?.GetEvent<JobCommentUpdatedMessageEvent>()?.Unregister(token);
		}

		/// <summary>
		/// Internal, so only this assembly can raise the message; subscribers run as the aggregator
		/// delivers them.
		/// </summary>
		internal static void Publish(JobMessageEventArgs<JobCommentUpdatedMessage> eventArgs)
			=> FrameworkApplication.EventAggregator?.GetEvent<JobCommentUpdatedMessageEvent>()?.Broadcast(eventArgs);
	}
	/// <summary>
	/// A job's attachments changed on the server; the attachments tab reloads.
	/// </summary>
	internal sealed class JobAttachmentUpdatedMessageEvent : CompositePresentationEvent<JobMessageEventArgs<JobAttachmentUpdatedMessage>>
	{
		private JobAttachmentUpdatedMessageEvent()
		{
		}

		/// <summary>
		/// Same order as the comment event: the module is told first, then the action is registered
		/// with the attachment event.
		/// </summary>
		public static SubscriptionToken Subscribe(Action<JobMessageEventArgs<JobAttachmentUpdatedMessage>> action, bool keepSubscriberAlive = false)
		{
			WorkflowClientModule.MessageSubscribed();
			return FrameworkApplication.EventAggregator?.GetEvent<JobAttachmentUpdatedMessageEvent>()?.Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(SubscriptionToken token)
		{
			WorkflowClientModule.MessageUnsubscribed();
			FrameworkApplication.EventAggregator?.GetEvent<JobAttachmentUpdatedMessageEvent>()?.Unregister(token);
		}

		internal static void Publish(JobMessageEventArgs<JobAttachmentUpdatedMessage> eventArgs)
			=> FrameworkApplication.EventAggregator?.GetEvent<JobAttachmentUpdatedMessageEvent>()?.Broadcast(eventArgs);
	}
	/// <summary>
	/// A job's location changed on the server; the location tab reloads.
	/// </summary>
	internal sealed class JobLocationUpdatedMessageEvent : CompositePresentationEvent<JobMessageEventArgs<JobLocationUpdatedMessage>>
	{
		private JobLocationUpdatedMessageEvent()
		{
		}

		/// <summary>
		/// The returned token is the only handle for Unsubscribe; a null token means that nothing
		/// was registered.
		/// </summary>
		public static SubscriptionToken Subscribe(Action<JobMessageEventArgs<JobLocationUpdatedMessage>> action, bool keepSubscriberAlive = false)
		{
			WorkflowClientModule.MessageSubscribed();
			return FrameworkApplication.EventAggregator?.GetEvent<JobLocationUpdatedMessageEvent>()?.Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(SubscriptionToken token)
		{
			WorkflowClientModule.MessageUnsubscribed();
			FrameworkApplication.EventAggregator?.GetEvent<JobLocationUpdatedMessageEvent>()?.Unregister(token);
		}

		/// <summary>
		/// Does nothing when the aggregator is missing, so the location message is then dropped
		/// without any error.
		/// </summary>
		internal static void Publish(JobMessageEventArgs<JobLocationUpdatedMessage> eventArgs)
			=> FrameworkApplication.EventAggregator?.GetEvent<JobLocationUpdatedMessageEvent>()?.Broadcast(eventArgs);
	}
}
