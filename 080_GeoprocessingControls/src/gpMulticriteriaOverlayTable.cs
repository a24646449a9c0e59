/*
 * Value table for a multicriteria overlay whose visible columns depend on the overlay method. The
 * raw value carries the method as a trailing ";<method>" suffix, which getValueRaw appends and
 * setValueRaw strips. On each set, the method (taken from the mco-value XML when present) picks a
 * subset of the full column list captured in assignType. A change of method clears the rows and
 * redoes the layout before the rows are refilled.
 */
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Geoprocessing.Controls
{
	[gpControl("component/gpValueTable.xaml")]
	internal sealed class gpMulticriteriaOverlayTable : gpValueTable
	{
		/// <summary>
		/// Full column list kept after base.assignType, so the per-method subsets can be rebuilt
		/// from it by index.
		/// </summary>
		internal List<valueTableColumn> _allColumns;
		internal string _overlayMethod; // 記錄上次載入的overlay method

		protected override void assignType(XElement typeXml)
		{
			base.assignType(typeXml);
			_allColumns = _columns;
		}
		public override string getValueRaw()
		{
			return base.getValueRaw() + ";<" + _overlayMethod + ">";
		}
		public override void setValueRaw(string val)
		{
			System.Threading.Interlocked.Exchange(ref _updating, 0);

			var rows_val = val;
			var mo = ""; // MultiCriteriaOverlay
			// Scans back to the last ';'. Only when '<' follows it is the text between '<' and the
			// final '>' taken as the method: "a;b;<TOPSIS>" gives method TOPSIS and rows "a;b".
			if (val.Length >= 4 && val.Last() == '>')
			{
				for (int i = val.Length - 1; i >= 0; --i)
				{
					if (val[i] == ';')
					{
						if (val[i + 1] != '<')
							break;
						mo = val.Substring(i + 2, val.Length - i - 3);
						rows_val = val.Substring(0, i);
						break;
					}
				}
			}

			setOnlyValue(rows_val);

			if (_suspended)
				return;

			_dirty = false;
			bool suspended = _suspended;
			_suspended = true;
			try
			{
				// An empty suffix, as in "x;<>", falls back to Invalid, which shows all five
				// columns.
				var newOverlayMethod = mo != "" ? mo : "Invalid";

				var xml = _valueXml.Element("mco-value");
				if (xml != null)
					newOverlayMethod = xml.Attribute("overlayMethod").Value;
				if (_overlayMethod != newOverlayMethod) // user select a new overlay method
				{
					if (
						newOverlayMethod == "WeightedSum" ||
						newOverlayMethod == "WeightedGeometricMean" ||
						newOverlayMethod == "Maximum" ||
						newOverlayMethod == "Minimum" ||
						newOverlayMethod == "OrderedWeightedAveraging"
						) // 2 columns only
					{
						_columns = new List<valueTableColumn>() { _allColumns[0], _allColumns[1] };
					}
					else if (newOverlayMethod == "WeightedOverlay")
					{
						_columns = new List<valueTableColumn>() { _allColumns[0], _allColumns[2] };
					}
					else if (newOverlayMethod == "TOPSIS") // only the 1st, 2nd, 4th, 5th columns
					{
						_columns = new List<valueTableColumn>() { _allColumns[0], _allColumns[1], _allColumns[3], _allColumns[4] };
					}
					else if (newOverlayMethod == "Invalid")
					{
						_columns = new List<valueTableColumn>() { _allColumns[0], _allColumns[1], _allColumns[2], _allColumns[3], _allColumns[4] };
					}
					else
					{
						// An unknown name keeps the previous method, so the columns and rows are
						// left unchanged.
						newOverlayMethod = _overlayMethod;
					}
				}

				// 根據manager更新choiceList
				_columns = getValueTableColumnDomain(_valueXml, _columns);

				if (newOverlayMethod != _overlayMethod)
				{
					_rows.Clear(); // 重新分配內容
					update_layout(_columns.Count); // 重新分配顯示layout
				}

				UpdateRows(rows_val); // 更新顯示內容

				if (newOverlayMethod != _overlayMethod)
				{
					_overlayMethod = newOverlayMethod;
					notify(() => Columns); // 更新刪除按鈕與選擇列表
				}
			}
			finally
			{
				_suspended = suspended;
				_rows_incomplete = false;
			}
		}
		protected override void update_layout(int column)
		{
			this.ControlLayout = "STACK-COLUMN";
			this._auto_add_empty_row = false;
		}
	}
}
