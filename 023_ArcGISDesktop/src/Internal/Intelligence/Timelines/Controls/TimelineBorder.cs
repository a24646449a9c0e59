/*
 * A timeline's host border: it exposes four bubbling routed events for selection, pan, zoom and
 * popups, and keeps its mouse behaviors in step with the pane's tool. The constructor subscribes
 * to tool-changed events. Each event updates this border only when the event's pane view model is
 * the same object as the border's DataContext, and then turns on the selection, pan or zoom
 * behavior that matches the mouse mode. Callers use GetVisibleChildSelectableBorders to collect
 * the SelectableBorder elements that currently show items, and the view type decides which part of
 * the visual tree is searched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using QuaneniaSoftware.Windows.Controls.Grids;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.Configuration.Helpers;
using TimelineBorderPanBehavior = ArcGIS.Desktop.Intelligence.Configuration.Behaviors.TimelineBorderPanBehavior;
using TimelineZoomToolBehavior = ArcGIS.Desktop.Intelligence.Configuration.Behaviors.TimelineZoomToolBehavior;
using ArcGIS.Desktop.Internal.Intelligence.Events;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Behaviors;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Enums;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Events;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels;
namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls
{
	internal sealed class TimelineBorder : Border
	{
		public delegate void TimelinePanEventHandler(object sender, TimelinePanRoutedEventArgs e);

		public delegate void TimelineSelectionChangedEventHandler(object sender, TimelineSelectionChangedRoutedEventArgs e);

		public delegate void TimelineShowPopupEventHandler(object sender, TimelinePopupRoutedEventArgs e);

		public delegate void TimelineZoomToolEventHandler(object sender, TimelineZoomRoutedEventArgs e);

		/// <summary>
		/// Bubble routing lets handlers on ancestor elements receive these events as well as the
		/// border itself.
		/// </summary>
		public static readonly RoutedEvent OnSelectionChangedEvent = EventManager.RegisterRoutedEvent("OnSelectionChanged", RoutingStrategy.Bubble, typeof(TimelineSelectionChangedEventHandler), typeof(TimelineBorder));

		public static readonly RoutedEvent OnPanEvent = EventManager.RegisterRoutedEvent("OnPan", RoutingStrategy.Bubble, typeof(TimelinePanEventHandler), typeof(TimelineBorder));

		public static readonly RoutedEvent OnZoomToolEvent = EventManager.RegisterRoutedEvent("OnZoomTool", RoutingStrategy.Bubble, typeof(TimelineZoomToolEventHandler), typeof(TimelineBorder));

		public static readonly RoutedEvent OnShowPopupEvent = EventManager.RegisterRoutedEvent("OnShowPopup", RoutingStrategy.Bubble, typeof(TimelineShowPopupEventHandler), typeof(TimelineBorder));

		/// <summary>
		/// The add and remove accessors store handlers in the element's routed-event table, so
		/// raising the registered event reaches them.
		/// </summary>
		public event RoutedEventHandler OnSelectionChanged
		{
			add
			{
				AddHandler(OnSelectionChangedEvent, value);
			}
			remove
			{
				RemoveHandler(OnSelectionChangedEvent, value);
			}
		}

		public event TimelinePanEventHandler OnPan
		{
			add
			{
				AddHandler(OnPanEvent, value);
			}
			remove
			{
				RemoveHandler(OnPanEvent, value);
			}
		}

		public event TimelineZoomToolEventHandler OnZoomTool
		{
			add
			{
				AddHandler(OnZoomToolEvent, value);
			}
			remove
			{
				RemoveHandler(OnZoomToolEvent, value);
			}
		}

		public event TimelineShowPopupEventHandler OnShowPopup
		{
			add
			{
				AddHandler(OnShowPopupEvent, value);
			}
			remove
			{
				RemoveHandler(OnShowPopupEvent, value);
			}
		}

		public TimelineBorder()
		{
			// The subscription is made for every border at construction, so the handler itself
			// must filter out events meant for other panes.
			GenericBaseEvent<TimelineToolChangedEvent, TimelineToolChangedEventArgs>.Subscribe(OnTimelineToolChangedEvent, false);
		}

		private void OnTimelineToolChangedEvent(TimelineToolChangedEventArgs obj)
		{
			TimelineMapPaneViewModel timelineMapPaneViewModel = obj?.TimelineMapPaneViewModel;
			// The reference comparison with DataContext makes sure only the border bound to the
			// changed pane reacts. A null argument or null pane is ignored.
			if (timelineMapPaneViewModel != null && (object)timelineMapPaneViewModel == base.DataContext)
			{
				// Each of the three behaviors is set from its own comparison, so at most one is
				// enabled. A mouse mode other than Select, Pan or Zoom turns all three off.
				ItemsControlBoundingBoxSelectionBehavior.SetBoundingBoxSelectionEnabled(this, timelineMapPaneViewModel.MouseMode.Equals(TimelineMouseMode.Select));
				TimelineBorderPanBehavior.SetPanEnabled(this, timelineMapPaneViewModel.MouseMode.Equals(TimelineMouseMode.Pan));
				TimelineZoomToolBehavior.SetBoundingBoxZoomEnabled(this, timelineMapPaneViewModel.MouseMode.Equals(TimelineMouseMode.Zoom));
			}
		}

		/// <summary>
		/// Gives an empty sequence when DataContext is not a timeline pane view model. The Swimlane
		/// result is built with deferred LINQ, so the tree is read when the caller enumerates it.
		/// </summary>
		internal IEnumerable<SelectableBorder> GetVisibleChildSelectableBorders()
		{
			if (!(base.DataContext is TimelineMapPaneViewModel timelineMapPaneViewModel))
			{
				return Array.Empty<SelectableBorder>();
			}
			switch (timelineMapPaneViewModel.ViewType)
			{
			case TimelineViewType.Swimlane:
			{
				// Only the first TreeListView found below the border is used. With none, the item
				// sequence falls back to empty.
				TreeListView treeListView = this.FindVisualChildren<TreeListView>().FirstOrDefault();
				// Take keeps only as many TreeListViewItems as the list has top-level items, in
				// the order the visual search returns them. With 3 items, only the first 3
				// containers found are used, and any further nested containers are ignored.
				IEnumerable<TreeListViewItem> treeListViewItems = ((treeListView != null) ? treeListView.FindVisualChildren<TreeListViewItem>().Take(treeListView.Items.Count) : null) ?? Array.Empty<TreeListViewItem>();
				return treeListViewItems.Select(delegate(TreeListViewItem treeListViewItem)
				{
					IEnumerable<ContentControl> contentControls = treeListViewItem.FindVisualChildren<ContentControl>();
					Func<ContentControl, bool> predicate;
					object content = treeListViewItem.Content;
					if (content is TimelineSwimlaneViewModel)
					{
						// A swimlane row counts only the leftover-lane or all-temporal-items
						// template, and only while that control is Visible, so a hidden template
						// gives no borders.
						predicate = (ContentControl swimlaneContentControl) => (string.Equals(swimlaneContentControl.Name, "SwimlaneDataTemplateLeftOverLane") || string.Equals(swimlaneContentControl.Name, "SwimlaneDataTemplateAllTemporalItems")) && swimlaneContentControl.Visibility == Visibility.Visible;
					}
					else if (content is TimelineLayerViewModel)
					{
						// For a layer row, the layer template's content control is used whatever
						// its visibility.
						predicate = (ContentControl layerContentControl) => string.Equals(layerContentControl.Name, "TimelineLayerDataTemplateContentControl");
					}
					else
					{
						// Rows with other content match no control.
						predicate = (ContentControl _) => false;
					}
					return contentControls.FirstOrDefault(predicate);
				}).SelectMany((ContentControl visibleContentControl) => visibleContentControl.FindVisualChildren<SelectableBorder>());
			}
			case TimelineViewType.Slider:
				// Slider view has no row filtering, so every SelectableBorder below the border is
				// returned.
				return this.FindVisualChildren<SelectableBorder>();
			default:
				return Array.Empty<SelectableBorder>();
			}
		}
	}
}
