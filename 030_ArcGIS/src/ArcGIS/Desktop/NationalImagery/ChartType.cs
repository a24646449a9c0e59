/*
 * Chart kinds with implicit values counted from 0 in declaration order: enumChartType_Column is 0
 * and the default, and enumChartType_Combo is 19. Inserting or reordering members shifts the
 * number of every later member.
 */
using ArcGIS.Desktop.Internal.NationalImagery.Utilities.MapTools;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.NationalImagery
{
	internal enum ChartType
	{
		enumChartType_Column,
		enumChartType_Bar,
		enumChartType_Line,
		enumChartType_Scatter,
		enumChartType_Histogram,
		enumChartType_ProfileGraph,
		enumChartType_BoxPlot,
		enumChartType_ProbabilityPlot,
		enumChartType_DataClock,
		enumChartType_SpectralProfile,
		enumChartType_TemporalProfile,
		enumChartType_ScatterPlotMatrix,
		enumChartType_CalendarHeat,
		enumChartType_MatrixHeat,
		enumChartType_ChangeDetection,
		enumChartType_DimensionProfile,
		enumChartType_Pie,
		enumChartType_SurfaceProfile,
		enumChartType_TrajectoryProfile,
		enumChartType_Combo
	}
}
