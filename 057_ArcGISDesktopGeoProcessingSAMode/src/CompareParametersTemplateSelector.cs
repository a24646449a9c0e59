/*
 * Picks a WPF data template for each parameter-comparison view model by its runtime type, and
 * falls back to Blank for null, unrelated or unmatched items; the templates are supplied through
 * the settable properties.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Core.Geoprocessing;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    internal class CompareParametersTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Returned in every fallback case; if it is never set, SelectTemplate returns null there.
        /// </summary>
        public DataTemplate Blank { get; set; }
        public DataTemplate OverviewParametersTemplate { get; set; }
        public DataTemplate CriteriaParametersTemplate { get; set; }
        public DataTemplate TransformParametersTemplate { get; set; }
        public DataTemplate SuitabilityParametersTemplate { get; set; }
        public DataTemplate LocateParametersTemplate { get; set; }
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null)
                return Blank;
            var param = item as ParametersComparisonViewModel;
            if (param == null)
                return Blank;
            // Checks run in order, so if one listed view model type derives from another, the
            // earlier check wins.
            if (param is OverviewParametersViewModel)
                return OverviewParametersTemplate;
            else if (param is CriteriaParametersViewModel)
                return CriteriaParametersTemplate;
            else if (param is TransformParametersViewModel)
                return TransformParametersTemplate;
            else if (param is SuitabilityParametersViewModel)
                return SuitabilityParametersTemplate;
            else if (param is LocateParametersViewModel)
                return LocateParametersTemplate;
            // Reached by ParametersComparisonViewModel subclasses not tested above.
            return Blank;
        }
    }
}
