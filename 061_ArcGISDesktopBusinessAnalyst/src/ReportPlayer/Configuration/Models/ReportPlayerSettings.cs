namespace ArcGIS.Desktop.BusinessAnalyst.ReportPlayer.Configuration.Models
{
  /// <summary>
  /// The area the infographic player reports on: the country, the travel mode and unit around
  /// points, and the distance around lines. Names are those of the stored JSON.
  /// </summary>
  internal interface IAreaSettings
  {
    string countryId { get; }
    string pointsTravelModeId { get; }
    string pointsUnitId { get; }
    double pointsDistanceOrTime { get; }
    string linesUnitId { get; }
    double linesDistance { get; }
  }

  /// <summary>
  /// The infographic player's settings as stored in the user settings (JSON), with the chosen
  /// variables as one semicolon-separated string.
  /// </summary>
  internal class ReportPlayerSettings : IAreaSettings
  {
    public string countryId { get; set; }
    public string selectedVariables { get; set; }
    public string pointsTravelModeId { get; set; }
    public string pointsUnitId { get; set; }
    public double pointsDistanceOrTime { get; set; }
    public string linesUnitId { get; set; }
    public double linesDistance { get; set; }
  }
}
