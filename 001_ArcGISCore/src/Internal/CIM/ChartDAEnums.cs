namespace ArcGIS.Core.CIM
{
	// Summary:
	//     Enum to specify a color type.
	public enum ChartColorType
	{
		/// <summary>
		/// Enum members carry explicit numeric values, so stored or serialized numbers stay stable;
		/// reordering members or changing values would reinterpret saved data.
		/// </summary>
		SingleColor = 0,
		ColorMatch = 1,
		ByTheme = 2,
		OneColor = 3,
		/// <summary>
		/// One color that the series' own symbol gives (set in code rather than picked from a theme).
		/// </summary>
		SimpleColorCustom = 4,
		// The combination chart's data page (009) marks each series with how its colour was set.
		CustomedColor = 5,
		AutomaticColor = 6,
		Multiple = 7,
		Palette = 8,
		Symbol = 9,
		// The space time cube's name for a colour set in code (same value as CustomedColor).
		UserSpecifiedColor = CustomedColor
	}

	// Summary:
	//     Defines the data transformation types.
	public enum ChartDataTransformationType
	{
		None = 0,
		Logarithmic = 1,
		SquareRoot = 2,
		Inverse = 3,
		Box_Cox = 4
	}

	// Summary:
	//     Enum to specify a font weight.
	public enum ChartFontWeight
	{
		Lighter = 0,
		Normal = 1,
		Bold = 2,
		Light = Lighter,
		Regular = Normal,
	}

	// Summary:
	//     Enum to specify a chart legend alignment type.
	public enum ChartLegendAlignment
	{
		Left = 0,
		Right = 1,
		Top = 2,
		Bottom = 3,
	}

	// Summary:
	//     enum to specify a CIMChartDataDefinedLine line dash style
	public enum ChartLineDashStyle
	{
		Solid = 0,
		Dot = 1,
		Dash = 2,
		DashDot = 3,
		LongDash = 4,
		LongDashDot = 5,
	}

	// Summary:
	//     Enum to specify how map selected features may be handled in a chart.
	public enum ChartMapSelectionHandling
	{
		None = 0,
		Highlight = 1,
		BuildFromSelectionSet = 2,
		// The combination chart's data page (009) moves a chart of embedded data to selection handling.
		EmbeddedData = 3,
		Selection = 4,
		// The data engineering pane's histogram (019) zooms the map to the features selected in the chart.
		ZoomToSelection = 4040,
	}

	// Summary:
	//     Enum to specify a chart marker symbol  style
	public enum ChartMarkerSymbolStyle
	{
		Circle = 0,
		Square = 1,
		Diamond = 2,
		Triangle = 3,
		FourPointStar = 4,
		FivePointStar = 5,
		Cross = 6,
	}

	// Summary:
	//     Enum to specify a multi bar chart type.
	public enum ChartMultiBarType
	{
		None = 0,
		SideBySide = 1,
		Stacked = 2,
		/// <summary>
		/// Stacked100 stacks each bar to a full 100 percent rather than to its raw total.
		/// </summary>
		Stacked100 = 3,
		// The combination chart's data page (009): bars drawn over one another; Side is another name for SideBySide.
		Overlapped = 4,
		Side = SideBySide,
	}

	// Summary:
	//     Enum to specify an empty value replacement policy
	public enum ChartNullPolicy
	{
		/// <summary>
		/// Null keeps the gap as empty. Zero substitutes 0, and Interpolate fills the gap from the
		/// neighbouring values.
		/// </summary>
		Null = 0,
		Zero = 1,
		Interpolate = 2,
		// Names other versions give to the same values (009's combination chart): a gap and a bar with no data are null, a
		// skipped null is joined over as Interpolate joins it.
		Gap = Null,
		NoData = Null,
		Skip = Interpolate,
	}

	// Summary:
	//     Defines the temporal profile chart plot types.
	public enum ChartTemporalProfilePlotType
	{
		Variables = 0,
		Bands = 1,
		DimensionValues = 2
	}

	// Summary:
	//     Enum to specify a text case
	public enum ChartTextCase
	{
		Normal = 0,
		Uppercase = 1,
		Lowercase = 2,
		Capitalize = 3,
		SmallCaps = 4,
	}

	// Summary:
	//     Enum to specify a time aggregation type.
	public enum ChartTimeAggregationType
	{
		None = 0,
		EqualIntervalsFromStartTime = 1,
		EqualIntervalsFromEndTime = 2,
		CalendarIntervals = 3,
		SnapToEarliest = 4,
		RoundToLatest = 5,
		ReferenceTime = 6,
		Total = 7,
		// The trajectory profile (009) aggregates its values by time interval or by trajectory object.
		Interval = 8,
		Object = 9,
		// The dimensional profile (009) groups by the interval size and units that its page sets.
		Custom = 10,
	}
}

// The CIM namespace has this enum already (CIM/Enums.cs); this copy keeps its first namespace.
namespace ArcGIS.Core.Internal.CIM
{

	// Summary:
	//     Enum to specify a CIMChartStatisticsAggregatedQueryCalculation calculation
	public enum FieldStatisticsFlag
	{
		/// <summary>
		/// Each member is a distinct power of two, so values combine bitwise. For example, Count |
		/// Mean | Maximum is 1 + 32 + 4 = 37. NoStatistics is 0, which is the value with no flag
		/// set. The type lacks [Flags], so ToString prints a combined value such as 37 as a bare
		/// number.
		/// </summary>
		NoStatistics = 0,
		Count = 1,
		Minimum = 2,
		Maximum = 4,
		Range = 8,
		Sum = 16,
		Mean = 32,
		Median = 64,
		Mode = 128,
		StandardDeviation = 256
	}
}

namespace ArcGIS.Core.CIM
{

	// Summary:
	//     Enum to specify a CIMChartQueryDescription SortOrderType.
	public enum SortOrderType
	{
		Ascending = 0,
		Descending = 1
	}

	// Summary:
	//     Defines the spectral profile display modes.
	public enum SpectralProfileDisplayMode
	{
		MeanLine = 0,
		Boxes = 1,
		BoxesAndMeanLine = 2,
		ConsolidatedBoxesAndMeanLine = 3
	}
}
