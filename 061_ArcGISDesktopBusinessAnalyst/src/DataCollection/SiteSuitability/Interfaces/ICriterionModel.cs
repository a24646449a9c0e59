namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection.SiteSuitability.Interfaces
{
  /// <summary>
  /// One criterion of a suitability layer: its name, its weight in percent and whether the weight is
  /// locked against recalculation.
  /// </summary>
  internal interface ICriterionModel
  {
    string Name { get; }

    double Weight { get; set; }

    bool IsLocked { get; set; }
  }
}
