/*
 * Declares the preference kinds and the three override choices, None, High and Low, for airspace
 * areas.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.Aviation.Models.PreferenceModels
{
  internal enum PreferenceType
  {
    AirspaceLines = 0,
    AirspaceArea = 1,
    ChangeReporter = 2,
    ProcessRoute = 3,
  }

  internal enum AirspaceAreaFLOverride
  {
    None = 0, 
    High = 1, 
    Low = 2
  }

}
