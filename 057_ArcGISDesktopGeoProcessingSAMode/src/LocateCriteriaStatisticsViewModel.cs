/*
 * Fills a statistics tab with the minimum, maximum, mean and standard deviation of the locate
 * criteria statistic row held by the evaluate pane's locate view model.
 * ShowLocateCriteriaStatistics reaches that row through SAModelsUtil, rounds each value to six
 * decimals and writes the bound properties, raising the change notifications the view refreshes
 * from.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;
using System;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  internal class LocateCriteriaStatisticsViewModel : SuitabilityEvaluateViewModel
  {
    private string _locateCriteriaStatsTitle;
    private double _locateCriteriaStatsMin;
    private double _locateCriteriaStatsMax;
    private double _locateCriteriaStatsMean;
    private double _locateCriteriaStatsStdv;

    public override string Tag => "LSS";
    public override string Title => SaModelsResources.EvaluateStatisticsTab;

    /// <summary>
    /// Each setter goes through SetProperty, which stores the value and raises a notification
    /// naming the property; ShowLocateCriteriaStatistics writes the backing fields itself instead.
    /// </summary>
    public string LocateCriteriaStatsTitle
    {
      get => _locateCriteriaStatsTitle;
      set => SetProperty(ref _locateCriteriaStatsTitle, value, () => LocateCriteriaStatsTitle);
    }
    public double LocateCriteriaStatsMin
    {
      get => _locateCriteriaStatsMin;
      set => SetProperty(ref _locateCriteriaStatsMin, value, () => LocateCriteriaStatsMin);
    }
    public double LocateCriteriaStatsMax
    {
      get => _locateCriteriaStatsMax;
      set => SetProperty(ref _locateCriteriaStatsMax, value, () => LocateCriteriaStatsMax);
    }
    public double LocateCriteriaStatsMean
    {
      get => _locateCriteriaStatsMean;
      set => SetProperty(ref _locateCriteriaStatsMean, value, () => LocateCriteriaStatsMean);
    }
    public double LocateCriteriaStatsStdv
    {
      get => _locateCriteriaStatsStdv;
      set => SetProperty(ref _locateCriteriaStatsStdv, value, () => LocateCriteriaStatsStdv);
    }

    /// <summary>
    /// Returns without changing any property if the pane, its locate view model or the statistic
    /// row is missing, or if any of the four values is NaN, so the tab keeps its previous figures.
    /// </summary>
    internal void ShowLocateCriteriaStatistics()
    {
      var modelsUtil = new SAModelsUtil();

      // get the instance of the evaluate pane VM
      var evPane = modelsUtil.GetSuitabilityEvaluatePaneVM();
      // should never happen - but bail out if nothing there
      if (evPane == null)
        return;
      // ignore the request - we are transitioning away from this page
      if (evPane.EvaluateLocate == null)
        return;

      EvaluateLocateViewModel.LocateCriteriaStatInfo statRow = null;

      // get the statsrow - if it exists
      if (evPane.EvaluateLocate != null)
        statRow = evPane.EvaluateLocate.LocateCriteriaStatisticRow;

      // row not made yet
      if (statRow == null)
        return;

      // do some sanity checks
      if (double.IsNaN(statRow.Min) || double.IsNaN(statRow.Max) || double.IsNaN(statRow.Mean) || double.IsNaN(statRow.Stdv))
        return;

      // set the title
      _locateCriteriaStatsTitle = SaModelsResources.StatisticsFor + evPane.EvaluateLocate.SelectedLocateCriteriaStatisticItem?.StatisticName;
      // Writing the field and then notifying directly refreshes the view even when the text is
      // unchanged. With no statistic item selected, ?. gives null and the title is only the
      // StatisticsFor prefix.
      NotifyPropertyChanged(() => LocateCriteriaStatsTitle);

      // Min
      _locateCriteriaStatsMin = Math.Round(statRow.Min, 6);
      // Math.Round to six digits rounds midpoints to even; for example 12.3456789 becomes
      // 12.345679.
      NotifyPropertyChanged(() => LocateCriteriaStatsMin);

      // Max
      _locateCriteriaStatsMax = Math.Round(statRow.Max, 6);
      NotifyPropertyChanged(() => LocateCriteriaStatsMax);

      // Mean
      _locateCriteriaStatsMean = Math.Round(statRow.Mean, 6);
      NotifyPropertyChanged(() => LocateCriteriaStatsMean);

      // Stdv
      _locateCriteriaStatsStdv = Math.Round(statRow.Stdv, 6);
      NotifyPropertyChanged(() => LocateCriteriaStatsStdv);
    }
  }
}
