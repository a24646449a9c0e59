using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Events
{
    /// <summary>Occurs before a map is taken offline.</summary>
    public sealed class TakeMapOfflineEvent : AsyncPresentationEvent<CancelEventArgs>
	{
		/// <summary>Subscribe to the TakeMapOfflineEvent event.</summary>
		public static SubscriptionToken Subscribe(Func<CancelEventArgs, Task> action, bool keepSubscriberAlive = false)
			=> FrameworkApplication.EventAggregator.GetEvent<TakeMapOfflineEvent>().Register(action, keepSubscriberAlive);

		/// <summary>Unsubscribe from the TakeMapOfflineEvent event.</summary>
		public static void Unsubscribe(Func<CancelEventArgs, Task> action)
			=> FrameworkApplication.EventAggregator.GetEvent<TakeMapOfflineEvent>().Unregister(action);

		/// <summary>Unsubscribe from the TakeMapOfflineEvent event.</summary>
		public static void Unsubscribe(SubscriptionToken token)
			=> FrameworkApplication.EventAggregator.GetEvent<TakeMapOfflineEvent>().Unregister(token);

		/// <summary>
		/// Returns the broadcast task. Subscribers veto taking the map offline by setting Cancel on
		/// the shared args, so Cancel is only final once the task completes; an async subscriber
		/// may set it late. Any subscriber can also clear a Cancel set by an earlier one.
		/// </summary>
		internal static Task PublishAsync(CancelEventArgs eventArgs)
			=> FrameworkApplication.EventAggregator.GetEvent<TakeMapOfflineEvent>().BroadcastAsync(eventArgs);
	}

    /// <summary>Occurs before a map sent offline to portal is synchonized back to server.</summary>
    public sealed class SynchronizeOfflineMapEvent : AsyncPresentationEvent<CancelEventArgs>
    {
        /// <summary>Subscribe to the SynchronizeOfflineMapEvent event.</summary>
        public static SubscriptionToken Subscribe(Func<CancelEventArgs, Task> action, bool keepSubscriberAlive = false)
            => FrameworkApplication.EventAggregator.GetEvent<SynchronizeOfflineMapEvent>().Register(action, keepSubscriberAlive);

        /// <summary>Unsubscribe from the SynchronizeOfflineMapEvent event.</summary>
        public static void Unsubscribe(Func<CancelEventArgs, Task> action)
            => FrameworkApplication.EventAggregator.GetEvent<SynchronizeOfflineMapEvent>().Unregister(action);

        /// <summary>Unsubscribe from the SynchronizeOfflineMapEvent event.</summary>
        public static void Unsubscribe(SubscriptionToken token)
            => FrameworkApplication.EventAggregator.GetEvent<SynchronizeOfflineMapEvent>().Unregister(token);

        /// <summary>
        /// Same veto rule as TakeMapOfflineEvent: await the task, then check Cancel before
        /// synchronizing.
        /// </summary>
        internal static Task PublishAsync(CancelEventArgs eventArgs)
            => FrameworkApplication.EventAggregator.GetEvent<SynchronizeOfflineMapEvent>().BroadcastAsync(eventArgs);
    }

	/// <summary>Occurs before a map sent offline to portal is removed.</summary>
	public sealed class RemoveOfflineMapEvent : AsyncPresentationEvent<CancelEventArgs>
	{
		/// <summary>Subscribe to the RemoveOfflineMapEvent event.</summary>
		public static SubscriptionToken Subscribe(Func<CancelEventArgs, Task> action, bool keepSubscriberAlive = false)
			=> FrameworkApplication.EventAggregator.GetEvent<RemoveOfflineMapEvent>().Register(action, keepSubscriberAlive);

		/// <summary>Unsubscribe from the RemoveOfflineMapEvent event.</summary>
		public static void Unsubscribe(Func<CancelEventArgs, Task> action)
			=> FrameworkApplication.EventAggregator.GetEvent<RemoveOfflineMapEvent>().Unregister(action);

		/// <summary>Unsubscribe from the RemoveOfflineMapEvent event.</summary>
		public static void Unsubscribe(SubscriptionToken token)
			=> FrameworkApplication.EventAggregator.GetEvent<RemoveOfflineMapEvent>().Unregister(token);

		/// <summary>
		/// Same veto rule, checked before the offline map is removed.
		/// </summary>
		internal static Task PublishAsync(CancelEventArgs eventArgs)
			=> FrameworkApplication.EventAggregator.GetEvent<RemoveOfflineMapEvent>().BroadcastAsync(eventArgs);
	}

    /// <summary>
    /// Event Args for the ColorManagementPropertiesChanged event
    /// </summary>
    public sealed class ColorManagementPropertiesChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Workaround so that MapPanes that don't have a map container can pass along the view id to the subscribers
        /// </summary>
        public int ViewerID { get; private set; }
        /// <summary>
        /// Old color management settings
        /// </summary>
        public ColorManagementSettings OldSettings { get; private set; }
        /// <summary>
        /// New color management settings
        /// </summary>
        public ColorManagementSettings NewSettings { get; private set; }

        /// <summary>
        /// Additional URIs to refresh along with the ColorManagementSettings.ICC_INPUT_URI
        /// </summary>
        public string[] URIsToRefresh { get; private set; }

        ///<summary>
        ///Occurs when the Color Management related properties in a layer are changed programmatically.
        ///</summary>
        ///<param name="viewerID">View ID of the origin of this event (because not all map panes will have a map container so we can't always get the ViewHwnd of the map pane)</param>
        ///<param name="definitionURIsToRefresh">List of URIs to refresh in addition to the Input ICC csv uri: Typically would be reference data workspaces that contain ICC style files.</param>
        ///<param name="oldSettings">The old settings.</param>
        ///<param name="newSettings">The new color management settings.</param>
        public ColorManagementPropertiesChangedEventArgs(int viewerID, string[] definitionURIsToRefresh, ColorManagementSettings oldSettings, ColorManagementSettings newSettings)
        {
            // ViewerID identifies the originating view even when the pane has no map container;
            // the value is not checked here.
            ViewerID = viewerID;
            OldSettings = oldSettings;
            // Old and new settings are kept side by side so handlers can compare them; nothing
            // here checks that they differ or that either is non-null.
            NewSettings = newSettings;
            // The array is stored by reference, not copied, so later changes to the caller's array
            // are visible to subscribers; a null array is accepted.
            URIsToRefresh = definitionURIsToRefresh;
        }
    }

    /// <summary>
    /// Occurs when the Color Management related properties are changed programmatically.
    /// </summary>
    public sealed class ColorManagementPropertiesChangedEvent : CompositePresentationEvent<ColorManagementPropertiesChangedEventArgs>
    {
        /// <summary>
        /// Subscribe to the ColorManagementPropertiesChanged event.
        /// </summary>
        public static SubscriptionToken Subscribe(Action<ColorManagementPropertiesChangedEventArgs> action, bool keepSubscriberAlive = false) =>
          FrameworkApplication.EventAggregator.GetEvent<ColorManagementPropertiesChangedEvent>().Register(action, keepSubscriberAlive);

        /// <summary>
        /// Unsubscribe from the ColorManagementPropertiesChanged event.
        /// </summary>
        public static void Unsubscribe(Action<ColorManagementPropertiesChangedEventArgs> action) =>
          FrameworkApplication.EventAggregator.GetEvent<ColorManagementPropertiesChangedEvent>().Unregister(action);

        /// <summary>
        /// Unsubscribe from the ColorManagementPropertiesChanged event.
        /// </summary>
        public static void Unsubscribe(SubscriptionToken token) =>
           FrameworkApplication.EventAggregator.GetEvent<ColorManagementPropertiesChangedEvent>().Unregister(token);

        /// <summary>
        /// Public, unlike the internal publishers in this namespace, so code outside this assembly
        /// can raise colour management changes too.
        /// </summary>
        public static void Publish(ColorManagementPropertiesChangedEventArgs args) =>
          FrameworkApplication.EventAggregator.GetEvent<ColorManagementPropertiesChangedEvent>().Broadcast(args);
    }


    /// <summary>
    /// Event Args for the DefinitionQueryChangedEvent event
    /// </summary>
    public sealed class DefinitionQueryChangedEventArgs : EventArgs
    {
        /// <summary>
        /// MapMembers that have been updated
        /// </summary>
        public MapMember[] MapMembers
        { get; private set; }


        /// <summary>
        /// Layers that have been updated
        /// </summary>
        public Layer[] Layers
        { get; private set; }


        /// <summary>
        /// Names of the <see cref="DefinitionQuery"/> used.
        /// </summary>
        public string[] DefinitionQueryNames
        { get; private set; }

        /// <summary>
        /// Layers' definition query updated
        /// </summary>
        /// <param name="mapMembers">The map members that are updated.</param>
        /// <param name="layers">The layers that are updated.</param>
        /// <param name="definitionQueryNames">Names of the <see cref="DefinitionQuery"/> used.</param>
        public DefinitionQueryChangedEventArgs(MapMember[] mapMembers,
                                               Layer[] layers,
                                               string[] definitionQueryNames)
        {
            // All three arrays are stored as passed: no copy, no null check, and nothing ties
            // their lengths together, so a handler cannot assume that one array's position matches
            // another's.
            MapMembers = mapMembers;
            Layers = layers;
            DefinitionQueryNames = definitionQueryNames;
        }
    }

    /// <summary>
    /// This event will occur before any of the Layers (that include a Layer's definition query changed event) definition query is changed.
    /// This event will provide a list of the MapMembers and a list of the Layers being updated.
    /// </summary>
    public sealed class BeforeDefinitionQueryChangedEvent : AsyncPresentationEvent<DefinitionQueryChangedEventArgs>
    {
        /// <summary>
        /// Subscribe to the DefinitionQueryChanged event.
        /// </summary>
        public static SubscriptionToken Subscribe(Func<DefinitionQueryChangedEventArgs, Task> action, bool keepSubscriberAlive = false)
         => FrameworkApplication.EventAggregator.GetEvent<BeforeDefinitionQueryChangedEvent>().Register(action, keepSubscriberAlive);

        /// <summary>
        /// Unsubscribe from the DefinitionQueryChanged event.
        /// </summary>
        public static void Unsubscribe(Func<DefinitionQueryChangedEventArgs, Task> action)
          => FrameworkApplication.EventAggregator.GetEvent<BeforeDefinitionQueryChangedEvent>().Unregister(action);

        /// <summary>
        /// Unsubscribe from the DefinitionQueryChanged event.
        /// </summary>
        public static void Unsubscribe(SubscriptionToken token)
          => FrameworkApplication.EventAggregator.GetEvent<BeforeDefinitionQueryChangedEvent>().Unregister(token);

        /// <summary>
        /// Publish the DefinitionQueryChanged event.
        /// </summary>
        public static Task Publish(DefinitionQueryChangedEventArgs e)
          => FrameworkApplication.EventAggregator.GetEvent<BeforeDefinitionQueryChangedEvent>().BroadcastAsync(e);

        /// <summary>
        /// Publish the DefinitionQueryChanged event.
        /// </summary>
        public static Task Publish(MapMember[] mapMembers, Layer[] layers, string[] definitionQueryNames)
        {
            // Builds the same args the other overload takes, so both publishers deliver identical
            // data to the same subscribers.
            DefinitionQueryChangedEventArgs args = new (mapMembers, layers, definitionQueryNames);
            // This is the before event, so a caller that awaits this task before changing the
            // queries lets every subscriber run while the old queries are still in place.
            return FrameworkApplication.EventAggregator.GetEvent<BeforeDefinitionQueryChangedEvent>().BroadcastAsync(args);
        }
    }

    /// <summary>
    /// Occurs before a MapView Refreshes
    /// </summary>
    public sealed class BeforeViewRefreshEvent : AsyncPresentationEvent<EventArgs>
    {
        /// <summary>
        /// Subscribe to the ViewRefreshEvent event.
        /// </summary>
        public static SubscriptionToken Subscribe(
        Func<EventArgs, Task> action,
          bool keepSubscriberAlive = false) =>
          FrameworkApplication.EventAggregator.GetEvent<BeforeViewRefreshEvent>().Register(action, keepSubscriberAlive);

        /// <summary>
        /// Unsubscribe from the ViewRefreshEvent event.
        /// </summary>
        public static void Unsubscribe(
          Func<EventArgs, Task> action) =>
          FrameworkApplication.EventAggregator.GetEvent<BeforeViewRefreshEvent>().Unregister(action);

        /// <summary>
        /// Unsubscribe from the ViewRefreshEvent event.
        /// </summary>
        public static void Unsubscribe(
          SubscriptionToken token) =>
          FrameworkApplication.EventAggregator.GetEvent<BeforeViewRefreshEvent>().Unregister(token);

        /// <summary>
        /// Publish the ViewRefreshEvent event.
        /// </summary>
        public static Task Publish() =>
          FrameworkApplication.EventAggregator.GetEvent<BeforeViewRefreshEvent>().BroadcastAsync(new EventArgs());

    }

    /// <summary>
    /// Event args passed with events defined in ExternalSketchEvents.cs
    /// </summary>
    public class ExternalSketchCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// All four fields are readonly and set only in the constructor, so the args are fixed once
        /// built, apart from the contents of the attributes dictionary.
        /// </summary>
        private readonly MapViewInternal _mapView;
        private readonly ArcGIS.Core.Geometry.Geometry _geometry;
        private readonly Dictionary<string, object> _attributes;
        private readonly string _toolID;

        /// <summary>returns the Geometry from a sketch in a manipulation tool</summary>
        public ExternalSketchCompletedEventArgs(MapViewInternal mapView, ArcGIS.Core.Geometry.Geometry geometry,
          Dictionary<string, object> attributes, string toolID)
        {
            // No constructor argument is checked; a null view, geometry, dictionary or tool ID
            // reaches handlers as passed.
            _mapView = mapView;
            _geometry = geometry;
            _attributes = attributes;
            _toolID = toolID;
        }
        public MapViewInternal MapView { get { return _mapView; } }
        public ArcGIS.Core.Geometry.Geometry Geometry { get { return _geometry; } }
        /// <summary>
        /// Returns the caller's dictionary itself, so a handler that changes it changes what later
        /// handlers and the publisher see.
        /// </summary>
        public Dictionary<string, object> Attributes { get { return _attributes; } }
        public string ToolID { get { return _toolID; } }
    }

    /// <summary>Subscribe to one of more of Events in ExternalSketchEvents.cs
    /// </summary>
    public sealed class ExternalSketchCompletedEvent : CompositePresentationEvent<ExternalSketchCompletedEventArgs>
    {
        /// <summary>
        /// The getter queries the aggregator on every access instead of caching the instance.
        /// </summary>
        private static ExternalSketchCompletedEvent Event { get { return FrameworkApplication.EventAggregator.GetEvent<ExternalSketchCompletedEvent>(); } }
        private ExternalSketchCompletedEvent() { /* Construction not allowed - all calls are static */ }

        /// <summary>
        /// Subscribe to the ExternalSketchCompeletedEvent event.
        /// Event is raised from a external sketch when the digitization of a geometry has completed.
        /// </summary>
        public static SubscriptionToken Subscribe(Action<ExternalSketchCompletedEventArgs> action, bool keepSubscriberAlive = false)
        {
            return Event.Register(action, keepSubscriberAlive);
        }

        /// <summary>
        /// Unsubscribe from the ExternalCompleteSketchEvent event.
        /// </summary>
        public static void Unsubscribe(Action<ExternalSketchCompletedEventArgs> action)
        {
            Event.Unregister(action);
        }

        /// <summary>
        /// Unsubscribe from the ExternalCompleteSketchEvent event.
        /// </summary>
        public static void Unsubscribe(SubscriptionToken token)
        {
            // Token removal needs no delegate reference, which suits handlers written as inline
            // lambdas that cannot be recreated as an equal delegate.
            Event.Unregister(token);
        }

        /// <summary>
        /// Public, so any code that finishes an external sketch can raise this; handlers receive
        /// one call per completed geometry.
        /// </summary>
        public static void Publish(ExternalSketchCompletedEventArgs args)
        {
            Event.Broadcast(args);
        }
    }

    /// <summary>
    /// Event args for the CursorSyncChangedEvent
    /// </summary>
    public sealed class CursorSyncChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Enable or disable time cursor synchronization.
        /// </summary>
        public bool EnableCursorSync { get; }

        /// <summary>
        /// The <see cref="CursorSyncChangedEventArgs"/> instance containing the event data.
        /// </summary>
        /// <param name="enable">If set to <c>true</c> enables time cursor synchronization.</param>
        public CursorSyncChangedEventArgs(bool enable)
        {
            // Only the flag travels; the args name no view or map, so subscribers cannot tell from
            // them where the change came from.
            EnableCursorSync = enable;
        }
    }

    /// <summary>
    /// Event that is fired when any change to the time cursor is detected
    /// </summary>
    public sealed class CursorSyncChangedEvent : CompositePresentationEvent<CursorSyncChangedEventArgs>
    {
        /// <summary>
        /// Subscribes to the events.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="keepSubscriberAlive">if set to <c>true</c> keep subscriber alive.</param>
        /// <returns>SubscriptionToken.</returns>
        public static SubscriptionToken Subscribe(Action<CursorSyncChangedEventArgs> action, bool keepSubscriberAlive = false)
            => FrameworkApplication.EventAggregator.GetEvent<CursorSyncChangedEvent>().Register(action, keepSubscriberAlive);

        /// <summary>Unsubscribe from the CursorSyncChangedEvent event.</summary>
        public static void Unsubscribe(Action<CursorSyncChangedEventArgs> action)
            => FrameworkApplication.EventAggregator.GetEvent<CursorSyncChangedEvent>().Unregister(action);

        /// <summary>Unsubscribe from the CursorSyncChangedEvent event.</summary>
        public static void Unsubscribe(SubscriptionToken token)
            => FrameworkApplication.EventAggregator.GetEvent<CursorSyncChangedEvent>().Unregister(token);

        /// <summary>
        /// Publishes the specified synchronize event
        /// </summary>
        /// <param name="args">The <see cref="CursorSyncChangedEventArgs"/> instance containing the event data.</param>
        public static void Publish(CursorSyncChangedEventArgs args)
            => FrameworkApplication.EventAggregator.GetEvent<CursorSyncChangedEvent>().Broadcast(args);
    }

    /// <summary>
    /// Event args for an effect change event.
    /// </summary>
    public class RenderingEffectEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderingEffectEventArgs"/> class for changing rendering effect.
        /// </summary>
        /// <param name="mapView">The MapView whose rendering effect is changed.</param>
        /// <param name="oldEffect">The old effect.</param>
        /// <param name="newEffect">The new effect.</param>
        public RenderingEffectEventArgs(MapViewInternal mapView, CIMObject oldEffect, CIMObject newEffect)
        {
            // This overload fills only the single-effect pair, leaving OldEffects and NewEffects
            // null; the args never carry both pairs, so subscribers must check which pair is set.
            // The setters are protected, so only a derived args type can change the values after
            // construction.
            MapView = mapView;
            OldEffect = oldEffect;
            NewEffect = newEffect;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderingEffectEventArgs"/> class for changing rendering effects.
        /// </summary>
        /// <param name="mapView">The MapView whose rendering effects are changed.</param>
        /// <param name="oldEffects">The old effects.</param>
        /// <param name="newEffects">The new effects.</param>
        public RenderingEffectEventArgs(MapViewInternal mapView, CIMObject[] oldEffects, CIMObject[] newEffects)
        {
            // The array overload leaves OldEffect and NewEffect null; the arrays are stored
            // without copying and without checking that their lengths match.
            MapView = mapView;
            OldEffects = oldEffects;
            NewEffects = newEffects;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderingEffectEventArgs"/> class for an effect
        /// that is switched on or off as well as changed (the visual and camera effects).
        /// </summary>
        public RenderingEffectEventArgs(MapViewInternal mapView, bool oldUseEffect, bool newUseEffect, CIMObject oldEffect, CIMObject newEffect)
          : this(mapView, oldEffect, newEffect)
        {
            OldUseEffect = oldUseEffect;
            NewUseEffect = newUseEffect;
        }

        /// <summary>Whether the effect was in use before the change.</summary>
        public bool OldUseEffect { get; protected set; }

        /// <summary>Whether the effect is in use after the change.</summary>
        public bool NewUseEffect { get; protected set; }

        /// <summary>
        /// Gets the MapView.
        /// </summary>
        /// <value>
        /// The MapView.
        /// </value>
        public MapViewInternal MapView { get; protected set; }

        /// <summary>
        /// Gets the old effect.
        /// </summary>
        /// <value>
        /// The old effect.
        /// </value>
        public CIMObject OldEffect { get; protected set; }

        /// <summary>
        /// Gets the new effect.
        /// </summary>
        /// <value>
        /// The new effect.
        /// </value>
        public CIMObject NewEffect { get; protected set; }

        /// <summary>
        /// Gets the old effects.
        /// </summary>
        /// <value>
        /// The old effects.
        /// </value>
        public CIMObject[] OldEffects { get; protected set; }

        /// <summary>
        /// Gets the new effects.
        /// </summary>
        /// <value>
        /// The new effects.
        /// </value>
        public CIMObject[] NewEffects { get; protected set; }
    }

    /// <summary>
    /// A Map Ribbon events which fires when rendering effect changed. Can be effect or effects.
    /// </summary>
    public sealed class RenderingEffectChangedEvent : CompositePresentationEvent<RenderingEffectEventArgs>
    {
        /// <summary>
        /// Subscribe to the RenderingEffectChangedEvent event.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="keepSubscriberAlive">if set to <c>true</c> [keep subscriber alive].</param>
        /// <returns>SubscriptionToken.</returns>
        public static SubscriptionToken Subscribe(Action<RenderingEffectEventArgs> action, bool keepSubscriberAlive = false)
        {
            // One subscription receives both single-effect and multi-effect changes; the
            // constructor used decides which properties of the args are filled.
            return FrameworkApplication.EventAggregator.GetEvent<RenderingEffectChangedEvent>().Register(action, keepSubscriberAlive);
        }

        /// <summary>
        /// Unsubscribe from the RenderingEffectChangedEvent event.
        /// </summary>
        /// <param name="action">The action.</param>
        public static void Unsubscribe(Action<RenderingEffectEventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<RenderingEffectChangedEvent>().Unregister(action);
        }

        /// <summary>
        /// Unsubscribe from the RenderingEffectChangedEvent event.
        /// </summary>
        /// <param name="token">The subscription token.</param>
        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<RenderingEffectChangedEvent>().Unregister(token);
        }

        /// <summary>
        /// Internal, so only this assembly raises effect changes, unlike the public colour vision
        /// publisher below.
        /// </summary>
        internal static void Publish(RenderingEffectEventArgs eventArgs)
        {
            FrameworkApplication.EventAggregator.GetEvent<RenderingEffectChangedEvent>().Broadcast(eventArgs);
        }
    }

    /// <summary>
    /// Event args for a ColorVisionDeficiencyChangedEvent event.
    /// </summary>
    public class ColorVisionDeficiencyModeChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ColorVisionDeficiencyModeChangedEventArgs"/> class for changing color vision deficiency mode.
        /// </summary>
        /// <param name="owner">The target (MapView or TableView) whose color vision deficiency mode was changed</param>
        /// <param name="oldMode">The old mode.</param>
        /// <param name="newMode">The new mode.</param>
        public ColorVisionDeficiencyModeChangedEventArgs(object owner, ColorVisionDeficiencyType oldMode, ColorVisionDeficiencyType newMode)
        {
            // Owner is typed object because it may be a MapView or a TableView; handlers must test
            // its type before using it.
            Owner = owner;
            OldMode = oldMode;
            // The modes are not compared, so a publish with equal old and new modes still reaches
            // subscribers.
            NewMode = newMode;
        }

        /// <summary>
        /// Gets the target (MapView or TableView) whose color vision deficiency mode was changed.
        /// </summary>
        /// <value>
        /// The MapView or TableView supplied in the constructor.
        /// </value>
        public object Owner { get; protected set; }

        /// <summary>
        /// Gets the old color vision deficiency mode.
        /// </summary>
        /// <value>
        /// The old color vision deficiency mode supplied in the constructor.
        /// </value>
        public ColorVisionDeficiencyType OldMode { get; protected set; }

        /// <summary>
        /// Gets the new color vision deficiency mode.
        /// </summary>
        /// <value>
        /// The new color vision deficiency mode supplied in the constructor.
        /// </value>
        public ColorVisionDeficiencyType NewMode { get; protected set; }
    }

    /// <summary>
    /// A Map Ribbon event which fires when color vision deficiency mode changed.  Can be called by either a MapView or a TableView.
    /// </summary>
    public sealed class ColorVisionDeficiencyModeChangedEvent : CompositePresentationEvent<ColorVisionDeficiencyModeChangedEventArgs>
    {
        /// <summary>
        /// Subscribe to the ColorVisionDeficiencyModeChangedEvent event.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="keepSubscriberAlive">if set to <c>true</c> [keep subscriber alive].</param>
        /// <returns>SubscriptionToken.</returns>
        public static SubscriptionToken Subscribe(Action<ColorVisionDeficiencyModeChangedEventArgs> action, bool keepSubscriberAlive = false)
        {
            // A single subscription covers changes from both map views and table views.
            return FrameworkApplication.EventAggregator.GetEvent<ColorVisionDeficiencyModeChangedEvent>().Register(action, keepSubscriberAlive);
        }

        /// <summary>
        /// Unsubscribe from the ColorVisionDeficiencyModeChangedEvent event.
        /// </summary>
        /// <param name="action">The action.</param>
        public static void Unsubscribe(Action<ColorVisionDeficiencyModeChangedEventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<ColorVisionDeficiencyModeChangedEvent>().Unregister(action);
        }

        /// <summary>
        /// Unsubscribe from the ColorVisionDeficiencyModeChangedEvent event.
        /// </summary>
        /// <param name="token">The subscription token.</param>
        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<ColorVisionDeficiencyModeChangedEvent>().Unregister(token);
        }

        /// <summary>
        /// Publish the event.
        /// </summary>
        /// <param name="eventArgs">The color vision deficiency mode change.</param>
        public static void Publish(ColorVisionDeficiencyModeChangedEventArgs eventArgs)
        {
            // Public publisher, so callers outside this assembly, including table views, can raise
            // it.
            FrameworkApplication.EventAggregator.GetEvent<ColorVisionDeficiencyModeChangedEvent>().Broadcast(eventArgs);
        }
    }

    /// <summary>
    /// A Standalone table event which fires when standalone table refreshed.
    /// </summary>
    public sealed class StandaloneTableRefreshedEvent : CompositePresentationEvent<StandaloneTableEventArgs>
    {
        /// <summary>
        /// Subscribe to the StandaloneTableRefreshedEvent event.
        /// </summary>
        public static SubscriptionToken Subscribe(Action<StandaloneTableEventArgs> action, bool keepSubscriberAlive = false)
        {
            // Reuses StandaloneTableEventArgs from the public mapping events; only the channel
            // marks this as a refresh.
            return FrameworkApplication.EventAggregator.GetEvent<StandaloneTableRefreshedEvent>().Register(action, keepSubscriberAlive);
        }

        /// <summary>
        /// Unsubscribe from the StandaloneTableRefreshedEvent event.
        /// </summary>
        public static void Unsubscribe(Action<StandaloneTableEventArgs> action)
        {
            FrameworkApplication.EventAggregator.GetEvent<StandaloneTableRefreshedEvent>().Unregister(action);
        }

        /// <summary>
        /// Unsubscribe from the StandaloneTableRefreshedEvent event.
        /// </summary>
        public static void Unsubscribe(SubscriptionToken token)
        {
            FrameworkApplication.EventAggregator.GetEvent<StandaloneTableRefreshedEvent>().Unregister(token);
        }

        /// <summary>
        /// Internal, so only this assembly announces standalone table refreshes.
        /// </summary>
        internal static void Publish(StandaloneTableEventArgs args)
        {
            FrameworkApplication.EventAggregator.GetEvent<StandaloneTableRefreshedEvent>().Broadcast(args);
        }
    }

    /// <summary>
    /// Internal event raised when a map's animation status has changed
    /// </summary>
    public sealed class MapSymbolAnimationChangedEventArgs
    {
        /// <summary>
        /// Event fired when a map's animation status has changed
        /// </summary>
        /// <param name="mapURI">The map uri.</param>
        public MapSymbolAnimationChangedEventArgs(string mapURI)
        {
            // Unlike the other args here, this type does not derive from EventArgs; the URI is
            // stored as given, with no validation.
            MapURI = mapURI;
        }

        /// <summary>
        /// The uri of the map whose animation status has changed
        /// </summary>
        public string MapURI { get; private set; }
    }
}
