/*
 * Loads a saved dimensional profile chart into its properties view model so the pane's controls
 * show the chart's current settings. PopulateUI reads the chart's CIM series and the layer's
 * raster colorizer. It builds the variable and x-axis choices, and the plot-type entries, from the
 * layer's multidimensional info, or from an image catalog's fields when that info is absent. It
 * then picks the selected plot type, rebuilds the location, variable, band or dimension-value
 * series from what the series saved, and adds default and trailing empty series rows. Last it
 * copies the axis, trend line and time binning settings; any exception along the way is caught and
 * becomes a message label text plus trace output.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Charts.LocalResources;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Field = ArcGIS.Core.Data.Field;
using static ArcGIS.Desktop.Charts.Controls.ChartTimeBinning;

namespace ArcGIS.Desktop.Charts
{
	internal partial class DimensionalProfileDataViewModel:ChartViewModelBase
	{
		/// <summary>
		/// Needs SelectedChart and SelectedMapMember to be set. Work runs in the caller's context,
		/// except the image catalog read, which is queued with QueuedTask.Run. Helpers such as
		/// InitializeVariable and InitializeLocation are awaited one at a time, so each selection
		/// is complete before the next step reads it.
		/// </summary>
		private async Task PopulateUI()
		{
			// Declared outside the try because the default-variable and default-band steps near
			// the end reuse the same name and description slots.
			CIMChartDimensionalProfileSeries cIMChartDimensionalProfileSeries;
			string varName;
			string varDesc;
			try
			{
				CIMChart cIMChart = await this.SelectedChart.getCIMChartAsync();
				// Only the first series of the chart is read. If it is not a dimensional profile
				// series, the cast yields null and the first member access on it throws into the
				// catch below.
				cIMChartDimensionalProfileSeries = ((cIMChart.Series[0] as CIMChartDimensionalProfileSeries));
				CIMRasterColorizer cIMRasterColorizer = await ChartUtils.GetColorizerAsync(this.SelectedMapMember as Layer);
				// A unique-value colorizer marks the data as categorical, unless the member is a
				// mosaic sub-layer. Categorical data allows 20 locations; anything else allows 10.
				if (cIMRasterColorizer is CIMRasterUniqueValueColorizer && !(this.SelectedMapMember is ImageMosaicSubLayer))
				{
					this.IsCategoricalPlot = true;
					base.NotifyPropertyChanged("IsCategoricalPlot");
					base.NotifyPropertyChanged("IsPlotTypeVisible");
					base.NotifyPropertyChanged("IsStatisticsVisible");
					this.LocationSize = 20;
					this.LocationMaximum = 20;
				}
				else
				{
					this.LocationMaximum = 10;
				}
				base.NotifyPropertyChanged("LocationMaximum");
				// Index 0 of the variable list is an empty placeholder, so real variables start at
				// 1. The catch relies on this: a count below 2 means no variable was ever found.
				this._variables = new ObservableCollection<VariableInfo>();
				this._variables.Add(new VariableInfo("", "", ""));
				this.XAxisList = new List<FieldInfo>();
				// The x-axis list also starts with an empty placeholder, which is why the fallback
				// XAxisSelectedIndex of 1 picks the first real entry.
				this.XAxisList.Add(new FieldInfo(string.Empty, string.Empty, ArcGIS.Core.Data.FieldType.Date, null));
				// Without the raster module the method returns early and leaves only the
				// placeholder entries.
				IInternalDataSourcesRasterModule conn = ChartsModule.DataSourceRasterInternal;
				if (conn == null)
				{
					return;
				}
				INativePropertySet nativePropertySet;
				// A failed query is swallowed. _multidimensionalInfo then keeps whatever it held
				// before, and when that is null the image catalog branch below is taken.
				try
				{
					nativePropertySet = await conn.QueryMultidimensionalInfoAsync(Project.Current.GetID(), this.SelectedMapMember.Map?.URI, this.SelectedMapMember.URI);
					this._multidimensionalInfo = nativePropertySet;
				}
				catch
				{
				}
				if (this._multidimensionalInfo != null)
				{
					bool hasDimensions = false;
					for (int i = 0; i < this._multidimensionalInfo.Count(); i++)
					{
						string key;
						object value;
						this._multidimensionalInfo.GetKeyValue(i, out key, out value);
						// Each key is split on ';' into a name part and a description part. When
						// the name part is "*", the description becomes the display name: key
						// "*;X" gives display name "X", name "*" and description "X". A key with
						// no ';' has no second part, so indexing it throws into the catch.
						string[] keyParts = key.Split(new char[]
						{
							';'
						});
						string displayName = (keyParts[0] == "*") ? keyParts[1] : keyParts[0];
						this._variables.Add(new VariableInfo(displayName, keyParts[0], keyParts[1]));
						// Dimensions are queried only until the first variable that has any. The
						// flag later decides whether a Dimensions plot type entry is offered.
						if (!hasDimensions && this.QueryDimensions(keyParts[0]).Count > 0)
						{
							hasDimensions = true;
						}
					}
					// For the locations-and-variable plot, the x-axis offers each distinct
					// dimension name found across all variables. Every other plot type gets only
					// StdTime after the placeholder.
					if (cIMChartDimensionalProfileSeries.PlotType == ChartDimensionalProfilePlotType.ByLocationsAndVariable)
					{
						List<string> dimensionNames = new List<string>();
						foreach (string variableName in from it in this._variables
						select it.DisplayName)
						{
							foreach (KeyValuePair<string, string> dimension in this.QueryDimensions(variableName))
							{
								dimensionNames.Add(dimension.Key);
							}
						}
						dimensionNames = dimensionNames.Distinct<string>().ToList<string>();
						foreach (string dimensionName in dimensionNames)
						{
							this.XAxisList.Add(new FieldInfo(dimensionName, dimensionName, ArcGIS.Core.Data.FieldType.String, null));
						}
					}
					else
					{
						this.XAxisList.Add(new FieldInfo("StdTime", "StdTime", ArcGIS.Core.Data.FieldType.Date, null));
					}
					// The first saved field is matched case-insensitively, so a saved "stdtime"
					// selects "StdTime". When nothing matches, Find returns null and IndexOf gives
					// -1.
					if (cIMChartDimensionalProfileSeries.Fields.Length != 0)
					{
						FieldInfo xAxisField = this.XAxisList.Find((FieldInfo x) => string.Equals(x.FieldName, cIMChartDimensionalProfileSeries.Fields[0], StringComparison.OrdinalIgnoreCase));
						this.XAxisSelectedIndex = this.XAxisList.IndexOf(xAxisField);
					}
					else
					{
						this.XAxisSelectedIndex = 1;
					}
					// Both change detection types offer the two band entries. A change detection
					// method index of 0 stands for CCDC and 1 for LandTrendr; with neither
					// argument set, index 0 is used.
					if (cIMChartDimensionalProfileSeries.PlotType == ChartDimensionalProfilePlotType.ChangeBandTrendYear || cIMChartDimensionalProfileSeries.PlotType == ChartDimensionalProfilePlotType.ChangeDateTrendYear)
					{
						this._plotTypes.Add(ChartPaneRes.DimensionalProfilePlotTypeBands, ChartDimensionalProfilePlotType.ByBands);
						this._plotTypes.Add(ChartPaneRes.DimensionalProfilePlotTypeBand, ChartDimensionalProfilePlotType.ByBands);
						this.PlotType = cIMChartDimensionalProfileSeries.PlotType;
						if (cIMChartDimensionalProfileSeries.CCDCArguments != null)
						{
							this.ChangeDetectionMethodSelectedIndex = 0;
						}
						else if (cIMChartDimensionalProfileSeries.LandTrendrArguments != null)
						{
							this.ChangeDetectionMethodSelectedIndex = 1;
						}
						else
						{
							this.ChangeDetectionMethodSelectedIndex = 0;
						}
						base.NotifyPropertyChanged("IsPlotTypeVisible");
						if (this.ChangeDetectionMethodSelectedIndex == 0 && cIMChartDimensionalProfileSeries.CCDCArguments != null)
						{
							// Bands are loaded first because mask IDs are matched against
							// positions in _bands. Saved band IDs sit one below _bands positions,
							// as with BandID + 1 further down. A band at _bands position 3 has ID
							// 2, and it is checked when 2 appears in TemporalMaskBandIDs.
							this.UpdateBands();
							CIMChartDimensionalProfileCCDCArguments cCDCArguments = cIMChartDimensionalProfileSeries.CCDCArguments;
							int[] temporalMaskBandIDs = cCDCArguments.TemporalMaskBandIDs;
							foreach (dynamic temporalBand in this.CCDCOptions.TemporalBands)
							{
								int bandIndex = this._bands.IndexOf(temporalBand.Value2) - 1;
								IEnumerable<int> maskedBandIDs = from it in temporalMaskBandIDs
								where it == bandIndex
								select it;
								if (maskedBandIDs != null && maskedBandIDs.Count<int>() > 0)
								{
									temporalBand.Value1 = true;
								}
							}
							// The updating frequency goes through its text form and int.Parse, so
							// a text form that is not an integer throws into the catch.
							this.CCDCOptions.UpdatingFrequency = int.Parse(cCDCArguments.UpdatingFrequency.ToString());
							this.CCDCOptions.ChiSquaredThreshold = cCDCArguments.ChiSquaredThreshold;
							this.CCDCOptions.MinObservations = cCDCArguments.MinimumAnomaly;
							base.NotifyPropertyChanged("CCDCOptions");
						}
						else if (this.ChangeDetectionMethodSelectedIndex == 1 && cIMChartDimensionalProfileSeries.LandTrendrArguments != null)
						{
							// Each LandTrendr argument is copied into the matching option, and one
							// change notification is raised after all of them.
							CIMChartDimensionalProfileLandTrendrArguments landTrendrArguments = cIMChartDimensionalProfileSeries.LandTrendrArguments;
							this.LandTrendrOptions.SnappingDate = landTrendrArguments.SnappingDate;
							this.LandTrendrOptions.MaxSegments = landTrendrArguments.MaximumSegments;
							this.LandTrendrOptions.VertexOvershootThreshold = landTrendrArguments.VertexCountOvershoot;
							this.LandTrendrOptions.SpikeThreshold = landTrendrArguments.SpikeThreshold;
							this.LandTrendrOptions.RecoveryThreshold = landTrendrArguments.RecoveryThreshold;
							this.LandTrendrOptions.PreventOneYearRecovery = landTrendrArguments.PreventOneYearRecovery;
							this.LandTrendrOptions.RecoveryHasIncreasingTrend = landTrendrArguments.RecoveryIncreasingTrend;
							this.LandTrendrOptions.MinObservations = landTrendrArguments.MinimumObservations;
							this.LandTrendrOptions.BestModelProportion = landTrendrArguments.BestModelProportion;
							this.LandTrendrOptions.PValueThreshold = landTrendrArguments.PValueThreshold;
							base.NotifyPropertyChanged("LandTrendrOptions");
						}
					}
					else if (this._hasMultipleBands)
					{
						// Multi-band rasters list Bands, Band and then, when any variable has
						// dimensions, Dimensions. That order makes a saved ByDimensionValues map
						// to index 2 and ByLocations to index 1 in the switch further down. Saved
						// ByDimensionValues is kept, and any other type falls back to ByBands.
						this._plotTypes.Add(ChartPaneRes.DimensionalProfilePlotTypeBands, ChartDimensionalProfilePlotType.ByBands);
						this._plotTypes.Add(ChartPaneRes.DimensionalProfilePlotTypeBand, ChartDimensionalProfilePlotType.ByBands);
						if (cIMChartDimensionalProfileSeries.PlotType == ChartDimensionalProfilePlotType.ByDimensionValues)
						{
							this.PlotType = cIMChartDimensionalProfileSeries.PlotType;
						}
						else
						{
							this.PlotType = ChartDimensionalProfilePlotType.ByBands;
						}
						if (hasDimensions)
						{
							this._plotTypes.Add(ChartPaneRes.DimensionalProfilePlotTypeDimensions, ChartDimensionalProfilePlotType.ByDimensionValues);
						}
					}
					else
					{
						// Single-band data lists Variables, Variable and an optional Dimensions
						// entry. A saved ByDimensionValues or ByLocationsAndVariable is kept;
						// anything else becomes ByVariables.
						this._plotTypes.Add(ChartPaneRes.DimensionalProfilePlotTypeVariables, ChartDimensionalProfilePlotType.ByVariables);
						this._plotTypes.Add(ChartPaneRes.DimensionalProfilePlotTypeVariable, ChartDimensionalProfilePlotType.ByVariables);
						if (cIMChartDimensionalProfileSeries.PlotType == ChartDimensionalProfilePlotType.ByDimensionValues || cIMChartDimensionalProfileSeries.PlotType == ChartDimensionalProfilePlotType.ByLocationsAndVariable)
						{
							this.PlotType = cIMChartDimensionalProfileSeries.PlotType;
						}
						else
						{
							this.PlotType = ChartDimensionalProfilePlotType.ByVariables;
						}
						if (hasDimensions)
						{
							this._plotTypes.Add(ChartPaneRes.DimensionalProfilePlotTypeDimensions, ChartDimensionalProfilePlotType.ByDimensionValues);
						}
					}
				}
				else
				{
					// Data without multidimensional info is read as an image catalog whose fields
					// supply the x-axis and the variables.
					IInternalMappingModule mapping = ChartsModule.MappingInternal;
					if (mapping == null)
					{
						return;
					}
					// Catalog, count and cursor calls are Geodatabase API calls, which ArcGIS Pro
					// runs on its main CIM thread through QueuedTask.
					await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(async () =>
					{
						this._catalog = await mapping.GetImageCatalogAsync(this.SelectedMapMember as Layer);
						if (this._catalog == null)
						{
							return;
						}
						this._rowCount = this._catalog.GetCount(new QueryFilter());
						// The cursor is opened as a recycling cursor and kept in a field; here
						// only its field list is read.
						this._catalogCursor = this._catalog.Search(new QueryFilter(), true);
						if (this._catalogCursor == null)
						{
							return;
						}
						this._fields = new List<Field>(this._catalogCursor.GetFields());
					});
					// A missing catalog, cursor or field list, or a catalog with zero rows,
					// returns early with only the placeholder entries.
					if (this._catalog == null || this._rowCount < 1L || this._catalogCursor == null || this._fields == null)
					{
						return;
					}
					IEnumerable<FieldInfo> source = from fld in this._fields
					where ChartUtils.IsDate(fld.FieldType)
					select new FieldInfo(fld.Name, fld.AliasName, fld.FieldType, null);
					// A catalog with no date field throws into the catch. Since the variables
					// still hold only the placeholder, the user sees the unsupported-data message.
					if (source.Count<FieldInfo>() == 0)
					{
						throw new Exception();
					}
					this.XAxisList.AddRange(source);
					// String, integer and double fields become variables, skipping display names
					// already present. The mode switches to non-multidimensional only when at
					// least one such field exists.
					IEnumerable<Field> variableFields = from it in this._fields
					where it.FieldType == ArcGIS.Core.Data.FieldType.String || it.FieldType == ArcGIS.Core.Data.FieldType.Integer || it.FieldType == ArcGIS.Core.Data.FieldType.Double
					select it;
					if (variableFields.Count<Field>() > 0)
					{
						foreach (Field field in variableFields)
						{
							if (!(from it in this._variables
							select it.DisplayName).Contains(field.Name))
							{
								this._variables.Add(new VariableInfo(field.Name, field.Name, field.Name));
							}
						}
						this.Mode = esriDimensionalProfileMode.esriDimensionalProfileModeNonMultidimensional;
						base.NotifyPropertyChanged("IsNonMultidimensional");
						base.NotifyPropertyChanged("IsPlotTypeVisible");
					}
					// Catalog data always offers only the two band entries and starts in ByBands.
					this._plotTypes.Add(ChartPaneRes.DimensionalProfilePlotTypeBands, ChartDimensionalProfilePlotType.ByBands);
					this._plotTypes.Add(ChartPaneRes.DimensionalProfilePlotTypeBand, ChartDimensionalProfilePlotType.ByBands);
					this.PlotType = ChartDimensionalProfilePlotType.ByBands;
					if (cIMChartDimensionalProfileSeries.Fields.Length != 0)
					{
						FieldInfo xAxisField = this.XAxisList.Find((FieldInfo x) => string.Equals(x.FieldName, cIMChartDimensionalProfileSeries.Fields[0], StringComparison.OrdinalIgnoreCase));
						this.XAxisSelectedIndex = this.XAxisList.IndexOf(xAxisField);
					}
					else
					{
						this.XAxisSelectedIndex = 1;
					}
				}
				base.NotifyPropertyChanged("PlotTypes");
				base.NotifyPropertyChanged("Variables");
				// The default variable's name and description are fetched here and reused later if
				// no saved series is restored.
				this.GetDefaultVariable(out varName, out varDesc);
				if (this.Mode == esriDimensionalProfileMode.esriDimensionalProfileModeMultidimensional)
				{
					if (!string.IsNullOrEmpty(varName) && !string.IsNullOrEmpty(varDesc))
					{
						// The variable matching both the name and the description is looked up,
						// and its display name's position in Variables becomes the selection. When
						// no variable matches, FirstOrDefault returns null and reading DisplayName
						// throws into the catch.
						this.VariableSelectedIndex = this.Variables.IndexOf(this._variables.FirstOrDefault((VariableInfo it) => it.DisplayName == varName && it.Description == varDesc).DisplayName);
						await this.InitializeVariable(this.VariableSelectedIndex);
					}
				}
				if (this.Mode == esriDimensionalProfileMode.esriDimensionalProfileModeNonMultidimensional)
				{
					// Non-multidimensional data always starts on the first plot type entry.
					this.PlotTypeSelectedIndex = 0;
					this.PlotType = this._plotTypes.ElementAt(this.PlotTypeSelectedIndex).Value;
				}
				else if (this.IsChangeDetection)
				{
					// A saved band trend-year plot selects index 0 when there are no locations or
					// when the first location's symbol color equals white with alpha 0, and 1
					// otherwise. A saved date trend-year plot always selects 1.
					switch (cIMChartDimensionalProfileSeries.PlotType)
					{
					case ChartDimensionalProfilePlotType.ChangeBandTrendYear:
						if (cIMChartDimensionalProfileSeries.Locations != null && cIMChartDimensionalProfileSeries.Locations.Count<CIMChartLocationDefinition>() > 0)
						{
							if (CIMColor.AreEqual(SymbolUtil.GetColor(cIMChartDimensionalProfileSeries.Locations[0].Symbol.Symbol, false), CIMColor.CreateRGBColor(255.0, 255.0, 255.0, 0.0)))
							{
								this.PlotTypeSelectedIndex = 0;
							}
							else
							{
								this.PlotTypeSelectedIndex = 1;
							}
						}
						else
						{
							this.PlotTypeSelectedIndex = 0;
						}
						break;
					case ChartDimensionalProfilePlotType.ChangeDateTrendYear:
						this.PlotTypeSelectedIndex = 1;
						break;
					}
				}
				else if (this._hasMultipleBands)
				{
					switch (cIMChartDimensionalProfileSeries.PlotType)
					{
					case ChartDimensionalProfilePlotType.ByBands:
						this.PlotTypeSelectedIndex = 0;
						break;
					case ChartDimensionalProfilePlotType.ByDimensionValues:
						this.PlotTypeSelectedIndex = 2;
						break;
					case ChartDimensionalProfilePlotType.ByLocations:
					case ChartDimensionalProfilePlotType.ByLocationsAndBand:
						this.PlotTypeSelectedIndex = 1;
						break;
					}
				}
				else if (this.IsDimensionProfile)
				{
					this.PlotTypeSelectedIndex = 0;
				}
				else
				{
					// Index order follows the Variables, Variable, Dimensions entries added above.
					// Plot types not listed leave the index unchanged.
					switch (cIMChartDimensionalProfileSeries.PlotType)
					{
					case ChartDimensionalProfilePlotType.ByVariables:
						this.PlotTypeSelectedIndex = 0;
						break;
					case ChartDimensionalProfilePlotType.ByDimensionValues:
						this.PlotTypeSelectedIndex = 2;
						break;
					case ChartDimensionalProfilePlotType.ByLocations:
						this.PlotTypeSelectedIndex = 1;
						break;
					}
				}
				base.NotifyPropertyChanged("IsVariableVisible");
				if (cIMRasterColorizer is CIMRasterUniqueValueColorizer)
				{
					// For categorical data, Mean, Majority and Minority map to 0, 1 and 2. Any
					// other saved type resets the series to Mean but leaves the index as it was.
					switch (cIMChartDimensionalProfileSeries.SpatialAggregationType)
					{
					case ChartAggregationType.Mean:
						this.SpatialAggregationSelectedIndex = 0;
						break;
					case ChartAggregationType.Majority:
						this.SpatialAggregationSelectedIndex = 1;
						break;
					case ChartAggregationType.Minority:
						this.SpatialAggregationSelectedIndex = 2;
						break;
					default:
						cIMChartDimensionalProfileSeries.SpatialAggregationType = ChartAggregationType.Mean;
						break;
					}
				}
				else
				{
					// For other data, the enum's numeric value is used directly as the combo
					// index, so the two orders must match.
					this.SpatialAggregationSelectedIndex = (int)cIMChartDimensionalProfileSeries.SpatialAggregationType;
				}
				if (cIMChartDimensionalProfileSeries.Locations != null)
				{
					CIMChartLocationDefinition[] locations = cIMChartDimensionalProfileSeries.Locations;
					// Each saved location becomes a Location with its limit. Each one is
					// initialized before it is added, so locations are processed strictly in saved
					// order.
					for (int i = 0; i < locations.Length; i++)
					{
						CIMChartLocationDefinition cIMChartLocationDefinition = locations[i];
						Location location = new Location();
						location.IsEnabled = cIMChartLocationDefinition.Enabled;
						location.Geometry = cIMChartLocationDefinition.Geometry;
						location.MapSymbol = cIMChartLocationDefinition.MapLocationSymbol;
						location.Symbol = cIMChartLocationDefinition.Symbol;
						location.Label = cIMChartLocationDefinition.Label;
						// Categorical rasters allow up to 20 locations, others up to 10, which
						// matches LocationMaximum above. As in the check above, a sub-layer is
						// excluded here.
						if (cIMRasterColorizer.GetType() == typeof(CIMRasterUniqueValueColorizer) && !(this.SelectedMapMember is ImageMosaicSubLayer))
						{
							location.Maximum = 20;
						}
						else
						{
							location.Maximum = 10;
						}
						await this.InitializeLocation(location);
						this.LocationCollection.Add(location);
					}
					base.NotifyPropertyChanged("LocationCollection");
				}
				if (cIMChartDimensionalProfileSeries.Variables != null)
				{
					// PlotType is forced to ByVariables here, while the branch inside the loop
					// still tests the saved series type. The handler is attached before any series
					// is added, so it sees every addition.
					this.PlotType = ChartDimensionalProfilePlotType.ByVariables;
					CIMChartDimensionalProfileVariable[] variables = cIMChartDimensionalProfileSeries.Variables;
					ObservableCollection<Series> seriesList = new ObservableCollection<Series>();
					seriesList.CollectionChanged += new NotifyCollectionChangedEventHandler(this.OnSeriesCollectionChanged);
					for (int i = 0; i < variables.Length; i++)
					{
						// Saved variables are matched by internal Name to get the display name.
						// Each pass reselects and initializes that variable, so the last saved
						// variable stays selected.
						string columnName = this._variables.FirstOrDefault((VariableInfo it) => it.Name == variables[i].Name).DisplayName;
						this.AddNewSeries(seriesList, columnName, variables[i].Label, variables[i].Symbol);
						this.VariableSelectedIndex = this.Variables.IndexOf(columnName);
						await this.InitializeVariable(this.VariableSelectedIndex);
						if (cIMChartDimensionalProfileSeries.PlotType == ChartDimensionalProfilePlotType.ByLocationsAndVariable)
						{
							if (this.TimeValues.Count > 0)
							{
								if (!string.IsNullOrEmpty(variables[i].Dimension))
								{
									this.DimensionSelectedIndex = this._dimensions.Keys.ToList<string>().IndexOf(variables[i].Dimension);
								}
								// The time value is restored by comparing each entry's OLE
								// Automation date with the first saved dimension value. For
								// example, "1/1/2020" parses to 43831, which matches a saved value
								// of 43831.
								string timeValue = (from it in this.TimeValues
								where DateTime.Parse(it).ToOADate() == variables[i].DimensionValues.FirstOrDefault<double>()
								select it).FirstOrDefault<string>();
								this.TimeValue = (timeValue);
							}
						}
						else if (!string.IsNullOrEmpty(variables[i].Dimension))
						{
							double[] dimensionValues = variables[i].DimensionValues;
							for (int j = 0; j < dimensionValues.Length; j++)
							{
								double item = dimensionValues[j];
								// Each saved dimension value becomes a second-list row named by
								// its text form, followed by a trailing empty row.
								this.AddNewSeries1(this.SeriesCollection1, item.ToString(), item.ToString(), null);
							}
							this.AddNewSeries1(this.SeriesCollection1, string.Empty, string.Empty, null);
							this.DimensionSelectedIndex = this.Dimensions.IndexOf(variables[i].Dimension);
						}
					}
					this.SeriesCollection.Add(seriesList);
				}
				else if (cIMChartDimensionalProfileSeries.Bands != null)
				{
					this.PlotType = ChartDimensionalProfilePlotType.ByBands;
					this.UpdateBands();
					CIMChartDimensionalProfileBands bands = cIMChartDimensionalProfileSeries.Bands;
					string columnName = this._variables.FirstOrDefault((VariableInfo it) => it.Name == bands.Variable).DisplayName;
					this.VariableSelectedIndex = this.Variables.IndexOf(columnName);
					await this.InitializeVariable(this.VariableSelectedIndex);
					CIMChartDimensionalProfileBand[] profileBands = bands.Bands;
					ObservableCollection<Series> series = new ObservableCollection<Series>();
					series.CollectionChanged += new NotifyCollectionChangedEventHandler(this.OnSeriesCollectionChanged);
					for (int i = 0; i < profileBands.Length; i++)
					{
						CIMChartDimensionalProfileBand profileBand = profileBands[i];
						// A saved band ID maps to _bands at position BandID + 1.
						// ElementAtOrDefault returns null instead of throwing when that position
						// does not exist.
						this.AddNewSeries(series, this._bands.ElementAtOrDefault(profileBand.BandID + 1), profileBand.Label, profileBand.Symbol);
						if (!string.IsNullOrEmpty(profileBand.Dimension) && profileBand.DimensionValues != null)
						{
							double[] bandDimensionValues = profileBand.DimensionValues;
							for (int j = 0; j < bandDimensionValues.Length; j++)
							{
								double item = bandDimensionValues[j];
								this.AddNewSeries1(this.SeriesCollection1, item.ToString(), item.ToString(), null);
							}
							// The trailing empty row is added only when the second list already
							// holds values.
							if (this.SeriesCollection1.Count > 0)
							{
								this.AddNewSeries1(this.SeriesCollection1, string.Empty, string.Empty, null);
							}
							this.DimensionSelectedIndex = this.Dimensions.IndexOf(profileBand.Dimension);
						}
					}
					this.SeriesCollection.Add(series);
				}
				else if (cIMChartDimensionalProfileSeries.DimensionValues != null)
				{
					this.PlotType = ChartDimensionalProfilePlotType.ByDimensionValues;
					CIMChartDimensionalProfileDimensionValues dimensions = cIMChartDimensionalProfileSeries.DimensionValues;
					// One series list is built per location already restored above, keeping only
					// the values whose LocationID equals that location's position. A list that is
					// not empty gets a trailing empty row.
					for (int i = 0; i < this.LocationCollection.Count; i++)
					{
						IEnumerable<CIMChartDimensionalProfileDimensionValue> locationValues = from it in dimensions.Values
						where it.LocationID == i
						select it;
						ObservableCollection<Series> locationSeries = new ObservableCollection<Series>();
						locationSeries.CollectionChanged += new NotifyCollectionChangedEventHandler(this.OnSeriesCollectionChanged);
						foreach (CIMChartDimensionalProfileDimensionValue dimensionValue in locationValues)
						{
							double value = dimensionValue.Value;
							this.AddNewSeries(locationSeries, value.ToString(), dimensionValue.Label, dimensionValue.Symbol);
						}
						if (locationSeries.Count > 0)
						{
							this.AddNewSeries(locationSeries, string.Empty, string.Empty, null);
						}
						this.SeriesCollection.Add(locationSeries);
					}
					string columnName = this._variables.FirstOrDefault((VariableInfo it) => it.Name == dimensions.Variable).DisplayName;
					this.VariableSelectedIndex = this.Variables.IndexOf(columnName);
					await this.InitializeVariable(this.VariableSelectedIndex);
					this.DimensionSelectedIndex = this.Dimensions.IndexOf(dimensions.Dimension);
				}
				// When nothing was restored, one default series is added. For band plot types,
				// bands are loaded if needed, and the variable name and description are
				// overwritten with the default band.
				if (this.SeriesCollection.Count == 0)
				{
					if (this.PlotType == ChartDimensionalProfilePlotType.ByVariables || this.PlotType == ChartDimensionalProfilePlotType.ByLocationsAndVariable)
					{
						ObservableCollection<Series> defaultSeries = new ObservableCollection<Series>();
						defaultSeries.CollectionChanged += new NotifyCollectionChangedEventHandler(this.OnSeriesCollectionChanged);
						this.AddNewSeries(defaultSeries, varName, varDesc, null);
						this.SeriesCollection.Add(defaultSeries);
					}
					else if (this.PlotType == ChartDimensionalProfilePlotType.ByBands || this.PlotType == ChartDimensionalProfilePlotType.ChangeBandTrendYear || this.PlotType == ChartDimensionalProfilePlotType.ChangeDateTrendYear)
					{
						if (this._bands == null || this._bands.Count == 0)
						{
							this.UpdateBands();
						}
						ObservableCollection<Series> defaultSeries = new ObservableCollection<Series>();
						defaultSeries.CollectionChanged += new NotifyCollectionChangedEventHandler(this.OnSeriesCollectionChanged);
						this.GetDefaultBand(out varName, out varDesc);
						this.AddNewSeries(defaultSeries, varName, varDesc, null);
						this.SeriesCollection.Add(defaultSeries);
					}
				}
				// When dimension values are known but none were restored, a default value is
				// added. Plot type index 1 also gets a trailing empty row.
				if (this._dimensionValues != null && this.SeriesCollection1.Count == 0)
				{
					string newValue = this.GetDefaultDimensionValue(this._dimensionValues.ToList<string>());
					this.AddNewSeries1(this.SeriesCollection1, newValue, newValue, null);
					if (this.PlotTypeSelectedIndex == 1)
					{
						this.AddNewSeries1(this.SeriesCollection1, string.Empty, string.Empty, null);
					}
					base.NotifyPropertyChanged("SeriesCollection1");
				}
				foreach (ObservableCollection<Series> seriesList in this.SeriesCollection)
				{
					if (this.PlotTypeSelectedIndex == 0)
					{
						// For index 0, every list whose entries all have values gets one trailing
						// empty row. For a dimension profile this applies only to lists with fewer
						// than two entries: one filled series gains an empty row, while two get
						// none.
						if (!this.IsDimensionProfile || (this.IsDimensionProfile && seriesList.Count<Series>() < 2))
						{
							if (seriesList.All((Series it) => !string.IsNullOrEmpty(it.Value)))
							{
								this.AddNewSeries(seriesList, string.Empty, string.Empty, null);
							}
						}
					}
				}
				base.NotifyPropertyChanged("SeriesCollection");
				base.NotifyPropertyChanged("SeriesCollection1");
				// Axis 0 holds x and axis 1 holds y. Axis 2, the secondary x axis, is read only
				// for dimension profiles.
				this.CalculateAutomaticXMin = cIMChart.Axes[0].CalculateAutomaticMinimum;
				this.CalculateAutomaticXMax = cIMChart.Axes[0].CalculateAutomaticMaximum;
				this.CalculateAutomaticYMin = cIMChart.Axes[1].CalculateAutomaticMinimum;
				this.CalculateAutomaticYMax = cIMChart.Axes[1].CalculateAutomaticMaximum;
				if (this.IsDimensionProfile)
				{
					this.CalculateAutomaticSecondaryXMin = cIMChart.Axes[2].CalculateAutomaticMinimum;
					this.CalculateAutomaticSecondaryXMax = cIMChart.Axes[2].CalculateAutomaticMaximum;
				}
				// A fit type that is not among the regression types gives index -1.
				this.RegressionMethodSelecectedIndex = this.RegressionTypes.Values.ToList<ChartTrendLineFitType>().IndexOf(cIMChartDimensionalProfileSeries.TrendLineFitType);
				if (cIMChartDimensionalProfileSeries.PlotType == ChartDimensionalProfilePlotType.ChangeBandTrendYear || cIMChartDimensionalProfileSeries.PlotType == ChartDimensionalProfilePlotType.ChangeDateTrendYear)
				{
					// Change detection plots always show the trend line, whatever was saved.
					this.ShowTrendLine = true;
				}
				else
				{
					this.ShowTrendLine = cIMChartDimensionalProfileSeries.ShowTrendLine;
				}
				this.TrendOrder = cIMChartDimensionalProfileSeries.TrendOrder;
				if (cIMChartDimensionalProfileSeries.TrendLineSymbolProperties != null)
				{
					this.TrendLineSwatchesHelper.ColorSwatchesSymbol = this.GetTrendLineSymbol(cIMChartDimensionalProfileSeries.TrendLineSymbolProperties.Color);
					this.TrendWidth = cIMChartDimensionalProfileSeries.TrendLineSymbolProperties.Width;
				}
				else
				{
					// Without saved symbol properties, a default trend symbol is used and
					// TrendWidth keeps its current value.
					this.TrendLineSwatchesHelper.ColorSwatchesSymbol = this.GetTrendLineSymbol(null);
				}
				// The aggregation keyword is read when at least one entry is saved. A
				// keyword that is not recognised gives index -1.
				if (cIMChartDimensionalProfileSeries.FieldAggregation?.Length > 0)
				{
					this.AggregationSelectedIndex = this._aggregationKeyWords.IndexOf(cIMChartDimensionalProfileSeries.FieldAggregation[0].ToUpper());
				}
				else
				{
					this.AggregationSelectedIndex = 0;
				}
				// EqualIntervalsFromEndTime maps to 0, and every other aggregation type maps to 1.
				this.TimeAggregationTypeSelectedIndex = ((cIMChartDimensionalProfileSeries.TimeAggregationType == ChartTimeAggregationType.EqualIntervalsFromEndTime) ? 0 : 1);
				this.IntervalSize = (int)cIMChartDimensionalProfileSeries.TimeIntervalSize;
				// A unit that is not found gives index -1. The TimeUnits indexer on the next line
				// then throws into the catch.
				this.TimeUnitSelectedIndex = this.TimeUnits.IndexOf(this.TimeUnits.Find((TimeUnitsDesc tu) => tu.TimeUnits == cIMChartDimensionalProfileSeries.TimeIntervalUnits));
				// The text takes the form "<size> <unit name> ", with a trailing space.
				this.TimeIntervalString = string.Format("{0} {1} ", this.IntervalSize, this.TimeUnits[this.TimeUnitSelectedIndex].Name);
				this.TrimIncompleteIntervals = cIMChartDimensionalProfileSeries.TrimIncompleteTimeInterval;
				// General properties are refreshed and the input validated only after every field
				// above has been set.
				this.UpdateGeneralProperties(null);
				this.ValidateInput();
			}
			catch (Exception ex)
			{
				// Fewer than two variables means only the placeholder exists, so the data is
				// reported as unsupported; any other failure shows the general error. The
				// exception message goes to the trace between begin and end marker lines.
				if (this._variables.Count < 2)
				{
					this.MessageLabelText = ChartPaneRes.DimensionalProfileUnsupportedData;
				}
				else
				{
					this.MessageLabelText = ChartPaneRes.DimensionalProfileError;
				}
				Trace.WriteLine("--- Dimensional Profile Chart Properties Data UpdateFields: begin ---");
				Trace.WriteLine(ex.Message);
				Trace.WriteLine("--- Dimensional Profile Chart Properties Data UpdateFields : end ---");
			}
		}
	}
}
