/*
 * Picks the XAML template for a summarize tab from the runtime type of its view model. The
 * suitability-area histogram, statistics and query view models each map to their own template
 * property. A null item or any other type, including the criteria-area view models, gets Blank.
 * Each template is whatever was assigned to its property, so an unassigned property returns null.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    // Template selector
    internal class SummarizeSAHSQTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Blank                      { get; set; }
        public DataTemplate SummarizeSAHistogramTemplate    { get; set; }
        public DataTemplate SummarizeSAStatisticsTemplate   { get; set; }
        public DataTemplate SummarizeSAQueryTemplate    { get; set; }

        /// <summary>
        /// Type tests run in order, and the first match wins.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null)
            {
                return Blank;
            }
            else if (item is SummarizeSAHistogramViewModel)
            {
                return SummarizeSAHistogramTemplate;
            }
            else if (item is SummarizeSAStatisticsViewModel)
            {
                return SummarizeSAStatisticsTemplate;
            }
            else if (item is SummarizeSAQueryViewModel)
            {
                return SummarizeSAQueryTemplate;
            }
            else
            {
                return Blank;
            }
        }
    }
}
