/*
 * Declares the chart kinds the charts module names, counts and labels. ChartUtils turns them into
 * short names and name prefixes, and back again.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using System.Windows;
using System.Collections.Concurrent;

namespace ArcGIS.Desktop.Charts
{
	/// <summary>
	/// Members keep their default implicit values, starting at 0 with Bar. Column, not Bar, is the
	/// fallback for unknown names.
	/// </summary>
	enum SeriesType
	{
		enumSeriesType_Bar
		, enumSeriesType_Column
		, enumSeriesType_Pie
		, enumSeriesType_Histogram
		, enumSeriesType_Scatter
		, enumSeriesType_ProbabilityPlot
		, enumSeriesType_Line
		, enumSeriesType_ProfileGraph
		, enumSeriesType_BoxPlot
		, enumSeriesType_DataClock
		, enumSeriesType_SpectralProfile
		, enumSeriesType_TemporalProfile
		, enumSeriesType_ScatterPlotMatrix
		, enumSeriesType_CalendarHeat
		, enumSeriesType_MatrixHeat
		, enumSeriesType_ChangeDetection
		, enumSeriesType_DimensionProfile
		, enumSeriesType_SurfaceProfile
		, enumSeriesType_TrajectoryProfile
		, enumSeriesType_Combo 
	}
}
