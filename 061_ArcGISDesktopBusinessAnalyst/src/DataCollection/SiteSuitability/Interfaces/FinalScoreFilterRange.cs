namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection.SiteSuitability.Interfaces
{
  /// <summary>
  /// The range of final scores whose sites a suitability layer shows.
  /// </summary>
  internal class FinalScoreFilterRange
  {
    public double Min { get; set; }

    public double Max { get; set; }
  }
}
