using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.Internal.Mapping
{
	/// <summary>
	/// Event Args for PrintDockPanePlugInContentChangedEvent
	/// </summary>
	public class PrintDockPanePlugInContentChangedEventArgs : System.EventArgs
	{
		/// <summary>
		/// Internal, so only this assembly builds the args carried by Publish.
		/// </summary>
		internal PrintDockPanePlugInContentChangedEventArgs(string id)
		{
			Id = id;
		}
		/// <summary>
		/// Id of the  IprintPluginPane 
		/// </summary>
		public string Id { get; private set; }
	}

	///<summary>
	///PrintDockPanePlugInContentChangedEvent event
	///</summary>
	///<remarks>Use the static methods Subscribe, Unsubscribe, and Publish
	///to respectively register, unregister, or trigger
	///the event.</remarks>
	///<example>
	/// <para>To subscribe to the event, add the following line during module initialization:</para>
	/// <code>PrintDockPanePlugInContentChangedEvent.Subscribe(eventHandler);</code>
	/// <para>To trigger the event, add the following line to where you want the event to be triggered: </para>
	/// <code>PrintDockPanePlugInContentChangedEvent.Publish(printPluginPane);</code>
	/// </example>
	public sealed class PrintDockPanePlugInContentChangedEvent : CompositePresentationEvent<PrintDockPanePlugInContentChangedEventArgs>
	{
		/// <summary>
		/// Subscribe to call back  event. This method is typically called during initialization of the module.
		/// </summary>
		/// <param name="action">Callback</param>
		/// <param name="keepSubscriberAlive">Optional. By default, framework maintains a weak reference to the subscriber, and this option can be set to "true" to maintain a strong reference instead.</param>
		/// <remarks>
		/// <para>Add the following line to the subscriber's class constructor:</para>
		/// <code>PrintDockPanePlugInContentChangedEvent.Subscribe(EventHandler);</code>
		/// </remarks>
		/// <example>
		/// <code>
		///	private void EventHandler(PrintDockPanePlugInContentChangedEventArgs obj) { ... }
		///</code>
		///</example>
		public static SubscriptionToken Subscribe(Action<PrintDockPanePlugInContentChangedEventArgs> action, bool keepSubscriberAlive = false)
		{
			// Each call resolves the event from the shared aggregator, so every subscriber and
			// publisher uses the same event instance. Keep the returned token to unsubscribe
			// without the original delegate.
			return FrameworkApplication.EventAggregator.GetEvent<PrintDockPanePlugInContentChangedEvent>().Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Unsubscribe event handler for PrintDockPanePlugInContentChangedEvent.
		/// </summary>
		/// <param name="action">Callback.</param>
		///<example>
		///To unsubscribe, add the following line:
		///<code>PrintDockPanePlugInContentChangedEvent.Unsubscribe(EventHandler);</code>
		///</example>
		public static void Unsubscribe(Action<PrintDockPanePlugInContentChangedEventArgs> action)
		{
			// Removes the subscription made with this callback. Use the token overload when the
			// delegate is not at hand.
			FrameworkApplication.EventAggregator.GetEvent<PrintDockPanePlugInContentChangedEvent>().Unregister(action);
		}

		/// <summary>
		/// Unsubscribe this event by a token
		/// </summary>
		/// <param name="token">Token returned by <see cref="Subscribe(Action{PrintDockPanePlugInContentChangedEventArgs}, bool)"/> to unsubscribe</param>
		public static void Unsubscribe(SubscriptionToken token)
		{
			// The token must come from Subscribe on this same event type.
			FrameworkApplication.EventAggregator.GetEvent<PrintDockPanePlugInContentChangedEvent>().Unregister(token);
		}

		/// <summary>
		/// Publish when print plugin panes adds new plugin.
		/// </summary>
		///<remarks>
		/// To trigger the event, add the following line to where you want the event to be triggered:
		/// <code>PrintDockPanePlugInContentChangedEvent.Publish(printPluginPane);</code>
		///</remarks>
		public static void Publish(IInternalPrintPlugInPane printPluginPane)
		{
			// printPluginPane must not be null, because its Id is read directly. Subscribers
			// receive only the Id, not the pane.
			FrameworkApplication.EventAggregator.GetEvent<PrintDockPanePlugInContentChangedEvent>().Broadcast(new PrintDockPanePlugInContentChangedEventArgs(printPluginPane.Id));
		}
	}
}
