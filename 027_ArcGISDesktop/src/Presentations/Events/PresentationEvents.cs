using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Presentations;
using ArcGIS.Desktop.Reports;
using System;
using System.Linq;

namespace ArcGIS.Desktop.Presentations.Events
{
	#region Args

	/// <summary>
	/// Arguments that go with PresentationEvent - they contain the bits about the Presentation.
	/// </summary>
	public class PresentationEventArgs
	{
		/// <summary>
		/// Whatever happened to the Presentation - tells the "why" of the event.
		/// </summary>
		public PresentationEventHint Hint { get; internal set; }

		/// <summary>
		/// The Presentation related to this event.
		/// </summary>
		public Presentation Presentation { get; internal set; }

		/// <summary>
		/// The previous CIM settings for page of the Presentation
		/// Only filled in if <see cref="PresentationEventHint.PageChanged"/>
		/// </summary>
		public CIMPage OldPageSettings { get; internal set; }

		/// <summary>
		/// Internal so only this assembly can build the args; subscribers receive them filled in
		/// and cannot set the properties, since every setter is internal.
		/// </summary>
		internal PresentationEventArgs()
		{

		}
	}

	/// <summary>
	/// Arguments that go with PresentationPageEvent - they contain the bits about the PresentationPage.
	/// </summary>
	public class PresentationPageEventArgs
	{
		/// <summary>
		/// Whatever happened to the Presentation PresentationPage - tells the "why" of the event.
		/// </summary>
		public PresentationPageEventHint Hint { get; internal set; }

		/// <summary>
		/// The PresentationPage related to this event.
		/// </summary>
		public PresentationPage PresentationPage { get; internal set; }

		/// <summary>
		/// Internal so only this assembly builds the args; the page and hint are set before
		/// publishing and stay read-only to subscribers.
		/// </summary>
		internal PresentationPageEventArgs()
		{

		}
	}	

	/// <summary>
	/// Arguments that go with PresentationViewEvent - they contain the bits about the PresentationView.
	/// </summary>
	public sealed class PresentationViewEventArgs
	{
		/// <summary>
		///  Shows whether the view has paused drawing its contents. Particularly related to <see cref="PresentationViewEventHint.ContentsDrawingPaused"/>
		/// </summary>
		public bool DrawingPaused { get; internal set; }

		/// <summary>
		/// The PresentationView related to this event.
		/// </summary>
		public PresentationView PresentationView { get; internal set; }

		/// <summary>
		/// Whatever happened to the PresentationView - tells the "why" of the event.
		/// </summary>
		public PresentationViewEventHint Hint { get; internal set; }

		/// <summary>
		/// Internal so only this assembly builds the args; DrawingPaused, the view and the hint are
		/// set before publishing.
		/// </summary>
		internal PresentationViewEventArgs()
		{

		}
	}

	#endregion

	#region Events

	/// <summary>
	/// Event that gets fired when a <see cref="Presentation"/> is changed. Keeps track of all Presentations.
	/// </summary>
	public sealed class PresentationEvent : CompositePresentationEvent<PresentationEventArgs>
	{
		/// <summary>
		/// Internal so outside code cannot make its own instance; the single shared instance comes
		/// from the event aggregator's GetEvent.
		/// </summary>
		internal PresentationEvent()
		{

		}

		/// <summary>
		/// Subscribe to the event with a synchronous callback.
		/// </summary>
		/// <param name="action">Method whose first argument is of type <see cref="PresentationEventArgs"/>.</param>
		/// <param name="keepSubscriberAlive">if set to <c>true</c> the subscription will stay alive after the subscribing object is garbage collected.
		/// By default, this is false and subscriptions to this event are held in a weak reference map so that they will
		/// return false from <see cref="SubscriptionToken.IsValid"/> after the subscriber is garbage collected.</param>
		/// <returns>An <see cref="SubscriptionToken"/> that can be used to unsubscribe this subscription.</returns>
		public static SubscriptionToken Subscribe(Action<PresentationEventArgs> action, bool keepSubscriberAlive = false)
		{
			// Each call looks up the one aggregator-held instance, so every subscriber and every
			// publisher work against the same registry.
			return Framework.FrameworkApplication.EventAggregator.GetEvent<PresentationEvent>().Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Unsubscribe a synchronous callback to this event.
		/// </summary>
		/// <param name="action">The callback to unregister</param>
		/// <remarks>If the callback was subscribed more than once, all instances will be removed from the registry.</remarks>
		public static void Unsubscribe(Action<PresentationEventArgs> action)
		{
			// Matching is by delegate, so a lambda built again at this call is a different
			// delegate from the one subscribed; keep the original reference or use the token.
			Framework.FrameworkApplication.EventAggregator.GetEvent<PresentationEvent>().Unregister(action);
		}

		/// <summary>
		/// Unsubscribe from an event based on the subscription token
		/// </summary>
		/// <param name="token"><see cref="SubscriptionToken"/> representing a subscription</param>
		/// <remarks>Preferred way of unscribing from this event</remarks>
		public static void Unsubscribe(SubscriptionToken token)
		{
			// Token removal touches only the subscription that returned this token, leaving other
			// subscriptions of the same callback in place.
			Framework.FrameworkApplication.EventAggregator.GetEvent<PresentationEvent>().Unregister(token);
		}

		/// <summary>
		/// Triggers a <see cref="PresentationEvent"/> when a <see cref="Presentation"/> object is created/changed/deleted and kicks off all the subscribed callbacks.
		/// </summary>
		/// <param name="eventArgs"><see cref="PresentationEventArgs"/> object that contains the event related arguments.</param>
		internal static void Publish(PresentationEventArgs eventArgs)
		{
			// Broadcast runs the callbacks synchronously, so a slow subscriber holds up the code
			// that published.
			Framework.FrameworkApplication.EventAggregator.GetEvent<PresentationEvent>().Broadcast(eventArgs);
		}
	}

	/// <summary>
	/// Event that gets fired when a <see cref="PresentationPage"/> is changed.
	/// </summary>
	public sealed class PresentationPageEvent : CompositePresentationEvent<PresentationPageEventArgs>
	{
		/// <summary>
		/// Internal so outside code cannot make its own instance; the single shared instance comes
		/// from the event aggregator's GetEvent.
		/// </summary>
		internal PresentationPageEvent()
		{

		}

		/// <summary>
		/// Subscribe to the event with a synchronous callback.
		/// </summary>
		/// <param name="action">Method whose first argument is of type <see cref="PresentationPageEventArgs"/>.</param>
		/// <param name="keepSubscriberAlive">if set to <c>true</c> the subscription will stay alive after the subscribing object is garbage collected.
		/// By default, this is false and subscriptions to this event are held in a weak reference map so that they will
		/// return false from <see cref="SubscriptionToken.IsValid"/> after the subscriber is garbage collected.</param>
		/// <returns>An <see cref="SubscriptionToken"/> that can be used to unsubscribe this subscription.</returns>
		public static SubscriptionToken Subscribe(Action<PresentationPageEventArgs> action, bool keepSubscriberAlive = false)
		{
			// Each call looks up the one aggregator-held instance, so subscribers and publishers
			// share one registry.
			return Framework.FrameworkApplication.EventAggregator.GetEvent<PresentationPageEvent>().Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Unsubscribe a synchronous callback to this event.
		/// </summary>
		/// <param name="action">The callback to unregister</param>
		/// <remarks>If the callback was subscribed more than once, all instances will be removed from the registry.</remarks>
		public static void Unsubscribe(Action<PresentationPageEventArgs> action)
		{
			// Matching is by delegate, so pass the same delegate reference that was subscribed.
			Framework.FrameworkApplication.EventAggregator.GetEvent<PresentationPageEvent>().Unregister(action);
		}

		/// <summary>
		/// Unsubscribe from an event based on the subscription token
		/// </summary>
		/// <param name="token"><see cref="SubscriptionToken"/> representing a subscription</param>
		/// <remarks>Preferred way of unscribing from this event</remarks>
		public static void Unsubscribe(SubscriptionToken token)
		{
			// Token removal touches only the subscription that returned this token.
			Framework.FrameworkApplication.EventAggregator.GetEvent<PresentationPageEvent>().Unregister(token);
		}

		/// <summary>
		/// Triggers a <see cref="PresentationPageEvent"/> when a <see cref="PresentationPage"/> object is created/changed/deleted and kicks off all the subscribed callbacks.
		/// </summary>
		/// <param name="eventArgs"><see cref="PresentationPageEventArgs"/> object that contains the event related arguments.</param>
		internal static void Publish(PresentationPageEventArgs eventArgs)
		{
			// Broadcast runs the callbacks synchronously on the publishing thread.
			Framework.FrameworkApplication.EventAggregator.GetEvent<PresentationPageEvent>().Broadcast(eventArgs);
		}
	}

	/// <summary>
	/// Event that gets fired when a <see cref="PresentationView"/> is changed. Keeps track of all PresentationViews.
	/// </summary>
	public sealed class PresentationViewEvent : CompositePresentationEvent<PresentationViewEventArgs>
	{
		/// <summary>
		/// Internal so outside code cannot make its own instance; the single shared instance comes
		/// from the event aggregator's GetEvent.
		/// </summary>
		internal PresentationViewEvent()
		{

		}

		/// <summary>
		/// Subscribe to the event with a synchronous callback.
		/// </summary>
		/// <param name="action">Method whose first argument is of type <see cref="PresentationViewEventArgs"/>.</param>
		/// <param name="keepSubscriberAlive">if set to <c>true</c> the subscription will stay alive after the subscribing object is garbage collected.
		/// By default, this is false and subscriptions to this event are held in a weak reference map so that they will
		/// return false from <see cref="SubscriptionToken.IsValid"/> after the subscriber is garbage collected.</param>
		/// <returns>An <see cref="SubscriptionToken"/> that can be used to unsubscribe this subscription.</returns>
		public static SubscriptionToken Subscribe(Action<PresentationViewEventArgs> action, bool keepSubscriberAlive = false)
		{
			// Each call looks up the one aggregator-held instance, so subscribers and publishers
			// share one registry.
			return Framework.FrameworkApplication.EventAggregator.GetEvent<PresentationViewEvent>().Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Unsubscribe a synchronous callback to this event.
		/// </summary>
		/// <param name="action">The callback to unregister</param>
		/// <remarks>If the callback was subscribed more than once, all instances will be removed from the registry.</remarks>
		public static void Unsubscribe(Action<PresentationViewEventArgs> action)
		{
			// Matching is by delegate, so pass the same delegate reference that was subscribed.
			Framework.FrameworkApplication.EventAggregator.GetEvent<PresentationViewEvent>().Unregister(action);
		}

		/// <summary>
		/// Unsubscribe from an event based on the subscription token
		/// </summary>
		/// <param name="token"><see cref="SubscriptionToken"/> representing a subscription</param>
		/// <remarks>Preferred way of unscribing from this event</remarks>
		public static void Unsubscribe(SubscriptionToken token)
		{
			// Token removal touches only the subscription that returned this token.
			Framework.FrameworkApplication.EventAggregator.GetEvent<PresentationViewEvent>().Unregister(token);
		}

		/// <summary>
		/// Triggers a <see cref="PresentationViewEvent"/> when a <see cref="PresentationView"/> object is created/changed/deleted and kicks off all the subscribed callbacks.
		/// </summary>
		/// <param name="eventArgs"><see cref="PresentationViewEventArgs"/> object that contains the event related arguments.</param>
		internal static void Publish(PresentationViewEventArgs eventArgs)
		{
			// Broadcast runs the callbacks synchronously on the publishing thread.
			Framework.FrameworkApplication.EventAggregator.GetEvent<PresentationViewEvent>().Broadcast(eventArgs);
		}
	}

	#endregion
}
