using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Reports;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;
using BookmarkEvent = ArcGIS.Desktop.Mapping.BookmarkEvent;

namespace ArcGIS.Desktop.Internal.Layouts
{
	internal class ViewUpdater
	{
		internal ViewUpdater()
		{

		}

		internal void Connect()
		{
			View.InlineEditingCompleteEvent.Subscribe(OnInlineEditingComplete);
		}

		internal void Disconnect()
		{
			View.InlineEditingCompleteEvent.Unsubscribe(OnInlineEditingComplete);
		}

		private void OnInlineEditingComplete(ViewEventArgs obj)
		{
			// Ignores edits finished in any view other than the active element view, so a
			// background view cannot change the published selection.
			if (obj?.View != LayoutsModule.ActiveElementView)
				return;
			ElementEvent.Publish(new ElementEventArgs(ElementEventHint.SelectionChanged, obj?.View?.ElementContainer, new ArcGIS.Desktop.Mapping.IElement[] { (obj?.View?.ElementContainer as IElementContainerInternal).SelectedElement }));
		}
	}

	internal class BookmarksUpdater
	{
		private DelayedInvoker _de = new DelayedInvoker(500);
		private List<BookmarkEventArgs> _bookmarkEventStack = new List<BookmarkEventArgs>();

		internal BookmarksUpdater()
		{

		}

		internal void Connect()
		{
			// Used to update the layout item source if layout bookmarks have changed
			BookmarksChangedEvents.Subscribe(OnBookmarksChanged);
		}

		internal void Disconnect()
		{
			BookmarksChangedEvents.Unsubscribe(OnBookmarksChanged);
		}

		private void OnBookmarksChanged(BookmarkEventArgs obj)
		{
			//Cleanup - Consecutive Add/Remove operations are ignored during uri change on project.
			if (obj.Event != BookmarkEvent.Move)
			{
				bool eventfound = false;
				if (obj.Event == BookmarkEvent.Remove)
				{
					var bmSelectEvent = _bookmarkEventStack.Where(item => item.Bookmark?.Name == obj.Bookmark?.Name && item.Event == BookmarkEvent.AddNew);
					if (bmSelectEvent.Count() > 0)
					{
						// Removes every queued AddNew with this bookmark's name, so an add
						// followed by a remove leaves nothing to send and this remove is dropped
						// too.
						bmSelectEvent.ToList().ForEach(item => _bookmarkEventStack.Remove(item));
						eventfound = true;
					}
				}
				else if (obj.Event == BookmarkEvent.AddNew)
				{
					var bmSelectEvent = _bookmarkEventStack.Where(item => item.Bookmark?.Name == obj.Bookmark?.Name && item.Event == BookmarkEvent.Remove);
					if (bmSelectEvent.Count() > 0)
					{
						// Same cancellation the other way round: a remove followed by an add of
						// the same name drops both, so a rename-through-remove/add round trip
						// sends no update.
						bmSelectEvent.ToList().ForEach(item => _bookmarkEventStack.Remove(item));
						eventfound = true;
					}
				}

				//Lightning round of add/Remove? return, no change. Else toss through
				if (eventfound)
					return;
			}

			// Moves are never cancelled against anything; they and any unmatched add or remove are
			// queued in arrival order.
			_bookmarkEventStack.Add(obj);
			// Each call restarts the 500 ms delay, so a burst of bookmark changes is sent as one
			// batch after the burst goes quiet.
			_de.Invoke(FireEvent);
		}

		/// <summary>
		/// Runs on the delayed invoker's callback; async void means a failure outside the try block
		/// is not seen by the caller.
		/// </summary>
		internal async void FireEvent()
		{
			if (Project.Current == null)
				return;

			// Copies then clears the queue before the background run, so events arriving during
			// the await start a new batch instead of being lost or sent twice.
			List<BookmarkEventArgs> bookmarkEvents = new List<BookmarkEventArgs>(_bookmarkEventStack);
			_bookmarkEventStack.Clear();

			// The project ID is read before the background run so every update in this batch goes
			// to the project that was open when the batch fired.
			var projectId = Project.Current.GetID();

			await QueuedTask.Run(() =>
			{
				if (Project.Current == null)
					return;

				try
				{
					// Only when all three kinds appear together is the batch treated as a map
					// series update; one selection update per map path replaces the individual
					// bookmark updates, and none of those are sent.
					if (bookmarkEvents.Any(a => a?.Event == BookmarkEvent.MapSeriesUpdate) && bookmarkEvents.Any(a => a?.Event == BookmarkEvent.AddNew) && bookmarkEvents.Any(a => a?.Event == BookmarkEvent.Move))
					{
						// a map series update involves a rename of existing bookmark(s) then add of a new bookmark
						// fire a map selection changed event to the appropriate condition
						var mapPaths = bookmarkEvents.Select(a => a?.MapPath).Distinct();
						foreach (var mapPath in mapPaths)
						{
							if (mapPath != null)
								LayoutsModule.LayoutService.UpdateBookmark(projectId, mapPath, null, null, BookmarkEvent.MapSelectionUpdate);
						}
						return;
					}

					foreach (var bmEvent in bookmarkEvents)
					{
						// Events without a bookmark, such as a lone map series update, are skipped
						// here.
						if (bmEvent.Bookmark != null)
							LayoutsModule.LayoutService.UpdateBookmark(projectId, bmEvent.Bookmark.MapURI, bmEvent.Bookmark.Name, bmEvent.OldName, bmEvent.Event);
					}
				}
				catch (Exception)
				{
				}
			});
		}
	}

	internal class ElementSelectionUpdater
	{
		/// <summary>
		/// Static, so the last selection is shared across all instances and views;
		/// ClearCachedSelection resets it.
		/// </summary>
		private static IElementContainer _lastContainer;
		private static string[] _lastSelectedElements;
		private static object[] _lastSelectedElementParts;

		internal ElementSelectionUpdater()
		{

		}

		internal void Connect()
		{
			// Used to update the layout view when layout or layer elements are selected (to bring focus to e.g. the Graphics & Text tab)
			InternalElementSelectionChangedEvent.Subscribe(OnInternalElementSelectionChanged);
			ElementEvent.Subscribe(OnElementChanged);
		}

		internal void Disconnect()
		{
			InternalElementSelectionChangedEvent.Unsubscribe(OnInternalElementSelectionChanged);
			ElementEvent.Unsubscribe(OnElementChanged);
		}

		private static void OnInternalElementSelectionChanged(ElementSelectionChangedEventArgs args)
		{
			var view = (args as IElementSelectionChangedInternal).View;

			var viewerPane = FrameworkApplication.Panes.ActivePane as ViewerPaneViewModel;
			// The event's view is replaced by the active pane's view, so selection work always
			// targets the view the user is looking at.
			if (viewerPane?.GetActiveView() != view)
				view = viewerPane?.GetActiveView();

			var container = (args as IElementSelectionChangedInternal).Container;

			var layout = container as Layout;

			if (container == null)
				return;

			// Nothing was selected before and nothing is selected now, so there is no change to
			// report.
			if ((_lastSelectedElements == null || !_lastSelectedElements.Any()) && ((container as IElementContainerInternal).SelectedElementNames == null || !(container as IElementContainerInternal).SelectedElementNames.Any()))
				return;

			// Skips repeat notifications for the same container and element names; for a layout
			// the selected element parts must also match, and for a non-layout container the check
			// never passes.
			if (container == _lastContainer &&
				Util.IsEqual((object[])_lastSelectedElements, (container as IElementContainerInternal).SelectedElementNames) &&
				layout != null && ElementPart.IsEqual(_lastSelectedElementParts, layout.SelectedElementParts))
				return;

			UpdateSelection(view, container);

			// The GraphicsContainerSelectionChangedEvent is sent from layout view and then from view update. 
			// Suppress it in test mode, or else async tests fail due to timeouts!
			if (!FrameworkApplication.TestMode)
				ArcGIS.Desktop.Internal.Mapping.Utilities.NonAwaitScheduleUIThread(() =>
				{
					// Send the event to react on clicking on Dynamic Text/Map Frame/Legend      
					ElementEvent.Publish(new ElementEventArgs(ElementEventHint.SelectionChanged, container, container.GetSelectedElements().ToArray()));

				}, DispatcherPriority.Normal);
		}

		private static void OnElementChanged(ElementEventArgs args)
		{
			// Read once from the global selection, not from the event's container.
			var selectedTypeName = Element.GetSelectedTypeString(false, Utilities.ElementUtil.SelectedElements);
			switch (args?.Hint)
			{
				case ElementEventHint.PropertyChanged:
					// Only these element types depend on properties that can change their
					// selection display, so other property changes skip the refresh.
					if (selectedTypeName == "ArcGIS.Desktop.Layouts.MapFrame" ||
	selectedTypeName == "ArcGIS.Desktop.Layouts.Legend" ||
	selectedTypeName == "ArcGIS.Desktop.Layouts.ScaleBar" ||
	selectedTypeName == "ArcGIS.Desktop.Layouts.DualScaleBar")
						UpdateSelection(LayoutsModule.ActiveElementView, LayoutsModule.ActiveElementView?.ElementContainer);
					break;
				case ElementEventHint.StyleChanged:
					// Only scale bars need a refresh after a style change.
					if (selectedTypeName == "ArcGIS.Desktop.Layouts.ScaleBar" || selectedTypeName == "ArcGIS.Desktop.Layouts.DualScaleBar")
						UpdateSelection(LayoutsModule.ActiveElementView, LayoutsModule.ActiveElementView?.ElementContainer);
					break;
			}
		}

		private static void UpdateSelection(View view, IElementContainer container)
		{
			// Must run on the UI thread; the cached selection and pane lookups below are not
			// guarded for other threads.
			LayoutUtil.EnsureGUIThread(true);

			if (view == null || container == null)
				return;

			var viewPane = FrameworkApplication.Panes?.OfType<ViewerPaneViewModel>()
				?.FirstOrDefault(p => p.GetActiveView() == view);

			if (viewPane == null)
				return;

			var cacheLayout = container as Layout;

			// The cache is written before the view updates below so a selection event raised
			// during them is recognised as a repeat.
			_lastContainer = container;
			_lastSelectedElements = (container as IElementContainerInternal).SelectedElementNames;
			_lastSelectedElementParts = cacheLayout?.SelectedElementParts;

			var elements = ElementUtil.GetSelectedElements(container);

			// keep the list of subelements sync'd with the current selection, even if we don't handle the selection change (for example, if the same exact single element is selected).
			LayoutsModule.SubElements = Element.GetSelectedSubElements(container, elements);

			// go ahead and set the focus to the Graphics and Text tab based on this new selection
			Element.ActivateSelectedElementTab();

			// Determine the state of the elements based upon selection (and selection only!)
			// This should set the correct state in situations where we're applying a command 
			// that takes *state* into account and we didn't explictly select the rendered 
			// graphic (i.e. when doing a smart cut/copy/paste).
			Utilities.ElementUtil.SetElementState(viewPane);

			// Make sure report elements don't get colored as a reference and if they do 
			// we remove the elements that should not have a state. Let client app decide
			// which elements in their selection container should be colored as a 
			// reference that may be surrounded by report elements.
			ReportPaneViewModel.RemoveStateForReportElements(viewPane);

			// do the layout specific selection processing
			if (cacheLayout != null)
				cacheLayout.OnSelectionChanged();

			view.FireElementSelectionChanged(container);
		}

		internal static void ResetSelection(View view)
		{
			if (view?.ElementContainer == null)
				return;

			ArcGIS.Desktop.Internal.Mapping.Utilities.NonAwaitScheduleUIThread(() =>
			{
				// A null container forces the selection handler to run again later on the UI
				// thread.
				view.FireInternalElementSelectionChanged(null);
			}, DispatcherPriority.Normal);
		}

		internal static void ClearCachedSelection()
		{
			_lastContainer = null;
			_lastSelectedElements = null;
			_lastSelectedElementParts = null;
		}
	}

	internal class Updaters
	{
		internal static bool SuspendEvents { get; set; }

		private DynamicTextUpdater _dynamicTextUpdater = new DynamicTextUpdater();
		private MapMemberUpdater _layerUpdater = new MapMemberUpdater();
		private LegendUpdater _legendUpdater = new LegendUpdater();
		private ViewUpdater _viewUpdater = new ViewUpdater();
		private BookmarksUpdater _bookmarksUpdater = new BookmarksUpdater();
		private ElementSelectionUpdater _elementSelectionUpdater = new ElementSelectionUpdater();

		internal bool Connected { get; set; }

		/// <summary>
		/// Reconnecting first disconnects, so no handler is subscribed twice.
		/// </summary>
		internal void Connect()
		{
			// other plugins might call project.open to open a project at a different version
			if (Connected)
				Disconnect();

			Connected = true;

			_dynamicTextUpdater.Connect();
			_legendUpdater.Connect();
			_layerUpdater.Connect();

			_viewUpdater.Connect();
			_bookmarksUpdater.Connect();
			_elementSelectionUpdater.Connect();
		}

		internal void Disconnect()
		{
			// Disconnect is a no-op when not connected, so calling it twice is harmless.
			if (!Connected)
				return;

			Connected = false;

			_dynamicTextUpdater.Disconnect();
			_legendUpdater.Disconnect();
			_layerUpdater.Disconnect();

			_viewUpdater.Disconnect();
			_bookmarksUpdater.Disconnect();
			_elementSelectionUpdater.Disconnect();
		}
	}
}
