namespace ArcGIS.Desktop.BusinessAnalyst.Suitability.ViewModels.Criteria
{
  /// <summary>
  /// A criterion's weight as the weight recalculation reads and sets it: in percent of all the criteria's
  /// weights; a locked weight is not recalculated.
  /// </summary>
  internal interface ICriterionViewModelWeightInfo
  {
    double WeightInPercents { get; set; }

    bool IsLocked { get; }
  }
}
