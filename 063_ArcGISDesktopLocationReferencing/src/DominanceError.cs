/*
 * Outcome codes for a dominance check; OK is 0, so default values read as success.
 */
namespace ArcGIS.Desktop.LocationReferencing
{
  public enum DominanceError
  {
    OK,
    Tie,
    NoAttributes,
    TooManyAttributes,
    NotCalibrated
  }
}
