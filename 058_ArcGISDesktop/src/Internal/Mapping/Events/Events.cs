using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Internal.Mapping.Events
{
	#region Event Args

	/// <summary>
	/// Provides data for timeline change related events.
	/// </summary>
	public sealed class TimelinePropertiesChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Creates an instance of the <see cref="TimelinePropertiesChangedEventArgs"/> class.
		/// </summary>
		/// <param name="timelines">The timelines that were changed.</param>
		/// <param name="properties">The properties that were changed.</param>
		public TimelinePropertiesChangedEventArgs(Timeline[] timelines, TimelineProperty[] properties)
		{
			// Both arrays are kept without a copy or a null check. Properties does not have to
			// match Timelines in length or order.
			this.Timelines = timelines;
			this.Properties = properties;
		}

		/// <summary>
		/// <para>Returns the timelines that were changed.</para>
		/// </summary>
		public Timeline[] Timelines { get; }

		/// <summary>
		/// <para>Returns the properties that were changed.</para>
		/// </summary>
		public TimelineProperty[] Properties { get; }
	}

	/// <summary>
	/// Provides data for timeline swimlane added event.
	/// </summary>
	public sealed class TimelineSwimlanesAddedEventArgs : CancelEventArgs
	{
		/// <summary>
		/// Creates an instance of the <see cref="TimelineSwimlanesAddedEventArgs"/> class.
		/// </summary>
		/// <param name="timelines">The timelines to which the swimlanes were added.</param>
		/// <param name="timelineSwimlanes">The swimlanes that were added.</param>
		public TimelineSwimlanesAddedEventArgs(IList<Timeline> timelines, IList<TimelineSwimlane> timelineSwimlanes)
		{
			// The lists are stored as given, so a List<T> the publisher keeps changing after
			// Publish is seen changing by subscribers. Cancel, from CancelEventArgs, starts as
			// false.
			Timelines = timelines;
			// Nothing checks that the swimlanes belong to the listed timelines or that either list
			// is non-empty.
			TimelineSwimlanes = timelineSwimlanes;
		}

		/// <summary>
		/// <para>Returns the timelines to which the swimlanes were added.</para>
		/// </summary>
		public IList<Timeline> Timelines { get; }
		/// <summary>
		/// <para>Returns the swimlanes that were added.</para>
		/// </summary>
		public IList<TimelineSwimlane> TimelineSwimlanes { get; }
	}

	/// <summary>
	///<para>Provides data for timeline swimlane removed event.</para>
	/// </summary>
	public sealed class TimelineSwimlanesRemovedEventArgs : CancelEventArgs
	{
		/// <summary>
		/// Creates an instance of the <see cref="TimelineSwimlanesRemovedEventArgs"/> class.
		/// </summary>
		/// <param name="timelines">The timelines from which the swimlanes were removed.</param>
		/// <param name="timelineSwimlanes">The swimlanes that were removed.</param>
		public TimelineSwimlanesRemovedEventArgs(IList<Timeline> timelines, IList<TimelineSwimlane> timelineSwimlanes)
		{
			// The lists are kept by reference with no null check, the same as in the added
			// arguments.
			Timelines = timelines;
			// An empty list is accepted, and subscribers then get a removal notice with nothing in
			// it.
			TimelineSwimlanes = timelineSwimlanes;
		}

		/// <summary>
		/// <para>Returns the timelines from which the swimlanes were removed.</para>
		/// </summary>
		public IList<Timeline> Timelines { get; }
		/// <summary>
		/// <para>Returns the swimlanes that were removed.</para>
		/// </summary>
		public IList<TimelineSwimlane> TimelineSwimlanes { get; }
	}

	/// <summary>
	/// <para>Provides data for timeline swimlanes removing event.</para>
	/// </summary>
	public sealed class TimelineSwimlanesRemovingEventArgs : CancelEventArgs
	{
		/// <summary>
		/// Creates an instance of the <see cref="TimelineSwimlanesRemovingEventArgs"/> class.
		/// </summary>
		/// <param name="timelineSwimlanes">The swimlanes that are getting removed.</param>
		public TimelineSwimlanesRemovingEventArgs(TimelineSwimlane[] timelineSwimlanes)
		{
			// The caller's array is kept by reference, with no copy and no null check. The
			// publisher and every reader of TimelineSwimlanes share one array, so an element
			// changed after construction shows through the property.
			_timelineSwimlanes = timelineSwimlanes;
		}

		/// <summary>
		/// <para>Returns the swimlanes that are getting removed.</para>
		/// </summary>
		public IList<TimelineSwimlane> TimelineSwimlanes => _timelineSwimlanes;
		/// <summary>
		/// The list view sits over a fixed-size array, so Add, Insert, Remove and Clear through
		/// TimelineSwimlanes throw NotSupportedException. Setting an element by index works, and it
		/// writes straight into the array the publisher passed in.
		/// </summary>
		private readonly TimelineSwimlane[] _timelineSwimlanes;
	}

	/// <summary>
	/// Provides data for timeline swimlane changed event.
	/// </summary>
	public sealed class TimelineSwimlanePropertiesChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Creates an instance of the <see cref="TimelineSwimlanePropertiesChangedEventArgs"/> class.
		/// </summary>
		/// <param name="timelines">The timelines to which the swimlanes were changed.</param>
		/// <param name="timelineSwimlanes">The swimlanes that were changed.</param>
		/// <param name="properties">The properties that were changed.</param>
		public TimelineSwimlanePropertiesChangedEventArgs(Timeline[] timelines, TimelineSwimlane[] timelineSwimlanes, TimelineSwimlaneProperty[] properties)
		{
			// The three arrays are stored by reference and are unrelated by index. Timelines,
			// TimelineSwimlanes and Properties may differ in length.
			Timelines = timelines;
			TimelineSwimlanes = timelineSwimlanes;
			// A null or empty properties array is passed through as is.
			this.Properties = properties;
		}

		/// <summary>
		/// <para>Returns the timelines to which the swimlanes were changed.</para>
		/// </summary>
		public Timeline[] Timelines { get; }
		/// <summary>
		/// <para>Returns the swimlanes that were changed.</para>
		/// </summary>
		public TimelineSwimlane[] TimelineSwimlanes { get; }
		/// <summary>
		/// <para>Returns the properties that were changed.</para>
		/// </summary>
		public TimelineSwimlaneProperty[] Properties { get; }
	}

	/// <summary>
	/// Provides data for the Timeline Layers Reordered event.
	/// </summary>
	public sealed class TimelineLayersReorderedEventArgs : EventArgs
	{
		/// <summary>
		/// Creates an instance of the <see cref="TimelineLayersReorderedEventArgs"/> class.
		/// </summary>
		/// <param name="timeline">The timeline that the layers were reordered in.</param>
		/// <param name="timelineSwimlane">The swimlane that the layers were reordered in.</param>
		public TimelineLayersReorderedEventArgs(Timeline timeline, TimelineSwimlane timelineSwimlane)
		{
			// Only where the reorder happened is carried, not the old or new order of the layers.
			this.Timeline = timeline;
			// The swimlane is stored unchecked, so null passes through to subscribers.
			this.TimelineSwimlane = timelineSwimlane;
		}


		/// <summary>
		/// Returns the timeline that the layers were reordered in.
		/// </summary>
		public Timeline Timeline { get; }
		/// <summary>
		/// <para>Returns the swimlane that the layers were reordered in.</para>
		/// </summary>
		public TimelineSwimlane TimelineSwimlane { get; }
	}

	/// <summary>
	/// Provides data for the Timeline Swimlane Reordered event.
	/// </summary>
	public sealed class TimelineSwimlaneReorderedEventArgs : EventArgs
	{
		/// <summary>
		/// Creates an instance of the <see cref="TimelineSwimlaneReorderedEventArgs"/> class.
		/// </summary>
		public TimelineSwimlaneReorderedEventArgs(Timeline timeline)
		{
			// Only the timeline is carried. Which swimlanes moved, and from where, is not part of
			// these arguments.
			this.Timeline = timeline;
		}


		/// <summary>
		/// Returns the timeline that the swimlane were reordered in.
		/// </summary>
		public Timeline Timeline { get; }
	}

	/// <summary>
	/// Provides data for timeline layers added and removed events.
	/// </summary>
	public abstract class TimelineLayersBaseEventArgs : CancelEventArgs
	{
		/// <summary>
		/// Creates an instance of the <see cref="TimelineLayersBaseEventArgs"/> class.
		/// </summary>
		protected TimelineLayersBaseEventArgs(IList<TimelineLayer> timelineLayers, bool fromSwimlaneEvent)
		{
			// No argument is checked, so a null or empty list reaches subscribers unchanged. The
			// protected constructor means only derived classes create these: the added, removed
			// and replace arguments.
			TimelineLayers = timelineLayers;
			// The flag is fixed at construction and shared by the added, removed and replace
			// arguments. The removing arguments have no such flag.
			FromSwimlaneEvent = fromSwimlaneEvent;
		}

		/// <summary>
		/// <para>Returns the layers.</para>
		/// </summary>
		public IList<TimelineLayer> TimelineLayers { get; }

		/// <summary>
		/// <para>Returns if the layers were added from a swimlane event.</para>
		/// </summary>
		public bool FromSwimlaneEvent { get; }
	}

	/// <summary>
	/// Provides data for timeline layers added event.
	/// </summary>
	public sealed class TimelineLayersAddedEventArgs : TimelineLayersBaseEventArgs
	{
		/// <summary>
		/// Creates an instance of the <see cref="TimelineLayersAddedEventArgs"/> class.
		/// </summary>
		/// <param name="timelines">The timelines to which the layers were added.</param>
		/// <param name="timelineLayers">The layers that were added.</param>
		public TimelineLayersAddedEventArgs(IList<Timeline> timelines, IList<TimelineLayer> timelineLayers, bool fromSwimlaneEvent) : base(timelineLayers, fromSwimlaneEvent)
		{
			// Timelines sits here while the layers sit in the base class. Nothing checks that the
			// two lists line up or are non-empty.
			Timelines = timelines;
		}

		/// <summary>
		///<para>Returns the timelines to which the layers were added.</para>
		/// </summary>
		public IList<Timeline> Timelines { get; }
	}

	/// <summary>
	/// <para>Provides data for timeline layers removed event.</para>
	/// </summary>
	public sealed class TimelineLayersRemovedEventArgs : TimelineLayersBaseEventArgs
	{
		/// <summary>
		/// Creates an instance of the <see cref="TimelineLayersRemovedEventArgs"/> class.
		/// </summary>
		/// <param name="timelines">The timelines from which the layers were removed.</param>
		/// <param name="timelineLayers">The layers that were removed.</param>
		public TimelineLayersRemovedEventArgs(IList<Timeline> timelines, IList<TimelineLayer> timelineLayers, bool fromSwimlaneEvent) : base(timelineLayers, fromSwimlaneEvent)
		{
			// As in the added arguments, the timeline list is stored by reference and unchecked.
			Timelines = timelines;
		}

		/// <summary>
		/// <para>Returns the timelines from which the layers were removed.</para>
		/// </summary>
		public IList<Timeline> Timelines { get; }
	}

	/// <summary>
	/// Provides data for timeline layers removing event.
	/// </summary>
	public sealed class TimelineLayersRemovingEventArgs : CancelEventArgs
	{
		/// <summary>
		/// Creates an instance of the <see cref="TimelineLayersRemovingEventArgs"/> class.
		/// </summary>
		/// <param name="timelineLayers">The layers that are getting removed.</param>
		public TimelineLayersRemovingEventArgs(TimelineLayer[] timelineLayers)
		{
			// The array is kept by reference, without a copy or a null check. A null array is
			// accepted here and only fails when a subscriber enumerates TimelineLayers. This class
			// derives from CancelEventArgs directly, not from TimelineLayersBaseEventArgs, so it
			// carries neither FromSwimlaneEvent nor any timelines.
			_timelineLayers = timelineLayers;
		}

		/// <summary>
		/// <para>Returns the layers that are getting removed.</para>
		/// </summary>
		public IEnumerable<TimelineLayer> TimelineLayers => _timelineLayers;
		/// <summary>
		/// Only IEnumerable&lt;TimelineLayer&gt; is exposed. A subscriber that needs a count or an
		/// index has to enumerate, because the array's Length is not reachable through the property
		/// type.
		/// </summary>
		private readonly TimelineLayer[] _timelineLayers;
	}

	/// <summary>
	/// Provides data for timeline layers replaced event.
	/// </summary>
	public sealed class TimelineLayersReplaceEventArgs : TimelineLayersBaseEventArgs
	{
		/// <summary>
		/// Creates an instance of the <see cref="TimelineLayersReplaceEventArgs"/> class.
		/// </summary>
		public TimelineLayersReplaceEventArgs(Timeline timeline, IList<TimelineLayer> timelineLayers, bool fromSwimlaneEvent) : base(timelineLayers,
			fromSwimlaneEvent)
		{
			// This event carries a single Timeline, where the added and removed arguments carry a
			// list of timelines.
			this.Timeline = timeline;
		}

		/// <summary>
		/// Gets the timeline in which the layers were replaced
		/// </summary>
		public Timeline Timeline { get; }
	}

	/// <summary>
	/// Provides data for timeline layer changed events.
	/// </summary>
	public sealed class TimelineLayerPropertiesChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Creates an instance of the <see cref="TimelineLayerPropertiesChangedEventArgs"/> class.
		/// </summary>
		/// <param name="timelines">The timelines to which the layers were added to.</param>
		/// <param name="timelineLayers">The layers that were changed.</param>
		/// <param name="properties">The properties that were changed.</param>
		public TimelineLayerPropertiesChangedEventArgs(Timeline[] timelines, TimelineLayer[] timelineLayers,
			TimelineLayerProperty[] properties)
		{
			// The three arrays are stored independently. Nothing checks that they have equal
			// length or that position i in TimelineLayers pairs with position i in Properties or
			// Timelines.
			_timelines = timelines;
			_timelineLayers = timelineLayers;
			_properties = properties;
		}

		/// <summary>
		/// <para>Returns the timelines to which the layers were added.</para>
		/// </summary>
		public Timeline[] Timelines => _timelines;
		/// <summary>
		/// The getter returns the stored array itself, not a copy, so a subscriber writing an
		/// element changes what anyone reading the property later sees.
		/// </summary>
		private readonly Timeline[] _timelines;
		/// <summary>
		/// <para>Returns the layers that were changed.</para>
		/// </summary>
		public TimelineLayer[] TimelineLayers => _timelineLayers;
		/// <summary>
		/// This is the same array the publisher passed in. An empty array is accepted and means no
		/// layers are reported.
		/// </summary>
		private readonly TimelineLayer[] _timelineLayers;
		/// <summary>
		/// <para>Returns the properties that were changed.</para>
		/// </summary>
		public TimelineLayerProperty[] Properties => _properties;
		/// <summary>
		/// As with the other two arrays, no null check is made. A null here reaches subscribers as
		/// null.
		/// </summary>
		private readonly TimelineLayerProperty[] _properties;
	}

	/// <summary>
	/// Provides data for timeline lane data source added, removing and removed events.
	/// </summary>
	public abstract class TimelineLaneDataSourceBaseEventArgs : CancelEventArgs
	{
		/// <summary>
		/// <para>Creates an instance of the <see cref="TimelineLaneDataSourceBaseEventArgs"/> class.</para>
		/// </summary>
		protected TimelineLaneDataSourceBaseEventArgs(IList<TimelineLaneDataSource> timelineLaneDataSources, bool fromTimelineLayer)
		{
			// The whole list passed in is stored under the singular name TimelineLaneDataSource,
			// by reference and without a null check.
			TimelineLaneDataSource = timelineLaneDataSources;
			// The parameter fromTimelineLayer is stored as FromTimelineLayerEvent. The added and
			// removed arguments both set it through this constructor.
			FromTimelineLayerEvent = fromTimelineLayer;
		}

		/// <summary>
		/// <para>Returns the lane data sources.</para>
		/// </summary>
		public IList<TimelineLaneDataSource> TimelineLaneDataSource { get; }

		/// <summary>
		/// <para>Returns if the lane data sources were added from a timeline event.</para>
		/// </summary>
		public bool FromTimelineLayerEvent { get; }
	}

	/// <summary>
	/// Provides data for timeline lane data source added event.
	/// </summary>
	public sealed class TimelineLaneDataSourceAddedEventArgs : TimelineLaneDataSourceBaseEventArgs
	{
		/// <summary>
		/// Creates an instance of the <see cref="TimelineLaneDataSourceAddedEventArgs"/> class.
		/// </summary>
		/// <param name="timelines">The timelines to which the lane data sources got added.</param>
		/// <param name="timelineLaneDataSources">The lane data sources that got added.</param>
		public TimelineLaneDataSourceAddedEventArgs(IList<Timeline> timelines, IList<TimelineLaneDataSource> timelineLaneDataSources, bool fromTimelineLayer)
			: base(timelineLaneDataSources, fromTimelineLayer)
		{
			// The timelines list is stored by reference and not checked against the data sources
			// held by the base class.
			Timelines = timelines;
		}

		/// <summary>
		/// <para>Returns the timelines to which the lane data sources got added.</para>
		/// </summary>
		public IList<Timeline> Timelines { get; }
	}

	/// <summary>
	/// <para>Provides data for timeline lane data source removed event.</para>
	/// </summary>
	public sealed class TimelineLaneDataSourceRemovedEventArgs : TimelineLaneDataSourceBaseEventArgs
	{
		/// <summary>
		/// Creates an instance of the <see cref="TimelineLaneDataSourceRemovedEventArgs"/> class.
		/// </summary>
		/// <param name="timelines">The timelines from which the lane data sources got removed.</param>
		/// <param name="timelineLaneDataSources">The lane data sources that were removed.</param>
		public TimelineLaneDataSourceRemovedEventArgs(IList<Timeline> timelines, IList<TimelineLaneDataSource> timelineLaneDataSources, bool fromTimelineLayer) : base(timelineLaneDataSources, fromTimelineLayer)
		{
			// The list is stored unchecked, the same as in the added arguments.
			Timelines = timelines;
		}

		/// <summary>
		/// <para>Returns the timelines from which the lane data sources got removed.</para>
		/// </summary>
		public IList<Timeline> Timelines { get; }
	}

	/// <summary>
	/// <para>Provides data for timeline lane data source removing event.</para>
	/// </summary>
	public sealed class TimelineLaneDataSourceRemovingEventArgs : CancelEventArgs
	{
		/// <summary>
		/// Creates an instance of the <see cref="TimelineLaneDataSourceRemovingEventArgs"/> class.
		/// </summary>
		/// <param name="timelineLaneDataSources">The lane data sources that are getting removed.</param>
		public TimelineLaneDataSourceRemovingEventArgs(TimelineLaneDataSource[] timelineLaneDataSources)
		{
			// The array is stored as given, so later writes by the publisher show through. This
			// class does not derive from TimelineLaneDataSourceBaseEventArgs and has no
			// FromTimelineLayerEvent flag. Cancel, inherited from CancelEventArgs, starts as
			// false.
			_timelineLaneDataSources = timelineLaneDataSources;
		}

		/// <summary>
		/// <para>Returns the lane data sources that are getting removed.</para>
		/// </summary>
		public IEnumerable<TimelineLaneDataSource> TimelineLaneDataSource => _timelineLaneDataSources;
		/// <summary>
		/// As with the layer removing arguments, only enumeration is exposed, and the singular name
		/// TimelineLaneDataSource still yields every source in the array.
		/// </summary>
		private readonly TimelineLaneDataSource[] _timelineLaneDataSources;
	}

	/// <summary>
	/// Provides data for timeline lane data source changed events.
	/// </summary>
	public sealed class TimelineLaneDataSourcePropertiesChangedEventArgs : EventArgs
	{
		/// <summary>
		/// <para>Creates an instance of the <see cref="TimelineLaneDataSourcePropertiesChangedEventArgs"/> class.</para>
		/// </summary>
		/// <param name="timelines">The timelines to which the lane data sources were added to.</param>
		/// <param name="timelineLaneDataSources">The lane data sources that were changed.</param>
		/// <param name="properties">The properties that were changed.</param>
		public TimelineLaneDataSourcePropertiesChangedEventArgs(Timeline[] timelines, TimelineLaneDataSource[] timelineLaneDataSources,
			TimelineLaneDataSourceProperty[] properties)
		{
			// Like the layer properties arguments, the three arrays are kept as passed, with no
			// length check and no pairing enforced between them.
			_timelines = timelines;
			_timelineLaneDataSources = timelineLaneDataSources;
			_properties = properties;
		}

		/// <summary>
		/// <para>Returns the timelines to which the lane data sources were added to.</para>
		/// </summary>
		public Timeline[] Timelines => _timelines;
		/// <summary>
		/// The stored array is returned directly, so element writes by one reader are seen by the
		/// next.
		/// </summary>
		private readonly Timeline[] _timelines;
		/// <summary>
		/// <para>Returns the lane data sources that were changed.</para>
		/// </summary>
		public TimelineLaneDataSource[] TimelineLaneDataSources => _timelineLaneDataSources;
		/// <summary>
		/// The plural name here differs from the singular TimelineLaneDataSource used on the added,
		/// removed and removing arguments.
		/// </summary>
		private readonly TimelineLaneDataSource[] _timelineLaneDataSources;
		/// <summary>
		/// <para>Returns the properties that were changed.</para>
		/// </summary>
		public TimelineLaneDataSourceProperty[] Properties => _properties;
		/// <summary>
		/// Properties is not tied to the data sources by index. A subscriber has to treat it as the
		/// set of changed properties for the whole call.
		/// </summary>
		private readonly TimelineLaneDataSourceProperty[] _properties;
	}

	#endregion

	#region Event Classes

	/// <summary>
	/// <para>An event that is raised when one or more timelines are added, either independently or as part of a group layer.</para>
	/// <para>The 'CompositePresentationEvent' is used in this event since timelines can be added on any thread and the subscribers need to be invoked on UI thread for UI operations.</para>
	/// <para>Use the CompositePresentationEvent when multiple add/remove methods can run concurrently and you want the event broadcasted every time the method completes i.e. asynchronous events.</para>
	/// </summary>
	public sealed class TimelinesAddedEvent : CompositePresentationEvent<TimelineEventArgs>
	{
		/// <summary>
		/// Provides a mechanism for subscribers to register for a TimelinesAddedEvent.
		/// </summary>
		/// <param name="action">An action to perform when the event is detected.</param>
		/// <param name="keepSubscriberAlive">If set to <c>false</c> (by default) the subscriber will be un-registered automatically after the first execution. If set to <c>true</c> the subscriber will stay alive until unregistered by the user.</param>
		/// <returns>A subscription token used to unregister later on.</returns>
		public static SubscriptionToken Subscribe(Action<TimelineEventArgs> action, bool keepSubscriberAlive = false)
		{
			// Each call resolves the event through GetEvent<TimelinesAddedEvent>() on the
			// application-wide aggregator instead of caching it. Subscribe, Unsubscribe and
			// Publish therefore all act on whatever instance the aggregator holds for this type.
			return FrameworkApplication.EventAggregator.GetEvent<TimelinesAddedEvent>().Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Un-register a subscription to a TimelinesAddedEvent.
		/// </summary>
		/// <param name="action">A subscription to a TimelinesAddedEvent event.</param>
		public static void Unsubscribe(Action<TimelineEventArgs> action)
		{
			// Keep the delegate that was passed to Subscribe, or the returned token, to be able to
			// unregister later. A subscriber that was registered with keepSubscriberAlive true
			// stays registered until one of these overloads is called.
			FrameworkApplication.EventAggregator.GetEvent<TimelinesAddedEvent>().Unregister(action);
		}

		/// <summary>
		/// Un-register a subscription token to a TimelinesAddedEvent.
		/// </summary>
		/// <param name="token">Subscription token used to un-register.</param>
		public static void Unsubscribe(SubscriptionToken token)
		{
			// Unregistering by token works even when the original delegate was an inline lambda
			// that the caller did not keep.
			FrameworkApplication.EventAggregator.GetEvent<TimelinesAddedEvent>().Unregister(token);
		}

		/// <summary>
		/// Publish the TimelinesAddedEvent event.
		/// </summary>
		internal static void Publish(TimelineEventArgs timelineAddedEventArgs)
		{
			// Publish is internal, so only this assembly raises the event. It returns nothing, so
			// the publisher gets no result back from subscribers.
			FrameworkApplication.EventAggregator.GetEvent<TimelinesAddedEvent>().Broadcast(timelineAddedEventArgs);
		}
	}

	/// <summary>
	/// <para>An event that is raised when one or more timelines are removed.</para>
	/// <para>The 'CompositePresentationEvent' is used in this event since timelines can be removed on any thread and the subscribers need to be invoked on UI thread for UI operations.</para>
	/// <para>Use the CompositePresentationEvent when multiple add/remove methods can run concurrently and you want the event broadcasted every time the method completes i.e. asynchronous events.</para>
	/// </summary>
	public sealed class TimelinesRemovedEvent : CompositePresentationEvent<TimelineEventArgs>
	{
		/// <summary>
		/// Provides a mechanism for subscribers to register for a TimelinesRemovedEvent.
		/// </summary>
		/// <param name="action">An action to perform when the event is detected.</param>
		/// <param name="keepSubscriberAlive">If set to <c>false</c> (by default) the subscriber will be un-registered automatically after the first execution. If set to <c>true</c> the subscriber will stay alive until unregistered by the user.</param>
		/// <returns>A subscription token used to unregister later on.</returns>
		public static SubscriptionToken Subscribe(Action<TimelineEventArgs> action, bool keepSubscriberAlive = false)
		{
			// This is resolved through the aggregator on each call, as in TimelinesAddedEvent. The
			// argument type is TimelineEventArgs, the same type the added event uses.
			return FrameworkApplication.EventAggregator.GetEvent<TimelinesRemovedEvent>().Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Un-register a subscription to a TimelinesRemovedEvent.
		/// </summary>
		/// <param name="action">A subscription to a TimelinesRemovedEvent event.</param>
		public static void Unsubscribe(Action<TimelineEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<TimelinesRemovedEvent>().Unregister(action);
		}

		/// <summary>
		/// Un-register a subscription token to a TimelinesRemovedEvent.
		/// </summary>
		/// <param name="token">Subscription token used to un-register.</param>
		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<TimelinesRemovedEvent>().Unregister(token);
		}

		/// <summary>
		/// Publish the TimelinesRemovedEvent event.
		/// </summary>
		internal static void Publish(TimelineEventArgs timelineRemovedEventArgs)
		{
			// Publish is internal and returns nothing. The removed event is raised after the fact
			// and gives subscribers no way to hold up the removal.
			FrameworkApplication.EventAggregator.GetEvent<TimelinesRemovedEvent>().Broadcast(timelineRemovedEventArgs);
		}
	}

	/// <summary>
	/// <para>An event that is raised before one or more timelines are removed.</para>
	/// <para>The TimelinesRemovingEvent is designed to have the timelines removed on the publishing thread. However, the subscribers are invoked as on the publishing thread and the UI thread, asynchronously, if called from the background thread.</para>
	/// <para>The 'AsyncPresentationEvent' is used in this event because, for one, timelines can be removed on any thread and subscribers are invoked on UI thread for UI operations. Also for the event to ensure subscriber is invoked in the given order they are registered and ensure the UI is frozen waiting a response from the subscriber, hence not opening up for reentrancy.</para>
	/// <para>Use the AsyncPresentationEvent when you need to perform operations before the method calls and these two separate threads need to communicate with each other. Use this event with caution as subscribing information is stored "indefinitely", and can cause a memory leak if not cleaned up appropriately.</para>
	/// </summary>
	public sealed class TimelinesRemovingEvent : AsyncPresentationEvent<TimelinesRemovingEventArgs>
	{
		/// <summary>
		/// Provides a mechanism for subscribers to register for a TimelinesRemovingEvent.
		/// </summary>
		/// <param name="action">An action to perform when the event is detected.</param>
		/// <param name="keepSubscriberAlive">If set to <c>false</c> (by default) the subscriber will be un-registered automatically after the first execution. If set to <c>true</c> the subscriber will stay alive until unregistered by the user.</param>
		/// <returns>A subscription token used to unregister later on.</returns>
		public static SubscriptionToken Subscribe(Func<TimelinesRemovingEventArgs, System.Threading.Tasks.Task> action, bool keepSubscriberAlive = false)
		{
			// Removing subscribers are Func delegates that return a Task, unlike the Action
			// subscribers of the added and removed events, so each subscriber hands back a task
			// for its work.
			return FrameworkApplication.EventAggregator.GetEvent<TimelinesRemovingEvent>().Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Un-register a subscription to a TimelinesRemovingEvent.
		/// </summary>
		/// <param name="action">A subscription to a TimelinesRemovingEvent event.</param>
		public static void Unsubscribe(Func<TimelinesRemovingEventArgs, System.Threading.Tasks.Task> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<TimelinesRemovingEvent>().Unregister(action);
		}

		/// <summary>
		/// Un-register a subscription token to a TimelinesRemovingEvent.
		/// </summary>
		/// <param name="token">Subscription token used to un-register.</param>
		public static void Unsubscribe(SubscriptionToken token)
		{
			// The token overload is the way to drop a subscription whose async lambda was not
			// kept.
			FrameworkApplication.EventAggregator.GetEvent<TimelinesRemovingEvent>().Unregister(token);
		}

		/// <summary>
		/// Publish the TimelinesRemovingEvent event.
		/// </summary>
		internal static System.Threading.Tasks.Task PublishAsync(TimelinesRemovingEventArgs removingTimelinesEventArgs)
		{
			// The task from BroadcastAsync is returned, not awaited. The removal only waits for
			// subscribers if the caller awaits this task before removing the timelines; dropping
			// the task lets removal race ahead of them.
			return FrameworkApplication.EventAggregator.GetEvent<TimelinesRemovingEvent>().BroadcastAsync(removingTimelinesEventArgs);
		}
	}

	/// <summary>
	/// <para>An event that is raised when one or more timeline swimlanes are added.</para>
	/// <para>The 'CompositePresentationEvent' is used in this event since timeline swimlanes can be added on any thread and the subscribers need to be invoked on UI thread for UI operations.</para>
	/// <para>Use the CompositePresentationEvent when multiple add/remove methods can run concurrently and you want the event broadcasted every time the method completes i.e. asynchronous events.</para>
	/// </summary>
	public sealed class TimelineSwimlanesAddedEvent : CompositePresentationEvent<TimelineSwimlanesAddedEventArgs>
	{
		/// <summary>
		/// Provides a mechanism for subscribers to register for a TimelineSwimlanesAddedEvent.
		/// </summary>
		/// <param name="action">An action to perform when the event is detected.</param>
		/// <param name="keepSubscriberAlive">If set to <c>false</c> (by default) the subscriber will be un-registered automatically after the first execution. If set to <c>true</c> the subscriber will stay alive until unregistered by the user.</param>
		/// <returns>A subscription token used to unregister later on.</returns>
		public static SubscriptionToken Subscribe(Action<TimelineSwimlanesAddedEventArgs> action, bool keepSubscriberAlive = false)
		{
			// The aggregator lookup is repeated on every call, so no state is held in this class.
			return FrameworkApplication.EventAggregator.GetEvent<TimelineSwimlanesAddedEvent>().Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Un-register a subscription to a TimelineSwimlanesAddedEvent.
		/// </summary>
		/// <param name="action">A subscription to a TimelineSwimlanesAddedEvent event.</param>
		public static void Unsubscribe(Action<TimelineSwimlanesAddedEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<TimelineSwimlanesAddedEvent>().Unregister(action);
		}

		/// <summary>
		/// Un-register a subscription token to a TimelineSwimlanesAddedEvent.
		/// </summary>
		/// <param name="token">Subscription token used to un-register.</param>
		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<TimelineSwimlanesAddedEvent>().Unregister(token);
		}

		/// <summary>
		/// Publish the TimelineSwimlanesAddedEvent event.
		/// </summary>
		internal static void Publish(TimelineSwimlanesAddedEventArgs addedTimelineSwimlanesEventArgs)
		{
			// This is raised through Broadcast with no return value. The arguments object is the
			// one the publisher built, including its shared lists.
			FrameworkApplication.EventAggregator.GetEvent<TimelineSwimlanesAddedEvent>().Broadcast(addedTimelineSwimlanesEventArgs);
		}
	}

	/// <summary>
	/// <para>An event that is raised when one or more timeline swimlanes are removed.</para>
	/// <para>The 'CompositePresentationEvent' is used in this event since timeline swimlanes can be removed on any thread and the subscribers need to be invoked on UI thread for UI operations.</para>
	/// <para>Use the CompositePresentationEvent when multiple add/remove methods can run concurrently and you want the event broadcasted every time the method completes i.e. asynchronous events.</para>
	/// </summary>
	public sealed class TimelineSwimlanesRemovedEvent : CompositePresentationEvent<TimelineSwimlanesRemovedEventArgs>
	{
		/// <summary>
		/// Provides a mechanism for subscribers to register for a TimelineSwimlanesRemovedEvent.
		/// </summary>
		/// <param name="action">An action to perform when the event is detected.</param>
		/// <param name="keepSubscriberAlive">If set to <c>false</c> (by default) the subscriber will be un-registered automatically after the first execution. If set to <c>true</c> the subscriber will stay alive until unregistered by the user.</param>
		/// <returns>A subscription token used to unregister later on.</returns>
		public static SubscriptionToken Subscribe(Action<TimelineSwimlanesRemovedEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<TimelineSwimlanesRemovedEvent>().Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Un-register a subscription to a TimelineSwimlanesRemovedEvent.
		/// </summary>
		/// <param name="action">A subscription to a TimelineSwimlanesRemovedEvent event.</param>
		public static void Unsubscribe(Action<TimelineSwimlanesRemovedEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<TimelineSwimlanesRemovedEvent>().Unregister(action);
		}

		/// <summary>
		/// Un-register a subscription token to a TimelineSwimlanesRemovedEvent.
		/// </summary>
		/// <param name="token">Subscription token used to un-register.</param>
		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<TimelineSwimlanesRemovedEvent>().Unregister(token);
		}

		/// <summary>
		/// Publish the TimelineSwimlanesRemovedEvent event.
		/// </summary>
		internal static void Publish(TimelineSwimlanesRemovedEventArgs removedTimelineSwimlanesEventArgs)
		{
			FrameworkApplication.EventAggregator.GetEvent<TimelineSwimlanesRemovedEvent>().Broadcast(removedTimelineSwimlanesEventArgs);
		}
	}

	/// <summary>
	/// <para>An event that is raised before one or more timeline swimlanes are removed.</para>
	/// <para>The TimelineSwimlanesRemovingEvent is designed to have the timeline swimlanes removed on the publishing thread. However, the subscribers are invoked   as on the publishing thread and the UI thread, asynchronously, if called from the background thread.</para>
	/// <para>The 'AsyncPresentationEvent' is used in this event because, for one, timeline swimlanes can be removed on any thread and subscribers are invoked on UI thread for UI operations.  Also for the event to ensure subscriber is invoked in the given order they are registered and ensure the UI is frozen waiting a response from the subscriber, hence not opening up for reentrancy.</para>
	/// <para>Use the AsyncPresentationEvent when you need to perform operations before the method calls and these two separate threads need to communicate with each other. Use this event with caution as subscribing information is stored "indefinitely", and can cause a memory leak if not cleaned up appropriately.</para>
	/// </summary>
	public sealed class TimelineSwimlanesRemovingEvent : AsyncPresentationEvent<TimelineSwimlanesRemovingEventArgs>
	{
		/// <summary>
		/// Provides a mechanism for subscribers to register for a TimelineSwimlanesRemovingEvent.
		/// </summary>
		/// <param name="action">An action to perform when the event is detected.</param>
		/// <param name="keepSubscriberAlive">If set to <c>false</c> (by default) the subscriber will be un-registered automatically after the first execution. If set to <c>true</c> the subscriber will stay alive until unregistered by the user.</param>
		/// <returns>A subscription token used to unregister later on.</returns>
		public static SubscriptionToken Subscribe(Func<TimelineSwimlanesRemovingEventArgs, System.Threading.Tasks.Task> action, bool keepSubscriberAlive = false)
		{
			// Subscribers here return a Task, matching the PublishAsync path below.
			return FrameworkApplication.EventAggregator.GetEvent<TimelineSwimlanesRemovingEvent>().Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Un-register a subscription to a TimelineSwimlanesRemovingEvent.
		/// </summary>
		/// <param name="action">A subscription to a TimelineSwimlanesRemovingEvent event.</param>
		public static void Unsubscribe(Func<TimelineSwimlanesRemovingEventArgs, System.Threading.Tasks.Task> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<TimelineSwimlanesRemovingEvent>().Unregister(action);
		}

		/// <summary>
		/// Un-register a subscription token to a TimelineSwimlanesRemovingEvent.
		/// </summary>
		/// <param name="token">Subscription token used to un-register.</param>
		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<TimelineSwimlanesRemovingEvent>().Unregister(token);
		}

		/// <summary>
		/// Publish the TimelineSwimlanesRemovingEvent event.
		/// </summary>
		internal static System.Threading.Tasks.Task PublishAsync(TimelineSwimlanesRemovingEventArgs removingTimelineSwimlanesEventArgs)
		{
			// The task is handed back unawaited, as in TimelinesRemovingEvent. Awaiting it before
			// the swimlanes are taken out is what keeps subscribers ahead of the removal.
			return FrameworkApplication.EventAggregator.GetEvent<TimelineSwimlanesRemovingEvent>().BroadcastAsync(removingTimelineSwimlanesEventArgs);
		}
	}
	/// <summary>
	/// <para>An event that is raised when one or more timeline layers are added.</para>
	/// <para>The 'CompositePresentationEvent' is used in this event since timeline layers can be added on any thread and the subscribers need to be invoked on UI thread for UI operations.</para>
	/// <para>Use the CompositePresentationEvent when multiple add/remove methods can run concurrently and you want the event broadcasted every time the method completes i.e. asynchronous events.</para>
	/// </summary>
	public sealed class TimelineLayersAddedEvent : CompositePresentationEvent<TimelineLayersAddedEventArgs>
	{
		/// <summary>
		/// Provides a mechanism for subscribers to register for a TimelineLayersAddedEvent.
		/// </summary>
		/// <param name="action">An action to perform when the event is detected.</param>
		/// <param name="keepSubscriberAlive">If set to <c>false</c> (by default) the subscriber will be un-registered automatically after the first execution. If set to <c>true</c> the subscriber will stay alive until unregistered by the user.</param>
		/// <returns>A subscription token used to unregister later on.</returns>
		public static SubscriptionToken Subscribe(Action<TimelineLayersAddedEventArgs> action, bool keepSubscriberAlive = false)
		{
			// This takes Action subscribers, the same as the other added events. Every call goes
			// through the aggregator lookup.
			return FrameworkApplication.EventAggregator.GetEvent<TimelineLayersAddedEvent>().Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Un-register a subscription to a TimelineLayersAddedEvent.
		/// </summary>
		/// <param name="action">A subscription to a TimelineLayersAddedEvent event.</param>
		public static void Unsubscribe(Action<TimelineLayersAddedEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<TimelineLayersAddedEvent>().Unregister(action);
		}

		/// <summary>
		/// Un-register a subscription token to a TimelineLayersAddedEvent.
		/// </summary>
		/// <param name="token">Subscription token used to un-register.</param>
		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<TimelineLayersAddedEvent>().Unregister(token);
		}

		/// <summary>
		/// Publish the TimelineLayersAddedEvent event.
		/// </summary>
		internal static void Publish(TimelineLayersAddedEventArgs addedTimelineLayersEventArgs)
		{
			// Publish is internal to this assembly. FromSwimlaneEvent in the arguments tells
			// subscribers whether this call came from a swimlane operation.
			FrameworkApplication.EventAggregator.GetEvent<TimelineLayersAddedEvent>().Broadcast(addedTimelineLayersEventArgs);
		}
	}
	/// <summary>
	/// <para>An event that is raised when one or more timeline layers are removed.</para>
	/// <para>The 'CompositePresentationEvent' is used in this event since timeline layers can be removed on any thread and the subscribers need to be invoked on UI thread for UI operations.</para>
	/// <para>Use the CompositePresentationEvent when multiple add/remove methods can run concurrently and you want the event broadcasted every time the method completes i.e. asynchronous events.</para>
	/// </summary>
	public sealed class TimelineLayersRemovedEvent : CompositePresentationEvent<TimelineLayersRemovedEventArgs>
	{
		/// <summary>
		/// Provides a mechanism for subscribers to register for a TimelineLayersRemovedEvent.
		/// </summary>
		/// <param name="action">An action to perform when the event is detected.</param>
		/// <param name="keepSubscriberAlive">If set to <c>false</c> (by default) the subscriber will be un-registered automatically after the first execution. If set to <c>true</c> the subscriber will stay alive until unregistered by the user.</param>
		/// <returns>A subscription token used to unregister later on.</returns>
		public static SubscriptionToken Subscribe(Action<TimelineLayersRemovedEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<TimelineLayersRemovedEvent>().Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Un-register a subscription to a TimelineLayersRemovedEvent.
		/// </summary>
		/// <param name="action">A subscription to a TimelineLayersRemovedEvent event.</param>
		public static void Unsubscribe(Action<TimelineLayersRemovedEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<TimelineLayersRemovedEvent>().Unregister(action);
		}

		/// <summary>
		/// Un-register a subscription token to a TimelineLayersRemovedEvent.
		/// </summary>
		/// <param name="token">Subscription token used to un-register.</param>
		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<TimelineLayersRemovedEvent>().Unregister(token);
		}

		/// <summary>
		/// Publish the TimelineLayersRemovedEvent event.
		/// </summary>
		internal static void Publish(TimelineLayersRemovedEventArgs removedTimelineLayersEventArgs)
		{
			FrameworkApplication.EventAggregator.GetEvent<TimelineLayersRemovedEvent>().Broadcast(removedTimelineLayersEventArgs);
		}
	}

	/// <summary>
	/// <para>An event that is raised before one or more timeline layers are removed.</para>
	/// <para>The TimelineLayersRemovingEvent is designed to have the timeline layers removed on the publishing thread. However, the subscribers are invoked   as on the publishing thread and the UI thread, asynchronously, if called from the background thread.</para>
	/// <para>The 'AsyncPresentationEvent' is used in this event because, for one, timeline layers can be removed on any thread and subscribers are invoked on UI thread for UI operations.  Also for the event to ensure subscriber is invoked in the given order they are registered and ensure the UI is frozen waiting a response from the subscriber, hence not opening up for reentrancy.</para>
	/// <para>Use the AsyncPresentationEvent when you need to perform operations before the method calls and these two separate threads need to communicate with each other. Use this event with caution as subscribing information is stored "indefinitely", and can cause a memory leak if not cleaned up appropriately.</para>
	/// </summary>
	public sealed class TimelineLayersRemovingEvent : AsyncPresentationEvent<TimelineLayersRemovingEventArgs>
	{
		/// <summary>
		/// Provides a mechanism for subscribers to register for a TimelineLayersRemovingEvent.
		/// </summary>
		/// <param name="action">An action to perform when the event is detected.</param>
		/// <param name="keepSubscriberAlive">If set to <c>false</c> (by default) the subscriber will be un-registered automatically after the first execution. If set to <c>true</c> the subscriber will stay alive until unregistered by the user.</param>
		/// <returns>A subscription token used to unregister later on.</returns>
		public static SubscriptionToken Subscribe(Func<TimelineLayersRemovingEventArgs, System.Threading.Tasks.Task> action, bool keepSubscriberAlive = false)
		{
			// A subscriber returns a Task, which the removing broadcast hands back through
			// PublishAsync.
			return FrameworkApplication.EventAggregator.GetEvent<TimelineLayersRemovingEvent>().Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Un-register a subscription to a TimelineLayersRemovingEvent.
		/// </summary>
		/// <param name="action">A subscription to a TimelineLayersRemovingEvent event.</param>
		public static void Unsubscribe(Func<TimelineLayersRemovingEventArgs, System.Threading.Tasks.Task> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<TimelineLayersRemovingEvent>().Unregister(action);
		}

		/// <summary>
		/// Un-register a subscription token to a TimelineLayersRemovingEvent.
		/// </summary>
		/// <param name="token">Subscription token used to un-register.</param>
		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<TimelineLayersRemovingEvent>().Unregister(token);
		}

		/// <summary>
		/// Publish the TimelineLayersRemovingEvent event.
		/// </summary>
		internal static System.Threading.Tasks.Task PublishAsync(TimelineLayersRemovingEventArgs removingTimelineLayersEventArgs)
		{
			// The caller owns the returned task. Removing the layers before it completes means
			// subscribers may still be running when the layers are gone.
			return FrameworkApplication.EventAggregator.GetEvent<TimelineLayersRemovingEvent>().BroadcastAsync(removingTimelineLayersEventArgs);
		}
	}

	/// <summary>
	/// <para>An event that is raised when one or more timeline layers are replaced on the timeline throughout different swimlanes.</para>
	/// <para>The 'CompositePresentationEvent' is used in this event since timeline layers can be replaced on any thread and the subscribers need to be invoked on UI thread for UI operations.</para>
	/// <para>Use the CompositePresentationEvent when multiple add/remove methods can run concurrently and you want the event broadcasted every time the method completes i.e. asynchronous events.</para>
	/// </summary>
	public sealed class TimelineLayersReplaceEvent : CompositePresentationEvent<TimelineLayersReplaceEventArgs>
	{
		/// <summary>
		/// Provides a mechanism for subscribers to register for a TimelineLayersReplaceEvent.
		/// </summary>
		/// <param name="action">An action to perform when the event is detected.</param>
		/// <param name="keepSubscriberAlive">If set to <c>false</c> (by default) the subscriber will be un-registered automatically after the first execution. If set to <c>true</c> the subscriber will stay alive until unregistered by the user.</param>
		/// <returns>A subscription token used to unregister later on.</returns>
		public static SubscriptionToken Subscribe(Action<TimelineLayersReplaceEventArgs> action, bool keepSubscriberAlive = false)
		{
			// The argument type derives from TimelineLayersBaseEventArgs, so subscribers also see
			// TimelineLayers and FromSwimlaneEvent.
			return FrameworkApplication.EventAggregator.GetEvent<TimelineLayersReplaceEvent>().Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Un-register a subscription to a TimelineLayersReplaceEvent.
		/// </summary>
		/// <param name="action">A subscription to a TimelineLayersReplaceEvent event.</param>
		public static void Unsubscribe(Action<TimelineLayersReplaceEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<TimelineLayersReplaceEvent>().Unregister(action);
		}

		/// <summary>
		/// Un-register a subscription token to a TimelineLayersReplaceEvent.
		/// </summary>
		/// <param name="token">Subscription token used to un-register.</param>
		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<TimelineLayersReplaceEvent>().Unregister(token);
		}

		/// <summary>
		/// Publish the TimelineLayersReplaceEvent event.
		/// </summary>
		internal static void Publish(TimelineLayersReplaceEventArgs replaceTimelineLayersEventArgs)
		{
			// Publish returns nothing, so replacement goes on whatever subscribers do.
			FrameworkApplication.EventAggregator.GetEvent<TimelineLayersReplaceEvent>().Broadcast(replaceTimelineLayersEventArgs);
		}
	}
	
	/// <summary>
	/// <para>An event that is raised when one or more timeline lane data sources are added.</para>
	/// <para>The 'CompositePresentationEvent' is used in this event since timeline lane data sources can be added on any thread and the subscribers need to be invoked on UI thread for UI operations.</para>
	/// <para>Use the CompositePresentationEvent when multiple add/remove methods can run concurrently and you want the event broadcasted every time the method completes i.e. asynchronous events.</para>
	/// </summary>
	public sealed class TimelineLaneDataSourceAddedEvent : CompositePresentationEvent<TimelineLaneDataSourceAddedEventArgs>
	{
		/// <summary>
		/// Provides a mechanism for subscribers to register for a TimelineLaneDataSourceAddedEvent.
		/// </summary>
		/// <param name="action">An action to perform when the event is detected.</param>
		/// <param name="keepSubscriberAlive">If set to <c>false</c> (by default) the subscriber will be un-registered automatically after the first execution. If set to <c>true</c> the subscriber will stay alive until unregistered by the user.</param>
		/// <returns>A subscription token used to unregister later on.</returns>
		public static SubscriptionToken Subscribe(Action<TimelineLaneDataSourceAddedEventArgs> action, bool keepSubscriberAlive = false)
		{
			// The argument type carries both the timelines and the base-class flag
			// FromTimelineLayerEvent.
			return FrameworkApplication.EventAggregator.GetEvent<TimelineLaneDataSourceAddedEvent>().Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Un-register a subscription to a TimelineLaneDataSourceAddedEvent.
		/// </summary>
		/// <param name="action">A subscription to a TimelineLaneDataSourceAddedEvent event.</param>
		public static void Unsubscribe(Action<TimelineLaneDataSourceAddedEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<TimelineLaneDataSourceAddedEvent>().Unregister(action);
		}

		/// <summary>
		/// Un-register a subscription token to a TimelineLaneDataSourceAddedEvent.
		/// </summary>
		/// <param name="token">Subscription token used to un-register.</param>
		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<TimelineLaneDataSourceAddedEvent>().Unregister(token);
		}

		/// <summary>
		/// Publish the TimelineLaneDataSourceAddedEvent event.
		/// </summary>
		internal static void Publish(TimelineLaneDataSourceAddedEventArgs addedTimelineLaneDataSourceEventArgs)
		{
			FrameworkApplication.EventAggregator.GetEvent<TimelineLaneDataSourceAddedEvent>().Broadcast(addedTimelineLaneDataSourceEventArgs);
		}
	}

	/// <summary>
	/// <para>An event that is raised when one or more timeline lane data sources are removed.</para>
	/// <para>The 'CompositePresentationEvent' is used in this event since timeline lane data sources can be removed on any thread and the subscribers need to be invoked on UI thread for UI operations.</para>
	/// <para>Use the CompositePresentationEvent when multiple add/remove methods can run concurrently and you want the event broadcasted every time the method completes i.e. asynchronous events.</para>
	/// </summary>
	public sealed class TimelineLaneDataSourceRemovedEvent : CompositePresentationEvent<TimelineLaneDataSourceRemovedEventArgs>
	{
		/// <summary>
		/// Provides a mechanism for subscribers to register for a TimelineLaneDataSourceRemovedEvent.
		/// </summary>
		/// <param name="action">An action to perform when the event is detected.</param>
		/// <param name="keepSubscriberAlive">If set to <c>false</c> (by default) the subscriber will be un-registered automatically after the first execution. If set to <c>true</c> the subscriber will stay alive until unregistered by the user.</param>
		/// <returns>A subscription token used to unregister later on.</returns>
		public static SubscriptionToken Subscribe(Action<TimelineLaneDataSourceRemovedEventArgs> action, bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.GetEvent<TimelineLaneDataSourceRemovedEvent>().Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Un-register a subscription to a TimelineLaneDataSourceRemovedEvent.
		/// </summary>
		/// <param name="action">A subscription to a TimelineLaneDataSourceRemovedEvent event.</param>
		public static void Unsubscribe(Action<TimelineLaneDataSourceRemovedEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<TimelineLaneDataSourceRemovedEvent>().Unregister(action);
		}

		/// <summary>
		/// Un-register a subscription token to a TimelineLaneDataSourceRemovedEvent.
		/// </summary>
		/// <param name="token">Subscription token used to un-register.</param>
		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<TimelineLaneDataSourceRemovedEvent>().Unregister(token);
		}

		/// <summary>
		/// Publish the TimelineLaneDataSourceRemovedEvent event.
		/// </summary>
		internal static void Publish(TimelineLaneDataSourceRemovedEventArgs removedTimelineLaneDataSourceEventArgs)
		{
			FrameworkApplication.EventAggregator.GetEvent<TimelineLaneDataSourceRemovedEvent>().Broadcast(removedTimelineLaneDataSourceEventArgs);
		}
	}

	/// <summary>
	/// <para>An event that is raised before one or more timeline lane data sources are removed.</para>
	/// <para>The TimelineLaneDataSourceRemovingEvent is designed to have the timeline lane data sources removed on the publishing thread. However, the
	/// subscribers are invoked as on the publishing thread and the UI thread, asynchronously, if called from the background thread.</para>
	/// <para>The 'AsyncPresentationEvent' is used in this event because, for one, timeline lane data sources can be removed on any thread and subscribers 
	/// are invoked on UI thread for UI operations.  Also for the event to ensure subscriber is invoked in the given order they are registered and 
	/// ensure the UI is frozen waiting a response from the subscriber, hence not opening up for reentrancy.</para>
	/// <para>Use the AsyncPresentationEvent when you need to perform operations before the method calls and these two separate threads need to 
	/// communicate with each other. Use this event with caution as subscribing information is stored "indefinitely", and can cause a memory 
	/// leak if not cleaned up appropriately.</para>
	/// </summary>
	public sealed class TimelineLaneDataSourceRemovingEvent : AsyncPresentationEvent<TimelineLaneDataSourceRemovingEventArgs>
	{
		/// <summary>
		/// Provides a mechanism for subscribers to register for a TimelineLaneDataSourceRemovingEvent.
		/// </summary>
		/// <param name="action">An action to perform when the event is detected.</param>
		/// <param name="keepSubscriberAlive">If set to <c>false</c> (by default) the subscriber will be un-registered automatically after the first execution. If set to <c>true</c> the subscriber will stay alive until unregistered by the user.</param>
		/// <returns>A subscription token used to unregister later on.</returns>
		public static SubscriptionToken Subscribe(Func<TimelineLaneDataSourceRemovingEventArgs, System.Threading.Tasks.Task> action, bool keepSubscriberAlive = false)
		{
			// As with the other removing events, subscribers are Func delegates returning a Task.
			return FrameworkApplication.EventAggregator.GetEvent<TimelineLaneDataSourceRemovingEvent>().Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Un-register a subscription to a TimelineLaneDataSourceRemovingEvent.
		/// </summary>
		/// <param name="action">A subscription to a TimelineLaneDataSourceRemovingEvent event.</param>
		public static void Unsubscribe(Func<TimelineLaneDataSourceRemovingEventArgs, System.Threading.Tasks.Task> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<TimelineLaneDataSourceRemovingEvent>().Unregister(action);
		}

		/// <summary>
		/// Un-register a subscription token to a TimelineLaneDataSourceRemovingEvent.
		/// </summary>
		/// <param name="token">Subscription token used to un-register.</param>
		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<TimelineLaneDataSourceRemovingEvent>().Unregister(token);
		}

		/// <summary>
		/// Publish the TimelineLaneDataSourceRemovingEvent event.
		/// </summary>
		internal static System.Threading.Tasks.Task PublishAsync(TimelineLaneDataSourceRemovingEventArgs removingTimelineLaneDataSourceEventArgs)
		{
			// The task is returned without waiting, so ordering the removal after the subscribers
			// is up to the caller awaiting it.
			return FrameworkApplication.EventAggregator.GetEvent<TimelineLaneDataSourceRemovingEvent>().BroadcastAsync(removingTimelineLaneDataSourceEventArgs);
		}
	}

	/// <summary>
	/// <para>An event that is raised when any timeline is changed.</para>
	/// <para>The 'CompositePresentationEvent' is used in this event since timeline properties can be changed on any thread and the subscribers need to be invoked on UI thread for UI operations.</para>
	/// <para>Use the CompositePresentationEvent when multiple add/remove methods can run concurrently and you want the event broadcasted every time the method completes i.e. asynchronous events.</para>
	/// </summary>
	public sealed class TimelinePropertiesChangedEvent : CompositePresentationEvent<TimelinePropertiesChangedEventArgs>
	{

		/// <summary>
		/// Provides a mechanism for subscribers to register for a TimelinePropertiesChangedEvent.
		/// </summary>
		/// <param name="action">An action to perform when the event is detected.</param>
		/// <param name="keepSubscriberAlive">If set to <c>false</c> (by default) the subscriber will be un-registered automatically after the first execution. If set to <c>true</c> the subscriber will stay alive until unregistered by the user.</param>
		/// <returns>A subscription token used to unregister later on.</returns>
		public static SubscriptionToken Subscribe(Action<TimelinePropertiesChangedEventArgs> action, bool keepSubscriberAlive = false)
		{
			// The argument type derives from EventArgs, not CancelEventArgs, so property change
			// subscribers get no Cancel flag.
			return FrameworkApplication.EventAggregator.GetEvent<TimelinePropertiesChangedEvent>().Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Un-register a subscription to a TimelinePropertiesChangedEvent.
		/// </summary>
		/// <param name="action">A subscription to a TimelinePropertiesChangedEvent event.</param>
		public static void Unsubscribe(Action<TimelinePropertiesChangedEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<TimelinePropertiesChangedEvent>().Unregister(action);
		}

		/// <summary>
		/// Un-register a subscription token to a TimelinePropertiesChangedEvent.
		/// </summary>
		/// <param name="token">Subscription token used to un-register.</param>
		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<TimelinePropertiesChangedEvent>().Unregister(token);
		}

		/// <summary>
		/// Publish the TimelinePropertiesChangedEvent event.
		/// </summary>
		internal static void Publish(TimelinePropertiesChangedEventArgs timelinePropertiesChangedEventArgs)
		{
			// Publish is internal. The arguments' arrays are shared with the publisher, not
			// copied.
			FrameworkApplication.EventAggregator.GetEvent<TimelinePropertiesChangedEvent>().Broadcast(timelinePropertiesChangedEventArgs);
		}
	}

	/// <summary>
	/// <para>An event that is raised when any timeline swimlane is changed.</para>
	/// <para>The 'CompositePresentationEvent' is used in this event since timeline swimlane properties can be changed on any thread and the subscribers need to be invoked on UI thread for UI operations.</para>
	/// <para>Use the CompositePresentationEvent when multiple add/remove methods can run concurrently and you want the event broadcasted every time the method completes i.e. asynchronous events.</para>
	/// </summary>
	public sealed class TimelineSwimlanePropertiesChangedEvent : CompositePresentationEvent<TimelineSwimlanePropertiesChangedEventArgs>
	{
		/// <summary>
		/// Provides a mechanism for subscribers to register for a TimelineSwimlanePropertiesChangedEvent.
		/// </summary>
		/// <param name="action">An action to perform when the event is detected.</param>
		/// <param name="keepSubscriberAlive">If set to <c>false</c> (by default) the subscriber will be un-registered automatically after the first execution. If set to <c>true</c> the subscriber will stay alive until unregistered by the user.</param>
		/// <returns>A subscription token used to unregister later on.</returns>
		public static SubscriptionToken Subscribe(Action<TimelineSwimlanePropertiesChangedEventArgs> action, bool keepSubscriberAlive = false)
		{
			// This takes Action subscribers, resolved through the aggregator on every call like
			// the other events in this file.
			return FrameworkApplication.EventAggregator.GetEvent<TimelineSwimlanePropertiesChangedEvent>().Register(action, keepSubscriberAlive);
		}

		/// <summary>
		/// Un-register a subscription to a TimelineSwimlanePropertiesChangedEvent.
		/// </summary>
		/// <param name="action">A subscription to a TimelineSwimlanePropertiesChangedEvent event.</param>
		public static void Unsubscribe(Action<TimelineSwimlanePropertiesChangedEventArgs> action)
		{
			FrameworkApplication.EventAggregator.GetEvent<TimelineSwimlanePropertiesChangedEvent>().Unregister(action);
		}

		/// <summary>
		/// Un-register a subscription token to a TimelineSwimlanePropertiesChangedEvent.
		/// </summary>
		/// <param name="token">Subscription token used to un-register.</param>
		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.GetEvent<TimelineSwimlanePropertiesChangedEvent>().Unregister(token);
		}

		/// <summary>
		/// Publish the TimelineSwimlanePropertiesChangedEvent event.
		/// </summary>
		internal static void Publish(TimelineSwimlanePropertiesChangedEventArgs timelineSwimlanePropertiesChangedEventArgs)
		{
			// Publish is internal and returns nothing. The swimlane, timeline and property arrays
			// are not tied together by index.
			FrameworkApplication.EventAggregator.GetEvent<TimelineSwimlanePropertiesChangedEvent>().Broadcast(timelineSwimlanePropertiesChangedEventArgs);
		}
	}

    #endregion
}
