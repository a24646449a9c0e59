/*
 * Gathers the application services that version-differences code depends on, so callers reach
 * maps, events, dialogs, application state and server queries through one interface. Each
 * Subscribe method returns a SubscriptionToken, which is passed to the matching Unsubscribe method
 * to stop the handler. Asynchronous work returns a Task, and NonAwaitCall starts work whose
 * completion the caller does not wait for.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using MappingEvents=ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Editing;

internal interface IVersionDifferencesDependency
{
	MapViewInternal GetActiveMapView();

	Map GetActiveMap();

	/// <summary>
	/// One overload takes a function that produces the task and the other takes an existing task;
	/// neither returns the task to the caller.
	/// </summary>
	void NonAwaitCall(Func<Task> function);

	void NonAwaitCall(Task task);

	MapMember GetTOCSelectedMapMember();

	int GetMapMemberID(MapMember member);

	Task<MessageBoxResult> ShowErrorMessage(string text, string caption);

	/// <summary>
	/// Unlike the Subscribe methods, this registration yields a Func&lt;Task&gt; instead of a
	/// token; info defaults to an empty string.
	/// </summary>
	Task<Func<Task>> Advise(IEnumerable<MapMember> members, Func<ArcGIS.Desktop.Editing.Events.EditCompletedEventArgs, Task> callback, string info="");

	ArcGIS.Core.Events.SubscriptionToken SubscribeDataSourceChangedEvent(Action<DataSourceChangedEventArgs> action);

	void UnsubscribeDataSourceChangedEvent(ArcGIS.Core.Events.SubscriptionToken token);

	ArcGIS.Core.Events.SubscriptionToken SubscribeMapClosedEvent(Action<MappingEvents.MapClosedEventArgs> action);

	void UnsubscribeMapClosedEvent(ArcGIS.Core.Events.SubscriptionToken token);

	ArcGIS.Core.Events.SubscriptionToken SubscribeMapViewInitializedEvent(Action<MappingEvents.MapViewEventArgs> action);

	void UnsubscribeMapViewInitializedEvent(ArcGIS.Core.Events.SubscriptionToken token);

	ArcGIS.Core.Events.SubscriptionToken SubscribeProjectClosingEvent(Func<ProjectClosingEventArgs, Task> obj);

	void UnsubscribeProjectClosingEvent(ArcGIS.Core.Events.SubscriptionToken token);

	ArcGIS.Core.Events.SubscriptionToken SubscribeProjectCloseCancelledEvent(Action<ProjectEventArgs> obj);

	void UnsubscribeProjectCloseCancelledEvent(ArcGIS.Core.Events.SubscriptionToken token);

	ArcGIS.Core.Events.SubscriptionToken SubscribeActiveMapViewChangedEvent(Action<MappingEvents.ActiveMapViewChangedEventArgs> obj);

	void UnsubscribeActiveMapViewChangedEvent(ArcGIS.Core.Events.SubscriptionToken token);

	ArcGIS.Core.Events.SubscriptionToken SubscribeEditCompletedEvent(Func<ArcGIS.Desktop.Editing.Events.EditCompletedEventArgs, Task> obj);

	void UnsubscribeEditCompletedEvent(ArcGIS.Core.Events.SubscriptionToken token);

	/// <summary>
	/// Takes the collection together with the lock object that guards it.
	/// </summary>
	void EnableCollectionSynchronization(IEnumerable coll, object collLock);

	T Deserialize2<T>(string s) where T : class;

	Task<Func<ViewModelBase, Task>> GetShowDialogOnMouse();

	Task EditingModuleTask();

	bool FrameworkApplicationStateContains(string id);

	/// <summary>
	/// Both return state identifiers that can be tested with FrameworkApplicationStateContains.
	/// </summary>
	string EditingModuleHasObjectLevelConflictsStateID();

	string EditingModuleSelectionHasObjectLevelConflictsStateID();

	IEnumerable<Map> GetMaps();

	int GetMapMemberId(MapMember member);

	Task<bool> GetServerSupportsDifferences(string workspaceKey);

	/// <summary>
	/// Returns one bool for each requested capability, keyed by that capability.
	/// </summary>
	Task<Dictionary<esriServerCapability, bool>> GetIsCapabilitiesSupported(MapMember mapMember,
		esriServerCapability[] esriServerCapabilities);

	/// <summary>
	/// Zoom, flash, pan and select each act on a selection within the given map view.
	/// </summary>
	Task ZoomToFeatures(MapViewInternal mapView, SelectionSetInternal selection);

	Task FlashFeatures(MapViewInternal mapView, SelectionSetInternal selection);

	Task PanToFeatures(MapViewInternal mapView, SelectionSetInternal selection);

	Task SelectFeatures(MapViewInternal mapView, SelectionSetInternal selection);
}
