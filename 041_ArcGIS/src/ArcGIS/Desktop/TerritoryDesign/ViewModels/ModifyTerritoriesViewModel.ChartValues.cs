/*
 * Keeps the per-territory values in the territories grid in step with the active layer's data and
 * the map selection. __UpdateTerritoriesTableData reads field values by object ID and writes them
 * into each row's TerritoryValue. It also builds per-column sum, count and maximum. For each
 * refreshed column it then runs _UpdateViolations, recomputes the chart maximum and runs
 * _UpdateChartValues, which may go on to _UpdateChartForecastValues. Violation flags have to be
 * set before chart values, because line visibility and violation text read them. The selection
 * helpers fill the shared fields _selectionParentTerrs and _filterSelectedOIDs, which filtering
 * and forecast invalidation then use.
 */
using DataTableSourceRows = System.Collections.ObjectModel.ObservableCollection<ArcGIS.Desktop.TerritoryDesign.Controls.DataTableSourceRow>;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Extensions;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.TerritoryDesign.Controls;
using ArcGIS.Desktop.TerritoryDesign.Views;
using ArcGIS.Core.Data;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Analyst3D;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;

using ESRI.ArcGIS.esriSystem;
using seldaRex;
using ArcGIS.Core.Data.DDL;

namespace ArcGIS.Desktop.TerritoryDesign.ViewModels
{
	internal partial class ModifyTerritoriesViewModel : DockPane
	{
		/// <summary>
		/// Recomputes, on the queued task thread, each row's constraint visibility and violation
		/// flags against the column's minimum and maximum capacity. A NaN bound means that bound is
		/// absent. Example: with min 10 and max 50, a value of 60 sets IsMaxViolated and
		/// HasViolations; a value of exactly 50 sets neither, because the comparisons are strict.
		/// </summary>
		private Task _UpdateViolations(DataTableSource territoriesTable, DataTableSourceColumn col)
		{
			return QueuedTask.Run(() =>
			{
				double balancedValue = col.BalancingValue;
				double minValue = col.MinCapacityValue;
				double maxValue = col.MaxCapacityValue;
				bool hasIdeal = !double.IsNaN(col.IdealCapacityValue);
				bool hasBal = !double.IsNaN(balancedValue);
				bool hasMin = !double.IsNaN(minValue);
				bool hasMax = !double.IsNaN(maxValue);

				DataTableSourceRows drows = territoriesTable.Rows;
				foreach (DataTableSourceRow trow in drows)
				{
					var t = trow[TerritoryNameColumn] as Territory;
					var v = trow[col.RowBinding] as TerritoryValue;

					// Set the controls visibility 
					v.HasConstraints = hasMin || hasMax;
					v.HasMin = hasMin;
					v.HasMax = hasMax;
					v.HasIdeal = hasIdeal;
					// The balance marker shows only when there is a balancing value and no ideal
					// value, so an ideal value takes precedence over balancing.
					v.HasBalance = !hasIdeal && hasBal;

					// reset violations
					v.IsMinViolated = false;
					v.IsMaxViolated = false;
					v.IsAssignMinViolated = false;
					v.IsAssignMaxViolated = false;
					v.IsUnAssignMinViolated = false;
					v.IsUnAssignMaxViolated = false;

					// Min and max checks run only when the value is a number.
					double value = Helpers.ToDoubleOrNAN(v.Value);
					if (!double.IsNaN(value))
					{
						v.IsMinViolated = hasMin ? value < minValue : false;
						v.IsMaxViolated = hasMax ? value > maxValue : false;
						v.HasViolations = v.IsMinViolated || v.IsMaxViolated;
					}
					else
					{
						// A missing value counts as no violation, so HasViolations is cleared.
						v.HasViolations = false;
						value = 0;
					}

					// The assign flags were reset above, so they stay false when there is no
					// assignment forecast. HasAssignViolations is recomputed on every pass either
					// way.
					if (!double.IsNaN(v.ForecastAssign))
					{
						v.IsAssignMinViolated = hasMin ? v.ForecastAssign < minValue : false;
						v.IsAssignMaxViolated = hasMax ? v.ForecastAssign > maxValue : false;
					}
					v.HasAssignViolations = v.IsAssignMinViolated || v.IsAssignMaxViolated;

					// Unassignment forecasts are checked only for territories that have a
					// selection. Otherwise the unassign flags keep the false value from the reset.
					if (t.HasSelection && !double.IsNaN(v.ForecastUnAssign))
					{
						v.IsUnAssignMinViolated = hasMin ? v.ForecastUnAssign < minValue : false;
						v.IsUnAssignMaxViolated = hasMax ? v.ForecastUnAssign > maxValue : false;
					}
					v.HasUnAssignViolations = v.IsUnAssignMinViolated || v.IsUnAssignMaxViolated;
				}
			});
		}

		/// <summary>
		/// Turns each row's value into pixel positions scaled by the column's MaxChartValue onto
		/// BarChartWidth. Example: value 25, MaxChartValue 100 and BarChartWidth 200 give a bar 50
		/// wide. Charts are drawn only when MaxChartValue is a number and the chart option is on.
		/// The auto line visibility and violation text read flags set by _UpdateViolations, so that
		/// method must run first.
		/// </summary>
		private Task _UpdateChartValues(DataTableSource territoriesTable, DataTableSourceColumn col, bool updateForecast)
		{
			return QueuedTask.Run(() =>
			{
				double maxChartValue = col.MaxChartValue;
				bool showingCharts = !double.IsNaN(maxChartValue) && IsShowChartOn;
				double balancedValue = col.BalancingValue;
				double minValue = col.MinCapacityValue;
				double maxValue = col.MaxCapacityValue;
				bool hasIdeal = !double.IsNaN(col.IdealCapacityValue);
				bool hasBal = !double.IsNaN(balancedValue);
				bool hasMin = !double.IsNaN(minValue);
				bool hasMax = !double.IsNaN(maxValue);

				DataTableSourceRows drows = territoriesTable.Rows;
				foreach (DataTableSourceRow trow in drows)
				{
					TerritoryValue v = trow[col.RowBinding] as TerritoryValue;

					if (v.Value != null)
					{
						// A NaN value is drawn as a zero-width bar.
						double value = Convert.ToDouble(v.Value);
						if (double.IsNaN(value))
						{
							value = 0;
						}
						if (showingCharts)
						{
							v.BarChartWidth = (value / maxChartValue) * BarChartWidth;

							// A missing balancing, min or max value puts its line at position 0.
							v.BalancingLine = hasBal ? (balancedValue / maxChartValue) * BarChartWidth : 0;
							v.MinCapacityLine = hasMin ? (minValue / maxChartValue) * BarChartWidth : 0;
							v.MaxCapacityLine = hasMax ? (maxValue / maxChartValue) * BarChartWidth : 0;

							v.BalancingLineVisible = IsShowBalancingLineOn && !hasIdeal && hasBal;
							// With AutoMinLine on, the min line appears only on rows where the
							// current value or either forecast breaks the minimum. With it off, it
							// appears whenever the min line option is on. The max line below
							// follows the same rule.
							v.MinCapacityLineVisible = hasMin && (IsShowMinLineOn && (AutoMinLine ? v.IsMinViolated || v.IsAssignMinViolated || v.IsUnAssignMinViolated : true));
							v.IdealLineVisible = hasIdeal && IsShowIdealLineOn;
							v.MaxCapacityLineVisible = hasMax && (IsShowMaxLineOn && (AutoMaxLine ? v.IsMaxViolated || v.IsAssignMaxViolated || v.IsUnAssignMaxViolated : true));
							v.ShowChart = true;
						}
						else
						{
							v.ShowChart = false;
						}
						// The violation text shows the shortfall or excess in the column's number
						// format. Example: min 10 and value 4 show 6. When neither flag is set,
						// FormattedViolation keeps whatever text it had before.
						if (v.IsMinViolated)
						{
							v.FormattedViolation = string.Format(minimumViolationFormat, Helpers.FieldValueToString(col.NumberFormat, minValue - value));
						}
						else if (v.IsMaxViolated)
						{
							v.FormattedViolation = string.Format(maximumViolationFormat, Helpers.FieldValueToString(col.NumberFormat, value - maxValue));
						}
					}
					else
					{
						// A row with no value hides every chart part and its constraint markers,
						// and clears the violation text.
						v.BarChartWidth = 0;
						v.IdealLineVisible = false;
						v.BalancingLineVisible = false;
						v.MinCapacityLineVisible = false;
						v.MaxCapacityLineVisible = false;
						v.HasConstraints = false;
						v.ShowChart = false;
						v.FormattedViolation = "";
					}
					// Formatted values for tooltips
					v.FormattedBalancedValue = Helpers.FieldValueToString(col.NumberFormat, balancedValue);
					v.FormattedMinConstraintValue = Helpers.FieldValueToString(col.NumberFormat, minValue);
					v.FormattedMaxConstraintValue = Helpers.FieldValueToString(col.NumberFormat, maxValue);
				}
				// Forecast overlays are computed inside the same queued task, after the base bars,
				// so they use the values just set.
				if (updateForecast)
				{
					_UpdateChartForecastValues(territoriesTable, col);
				}
			});
		}

		/// <summary>
		/// Lays the forecast overlay bars onto the chart, for TD variable columns only. The assign
		/// bar spans from the current value to the forecast value. Example: value 40, forecast 30,
		/// MaxChartValue 100, BarChartWidth 200 give delta -10, width 20 and left position 80 - 20
		/// = 60, so the bar covers 60 to 80 pixels.
		/// </summary>
		private void _UpdateChartForecastValues(DataTableSource territoriesTable, DataTableSourceColumn col)
		{
			if (!col.IsTDVariable)
			{
				return;
			}
			double maxChartValue = col.MaxChartValue;
			bool showingCharts = !double.IsNaN(maxChartValue) && IsShowChartOn;
			bool hasIdeal = !double.IsNaN(col.IdealCapacityValue);
			bool hasMin = !double.IsNaN(col.MinCapacityValue);
			bool hasMax = !double.IsNaN(col.MaxCapacityValue);

			DataTableSourceRows drows = territoriesTable.Rows;
			foreach (DataTableSourceRow trow in drows)
			{
				var t = trow[TerritoryNameColumn] as Territory;
				var v = trow[col.RowBinding] as TerritoryValue;
				if (showingCharts)
				{
					double value = Convert.ToDouble(v.Value);
					if (double.IsNaN(value))
					{
						value = 0;
					}
					// assignment/Unassignment impact
					double width, leftPos;
					bool fcstAssignVisible;
					if (!double.IsNaN(v.ForecastAssign))
					{
						double delta = v.ForecastAssign - value;
						width = Math.Abs((delta / maxChartValue) * BarChartWidth);
						leftPos = (value / maxChartValue) * BarChartWidth;
						if (delta < 0)
						{
							// A lower forecast draws the overlay to the left of the current bar
							// end rather than past it.
							leftPos = leftPos - width;
						}
						fcstAssignVisible = true;
						// Assignment violation text is the forecast's distance past the bound.
						// When the forecast exists but breaks no bound, the old text is left
						// unchanged.
						if (v.IsAssignMinViolated)
						{
							v.FormattedAssignViolation = string.Format(
							minimumViolationFormat,
							Helpers.FieldValueToString(col.NumberFormat, col.MinCapacityValue - v.ForecastAssign)
							);
						}
						else if (v.IsAssignMaxViolated)
						{
							v.FormattedAssignViolation = string.Format(
							maximumViolationFormat,
							Helpers.FieldValueToString(col.NumberFormat, v.ForecastAssign - col.MaxCapacityValue)
							);
						}
					}
					else
					{
						width = 0;
						leftPos = 0;
						fcstAssignVisible = false;
						v.FormattedAssignViolation = "";
					}
					v.BarChartAssignFcstWidth = width;
					v.BarChartAssignFcstLeftPos = leftPos;
					v.BarChartAssignFcstVisible = fcstAssignVisible;
					if (t.HasSelection)
					{
						double fcstUnAssignLeftPos, fcstUnAssignWidth;

						// Without an unassignment forecast, the overlay covers the whole current
						// bar from 0.
						if (double.IsNaN(v.ForecastUnAssign))
						{
							fcstUnAssignLeftPos = 0;
							fcstUnAssignWidth = (value / maxChartValue) * BarChartWidth;
						}
						else
						{
							// With a forecast, the overlay spans between the forecast and the
							// current value. Example: value 40, unassign forecast 25, max 100,
							// width 200 give delta 15, left position 50 and width 30.
							double delta = value - v.ForecastUnAssign;
							if (delta >= 0)
							{
								fcstUnAssignLeftPos = (v.ForecastUnAssign / maxChartValue) * BarChartWidth;
							}
							else
							{
								fcstUnAssignLeftPos = (value / maxChartValue) * BarChartWidth;
							}
							fcstUnAssignWidth = Math.Abs((delta / maxChartValue) * BarChartWidth);
						}

						v.BarChartUnAssignFcstLeftPos = fcstUnAssignLeftPos;
						v.BarChartUnAssignFcstWidth = fcstUnAssignWidth;
						v.BarChartUnAssignFcstVisible = true;

						if (v.IsUnAssignMinViolated)
						{
							v.FormattedUnAssignViolation = string.Format(
							minimumViolationFormat,
							Helpers.FieldValueToString(col.NumberFormat, col.MinCapacityValue - v.ForecastUnAssign)
							);
						}
						else if (v.IsUnAssignMaxViolated)
						{
							v.FormattedUnAssignViolation = string.Format(
							maximumViolationFormat,
							Helpers.FieldValueToString(col.NumberFormat, v.ForecastUnAssign - col.MaxCapacityValue)
							);
						}
					}
					else
					{
						v.BarChartUnAssignFcstLeftPos = 0;
						v.BarChartUnAssignFcstWidth = 0;
						v.BarChartUnAssignFcstVisible = false;
						v.FormattedUnAssignViolation = "";
					}

					// Line visibility is recomputed here so it takes the forecast violation flags
					// into account. The balancing line is not touched in this method.
					v.MinCapacityLineVisible = hasMin && (IsShowMinLineOn && (AutoMinLine ? v.IsMinViolated || v.IsAssignMinViolated || v.IsUnAssignMinViolated : true));
					v.IdealLineVisible = hasIdeal && IsShowIdealLineOn;
					v.MaxCapacityLineVisible = hasMax && (IsShowMaxLineOn && (AutoMaxLine ? v.IsMaxViolated || v.IsAssignMaxViolated || v.IsUnAssignMaxViolated : true));
				}
				else
				{
					// With charts off, every forecast overlay and constraint line is hidden and
					// zeroed.
					v.IdealLineVisible = false;
					v.MinCapacityLineVisible = false;
					v.MaxCapacityLineVisible = false;
					v.BarChartAssignFcstVisible = false;
					v.BarChartUnAssignFcstVisible = false;
					v.BarChartAssignFcstWidth = 0;
					v.BarChartAssignFcstLeftPos = 0;
					v.BarChartUnAssignFcstWidth = 0;
					v.BarChartUnAssignFcstLeftPos = 0;
					v.FormattedUnAssignViolation = "";
					v.FormattedAssignViolation = "";
				}
			}
		}

		/// <summary>
		/// Sync from src to dest adv/basics all numeric columns , as statistics have been done on the src basic layer
		/// </summary>
		private void SyncColumnVarParameters(DataTableSource src, DataTableSource dest)
		{
			DataTableSourceColumns srcColumns = src.Columns.HeadColumns;
			DataTableSourceColumns destColumns = dest.Columns.HeadColumns;
			int cols = srcColumns.DataColumnsCnt;
			int srcStatIdx = srcColumns.StaticColumnsCnt;
			int destStatIdx = destColumns.StaticColumnsCnt;
			if (cols > 0)
			{
				// Data columns are paired by position after each table's static columns. Both
				// tables therefore need the same data columns in the same order, and the
				// destination needs at least as many. The forecast values of each destination
				// column are reset after its constraints and statistics are copied.
				for (int col = 0; col < cols; col++)
				{
					DataTableSourceColumn srcCol = srcColumns[col + srcStatIdx];
					DataTableSourceColumn destCol = destColumns[col + destStatIdx];
					destCol.CopyAttributeConstraints(srcCol);
					destCol.CopyStatistics(srcCol);
					_ResetForecastValues(dest, destCol);
				}
			}
		}
		/// <summary>
		/// Reloads column values for every territory row from the active layer's table with a
		/// single object ID query. It then rebuilds the column statistics, violations and chart
		/// values. With invalidColumnsOnly it touches only columns marked IsInvalid, and returns at
		/// once when there are none. Any exception clears both territory lists.
		/// </summary>
		private void __UpdateTerritoriesTableData(DataTableSource territoriesTable, bool invalidColumnsOnly)
		{
			if (invalidColumnsOnly && !territoriesTable.HasInvalidColumns)
			{
				return;
			}
			try
			{
				DataTableSourceColumns columns = territoriesTable.Columns.HeadColumns;
				int cols = columns.DataColumnsCnt;
				int startIdx = columns.StaticColumnsCnt;

				_ReadLevelConstraints(columns);
				if (cols > 0)
				{
					// The query is limited to the primary object IDs of the rows currently in the
					// table.
					List<long> oids = new List<long>();
					foreach (var row in territoriesTable.Rows)
					{
						var t = row[TerritoryNameColumn] as Territory;
						oids.Add((long)t.PrimaryOID);
					}
					Dictionary<long, List<object>> valuesDic = new Dictionary<long, List<object>>();
					List<int> indexList = new List<int>();

					using (var _nonVersionGDb = _activeLayer.GetTable())
					using (TableDefinition tableDef = _nonVersionGDb.GetDefinition())
					{
						// SubFields starts with the object ID field and gets each found data field
						// appended. Without an object ID field the method returns without changing
						// anything.
						string orderBy = tableDef?.GetObjectIDField();
						if (orderBy == null)
							return;

						for (int col = 0; col < cols; col++)
						{
							if (invalidColumnsOnly && !columns[startIdx + col].IsInvalid)
							{
								continue;
							}
							string fName = columns[startIdx + col].DataFieldName;
							int idx = tableDef.FindField(fName);
							if (idx >= 0)
							{
								orderBy += ",";
								orderBy += columns[startIdx + col].DataFieldName;// - no alias possible
							}
							// An index is recorded for every included column, including -1 for a
							// field the table lacks. Each row's value list therefore lines up
							// position by position with the included columns, and missing fields
							// read as NaN.
							indexList.Add(idx);
						}

						var filter = new ArcGIS.Core.Data.QueryFilter
						{
							SubFields = orderBy,
							ObjectIDs = oids.AsReadOnly()
						};
						// With a recycling cursor the current row is reused, so its values are
						// copied into a fresh list and the row is disposed before moving on.
						using (RowCursor cursor = _nonVersionGDb.Search(filter, true))
						{
							while (cursor.MoveNext())
							{
								using (var rowF = cursor.Current)
								{
									var oid = rowF.GetObjectID();
									List<object> values = new List<object>();
									foreach (var idx in indexList)
									{
										if (idx >= 0)
										{
											// A null stored value becomes NaN, so it is later left
											// out of the statistics.
											object oValue = rowF.GetOriginalValue(idx);
											if (oValue == null)
											{
												values.Add(double.NaN);
											}
											else
											{
												values.Add(oValue);
											}
										}
										else
										{
											values.Add(double.NaN);
										}
									}
									// A repeated object ID would make Add throw, which ends in the
									// catch that clears the lists.
									valuesDic.Add(oid, values);
								}
							}
						}

					}



					// Statistics are reset only for the included columns, just before they are
					// accumulated again.
					for (int col = 0; col < cols; col++)
					{
						DataTableSourceColumn tcol = columns[col + startIdx];
						if (invalidColumnsOnly && !tcol.IsInvalid)
						{
							continue;
						}
						tcol.ResetStatistics();
					}

					List<object> ids = new List<object>();
					foreach (DataTableSourceRow row in territoriesTable.Rows)
					{
						Territory t = row[TerritoryNameColumn] as Territory;

						// A row whose object ID was not returned by the query makes this lookup
						// throw, which leads to the catch. vIdx advances only for included
						// columns, in the same order as indexList.
						List<object> values = valuesDic[(long)t.PrimaryOID];
						var vIdx = 0;
						for (int col = 0; col < cols; col++)
						{
							int fieldIndex = col + startIdx;
							DataTableSourceColumn tcol = columns[fieldIndex];
							if (invalidColumnsOnly && !tcol.IsInvalid)
							{
								continue;
							}
							var vv = row[tcol.RowBinding] as TerritoryValue;
							double value = Helpers.ToDoubleOrNAN(values[vIdx++]);

							vv.Value = value;
							vv.FormattedValue = Helpers.FieldValueToString(tcol.NumberFormat, value, emptyTerritoryValue);

							// NaN values are skipped, so ValidValuesCount counts only numeric
							// values and SumValue and MaxValue ignore gaps.
							if (!double.IsNaN(value))
							{
								tcol.SumValue += value;
								tcol.ValidValuesCount++;

								if (value > tcol.MaxValue)
								{
									tcol.MaxValue = value;
								}
							}
						}
						ids.Add(row.TerritoryID);
					}


					for (int col = 0; col < cols; col++)
					{
						DataTableSourceColumn tcol = columns[col + startIdx];
						if (invalidColumnsOnly && !tcol.IsInvalid)
						{
							continue;
						}
						// Waiting here makes the violation flags ready before the chart values
						// read them for line visibility and violation text.
						_UpdateViolations(territoriesTable, tcol).Wait();
						_UpdateMaxChartValueStatic(tcol);
						_UpdateChartValues(territoriesTable, tcol, true);
					}
					// Forecasts are invalidated for every row's territory ID after all columns are
					// refreshed.
					InvalidateForecast(ids);
				}
			}
			catch (Exception)
			{
				_CleanTerritoriesList();
			}
		}

		/// <summary>
		/// Recomputes the chart maximum for each data column of the table.
		/// </summary>
		private void _UpdateMaxChartValueStatic(DataTableSource territoriesTable)
		{
			DataTableSourceColumns columns = territoriesTable.Columns.HeadColumns;
			int cols = columns.DataColumnsCnt;
			int startIdx = columns.StaticColumnsCnt;
			for (int col = 0; col < cols; col++)
			{
				DataTableSourceColumn tcol = columns[col + startIdx];
				_UpdateMaxChartValueStatic(tcol);
			}
		}

		/// <summary>
		/// Returns IDs for the given territories, plus a flag for whether any lacked a usable
		/// parent. A null input gives an empty list and false. At level 0 it returns each
		/// territory's own ID without removing duplicates. Otherwise it keeps only string or int
		/// parent IDs and removes duplicates. Example: parents "A", null, "A", 3 give "A", 3 and
		/// true.
		/// </summary>
		private Tuple<List<object>, bool> GetValidUniqueParentIDs(TerritoryProperties[] baseTerrProperties)
		{
			if (baseTerrProperties == null)
			{
				return new Tuple<List<object>, bool>(new List<object>(), false);
			}
			if (_activeLevel == 0)    // Basic, no accumulation
			{
				return new Tuple<List<object>, bool>(new List<object>(from TerritoryProperties ti in baseTerrProperties select ti.ID), false);
			}
			List<object> parentTerrs = new List<object>(from TerritoryProperties ti in baseTerrProperties select ti.ParentID);
			int prevCount = parentTerrs.Count;
			parentTerrs.RemoveAll(o => !(o is string) && !(o is int));
			bool hasMissingParents = parentTerrs.Count < prevCount;

			return new Tuple<List<object>, bool>(parentTerrs.Distinct().ToList<object>(), hasMissingParents);
		}

		/// <summary>
		/// At levels above 0, looks up the selected OIDs on the level below the active one and
		/// stores their distinct parents in _selectionParentTerrs. Example: active level 2 queries
		/// level 1. Exceptions are ignored. On a normal exit _selectionParentTerrs is never null.
		/// </summary>
		private void GetTerrsWithSelection(List<int> baseSelectionOIDs)
		{
			try
			{
				if (_activeLevel > 0)     // has parents (higher level are all selection if not, only the parentterrs that the selected features have)
				{
					// basic level has no parent
					int baseLevel = _currentSolution == null ? -1 : _activeLevel;
					if (baseLevel > 0)
					{
						baseLevel = baseLevel - 1;
					}
					if (baseLevel >= 0 && baseSelectionOIDs.Count > 0)
					{
						TerritoryProperties[] tlist = _currentSolution.GetLevelTerritoryProperties(baseLevel, baseSelectionOIDs);
						var resParents = GetValidUniqueParentIDs(tlist);
						_selectionParentTerrs = resParents.Item1;  // needs for filters to allow the parents of the selection to be listed
						_hasSelectedFeaturesWithoutParent = resParents.Item2;  // list has regions without parents, have to be added to the list every time
					}
				}
				if (_selectionParentTerrs == null)
				{
					_selectionParentTerrs = new List<object>();
				}
			}
			catch (Exception)
			{

			}
		}
		/// <summary>
		/// Returns a copy of the selected primary-level OIDs, or an empty list when there is no
		/// solution or no selection.
		/// </summary>
		private List<int> __GetCurrentSelection(int activeLevel)
		{
			var selectedOIDs = new List<int>();
			IReadOnlyList<int> lselectedOIDs = null;

			lselectedOIDs = _currentSolution?.GetLevelSelectedOIDs(activeLevel, ServiceContracts.ETDTerritoryLayerType.esriTDTerritoryLevelPrimary);

			if (lselectedOIDs != null)
			{
				selectedOIDs = new List<int>(lselectedOIDs);
			}
			return selectedOIDs;
		}
		/// <summary>
		/// Rebuilds _selectionParentTerrs under the collection lock and gathers the territory IDs
		/// whose forecasts need invalidating. When not forecasting, these are rows found in the old
		/// or new parent list plus the selected row. When forecasting, they are all rows. The list
		/// can hold a territory twice. InvalidateForecast runs after the lock is released.
		/// </summary>
		private void _UpdateSelectionParentTerrs(List<int> baseSelectionOIDs)
		{
			List<object> selTerrNames = new List<object>();

			lock (_territoryCollectionLockObject)
			{
				if (_CurrentDatasource.Rows.Count > 0)    // has parents (higher level are all selection if not, only the parentterrs that the selected features have)
				{
					// The old list is copied first because _selectionParentTerrs is cleared in
					// place on the next line.
					List<object> prevAccumulatSelectedParentTerrNames = new List<object>(_selectionParentTerrs);
					_selectionParentTerrs.Clear();

					if (!IsForecastOn)  // if not forcasting cahce the current parent territories list
					{
						foreach (DataTableSourceRow rr in _CurrentDatasource.Rows)
						{
							if (prevAccumulatSelectedParentTerrNames.Contains(rr.TerritoryID))
							{
								selTerrNames.Add(rr.TerritoryID);
							}
						}
					}

					// With project edits pending, the parent list stays empty after the clear.
					if (!_hasProjectEdits)
					{
						GetTerrsWithSelection(baseSelectionOIDs);
					}

					if (!IsForecastOn)
					{
						foreach (DataTableSourceRow rr in _CurrentDatasource.Rows)
						{
							if (_selectionParentTerrs.Contains(rr.TerritoryID))
							{
								selTerrNames.Add(rr.TerritoryID);
							}
						}

						if (_selectedRow == null)
						{
							_selectionParentsUpdated = true; // it is not the first time that this method is called with a null _selectedRow
														  // since _selectionParentTerrs has changed, to allow the selected territory to be located in a different page (if paging) I have to go throu the datasource at least one time.
						}
						else
						{
							_selectionParentsUpdated = false;
							selTerrNames.Add(_selectedRow.TerritoryID);
						}
					}
					else   // if forecasting update all the forecast values at ones even if the user cannot see them in the UI
					{
						foreach (DataTableSourceRow rr in _CurrentDatasource.Rows)
						{
							selTerrNames.Add(rr.TerritoryID);
						}
					}
				}
			}
			InvalidateForecast(selTerrNames);
		}

		/// <summary>
		/// Runs on the queued task thread. When filtering by map selection it stores the current
		/// selection and refilters the territories; otherwise it sets the selection filter to null.
		/// </summary>
		private Task _UpdateMapSelectionFilter(int activeLevel, bool notifyGrid)
		{
			return QueuedTask.Run(() =>
			{
				if (_filterByMapSelection)
				{
					_filterSelectedOIDs = __GetCurrentSelection(activeLevel);
					UpdateFilteredTerrs(notifyGrid);
				}
				else
				{
					_filterSelectedOIDs = null;
				}
			});
		}

		/// <summary>
		/// Cancels pending forecast updates, then runs the selection update, the map selection
		/// filter and the adjacency filter in that order before refreshing the summary and label
		/// bindings.
		/// </summary>
		private Task _UpdateTablesOnSelectionChangeAsync()
		{
			// If there are previous updates cancel them
			CancelUpdateForecast();
			// the _UpdateCurrentSelection must be synchrous otherwise the _filterSelectedOIDs might not be updated at the time of the Tableupdate async
			return QueuedTask.Run(async () =>
			{
				await _UpdateCurrentSelection();
				await _UpdateMapSelectionFilter(_activeLevel, true);
				if (AdjacentFilterEnabled)
				{
					await FilterAdjacent();
				}
				NotifyPropertyChanged(() => SummaryRow);
				NotifyPropertyChanged(() => SelectedFeaturesLabel);
				NotifyPropertyChanged("InfoMessage");
			});
		}

		/// <summary>
		/// Empties both territory tables and forgets the selected row. It takes the lock used by
		/// _UpdateSelectionParentTerrs.
		/// </summary>
		private void _CleanTerritoriesList()
		{
			lock (_territoryCollectionLockObject)
			{
				_terrsData.Rows.Clear();
				_terrsDataAdv.Rows.Clear();
				_selectedRow = null;
				_selectedRowBeforeFilter = null;
			}
		}

		/// <summary>
		/// Static, so this invoker and flag are shared by every instance of the view model.
		/// </summary>
		static DelayedInvokerEx _dropTargetTerritoryChangedInvoker = new DelayedInvokerEx(100);
		static bool _mapMemberPropertyNamesLoaded = false;

		private class LayerSymbologyInfo
		{
			// The basic principle here is that if we are looking up symbols for a simple layer, we can directly lookup varioax values.
			// On the other hand, if the layer uses anything but unique values, we need to supply it with an OID-class lookup and let it decide what is appropriate to do.
			public bool lookupSymbols; // flag to say whether we can lookup symbols directly or whether we need to lookup OIDs
			public bool hasLegend; // flag to say that a legend is required for this simple layer
			public bool simpleRenderer;
			// saves the feature layer render instance
			public Internal.Mapping.IInternalFeatureRendererInfo featureRendererInfo;
			public Internal.Mapping.ColorManagementSettings colorMgmtSettings;

			public LayerSymbologyInfo()
			{
				lookupSymbols = false;
				hasLegend = false;
				simpleRenderer = false;
				featureRendererInfo = null;
				colorMgmtSettings = null;
			}
		};
		/// <summary>
		/// An internal class to store the state of the pane.
		/// </summary>
		private class PaneState
		{
			public string filterName = string.Empty;
			public object selectedTerritoryID;
			public List<object> filterParentIDs;
			public string backToolTip = string.Empty;
			public string title = string.Empty;
			public bool _filterByMapSelection;
			public bool filterbyExtent;
			public bool filterAdjacent;
		}

		// Determines if the field names, fieldnames+prefixes is a TDVariable field name and NOT all non-numeric, in which case the infomation is ignored since statistics cannot be obtained
		internal class DataField
		{
			public DataField(string fieldName, bool isTDVariable)
			{
				FieldName = fieldName;
				IsTDVariable = isTDVariable;
			}
			public string FieldName { get; set; }
			public bool IsTDVariable { get; set; }
		}
	}
}
