/*
 * Holds small enums and a struct for location and sync choices: where output goes, which kind of
 * location is meant, how an outdated local source is reconciled with its portal source, and a
 * projected, lat-long or grid location type. The struct carries a sync notification's title,
 * details, action text and help ID. Three of the enums give explicit values, so any stored numbers
 * depend on them.
 */
namespace ArcGIS.Desktop.Internal.Core
{
  public enum LocationOption
  {
    LocationOption_ToLocation = 0,
    LocationOption_AskLocation = 1,
    LocationOption_ToProject = 2,
  }

  public enum LocationOptionType
  {
    LocationType_Staging = 0,
    LocationType_Unpacking = 1,
    LocationType_UnpackingPPKX = 2,
    LocationType_OfflineMaps = 3,
    LocationType_OtherFiles = 4,
    LocationType_Presets = 5,
  }

  public enum MergeOutdatedLocalSourceAction
  {
    KeepLocal,
    ReplaceWithPortalSource,
    MergeWithPortalSource
  }

  public enum LocationType
  {
    Projected = 0,
    LatLong = 1,
    Grid = 2,
  }

  public struct NotificationSyncInfo
  {
    public string Title;
    public string Details;
    public string ActionText;
    public string HelpID;
  }
}
