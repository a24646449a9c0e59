/*
 * A WPF Border for the timeline that declares four bubbling routed events (selection change, pan,
 * zoom tool, show popup) and switches its mouse behaviors to follow the timeline tool. Its
 * constructor subscribes to TimelineToolChangedEvent. Each notification is filtered to the view
 * model bound as this border's DataContext, and the mouse mode then turns on at most one of the
 * bounding-box selection, pan or bounding-box zoom behaviors, turning the others off.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Intelligence.Configuration.Behaviors;
using ArcGIS.Desktop.Intelligence.Configuration.Enums;
using ArcGIS.Desktop.Intelligence.Configuration.Events;
using ArcGIS.Desktop.Intelligence.Configuration.Interfaces.Timeline;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
    internal class TimelineBorder : Border
    {
        #region Events

        #region OnSelectionChanged

        /// <summary>
        /// Bubbling carries the event from this border up to its ancestors, so an enclosing view
        /// can handle it.
        /// </summary>
        public static readonly RoutedEvent OnSelectionChangedEvent =
            EventManager.RegisterRoutedEvent("OnSelectionChanged", RoutingStrategy.Bubble, typeof(TimelineSelectionChangedEventHandler), typeof(TimelineBorder));

        public delegate void TimelineSelectionChangedEventHandler(object sender, TimelineSelectionChangedRoutedEventArgs e);

        /// <summary>
        /// Handlers are stored through AddHandler and RemoveHandler under the registered routed
        /// event rather than in a delegate field, as with each event in this class.
        /// </summary>
        public event RoutedEventHandler OnSelectionChanged
        {
            add => AddHandler(OnSelectionChangedEvent, value);
            remove => RemoveHandler(OnSelectionChangedEvent, value);
        }

        #endregion OnSelectionChanged

        #region OnPan

        public static readonly RoutedEvent OnPanEvent =
            EventManager.RegisterRoutedEvent("OnPan", RoutingStrategy.Bubble, typeof(TimelinePanEventHandler), typeof(TimelineBorder));

        public delegate void TimelinePanEventHandler(object sender, TimelinePanRoutedEventArgs e);

        public event TimelinePanEventHandler OnPan
        {
            add => AddHandler(OnPanEvent, value);
            remove => RemoveHandler(OnPanEvent, value);
        }

        #endregion OnPan

        #region OnZoomTool

        public static readonly RoutedEvent OnZoomToolEvent =
            EventManager.RegisterRoutedEvent("OnZoomTool", RoutingStrategy.Bubble, typeof(TimelineZoomToolEventHandler), typeof(TimelineBorder));

        public delegate void TimelineZoomToolEventHandler(object sender, TimelineZoomRoutedEventArgs e);

        public event TimelineZoomToolEventHandler OnZoomTool
        {
            add => AddHandler(OnZoomToolEvent, value);
            remove => RemoveHandler(OnZoomToolEvent, value);
        }

        #endregion OnZoomTool

        #region OnShowPopup

        public static readonly RoutedEvent OnShowPopupEvent =
            EventManager.RegisterRoutedEvent("OnShowPopup", RoutingStrategy.Bubble, typeof(TimelineShowPopupEventHandler), typeof(TimelineBorder));

        public delegate void TimelineShowPopupEventHandler(object sender, TimelinePopupRoutedEventArgs e);

        public event TimelineShowPopupEventHandler OnShowPopup
        {
            add => AddHandler(OnShowPopupEvent, value);
            remove => RemoveHandler(OnShowPopupEvent, value);
        }

        #endregion OnShowPopup

        #endregion Events

        public TimelineBorder()
        {
            // Every TimelineBorder receives every tool-change notification; the handler below
            // decides which ones apply to it.
            TimelineToolChangedEvent.Subscribe(OnTimelineToolChangedEvent);
        }

        private void OnTimelineToolChangedEvent(TimelineToolChangedEventArgs obj)
        {
            ITimelineControlViewModel viewModel = obj?.TimelineMapPaneViewModel?.TimelineControlViewModel;

            if (viewModel == null) return;

            // With several timeline panes, this check keeps a tool change in one pane from
            // altering the behaviors of another pane's border.
            if (viewModel != DataContext) return;

            // Each setter gets true only when the mode equals its own value, so Pan mode enables
            // panning and disables both selection and zoom.
            ItemsControlBoundingBoxSelectionBehavior.SetBoundingBoxSelectionEnabled(this, viewModel.MouseMode.Equals(TimelineMouseMode.Select));
            TimelineBorderPanBehavior.SetPanEnabled(this, viewModel.MouseMode.Equals(TimelineMouseMode.Pan));
            TimelineZoomToolBehavior.SetBoundingBoxZoomEnabled(this, viewModel.MouseMode.Equals(TimelineMouseMode.Zoom));
        }
    }
}
