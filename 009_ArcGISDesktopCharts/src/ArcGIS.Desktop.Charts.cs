/*
 * Declares the enumerations the chart code uses for dock-pane page indices, property-change hints,
 * format elements and styles, guide directions, miscellaneous colors, series kinds and sort
 * orders. Most are plain runs starting at zero. The exceptions are the -1 members of
 * FormatStyleType and SeriesType, the 3060 hint, the bit-combining GuideDirectionType, and aliases
 * that share a value with another member.
 */
namespace ArcGIS.Desktop.Charts
{
    /// <summary>
    /// Page indices run from 0 in pane order. The bar, box-plot, histogram, line and scatter panes
    /// share the same six-page layout, so one number names the matching page in each.
    /// </summary>
    internal enum BarChartDockPanePage
    {
        BarChartDataPage = 0,
        BarChartSeriesPage = 1,
        BarChartAxesPage = 2,
        BarChartGuidesPage = 3,
        BarChartFormatPage = 4,
        BarChartGeneralPage = 5,
    }

    internal enum BoxPlotDockPanePage
    {
        BoxPlotDataPage = 0,
        BoxPlotSeriesPage = 1,
        BoxPlotAxesPage = 2,
        BoxPlotGuidesPage = 3,
        BoxPlotFormatPage = 4,
        BoxPlotGeneralPage = 5,
    }

    /// <summary>
    /// RegenerateDataSeries does not continue the 0 to 5 run; it stands apart at 3060, and the
    /// value 3 belongs to chartSorted.
    /// </summary>
    internal enum ChartPropertiesChangedHint
    {
        dataChanged = 0,
        chartCancelled = 1,
        chartRefreshed = 2,
        chartSorted = 3,
        dataUpdated = 4,
        mapSelectionChanged = 5,
        RegenerateDataSeries = 3060
    }

    internal enum DataClockDockPanePage
    {
        DataClockDataPage = 0,
        DataClockFormatPage = 1,
        DataClockGeneralPage = 2,
    }

    public enum FormatElementType
    {
        enumElementType_Background = 0,
        enumElementType_ChartTitle = 1,
        enumElementType_AxisTitles = 2,
        enumElementType_XAxisTitle = 3,
        enumElementType_YAxisTitle = 4,
        enumElementType_YRightAxisTitle = 5,
        enumElementType_AxisLabels = 6,
        enumElementType_XAxisLabels = 7,
        enumElementType_YAxisLabels = 8,
        enumElementType_YRightAxisLabels = 9,
        enumElementType_AxisLines = 10,
        enumElementType_XAxisLine = 11,
        enumElementType_YAxisLine = 12,
        enumElementType_YRightAxisLine = 13,
        enumElementType_GridLines = 14,
        enumElementType_VerticalGridLines = 15,
        enumElementType_LegendText = 16,
        enumElementType_DescriptionText = 17,
        enumElementType_AllLines = 18,
        enumElementType_AllText = 19,
        enumElementType_DataLabels = 20,
        enumElementType_YRightDataLabels = 21,
        enumElementType_GuideLabels = 22,
        enumElementType_YRightGuideLabels = 23,
        enumElementType_LegendTitle = 24,
        enumElementType_WedgeLabels = 25,
        enumElementType_Theme = 26,
        enumElementType_SelectionLine = 27,
        enumElementType_MiniChartOutline = 28,
        enumElementType_CorrelationText = 29,
        enumElementType_MiniChartTitle = 30,
    }

    public enum FormatStyleType
    {
        /// <summary>
        /// The -1 member lies outside the zero-based run, so default(FormatStyleType) is
        /// enumStyleType_All, not Invalid.
        /// </summary>
        enumStyleType_Invalid = -1,
        enumStyleType_All = 0,
        enumStyleType_Color = 1,
        enumStyleType_LineColor = 2,
        enumStyleType_LineStyle = 3,
        enumStyleType_TextColor = 4,
        enumStyleType_Size = 5,
        enumStyleType_TextSize = 6,
        enumStyleType_Width = 7,
        enumStyleType_FontName = 8,
        enumStyleType_FontStyle = 9,
        enumStyleType_FontUnderline = 10,
        enumStyleType_FontStrikethrough = 11,
        enumStyleType_FontType = 12,
        enumStyleType_Visibility = 13,
    }

    /// <summary>
    /// The three base directions are the single bits 1, 2 and 4, and the composite members are
    /// their unions: BasicAll 3 = Vertical | Horizontal, BasicRightAll 5 = Vertical |
    /// HorizontalRight, and ComboAll 7 = all three bits.
    /// </summary>
    [System.Flags]
    public enum GuideDirectionType
    {
        enumGuideDirectionType_Vertical = 1,
        enumGuideDirectionType_Horizontal = 2,
        enumGuideDirectionType_HorizontalRight = 4,
        enumGuideDirectionType_BasicAll = 3,
        enumGuideDirectionType_ComboAll = 7,
        enumGuideDirectionType_BasicRightAll = 5,
        // The trajectory profile's names: vertical guides alone (over time), or vertical and horizontal ones.
        enumGuideDirectionType_VerticalOnly = enumGuideDirectionType_Vertical,
        /// <summary>
        /// These aliases share the values 1 and 3 with other members, so Enum.ToString on such a
        /// value may return either name. To check one direction inside a combination, test a single
        /// bit, as in (value &amp; enumGuideDirectionType_Horizontal) != 0.
        /// </summary>
        enumGuideDirectionType_VerticalHorizontal = enumGuideDirectionType_BasicAll,
    }

    internal enum HistogramDockPanePage
    {
        HistogramDataPage = 0,
        HistogramSeriesPage = 1,
        HistogramAxesPage = 2,
        HistogramGuidesPage = 3,
        HistogramFormatPage = 4,
        HistogramGeneralPage = 5,
    }

    internal enum LineChartDockPanePage
    {
        LineChartDataPage = 0,
        LineChartSeriesPage = 1,
        LineChartAxesPage = 2,
        LineChartGuidesPage = 3,
        LineChartFormatPage = 4,
        LineChartGeneralPage = 5,
    }

    public enum MiscColorType
    {
        enumMiscColorType_Selection = 0,
        enumMiscColorType_TooltipBG = 1,
        enumMiscColorType_TooltipText = 2,
        enumMiscColorType_TooltipBorder = 3,
        enumMiscColorType_Background = 4,
        enumMiscColorType_TooltipTableRowOddBG = 5,
    }

    /// <summary>
    /// With no series page, axes sit at 1 rather than 2, so an index from the six-page enums does
    /// not map onto this one by number.
    /// </summary>
    internal enum ProbabilityPlotDockPanePage
    {
        ProbabilityPlotDataPage = 0,
        ProbabilityPlotAxesPage = 1,
        ProbabilityPlotGuidesPage = 2,
        ProbabilityPlotFormatPage = 3,
        ProbabilityPlotGeneralPage = 4,
    }

    internal enum ProfileGraphDockPanePage
    {
        ProfileGraphDataPage = 0,
        ProfileGraphAxesPage = 1,
        ProfileGraphGuidesPage = 2,
        ProfileGraphFormatPage = 3,
        ProfileGraphGeneralPage = 4,
    }

    internal enum ScatterPlotDockPanePage
    {
        ScatterPlotDataPage = 0,
        ScatterPlotSeriesPage = 1,
        ScatterPlotAxesPage = 2,
        ScatterPlotGuidesPage = 3,
        ScatterPlotFormatPage = 4,
        ScatterPlotGeneralPage = 5,
    }

    public enum SeriesType
    {
        /// <summary>
        /// Because None is -1 and Column is 0, default(SeriesType) is Column, not None.
        /// </summary>
        enumSeriesType_None = -1,
        enumSeriesType_Column = 0,
        enumSeriesType_Bar = 1,
        enumSeriesType_Line = 2,
        enumSeriesType_Area = 3,
        enumSeriesType_Scatter = 4,
        enumSeriesType_Histogram = 5,
        enumSeriesType_ProfileGraph = 6,
        enumSeriesType_BoxPlot = 7,
        enumSeriesType_ProbabilityPlot = 8,
        enumSeriesType_DataClock = 9,
        enumSeriesType_SpectralProfile = 10,
        enumSeriesType_TemporalProfile = 11,
        enumSeriesType_ScatterPlotMatrix = 12,
        enumSeriesType_CalendarHeat = 13,
        enumSeriesType_MatrixHeat = 14,
        enumSeriesType_ChangeDetection = 15,
        enumSeriesType_DimensionProfile = 16,
        enumSeriesType_Pie = 17,
        enumSeriesType_SurfaceProfile = 18,
        enumSeriesType_TrajectoryProfile = 19,
        enumSeriesType_Combo = 20,
        /// <summary>
        /// This alias shares the value 1 with enumSeriesType_Bar, so parsing either name gives the
        /// same value, and Enum.ToString on 1 may return either name.
        /// </summary>
        Bar = enumSeriesType_Bar, // the name territory design asks for
    }

    public enum SortType
    {
        enumSortType_YASC = 0,
        enumSortType_YDSC = 1,
        enumSortType_XASC = 2,
        enumSortType_XDSC = 3,
        enumSortType_CUSTOM = 4,
        enumSortType_UNKNOWN = 5,
        /// <summary>
        /// The mean and median orders, 6 to 9, come after enumSortType_UNKNOWN (5), so UNKNOWN is
        /// not the highest value.
        /// </summary>
        enumSortType_MEANASC = 6,
        enumSortType_MEANDSC = 7,
        enumSortType_MEDIANASC = 8,
        enumSortType_MEDIANDSC = 9,
    }
}
