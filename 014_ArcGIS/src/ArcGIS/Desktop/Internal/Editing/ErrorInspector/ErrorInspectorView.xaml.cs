/*
 * Turns a topology rule code bound to a data grid cell into a tooltip from TopologyRuleTooltips,
 * using the cell's row to adjust the lookup key. It handles two kinds of row: a virtualized table
 * row and a Data item with a parent. If neither gives a matching key, it returns null, and it only
 * converts one way.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Desktop.Catalog.GraphicTooltips.TopologyRule;
using ArcGIS.Desktop.Editing;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Editing.ErrorInspector
{
	#region TopoRuleRowConverter
	internal sealed class TopoRuleRowConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// The binding must supply the rule code first and the DataGridCell second; if either
			// is missing, the result is null.
			object value = values[0];
			DataGridCell cell = values[1] as DataGridCell;

			if (cell == null || value == null)
				return null;

			VirtualItem<TableGridRow> virtualItem = cell.DataContext as VirtualItem<TableGridRow>;
			if (virtualItem != null && virtualItem.Data != null)
			{
				string code = value.ToString();
				// Example: code "0" with "4" in column 3 becomes key "0p"; code "63" in a row of
				// at least nine values becomes "63-" plus the value at index 8, or just "63-" when
				// that value is null.
				if (code == "0" && virtualItem.Data.Values[3].ToString() == "4")
				{
					code = code + "p";
				}
				else if(code == "63")
				{
					if (virtualItem.Data.Values.Length > 8)
						code = code + "-" + virtualItem.Data.Values[8]?.ToString();
				}
				// A miss here does not return, so the Data check below still runs against the same
				// DataContext.
				if (TopologyRuleTooltips.Instance.ContainsKey(code))
				{
					return TopologyRuleTooltips.Instance[code];
				}
			}

			Data data = cell.DataContext as Data;
			if (data != null)
			{
				var paren = data.Parent;
				if (paren?.DataRows != null)
				{
					string code = value.ToString();
					// The field name is matched ignoring case under the invariant culture, and the
					// geometry value is compared with the polygon resource string.
					if (code == "0" && paren.DataRows.FirstOrDefault
						((f) => String.Compare(f.Field, "VF_GeometryType", true, CultureInfo.InvariantCulture) == 0)
						 is Data geomType && geomType.Value.ToString() == DetailsViewRes.GeometryTypePolygon)
					{
						code = code + "p";
					}
						if (TopologyRuleTooltips.Instance.ContainsKey(code))
					{
						return TopologyRuleTooltips.Instance[code];
					}
				}
			}
			return null;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
	#endregion TopoRuleRowConverter
}
