/*
 * Picks a WPF DataTemplate for a chart view model by testing the item's runtime type against a
 * fixed sequence of view model classes and returning the template held in the matching property.
 * The templates are assigned through the public properties before the selector is used; a property
 * left unset makes its branch return null. A null item is handled separately by loading the "no
 * chart selected" template from a resource dictionary. Items of any type not listed also get null.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using ArcGIS.Desktop.Charts.ViewModels;

namespace ArcGIS.Desktop.Charts
{
	/// <summary>
	/// Each chart kind usually has a pair of templates: one for its main view model and one for its
	/// data view model, matched by separate type checks in SelectTemplate.
	/// </summary>
	public class ChartsTemplateSelector : DataTemplateSelector
	{    
		/// <summary>
		/// The template properties are plain auto-properties with no change notification, so a
		/// value assigned after a template has already been selected affects only later selections.
		/// </summary>
		public DataTemplate BarChartsTemplate { get; set; }

		public DataTemplate BarChartsDataTemplate { get; set; }

		public DataTemplate PieChartsTemplate { get; set; }

		public DataTemplate PieChartsDataTemplate { get; set; }

		public DataTemplate LineChartsTemplate { get; set; }

		public DataTemplate LineChartsDataTemplate { get; set; }

		public DataTemplate ScatterPlotsTemplate { get; set; }

		public DataTemplate ScatterPlotsDataTemplate { get; set; }

		public DataTemplate ScatterPlotMatrixTemplate { get; set; }

		public DataTemplate ScatterPlotMatrixDataTemplate { get; set; }

		public DataTemplate ProbabilityPlotsTemplate { get; set; }

		public DataTemplate ProbabilityPlotsDataTemplate { get; set; }

		public DataTemplate HistogramTemplate { get; set; }

		public DataTemplate HistogramDataTemplate { get; set; }

		public DataTemplate BoxPlotTemplate { get; set; }

		public DataTemplate BoxPlotDataTemplate { get; set; }

		public DataTemplate ProfileGraphTemplate { get; set; }

		public DataTemplate ProfileGraphDataTemplate { get; set; }

		/// <summary>
		/// ProfileGraphAxesTemplate is the only chart-specific template with no data counterpart;
		/// it is returned for ProfileGraphAxesViewModel items.
		/// </summary>
		public DataTemplate ProfileGraphAxesTemplate { get; set; }

        public DataTemplate DataClockTemplate { get; set; }

        public DataTemplate DataClockDataTemplate { get; set; }

        public DataTemplate CalendarHeatTemplate { get; set; }

        public DataTemplate CalendarHeatDataTemplate { get; set; }

        public DataTemplate MatrixHeatTemplate { get; set; }

        public DataTemplate MatrixHeatDataTemplate { get; set; }

        public DataTemplate SpectralProfileTemplate { get; set; }

        public DataTemplate SpectralProfileDataTemplate { get; set; }

        public DataTemplate DimensionalProfileTemplate { get; set; }

        public DataTemplate DimensionalProfileDataTemplate { get; set; }

        public DataTemplate SurfaceProfileTemplate { get; set; }

        public DataTemplate SurfaceProfileDataTemplate { get; set; }

        /// <summary>
        /// NoChartSelectedTemplate is overwritten in SelectTemplate each time a null item arrives,
        /// so a value assigned here beforehand is replaced then.
        /// </summary>
        public DataTemplate NoChartSelectedTemplate { get; set; }

        /// <summary>
        /// These four generic templates cover the shared guides, format, axes and general panels
        /// and are tested before any chart-specific view model.
        /// </summary>
        public DataTemplate ChartGenericGuidesTemplate { get; set; }

        public DataTemplate ChartGenericFormatTemplate { get; set; }

        public DataTemplate ChartGenericAxesTemplate { get; set; }

        public DataTemplate ChartGenericGeneralTemplate { get; set; }

        public DataTemplate TrajectoryProfileTemplate { get; set; }

        public DataTemplate TrajectoryProfileDataTemplate { get; set; }

        public DataTemplate ComboChartsTemplate { get; set; }

        public DataTemplate ComboChartsDataTemplate { get; set; }

        /// <summary>
        /// Relative WPF pack-style path to a XAML resource dictionary compiled into the
        /// ArcGIS.Desktop.Charts assembly; it must keep the leading slash and the ";component"
        /// segment for the lookup to resolve.
        /// </summary>
        private string _viewFilePath = @"/ArcGIS.Desktop.Charts;component/Views/GenericInfo.xaml";
        /// <summary>
        /// The checks run top to bottom and the first type test that passes decides the result, so
        /// if one listed view model class derived from another listed later, the earlier check
        /// would win. For example, an item whose runtime type is PieChartDataViewModel fails every
        /// check down to the PieChartDataViewModel test and gets PieChartsDataTemplate. The
        /// container argument is not used.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The null test must come first, because every "is" test below is false for null and
            // the item would otherwise fall through to the final null return.
            if (item == null)
            {
                // The dictionary is searched again on every null item rather than once, and the
                // template found under the "NoChartSelectedTemplate" key is stored in the property
                // before it is returned.
                NoChartSelectedTemplate = ChartUtils.FindDataTemplateFromResourceDictionary(_viewFilePath, UriKind.Relative, "NoChartSelectedTemplate");
                return NoChartSelectedTemplate;
            }
            else if (item is ChartGenericGuidesViewModel)
                return ChartGenericGuidesTemplate;
            else if (item is ChartGenericFormatViewModel)
                return ChartGenericFormatTemplate;
            else if (item is ChartGenericAxesViewModel)
                return ChartGenericAxesTemplate;
            else if (item is ChartGenericGeneralViewModel)
                return ChartGenericGeneralTemplate;
            else if (item is BarChartViewModel)
                return BarChartsTemplate;
            else if (item is BarChartDataViewModel)
                return BarChartsDataTemplate;
            else if (item is PieChartViewModel)
                return PieChartsTemplate;
            else if (item is PieChartDataViewModel)
                return PieChartsDataTemplate;
            else if (item is LineChartViewModel)
                return LineChartsTemplate;
            else if (item is LineChartDataViewModel)
                return LineChartsDataTemplate;
            else if (item is ScatterPlotViewModel)
                return ScatterPlotsTemplate;
            else if (item is ScatterPlotDataViewModel)
                return ScatterPlotsDataTemplate;
            else if (item is ScatterPlotMatrixViewModel)
                return ScatterPlotMatrixTemplate;
            else if (item is ScatterPlotMatrixDataViewModel)
                return ScatterPlotMatrixDataTemplate;
            else if (item is ProbabilityPlotViewModel)
                return ProbabilityPlotsTemplate;
            else if (item is ProbabilityPlotDataViewModel)
                return ProbabilityPlotsDataTemplate;
            else if (item is HistogramViewModel)
                return HistogramTemplate;
            else if (item is HistogramDataViewModel)
                return HistogramDataTemplate;
            else if (item is BoxPlotViewModel)
                return BoxPlotTemplate;
            else if (item is BoxPlotDataViewModel)
                return BoxPlotDataTemplate;
            else if (item is ProfileGraphViewModel)
                return ProfileGraphTemplate;
            else if (item is ProfileGraphDataViewModel)
                return ProfileGraphDataTemplate;
            else if (item is ProfileGraphAxesViewModel)
                return ProfileGraphAxesTemplate;
            else if (item is DataClockViewModel)
                return DataClockTemplate;
            else if (item is DataClockDataViewModel)
                return DataClockDataTemplate;
            else if (item is CalendarHeatViewModel)
                return CalendarHeatTemplate;
            else if (item is CalendarHeatDataViewModel)
                return CalendarHeatDataTemplate;
            else if (item is MatrixHeatViewModel)
                return MatrixHeatTemplate;
            else if (item is MatrixHeatDataViewModel)
                return MatrixHeatDataTemplate;
            else if (item is SpectralProfileViewModel)
                return SpectralProfileTemplate;
            else if (item is SpectralProfileDataViewModel)
                return SpectralProfileDataTemplate;
            else if (item is DimensionalProfileViewModel)
                return DimensionalProfileTemplate;
            else if (item is DimensionalProfileDataViewModel)
                return DimensionalProfileDataTemplate;
            else if (item is SurfaceProfileViewModel)
                return SurfaceProfileTemplate;
            else if (item is SurfaceProfileDataViewModel)
                return SurfaceProfileDataTemplate;
            else if (item is TrajectoryProfileViewModel)
                return TrajectoryProfileTemplate;
            else if (item is TrajectoryProfileDataViewModel)
                return TrajectoryProfileDataTemplate;
            else if (item is ComboChartViewModel)
                return ComboChartsTemplate;
            else if (item is ComboChartDataViewModel)
                return ComboChartsDataTemplate;
            // Reached only by a non-null item whose type matches none of the checks; returning
            // null means this selector supplies no template for it.
            return null;
        }
    }
}
