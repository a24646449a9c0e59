/*
 * Severity of a validation message; Success is 0 and therefore the default.
 */
namespace ArcGIS.Desktop.LocationReferencing
{
  public enum ValidationMessageType
  {
    Success,
    Error,
    Warning,
    Info
  }
}
