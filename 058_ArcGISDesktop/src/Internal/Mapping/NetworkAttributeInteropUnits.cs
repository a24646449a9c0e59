/*
 * Defines unit enums whose explicit numbers, including the gaps between the distance, time and
 * speed ranges, must stay as written because they cross COM interfaces as plain integers; Unknown
 * takes 0 implicitly.
 */
namespace ArcGIS.Desktop.Internal.Mapping
{
  public enum NetworkAttributeInteropUnitsDomain
  {
    Other = 0,
    Time = 1,
    Distance = 2
  }

  public enum NetworkAttributeInteropUnits
  {
    Unknown,
    Inches = 1,
    Feet = 3,
    Yards = 4,
    Miles = 5,
    NauticalMiles = 6,
    Millimeters = 7,
    Centimeters = 8,
    Meters = 9,
    Kilometers = 10,
    DecimalDegrees = 11,
    Decimeters = 12,
    Seconds = 20,
    Minutes = 21,
    Hours = 22,
    Days = 23,
    MilesPerHour = 30,
    KilometersPerHour = 31
  }
}
