/*
 * Argument types for the timeline's routed events, each a read-only carrier of the values set in
 * its constructor, with the event it belongs to handed to RoutedEventArgs.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
    internal sealed class TimelineSelectionChangedRoutedEventArgs : RoutedEventArgs
    {
        public ModifierKeys Keys { get; }
        /// <summary>
        /// Maps each map member to the object IDs selected in it; Keys holds the modifier keys that
        /// came with the selection.
        /// </summary>
        public Dictionary<MapMember, List<long>> DictionaryMapMember2OIDs { get; }

        public TimelineSelectionChangedRoutedEventArgs(RoutedEvent routedEvent, ModifierKeys keys, Dictionary<MapMember, List<long>> mm2oids) : base(routedEvent)
        {
            Keys = keys;
            DictionaryMapMember2OIDs = mm2oids;
        }
    }

    internal sealed class TimelinePanRoutedEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Carries the pan offset together with the control's width and height at that moment.
        /// </summary>
        public Point PointDelta { get; }
        public double ControlWidth { get; }
        public double ControlHeight { get; }

        public TimelinePanRoutedEventArgs(RoutedEvent routedEvent, Point delta, double width, double height) : base(routedEvent)
        {
            PointDelta = delta;
            ControlWidth = width;
            ControlHeight = height;
        }
    }

    internal sealed class TimelinePopupRoutedEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Keys are layer URIs, each mapped to a list of object IDs.
        /// </summary>
        public IReadOnlyDictionary<string, List<long>> LayerURI2OIDListDictionary { get; }

        public TimelinePopupRoutedEventArgs(RoutedEvent routedEvent, IReadOnlyDictionary<string, List<long>> layerURI2oids) : base(routedEvent)
        {
            LayerURI2OIDListDictionary = layerURI2oids;
        }
    }

    internal sealed class TimelineZoomRoutedEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Gives the zoom rectangle's start point and width along with the parent control's width.
        /// </summary>
        public Point StartPoint { get; }
        public double ZoomWidth { get; }
        public double ParentControlWidth { get; }

        public TimelineZoomRoutedEventArgs(RoutedEvent routedEvent, Point startPoint, double width, double parentWidth) : base(routedEvent)
        {
            StartPoint = startPoint;
            ZoomWidth = width;
            ParentControlWidth = parentWidth;
        }
    }
}
