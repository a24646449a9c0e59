namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  internal partial class EvaluateCriteriaViewModel
  {
    private CriteriaInfluenceInfo _criteriaInfluenceRow;
    private CriteriaInfluence_StatisticItem _criteriaInfluenceStatisticSelectedItem;

    /// <summary>The statistics row of the criteria's influence that the influence histogram and statistics tabs show.</summary>
    public CriteriaInfluenceInfo CriteriaInfluenceRow
    {
      get => _criteriaInfluenceRow;
      set => SetProperty(ref _criteriaInfluenceRow, value, () => CriteriaInfluenceRow);
    }

    /// <summary>The statistic chosen for the criteria's influence.</summary>
    public CriteriaInfluence_StatisticItem CriteriaInfluenceStatisticSelectedItem
    {
      get => _criteriaInfluenceStatisticSelectedItem;
      set => SetProperty(ref _criteriaInfluenceStatisticSelectedItem, value, () => CriteriaInfluenceStatisticSelectedItem);
    }

    /// <summary>The statistics of the criteria's influence raster (as a summarized area's).</summary>
    internal class CriteriaInfluenceInfo : EvaluateSummarizeViewModel.AreaStatInfo { }

    /// <summary>The statistics of an explored criterion's raster (as a summarized area's).</summary>
    internal class CriteriaExploreInfo : EvaluateSummarizeViewModel.AreaStatInfo { }

    /// <summary>A statistic of the criteria's influence (by its name, as the lists show it).</summary>
    internal class CriteriaInfluence_StatisticItem
    {
      public string StatisticName { get; set; }
      public override string ToString() => StatisticName;
    }
  }
}
