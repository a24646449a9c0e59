using ArcGIS.Desktop.Internal.Intelligence.Models;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Enums;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Models
{
	/// <summary>
	/// Summary entry for many features in one time span; record ids are grouped per map member uri,
	/// each group carrying its own selectable flag.
	/// </summary>
	internal sealed class SummaryTemporalItem : TemporalItem
	{
		/* Holds the ItemCount */
		private int _itemCount;

		/* Holds a dictionary of { Member Uri -> (IsSelectable/DisplayMember property, { hash of OIDs }) ) */
		private Dictionary<string, (bool, HashSet<long>)> _mapMemberUri2Oids;

		/// <summary>
		/// Constructs a SummaryTemporalItem
		/// </summary>
		public SummaryTemporalItem(TimeRange timeRange, List<(string, long)> temporalItemIDs)
		{
			ItemStartDateTime = timeRange.Start;
			ItemEndDateTime = timeRange.End;
			IsFilteredBy = TimelineFilteredByEnum.None;
			IsSelected = false;
			Name = "";
			FilterValue = null;
			// ItemCount is the raw count of pairs passed in, so duplicate (uri, oid) pairs are
			// counted here even though the hash sets below drop them.
			ItemCount = temporalItemIDs.Count;

			foreach ((string, long) item in temporalItemIDs)
			{
				// The tuple is a copy but its HashSet is shared, so adding to dictValue.Item2
				// updates the stored set without reassigning the entry.
				if (MapMemberUri2Oids.TryGetValue(item.Item1, out (bool, HashSet<long>) dictValue))
				{
					dictValue.Item2.Add(item.Item2);
				}
				else
				{
					// New map members start non-selectable; only SetSelectable turns them on.
					MapMemberUri2Oids.Add(item.Item1, (false, new HashSet<long>() { item.Item2 }));
				}
			}

			ViewboxWidth = 4;
		}

		public int ItemCount
		{
			get => _itemCount;
			set => SetProperty(ref _itemCount, value);
		}

		public Dictionary<string, (bool, HashSet<long>)> MapMemberUri2Oids => _mapMemberUri2Oids ?? (_mapMemberUri2Oids = new Dictionary<string, (bool, HashSet<long>)>());

		public override bool HasSelectableItems => MapMemberUri2Oids.Values.Any(p => p.Item1);

		/// <summary>
		/// Sets (isSelectable) whether the associated map member is eligible to be selected or not
		/// </summary>
		/// <param name="mapMemberUri"></param>
		/// <param name="isSelectable"></param>
		public override void SetSelectable(string mapMemberUri, bool isSelectable)
		{
			base.SetSelectable(mapMemberUri, isSelectable);

			//Set associated map member
			//dictionary contains it
			if (!MapMemberUri2Oids.TryGetValue(mapMemberUri, out (bool, HashSet<long>) existingDictionaryValue)) { return; } //do nothing

			//Map Member is already in the dictionary
			HashSet<long> oidset = existingDictionaryValue.Item2;
			// Value tuples are copied out of the dictionary, so the entry must be replaced to
			// change the flag; the oid set is reused.
			MapMemberUri2Oids[mapMemberUri] = (isSelectable, oidset);
			//no reset of selected
		}

		/// <summary>
		/// Sets whether the associated map members are eligible to be selected or not
		/// </summary>
		/// <param name="mapMemberUris"></param>
		/// <param name="isSelectable"></param>
		public void SetSelectable(ICollection<string> mapMemberUris, bool isSelectable)
		{
			foreach (string mapMemberUri in mapMemberUris)
			{
				SetSelectable(mapMemberUri, isSelectable);
			}
		}

		/// <summary>
		/// Sets this SummaryTemporalItem (IsSelected) if the specified mapmember-OID hash set intersects with the associated map member's oid hash set
		/// NOTE:  doesn't consider whether the MapMembers are selectable or not
		/// </summary>
		/// <param name="selectionSetItem"></param>
		public override void SetSelected(MapMemberUriOidSet selectionSetItem)
		{
			//No intersection due to different underlying features
			if (!MapMemberUri2Oids.ContainsKey(selectionSetItem.MapMemberUri)) { return; }
			// Selectability is not checked here, and a miss never clears IsSelected, so several
			// selection sets can be applied in turn.
			if (ExtensionsForSummaryTemporalItem.Intersect(this, new MapMemberUriOidSet(selectionSetItem.MapMemberUri, selectionSetItem.OIDs)))
			{
				IsSelected = true;
			}
		}

		/// <summary>
		/// Method that is called when the Calendar view is setting (IsSelected) property for selected Items in a TimeRange using (dictURi2TimeRanges)
		/// </summary>
		/// <param name="dictURI2TimeRanges"></param>
		/// <param name="honorURIs">should timeranges for non-selectable (map members) be ignored or not</param>
		/// <param name="clearSelectionFirst">should previous selection statuses be cleared</param>
		public void SetSelected(Dictionary<string, HashSet<TimeRange>> dictURI2TimeRanges, bool honorURIs, bool clearSelectionFirst = true)
		{
			Dictionary<string, HashSet<TimeRange>>.ValueCollection dictValues;
			if (honorURIs)
			{
				// With honorURIs, time ranges for map members not held by this item are dropped
				// before the overlap test.
				dictValues = dictURI2TimeRanges.Where(p => MapMemberUri2Oids.Keys.Any(m => m.Equals(p.Key)))
					.ToDictionary(d => d.Key, d => d.Value)
					.Values;
			}
			else
			{
				dictValues = dictURI2TimeRanges.Values;
			}

			// With clearSelectionFirst false, a miss leaves any earlier selection in place.
			if (clearSelectionFirst) { IsSelected = false; }
			//selectability was set earlier based ont he same functionality used in oidset/dictOIDs

			if (dictValues.Any(p => p.Any(x => x.Intersects(this.ItemTimeRange))))
			{
				IsSelected = true;
			}
		}

		public override Dictionary<string, HashSet<long>> GetSelectableAsDictionary()
		{
			Dictionary<string, HashSet<long>> ret = new Dictionary<string, HashSet<long>>();
			foreach (string key in MapMemberUri2Oids.Keys)
			{
				(bool, HashSet<long>) val = MapMemberUri2Oids[key];
				bool isMapMemberSelectable = val.Item1;
				HashSet<long> oids = val.Item2;
				if (isMapMemberSelectable)
				{
					// Returns copies so callers can change the sets without altering this item's
					// record ids.
					HashSet<long> oidsCopy = new HashSet<long>();
					foreach (long oid in oids) { oidsCopy.Add(oid); }
					ret.Add(key, oidsCopy);
				}
			}
			return ret;
		}

		internal HashSet<(string, long)> GetFlattenedMapMemberToOIDList()
		{
			HashSet<(string, long)> ret = new HashSet<(string, long)>();
			foreach (KeyValuePair<string, (bool, HashSet<long>)> kvp in MapMemberUri2Oids)
			{
				foreach (long oid in kvp.Value.Item2)
				{
					ret.Add((kvp.Key, oid));
				}
				//Account for the non-tabular map member
				ret.Add((kvp.Key, -1));
			}
			return ret;
		}

		/// <summary>
		/// Indicates whether this SummaryTemporalItem intersects a specified MapMemberOIDsPair or not
		/// </summary>
		/// <param name="mapMemberUriOidSet"></param>
		/// <returns></returns>
		public override bool Intersects(MapMemberUriOidSet mapMemberUriOidSet)
		{
			return ExtensionsForSummaryTemporalItem.Intersect(this, mapMemberUriOidSet);
		}

		/// <summary>
		/// Returns the timeranges for all the map member/OIDs regardless of whether they are selectable or not
		/// </summary>
		/// <returns></returns>
		public override Dictionary<string, HashSet<TimeRange>> GetTimeRanges()
		{
			// Every map member, selectable or not, maps to this item's single time range.
			return MapMemberUri2Oids.Keys.ToDictionary(mapMember => mapMember, _ => new HashSet<TimeRange>() { ItemTimeRange });
		}
	}
}
