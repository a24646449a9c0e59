/*
 * Defines eight indoors notifications as event types on the application's event aggregator. Each
 * class sends its Subscribe, both Unsubscribe overloads and Publish through
 * EventAggregator.GetEvent of its own type, so publishers and subscribers meet on that event
 * without holding references to each other. Publish is internal, so only code in this assembly
 * raises these events. Subscribe returns a token that a caller can later pass to the token
 * overload of Unsubscribe. Some classes share a payload type but stay separate channels, because
 * the aggregator looks events up by class, not by argument type.
 */
using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
namespace ArcGIS.Desktop.Internal.Indoors
{
	#region Indoors events

	#region Indoors Events

	/// <summary>
	/// Carries plain EventArgs, so subscribers learn only that the notice was raised and get no
	/// data about it.
	/// </summary>
	internal sealed class IndoorsLayerCacheReadyEvent : CompositePresentationEvent<EventArgs>
	{
		/// <summary>
		/// With keepSubscriberAlive left false, the aggregator does not keep a strong reference to
		/// the handler, so its owner must stay referenced elsewhere or the subscription can be
		/// lost; pass true to have the aggregator hold it.
		/// </summary>
		public static SubscriptionToken Subscribe(Action<EventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<IndoorsLayerCacheReadyEvent>().Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Removes a handler by the same delegate that was registered, so a handler built as a
		/// lambda can only be removed this way if the caller kept that delegate instance.
		/// </summary>
		public static void Unsubscribe(Action<EventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<IndoorsLayerCacheReadyEvent>().Unregister(action);
		}
		/// <summary>
		/// Token overload, for callers that kept the value returned by Subscribe instead of the
		/// delegate.
		/// </summary>
		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<IndoorsLayerCacheReadyEvent>().Unregister(token);
		}

		/// <summary>
		/// Broadcasts to whatever handlers are registered at call time; a handler subscribed
		/// afterwards does not receive earlier publishes.
		/// </summary>
		internal static void Publish(EventArgs eventArgs)
		{
			FrameworkApplication.EventAggregator.GetEvent<IndoorsLayerCacheReadyEvent>().Broadcast(eventArgs);
		}
	}

	/// <summary>
	/// Uses AddCategoryLayerEventArgs, the same payload as AddLayerWithoutCategoriesEvent, but a
	/// handler registered here never runs when that other class publishes.
	/// </summary>
	internal sealed class AddedCategoryLayerEvent : CompositePresentationEvent<AddCategoryLayerEventArgs>
	{
		public static SubscriptionToken Subscribe(Action<AddCategoryLayerEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<AddedCategoryLayerEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<AddCategoryLayerEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<AddedCategoryLayerEvent>().Unregister(action);
		}
		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<AddedCategoryLayerEvent>().Unregister(token);
		}

		internal static void Publish(AddCategoryLayerEventArgs eventArgs)
		{
			FrameworkApplication.EventAggregator.GetEvent<AddedCategoryLayerEvent>().Broadcast(eventArgs);
		}
	}
	/// <summary>
	/// Separate channel from AddedCategoryLayerEvent despite the shared argument type, so a
	/// listener that needs both kinds of add must subscribe to each class.
	/// </summary>
	internal sealed class AddLayerWithoutCategoriesEvent : CompositePresentationEvent<AddCategoryLayerEventArgs>
	{
		public static SubscriptionToken Subscribe(Action<AddCategoryLayerEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<AddLayerWithoutCategoriesEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<AddCategoryLayerEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<AddLayerWithoutCategoriesEvent>().Unregister(action);
		}
		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<AddLayerWithoutCategoriesEvent>().Unregister(token);
		}

		internal static void Publish(AddCategoryLayerEventArgs eventArgs)
		{
			FrameworkApplication.EventAggregator.GetEvent<AddLayerWithoutCategoriesEvent>().Broadcast(eventArgs);
		}
	}
	/// <summary>
	/// Pairs with RemoveLayerWithoutCategoriesEvent: both carry RemoveCategoryLayerEventArgs, yet
	/// each reaches only its own subscribers.
	/// </summary>
	internal sealed class RemovedCategoryLayerEvent : CompositePresentationEvent<RemoveCategoryLayerEventArgs>
	{
		public static SubscriptionToken Subscribe(Action<RemoveCategoryLayerEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<RemovedCategoryLayerEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<RemoveCategoryLayerEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<RemovedCategoryLayerEvent>().Unregister(action);
		}
		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<RemovedCategoryLayerEvent>().Unregister(token);
		}

		internal static void Publish(RemoveCategoryLayerEventArgs eventArgs)
		{
			FrameworkApplication.EventAggregator.GetEvent<RemovedCategoryLayerEvent>().Broadcast(eventArgs);
		}
	}
	/// <summary>
	/// Removal counterpart of AddLayerWithoutCategoriesEvent, delivered only to handlers registered
	/// on this class.
	/// </summary>
	internal sealed class RemoveLayerWithoutCategoriesEvent : CompositePresentationEvent<RemoveCategoryLayerEventArgs>
	{
		public static SubscriptionToken Subscribe(Action<RemoveCategoryLayerEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<RemoveLayerWithoutCategoriesEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<RemoveCategoryLayerEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<RemoveLayerWithoutCategoriesEvent>().Unregister(action);
		}
		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<RemoveLayerWithoutCategoriesEvent>().Unregister(token);
		}

		internal static void Publish(RemoveCategoryLayerEventArgs eventArgs)
		{
			FrameworkApplication.EventAggregator.GetEvent<RemoveLayerWithoutCategoriesEvent>().Broadcast(eventArgs);
		}
	}

	/// <summary>
	/// Each method repeats the same GetEvent call as the other classes, so copying this pattern for
	/// a new event means changing the type argument in all four methods, or calls go to the wrong
	/// event.
	/// </summary>
	internal sealed class UpdatedCategoryLayerEvent : CompositePresentationEvent<UpdateCategoryLayerEventArgs>
	{
		public static SubscriptionToken Subscribe(Action<UpdateCategoryLayerEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<UpdatedCategoryLayerEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<UpdateCategoryLayerEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<UpdatedCategoryLayerEvent>().Unregister(action);
		}
		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<UpdatedCategoryLayerEvent>().Unregister(token);
		}

		internal static void Publish(UpdateCategoryLayerEventArgs eventArgs)
		{
			FrameworkApplication.EventAggregator.GetEvent<UpdatedCategoryLayerEvent>().Broadcast(eventArgs);
		}
	}

	/// <summary>
	/// The class name is used as written in every GetEvent call here, so renaming it means updating
	/// all four methods together.
	/// </summary>
	internal sealed class ReorderdCategoryLayersEvent : CompositePresentationEvent<ReorderCategoryLayerEventArgs>
	{
		public static SubscriptionToken Subscribe(Action<ReorderCategoryLayerEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<ReorderdCategoryLayersEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<ReorderCategoryLayerEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<ReorderdCategoryLayersEvent>().Unregister(action);
		}
		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<ReorderdCategoryLayersEvent>().Unregister(token);
		}

		internal static void Publish(ReorderCategoryLayerEventArgs eventArgs)
		{
			FrameworkApplication.EventAggregator.GetEvent<ReorderdCategoryLayersEvent>().Broadcast(eventArgs);
		}
	}

	/// <summary>
	/// Like IndoorsLayerCacheReadyEvent, it passes bare EventArgs, so handlers must read whatever
	/// state they need from elsewhere.
	/// </summary>
	internal sealed class ActiveMapChangedReloadCategoryLayersEvent : CompositePresentationEvent<EventArgs>
	{
		public static SubscriptionToken Subscribe(Action<EventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<ActiveMapChangedReloadCategoryLayersEvent>().Register(action, keepSubscriberAlive);
		}

		public static void Unsubscribe(Action<EventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<ActiveMapChangedReloadCategoryLayersEvent>().Unregister(action);
		}
		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<ActiveMapChangedReloadCategoryLayersEvent>().Unregister(token);
		}

		/// <summary>
		/// Callers in this assembly raise the event here; a subscriber that unregistered first, by
		/// delegate or by token, is not called.
		/// </summary>
		internal static void Publish(EventArgs eventArgs)
		{
			FrameworkApplication.EventAggregator.GetEvent<ActiveMapChangedReloadCategoryLayersEvent>().Broadcast(eventArgs);
		}
	}

	#endregion Indoors Events
	#endregion Indoors events
}
