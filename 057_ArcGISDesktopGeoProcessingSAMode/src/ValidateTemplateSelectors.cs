/*
 * Chooses the WPF DataTemplate that displays a view model in each of eight content areas of the
 * suitability evaluate views. Every selector exposes one settable DataTemplate property per view
 * model type plus Blank, and SelectTemplate tests the item's runtime type with is in a fixed
 * order, returning the template of the first match. Null items and items of any other type get
 * Blank, and the container argument is never consulted.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  /// <summary>
  /// Unlike the other selectors, this one first requires the item to derive from
  /// SuitabilityEvaluateViewModel; anything else returns Blank before any specific type is tested.
  /// </summary>
  internal class EvaluateExploreTemplateSelector : DataTemplateSelector
  {
    /// <summary>
    /// Returned for null, unmatched and wrong-base items; a property never assigned makes
    /// SelectTemplate return null.
    /// </summary>
    public DataTemplate Blank
    {
      get;
      set;
    }
    public DataTemplate EvaluateOverviewTemplate
    {
      get;
      set;
    }
    public DataTemplate EvaluateCriteriaTemplate
    {
      get;
      set;
    }
    public DataTemplate EvaluateSummarizeTemplate
    {
      get;
      set;
    }
    public DataTemplate EvaluateValidateTemplate
    {
      get;
      set;
    }

    public EvaluateExploreTemplateSelector()
    { }

    /// <summary>
    /// Tests run top to bottom and is also matches derived classes, so a view model subclassing an
    /// earlier-tested type gets that earlier template; order new cases with this in mind.
    /// </summary>
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      if (item == null)
        return Blank;

      var pane = item as SuitabilityEvaluateViewModel;
      if (pane == null)
        return Blank;

      if (pane is EvaluateOverviewViewModel)
        return EvaluateOverviewTemplate;

      if (pane is EvaluateCriteriaViewModel)
        return EvaluateCriteriaTemplate;

      if (pane is EvaluateSummarizeViewModel)
        return EvaluateSummarizeTemplate;

      if (pane is EvaluateValidateViewModel)
        return EvaluateValidateTemplate;

      return Blank;
    }
  }

  /// <summary>
  /// Serves the histogram, statistics and query views of the overview explore area; for example an
  /// OverviewExploreStatisticsViewModel fails the histogram test, matches the second and gets
  /// OverviewExploreStatisticsTemplate.
  /// </summary>
  internal class OverviewExploreHSQTemplateSelector : DataTemplateSelector
  {
    public DataTemplate Blank
    {
      get;
      set;
    }
    public DataTemplate OverviewExploreHistogramTemplate
    {
      get;
      set;
    }
    public DataTemplate OverviewExploreStatisticsTemplate
    {
      get;
      set;
    }
    public DataTemplate OverviewExploreQueryTemplate
    {
      get;
      set;
    }

    public OverviewExploreHSQTemplateSelector()
    { }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      if (item == null)
        return Blank;

      if (item is OverviewExploreHistogramViewModel)
        return OverviewExploreHistogramTemplate;

      if (item is OverviewExploreStatisticsViewModel)
        return OverviewExploreStatisticsTemplate;

      if (item is OverviewExploreQueryViewModel)
        return OverviewExploreQueryTemplate;

      return Blank;
    }
  }

  /// <summary>
  /// Same histogram, statistics and query choice for the overview change area, keyed on the
  /// OverviewChange view model types.
  /// </summary>
  internal class OverviewChangeHSQTemplateSelector : DataTemplateSelector
  {
    public DataTemplate Blank
    {
      get;
      set;
    }
    public DataTemplate OverviewChangeHistogramTemplate
    {
      get;
      set;
    }
    public DataTemplate OverviewChangeStatisticsTemplate
    {
      get;
      set;
    }
    public DataTemplate OverviewChangeQueryTemplate
    {
      get;
      set;
    }

    public OverviewChangeHSQTemplateSelector()
    { }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      if (item == null)
        return Blank;

      if (item is OverviewChangeHistogramViewModel)
        return OverviewChangeHistogramTemplate;

      if (item is OverviewChangeStatisticsViewModel)
        return OverviewChangeStatisticsTemplate;

      if (item is OverviewChangeQueryViewModel)
        return OverviewChangeQueryTemplate;

      return Blank;
    }
  }

  /// <summary>
  /// Note the statistics property is named CriteriaStatisticsExploreTemplate, while the view model
  /// it pairs with is CriteriaExploreStatisticsViewModel.
  /// </summary>
  internal class CriteriaExploreHSQTemplateSelector : DataTemplateSelector
  {
    public DataTemplate Blank
    {
      get;
      set;
    }
    public DataTemplate CriteriaExploreHistogramTemplate
    {
      get;
      set;
    }
    public DataTemplate CriteriaStatisticsExploreTemplate
    {
      get;
      set;
    }
    public DataTemplate CriteriaExploreQueryTemplate
    {
      get;
      set;
    }

    public CriteriaExploreHSQTemplateSelector()
    { }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      if (item == null)
        return Blank;

      if (item is CriteriaExploreHistogramViewModel)
        return CriteriaExploreHistogramTemplate;

      if (item is CriteriaExploreStatisticsViewModel)
        return CriteriaStatisticsExploreTemplate;

      if (item is CriteriaExploreQueryViewModel)
        return CriteriaExploreQueryTemplate;

      return Blank;
    }
  }

  /// <summary>
  /// Picks the template for the criteria influence area from its histogram, statistics or query
  /// view model.
  /// </summary>
  internal class CriteriaInfluenceHSQTemplateSelector : DataTemplateSelector
  {
    public DataTemplate Blank
    {
      get;
      set;
    }
    public DataTemplate CriteriaInfluenceHistogramTemplate
    {
      get;
      set;
    }
    public DataTemplate CriteriaInfluenceStatisticsTemplate
    {
      get;
      set;
    }
    public DataTemplate CriteriaInfluenceQueryTemplate
    {
      get;
      set;
    }

    public CriteriaInfluenceHSQTemplateSelector()
    { }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      if (item == null)
        return Blank;

      if (item is CriteriaInfluenceHistogramViewModel)
        return CriteriaInfluenceHistogramTemplate;

      if (item is CriteriaInfluenceStatisticsViewModel)
        return CriteriaInfluenceStatisticsTemplate;

      if (item is CriteriaInfluenceQueryViewModel)
        return CriteriaInfluenceQueryTemplate;

      return Blank;
    }
  }

  /// <summary>
  /// The SummarizeSA view model types are tested here, each mapped to the matching
  /// SummarizeSuitabilityArea template.
  /// </summary>
  internal class SummarizeSuitabilityAreaHSQTemplateSelector : DataTemplateSelector
  {
    public DataTemplate Blank
    {
      get;
      set;
    }
    public DataTemplate SummarizeSuitabilityAreaHistogramTemplate
    {
      get;
      set;
    }
    public DataTemplate SummarizeSuitabilityAreaStatisticsTemplate
    {
      get;
      set;
    }
    public DataTemplate SummarizeSuitabilityAreaQueryTemplate
    {
      get;
      set;
    }


    public SummarizeSuitabilityAreaHSQTemplateSelector()
    { }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      if (item == null)
        return Blank;

      if (item is SummarizeSAHistogramViewModel)
        return SummarizeSuitabilityAreaHistogramTemplate;

      if (item is SummarizeSAStatisticsViewModel)
        return SummarizeSuitabilityAreaStatisticsTemplate;

      if (item is SummarizeSAQueryViewModel)
        return SummarizeSuitabilityAreaQueryTemplate;

      return Blank;
    }
  }

  /// <summary>
  /// The SummarizeCA view model types map to the SummarizeCriterionArea templates in the same
  /// histogram, statistics, query order.
  /// </summary>
  internal class SummarizeCriterionAreaHSQTemplateSelector : DataTemplateSelector
  {
    public DataTemplate Blank
    {
      get;
      set;
    }
    public DataTemplate SummarizeCriterionAreaHistogramTemplate
    {
      get;
      set;
    }
    public DataTemplate SummarizeCriterionAreaStatisticsTemplate
    {
      get;
      set;
    }
    public DataTemplate SummarizeCriterionAreaQueryTemplate
    {
      get;
      set;
    }


    public SummarizeCriterionAreaHSQTemplateSelector()
    { }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      if (item == null)
        return Blank;

      if (item is SummarizeCAHistogramViewModel)
        return SummarizeCriterionAreaHistogramTemplate;

      if (item is SummarizeCAStatisticsViewModel)
        return SummarizeCriterionAreaStatisticsTemplate;

      if (item is SummarizeCAQueryViewModel)
        return SummarizeCriterionAreaQueryTemplate;

      return Blank;
    }
  }

  /// <summary>
  /// The only selector with four specific templates: the statistical plot view is tested between
  /// histogram and statistics.
  /// </summary>
  internal class ValidateSuitabilityHSQTemplateSelector : DataTemplateSelector
  {
    public DataTemplate Blank
    {
      get;
      set;
    }
    public DataTemplate ValidateSuitabilityHistogramTemplate
    {
      get;
      set;
    }
    public DataTemplate ValidateSuitabilityStatisticalPlotTemplate
    {
      get;
      set;
    }
    public DataTemplate ValidateSuitabilityStatisticsTemplate
    {
      get;
      set;
    }
    public DataTemplate ValidateSuitabilityQueryTemplate
    {
      get;
      set;
    }


    public ValidateSuitabilityHSQTemplateSelector()
    { }

    /// <summary>
    /// An item matching none of the four validate view model types, such as a
    /// SummarizeCAQueryViewModel, falls through to Blank.
    /// </summary>
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      if (item == null)
        return Blank;

      if (item is ValidateSuitabilityHistogramViewModel)
        return ValidateSuitabilityHistogramTemplate;

      if (item is ValidateSuitabilityStatisticalPlotViewModel)
        return ValidateSuitabilityStatisticalPlotTemplate;

      if (item is ValidateSuitabilityStatisticsViewModel)
        return ValidateSuitabilityStatisticsTemplate;

      if (item is ValidateSuitabilityQueryViewModel)
        return ValidateSuitabilityQueryTemplate;

      return Blank;
    }
  }
}
