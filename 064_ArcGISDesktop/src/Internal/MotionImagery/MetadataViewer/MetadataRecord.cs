/*
 * Holds rows of key/value metadata that notify on changes, plus a collection that maps each key to
 * its row position. Setting an existing key updates its row in place instead of adding a
 * duplicate, and clearing resets both the rows and the map.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.MotionImagery.MetadataViewer
{
	internal partial class MetadataRecord : PropertyChangedBase
	{
		private string _value;

		public MetadataRecord(string key, string value)
		{
			Key = key;
			Value = value;
		}

		public string Key { get; private init; }

		public string Value { get => _value; set => SetProperty(ref _value, value); }

		internal bool Search(string query)
		{
			// The match ignores case under the current culture and succeeds if either the key or
			// the value contains the query; a blank key or value never matches.
			return (!string.IsNullOrWhiteSpace(Key) && Key.Contains(query, System.StringComparison.CurrentCultureIgnoreCase)) ||
				(!string.IsNullOrWhiteSpace(Value) && Value.Contains(query, System.StringComparison.CurrentCultureIgnoreCase));
		}
	}

	internal class MetadataRecords : ObservableCollection<MetadataRecord>
	{
		/// <summary>
		/// Maps each key to its row index. The index is taken from Count at insertion, so it stays
		/// right only while rows are appended at the end.
		/// </summary>
		private readonly Dictionary<string, int> _indexes = new Dictionary<string, int>();

		public string this[string key]
		{
			get
			{
				if (_indexes.TryGetValue(key, out int i))
				{
					try
					{
						return this[i].Value;
					}
					catch
					{
					}
				}
				// An unknown key, or a stale index that throws, reads as an empty string rather
				// than null.
				return string.Empty;
			}
			set
			{
				try
				{
					if (_indexes.TryGetValue(key, out int i))
					{
						this[i].Value = value;
						return;
					}
				}
				catch
				{
				}
				// Count before Add is the position Add will give the row. For example, with two
				// rows, a new key gets index 2.
				_indexes.Add(key, Count);
				Add(new MetadataRecord(key, value));
			}
		}

		/// <summary>
		/// Clearing the map here keeps it in step with the rows, so keys added after a Clear start
		/// again at index 0.
		/// </summary>
		protected override void ClearItems()
		{
			_indexes.Clear();
			base.ClearItems();
		}
	}
}
