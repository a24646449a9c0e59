/*
 * Holds selection-change data: the modifier keys held at the time and a map from map member URI to
 * selected object IDs. The dictionary reference is stored as given.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls
{
	internal sealed class TimelineSelectionChangedRoutedEventArgs : RoutedEventArgs
	{
		public ModifierKeys Keys { get; }

		public Dictionary<string, List<long>> DictionaryMapMemberUri2OIDs { get; }

		public TimelineSelectionChangedRoutedEventArgs(RoutedEvent routedEvent, ModifierKeys keys, Dictionary<string, List<long>> mapMemberUri2Oids)
			: base(routedEvent)
		{
			Keys = keys;
			DictionaryMapMemberUri2OIDs = mapMemberUri2Oids;
		}
	}
}
