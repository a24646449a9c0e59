namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Whether an investigation view runs its contents query when it starts.
  /// </summary>
  public enum RunTOCQueryOnInitialization
  {
    No = 0,
    Yes = 1,
    OnInitializeDoNotRunTOCQuery = No,
    OnInitializeRunTOCQuery = Yes
  }
}
