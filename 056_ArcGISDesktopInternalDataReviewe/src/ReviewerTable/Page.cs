using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerTable
{
	/// <summary>
	/// One page of a PagedList: the items from StartIndex to EndIndex, whether they are loaded or
	/// loading, and when they were last read, so that the list can free pages not read within
	/// Timeout milliseconds. The indexer takes the item's index in the list or in the page.
	/// </summary>
	internal class Page<T> where T : IListItem
	{
		private readonly List<T> _items = new List<T>();
		private DateTime _lastAccess = DateTime.Now;

		public Page(int startIndex, int endIndex, int number, long timeout)
		{
			StartIndex = startIndex;
			EndIndex = endIndex;
			Number = number;
			Timeout = timeout;
		}

		public int StartIndex { get; }

		public int EndIndex { get; }

		public int Number { get; }

		public long Timeout { get; set; }

		public bool Loading { get; set; }

		private bool _loaded;
		public bool Loaded
		{
			get { return _loaded; }
			set
			{
				_loaded = value;
				_lastAccess = DateTime.Now;
			}
		}

		public bool TimedOut => (DateTime.Now - _lastAccess).TotalMilliseconds > Timeout;

		public bool InUse => _items.Any(item => item != null && item.InUse);

		public int ItemCount => _items.Count;

		public T this[int index]
		{
			get
			{
				_lastAccess = DateTime.Now;
				return _items[index % (EndIndex - StartIndex + 1)];
			}
		}

		public void AddItem(T item)
		{
			_items.Add(item);
		}

		public void Clear()
		{
			_items.Clear();
			_loaded = false;
			Loading = false;
		}
	}
}
