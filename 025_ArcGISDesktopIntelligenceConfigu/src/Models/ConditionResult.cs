using System.Collections.Generic;

namespace ArcGIS.Desktop.Intelligence.Configuration.Models
{
  /// <summary>
  /// What one run of a condition found: groups of object ids, each group giving one alert.
  /// </summary>
  public class ConditionResult
  {
    public List<List<long>> Oids { get; set; }
  }
}
