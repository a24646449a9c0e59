/*
 * A sortable list entry ordered by Field when it has one and by Alias otherwise; Equals reuses
 * CompareTo, and the hash uses the same Field-or-Alias key.
 */
using System;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Layouts.Dialogs
{
	internal class TableTextSortItem : ViewModelBase, IComparable
	{
		public string Alias { get; private set; }

		public string Field { get; private set; }

		public TableTextSortItem(string alias, string field = null)
		{
			Alias = alias;
			Field = field;
		}

		public int CompareTo(object o)
		{
			// Null or any other type compares as greater than this item, so Equals returns false
			// for them.
			if (!(o is TableTextSortItem tableTextSortItem))
			{
				return 1;
			}
			// The key depends on this item's Field alone: an item whose Field is null compares by
			// Alias even when the other item has a Field.
			if (Field == null)
			{
				return Alias.CompareTo(tableTextSortItem.Alias);
			}
			return Field.CompareTo(tableTextSortItem.Field);
		}

		public override bool Equals(object obj)
		{
			return CompareTo(obj) == 0;
		}

		public override int GetHashCode()
		{
			return (Field ?? Alias).GetHashCode();
		}
	}
}
