using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  internal partial class EvaluateValidateViewModel
  {
    /// <summary>The kind of observations that the criteria are validated against: points, or areas.</summary>
    internal enum eValidateType
    {
      ePoint = 2963,
      ePolygon = 2964
    }

    private FeatureLayer _validateCriteriaObservations;
    private ValidateCriteriaStatInfo _validateCriteriaStatisticRow;

    /// <summary>The layer that the page's left view shows.</summary>
    public EvaluateViewLayer LeftView { get; set; } = new EvaluateViewLayer();

    /// <summary>The layer of the observations (points or areas) that the criteria are validated against.</summary>
    public FeatureLayer ValidateCriteriaObservations
    {
      get => _validateCriteriaObservations;
      set => SetProperty(ref _validateCriteriaObservations, value, () => ValidateCriteriaObservations);
    }

    /// <summary>The statistics row of the criteria at the observations that the validate criteria tabs draw.</summary>
    public ValidateCriteriaStatInfo ValidateCriteriaStatisticRow
    {
      get => _validateCriteriaStatisticRow;
      set => SetProperty(ref _validateCriteriaStatisticRow, value, () => ValidateCriteriaStatisticRow);
    }

    /// <summary>Point (or multipoint) observations are points; any other layer, or none, is taken as areas.</summary>
    internal eValidateType GetFeatureType(FeatureLayer observations)
    {
      var shapeType = observations?.ShapeType;
      return shapeType == mitaDorType.mitaDorPoint || shapeType == mitaDorType.mitaDorMultipoint ? eValidateType.ePoint : eValidateType.ePolygon;
    }

    /// <summary>
    /// The statistics of a criterion at the observations (as a criterion area's), the chart its statistic is drawn as,
    /// and the observations' fields that the chart reads (x and y for a scatter plot, category and value for a bar chart
    /// or box plot, the value for a histogram of points).
    /// </summary>
    internal class ValidateCriteriaStatInfo : EvaluateSummarizeViewModel.CriterionAreaStatInfo
    {
      public ePlotType PlotType { get; set; }
      public string[] Fields { get; set; }
    }

    /// <summary>The statistics of the suitability at the observations (as a summarized area's).</summary>
    internal class ValidateSuitabilityStatInfo : EvaluateSummarizeViewModel.AreaStatInfo { }
  }
}
