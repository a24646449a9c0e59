/*
 * Maps a cloud type to its BimCloud connection through one lazily created manager; BIM360 returns
 * the shared Bim360Cloud.Instance, and every other value returns null.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Catalog.APIConnections;

namespace ArcGIS.Desktop.Catalog.BimCloudConnections
{
  public class BimCloudManager
  {
    /// <summary>
    /// Null until Current is first read.
    /// </summary>
    private static BimCloudManager _current;

    private BimCloudManager() { }

    public BimCloud GetBimCloud(BimCloudType type)
    {
      if (type == BimCloudType.BIM360)
        return Bim360Cloud.Instance;
      return null;
    }

    #region Subclasses
    public enum BimCloudType
    {
      //To support other BIM Clouds, add enums here.
      BIM360 = 0
    }
    #endregion

    #region Properties
    public static BimCloudManager Current
    {
      get
      {
        return _current ?? (_current = new BimCloudManager());
      }
    }
    #endregion
  }
}
