using System.Windows;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
	/// <summary>One step of an address inspection: its status, where the mouse is and the inspection's flags.</summary>
	public class AddressInspectorEventArgs
	{
		public AddressInspectorEventArgs(AddressInspectorStatus status, Point mouseLocation, AddressInspectorFlags flags)
		{
			Status = status;
			MouseLocation = mouseLocation;
			Flags = flags;
		}

		public AddressInspectorStatus Status { get; }

		public Point MouseLocation { get; }

		public AddressInspectorFlags Flags { get; }
	}

	/// <summary>The steps of an address inspection (begin, inspect, end), which the address inspector's view model follows.</summary>
	public sealed class AddressInspectorEvents : ArcGIS.Core.Events.CompositePresentationEvent<AddressInspectorEventArgs>
	{
		public static ArcGIS.Core.Events.SubscriptionToken Subscribe(System.Action<AddressInspectorEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<AddressInspectorEvents>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(System.Action<AddressInspectorEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<AddressInspectorEvents>().Unregister(action);
		}

		internal static void Publish(AddressInspectorEventArgs args)
		{
			FrameworkApplication.EventAggregator.GetEvent<AddressInspectorEvents>().Broadcast(args);
		}
	}
}
