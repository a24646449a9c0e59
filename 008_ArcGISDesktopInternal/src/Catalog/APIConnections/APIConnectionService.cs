/*
 * Declares two enums: where an API-connected file comes from, and how a get-latest request ended.
 */
using ArcGIS.Desktop.Internal.Catalog.PropertyPages;

namespace ArcGIS.Desktop.Internal.Catalog.APIConnections
{
  public enum FileSource
  {
    BIM360,
    ProjectWise,
    AGOL,
    Portal
  }

  internal enum GetLatestResult
  {
    SourceDeleted,
    Failed,
    Succeeded
  }
}
