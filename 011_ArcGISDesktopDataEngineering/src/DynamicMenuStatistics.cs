/*
 * Builds the items of the statistics pane's context menus each time one of them pops up. OnPopup
 * finds the active OutlineStatisticsViewModel and hands it to SelectMenu, which branches on the
 * menu ID and on the current selection, read as a prefixed string naming one or several fields,
 * rows, a cell or a header. From there it adds options, separators and references to sub-menus.
 * Each option is bound either to OnToolSelected, which runs quick pane actions such as hide,
 * freeze, copy and sort, or to OnTool, which awaits chart, geoprocessing, selection and table
 * actions. SelectMenu sets _selectionActive before it adds any item, and AddSelection reads it to
 * decide enablement and tooltips. When ID_test is set, the helpers record text into _selected
 * instead of building a real menu.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.DataEngineering.LocalResources;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataEngineering
{
	/// <summary>
	/// One class serves many menu IDs. Every instance runs the same SelectMenu code and gets
	/// different items only because GetID returns a different string.
	/// </summary>
	internal class DynamicMenuStatistics : DynamicMenu
	{
		// specific for test
		public List<string> _selected = [];
		/// <summary>
		/// A non-empty value replaces the framework ID in GetID and switches every Add* helper from
		/// building real menu items to recording into _selected.
		/// </summary>
		public string ID_test = "";

		/// <summary>
		/// Signature of items handled by OnToolSelected. The argument array given to Add supplies
		/// two strings that arrive as type and values.
		/// </summary>
		public delegate void FunctionSelectedDelegate(string type, string values);

		/// <summary>
		/// Signature of items handled by OnTool. The argument array supplies three strings: tool
		/// id, value and label. The returned task is awaited by the framework callback path.
		/// </summary>
		public delegate Task<bool> FunctionSelectedDelegateTool(string type, string values, string label);

		/// <summary>
		/// Both delegate fields are created once in the constructor, so every item added during any
		/// popup shares the same two method references.
		/// </summary>
		private readonly FunctionSelectedDelegate _delegate;
		private readonly FunctionSelectedDelegateTool _delegateTool;
		/// <summary>
		/// Computed at the start of SelectMenu from the pane's record counts. Any value other than
		/// None makes AddSelection disable its item and pick a tooltip explaining why.
		/// </summary>
		private SelectionStateMenu _selectionActive;

		public DynamicMenuStatistics()
		{
			_delegate = OnToolSelected;
			_delegateTool = OnTool;
		}

		/// <summary>
		/// Lets tests drive SelectMenu's ID dispatch without a registered framework menu. Any
		/// non-empty ID_test wins over the real ID.
		/// </summary>
		public string GetID()
		{
			if (ID_test != "")
			{
				return ID_test;
			}
			return ID;
		}

		/// <summary>
		/// Adds a reference to another registered menu, so the sub-menu builds its own items when
		/// it pops up. In test mode it only records the reference ID.
		/// </summary>
		private void AddReferenceOption(string reference)
		{
			if (ID_test == "")
			{
				AddReference(reference);
			}
			_selected.Add(reference);
		}

		/// <summary>
		/// Outside test mode a real separator is added, and in both modes the "----" marker goes
		/// into _selected.
		/// </summary>
		private void AddSeparatorOption()
		{
			if (ID_test == "")
			{
				AddSeparator();
			}
			_selected.Add("----");
		}

		/// <summary>
		/// Adds a select-by-query item. The option must be a key of GeneralFunctions; unknown keys
		/// add nothing and give no error. The value is the where clause built by the caller.
		/// applyDisableTooltip 0 takes the disabled reason from _selectionActive, and 1 uses the
		/// float/double message. Example: a Double field's Minimum cell arrives with enabled false
		/// and 1, so the item is greyed with DisableForFloatDouble whatever the selection state.
		/// Items whose configuration names "_delegate" get ["Selection", value]. Items naming
		/// "_delegateTool" get the configured tool id, the query and an empty label.
		/// </summary>
		private void AddSelection(string option, string value = "", bool addIcon = false, bool enabled = true, int applyDisableTooltip = 0)
		{
			if (DataEngineeringToolInfo.GeneralFunctions.ContainsKey(option))
			{
				var tconf = DataEngineeringToolInfo.GeneralFunctions[option];
				// Any partial or computed-subset state disables selection items, even if the
				// caller passed enabled true. The disabled tooltip below is then chosen from the
				// state.
				if (_selectionActive != SelectionStateMenu.None)
				{
					enabled = false;
				}
				if (tconf._delegateFnc == "_delegate")
				{
					if (addIcon)
					{
						if (ID_test == "")
						{
							Add(tconf._name, tconf.GetIcon16(), false, enabled, false, _delegate, ["Selection", value]);
						}
						else
						{
							_selected.Add($"{option}-{enabled}");
						}
					}
					else
					{
						if (ID_test == "")
						{
							Add(tconf._name, "", false, enabled, false, _delegate, ["Selection", value]);
						}
						else
						{
							_selected.Add($"{option}-{enabled}");
						}
					}
				}
				if (tconf._delegateFnc == "_delegateTool")
				{
					string msg = "";
					// A tooltip message is set only for disabled items. Enabled ones are added
					// with an empty message.
					if (applyDisableTooltip == 0 && !enabled)
					{
						if (_selectionActive == SelectionStateMenu.DisabledBySubSelection)
						{
							msg = DEResources.DisableSelectionInLayer;
						}
						if (_selectionActive == SelectionStateMenu.DisabledCalculatedSelection)
						{
							msg = DEResources.DisableForSelection;
						}
					}
					if (applyDisableTooltip == 1 && !enabled)
					{
						msg = DEResources.DisableForFloatDouble;
					}
					if (addIcon)
					{
						if (ID_test == "")
						{
							Add(tconf._name, tconf.GetIcon16(), tconf._name, msg, null, false, enabled, false, _delegateTool, [tconf._tool_id, value, ""]);
						}
						else
						{
							_selected.Add($"{option}-{enabled}");
						}
					}
					else
					{
						if (ID_test == "")
						{
							Add(tconf._name, "", tconf._name, msg, null, false, enabled, false, _delegateTool, [tconf._tool_id, value, ""]);
						}
						else
						{
							_selected.Add($"{option}-{enabled}");
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds a general item from the GeneralFunctions configuration, and unknown option keys add
		/// nothing. The tooltip falls back in three steps: first the configured header and text;
		/// then a non-empty entry in Tooltips keyed by the tool id, with the display name as
		/// header; and last, for disabled items only, the caller's disabledTooltip. "_delegate"
		/// items pass [option, value], so the option key itself becomes the type OnToolSelected
		/// switches on, for example "HideColumn". Tool items pass the tool id, value and display
		/// name; OnTool compares that label with a resource string.
		/// </summary>
		private void AddOption(string option, string value = "", bool enabled = true, string disabledTooltip = "")
		{
			if (DataEngineeringToolInfo.GeneralFunctions.ContainsKey(option))
			{
				var tconf = DataEngineeringToolInfo.GeneralFunctions[option];

				string hdr = tconf._toolTipHeader;
				string msg = tconf._toolTipText;

				if (DataEngineeringToolInfo.Tooltips.ContainsKey(tconf._tool_id))
				{
					string msgAux = DataEngineeringToolInfo.Tooltips[tconf._tool_id];

					if (msgAux != "")
					{
						hdr = tconf._name;
						msg = msgAux;
					}
				}

				if (!enabled && !string.IsNullOrEmpty(disabledTooltip))
				{
					hdr = tconf._name;
					msg = disabledTooltip;
				}

				if (tconf._delegateFnc == "_delegate")
				{
					if (ID_test == "")
					{
						Add(tconf._name, tconf.GetIcon16(), hdr, msg, null, false, enabled, false, _delegate, [option, value]);
					}
					else
					{
						_selected.Add($"{option}-{enabled}");
					}
				}
				if (tconf._delegateFnc == "_delegateTool")
				{
					if (ID_test == "")
					{
						Add(tconf._name, tconf.GetIcon16(), hdr, msg, null, false, enabled, false, _delegateTool, [tconf._tool_id, value, tconf._name]);
					}
					else
					{
						_selected.Add($"{option}-{enabled}");
					}
				}
			}
		}

		/// <summary>
		/// Builds a where clause for one field and a statistic value. The value is split on ';'.
		/// Only when useIN is true and there are several parts does it emit an IN list. In that
		/// list nominal values are quoted, timestamps become timestamp literals, and other values
		/// go through ParseInfo. Example: numeric field POP, value "12.5", op "&gt;" gives "POP
		/// &gt; 12.5". Nominal text has single quotes doubled, so O'Brien becomes 'O''Brien'.
		/// </summary>
		private string GetQuery(DEField fld, string value, string op = "=", bool useIN = false)
		{
			string[] val = value.Split(';');
			if (useIN && val.Length > 1)
			{
				string query = "{0} IN ({1})";
				if (fld.TreatFieldAs == DataEngineeringTreatFieldAsType.NominalType)
				{
					List<string> pars = [];
					foreach (string par in val)
					{
						pars.Add($"'{par.Replace("'", "''")}'");
					}
					string valueFinal = string.Join(",", pars);
					return string.Format(query, fld.FieldName, valueFinal);
				}
				if (fld.TreatFieldAs == DataEngineeringTreatFieldAsType.TimestampType)
				{
					List<string> pars = [];
					foreach (string par in val)
					{
						pars.Add($"timestamp '{ParseInfo(fld, par)}'");
					}
					string valueFinal = string.Join(",", pars);
					return string.Format(query, fld.FieldName, valueFinal);
				}
				List<string> pars1 = [];
				foreach (string par in val)
				{
					pars1.Add($"{ParseInfo(fld, par)}");
				}
				string valueFinal1 = string.Join(",", pars1);
				return string.Format(query, fld.FieldName, valueFinal1);
			}
			// Nominal fields always compare with "=" and ignore the op argument. Only timestamp
			// and numeric fields use the caller's comparison operator.
			if (fld.TreatFieldAs == DataEngineeringTreatFieldAsType.NominalType)
			{
				return string.Format("{0} = '{1}'", fld.FieldName, value.Replace("'", "''"));
			}
			if (fld.TreatFieldAs == DataEngineeringTreatFieldAsType.TimestampType)
			{
				return string.Format("{0} " + op + " timestamp '{1}'", fld.FieldName, ParseInfo(fld, value));
			}
			return string.Format("{0} " + op + " {1}", fld.FieldName, ParseInfo(fld, value));
		}

		/// <summary>
		/// Normalises a stored statistic for use in text. Timestamps are parsed through DEUtils
		/// into a date and formatted for the field in the current culture. Any exception there
		/// yields an empty string. Values of other treat-as types are returned unchanged.
		/// </summary>
		private static string ParseInfo(DEField fld, string value, CultureInfo numberCulture = null)
		{
			if (fld.TreatFieldAs == DataEngineeringTreatFieldAsType.TimestampType)
			{
				try
				{
					// The same Precision == 1 flag goes to both GetDateType and DateTimeToString,
					// so the parsing type and the formatting call see the same precision setting.
					short tp = DEUtils.GetDateType(fld.WField.Field.Type, fld.WField.Field.Precision == 1);
					var date = DEUtils.GetDate(value, tp);
					return DEUtils.DateTimeToString(fld.WField.Field, fld.WField.Field.Precision == 1, date, CultureInfo.CurrentCulture);
				}
				catch
				{

				}
				return "";

			}
			else if (fld.TreatFieldAs == DataEngineeringTreatFieldAsType.NumericType)
			{
				try
				{
					// The statistic is stored as invariant text and is re-emitted invariant for a
					// query, or with the culture given. Text that does not parse falls through
					// unchanged.
					double val = double.Parse(value, CultureInfo.InvariantCulture);
					return val.ToString(numberCulture ?? CultureInfo.InvariantCulture);
				}
				catch
				{

				}
				return value;
			}
			return value;
		}

		/// <summary>
		/// Used for the Range statistic's copy value. Timestamps pass through as stored. Numbers
		/// are parsed as invariant text and re-emitted with the current culture, since ToString has
		/// no provider: "1234.5" becomes "1234,5" under a comma-decimal culture. Text that does not
		/// parse is returned unchanged.
		/// </summary>
		private static string ParseNumberAndTimeStamp(DEField fld, string value)
		{
			if (fld.TreatFieldAs == DataEngineeringTreatFieldAsType.TimestampType)
			{
				return value;
			}
			else if (fld.TreatFieldAs == DataEngineeringTreatFieldAsType.NumericType)
			{
				try
				{
					double val = double.Parse(value, CultureInfo.InvariantCulture);
					return val.ToString();
				}
				catch
				{

				}
				return value;
			}
			return value;
		}

		/// <summary>
		/// Each of these predicates only tests the leading key of a selection string from DEUtils.
		/// The payload after the key is pulled out by the Current* helpers below.
		/// </summary>
		private bool ContainRoW(string info)
		{
			return info.StartsWith(DEUtils._key_ROW_);
		}

		private bool ContainHeader(string info)
		{
			return info.StartsWith(DEUtils._key_HEADER_);
		}

		private bool ContainRows(string info)
		{
			return info.StartsWith(DEUtils._key_ROWS_);
		}

		private bool ContainCell(string info)
		{
			return info.StartsWith(DEUtils._key_CELL_);
		}

		private bool ContainCells(string info)
		{
			return info.StartsWith(DEUtils._key_CELLS_);
		}

		private bool ContainField(string info)
		{
			return info.StartsWith(DEUtils._key_FIELD_);
		}

		private bool ContainFields(string info)
		{
			return info.StartsWith(DEUtils._key_FIELDS_);
		}

		/// <summary>
		/// Gives the single name a selection refers to: the payload of a field or row selection, or
		/// the row part, which is the field name, of a cell selection. Any other prefix gives an
		/// empty string, which callers treat as "not a single item".
		/// </summary>
		private string CurrentFieldOrFieldsAsString(string info)
		{
			if (ContainField(info))
			{
				return info.Replace(DEUtils._key_FIELD_, string.Empty);
			}
			else if (ContainRoW(info))
			{
				return info.Replace(DEUtils._key_ROW_, string.Empty);
			}
			else if (ContainCell(info))
			{
				return CurrentCellRow(info);
			}
			return "";
		}

		/// <summary>
		/// Gives the ';'-joined names of a multi-field or multi-row selection. Multi-cell
		/// selections and anything else give an empty string, so callers add no multi-item options
		/// for them.
		/// </summary>
		private string CurrentFieldsOrFieldsAsString(string info)
		{
			if (ContainFields(info))
			{
				return info.Replace(DEUtils._key_FIELDS_, string.Empty);
			}
			else if (ContainRows(info))
			{
				return info.Replace(DEUtils._key_ROWS_, string.Empty);
			}
			else if (ContainCells(info))
			{
				return "";
			}
			return "";
		}

		/// <summary>
		/// A cell payload is "row;column": part 0 is the field name and part 1 the statistic
		/// column. Example: the cell key followed by "POP;Mean" gives column "Mean" here and row
		/// "POP" in CurrentCellRow.
		/// </summary>
		private string CurrentCellColumn(string info)
		{
			if (ContainCell(info))
			{
				return info.Replace(DEUtils._key_CELL_, string.Empty).Split(';')[1];
			}
			return "";
		}

		private string CurrentCellRow(string info)
		{
			if (ContainCell(info))
			{
				return info.Replace(DEUtils._key_CELL_, string.Empty).Split(';')[0];
			}
			return "";
		}

		/// <summary>
		/// Returns true for an empty list, so a names string matching no fields counts as all
		/// numeric.
		/// </summary>
		private bool AreFieldsNumeric(List<DEField> fields)
		{
			foreach (DEField fld in fields)
			{
				if (fld.TreatFieldAs != DataEngineeringTreatFieldAsType.NumericType)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Same shape as AreFieldsNumeric: an empty list counts as chartable.
		/// </summary>
		private bool AreFieldsChartable(List<DEField> fields)
		{
			foreach (DEField fld in fields)
			{
				if (!fld.IsChartable)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// True as soon as one field ticked in the list cannot be charted. SelectMenu uses this to
		/// decide whether to rebuild the selection string with every selected field.
		/// </summary>
		private bool ContainNoChartableFields(OutlineStatisticsViewModel actPane)
		{
			foreach (DEField fld in actPane.SourceInfo)
			{
				if (fld.IsSelectedInList && !fld.IsChartable)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Encodes the list's ticked fields as a selection string. By default only fields with
		/// CanBeAddedToStatistics are kept, while allowAllFields keeps every ticked field. One name
		/// gives the FIELD key plus the name; several give the FIELDS key plus names joined by ';',
		/// for example A and B give FIELDS key + "A;B". No names give an empty string.
		/// </summary>
		private string GetFields(OutlineStatisticsViewModel actPane, bool allowAllFields = false)
		{
			List<string> fields = [];
			foreach (DEField fld in actPane.SourceInfo)
			{
				if (fld.IsSelectedInList)
				{
					if (allowAllFields)
					{
						fields.Add(fld.FieldName);
					}
					else
					{
						if (fld.CanBeAddedToStatistics)
						{
							fields.Add(fld.FieldName);
						}
					}
				}
			}
			if (fields.Count == 1)
			{
				return DEUtils._key_FIELD_ + fields[0];
			}
			else if (fields.Count > 1)
			{
				return DEUtils._key_FIELDS_ + string.Join(";", fields);
			}
			return "";
		}

		public void SelectMenu(OutlineStatisticsViewModel actPane)
		{
			var selected = "";
			// Example: 100 total records with 100 computed and 5 selected gives
			// DisabledBySubSelection. 100 total with only 40 computed gives
			// DisabledCalculatedSelection. Zero records leaves selections enabled.
			if (actPane.OutStats.TotalRecords > 0)
			{
				if (actPane.OutStats.TotalRecords == actPane.NumberComputedFeatures)
				{
					if (actPane.OutStats.NumberOfSelectedFeatures > 0)
					{
						_selectionActive = SelectionStateMenu.DisabledBySubSelection;
					}
					else
					{
						_selectionActive = SelectionStateMenu.None;
					}
				}
				else
				{
					_selectionActive = SelectionStateMenu.DisabledCalculatedSelection;
				}
			}
			else
			{
				_selectionActive = SelectionStateMenu.None;
			}
			// The charts ribbon menu offers chart items for the list selection. When nothing
			// usable is selected, UpdateChartMenusFromListOfFields returns an empty string and the
			// full set of chart types is added with no field value.
			if (GetID() == "esri_dataengineering_ribbon_charts")
			{

				selected = UpdateChartMenusFromListOfFields(actPane);
				if (selected == "")
				{
					AddOption("BarChart");
					AddOption("PieChart");
					AddOption("LineChart");
					AddOption("ScatterPlot");
					AddOption("ScatterPlotMatrix");
					AddOption("QQPlot");
					AddOption("Histogram");
					AddOption("BoxPlot");
					AddOption("DataClock");
					AddOption("CalendarHeatChart");
					AddOption("MatrixHeatChart");
				}
				return;
			}
			if (GetID() == "esri_dataengineering_chartListMenu")
			{
				selected = UpdateChartMenusFromListOfFields(actPane);
				return;
			}
			// Grid chart menu: one field, row or cell goes to ChartsMenus for that field. A
			// multi-row selection offers combined charts. Two numeric fields get the pair charts,
			// and more than two get the matrix-style ones. Raster sources get only the scatter
			// variants.
			if (GetID() == "esri_dataengineering_chartListMenu_dataGrid")
			{
				selected = actPane.StatPane.SelectionInfo;
				string row = CurrentFieldOrFieldsAsString(selected);
				if (row != "")
				{
					ChartsMenus(actPane, row);
				}
				else
				{
					string rows = CurrentFieldsOrFieldsAsString(selected);
					if (rows != "")
					{
						List<DEField> fields = actPane.GetFieldByNames(rows);
						if (AreFieldsNumeric(fields))
						{
							if (fields.Count == 2)
							{
								if (actPane.IsFromRaster)
								{
									AddOption("ScatterPlot", rows);
								}
								else
								{
									AddOption("PieChart", rows);
									AddOption("QQPlot", rows);
									AddOption("BoxPlot", rows);
									AddOption("ScatterPlot", rows);
								}
							}
							if (fields.Count > 2)
							{
								if (actPane.IsFromRaster)
								{
									AddOption("ScatterPlotMatrix", rows);
								}
								else
								{
									AddOption("PieChart", rows);
									AddOption("BoxPlot", rows);
									AddOption("ScatterPlotMatrix", rows);
								}
							}
						}
						else
						{
							// With mixed types the names are filtered. An empty or single-name
							// result still shows the multi-field charts, but disabled. Two or more
							// remaining names enable them with only the filtered names as value.
							string bestRows = actPane.GetValidFieldNamesFromString(rows, DataEngineeringTreatFieldAsType.NumericType, DataEngineeringTreatFieldAsType.Unknown);
							if (bestRows == "")
							{
								if (actPane.IsFromRaster)
								{
									AddOption("ScatterPlotMatrix", bestRows, false);
								}
								else
								{
									AddOption("PieChart", bestRows, false);
									AddOption("BoxPlot", bestRows, false);
									AddOption("ScatterPlotMatrix", bestRows, false);
								}
							}
							else if (bestRows.Split(';').Length == 1)
							{
								if (actPane.IsFromRaster)
								{
									AddOption("ScatterPlotMatrix", bestRows, false);
								}
								else
								{
									AddOption("PieChart", bestRows, false);
									AddOption("BoxPlot", bestRows, false);
									AddOption("ScatterPlotMatrix", bestRows, false);
								}
							}
							else
							{
								if (actPane.IsFromRaster)
								{
									AddOption("ScatterPlotMatrix", bestRows);
								}
								else
								{
									AddOption("PieChart", bestRows);
									AddOption("BoxPlot", bestRows);
									AddOption("ScatterPlotMatrix", bestRows);
								}
							}
						}
					}
				}
				return;
			}
			// Fields list menu. It first encodes only fields that can go into statistics. Only
			// when something was selected and a selected field is not chartable is the string
			// rebuilt with every ticked field. The multi-field items below still take their names
			// from the first, filtered string.
			if (GetID() == "esri_dataengineering_listOptions")
			{
				selected = GetFields(actPane);
				string selContainingNonChartable = selected;
				bool containsNoChartableSelectedFields = ContainNoChartableFields(actPane);
				if (selected != "" && containsNoChartableSelectedFields)
				{
					selected = GetFields(actPane, true);
				}

				// Single field: the chart sub-menu appears only for chartable fields, and the four
				// tool sub-menus only for fields that can be added to statistics. Copy takes the
				// alias when the pane shows aliases and the field name otherwise.
				if (ContainField(selected))
				{
					string fieldName = CurrentFieldOrFieldsAsString(selected);
					if (fieldName != "")
					{
						AddOption("AddToStatistics", fieldName);
						AddOption("AddToStatisticsAndCalculate", fieldName);
						AddSeparatorOption();
						DEField fld = actPane.GetFieldByName(fieldName);
						if (fld.IsChartable)
						{
							AddReferenceOption("esri_dataengineering_chartListMenu");
							AddSeparatorOption();
						}
						AddOption("Fields", fld.FieldName);
						AddOption("AttributeTable", fld.FieldName);
						if (fld.CanBeAddedToStatistics)
						{
							AddSeparatorOption();
							AddReferenceOption("esri_dataengineering_cleanToolsMenu");
							AddReferenceOption("esri_dataengineering_contructToolsMenu");
							AddReferenceOption("esri_dataengineering_integrateToolsMenu");
							AddReferenceOption("esri_dataengineering_formatToolsMenu");
						}
						AddSeparatorOption();
						if (actPane.ViewAliases)
						{
							AddOption("Copy", fld.Alias);
						}
						else
						{
							AddOption("Copy", fld.FieldName);
						}
						AddOption("CopyDataToNewField", fld.FieldName);
						AddOption("DeleteField", fld.FieldName);
					}
				}

				// Several fields: charts need every field numeric. The construct menu needs the
				// names to contain numeric or nominal types, and for tables additionally every one
				// numeric. The integrate menu is offered only when the source is not a table.
				if (ContainFields(selected))
				{
					string fieldsNames = CurrentFieldsOrFieldsAsString(selContainingNonChartable);
					AddOption("AddToStatistics", fieldsNames);
					AddOption("AddToStatisticsAndCalculate", fieldsNames);
					List<DEField> fields = actPane.GetFieldByNames(fieldsNames);
					if (AreFieldsNumeric(fields))
					{
						AddSeparatorOption();
						AddReferenceOption("esri_dataengineering_chartListMenu");
					}
					AddSeparatorOption();
					AddOption("Fields", fieldsNames);
					AddOption("AttributeTable", fieldsNames);
					AddSeparatorOption();
					AddReferenceOption("esri_dataengineering_cleanToolsMenu");
					if (actPane.ContainTypes(fieldsNames, [DataEngineeringTreatFieldAsType.NumericType, DataEngineeringTreatFieldAsType.NominalType]))
					{
						// all same type
						if (actPane.IsTable && actPane.AllSameType(fieldsNames, DataEngineeringTreatFieldAsType.NumericType))
						{
							AddReferenceOption("esri_dataengineering_contructToolsMenu");
						}
						if (!actPane.IsTable)
						{
							AddReferenceOption("esri_dataengineering_contructToolsMenu");
						}
					}
					if (!actPane.IsTable)
					{
						AddReferenceOption("esri_dataengineering_integrateToolsMenu");
					}
					AddReferenceOption("esri_dataengineering_formatToolsMenu");
				}
				return;
			}

			// The four list-based tool sub-menus take their selection from the fields list. The
			// _dataGrid variants further down read the grid selection and pass true for useRow.
			if (GetID() == "esri_dataengineering_cleanToolsMenu")
			{
				selected = GetFields(actPane);
				CleanTools(selected, actPane);
				return;
			}
			if (GetID() == "esri_dataengineering_integrateToolsMenu")
			{
				selected = GetFields(actPane);
				IntegrateTools(selected, actPane);
				return;
			}
			if (GetID() == "esri_dataengineering_formatToolsMenu")
			{
				selected = GetFields(actPane);
				FormatTools(selected, actPane);
				return;
			}
			if (GetID() == "esri_dataengineering_contructToolsMenu")
			{
				selected = GetFields(actPane);
				ConstrucTools(selected, actPane);
				return;
			}


			if (GetID() == "esri_dataengineering_cleanToolsMenu_dataGrid")
			{
				selected = actPane.StatPane.SelectionInfo;
				CleanTools(selected, actPane, true);
				return;
			}
			if (GetID() == "esri_dataengineering_integrateToolsMenu_dataGrid")
			{
				selected = actPane.StatPane.SelectionInfo;
				IntegrateTools(selected, actPane, true);
				return;
			}
			if (GetID() == "esri_dataengineering_formatToolsMenu_dataGrid")
			{
				selected = actPane.StatPane.SelectionInfo;
				FormatTools(selected, actPane, true);
				return;
			}
			if (GetID() == "esri_dataengineering_contructToolsMenu_dataGrid")
			{
				selected = actPane.StatPane.SelectionInfo;
				ConstrucTools(selected, actPane, true);
				return;
			}

			// Every menu handled from here on reads the grid's selection string. The row and
			// column header branches below rewrite it and fall through to the generic handling.
			selected = actPane.StatPane.SelectionInfo;

			// Second-level selection menu. It reads SelectionInStats2Level, which the cell branch
			// below stores just before adding the reference to this menu. The cell menu's popup
			// must run first, or this menu sees a stale or empty value.
			if (GetID() == "esri_dataengineering_selectHeaderMenu")
			{
				selected = actPane.SelectionInStats2Level;
				if (ContainCell(selected))
				{
					string col = CurrentCellColumn(selected);
					string row = CurrentCellRow(selected);
					if (row != "" && col != "")
					{
						DEField fromField = actPane.GetFieldByName(row);
						// For Mean, Median and the quartiles, two items select above and below the
						// value with ">" and "<"; nominal fields get none. Example: POP with Mean
						// "10" gives "POP > 10" and "POP < 10", enabled only when the statistic
						// text is not empty.
						if (col == "Mean")
						{
							if (fromField.TreatFieldAs != DataEngineeringTreatFieldAsType.NominalType)
							{
								string queryMean = GetQuery(fromField, fromField.Mean, ">");
								AddSelection("AboveMean", queryMean, false, fromField.Mean != "");

								string queryMean2 = GetQuery(fromField, fromField.Mean, "<");
								AddSelection("BelowMean", queryMean2, false, fromField.Mean != "");
							}
						}
						if (col == "Median")
						{
							if (fromField.TreatFieldAs != DataEngineeringTreatFieldAsType.NominalType)
							{
								string queryMedian = GetQuery(fromField, fromField.Median, ">");
								AddSelection("AboveMedian", queryMedian, false, fromField.Median != "");
								string queryMedian2 = GetQuery(fromField, fromField.Median, "<");
								AddSelection("BelowMedian", queryMedian2, false, fromField.Median != "");
							}
						}
						if (col == "FirstQuartile")
						{
							if (fromField.TreatFieldAs != DataEngineeringTreatFieldAsType.NominalType)
							{
								string queryQuartile = GetQuery(fromField, fromField.FirstQuartile, ">");
								AddSelection("AboveQuartile", queryQuartile, false, fromField.FirstQuartile != "");
								string queryQuartile2 = GetQuery(fromField, fromField.FirstQuartile, "<");
								AddSelection("BelowQuartile", queryQuartile2, false, fromField.FirstQuartile != "");
							}
						}
						if (col == "ThirdQuartile")
						{
							if (fromField.TreatFieldAs != DataEngineeringTreatFieldAsType.NominalType)
							{
								string queryQuartile = GetQuery(fromField, fromField.ThirdQuartile, ">");
								AddSelection("AboveQuartile", queryQuartile, false, fromField.ThirdQuartile != "");
								string queryQuartile2 = GetQuery(fromField, fromField.ThirdQuartile, "<");
								AddSelection("BelowQuartile", queryQuartile2, false, fromField.ThirdQuartile != "");
							}
						}
						// A missing mean, or a missing or "0" standard deviation, leaves the three
						// deviation items disabled with empty queries. A parse failure in the try
						// block does the same.
						if (col == "StandardDeviation")
						{
							if (fromField.Mean == "" || fromField.StandardDeviation == "" || fromField.StandardDeviation == "0")
							{
								AddSelection("WithinOneStandardDeviation", "", false, false);
								AddSelection("WithinTwoStandardDeviations", "", false, false);
								AddSelection("WithinThreeStandardDeviations", "", false, false);
							}
							else
							{
								try
								{
									double mean = double.Parse(fromField.Mean, CultureInfo.InvariantCulture);
									double std = double.Parse(fromField.StandardDeviation, CultureInfo.InvariantCulture);
									// Bounds are computed with double arithmetic and formatted
									// with the invariant culture, so the query keeps its decimal
									// point. Example: mean 10 and std 2.5 give the open
									// interval 7.5 to 12.5 for one deviation, 5 to 15 for two, and
									// 2.5 to 17.5 for three.
									string query1 = string.Create(CultureInfo.InvariantCulture, $"{fromField.FieldName} > {mean - 1 * std} and {fromField.FieldName} < {mean + 1 * std} ");
									AddSelection("WithinOneStandardDeviation", query1, false, true);

									string query2 = string.Create(CultureInfo.InvariantCulture, $"{fromField.FieldName} > {mean - 2 * std} and {fromField.FieldName} < {mean + 2 * std} ");
									AddSelection("WithinTwoStandardDeviations", query2, false, true);

									string query3 = string.Create(CultureInfo.InvariantCulture, $"{fromField.FieldName} > {mean - 3 * std} and {fromField.FieldName} < {mean + 3 * std} ");
									AddSelection("WithinThreeStandardDeviations", query3, false, true);
								}
								catch
								{
									AddSelection("WithinOneStandardDeviation", "", false, false);
									AddSelection("WithinTwoStandardDeviations", "", false, false);
									AddSelection("WithinThreeStandardDeviations", "", false, false);
								}
							}
						}
					}
				}
				return;
			}
			// On a cell, the row header menu turns the selection into a row selection for that
			// cell's field, and the generic row branch below builds it. Any other selection gets
			// only the freeze item and returns.
			if (GetID() == "esri_dataengineering_rowHeaderMenu")
			{
				if (ContainCell(selected))
				{
					string row = CurrentCellRow(selected);
					selected = DEUtils._key_ROW_ + row;
				}
				else
				{
					string name = CurrentCellRow(selected);
					AddOption("FreezeUnfreeze", name);

					return;
				}
			}
			// On a cell, the column header menu turns the selection into a header selection for
			// the statistic column, which the header branch at the end handles with sort, hide and
			// freeze.
			if (GetID() == "esri_dataengineering_columnHeaderMenu")
			{
				if (ContainCell(selected))
				{
					string col = CurrentCellColumn(selected);
					selected = DEUtils._key_HEADER_ + col;
				}
				else
				{
					string name = CurrentCellRow(selected);
					AddOption("FreezeUnfreeze", name);
					return;
				}
			}
			if (GetID() == "esri_dataengineering_chartHeaderMenu")
			{
				if (ContainCell(selected))
				{
					string col = CurrentCellColumn(selected);
					string row = CurrentCellRow(selected);
					if (row != "" && col != "")
					{
						ChartsMenus(actPane, row);
					}
				}
				return;
			}

			// Multi-row grid selection. It gets the chart sub-menu only if every field is both
			// numeric and chartable. The construct and integrate conditions match the list branch,
			// and the branch ends with RemoveFields for all names.
			if (selected.StartsWith(DEUtils._key_ROWS_))
			{
				string selections = selected.Replace(DEUtils._key_ROWS_, string.Empty);
				List<DEField> fields = actPane.GetFieldByNames(selections);
				if (AreFieldsNumeric(fields) && AreFieldsChartable(fields))
				{
					AddReferenceOption("esri_dataengineering_chartListMenu_dataGrid");
					AddSeparatorOption();
				}
				AddOption("Fields", selections);
				AddOption("AttributeTable", selections);
				AddSeparatorOption();
				AddReferenceOption("esri_dataengineering_cleanToolsMenu_dataGrid");
				if (actPane.ContainTypes(selections, [DataEngineeringTreatFieldAsType.NumericType, DataEngineeringTreatFieldAsType.NominalType]))
				{
					// table
					if (actPane.IsTable && actPane.AllSameType(selections, DataEngineeringTreatFieldAsType.NumericType))
					{
						AddReferenceOption("esri_dataengineering_contructToolsMenu_dataGrid");
					}
					// feature or raster
					if (!actPane.IsTable)
					{
						AddReferenceOption("esri_dataengineering_contructToolsMenu_dataGrid");
					}
				}
				if (!actPane.IsTable)
				{
					AddReferenceOption("esri_dataengineering_integrateToolsMenu_dataGrid");
				}
				AddReferenceOption("esri_dataengineering_formatToolsMenu_dataGrid");
				AddSeparatorOption();
				AddOption("RemoveFields", selections);
			}
			else if (selected.StartsWith(DEUtils._key_ROW_))
			{
				string selections = selected.Replace(DEUtils._key_ROW_, string.Empty);
				string[] fields = selections.Split(';');

				DEField fld = actPane.GetFieldByName(fields[0]);
				if (fld == null || fld.IsChartable)
				{
					AddReferenceOption("esri_dataengineering_chartListMenu_dataGrid");
					AddSeparatorOption();
				}
				AddOption("Fields", selections);
				AddOption("AttributeTable", selections);
				AddSeparatorOption();
				AddReferenceOption("esri_dataengineering_cleanToolsMenu_dataGrid");
				AddReferenceOption("esri_dataengineering_contructToolsMenu_dataGrid");
				AddReferenceOption("esri_dataengineering_integrateToolsMenu_dataGrid");
				AddReferenceOption("esri_dataengineering_formatToolsMenu_dataGrid");
				AddSeparatorOption();
				AddOption("RemoveField", selections);

			}

			else if (selected.StartsWith(DEUtils._key_CELL_))
			{
				string[] cellInfo = selected.Replace(DEUtils._key_CELL_, string.Empty).Split(';');

				DEField fld = actPane.GetFieldByName(cellInfo[0]);
				if (fld == null)
				{
					return;
				}
				if (cellInfo[1] != "MiniChart")
				{
					if (cellInfo[1] == "")
					{
						return;
					}
					string statname = cellInfo[1];
					// The FieldType column's value is read under the name FieldTypeLabel. All
					// other columns pass their own name to look up the statistic text.
					if (statname == "FieldType")
					{
						statname = "FieldTypeLabel";
					}
					string valueStat = ReflectionSet.GetStatValueFromFld(fld, statname);
					// Minimum and Maximum offer an equality selection. For Double and Single
					// fields it is disabled with the float tooltip, as are Mode and LeastCommon
					// below. An empty statistic also disables it.
					if (cellInfo[1] == "Minimum" || cellInfo[1] == "Maximum")
					{
						string queryMem = GetQuery(fld, valueStat, "=");
						bool enabled = true;
						int menuProp = 0;
						if (fld.FieldType == FieldType.Double || fld.FieldType == FieldType.Single)
						{
							enabled = false;
							menuProp = 1;
						}
						AddSelection($"Select{cellInfo[1]}", queryMem, true, valueStat != "" && enabled, menuProp);
						AddSeparatorOption();
					}
					// Count offers a selection of every non-null record of the field. It is
					// enabled whenever the Count text is not empty.
					if (cellInfo[1] == "Count")
					{
						string queryMem = "{0} {1}";
						queryMem = string.Format(queryMem, fld.FieldName, "IS NOT NULL");
						AddSelection("SelectAll", queryMem, true, valueStat != "");
						AddSeparatorOption();
					}
					// Mode text can carry a frequency suffix after the _key___Freq___ separator,
					// and only the part before it is used as the value. The item is disabled for
					// an empty value, a float field, or a value holding the multiple-list marker.
					if (cellInfo[1] == "Mode")
					{
						string queryMem = fld.Mode;
						if (queryMem.Contains(DEUtils._key___Freq___))
						{
							queryMem = queryMem.Split(DEUtils._key___Freq___)[0];
						}
						string query = GetQuery(fld, queryMem, "=");
						bool enabled = true;
						int menuProp = 0;
						if (fld.FieldType == FieldType.Double || fld.FieldType == FieldType.Single)
						{
							menuProp = 1;
							enabled = false;
						}
						AddSelection("SelectMode", query, true, queryMem != "" & enabled && !queryMem.Contains(DEUtils._key__MultipleList__), menuProp);
						AddSeparatorOption();
					}
					if (cellInfo[1] == "LeastCommon")
					{
						string queryMem = fld.LeastCommon;
						if (queryMem.Contains(DEUtils._key___Freq___))
						{
							queryMem = queryMem.Split(DEUtils._key___Freq___)[0];

						}
						string query = GetQuery(fld, queryMem, "=");
						bool enabled = true;
						int menuProp = 0;
						if (fld.FieldType == FieldType.Double || fld.FieldType == FieldType.Single)
						{
							menuProp = 1;
							enabled = false;
						}
						AddSelection("SelectLeastCommon", query, true, queryMem != "" & enabled && !queryMem.Contains(DEUtils._key__MultipleList__), menuProp);
						AddSeparatorOption();
					}
					// IQR selects records strictly between the first and third quartiles, for
					// numeric fields only. It is disabled when IQR is empty or "0".
					if (cellInfo[1] == "IQR")
					{
						if (fld.TreatFieldAs == DataEngineeringTreatFieldAsType.NumericType)
						{
							string queryMem = $"{fld.FieldName} > {ParseInfo(fld, fld.FirstQuartile)} And {fld.FieldName} < {ParseInfo(fld, fld.ThirdQuartile)}";
							AddSelection("SelectWithinRange", queryMem, true, fld.IQR != "" && fld.IQR != "0");
							AddSeparatorOption();
						}
					}

					// For Mean, Median and the quartiles, the cell string is stored in
					// SelectionInStats2Level and the second-level select menu is referenced.
					// Quartiles need a non-nominal field and a value. Mean and Median need a value
					// other than the multiple marker. Otherwise a disabled placeholder appears,
					// except that Mean or Median equal to the multiple marker add nothing. Every
					// other column clears the stored string.
					if (cellInfo[1] == "Mean" || cellInfo[1] == "Median" ||
						  cellInfo[1] == "FirstQuartile" || cellInfo[1] == "ThirdQuartile")
					{
						if (cellInfo[1] == "ThirdQuartile" || cellInfo[1] == "FirstQuartile")
						{
							if (fld.TreatFieldAs != DataEngineeringTreatFieldAsType.NominalType && valueStat != "")
							{
								actPane.SelectionInStats2Level = selected;
								AddReferenceOption("esri_dataengineering_selectHeaderMenu");
								AddSeparatorOption();
							}
							else
							{

								AddSelection("Select", "", false, false);
								AddSeparatorOption();
							}

						}
						else if (valueStat != "" && valueStat != DEUtils._key__Multiple__)
						{
							actPane.SelectionInStats2Level = selected;
							AddReferenceOption("esri_dataengineering_selectHeaderMenu");
							AddSeparatorOption();
						}
						else if (valueStat != DEUtils._key__Multiple__)
						{
							AddSelection("Select", "", false, false);
							AddSeparatorOption();
						}
					}
					else
					{
						actPane.SelectionInStats2Level = "";
					}
					// Standard deviation is handled after the clearing above, so it stores the
					// cell string again before referencing the second-level menu.
					if (cellInfo[1] == "StandardDeviation")
					{
						if (fld.TreatFieldAs == DataEngineeringTreatFieldAsType.NumericType)
						{
							actPane.SelectionInStats2Level = selected;
							AddReferenceOption("esri_dataengineering_selectHeaderMenu");
							AddSeparatorOption();
						}
					}
					// Outliers use fences at 1.5 times the IQR beyond the quartiles. Example: Q1
					// 10, Q3 20 and IQR 10 give fences -5 and 35. Outliers are "F < -5 OR F > 35",
					// and inliers are the inclusive range between. A count of "0" or empty, or a
					// parse failure, leaves both items disabled.
					if (cellInfo[1] == "Outliers")
					{
						if (fld.TreatFieldAs == DataEngineeringTreatFieldAsType.NumericType)
						{
							if (valueStat == "0" || valueStat == "")
							{
								AddSelection("SelectOutliers", "", true, false);
								AddSelection("SelectInliers", "", true, false);
							}
							else
							{
								try
								{
									double iqr = double.Parse(fld.IQR, CultureInfo.InvariantCulture);
									double q1 = double.Parse(fld.FirstQuartile, CultureInfo.InvariantCulture);
									double q3 = double.Parse(fld.ThirdQuartile, CultureInfo.InvariantCulture);
									double valueMin = q1 - iqr * 1.5;
									double valueMax = q3 + iqr * 1.5;
									string queryMem = string.Format(CultureInfo.InvariantCulture, "{0} < {1}   OR  {0} > {2} ", fld.FieldName, valueMin, valueMax);
									AddSelection("SelectOutliers", queryMem, true, true);
									string queryMem1 = string.Format(CultureInfo.InvariantCulture, "{0} >= {1} AND  {0} <= {2} ", fld.FieldName, valueMin, valueMax);
									AddSelection("SelectInliers", queryMem1, true, true);
								}
								catch
								{
									AddSelection("SelectOutliers", "", true, false);
									AddSelection("SelectInliers", "", true, false);
								}
							}
							AddSeparatorOption();
						}
					}
					// Null selection is enabled only when the null count is present and not "0".
					if (cellInfo[1] == "NumberOfNulls")
					{
						bool aux = fld.NumberOfNulls != "" && fld.NumberOfNulls != "0";
						string queryMem = "{0} {1}";
						queryMem = string.Format(queryMem, fld.FieldName, "IS NULL");
						AddSelection("SelectNullValues", queryMem, true, aux);
						AddSeparatorOption();
					}

					// The copy value is converted per column kind. For Range the field's Range
					// text then replaces whatever the conversion returned.
					valueStat = ValueToCopyDependingOnFieldType(fld, statname, valueStat);

					if (statname == DEUtils._key_Range)
					{
						valueStat = fld.Range;
					}
					// Copy is disabled for an empty value and for any value holding the multiple
					// marker.
					AddOption("Copy", valueStat, valueStat != "" && !valueStat.Contains(DEUtils._key__Multiple__));
					if (cellInfo[1] == "NumberUniqueValues" &&
						fld.FieldType != FieldType.Double && fld.FieldType != FieldType.Single)
					{
						AddSeparatorOption();
						AddOption("EncodeField", cellInfo[0]);
					}
					if (cellInfo[1] == "Range")
					{
						if (fld.TreatFieldAs == DataEngineeringTreatFieldAsType.NumericType)
						{
							AddSeparatorOption();
							AddOption("StandardizeField", cellInfo[0]);
						}
					}
					if (cellInfo[1] == "Outliers")
					{
						if (fld.TreatFieldAs == DataEngineeringTreatFieldAsType.NumericType)
						{
							AddSeparatorOption();
							AddOption("TransformField", cellInfo[0]);
						}
					}
					if (cellInfo[1] == "Minimum" || cellInfo[1] == "Maximum")
					{
						if (fld.TreatFieldAs == DataEngineeringTreatFieldAsType.NumericType)
						{
							AddSeparatorOption();
							AddOption("StandardizeField", cellInfo[0]);
						}
					}
					// Whatever the shape type, a numeric field from a non-raster source gets
					// FillMissingValues on the NumberOfNulls cell, since both shape branches add
					// the same item.
					if (!actPane.IsFromRaster)
					{
						if (cellInfo[1] == "NumberOfNulls")
						{
							if (actPane.ShapeType == mitaDorType.mitaDorPolygon ||
								actPane.ShapeType == mitaDorType.mitaDorPoint)
							{
								if (fld.TreatFieldAs == DataEngineeringTreatFieldAsType.NumericType)
								{
									AddSeparatorOption();
									AddOption("FillMissingValues", cellInfo[0]);
								}
							}
							else
							{
								if (fld.TreatFieldAs == DataEngineeringTreatFieldAsType.NumericType)
								{
									AddSeparatorOption();
									AddOption("FillMissingValues", cellInfo[0]);
								}
							}
						}
					}
					if (cellInfo[1] == "StandardDeviation" ||
						cellInfo[1] == "CoefficientOfVariation" ||
						cellInfo[1] == "FirstQuartile" ||
						cellInfo[1] == "ThirdQuartile" ||
						cellInfo[1] == "IQR")
					{
						if (fld.TreatFieldAs == DataEngineeringTreatFieldAsType.NumericType)
						{
							AddSeparatorOption();
							AddOption("StandardizeField", cellInfo[0]);
							AddOption("TransformField", cellInfo[0]);
						}
					}

					if (cellInfo[1] == "Skewness" || cellInfo[1] == "Kurtosis")
					{
						if (fld.TreatFieldAs == DataEngineeringTreatFieldAsType.NumericType)
						{
							AddSeparatorOption();
							AddOption("TransformField", cellInfo[0]);
						}
					}
					// Every non-chart cell menu ends with the column and row header menus, which
					// rebuild this cell's selection as a header or a row selection.
					AddSeparatorOption();
					AddReferenceOption("esri_dataengineering_columnHeaderMenu");
					AddReferenceOption("esri_dataengineering_rowHeaderMenu");
				}
				// Mini-chart cell: numeric fields open a histogram, nominal fields a bar chart and
				// timestamp fields a line chart. A weight field, when set, is appended to the
				// value through weightFieldFormat. Fields that cannot be charted show the item
				// disabled, with a tooltip formatted with the field type label.
				if (cellInfo[1] == "MiniChart")
				{
					string col = CurrentCellColumn(selected);
					string row = CurrentCellRow(selected);
					if (row != "" && col != "")
					{
						if (fld.TreatFieldAs == DataEngineeringTreatFieldAsType.NumericType)
						{
							if (fld.IsChartable)
							{
								if (!string.IsNullOrEmpty(fld.WWeightField))
								{
									AddOption("OpenHistogram", cellInfo[0] + string.Format(DEUtils.weightFieldFormat, fld.WWeightField), enabled: true);
								}
								else
								{
									AddOption("OpenHistogram", cellInfo[0]);
								}
								AddReferenceOption("esri_dataengineering_chartHeaderMenu");
							}
							else
							{
								if (!string.IsNullOrEmpty(fld.WWeightField))
								{
									AddOption("OpenHistogram", cellInfo[0] + string.Format(DEUtils.weightFieldFormat, fld.WWeightField), enabled: false, string.Format(DEResources.DisabledChartTooltip, fld.FieldTypeLabel));

								}
								else
								{
									AddOption("OpenHistogram", cellInfo[0], enabled: false, string.Format(DEResources.DisabledChartTooltip, fld.FieldTypeLabel));
								}
							}
							AddSeparatorOption();
							AddOption("StandardizeField", cellInfo[0]);
							AddOption("TransformField", cellInfo[0]);
							AddOption("ReclassifyField", cellInfo[0]);
						}
						if (fld.TreatFieldAs == DataEngineeringTreatFieldAsType.NominalType)
						{
							if (fld.IsChartable)
							{
								if (!string.IsNullOrEmpty(fld.WWeightField))
								{
									AddOption("OpenBar", cellInfo[0] + string.Format(DEUtils.weightFieldFormat, fld.WWeightField), enabled: true);

								}
								else
								{
									AddOption("OpenBar", cellInfo[0]);
								}
								AddReferenceOption("esri_dataengineering_chartHeaderMenu");
							}
							else
							{
								if (!string.IsNullOrEmpty(fld.WWeightField))
								{
									AddOption("OpenBar", cellInfo[0] + string.Format(DEUtils.weightFieldFormat, fld.WWeightField), enabled: false, string.Format(DEResources.DisabledChartTooltip, fld.FieldTypeLabel));
								}
								else
								{
									AddOption("OpenBar", cellInfo[0], enabled: false, string.Format(DEResources.DisabledChartTooltip, fld.FieldTypeLabel));
								}
							}
							AddSeparatorOption();
							AddOption("ReclassifyField", cellInfo[0]);
							AddOption("EncodeField", cellInfo[0]);
						}
						if (fld.TreatFieldAs == DataEngineeringTreatFieldAsType.TimestampType)
						{
							if (fld.IsChartable)
							{
								// Raster timestamp fields whose type is in
								// RasterAdditionalUnchartibleFieldTypes show the line item
								// disabled even though the field is marked chartable.
								if (!actPane.IsFromRaster || !DEUtils.RasterAdditionalUnchartibleFieldTypes.Contains(fld.WField.Field.Type))
								{
									AddOption("OpenLine", cellInfo[0]);
								}
								else
								{
									AddOption("OpenLine", cellInfo[0], enabled: false, string.Format(DEResources.DisabledChartTooltip_Line, fld.FieldTypeLabel));
								}
								AddReferenceOption("esri_dataengineering_chartHeaderMenu");
							}
							else
							{
								AddOption("OpenLine", cellInfo[0], enabled: false, string.Format(DEResources.DisabledChartTooltip_Line, fld.FieldTypeLabel));
							}
							if (!actPane.IsFromRaster && fld.FieldType != FieldType.TimeOnly)
							{
								AddSeparatorOption();
								AddOption("ConvertTemporalField", cellInfo[0]);
							}
						}
						AddSeparatorOption();
						AddReferenceOption("esri_dataengineering_columnHeaderMenu");
						AddReferenceOption("esri_dataengineering_rowHeaderMenu");
					}
				}
				return;
			}
			// Header selection: sorting is enabled only when IsOneFilterApplied returns something
			// other than Unknown. The MiniChart and Chart columns offer only hide and freeze.
			if (selected.StartsWith(DEUtils._key_HEADER_))
			{
				string row = selected.Replace(DEUtils._key_HEADER_, string.Empty);

				if (row != "MiniChart" && row != "Chart")
				{
					if (actPane.StatPane.IsOneFilterApplied(row) != DataEngineeringTreatFieldAsType.Unknown)
					{
						AddOption("SortAscending", row);
						AddOption("SortDescending", row);
					}
					else
					{
						AddOption("SortAscending", row, false);
						AddOption("SortDescending", row, false);
					}
					AddOption("HideColumn", row);
					AddOption("FreezeUnfreeze", row);
				}
				else
				{
					AddOption("HideColumn", row);
					AddOption("FreezeUnfreeze", row);
				}
			}
		}

		/// <summary>
		/// Called by the framework before the menu is shown. With no statistics pane active, no
		/// items are added.
		/// </summary>
		protected override void OnPopup()
		{
			if (FrameworkApplication.Panes.ActivePane is OutlineStatisticsViewModel actPane)
			{
				SelectMenu(actPane);
			}
		}

		/// <summary>
		/// Adds chart items for the fields list selection and returns the encoded selection, so the
		/// ribbon branch can tell that nothing was selected. A single field goes to ChartsMenus.
		/// Several all-numeric fields follow the same two or more-than-two rules as the grid
		/// branch. Mixed types offer the box plot and scatter matrix, enabled, with every name.
		/// </summary>
		private string UpdateChartMenusFromListOfFields(OutlineStatisticsViewModel actPane)
		{
			var selected = GetFields(actPane);
			if (ContainField(selected))
			{
				string fieldName = CurrentFieldOrFieldsAsString(selected);
				if (fieldName != "")
				{
					ChartsMenus(actPane, fieldName);
				}
			}
			if (ContainFields(selected))
			{
				string fieldsNames = CurrentFieldsOrFieldsAsString(selected);
				if (fieldsNames != "")
				{
					List<DEField> fields = actPane.GetFieldByNames(fieldsNames);
					if (AreFieldsNumeric(fields))
					{
						if (fields.Count == 2)
						{
							if (actPane.IsFromRaster)
							{
								AddOption("ScatterPlot", fieldsNames);
							}
							else
							{
								AddOption("PieChart", fieldsNames);
								AddOption("QQPlot", fieldsNames);
								AddOption("BoxPlot", fieldsNames);
								AddOption("ScatterPlot", fieldsNames);
							}
						}
						if (fields.Count > 2)
						{
							if (actPane.IsFromRaster)
							{
								AddOption("ScatterPlotMatrix", fieldsNames);
							}
							else
							{
								AddOption("PieChart", fieldsNames);
								AddOption("BoxPlot", fieldsNames);
								AddOption("ScatterPlotMatrix", fieldsNames);
							}
						}
					}
					else
					{
						if (actPane.IsFromRaster)
						{
							AddOption("ScatterPlotMatrix", fieldsNames);
						}
						else
						{
							AddOption("BoxPlot", fieldsNames);
							AddOption("ScatterPlotMatrix", fieldsNames);
						}
					}
				}
			}
			return selected;
		}

		/// <summary>
		/// Turns a statistic into clipboard text. A frequency suffix is removed first. Numeric
		/// statistic columns are parsed as invariant text and re-emitted in the current culture,
		/// with a parse failure giving an empty string. Range goes through ParseNumberAndTimeStamp,
		/// and text columns pass as they are. Multiple-list values are expanded by
		/// DEUtils.ValuesFromList and joined with '|'. Everything else goes through ParseInfo with
		/// the current culture.
		/// </summary>
		private static string ValueToCopyDependingOnFieldType(DEField fld, string stat, string valueStat)
		{
			string valueFinal = "";
			if (valueStat.Contains(DEUtils._key___Freq___))
			{
				valueStat = valueStat.Split(DEUtils._key___Freq___)[0];
			}
			if (DEUtils.NumericColumnsForAlls.Contains(stat))
			{
				if (valueStat != "")
				{
					try
					{
						valueFinal = double.Parse(valueStat, CultureInfo.InvariantCulture).ToString();
					}
					catch
					{

					}
				}
			}
			else if (stat == DEUtils._key_Range)
			{
				valueFinal = ParseNumberAndTimeStamp(fld, valueStat);
			}
			else if (DEUtils.TextColumnsForAlls.Contains(stat))
			{
				valueFinal = valueStat;
			}
			else if (valueStat.Contains(DEUtils._key__MultipleList__))
			{
				var arr = DEUtils.ValuesFromList(valueStat, fld.WField.Field, fld.Precision == 1, out long retType, out long nullC);
				if (arr != null)
				{
					valueFinal = string.Join("|", arr);
				}
			}
			else
			{
				valueFinal = ParseInfo(fld, valueStat, CultureInfo.CurrentCulture);
			}
			return valueFinal;
		}

		/// <summary>
		/// Construct tools sub-menu. A single field, row or cell gets field-level tools chosen by
		/// treat-as type and source kind. Several fields or rows get tools on filtered name lists.
		/// Rate calculation needs every field numeric and a non-empty numeric list.
		/// </summary>
		private void ConstrucTools(string selected, OutlineStatisticsViewModel actPane, bool useRow = false)
		{
			bool find = false;
			if (ContainCell(selected) || ContainRoW(selected) || ContainField(selected))
			{
				find = true;
			}
			bool findR = false;
			if (ContainFields(selected) || ContainRows(selected))
			{
				findR = true;
			}
			if (find)
			{
				string fieldName = CurrentFieldOrFieldsAsString(selected);
				if (fieldName != "")
				{
					DEField fromField = actPane.GetFieldByName(fieldName);
					AddOption("CalculateField", fromField.FieldName);
					AddOption("AddField");
					if (!actPane.IsFromRaster)
					{
						if (fromField.TreatFieldAs == DataEngineeringTreatFieldAsType.NumericType)
						{
							AddOption("CalculateRates");
						}
						if (fromField.IsMappable && !actPane.IsTable)
						{
							string fname = fromField.FieldName;
							// Timestamp fields open the geometry attributes tool with no field
							// value, while other mappable fields pass their name.
							if (fromField.TreatFieldAs == DataEngineeringTreatFieldAsType.TimestampType)
							{
								fname = "";
							}
							AddOption("CalculateGeometryAttributes", fname);
						}
					}
					if (fromField.TreatFieldAs == DataEngineeringTreatFieldAsType.NumericType)
					{
						AddOption("TransformField", fromField.FieldName);
						AddOption("StandardizeField", fromField.FieldName);
						if (!actPane.IsFromRaster)
						{
							AddOption("DimensionReduction", fromField.FieldName);
						}
					}
					if (!actPane.IsFromRaster)
					{
						if (fromField.TreatFieldAs == DataEngineeringTreatFieldAsType.TimestampType ||
							fromField.TreatFieldAs == DataEngineeringTreatFieldAsType.NumericType)
						{
							AddOption("TimeSeriesSmoothing", fromField.FieldName);
						}
					}
				}
			}

			if (findR)
			{
				string fieldsNames = CurrentFieldsOrFieldsAsString(selected);
				if (fieldsNames != "")
				{
					string numericAndNominalFields = actPane.GetValidFieldNamesFromString(fieldsNames, DataEngineeringTreatFieldAsType.NumericType,
						DataEngineeringTreatFieldAsType.NominalType);
					string numericFields = actPane.GetValidFieldNamesFromString(fieldsNames, DataEngineeringTreatFieldAsType.NumericType,
						DataEngineeringTreatFieldAsType.Unknown);
					bool fieldNum = actPane.AllSameType(fieldsNames, DataEngineeringTreatFieldAsType.NumericType);
					if (!actPane.IsFromRaster)
					{
						if (numericFields != "" && fieldNum)
						{
							AddOption("CalculateRates");
						}
						if (!actPane.IsTable)
						{
							AddOption("CalculateGeometryAttributes", numericAndNominalFields);
						}
					}
					if (fieldNum)
					{
						AddOption("TransformField", numericFields);
						AddOption("StandardizeField", numericFields);
						if (!actPane.IsFromRaster)
						{
							AddOption("DimensionReduction", numericFields);
						}
					}
				}
			}
		}

		/// <summary>
		/// Format tools sub-menu. Temporal, time zone, pivot and transpose items are not offered
		/// for raster sources. Reclassify is skipped for timestamps. Encode is offered only for
		/// small, big and plain integer, string and date storage types.
		/// </summary>
		private void FormatTools(string selected, OutlineStatisticsViewModel actPane, bool useRow = false)
		{
			bool find = false;
			if (ContainCell(selected) || ContainRoW(selected) || ContainField(selected))
			{
				find = true;
			}
			bool findR = false;
			if (ContainFields(selected) || ContainRows(selected))
			{
				findR = true;
			}
			if (find)
			{
				string fieldName = CurrentFieldOrFieldsAsString(selected);
				if (fieldName != "")
				{
					DEField fromField = actPane.GetFieldByName(fieldName);
					if (!actPane.IsFromRaster)
					{
						if (fromField.FieldType != FieldType.TimeOnly)
						{
							AddOption("ConvertTemporalField", fromField.FieldName);
						}
						if (fromField.FieldType == FieldType.Date)
						{
							AddOption("ConvertTimeZone", fromField.FieldName);
						}
						AddOption("PivotTable", fromField.FieldName);
						AddOption("TransposeFields", fromField.FieldName);
					}
					if (fromField.TreatFieldAs != DataEngineeringTreatFieldAsType.TimestampType)
					{
						AddOption("ReclassifyField", fromField.FieldName);
					}
					if (fromField.FieldType == FieldType.SmallInteger ||
						fromField.FieldType == FieldType.Integer ||
						fromField.FieldType == FieldType.String ||
						fromField.FieldType == FieldType.Date ||
						fromField.FieldType == FieldType.BigInteger)
					{
						AddOption("EncodeField", fromField.FieldName);
					}
				}
			}
			if (findR && !actPane.IsFromRaster)
			{
				string fieldsNames = CurrentFieldsOrFieldsAsString(selected);
				if (fieldsNames != "")
				{
					actPane.GetFieldByNames(fieldsNames);
					AddOption("PivotTable", fieldsNames);
					AddOption("TransposeFields", fieldsNames);
				}
			}
		}

		/// <summary>
		/// Integrate tools sub-menu, chosen by source kind: raster sources get only JoinField,
		/// tables add Append, and feature sources get the spatial tools. Any selection that is not
		/// a single field, row or cell, including an empty one, takes the multi-field branch.
		/// ApportionPolygon there needs polygon shapes and at least one numeric name.
		/// </summary>
		private void IntegrateTools(string selected, OutlineStatisticsViewModel actPane, bool useRow = false)
		{
			bool find = false;
			if (ContainCell(selected) || ContainRoW(selected) || ContainField(selected))
			{
				find = true;
			}

			if (find)
			{
				string field = CurrentFieldOrFieldsAsString(selected);
				if (field != "")
				{
					DEField fromField = actPane.GetFieldByName(field);
					if (actPane.IsFromRaster)
					{
						AddOption("JoinField", fromField.FieldName);
					}
					else
					{
						if (actPane.IsTable)
						{
							AddOption("Append");
							AddOption("JoinField", fromField.FieldName);
						}
						else
						{
							AddOption("Append");
							AddOption("SpatialJoin");
							AddOption("JoinField", fromField.FieldName);
							AddOption("Near");

							string bestRows = actPane.GetValidFieldNamesFromString(field, DataEngineeringTreatFieldAsType.NumericType, DataEngineeringTreatFieldAsType.Unknown);
							AddOption("SummarizeWithin", bestRows);
							AddOption("SummarizeNearby");
							AddOption("Sample");
							AddOption("Enrich");
							if (actPane.ShapeType == mitaDorType.mitaDorPolygon)
							{
								if (fromField.TreatFieldAs == DataEngineeringTreatFieldAsType.NumericType)
								{
									AddOption("ApportionPolygon", fromField.FieldName);
								}
							}
						}
					}
				}
			}
			else
			{
				string field = CurrentFieldsOrFieldsAsString(selected);
				if (actPane.IsFromRaster)
				{
					AddOption("JoinField");

				}
				else
				{
					if (actPane.IsTable)
					{
						AddOption("Append");
						AddOption("JoinField");
					}
					else
					{
						AddOption("Append");
						AddOption("SpatialJoin");
						AddOption("JoinField");
						AddOption("Near");
						string bestRows = actPane.GetValidFieldNamesFromString(field, DataEngineeringTreatFieldAsType.NumericType, DataEngineeringTreatFieldAsType.Unknown);

						AddOption("SummarizeWithin", bestRows);
						AddOption("SummarizeNearby");
						AddOption("Sample");
						AddOption("Enrich");
						if (actPane.ShapeType == mitaDorType.mitaDorPolygon && bestRows != "")
						{
							AddOption("ApportionPolygon", bestRows);
						}
					}
				}
			}
		}

		/// <summary>
		/// Clean tools sub-menu. Tables and rasters disable delete and alter for geometry and
		/// object ID fields, and DeleteRows appears only for non-raster sources. Feature sources
		/// always get Project and DeleteRows, fill-missing for numeric fields on polygon or point
		/// layers, and spatial outlier detection on points. Multi-field selections on rasters add
		/// nothing.
		/// </summary>
		private void CleanTools(string selected, OutlineStatisticsViewModel actPane, bool useRow = false)
		{
			bool find = false;
			if (ContainCell(selected) || ContainRoW(selected) || ContainField(selected))
			{
				find = true;
			}
			bool findR = false;
			if (ContainFields(selected) || ContainRows(selected))
			{
				findR = true;
			}
			if (find)
			{
				string fieldName = CurrentFieldOrFieldsAsString(selected);
				if (fieldName != "")
				{
					DEField fromField = actPane.GetFieldByName(fieldName);
					if (actPane.IsTable || actPane.IsFromRaster)
					{
						// table
						if (fromField.FieldType != FieldType.Geometry && fromField.FieldType != FieldType.OID)
						{
							AddOption("DeleteField", fromField.FieldName);
							AddOption("AlterField", fromField.FieldName);
							if (!actPane.IsFromRaster)
							{
								AddOption("DeleteRows");
								if (fromField.TreatFieldAs == DataEngineeringTreatFieldAsType.NumericType)
								{
									AddOption("FillMissingValues", fromField.FieldName);
								}
							}
						}
						else
						{
							AddOption("DeleteField", fromField.FieldName, false);
							AddOption("AlterField", fromField.FieldName, false);
							if (!actPane.IsFromRaster)
							{
								AddOption("DeleteRows");
								AddOption("FillMissingValues", fromField.FieldName, false);
							}
						}
					}
					else
					{
						if (fromField.FieldType != FieldType.Geometry && fromField.FieldType != FieldType.OID)
						{
							AddOption("DeleteField", fromField.FieldName);
							AddOption("AlterField", fromField.FieldName);
						}
						AddOption("Project");
						AddOption("DeleteRows");
						if (fromField.TreatFieldAs == DataEngineeringTreatFieldAsType.NumericType)
						{
							if (actPane.ShapeType == mitaDorType.mitaDorPolygon ||
								actPane.ShapeType == mitaDorType.mitaDorPoint)
							{
								AddOption("FillMissingValues", fromField.FieldName);
							}
						}
						if (actPane.ShapeType == mitaDorType.mitaDorPoint)
						{
							AddOption("SpatialOutlierDetection");
						}
					}
				}
			}
			if (findR)
			{
				string fieldsNames = CurrentFieldsOrFieldsAsString(selected);
				if (fieldsNames != "")
				{
					string numericFields = actPane.GetValidFieldNamesFromString(fieldsNames, DataEngineeringTreatFieldAsType.Unknown,
						DataEngineeringTreatFieldAsType.Unknown);
					string numericFieldsClean = actPane.GetValidFieldNamesFromString(fieldsNames, DataEngineeringTreatFieldAsType.NumericType,
					DataEngineeringTreatFieldAsType.Unknown);
					if (actPane.IsFromRaster)
					{
						return;
					}
					if (actPane.IsTable)
					{
						AddOption("DeleteField", numericFields);
						if (actPane.AllSameType(fieldsNames, DataEngineeringTreatFieldAsType.NumericType))
						{
							AddOption("FillMissingValues", numericFieldsClean);
						}
					}
					else
					{
						AddOption("DeleteField", numericFields);
						if (numericFieldsClean != "")
						{
							if (actPane.ShapeType == mitaDorType.mitaDorPolygon ||
								actPane.ShapeType == mitaDorType.mitaDorPoint)
							{
								AddOption("FillMissingValues", numericFieldsClean);
							}
						}
						if (actPane.ShapeType == mitaDorType.mitaDorPoint)
						{
							AddOption("SpatialOutlierDetection");
						}
						AddOption("Project");
						AddOption("DeleteRows");
					}
				}
			}
		}

		/// <summary>
		/// Chart items for one field, by storage type and treat-as type. The four checks are
		/// independent, so a field matching both a storage-type test and a treat-as test gets both
		/// groups. Raster sources get a reduced set, with the weight field suffix appended to the
		/// value when one is set.
		/// </summary>
		private void ChartsMenus(OutlineStatisticsViewModel actPane, string row)
		{
			DEField fromField = actPane.GetFieldByName(row);
			if (fromField.FieldType == FieldType.Integer || fromField.FieldType == FieldType.SmallInteger ||
				fromField.FieldType == FieldType.BigInteger)
			{
				if (actPane.IsFromRaster)
				{
					AddOption("BarChart", row + (string.IsNullOrEmpty(fromField.WWeightField) ? "" :
						string.Format(DEUtils.weightFieldFormat, fromField.WWeightField)));
					AddOption("Histogram", row + (string.IsNullOrEmpty(fromField.WWeightField) ? "" :
						string.Format(DEUtils.weightFieldFormat, fromField.WWeightField)));
				}
				else
				{
					AddOption("BarChart", row);
					AddOption("PieChart", row);
					AddOption("LineChart", row);
					AddOption("QQPlot", row);
					AddOption("Histogram", row);
					AddOption("BoxPlot", row);
				}
			}
			if (fromField.FieldType == FieldType.Double || fromField.FieldType == FieldType.Single)
			{
				if (actPane.IsFromRaster)
				{
					AddOption("Histogram", row + (string.IsNullOrEmpty(fromField.WWeightField) ? "" :
						string.Format(DEUtils.weightFieldFormat, fromField.WWeightField)));
				}
				else
				{
					AddOption("LineChart", row);
					AddOption("QQPlot", row);
					AddOption("Histogram", row);
					AddOption("BoxPlot", row);
				}
			}
			if (fromField.TreatFieldAs == DataEngineeringTreatFieldAsType.NominalType)
			{
				if (actPane.IsFromRaster)
				{
					AddOption("BarChart", row + (string.IsNullOrEmpty(fromField.WWeightField) ? "" :
						string.Format(DEUtils.weightFieldFormat, fromField.WWeightField)));

				}
				else
				{
					AddOption("BarChart", row);
					AddOption("PieChart", row);
				}
			}
			if (fromField.TreatFieldAs == DataEngineeringTreatFieldAsType.TimestampType)
			{
				if (actPane.IsFromRaster)
				{
					AddOption("BarChart", row + (string.IsNullOrEmpty(fromField.WWeightField) ? "" :
						string.Format(DEUtils.weightFieldFormat, fromField.WWeightField)));
				}
				else
				{
					AddOption("BarChart", row);
					AddOption("LineChart", row);
					AddOption("DataClock", row);
					AddOption("CalendarHeatChart", row);
				}
			}
		}

		/// <summary>
		/// Handles "_delegate" items at click time and re-reads the active pane then. The type is
		/// the option key passed by AddOption, and the value is the field or statistic text.
		/// </summary>
		private void OnToolSelected(string type, string value)
		{
			if (FrameworkApplication.Panes.ActivePane is OutlineStatisticsViewModel actPane)
			{
				if (type == "HideColumn")
				{
					actPane.HideColumn(value);
				}
				if (type == "FreezeUnfreeze")
				{
					actPane.FreezeColumn(value);
				}
				if (type == "RemoveFields")
				{
					actPane.RemoveFieldFromStats(value);
				}
				if (type == "RemoveField")
				{
					actPane.RemoveFieldFromStats(value);
				}
				if (type == "Copy")
				{
					// The multiple marker is copied as the localized "multiple values" text. Other
					// non-empty values have '‽' replaced by ';' before copying, and clipboard
					// exceptions are ignored.
					if (value == DEUtils._key__Multiple__)
					{
						try
						{
							System.Windows.Clipboard.SetText(DEResources.MultipleValues);
						}
						catch { }
					}
					else
					{
						if (value != "")
						{
							try
							{
								System.Windows.Clipboard.SetText(value.Replace("‽", ";"));
							}
							catch { }
						}
					}

				}
				if (type == "SortDescending")
				{
					actPane.StatPane.SortColumn(value, true);
				}
				if (type == "SortAscending")
				{
					actPane.StatPane.SortColumn(value, false);
				}
				// Matches both "AddToStatistics" and "AddToStatisticsAndCalculate". The second
				// argument is true only for the calculate variant.
				if (type.Contains("AddToStatistics"))
				{
					actPane.AddFieldsToCalculate(value, type != "AddToStatistics", false, false);
				}
			}
		}

		/// <summary>
		/// Handles "_delegateTool" items. Chart types open a chart, the copy-to-new-field tool is
		/// recognised by its label, and types with a geoprocessing toolbox prefix open a tool with
		/// per-tool arguments. Selection, fields and attribute table requests go to the pane. Every
		/// path returns true.
		/// </summary>
		private async Task<bool> OnTool(string type, string value, string label)
		{
			Pane pane = FrameworkApplication.Panes.ActivePane;
			if (pane is OutlineStatisticsViewModel actPane)
			{

				if (type == "line" || type == "bar" ||
					type == "boxPlot" || type == "qqPlot" ||
					type == "histogram" || type == "dataClock" ||
					type == "matrixHeatChart" || type == "calendarHeatChart" ||
					type == "scatter" || type == "scatterMatrix" || type == "pie")
				{
					// The static LoadedPytInfo flag is set before the await, so only the first
					// chart request shows the wait message and restores it afterwards.
					bool displayWait = false;
					if (!OutlineStatistics.LoadedPytInfo)
					{
						displayWait = true;
						OutlineStatistics.LoadedPytInfo = true;
					}
					if (displayWait)
					{
						actPane.IsNotCalculating = false;
						actPane.EnabledWaitMessage(1, false);
					}
					// A non-empty value opens the chart for those fields with no label. An empty
					// value passes the item label instead.
					if (value != "")
					{
						await actPane.OutStats.NewChartTableField(value, type, "");
					}
					else
					{
						await actPane.OutStats.NewChartTableField(value, type, label);
					}
					if (displayWait)
					{
						actPane.IsNotCalculating = true;
						actPane.EnabledWaitMessage(0, false);
					}
					return true;
				}
				if (label == DEResources.CopyDataToNewField)
				{
					await actPane.OutStats.OpenToolCopyNewField(value);
					return true;
				}
				if (
					type.Contains("stpm.") ||
					type.Contains("management.") ||
					type.Contains("sa.") ||
					type.Contains("stats.") ||
					type.Contains("analysis.")
				)
				{
					if (type == "sa.Sample")
					{
						await actPane.OutStats.OpenTool("", type, "", 1, 1, DEResources.Sample);
						return true;
					}
					if (type == "analysis.SummarizeWithin")
					{
						await actPane.OutStats.OpenTool("", type, value, 4, 1, null);
						return true;
					}
					if (
						type == "stpm.FillMissingValues" ||
						type == "stats.TimeSeriesSmoothing" ||
						type == "stats.DimensionReduction"
					)
					{
						await actPane.OutStats.OpenTool("", type, value, 2, 0, null);
						return true;
					}
					if (type == "management.Append")
					{
						await actPane.OutStats.OpenTool("", type, value, 1, 1, null);
						return true;
					}
					// Prefixed tools without a special case open with the default arguments. The
					// later type checks then still run, though none of them match a prefixed type.
					await actPane.OutStats.OpenTool("", type, value, 1, 0, null);
				}
				if (type == "MiniChart")
				{
					await actPane.OpenMiniChart(value);
				}
				if (type == "Selection")
				{
					await actPane.OutStats.Selection(value);
				}
				if (type == "Fields")
				{
					actPane.StatPane?.OpenFields(value);
				}
				if (type == "AttributeTable" && actPane.StatPane != null)
				{
					if (value != "")
					{
						actPane.OpenTable(value);
					}
					else
					{
						actPane.StatPane.OpenAttributeTable();
					}
				}
			}
			return true;
		}
	}
}
