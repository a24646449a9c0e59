namespace ArcGIS.Desktop.Internal.DesktopService
{
  /// <summary>
  /// A candidate location that a locator found for a search (a find result of a find session).
  /// </summary>
  public class CandidateLocation
  {
    /// <summary>The find provider (locator or searchable layer) that found the candidate.</summary>
    public ArcGIS.Desktop.Internal.Catalog.FindProvider FindProvider { get; set; }
  }
}
