using System.Collections.Generic;
using System.Windows.Input;
using ArcGIS.Core.Events;
// Modules is a class, not a namespace: its members are imported statically.
using static ArcGIS.Desktop.Intelligence.Common.Modules;
using ArcGIS.Desktop.Internal.Intelligence.Events;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Models;
using ArcGIS.Desktop.Mapping;
using TimeRange = ArcGIS.Desktop.Internal.Intelligence.Timelines.Models.TimeRange;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Events
{
	internal sealed class TimelineSelectionChangedEventArgs : EventBase
	{
		/// <summary>
		/// Selected object IDs are keyed by map member URI. SenderTimelineURI lets a timeline
		/// ignore selections it raised itself.
		/// </summary>
		public TimelineSelectionChangedEventArgs(string mapURI, Dictionary<string, List<long>> dictionaryMapMemberUri2OiDs,
			ModifierKeys keys, string senderTimelineURI, Dictionary<string, HashSet<TimeRange>> timeRanges)
		{
			TimeRanges = timeRanges;
			SenderTimelineURI = senderTimelineURI;
			MapURI = mapURI;
			DictionaryMapMember2OIDs = dictionaryMapMemberUri2OiDs;
			Keys = keys;
		}

		/// <summary>
		/// Time ranges of the selection, keyed the same way as the object IDs.
		/// </summary>
		public Dictionary<string, HashSet<TimeRange>> TimeRanges { get; }

		public string SenderTimelineURI { get; }

		public string MapURI { get; }

		///<summary>
		///Key = MapMember URI
		///<para>Value = List of ObjectID</para>
		///</summary>
		public Dictionary<string, List<long>> DictionaryMapMember2OIDs { get; }

		public ModifierKeys Keys { get; }

		///<summary>
		///Key = MapMember
		///Value = List of ObjectID
		///</summary>
		internal Dictionary<MapMember, List<long>> GetDictionaryWithMapMemberObjectAsKey()
		{
			// Resolves each URI to its MapMember. Dictionary.Add throws if two URIs resolve to the
			// same member, so keys must stay distinct.
			var dictionaryMapMemberObject2OiDs = new Dictionary<MapMember, List<long>>();
			foreach (var keyValuePair in DictionaryMapMember2OIDs)
			{
				var mapMember = InternalMappingModule.GetMapMember(keyValuePair.Key);
				dictionaryMapMemberObject2OiDs.Add(mapMember, keyValuePair.Value);
			}
			return dictionaryMapMemberObject2OiDs;
		}
	}

	/// <summary>
	/// Use this event to listen for timeline map selection changes made by user
	/// </summary>
	internal sealed class TimelineSelectionChangedEvent : GenericAsyncBaseEvent<TimelineSelectionChangedEvent, TimelineSelectionChangedEventArgs>
	{
	}

	/// <summary>
	/// Raised synchronously with the same arguments while a selection is in progress.
	/// </summary>
	internal sealed class TimelineSelectionChangingEvent : GenericBaseEvent<TimelineSelectionChangingEvent, TimelineSelectionChangedEventArgs>
	{
	}

	/// <summary>
	/// Raised synchronously once the selection has finished.
	/// </summary>
	internal sealed class TimelineSelectionCompletedEvent : GenericBaseEvent<TimelineSelectionCompletedEvent, TimelineSelectionChangedEventArgs>
	{
	}
}
