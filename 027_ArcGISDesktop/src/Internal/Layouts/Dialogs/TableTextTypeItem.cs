/*
 * A list entry for a table text type that is ordered, compared and hashed by Caption alone, so two
 * items with the same caption but different types count as equal.
 */
using System;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Layouts.Dialogs
{
	internal class TableTextTypeItem : ViewModelBase, IComparable
	{
		public string Caption { get; private set; }

		public string Tip { get; private set; }

		public string TableTextType { get; private set; }

		public TableTextTypeItem(string caption, string tip, string type)
		{
			Caption = caption;
			Tip = tip;
			TableTextType = type;
		}

		public int CompareTo(object o)
		{
			// Null or any other type compares as greater than this item, so Equals returns false
			// for them.
			if (!(o is TableTextTypeItem tableTextTypeItem))
			{
				return 1;
			}
			return Caption.CompareTo(tableTextTypeItem.Caption);
		}

		public override bool Equals(object obj)
		{
			return CompareTo(obj) == 0;
		}

		public override int GetHashCode()
		{
			return Caption.GetHashCode();
		}
	}
}
