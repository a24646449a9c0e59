using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>
  /// Administration settings that deal with the geodatabase replication
  /// </summary>
  public class GeodatabaseReplicationSettings
  {
    /// <summary>
    /// Administrator setting to specify the location of geodatabase replication log file.
    /// </summary>
    public static AdministratorSetting<string> LogFilePath
    {
      get
      {
        // LogFilePath and LogLevel are read separately. LogLevel is a string, so its verbosity
        // values are whatever text the configuration holds.
        return FrameworkApplication.AdministratorSettings.ReadSetting<string>(@"GeodatabaseReplication/LogFilePath");
      }
    }

    /// <summary>
    /// Administrator setting to specify the verbosity of the geodatabase replication log file.
    /// </summary>
    public static AdministratorSetting<string> LogLevel
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<string>(@"GeodatabaseReplication/LogLevel");
      }
    }
  }
}
