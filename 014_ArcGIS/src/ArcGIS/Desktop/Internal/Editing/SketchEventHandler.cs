/*
 * Bridges internal map sketch events (updated, complete, cancelled) to the public editing sketch
 * events, letting one set of internal callbacks run first and decide whether the public event
 * fires. Each internal event's handler task is handed to a single lazily created Awaitable under a
 * lock. The last published sketch geometry is kept so modified events can report both previous and
 * current geometry; cancel and completion reset it. Public events are published on QueuedTask only
 * when the current sketch tool fires sketch events, is neither an annotation nor a dimension tool,
 * and the event has subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using SketchOperationType = ArcGIS.Desktop.Mapping.Events.SketchOperationType;
using Geometry = ArcGIS.Core.Geometry.Geometry;

namespace ArcGIS.Desktop.Internal.Editing
{
	/// <summary>
	/// This is a global, not user-level class so tread very carefully.
	/// Be very sure you simply need to listen for sketch events before
	/// using this class!
	/// </summary>
	internal class SketchEventHandler
	{
		/// <summary>
		/// Guards the lazy creation of _awaitable and the queueing onto it in QueueInternal.
		/// </summary>
		private readonly object _awaitableLock = new object();

		#region Delegates

		internal delegate Task SketchCancelled(MapSketchCancelledEventArgs args);

		internal delegate Task<bool> SketchCompleted(MapSketchFinishedEventArgs args);

		internal delegate Task<bool> SketchModified(MapSketchUpdatedEventArgs args);

		#endregion Delegates

		private SubscriptionToken _sketchModifiedToken;
		private SubscriptionToken _sketchFinishedToken;
		private SubscriptionToken _sketchCancelledToken;

		/// <summary>
		/// Geometry sent with the last published modify event; it becomes the previous geometry of
		/// the next one and is nulled on cancel, complete and before-complete.
		/// </summary>
		private ArcGIS.Core.Geometry.Geometry _sketchGeometry;

		/// <summary>
		/// True between subscribe and unsubscribe; while true, further subscribe calls are ignored,
		/// so the first callbacks stay in place.
		/// </summary>
		private bool _subscribed;
		private Awaitable _awaitable;

		#region SubscribeToSketchEvents

		/// <summary>
		/// Subscribe to sketch events.  One set of subscribers only!
		/// In usage, the first one set wins, so be careful how this
		/// is used.
		/// </summary>
		internal void SubscribeToSketchEvents(SketchCancelled sketchCancelledImpl,
			SketchModified sketchModifiedImpl, SketchCompleted sketchCompletedImpl)
		{
			//Only set the subscribers once.
			if (_subscribed)
				return;

			//Only subscribe to the events once.
			if (_sketchModifiedToken == null)
			{
				// The lambda calls OnSketchModified immediately and queues the resulting task.
				_sketchModifiedToken = MapSketchUpdated.Subscribe((args) => Queue
					(OnSketchModified(args)), false);
			}

			if (_sketchFinishedToken == null)
			{
				_sketchFinishedToken = MapSketchComplete.Subscribe(args => Queue
					(OnSketchCompleted(args)), false);
			}

			if (_sketchCancelledToken == null)
			{
				_sketchCancelledToken = MapSketchCancelled.Subscribe
					(args => Queue(OnSketchCancelled(args)), false);
			}

			// The callbacks are set only here and cleared only in UnSubscribeFromSketchEvents.
			SketchModifiedAction = sketchModifiedImpl;
			SketchCompletedAction = sketchCompletedImpl;
			SketchCancelledAction = sketchCancelledImpl;
			_subscribed = true;
		}

		#endregion SubscribeToSketchEvents

		#region UnSubscribeFromSketchEvents

		internal void UnSubscribeFromSketchEvents()
		{
			if (!_subscribed)
				return;

			// Tokens are nulled so that a later subscribe creates fresh subscriptions instead of
			// skipping them.
			if (_sketchModifiedToken != null)
				MapSketchUpdated.Unsubscribe(_sketchModifiedToken);
			_sketchModifiedToken = null;

			if (_sketchFinishedToken != null)
				MapSketchComplete.Unsubscribe(_sketchFinishedToken);
			_sketchFinishedToken = null;

			if (_sketchCancelledToken != null)
				MapSketchCancelled.Unsubscribe(_sketchCancelledToken);
			_sketchCancelledToken = null;

			SketchModifiedAction = null;
			SketchCompletedAction = null;
			SketchCancelledAction = null;
			_subscribed = false;
		}

		#endregion UnSubscribeFromSketchEvents

		#region Sketch Actions

		private SketchCancelled _sketchCancelledAction;

		internal SketchCancelled SketchCancelledAction
		{
			get => _sketchCancelledAction;
			set => _sketchCancelledAction = value;
		}

		private SketchCompleted _sketchCompletedAction;

		internal SketchCompleted SketchCompletedAction
		{
			get => _sketchCompletedAction;
			set => _sketchCompletedAction = value;
		}

		private SketchModified _sketchModifiedAction;

		internal SketchModified SketchModifiedAction
		{
			get => _sketchModifiedAction;
			set => _sketchModifiedAction = value;
		}

		#endregion Sketch Actions

		#region SketchCancelled

		internal async Task OnSketchCancelled(MapSketchCancelledEventArgs args)
		{
			// The delegate is copied to a local so that an unsubscribe nulling the property
			// between the check and the call cannot cause a null invocation.
			var action = SketchCancelledAction;
			if (action != null)
				await action(args);

			// Unlike modify and complete, the public cancel event is attempted whatever the
			// callback does.
			FireSketchCancelledEvent(args);
		}

		#region FireSketchCancelledEvent

		internal void FireSketchCancelledEvent(MapSketchCancelledEventArgs args)
		{
			// With null args, nothing is published and _sketchGeometry is kept.
			if (args == null)
				return;

			// Cleared so the next published modify event reports a null previous geometry.
			_sketchGeometry = null;

			if (IsSupported(EditingModule.ToolManager.CurrentTool)
				&& SketchCancelledEvent.IsSubscribed)
			{
				// The publish is not awaited, so this method returns before subscribers run.
				EditUtil.NonAwaitCall(() => QueuedTask.Run(() => SketchCancelledEvent.Publish
				(new SketchCancelledEventArgs(args.MapView?.ToMapView()))));
			}
		}

		#endregion FireSketchCancelledEvent

		#endregion SketchCancelled

		#region SketchModified

		/// <summary>
		/// Each modify event that would otherwise publish is swallowed and decrements this by one.
		/// For example, a value of 2 drops the next two such events. Events already suppressed for
		/// other reasons do not consume it.
		/// </summary>
		internal int IgnoreSketchEventCount { get; set; }

		internal bool Subscribed => _subscribed;

		internal async Task OnSketchModified(MapSketchUpdatedEventArgs args)
		{
			if (args == null)
				return;

			var fireEvents = true;
			var action = SketchModifiedAction;
			if (action != null)
				fireEvents = await action(args);

			var opType = args.SketchOperationStackChangeType;
			// Clear, Redo, Reset and OneClick changes never publish, even if the callback returned
			// true.
			if (opType == SketchOperationStackChangeType.Clear
				|| opType == SketchOperationStackChangeType.Redo
				|| opType == SketchOperationStackChangeType.Reset)
			{
				fireEvents = false;
			}

			if (opType == SketchOperationStackChangeType.OneClick)
			{
				fireEvents = false;
			}

			//Allow an outside source of code to ignore sketch events.
			if (fireEvents && IgnoreSketchEventCount > 0)
			{
				fireEvents = false;
				--IgnoreSketchEventCount;
			}

			if (fireEvents && IsSupported(EditingModule.ToolManager.CurrentTool)
				&& SketchModifiedEvent.IsSubscribed)
			{
				// The geometry is read from EditingModule rather than taken from the event args.
				var geomForMapView = await EditingModule.GetSketchGeometryAsync();

				//Don't trigger these event for 2D point sketches...
				if (geomForMapView is MapPoint)
					return;

				if (geomForMapView == null)
					return;

				if (geomForMapView.IsEmpty)
					return;

				var sketchoperationType = TranslateInternalSketchOperationTypeToPublic
					(args.SketchOperationType);

				// is this an undo operation?
				var isUndo = (opType == SketchOperationStackChangeType.Undo);

				// Example: the first published event carries previous null and current G1, and the
				// next carries previous G1 and current G2.
				var prevGeom = _sketchGeometry;
				_sketchGeometry = geomForMapView;

				EditUtil.NonAwaitCall(() => QueuedTask.Run(() =>
					SketchModifiedEvent.Publish(new SketchModifiedEventArgs
					(args.MapView?.ToMapView(),
					prevGeom, geomForMapView,
					sketchoperationType, isUndo))));
			}
		}

		#endregion SketchModified

		#region SketchCompleted

		internal async Task OnSketchCompleted(MapSketchFinishedEventArgs args)
		{
			var fire = true;
			// With null args, or with a callback that returns false, no public event fires and
			// _sketchGeometry is not cleared.
			if (args == null)
				return;

			var action = SketchCompletedAction;
			if (action != null)
				fire = await action(args);

			if (fire)
				FireSketchCompletedEvent(args.MapView?.ToMapView(), args.GeometryString);
		}

		#region FireSketchCompletedEvent

		internal void FireSketchCompletedEvent(MapView mapView, Geometry geometry)
		{
			_sketchGeometry = null;

			if (IsSupported(EditingModule.ToolManager.CurrentTool)
				&& SketchCompletedEvent.IsSubscribed)
			{
				EditUtil.NonAwaitCall(() => QueuedTask.Run(() =>
					SketchCompletedEvent.Publish
					(new SketchCompletedEventArgs(mapView, geometry))));
			}
		}

		/// <summary>
		/// Returns the args after all subscribers have been awaited, so the caller can inspect what
		/// they set; it yields null when the tool is unsupported or nothing subscribes.
		/// </summary>
		internal Task<BeforeSketchCompletedEventArgs> FireBeforeSketchCompletedEvent
			(MapView mapView, Geometry geometry)
		{
			_sketchGeometry = null;

			if (IsSupported(EditingModule.ToolManager.CurrentTool)
				&& BeforeSketchCompletedEvent.IsSubscribed)
			{
				return QueuedTask.Run(async () =>
				{
					var args = new BeforeSketchCompletedEventArgs(mapView, geometry);
					await BeforeSketchCompletedEvent.PublishAsync(args);
					return args;
				});
			}

			return Task.FromResult<BeforeSketchCompletedEventArgs>(null);
		}

		#endregion FireSketchCompletedEvent

		#endregion SketchCompleted

		#region IsSupported

		/// <summary>
		/// A null tool, or one with FireSketchEvents false, is rejected; otherwise its InternalID
		/// is checked against the annotation and dimension tool IDs.
		/// </summary>
		private bool IsSupported(SketchTool tool)
		{
			//If the tool is supported to fire sketch events...
			if (tool?.FireSketchEvents ?? false)
			{ //But it's not a dimension tool?
				var annotationToolInfos = EditingModule.ToolManager.FindAnnoToolInfo();
				var dimensionToolInfo = EditingModule.ToolManager.FindDimensionToolInfo();

				//Nullify the dimension tools!
				var isAnno = annotationToolInfos.FirstOrDefault(i => i.ID == tool.InternalID) != null;
				var isDimension = dimensionToolInfo.FirstOrDefault(i => i.ID == tool.InternalID) != null;

				if ((!isAnno) && (!isDimension))
					return true;
			}
			return false;
		}

		#endregion IsSupported

		#region TranslateInternalSketchOperationTypeToPublic

		/// <summary>
		/// Only the five vertex and part operations map directly; any other internal type becomes
		/// Other.
		/// </summary>
		private SketchOperationType
			TranslateInternalSketchOperationTypeToPublic(ArcGIS.Desktop.Internal.Mapping.SketchOperationType sketchtype)
		{
			switch (sketchtype)
			{
				case
					ArcGIS.Desktop.Internal.Mapping.SketchOperationType.AddVertex:
					return SketchOperationType.AddVertex;

				case
					ArcGIS.Desktop.Internal.Mapping.SketchOperationType.InsertVertex:
					return SketchOperationType.InsertVertex;

				case
					ArcGIS.Desktop.Internal.Mapping.SketchOperationType.MoveVertices:
					return SketchOperationType.MoveVertices;

				case
					ArcGIS.Desktop.Internal.Mapping.SketchOperationType.RemoveVertices:
					return SketchOperationType.RemoveVertices;

				case
					ArcGIS.Desktop.Internal.Mapping.SketchOperationType.FinishPart:
					return SketchOperationType.FinishPart;

				default:
					return SketchOperationType.Other;
			}
		}

		#endregion TranslateInternalSketchOperationTypeToPublic

		private void Queue(Task t)
		{
			QueueInternal(t);
		}

		/// <summary>
		/// Shared entry point for the event subscriptions (through Queue) and other internal
		/// callers.
		/// </summary>
		internal void QueueInternal(Task t)
		{
			lock (_awaitableLock)
			{
				// The Awaitable is created on the first queued task and is never replaced
				// afterwards.
				if (_awaitable == null)
					_awaitable = new Awaitable("sketchEvents", true);
				_awaitable.Queue(t);
			}
		}
	}
}
