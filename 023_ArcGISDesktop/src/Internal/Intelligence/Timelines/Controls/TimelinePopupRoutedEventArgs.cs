/*
 * Holds popup data: a read-only map from layer URI to object ID lists. The reference passed in is
 * stored as given.
 */
using System.Collections.Generic;
using System.Windows;
namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls
{
	internal sealed class TimelinePopupRoutedEventArgs : RoutedEventArgs
	{
		public IReadOnlyDictionary<string, List<long>> LayerURI2OIDListDictionary { get; }

		public TimelinePopupRoutedEventArgs(RoutedEvent routedEvent, IReadOnlyDictionary<string, List<long>> layerURI2Oids)
			: base(routedEvent)
		{
			LayerURI2OIDListDictionary = layerURI2Oids;
		}
	}
}
