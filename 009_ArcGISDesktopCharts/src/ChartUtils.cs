/*
 * Shared helpers for the charts module: look up the default color palette and color ramp, marshal
 * work onto the UI thread, find the selected map member and the view that shows its map, and read
 * chart, time and range definitions from layer or table definitions. The definition readers fetch
 * CIM definitions inside QueuedTask.Run, then read them after the await. GetChartsAsync puts a
 * per-URI cache in front of GetChartsAsyncSvc. CreateUniqueChartName builds on GetChartsAsync.
 * GetSeriesTypeName and GetSeriesTypeFromName map SeriesType to and from the short names that
 * GetSeriesTypes returns for a chart's series.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Charts
{
	internal static partial class ChartUtils
	{
		/// <summary>
		/// Filled lazily by ColorService() and then shared by every caller of this class.
		/// </summary>
		static ArcGIS.Desktop.Internal.Mapping.IColorService _colorService;

		public static Tuple<uint, uint, uint> GetPaletteColor(int index)
		{
			// Wraps the index onto the first ten palette entries, so index 13 returns entry 3 and
			// index 10 returns entry 0.
			return _colorPalette[index % 10];
		}

		/// <summary>
		/// Returns null when the named ramp is not found in the style, so callers must handle a
		/// missing ramp.
		/// </summary>
		public static async Task<ColorRampItem> GetDefaultPaletteColorRamp()
		{

			StyleItemInternal styleItemInternal = null;
			styleItemInternal = await QueuedTask.Run(() =>
			{
				// The style lookup runs inside QueuedTask.Run; only the wrapping into a
				// ColorRampItem happens after the await.
				return ArcGIS.Desktop.Internal.Mapping.Symbology.StyleUtil.LookupStyleItem(StyleItemType.ColorRamp, "ColorBrewer Schemes (RGB)", "Paired (10 Classes)_Qualitative_2");
			});

			if (styleItemInternal != null)
				return new ColorRampItem(styleItemInternal);

			return null;
		}

		private static bool IsOnUIThread()
		{
			return Application.Current.Dispatcher.CheckAccess();
		}

		/// <summary>
		/// Runs the action at once when already on the dispatcher thread; otherwise BeginInvoke
		/// queues it, and this method returns before it runs.
		/// </summary>
		public static void RunOnUIThread(Action action)
		{
			if (IsOnUIThread())
				action();
			else
				Application.Current.Dispatcher.BeginInvoke(action);
		}

		/// <summary>
		/// Writes a framed block to the trace listeners, labelled "owner.methodName". A null
		/// exception still writes the frame, with empty message and stack lines.
		/// </summary>
		public static void ProcessException(string owner, string methodName, Exception ex)
		{
			methodName = owner + "." + methodName;
			Trace.WriteLine(Environment.NewLine + "========== Begin: " + methodName + "============");
			Trace.WriteLine(ex?.Message);
			Trace.WriteLine(ex?.StackTrace);
			Trace.WriteLine("========== End: " + methodName + "============" + Environment.NewLine);

		}

		/// <summary>
		/// A null color becomes rgba(0, 0, 0, 100). Otherwise R, G, B and Alpha are written exactly
		/// as stored, with no scaling or rounding.
		/// </summary>
		public static string ToCSSColor(this CIMRGBColor rgbColor)
		{
			if (rgbColor == null) return "rgba(0, 0, 0, 100)";
			
			return $"rgba({rgbColor.R},{rgbColor.G},{rgbColor.B},{rgbColor.Alpha})";
		}

		public static IColorService ColorService()
		{
			// The service is found on the first call and reused after that. If Find returns null,
			// the field stays null and the next call searches again.
			if (_colorService == null)
			{
				_colorService = ServiceManager.Find<IColorService>();
			}
			return _colorService;
		}

		///<summary>Function to convert spot color to RGB color.</summary>
		///<returns>RGBColor</returns>
		public static async Task<CIMColor> CheckColorAsync(CIMColor cimColor)
		{
			// Only spot colors are converted to RGB, and the conversion runs on the QueuedTask
			// thread. Every other color type is returned as the same instance.
			if (cimColor is CIMSpotColor)
			{
				return await QueuedTask.Run<CIMRGBColor>(() => { 
					return ColorFactory.Instance.ConvertToRGB(cimColor);
				});
			}
			return cimColor;
		}

		/// <summary>
		/// Uses the TOC's most recently selected layer if there is one. Only feature, raster,
		/// mosaic, composite feature, trajectory and trajectory sublayer kinds are accepted. A
		/// selected layer of any other kind gives null, and the selected standalone table is not
		/// checked in that case.
		/// </summary>
		public static MapMember GetSelectedMapMember()
		{
			MapMember mmSelected = null;
			//first check the TOC ...
			if (ArcGIS.Desktop.Charts.ChartsModule.MappingInternal?.ActiveTOC?.MostRecentlySelectedLayer is ArcGIS.Desktop.Mapping.Layer layer)
			{
				//layers that can contain a chart (or not)
				if (((IInternalLayer)layer).LayerType == typeof(ArcGIS.Core.CIM.CIMFeatureLayer).Name
						|| layer is ArcGIS.Desktop.Mapping.BasicRasterLayer
						|| layer is ArcGIS.Desktop.Mapping.MosaicLayer
						|| layer is ArcGIS.Desktop.Mapping.CompositeFeatureLayer
						|| layer is ArcGIS.Desktop.Mapping.TrajectoryLayer
						|| layer is ArcGIS.Desktop.Mapping.FeatureTrajectorySubLayer
						)
					mmSelected = layer;

				//mosaic layers ... return the image layer
				if (mmSelected is MosaicLayer mosaicLayer)
				{
					// A mosaic layer is replaced by its image sublayer, and a trajectory layer is
					// replaced by its point layer.
					mmSelected = mosaicLayer.GetImageLayer(); 
				}
				//trajectory layers ... return the parent feature layer
				if (mmSelected is TrajectoryLayer trajactoryLayer)
					mmSelected = trajactoryLayer.GetPointLayer();
			}
			else
			{
				//no selected Layer check for selected tables
				mmSelected = ChartsModule.MappingInternal?.ActiveTOC?.MostRecentlySelectedStandaloneTable;
			}

			return mmSelected;
		}

		public static string GetMapMemberDisplayName(MapMember mapMember)
		{
			var name = mapMember?.Name;
			// For an image sublayer of a mosaic, the parent mosaic's name is shown instead of the
			// sublayer's own name. A null member gives null.
			if (mapMember is ImageMosaicSubLayer imageMosaicSubLayer && imageMosaicSubLayer.Parent is MosaicLayer mosaicLayer)
				name = mosaicLayer.Name;
			return name;
		}

		/// <summary>
		/// Checks the active map view first. It then walks the non-secondary panes: a map pane
		/// showing the same map is returned at once. A match inside a viewer pane, found by map
		/// URI, is only kept as a fallback and returned if no map pane matches.
		/// </summary>
		public static MapViewInternal FindMapMemberView(MapMember mapMember)
		{
			if (mapMember == null)
				return null;

			// Get map associated with the MapMember
			Map mapOfMapMember = mapMember.Map;

			//Is this it?
			MapView activeMapView = MapView.Active;
			if (activeMapView != null && mapOfMapMember == activeMapView.Map)
				return MapViewInternal.FromMapView(activeMapView);

			MapViewInternal bestMv = null;
			//otherwise search for the map in panes or in the viewer pane
			foreach (var pane in FrameworkApplication.Panes)
			{
				if (pane!=null && !pane.Secondary)
				{
					if (pane is IMapPane && ((IMapPane)pane).MapView != null && ((IMapPane)pane).MapView.Map == mapOfMapMember)
						return MapViewInternal.FromMapView(((IMapPane)pane).MapView);

					// Once a fallback is found (bestMv is set), later viewer panes are skipped, so
					// the first matching viewer pane wins.
					if (bestMv == null && pane is ViewerPaneViewModel vM)
					{
						if (vM.IsViewerPaneInitialized && vM.View != null)
						{
							foreach (var mvi in vM.GetViews(typeof(MapViewInternal)))
							{
								if (mvi is MapViewInternal mv && mv.Map != null && mv.MapURI == mapOfMapMember.URI)
								{
									bestMv = mv;
									break;
								}
							}

						}
					}

				}
			}
			return bestMv;
		}
	
		/// <summary>
		/// Reads the Charts array from the layer or standalone table definition. Other member
		/// types, and a null member, give null. If fetching the definition throws, the error is
		/// traced and null is returned.
		/// </summary>
		public static async Task<CIMChart[]> GetChartsAsyncSvc(MapMember mapMember)
		{
			CIMChart[] cimCharts = null;
			var table = mapMember as StandaloneTable;
			var layer = mapMember as Layer;
			CIMBaseLayer cimBaseLayer = null;
			CIMStandaloneTable cimStandaloneTable = null;
			
			try
			{
				if (layer != null)
				{
					// GetDefinition must run on the QueuedTask thread; the Charts array is read
					// after the await.
					cimBaseLayer = await QueuedTask.Run(() => { return layer.GetDefinition(); });
				}
				else if (table != null)
				{
					cimStandaloneTable = await QueuedTask.Run(() => { return table.GetDefinition(); });
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("--- Chart GetCharts: begin ---");
				Trace.WriteLine(ex.Message);
				Trace.WriteLine("--- Chart GetCharts : end ---");
				return null;
			}
			if (cimBaseLayer != null)
				cimCharts = cimBaseLayer.Charts;
			else if (cimStandaloneTable != null)
				cimCharts = cimStandaloneTable.Charts;

			return cimCharts;
		}

		/// <summary>
		/// Takes the cached chart array for the member's URI if there is one; otherwise reads it
		/// from the definition. A non-null result is written back to the cache on both paths.
		/// </summary>
		public static async Task<CIMChart[]> GetChartsAsync(MapMember mapMember)
		{
			if (mapMember == null)
				return null;

			var cimCharts = ChartsModule.GetModule().FindCachedCIMCharts(mapMember.URI);
			if (cimCharts == null)
			{
				cimCharts = await GetChartsAsyncSvc(mapMember);
			}

			if (cimCharts != null)
			{
				ChartsModule.GetModule().CacheCIMCharts(mapMember.URI, cimCharts);
			}

			return cimCharts;
		}

		/// <summary>
		/// Only Double, Single, Integer and SmallInteger count as numeric here. The "2" variants
		/// below also accept BigInteger.
		/// </summary>
		public static bool IsNumeric(FieldType ft)
		{
			return ft == FieldType.Double ||
					   ft == FieldType.Single ||
					   ft == FieldType.Integer ||
					   ft == FieldType.SmallInteger;
		}
		public static bool IsNumeric(esriFieldType ft)
		{
			return ft == esriFieldType.esriFieldTypeDouble ||
					   ft == esriFieldType.esriFieldTypeSingle ||
					   ft == esriFieldType.esriFieldTypeInteger ||
					   ft == esriFieldType.esriFieldTypeSmallInteger;
		}
		public static bool IsNumeric2(FieldType ft)
		{
			return IsNumeric(ft) || ft == FieldType.BigInteger;
		}
		public static bool IsNumeric2(esriFieldType ft)
		{
			return IsNumeric(ft) || ft == esriFieldType.esriFieldTypeBigInteger;
		}
		public static bool IsInteger(FieldType ft)
		{
			return
					   ft == FieldType.Integer ||
					   ft == FieldType.SmallInteger;
		}
		/// <summary>
		/// Same as IsInteger, but BigInteger also counts.
		/// </summary>
		public static bool IsInteger2(FieldType ft)
		{
			return IsInteger(ft) ||
					   ft == FieldType.BigInteger;
		}
		public static bool IsDate(FieldType ft)
		{
			return ft == FieldType.Date;
		}
		/// <summary>
		/// Accepts Date, TimestampOffset and DateOnly, while IsDate accepts Date alone.
		/// </summary>
		public static bool IsDate2(FieldType ft)
		{
			return IsDate(ft) ||
					   ft == FieldType.TimestampOffset ||
					   ft == FieldType.DateOnly;
		}
		public static bool IsDate2(esriFieldType ft)
		{
			return ft == esriFieldType.esriFieldTypeDate ||
				   ft == esriFieldType.esriFieldTypeTimestampOffset ||
				   ft == esriFieldType.esriFieldTypeDateOnly;
		}

		public static bool IsString(FieldType ft)
		{
			return ft == FieldType.String;
		}

		/// <summary>
		/// Feature-type layers take the time definition from their feature table. Raster layers do
		/// so only when the data connection is NetCDF. Standalone tables take it from their own
		/// definition. Every other case, and any exception (which is traced), gives null.
		/// </summary>
		public static async Task<CIMTimeDataDefinition> GetTimeDefinition(MapMember mapMember)
		{
			var table = mapMember as StandaloneTable;
			var layer = mapMember as Layer;
			CIMBaseLayer cimBaseLayer = null;
			CIMStandaloneTable cimStandaloneTable = null;
			try
			{
				if (layer != null)
				{
					cimBaseLayer = await QueuedTask.Run(() => { return layer.GetDefinition(); });

					if (cimBaseLayer is ICIMBasicFeatureLayer bfl)
					{
						var fbfl = bfl.FeatureTable;
						if (fbfl != null)
							return fbfl.TimeDefinition;
					}
					else if (cimBaseLayer is CIMRasterLayer crl && crl.DataConnection is CIMNetCDFRasterDataConnection)
					{
						// A raster layer with any other kind of data connection falls through and
						// returns null.
						return crl.TimeDefinition;
					}
				}
				else if (table != null)
				{
					cimStandaloneTable = await QueuedTask.Run(() => { return table.GetDefinition(); });
					if (cimStandaloneTable != null)
						return cimStandaloneTable.TimeDefinition;
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("--- Chart GetCharts: begin ---");
				Trace.WriteLine(ex.Message);
				Trace.WriteLine("--- Chart GetCharts : end ---");
			}

			return null;
		}

		public static async Task<CIMRangeDefinition[]> GetRangeDefinition(MapMember mapMember)
		{
			var table = mapMember as StandaloneTable;
			var layer = mapMember as Layer;
			CIMStandaloneTable cimStandaloneTable = null;
			try
			{
				if (layer != null)
				{
					var cimBaseLayer = await QueuedTask.Run(() => { return layer.GetDefinition(); });

					// Unlike GetTimeDefinition, any raster layer gives its range definitions here,
					// whatever its data connection.
					var bfl = cimBaseLayer as ICIMBasicFeatureLayer;
					var crl = cimBaseLayer as CIMRasterLayer;
					if (bfl != null)
					{
						var fbfl = bfl.FeatureTable;
						if (fbfl != null)
							return fbfl.RangeDefinitions;
					}
					else if (crl != null)
						return crl.RangeDefinitions;							
				}
				else if (table != null)
				{
					cimStandaloneTable = await QueuedTask.Run(() => { return table.GetDefinition(); });
					if (cimStandaloneTable != null)
						return cimStandaloneTable.RangeDefinitions;
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("--- Chart GetCharts: begin ---");
				Trace.WriteLine(ex.Message);
				Trace.WriteLine("--- Chart GetCharts : end ---");
			}

			return null;
		}
		/// <summary>
		/// Converts a SeriesType to its short name, the inverse of GetSeriesTypeFromName. Bar and
		/// Column keep distinct names here.
		/// </summary>
		internal static string GetSeriesTypeName(SeriesType seriesType)
		{
			switch (seriesType)
			{
				case SeriesType.enumSeriesType_Bar:
					return "bar";
				case SeriesType.enumSeriesType_Column:
					return "column";
				case SeriesType.enumSeriesType_Pie:
					return "pie";
				case SeriesType.enumSeriesType_Histogram:
					return "histogram";
				case SeriesType.enumSeriesType_Scatter:
					return "scatter";
				case SeriesType.enumSeriesType_ProbabilityPlot:
					return "probabilityPlot";
				case SeriesType.enumSeriesType_Line:
					return "line";
				case SeriesType.enumSeriesType_ProfileGraph:
					return "profileGraph";
				case SeriesType.enumSeriesType_BoxPlot:
					return "boxPlot";
				case SeriesType.enumSeriesType_DataClock:
					return "dataClock";
				case SeriesType.enumSeriesType_SpectralProfile:
					return "spectralProfile";
				case SeriesType.enumSeriesType_TemporalProfile:
					return "temporalProfile";
				case SeriesType.enumSeriesType_ScatterPlotMatrix:
					return "scatterMatrix";
				case SeriesType.enumSeriesType_CalendarHeat:
					return "calendarHeatChart";
				case SeriesType.enumSeriesType_MatrixHeat:
					return "matrixHeatChart";
				case SeriesType.enumSeriesType_ChangeDetection:
					return "changeDetection";
				case SeriesType.enumSeriesType_DimensionProfile:
						return "dimensionProfile";
				case SeriesType.enumSeriesType_SurfaceProfile:
					return "surfaceProfile";
				case SeriesType.enumSeriesType_TrajectoryProfile:
					return "trajectoryProfile";
				case SeriesType.enumSeriesType_Combo:
					return "combo";
				// A value with no case gets "column".
				default:
					return "column";
			}
		}
		/// <summary>
		/// The match is exact and case-sensitive. Any unknown or null name returns Column, so "Bar"
		/// gives Column while "bar" gives Bar.
		/// </summary>
		internal static SeriesType GetSeriesTypeFromName(string seriesName)
		{
			switch (seriesName)
			{
				case "bar":
					return SeriesType.enumSeriesType_Bar;
				case "column":
					return SeriesType.enumSeriesType_Column;
				case "pie":
					return SeriesType.enumSeriesType_Pie;
				case "histogram":
					return SeriesType.enumSeriesType_Histogram;
				case "scatter":
					return SeriesType.enumSeriesType_Scatter;
				case "probabilityPlot":
					return SeriesType.enumSeriesType_ProbabilityPlot;
				case "line":
					return SeriesType.enumSeriesType_Line;
				case "profileGraph":
					return SeriesType.enumSeriesType_ProfileGraph;
				case "boxPlot":
					return SeriesType.enumSeriesType_BoxPlot;
				case "dataClock":
					return SeriesType.enumSeriesType_DataClock;
				case "spectralProfile":
					return SeriesType.enumSeriesType_SpectralProfile;
				case "temporalProfile":
					return SeriesType.enumSeriesType_TemporalProfile;
				case "scatterMatrix":
					return SeriesType.enumSeriesType_ScatterPlotMatrix;
				case "calendarHeatChart":
					return SeriesType.enumSeriesType_CalendarHeat;
				case "matrixHeatChart":
					return SeriesType.enumSeriesType_MatrixHeat;
				case "changeDetection":
					return SeriesType.enumSeriesType_ChangeDetection;
				case "dimensionProfile":
					return SeriesType.enumSeriesType_DimensionProfile;
				case "surfaceProfile":
					return SeriesType.enumSeriesType_SurfaceProfile;
				case "trajectoryProfile":
					return SeriesType.enumSeriesType_TrajectoryProfile;
				case "combo":
					return SeriesType.enumSeriesType_Combo;
				default:
					return SeriesType.enumSeriesType_Column;
			}
		}

		/// <summary>
		/// Picks a localized prefix from the chart type, then appends a number that is not yet used
		/// by any of the member's existing chart names.
		/// </summary>
		internal static async Task<string> CreateUniqueChartName(MapMember mapMember, SeriesType chartType)
		{
			CIMChart[] charts = await ChartUtils.GetChartsAsync(mapMember);

			// Column and Bar share the bar prefix. Pie uses the same generic prefix as the default
			// case.
			string chartPrefix;
			switch (chartType)
			{
				case SeriesType.enumSeriesType_Column:
				case SeriesType.enumSeriesType_Bar:
					chartPrefix = LocalResources.Local.ChartNamePrefixBar;
					break;
				case SeriesType.enumSeriesType_Pie:
					chartPrefix = LocalResources.Local.ChartNamePrefix;
					break;
				case SeriesType.enumSeriesType_Histogram:
					chartPrefix = LocalResources.Local.ChartNamePrefixHistogram;
					break;
				case SeriesType.enumSeriesType_Scatter:
					chartPrefix = LocalResources.Local.ChartNamePrefixScatter;
					break;
				case SeriesType.enumSeriesType_ScatterPlotMatrix:
					chartPrefix = LocalResources.Local.ChartNamePrefixScatterPlotMatrix;
					break;
				case SeriesType.enumSeriesType_ProbabilityPlot:
					chartPrefix = LocalResources.Local.ChartNamePrefixProbabilityPlot;
					break;
				case SeriesType.enumSeriesType_Line:
					chartPrefix = LocalResources.Local.ChartNamePrefixLine;
					break;
				case SeriesType.enumSeriesType_ProfileGraph:
					chartPrefix = LocalResources.Local.ChartNamePrefixProfileGraph;
					break;
				case SeriesType.enumSeriesType_BoxPlot:
					chartPrefix = LocalResources.Local.ChartNamePrefixBoxPlot;
					break;
				case SeriesType.enumSeriesType_DataClock:
					chartPrefix = LocalResources.Local.ChartNamePrefixDataClock;
					break;
				case SeriesType.enumSeriesType_SpectralProfile:
					chartPrefix = LocalResources.Local.ChartNamePrefixSpectralProfile;
					break;
				case SeriesType.enumSeriesType_TemporalProfile:
					chartPrefix = LocalResources.Local.ChartNamePrefixTemporalProfile;
					break;
				case SeriesType.enumSeriesType_CalendarHeat:
					chartPrefix = LocalResources.Local.ChartNamePrefixCalendarHeat;
					break;
				case SeriesType.enumSeriesType_MatrixHeat:
					chartPrefix = LocalResources.Local.ChartNamePrefixMatrixHeat;
					break;
				case SeriesType.enumSeriesType_ChangeDetection:
					chartPrefix = LocalResources.Local.ChartNamePrefixChangeDetection;
					break;
				case SeriesType.enumSeriesType_DimensionProfile:
					chartPrefix = LocalResources.Local.ChartNamePrefixDimensionProfile;
					break;
				case SeriesType.enumSeriesType_SurfaceProfile:
					chartPrefix = LocalResources.Local.ChartNamePrefixSurfaceProfile;
					break;
				case SeriesType.enumSeriesType_TrajectoryProfile:
					chartPrefix = LocalResources.Local.ChartNamePrefixTrajectoryProfile;
					break;
				case SeriesType.enumSeriesType_Combo:
					chartPrefix = LocalResources.Local.ChartNamePrefixComboChart;
					break;
			default:
					chartPrefix = LocalResources.Local.ChartNamePrefix;
					break;
			}

			//Use first name pattern and increment until unique.
			string chartName = chartPrefix + " 1";

			//Default to "1".
			int chartNameUniqueInt = 1;
			// With prefix P and existing names "P 1" and "P 3", the count 2 gives a start of 3. "P
			// 3" is taken, so the result is "P 4". A member with no charts (null array) gets "P
			// 1", and an empty array also starts at 1.
			if (charts != null)
			{
				//Start with the next available chart index.
				chartNameUniqueInt = charts.Length + 1;
				while (true)
				{
					chartName = chartPrefix + " " + chartNameUniqueInt.ToString();
					// The comparison is ordinal and case-sensitive, and it checks chart names of
					// every type, not only those with the same prefix.
					if (charts.FirstOrDefault(chart => chart.Name == chartName) == null)
						break;
					chartNameUniqueInt++;
				}
			}

			return chartName;
		}

		/// <summary>
		/// Returns one short name per series. Bar series come back as "column". Series of an
		/// unlisted class add nothing, so the array can be shorter than Series.
		/// </summary>
		internal static string[] GetSeriesTypes(CIMChart cimChart)
		{
			var seriesTypes = new List<string>();
			// A null chart, or a non-combo chart without series, gives null rather than an empty
			// array.
			if (cimChart == null || cimChart.Series == null && cimChart.ChartType != ChartType.Combo)
				return null;
			if (cimChart.ChartType == ChartType.Combo)
			{
				// A combo chart gives "combo" once per series, or once when Series is null.
				var cnt = cimChart.Series == null ? 1 : cimChart.Series.Count();
				for (int i = 0; i < cnt; i++)
				{
					seriesTypes.Add(GetSeriesTypeName(SeriesType.enumSeriesType_Combo));
				}
			}
			else
			{
				foreach (var s in cimChart.Series)
				{
					// Matching is by the series' runtime class name, so a subclass with a
					// different name falls through and adds nothing.
					switch (s.GetType().Name.Split('.').Last())
					{
						case "CIMChartBarSeries":
							seriesTypes.Add(GetSeriesTypeName(SeriesType.enumSeriesType_Column));
							break;
						case "CIMChartPieSeries":
							seriesTypes.Add(GetSeriesTypeName(SeriesType.enumSeriesType_Pie));
							break;
						case "CIMChartHistogramSeries":
							seriesTypes.Add(GetSeriesTypeName(SeriesType.enumSeriesType_Histogram));
							break;
						case "CIMChartScatterSeries":
							seriesTypes.Add(GetSeriesTypeName(SeriesType.enumSeriesType_Scatter));
							break;
						case "CIMChartScatterPlotMatrixSeries":
							seriesTypes.Add(GetSeriesTypeName(SeriesType.enumSeriesType_ScatterPlotMatrix));
							break;
						case "CIMChartProbabilityPlotSeries":
							seriesTypes.Add(GetSeriesTypeName(SeriesType.enumSeriesType_ProbabilityPlot));
							break;
						case "CIMChartLineSeries":
							seriesTypes.Add(GetSeriesTypeName(SeriesType.enumSeriesType_Line));
							break;
						case "CIMChartProfileGraphSeries":
							seriesTypes.Add(GetSeriesTypeName(SeriesType.enumSeriesType_ProfileGraph));
							break;
						case "CIMChartBoxPlotSeries":
							seriesTypes.Add(GetSeriesTypeName(SeriesType.enumSeriesType_BoxPlot));
							break;
						case "CIMChartSpectralProfileSeries":
							seriesTypes.Add(GetSeriesTypeName(SeriesType.enumSeriesType_SpectralProfile));
							break;
						case "CIMChartDataClockSeries":
							seriesTypes.Add(GetSeriesTypeName(SeriesType.enumSeriesType_DataClock));
							break;
						case "CIMChartCalendarHeatSeries":
							seriesTypes.Add(GetSeriesTypeName(SeriesType.enumSeriesType_CalendarHeat));
							break;
						case "CIMChartMatrixHeatSeries":
							seriesTypes.Add(GetSeriesTypeName(SeriesType.enumSeriesType_MatrixHeat));
							break;
						case "CIMChartDimensionalProfileSeries":
							// Dimensional profile series split on plot type. Both change-detection
							// plot types give "changeDetection", ProfileValues gives
							// "dimensionProfile", and every other plot type gives
							// "temporalProfile".
							var cds = s as CIMChartDimensionalProfileSeries;
							if (cds.PlotType == ChartDimensionalProfilePlotType.ChangeDetection_Composite ||
								cds.PlotType == ChartDimensionalProfilePlotType.ChangeDetection_Difference)
								seriesTypes.Add(GetSeriesTypeName(SeriesType.enumSeriesType_ChangeDetection));
							else if (cds.PlotType == ChartDimensionalProfilePlotType.ProfileValues)
								seriesTypes.Add(GetSeriesTypeName(SeriesType.enumSeriesType_DimensionProfile));
							else
								seriesTypes.Add(GetSeriesTypeName(SeriesType.enumSeriesType_TemporalProfile));
							break;
						case "CIMChartSurfaceProfileSeries":
							seriesTypes.Add(GetSeriesTypeName(SeriesType.enumSeriesType_SurfaceProfile));
							break;
						case "CIMChartTrajectoryProfileSeries":
							seriesTypes.Add(GetSeriesTypeName(SeriesType.enumSeriesType_TrajectoryProfile));
							break;
					}
				}
			}

			return seriesTypes.ToArray();
		}

		/// <summary>
		/// Looks the key up in the application resources. A value that is not an ImageSource comes
		/// back as null.
		/// </summary>
		internal static ImageSource GetIconPath(string iconName)
		{
			return Application.Current.Resources[iconName] as System.Windows.Media.ImageSource;
		}
	}
}
