/*
 * Enumerates map find provider events: the first seven take 0 through 6, and the last two have
 * explicit values.
 */
namespace ArcGIS.Desktop.Internal.Mapping
{
  public enum MapFindProviderEvent
  {
    StartLoading,
    Loaded,
    Cancel,
    Adding,
    Added,
    Removed,
    PropertiesUpdated,
    Changed = 4082,
    Refreshed = 4083
  }
}
