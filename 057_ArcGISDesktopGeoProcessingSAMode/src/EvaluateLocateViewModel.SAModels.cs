namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  internal partial class EvaluateLocateViewModel
  {
    private LocateCriteriaStatInfo _locateCriteriaStatisticRow;
    private LocateCriteria_StatisticItem _selectedLocateCriteriaStatisticItem;

    /// <summary>The statistics row of the criteria in the located regions that the locate criteria statistics tab shows.</summary>
    public LocateCriteriaStatInfo LocateCriteriaStatisticRow
    {
      get => _locateCriteriaStatisticRow;
      set => SetProperty(ref _locateCriteriaStatisticRow, value, () => LocateCriteriaStatisticRow);
    }

    /// <summary>The statistic chosen for the criteria in the located regions.</summary>
    public LocateCriteria_StatisticItem SelectedLocateCriteriaStatisticItem
    {
      get => _selectedLocateCriteriaStatisticItem;
      set => SetProperty(ref _selectedLocateCriteriaStatisticItem, value, () => SelectedLocateCriteriaStatisticItem);
    }

    /// <summary>The statistics of a criterion in the located regions (as a summarized area's).</summary>
    internal class LocateCriteriaStatInfo : EvaluateSummarizeViewModel.AreaStatInfo { }

    /// <summary>The statistics of the located regions' suitability (as a summarized area's); its raster is the locate output's connection.</summary>
    internal class LocateSuitabilityStatInfo : EvaluateSummarizeViewModel.AreaStatInfo
    {
      public string OutputConnect { get; set; }
    }

    /// <summary>A statistic of the criteria in the located regions (by its name, as the lists show it).</summary>
    internal class LocateCriteria_StatisticItem
    {
      public string StatisticName { get; set; }
      public override string ToString() => StatisticName;
    }
  }
}
