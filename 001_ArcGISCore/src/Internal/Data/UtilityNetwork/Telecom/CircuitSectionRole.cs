/*
 * Four circuit section roles valued zero to three, with StartEnd as zero.
 */
namespace ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom
{
  public enum CircuitSectionRole
  {
    StartEnd,
    Start,
    End,
    Midspan
  }
}
