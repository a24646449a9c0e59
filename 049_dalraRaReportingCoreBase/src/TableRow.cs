/*
 * Defines a table row whose Height defaults to 300 and is coerced to at least 60, plus an
 * IsSuppressed flag that defaults to false. A height change passes the owning table's Section to
 * Section.CoerceHeight.
 */
using System;

namespace dalraRa.ReportingCoreBase
{
	public class TableRow : ReportElement
	{
		private const int minHeight = 60;

		public static readonly ReportProperty HeightProperty;

		public static readonly ReportProperty IsSuppressedProperty;

		static TableRow()
		{
			Type ownerType = typeof(TableRow);
			HeightProperty = ReportProperty.Register("Height", typeof(int), ownerType, 300, 
				OnHeightChanged, CoerceHeight);
			IsSuppressedProperty = ReportProperty.Register("IsSuppressed", typeof(bool), ownerType, false);
		}

		public int Height
		{
			get
			{
				return (int)GetValue(HeightProperty);
			}
			set
			{
				SetValue(HeightProperty, value);
			}
		}

		private static object CoerceHeight(ReportElement sender, object baseValue)
		{
			if (baseValue == null)
				return minHeight;

			if ((int)baseValue < minHeight)
				return minHeight;

			return baseValue;
		}

		private static void OnHeightChanged(ReportElement sender)
		{
			TableRow row = sender as TableRow;

			// A row has no Table until the row collection assigns it on insert, so a row outside a
			// table skips the section update.
			if (row == null || row.Table == null)
				return;

			Section.CoerceHeight(row.Table.Section);
		}

		public bool IsSuppressed
		{
			get
			{
				return (bool)GetValue(IsSuppressedProperty);
			}
			set
			{
				SetValue(IsSuppressedProperty, value);
			}
		}

		public Table Table { get; internal set; }
	}
}
