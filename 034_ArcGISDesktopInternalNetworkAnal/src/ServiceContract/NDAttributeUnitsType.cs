/*
 * Network attribute units grouped by range: length from 2 to 13, time from 21 to 24, and speed at
 * 31 and 32.
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{ 
  internal enum NDAttributeUnitsType
  {
    Undefined = 0,
    Unknown = 1,

    // Length units
    Inches = 2,
    /// <summary>
    /// No member takes the value 3.
    /// </summary>
    Feet = 4,
    Yards = 5,
    Miles = 6,
    NauticalMiles = 7,
    Millimeters = 8,
    Centimeters = 9,
    Meters = 10,
    Kilometers = 11,
    DecimalDegrees = 12,
    Decimeters = 13,

    // Time units
    Seconds = 21,
    Minutes = 22,
    Hours = 23,
    Days = 24,

    // Speed units
    MilesPerHour = 31,
    KilometersPerHour = 32
  }
}
