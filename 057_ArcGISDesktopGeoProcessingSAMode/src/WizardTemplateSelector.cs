/*
 * Three WPF DataTemplateSelector subclasses choose how a content item is shown by testing its
 * runtime view-model type and returning the DataTemplate held in the matching property. Each
 * selector falls back to its Blank template when the item is null or matches none of its types.
 * The templates are plain settable properties, so they must be assigned before WPF calls
 * SelectTemplate; an unassigned one makes the matching case return null. The container argument is
 * never read.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>
    /// Of the three selectors, only this one has a statistical-plot case, so it maps four
    /// view-model kinds besides Blank.
    /// </summary>
    internal class ValidateCriteriaHSQTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Blank { get; set; }
        public DataTemplate ValidateCriteriaHistogramTemplate { get; set; }
        public DataTemplate ValidateCriteriaStatisticalPlotTemplate { get; set; }
        public DataTemplate ValidateCriteriaStatisticsTemplate { get; set; }
        public DataTemplate ValidateCriteriaQueryTemplate { get; set; }

        public ValidateCriteriaHSQTemplateSelector() { }

        /// <summary>
        /// The checks use `is`, so an instance of a subclass of one of these view models also
        /// matches, and the first matching branch in this order wins.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // `is` is false for null, so the final else would also return Blank; this early return
            // just states the null case up front.
            if (item == null) { return Blank; }
            
            if (item is ValidateCriteriaHistogramViewModel)
            {
                return ValidateCriteriaHistogramTemplate;
            }
            else if (item is ValidateCriteriaStatisticalPlotViewModel)
            {
                return ValidateCriteriaStatisticalPlotTemplate;
            }
            else if (item is ValidateCriteriaStatisticsViewModel)
            {
                return ValidateCriteriaStatisticsTemplate;
            }
            else if (item is ValidateCriteriaQueryViewModel)
            {
                return ValidateCriteriaQueryTemplate;
            }
            else
            {
                return Blank;
            }
        }
    }

    /// <summary>
    /// The same pattern with three kinds: histogram, statistics and query view models for the
    /// suitability step.
    /// </summary>
    internal class LocateSuitabilityHSQTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Blank { get; set; }
        public DataTemplate LocateSuitabilityHistogramTemplate { get; set; }
        public DataTemplate LocateSuitabilityStatisticsTemplate { get; set; }
        public DataTemplate LocateSuitabilityQueryTemplate { get; set; }

        public LocateSuitabilityHSQTemplateSelector() { }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null) { return Blank; }

            if (item is LocateSuitabilityHistogramViewModel)
            {
                return LocateSuitabilityHistogramTemplate;
            }
            else if (item is LocateSuitabilityStatisticsViewModel)
            {
                return LocateSuitabilityStatisticsTemplate;
            }
            else if (item is LocateSuitabilityQueryViewModel)
            {
                return LocateSuitabilityQueryTemplate;
            }
            else
            {
                return Blank;
            }
        }
    }

    /// <summary>
    /// The same three-way mapping, here for the criteria view models.
    /// </summary>
    internal class LocateCriteriaHSQTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Blank { get; set; }
        public DataTemplate LocateCriteriaHistogramTemplate { get; set; }
        public DataTemplate LocateCriteriaStatisticsTemplate { get; set; }
        public DataTemplate LocateCriteriaQueryTemplate { get; set; }

        public LocateCriteriaHSQTemplateSelector() { }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null) { return Blank; }

            if (item is LocateCriteriaHistogramViewModel)
            {
                return LocateCriteriaHistogramTemplate;
            }
            else if (item is LocateCriteriaStatisticsViewModel)
            {
                return LocateCriteriaStatisticsTemplate;
            }
            else if (item is LocateCriteriaQueryViewModel)
            {
                return LocateCriteriaQueryTemplate;
            }
            else
            {
                // Any other item type, such as a plain string, gets Blank rather than null.
                return Blank;
            }
        }
    }
}
