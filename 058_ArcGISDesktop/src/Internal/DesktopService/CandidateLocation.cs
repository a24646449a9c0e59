namespace ArcGIS.Desktop.Internal.DesktopService
{
  /// <summary>
  /// A candidate location that a locator found for a search (a find result of a find session).
  /// </summary>
  public class CandidateLocation
  {
  }
}
