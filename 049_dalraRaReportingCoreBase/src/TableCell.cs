/*
 * A table cell whose style, content and placement are registered report properties. Index and span
 * setters are internal and their properties are NeverCopy. Size and LeftUpperPoint add up row
 * heights and column widths of the parent Table. When a copyable property changes on a cell in a
 * non-fixed column of a MultiRing table, OnPropertyChanged writes the new local value into the
 * same row of every other column the table groups with it. A per-cell flag stops those writes from
 * spreading again.
 */
using System;
using System.Drawing;

namespace dalraRa.ReportingCoreBase
{
	public class TableCell : StyledElement
	{
		public static readonly ReportProperty AlignProperty;
		public static readonly ReportProperty AutoSuppressProperty;
		public static readonly ReportProperty ColumnHeaderProperty;
		public static readonly ReportProperty ColumnIndexProperty;
		public static readonly ReportProperty ColumnSpanProperty;
		public static readonly ReportProperty ContentProperty;
		public static readonly ReportProperty IndentProperty;
		public static readonly ReportProperty NameProperty;
		public static readonly ReportProperty RowHeaderProperty;
		public static readonly ReportProperty RowIndexProperty;
		public static readonly ReportProperty RowSpanProperty;
		public static readonly ReportProperty VAlignProperty;

		/// <summary>
		/// This is true only while another cell's ring propagation is writing into this cell. It
		/// makes OnPropertyChanged return before propagating a second time.
		/// </summary>
		private bool updatingDependents;

		static TableCell()
		{
			Type owner = typeof(TableCell);
			AlignProperty = ReportProperty.Register(
				"Align", typeof(TextAlignment), owner, TextAlignment.Left, PropertyOptions.Inherits);
			AutoSuppressProperty = ReportProperty.Register(
				"AutoSuppress", typeof(Boolean), owner, Boxes.False);
			ColumnHeaderProperty = ReportProperty.Register(
				"ColumnHeader", typeof(String), owner, null);
			ColumnIndexProperty = ReportProperty.Register(
				"ColumnIndex", typeof(Int32), owner, 0, PropertyOptions.NeverCopy);
			ColumnSpanProperty = ReportProperty.Register(
				"ColumnSpan", typeof(Int32), owner, 1, PropertyOptions.NeverCopy);
			ContentProperty = ReportProperty.Register(
				"Content", typeof(Content), owner, null, PropertyOptions.Child);
			IndentProperty = ReportProperty.Register(
				"Indent", typeof(Int32), owner, 0);
			NameProperty = ReportProperty.Register(
				"Name", typeof(String), owner, null);
			RowHeaderProperty = ReportProperty.Register(
				"RowHeader", typeof(String), owner, null);
			RowIndexProperty = ReportProperty.Register(
				"RowIndex", typeof(Int32), owner, 0, PropertyOptions.NeverCopy);
			RowSpanProperty = ReportProperty.Register(
				"RowSpan", typeof(Int32), owner, 1, PropertyOptions.NeverCopy);
			VAlignProperty = ReportProperty.Register(
				"VAlign", typeof(VerticalAlignment), owner, VerticalAlignment.Top);
		}

		public TextAlignment Align
		{
			get { return (TextAlignment)GetValue(AlignProperty); }
			set { SetValue(AlignProperty, value); }
		}

		public Boolean AutoSuppress
		{
			get { return (Boolean)GetValue(AutoSuppressProperty); }
			set { SetValue(AutoSuppressProperty, Boxes.Box(value)); }
		}

		public String ColumnHeader
		{
			get { return (String)GetValue(ColumnHeaderProperty); }
			set { SetValue(ColumnHeaderProperty, value); }
		}

		public Int32 ColumnIndex
		{
			get { return (Int32)GetValue(ColumnIndexProperty); }
			internal set { SetValue(ColumnIndexProperty, value); }
		}

		public Int32 ColumnSpan
		{
			get { return (Int32)GetValue(ColumnSpanProperty); }
			internal set { SetValue(ColumnSpanProperty, value); }
		}

		public Content Content
		{
			get { return (Content)GetValue(ContentProperty); }
			set { SetValue(ContentProperty, value); }
		}

		public Int32 Indent
		{
			get { return (Int32)GetValue(IndentProperty); }
			set { SetValue(IndentProperty, value); }
		}

		public String Name
		{
			get { return (String)GetValue(NameProperty); }
			set { SetValue(NameProperty, value); }
		}

		public String RowHeader
		{
			get { return (String)GetValue(RowHeaderProperty); }
			set { SetValue(RowHeaderProperty, value); }
		}

		public Int32 RowIndex
		{
			get { return (Int32)GetValue(RowIndexProperty); }
			internal set { SetValue(RowIndexProperty, value); }
		}

		public Int32 RowSpan
		{
			get { return (Int32)GetValue(RowSpanProperty); }
			internal set { SetValue(RowSpanProperty, value); }
		}

		public Size Size
		{
			get
			{
				Size size = new Size();
				Int32 columnIndex = ColumnIndex;
				Int32 rowIndex = RowIndex;
				Table table = Table;
				// The size is measured from the primary cell of the merged block that covers this
				// cell, so every cell in a merge reports the whole block. Example: a primary cell
				// at row 2 with RowSpan 2, over rows of height 20 and 30, gives a Height of 50.
				table.GetMergePrimary(columnIndex, rowIndex, out columnIndex, out rowIndex);
				TableCell cell = table[columnIndex, rowIndex];
				for (Int32 i = rowIndex, ei = cell.RowSpan + rowIndex; i < ei; i++)
					size.Height += table.Rows[i].Height;
				for (Int32 j = columnIndex, ej = cell.ColumnSpan + columnIndex; j < ej; j++)
					size.Width += table.Columns[j].Width;
				return size;
			}
		}

		public Point LeftUpperPoint
		{
			get
			{
				Point point = new Point();
				Int32 columnIndex = ColumnIndex;
				Int32 rowIndex = RowIndex;
				Table table = Table;
				// Uses this cell's own indices and not the merge primary. It sums every row above
				// and every column to the left. Example: column index 2 after columns of width 40
				// and 60 gives X = 100.
				for (Int32 i = 0; i < rowIndex; i++)
					point.Y += table.Rows[i].Height;
				for (Int32 j = 0; j < columnIndex; j++)
					point.X += table.Columns[j].Width;
				return point;
			}
		}

		public Table Table
		{
			// Null when the parent is not a Table, in which case Size and LeftUpperPoint cannot be
			// computed.
			get { return Parent as Table; }
		}

		public VerticalAlignment VAlign
		{
			get { return (VerticalAlignment)GetValue(VAlignProperty); }
			set { SetValue(VAlignProperty, value); }
		}

		protected override void OnPropertyChanged(ReportProperty property)
		{
			// The base notification always runs. Ring propagation is an extra step after it.
			base.OnPropertyChanged(property);

			if (updatingDependents || property.NeverCopy)
				return;

			Table table = Table;
			// Propagation happens only in MultiRing tables and only from columns at or beyond
			// FixedColumnCount.
			if (table == null || table.Type != TableType.MultiRing || ColumnIndex < table.FixedColumnCount)
				return;

			Object localValue = GetLocalValue(property);
			// A cloneable value is cloned for each target cell, so the cells never share one
			// mutable instance. Other values are assigned as they are.
			ICloneable cloneable = localValue as ICloneable;
			Int32 rowIndex = RowIndex, columnIndex = ColumnIndex;
			// The value has changed in one of ring table's cells.
			// Copy it to this same rows in another rings.
			foreach (Int32 gci in table.GetRingColumns(columnIndex))
				if (gci != columnIndex)
				{
					TableCell cell = table[gci, rowIndex];
					// The flag makes the target's own OnPropertyChanged return early, so it does
					// not start a new round of propagation back through the ring.
					cell.updatingDependents = true;
					cell.SetValue(property, cloneable != null ? cloneable.Clone() : localValue);
					cell.updatingDependents = false;
				}
		}
	}
}
