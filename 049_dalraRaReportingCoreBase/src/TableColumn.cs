/*
 * Defines a table column whose Width defaults to 1500 and is coerced to at least 60 and at most
 * the report template width less the table's Left and the other columns' widths. A width change
 * re-coerces every other column.
 */
namespace dalraRa.ReportingCoreBase
{
	public class TableColumn : ReportElement
	{
		private const int minWidth = 60;

		public static readonly ReportProperty WidthProperty = ReportProperty.Register("Width", typeof(int), typeof(TableColumn), 1500, 
			OnWidthChanged, CoerceWidth);

		public Table Table { get; internal set; }

		public int Width
		{
			get
			{
				return (int)GetValue(WidthProperty);
			}
			set
			{
				SetValue(WidthProperty, value);
			}
		}

		private static object CoerceWidth(ReportElement sender, object baseValue)
		{
			if (baseValue == null)
				return minWidth;

			if ((int)baseValue < minWidth)
				return minWidth;

			if (!(sender is TableColumn))
				return baseValue;

			Table table = ((TableColumn)sender).Table;

			if (table == null)
				return baseValue;

			ReportTemplate template = table.ReportTemplate;
			if (template == null)
				return baseValue;

			int maxWidth = template.Width;

			maxWidth -= table.Left;
			foreach (TableColumn column in table.Columns)
				if (column != sender)
					maxWidth -= column.Width;

			// Example: template width 10000, Left 500 and other columns totalling 8000 give a
			// limit of 1500, so 2000 becomes 1500; if the others total 9600 the limit falls below
			// 60 and 60 is returned.
			if (maxWidth < minWidth)
				return minWidth;

			if ((int)baseValue > maxWidth)
				return maxWidth;

			return baseValue;
		}

		private static void OnWidthChanged(ReportElement sender)
		{
			if (!(sender is TableColumn))
				return;

			Table table = ((TableColumn)sender).Table;

			if (table == null)
				return;

			for (int i = table.ColumnCount - 1; i >= 0; i--)
			{
				TableColumn column = table.Columns[i];
				if (column != sender)
					column.CoerceValue(WidthProperty);
			}
		}
	}
}
