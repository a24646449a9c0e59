using System;
using System.Collections.Generic;
using System.Linq;

using ArcGIS.Desktop.Framework.Events;


namespace ArcGIS.Desktop.Internal.Core.Events
{
    /// <summary>
    /// This interface is provided for sending and receiving MapFindProvider events
    /// </summary>
	public enum MapFindProviderEvent
	{
		/// <summary>
		/// provider to indicate start of a load cycle. Do not attach to pa/pae. These should be sent to result pane
		/// </summary>
		StartLoading,

		/// <summary>
		/// provider to indicate load cycle is finished
		/// </summary>
		Loaded,

		/// <summary>
		/// user cancelled the search
		/// </summary>
		Cancel,

		/// <summary>
		/// sent during a load cycle prior to load of this provider
		/// </summary>
		Adding,

		/// <summary>
		/// sent during a load cycle after the provider has been added to the result collection
		/// </summary>
		Added,

		/// <summary>
		/// sent during a load cycle after the provider has been removed. MapFindPaneEventArgs.Cargo contains the list of providers
		/// </summary>
		Removed,

		/// <summary>
		/// provider changed it's state.  Clients can request current state of all providers by asking for the mapfindpane
		/// </summary>
		PropertiesUpdated,

		/// <summary>
		/// load cycle set new param (a portal provider with a new searchtext)
		/// </summary>
		Loading,

		/// <summary>
		/// being removed from the provider collection vs Removed when the whole collection is removed
		/// MapFindPaneEventArgs.Cargo contains the provider
		/// </summary>
		Removing,

		/// <summary>
		/// refreshing a provider outside loading
		/// </summary>
		Refreshing,

		/// <summary>
		/// Refreshing is completed
		/// </summary>
		Refreshed,

		/// <summary>
		/// Map Find providers changed as we switched MapFindPane from panes to project
		/// </summary>
		AttachedRematch,

		/// <summary>
		/// Map Find providers changed as we switched MapFindPane from project to panes
		/// </summary>
		RemovedRematch
	}

	/// <summary>
	/// Reasons for MapFindProviderState being refresh-ed
	/// </summary>
	[Flags]
	public enum MapFindProviderLoadingFlag
	{
		/// <summary>
		/// resolve to this if it gets here
		/// </summary>
		NOT_SET = 0,

		/// <summary>
		/// IActiveDocEvent, ProjectEvent, MapClosedEvent
		/// </summary>
		PROJECT_CHANGED = 0x1,

		/// <summary>
		/// MapMemberEvent
		/// </summary>
		MAP_CHANGED = 0x2,

		/// <summary>
		/// ArcGIS Online Active/InActive Portal switch
		/// </summary>
		PORTAL_CHANGED = 0x4,

		/// <summary>
		/// ArcGIS Online: User login, Logout
		/// </summary>
		PORTALUSER_CHANGED = 0x8,

		/// <summary>
		/// pane state changed (enabled disabled)
		/// </summary>
		PANE_CHANGED = 0x10,

		/// <summary>
		/// refresh button pushed
		/// </summary>
		REFRESH = 0x20,

		/// <summary>
		/// RefreshFinder with aborttask being called
		/// </summary>
		TASK_ABORTED = 0x40
	}

	/// <summary>
	/// Commands exchanged between the find provider, the find pane and the result pane.
	/// </summary>
	public enum MapFindResultEvent
	{
		/// <summary>
		/// Start of the search (aborts if search already Started)
		/// </summary>
		Start,

		/// <summary>
		/// End of the search
		/// </summary>
		Finish,

		/// <summary>
		/// Cancels the wait state of the pane (not of the search)
		/// </summary>
		Cancel,

		/// <summary>
		/// Adds the item to the end of result collection
		/// </summary>
		Add,

		/// <summary>
		/// Adds several items at once, unlike Add, which adds one.
		/// </summary>
		AddArray,

		/// <summary>
		/// Updates an item
		/// </summary>
		Update,

		/// <summary>
		/// Removes an item
		/// </summary>
		Remove,

		/// <summary>
		/// Moves an item
		/// </summary>
		Move,

		/// <summary>
		/// All(sender as IEnumerable) items were removed (sent by a MapFindProvider))
		/// </summary>
		Clear,

		/// <summary>
		/// All(sender as IEnumerable) items were removed (sent by MapFindPane) Also UI Clear
		/// </summary>
		Reset,

		/// <summary>
		/// returns MapFindPaneLoadResult
		/// MapFindPane.LoadResult sends this to MapFindResultPane
		/// </summary>
		LoadResult,

		/// <summary>
		/// CancelableProgressorSource Canceled
		/// </summary>
		LoadSearchText,

		/// <summary>
		/// Selection change
		/// index = MapFindIndexes.OnLoadResults;
		/// </summary>
		ChangeSelection,
	}

	/// <summary>
	/// Specifies index into EventParameter for LoadSearchText
	/// </summary>
	public enum MapFindIndexes
	{
		/// <summary>
		/// -1 marks that no index is set.
		/// </summary>
		NotSet = -1,

		/// <summary>
		/// Load collection completed
		/// </summary>
		OnLoadResults = 0,

		/// <summary>
		/// The locate pane
		/// </summary>
		LocatePane = 3161
	}

}
