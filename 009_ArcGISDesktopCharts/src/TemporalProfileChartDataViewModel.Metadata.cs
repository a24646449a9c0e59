/*
 * Holds the axis-range properties of the temporal profile chart, checks whether enough parameters
 * exist to draw it, and writes per-series display metadata into the CIM chart. The bound and unit
 * setters ignore unacceptable values from outside. Values pushed by the view model itself, marked
 * by _bSetByViewModel, pass straight through, and every accepted change triggers
 * UpdateChartProperties. ParametersValid and its two change-detection helpers accept a setting if
 * either the current view-model state or the stored series supplies it. UpdateMetadata expands the
 * first chart series into one dictionary per plotted line and serializes them under a "series"
 * key. It compares ids with the previous metadata to decide which lines need redrawing. Location
 * and series collections are cleared on the UI thread after their change handlers are detached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Charts.ViewModels;

namespace ArcGIS.Desktop.Charts
{
	internal partial class TemporalProfileChartDataViewModel : ChartViewModelBase
	{
		/// <summary>
		/// Lower end of the value axis; an accepted change also decides whether automatic minimum
		/// calculation stays on.
		/// </summary>
		public double MinimumBound
		{
			get => _minimumBound;
			set
			{
				// An outside value must stay strictly below the maximum; with a maximum of 100,
				// setting 120 or 100 is silently ignored.
				if (!_bSetByViewModel && value >= _maximumBound)
					return;

				if (SetProperty(ref _minimumBound, value, () => MinimumBound))
				{
					// A manual edit turns automatic minimum off, while a view-model edit keeps
					// whatever the flag already was.
					CalculateAutomaticMin = _bSetByViewModel && CalculateAutomaticMin;

					UpdateChartProperties(false, true);
				}
			}
		}
		/// <summary>
		/// Upper end of the value axis, mirroring MinimumBound with the comparison reversed.
		/// </summary>
		public double MaximumBound
		{
			get => _maximumBound;
			set
			{
				// An outside value must stay strictly above the current minimum, otherwise the
				// assignment is dropped.
				if (!_bSetByViewModel && _minimumBound >= value)
					return;

				if (SetProperty(ref _maximumBound, value, () => MaximumBound))
				{
					CalculateAutomaticMax = _bSetByViewModel && CalculateAutomaticMax;

					UpdateChartProperties(false, true);
				}
			}
		}
		public double AxisUnit
		{
			get => _axisUnit;
			set
			{
				// A value set from outside is applied only when it is greater than zero.
				// View-model updates skip the check.
				if (!_bSetByViewModel && value <= 0)
					return;

				if (SetProperty(ref _axisUnit, value, () => AxisUnit))
				{
					// As with MaximumBound, an outside change to the unit turns off
					// CalculateAutomaticMax.
					CalculateAutomaticMax = _bSetByViewModel && CalculateAutomaticMax;

					UpdateChartProperties(false, true);
				}
			}
		}

		public bool CalculateAutomaticMin
		{
			get => _bCalculateAutomaticMin;
			set => SetProperty(ref _bCalculateAutomaticMin, value, () => CalculateAutomaticMin);
		}

		public bool CalculateAutomaticMax
		{
			get => _bCalculateAutomaticMax;
			set => SetProperty(ref _bCalculateAutomaticMax, value, () => CalculateAutomaticMax);
		}

		/// <summary>
		/// Builds a time extent from the first minimum and maximum dimension values, read as OLE
		/// Automation dates where the fractional part is the time of day, so 1.5 lands at midday.
		/// </summary>
		private TimeExtent QueryTimeExtent(CIMRasterDimensionalDefinition dimDef)
		{
			if (dimDef == null)
				return null;

			TimeExtent timeExtent = null;
			// Returns null both when there is no definition and when either value array is
			// missing.
			if (dimDef.MinimumValues == null || dimDef.MaximumValues == null)
				return timeExtent;
			timeExtent = new TimeExtent();
			timeExtent.StartTime = DateTime.FromOADate(dimDef.MinimumValues[0]);
			timeExtent.StartTimeSpecified = true;
			timeExtent.EndTime = DateTime.FromOADate(dimDef.MaximumValues[0]);
			timeExtent.EndTimeSpecified = true;

			return timeExtent;
		}

		/// <summary>
		/// Uses the given color unchanged; otherwise takes the next palette color with alpha 100
		/// and advances _lineColorIndex, so successive calls without a color cycle through the
		/// palette.
		/// </summary>
		private CIMSymbol GetLineSymbol(CIMColor color = null)
		{
			var col = color;
			if (col == null)
			{
				var paletteColor = ChartUtils.GetPaletteColor(_lineColorIndex);
				col = CIMColor.CreateRGBColor(paletteColor.Item1, paletteColor.Item2, paletteColor.Item3, 100);
				_lineColorIndex++;
			}

			return SymbolUtil.DefaultLineSymbol(col);
		}

		private void ClearLocationCollection()
		{
			// The overlay graphic and the change handler of each location are removed before the
			// clear, so cleared items leave no graphic on the map and no longer call
			// OnLocationItemChanged.
			Utilities.RunOnUIThread(() =>
			{
				foreach (var loc in LocationCollection)
				{
					SketchToolset.RemoveOverlayGraphic(loc.ID);
					loc.PropertyChanged -= OnLocationItemChanged;
				}

				LocationCollection.Clear();
			});
		}

		/// <summary>
		/// Shows or hides the overlay graphic of every location one at a time; disabled locations
		/// are hidden even when turning graphics on.
		/// </summary>
		private async void ToggleLocationGraphics(bool bTurnOn)
		{
			foreach (var loc in LocationCollection)
			{
				if (bTurnOn && loc.IsEnabled)
					await SketchToolset.ShowOverlayGraphicAsync(loc.ID);
				else
					SketchToolset.HideOverlayGraphic(loc.ID);
			}
		}

		private void ClearSeriesCollection()
		{
			// SeriesCollection holds lists of series items, so both the item handlers and each
			// list's collection handler are detached before everything is cleared.
			Utilities.RunOnUIThread(() =>
			{
				foreach (var seriesList in SeriesCollection)
				{
					foreach (var series in seriesList)
					{
						series.PropertyChanged -= OnSeriesItemChanged;
					}

					seriesList.CollectionChanged -= OnSeriesCollectionChanged;
				}

				SeriesCollection.Clear();
			});
		}

		/// <summary>
		/// Each check fails only when both the view model and the stored series lack the value. For
		/// example, an empty LocationCollection is fine if series.Locations has entries. With
		/// change detection on, the method fails only if both the CCDC and the LandTrendR checks
		/// fail.
		/// </summary>
		private bool ParametersValid(CIMChartTemporalProfileSeries series)
		{
			if ((LocationCollection == null || LocationCollection.Count == 0) && (series.Locations == null || series.Locations.Count() == 0))
				return false;

			// The x-axis field comes from the selected XAxisList entry, or else from the first
			// stored field name.
			if ((XAxisList == null || XAxisList.Count == 0 || string.IsNullOrEmpty(XAxisList.ElementAtOrDefault(XAxisSelectedIndex).FieldName)) && (series.Fields.Count() == 0 || string.IsNullOrEmpty(series.Fields[0])))
				return false;
			// Needs some series value in the view model, or else stored variables, a band
			// selection with a variable, or dimension values with variable and dimension named.
			if ((SeriesCollection == null || SeriesCollection.Count == 0 || SeriesCollection.All(it =>
				it.All(si =>
					string.IsNullOrEmpty(si.Value)))) && 
			    ((series.Variables == null || series.Variables.Count() == 0) &&
			     (series.Bands == null || string.IsNullOrEmpty(series.Bands.Variable) || series.Bands.Bands == null || series.Bands.Bands.Count() == 0) &&
			     (series.DimensionValues == null || string.IsNullOrEmpty(series.DimensionValues.Variable) || string.IsNullOrEmpty(series.DimensionValues.Dimension) ||
			      series.DimensionValues.Values == null || series.DimensionValues.Values.Count() == 0)))
				return false;

			// By-band and by-dimension plots need a selected variable (and dimension) in the view
			// model itself; there is no fallback to the series here.
			if (PlotType == ChartTemporalProfilePlotType.ByBand)
			{
				if (VariableList == null || VariableList.Count == 0 || string.IsNullOrEmpty(_variableList.Keys.ToList().ElementAtOrDefault(VariableSelectedIndex)))
					return false;
			}
			else if (PlotType == ChartTemporalProfilePlotType.ByDimension)
			{
				if (VariableList == null || VariableList.Count == 0 || string.IsNullOrEmpty(_variableList.Keys.ToList().ElementAtOrDefault(VariableSelectedIndex)))
					return false;
				if (DimensionList == null || DimensionList.Count == 0 || string.IsNullOrEmpty(_dimensionList.Keys.ToList().ElementAtOrDefault(DimensionSelectedIndex)))
					return false;
			}
			// Change Detection
			if (IsChangeDetection && !CCDCOptionsValid(series) && !LandTrendROptionsValid(series))
				return false;

			return true;
		}

		/// <summary>
		/// Each option is turned to text and parsed back. When the view-model value does not parse,
		/// the matching stored series argument must parse instead.
		/// </summary>
		private bool CCDCOptionsValid(CIMChartTemporalProfileSeries series)
		{
			var ccdcSeries = series.CCDCArguments;
			// Missing CCDCOptions fails at once, with no fallback to the stored series.
			if (CCDCOptions == null)
				return false;
			if (!double.TryParse(CCDCOptions.ChiSquaredThreshold.ToString(), out _))
			{
				if (!double.TryParse(ccdcSeries.ChiSquaredThreshold.ToString(), out _))
					return false;
			}
			if (!double.TryParse(CCDCOptions.MinObservations.ToString(), out _))
			{
				if (!double.TryParse(ccdcSeries.MinimumAnomaly.ToString(), out _))
					return false;
			}
			if (!int.TryParse(CCDCOptions.UpdatingFrequency.ToString(), out _))
			{
				if (!int.TryParse(ccdcSeries.UpdatingFrequency.ToString(), out _))
					return false;
			}

			return true;
		}

		private bool LandTrendROptionsValid(CIMChartTemporalProfileSeries series)
		{
			var landTrendRSeries = series.LandTrendRArguments;
			// Missing stored LandTrendR arguments fail at once, even if LandTrendROptions is fully
			// set.
			if (landTrendRSeries == null)
				return false;
			if (!double.TryParse(LandTrendROptions.BestModelProportion.ToString(), out _))
			{
				if (!double.TryParse(landTrendRSeries.BestModelProportion.ToString(), out _))
					return false;
			}
			if (!int.TryParse(LandTrendROptions.MaxSegments.ToString(), out _))
			{
				if (!int.TryParse(landTrendRSeries.MaximumSegments.ToString(), out _))
					return false;
			}
			if (!int.TryParse(LandTrendROptions.MinObservations.ToString(), out _))
			{
				if (!int.TryParse(landTrendRSeries.MinimumObservations.ToString(), out _))
					return false;
			}
			if (!double.TryParse(LandTrendROptions.PValueThreshold.ToString(), out _))
			{
				if (!double.TryParse(landTrendRSeries.PValueThreshold.ToString(), out _))
					return false;
			}
			if (!double.TryParse(LandTrendROptions.RecoveryThreshold.ToString(), out _))
			{
				if (!double.TryParse(landTrendRSeries.RecoveryThreshold.ToString(), out _))
					return false;
			}
			// At least one of the two sources must provide a snapping date.
			if (string.IsNullOrEmpty(LandTrendROptions.SnappingDate) && string.IsNullOrEmpty(landTrendRSeries.SnappingDate))
				return false;
			// Both start as a single false, so a source with no snapping date counts as invalid in
			// the check below.
			var snapDateValid = new[] { false };
			var landTrendSnapDateValid = new[] { false };
			if (!string.IsNullOrEmpty(LandTrendROptions.SnappingDate))
			{
				// A snapping date must split on '-' into exactly two parts; "3-15" gives [true,
				// true], while "3" fails the whole method even if the other source is valid.
				var dates = LandTrendROptions.SnappingDate.Split('-');
				if (dates.Length != 2)
					return false;
				snapDateValid = dates.Select(it => int.TryParse(it, out _)).ToArray();
			}
			if (landTrendRSeries?.SnappingDate != null && !string.IsNullOrEmpty(landTrendRSeries.SnappingDate))
			{
				var dates = landTrendRSeries.SnappingDate.Split('-');
				if (dates.Length != 2)
					return false;
				landTrendSnapDateValid = dates.Select(it => int.TryParse(it, out _)).ToArray();
			}
			// Fails only when both sources contain a non-integer part; options "3-x" with a stored
			// "3-15" still pass.
			if (snapDateValid.Any(it => !it) && landTrendSnapDateValid.Any(it => !it))
				return false;
			if (!double.TryParse(LandTrendROptions.SpikeThreshold.ToString(), out _))
			{
				if (!double.TryParse(landTrendRSeries.SpikeThreshold.ToString(), out _))
					return false;
			}
			if (!int.TryParse(LandTrendROptions.VertexOvershootThreshold.ToString(), out _))
			{
				if (!int.TryParse(landTrendRSeries.VertexCountOvershoot.ToString(), out _))
					return false;
			}

			return true;
		}

		/// <summary>
		/// Only the first chart series is read. The metadata written back replaces the chart's
		/// whole existing metadata, and the refresh argument forces every entry to be redrawn.
		/// </summary>
		private void UpdateMetadata(CIMChart chart, bool refresh)
		{
			if (chart == null)
				return;

			var series = chart.Series[0] as CIMChartTemporalProfileSeries;
			var metaList = new List<Dictionary<string, object>>();
			if (series?.Locations == null)
				return;

			if (series.Variables == null && series.Bands == null && series.DimensionValues == null)
				return;

			var chartSeriesDict = new List<Dictionary<string, object>>();
			// The previous metadata is read only to find which ids already existed.
			var chartList = JsonUtil.DeserializeObject<Dictionary<string, List<Dictionary<string, object>>>>(chart.MetaData);
			chartList?.TryGetValue("series", out chartSeriesDict);

			// By variable, each location gets one entry per variable, or one per dimension value
			// of that variable; two locations and three variables without dimension values give
			// six entries.
			if (PlotType == ChartTemporalProfilePlotType.ByVariable)
			{
				for (int i = 0; i < series.Locations.Count(); i++)
				{
					var location = series.Locations.GetValue(i) as CIMChartLocationDefinition;
					for (int j = 0; j < series.Variables.Count(); j++)
					{
						var variable = series.Variables.GetValue(j) as CIMChartTemporalProfileVariable;
						var locationColor = ChartUtils.ToCSSColor(SymbolUtil.GetColor(location.Symbol.Symbol, false) as CIMRGBColor);
						var variableColor = ChartUtils.ToCSSColor(SymbolUtil.GetColor(variable.Symbol.Symbol, false) as CIMRGBColor);

						// Plot type index 0 colors both the marker and the line by variable, index
						// 1 colors both by location.
						if (_plotTypeSelectedIndex == 0)
							locationColor = variableColor;
						else if (_plotTypeSelectedIndex == 1)
							variableColor = locationColor;

						if (variable.DimensionValues != null)
						{
							foreach (var val in variable.DimensionValues)
							{
								var chartData = new Dictionary<string, object>();
								chartData.Add("location_size", SymbolUtil.GetSymbolSize(location.Symbol.Symbol));
								chartData.Add("location_color_fill", locationColor);
								chartData.Add("series_width", SymbolUtil.GetSymbolSize(variable.Symbol.Symbol));
								chartData.Add("series_color_fill", variableColor);
								chartData.Add("label", location.Label + " - " + variable.Label + " - " + val.ToString());
								chartData.Add("enabled", location.Enabled);
								// The id is built from the location's OriginalLabel, found by
								// matching its current label in LocationCollection.
								var temp2 = LocationCollection.Where(it => it.Label == location.Label).FirstOrDefault();
								var tempStr = temp2.OriginalLabel;
								// With original label "P1", variable name "V", dimension "D" and
								// value 5, the id is "P1-V-D-5".
								var id = tempStr + "-" + variable.Name + "-" + variable.Dimension + "-" + val.ToString();
								chartData.Add("id", id);
								// Refresh is false only when no forced refresh was asked for and
								// the same id appeared in the previous metadata; new ids are
								// always marked for refresh.
								if (!refresh && chartSeriesDict != null && chartSeriesDict.Where(it => it["id"].ToString() == id).Count() > 0)
									chartData.Add("Refresh", false);
								else
									chartData.Add("Refresh", true);
								metaList.Add(chartData);
							}
						}
						else
						{
							var chartData = new Dictionary<string, object>();
							chartData.Add("location_size", SymbolUtil.GetSymbolSize(location.Symbol.Symbol));
							chartData.Add("location_color_fill", locationColor);
							chartData.Add("series_width", SymbolUtil.GetSymbolSize(variable.Symbol.Symbol));
							chartData.Add("series_color_fill", variableColor);
							chartData.Add("label", location.Label + " - " + variable.Label);
							chartData.Add("enabled", location.Enabled);
							var temp2 = LocationCollection.Where(it => it.Label == location.Label).FirstOrDefault();
							var tempStr = temp2.OriginalLabel;
							var id = tempStr + "-" + variable.Name;
							chartData.Add("id", id);
							if (!refresh && chartSeriesDict != null && chartSeriesDict.Where(it => it["id"].ToString() == id).Count() > 0)
								chartData.Add("Refresh", false);
							else
								chartData.Add("Refresh", true);
							metaList.Add(chartData);
						}
					}
				}
			}
			else if (PlotType == ChartTemporalProfilePlotType.ByBand || IsChangeDetection)
			{
				// By band or in change detection, one entry is made per location and band, or per
				// band dimension value; the id adds the band variable and BandID.
				for (int i = 0; i < series.Locations.Count(); i++)
				{
					var location = series.Locations.GetValue(i) as CIMChartLocationDefinition;
					for (int j = 0; j < series.Bands.Bands.Count(); j++)
					{
						var variable = series.Bands.Bands.GetValue(j) as CIMChartTemporalProfileBand;
						var locationColor = ChartUtils.ToCSSColor(SymbolUtil.GetColor(location.Symbol.Symbol, false) as CIMRGBColor);
						var variableColor = ChartUtils.ToCSSColor(SymbolUtil.GetColor(variable.Symbol.Symbol, false) as CIMRGBColor);

						if (_plotTypeSelectedIndex == 0)
							locationColor = variableColor;
						else if (_plotTypeSelectedIndex == 1)
							variableColor = locationColor;

						if (variable.DimensionValues != null)
						{
							foreach (var val in variable.DimensionValues)
							{
								var chartData = new Dictionary<string, object>();
								chartData.Add("location_size", SymbolUtil.GetSymbolSize(location.Symbol.Symbol));
								chartData.Add("location_color_fill", locationColor);
								chartData.Add("series_width", SymbolUtil.GetSymbolSize(variable.Symbol.Symbol));
								chartData.Add("series_color_fill", variableColor);
								chartData.Add("label", location.Label + " - " + variable.Label + " - " + val.ToString());
								chartData.Add("enabled", location.Enabled);
								var temp2 = LocationCollection.Where(it => it.Label == location.Label).FirstOrDefault();
								var tempStr = temp2.OriginalLabel;
								// With original label "P1", band variable "V", dimension "D",
								// value 5 and BandID 2, the id is "P1-V-D-5-2".
								var id = tempStr + "-" + series.Bands.Variable + "-" + variable.Dimension + "-" + val.ToString() + "-" + variable.BandID.ToString();
								chartData.Add("id", id);
								if (!refresh && chartSeriesDict != null && chartSeriesDict.Where(it => it["id"].ToString() == id).Count() > 0)
									chartData.Add("Refresh", false);
								else
									chartData.Add("Refresh", true);
								metaList.Add(chartData);
							}
						}
						else
						{
							var chartData = new Dictionary<string, object>();
							chartData.Add("location_size", SymbolUtil.GetSymbolSize(location.Symbol.Symbol));
							chartData.Add("location_color_fill", locationColor);
							chartData.Add("series_width", SymbolUtil.GetSymbolSize(variable.Symbol.Symbol));
							chartData.Add("series_color_fill", variableColor);
							chartData.Add("label", location.Label + " - " + variable.Label);
							chartData.Add("enabled", location.Enabled);
							var temp2 = LocationCollection.Where(it => it.Label == location.Label).FirstOrDefault();
							var tempStr = temp2.OriginalLabel;
							var id = tempStr + "-" + series.Bands.Variable + "-" + variable.Dimension + "-" + variable.BandID.ToString();
							chartData.Add("id", id);
							if (!refresh && chartSeriesDict != null && chartSeriesDict.Where(it => it["id"].ToString() == id).Count() > 0)
								chartData.Add("Refresh", false);
							else
								chartData.Add("Refresh", true);
							metaList.Add(chartData);
						}
					}
				}
			}
			else if (PlotType == ChartTemporalProfilePlotType.ByDimension)
			{
				// By dimension, each dimension value makes one entry. Its location is picked by
				// using LocationID as an index into Locations, and the colors are not unified by
				// plot type index.
				for (int i = 0; i < series.DimensionValues.Values.Count(); i++)
				{
					var dimValue = series.DimensionValues.Values.GetValue(i) as CIMChartTemporalProfileDimensionValue;
					var location = series.Locations.GetValue(dimValue.LocationID) as CIMChartLocationDefinition;
					var chartData = new Dictionary<string, object>();
					chartData.Add("location_size", SymbolUtil.GetSymbolSize(location.Symbol.Symbol));
					chartData.Add("location_color_fill", ChartUtils.ToCSSColor(SymbolUtil.GetColor(location.Symbol.Symbol, false) as CIMRGBColor));
					chartData.Add("series_width", SymbolUtil.GetSymbolSize(dimValue.Symbol.Symbol));
					chartData.Add("series_color_fill", ChartUtils.ToCSSColor(SymbolUtil.GetColor(dimValue.Symbol.Symbol, false) as CIMRGBColor));
					chartData.Add("label", location.Label + " - " + dimValue.Label);
					chartData.Add("enabled", location.Enabled);
					var temp2 = LocationCollection.Where(it => it.Label == location.Label).FirstOrDefault();
					var tempStr = temp2.OriginalLabel;
					var id = tempStr + "-" + series.DimensionValues.Variable + "-" + series.DimensionValues.Dimension + "-" + dimValue.Value.ToString();
					chartData.Add("id", id);
					if (!refresh && chartSeriesDict != null && chartSeriesDict.Where(it => it["id"].ToString() == id).Count() > 0)
						chartData.Add("Refresh", false);
					else
						chartData.Add("Refresh", true);
					metaList.Add(chartData);
				}
			}

			// The entries are wrapped as {"series": [...]}, the same shape that is read back
			// above.
			var tempdict = new Dictionary<string, List<Dictionary<string, object>>>();
			tempdict.Add("series", metaList);
			chart.MetaData = JsonUtil.Serialize(tempdict);
		}

		private void OnCreateChangeDetectionChart()
		{
			// Asks for a full chart update with both flags set, unlike the property setters, which
			// pass false for the first.
			UpdateChartProperties(true, true);
		}

		/// <summary>
		/// Only runs in change detection. Index 0 validates CCDC and index 1 validates LandTrendR
		/// against the selected layer and x-axis field. Being async void, callers cannot await it,
		/// so any failure surfaces only through the message label.
		/// </summary>
		private async void ValidateInput()
		{
			if (!IsChangeDetection)
				return;

			try
			{
				var module = ChartsModule.DataSourceRasterInternal;
				if (module == null)
					return;

				var xLabel = XAxisList.ElementAtOrDefault(XAxisSelectedIndex).FieldName;
				if (_plotTypeSelectedIndex == 0)
					await module.ValidateCCDCAsync(Project.Current.GetID(), SelectedMapMember.Map.URI, SelectedMapMember.URI, xLabel);
				else if (_plotTypeSelectedIndex == 1)
					await module.ValidateLandTrendrAsync(Project.Current.GetID(), SelectedMapMember.Map.URI, SelectedMapMember.URI, xLabel, LandTrendROptions.MinObservations);
			}
			catch (Exception e)
			{
				// The label is shown only when the exception carries a non-empty message.
				MessageLabelText = e.Message;
				IsMessageLabelVisible = !string.IsNullOrEmpty(MessageLabelText);
			}
		}
	}
}
