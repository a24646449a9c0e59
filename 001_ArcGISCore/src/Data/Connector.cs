namespace ArcGIS.Core.Data
{
  /// <summary>
  /// Base of the objects that say where a data store is and how to connect to it (paths and
  /// connection properties).
  /// </summary>
  public abstract class Connector
  {
  }
}
