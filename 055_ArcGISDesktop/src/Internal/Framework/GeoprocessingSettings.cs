using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>
  /// Administration settings that deal with the Geoprocessing pane and GP tool execution
  /// </summary>
  public static class GeoprocessingSettings
  {
    /// <summary>
    /// Administrator setting to enable or disable writing the history of gp tool execution to the layer's metadata in the catalog pane
    /// </summary>
    public static AdministratorSetting<bool> RecordGPHistoryInMetadata
    {
      get
      {
        // RecordGPHistoryInMetadata and AddHistoryItem are distinct keys read independently, and
        // neither accessor consults the other.
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Geoprocessing/RecordGPHistoryInMetadata");
      }
    }
    
    /// <summary>
    /// Administrator setting to enable or disable gp history recording
    /// </summary>
    public static AdministratorSetting<bool> AddHistoryItem
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Geoprocessing/AddHistoryItem");
      }
    }

    /// <summary>
    /// Administrator setting to enable or disable gp tool execution undo capability. For performance reasons output layers are removed of their geometry as well
    /// </summary>
    public static AdministratorSetting<bool> EnableUndo
    {
      get
      {
        // This accessor only returns the setting and enforces nothing itself. The undo and
        // geometry behaviour described above is left to the code that reads it.
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Geoprocessing/EnableUndo");
      }
    }

    /// <summary>
    /// Administrator setting to remove duplicate layers to avoid the Contents pane getting cluttered
    /// </summary>
    public static AdministratorSetting<bool> RemoveOverwrittenLayers
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Geoprocessing/RemoveOverwrittenLayers");
      }
    }

    /// <summary>
    /// Administrator setting to add outputs of geoprocessing tools to the map
    /// </summary>
    public static AdministratorSetting<bool> AddOutputsToMap
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Geoprocessing/AddOutputsToMap");
      }
    }

    /// <summary>
    /// Administrator setting to set the level of filtering of projection and transformation blogs
    /// </summary>
    public static AdministratorSetting<bool> MessageLevelProjectionTransformation
    {
      get
      {
        // Each MessageLevel setting is read as a bool, with one key per message category rather
        // than a single level value.
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Geoprocessing/MessageLevelProjectionTransformation");
      }
    }

    /// <summary>
    /// Administrator setting to set the level of filtering of command syntax blogs
    /// </summary>
    public static AdministratorSetting<bool> MessageLevelCommandSyntax
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Geoprocessing/MessageLevelCommandSyntax");
      }
    }

    /// <summary>
    /// Administrator setting to set the level of filtering of diagnostic messages
    /// </summary>
    public static AdministratorSetting<bool> MessageLevelDiagnostics
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Geoprocessing/MessageLevelDiagnostics");
      }
    }

    /// <summary>
    /// Administration setting to enable or disable displaying parameters in the geoprocessing messages pane
    /// </summary>
    public static AdministratorSetting<string> ToolParameters
    {
      get
      {
        // Read as a string, so its allowed values come from the configuration text rather than a
        // true/false switch.
        return FrameworkApplication.AdministratorSettings.ReadSetting<string>(@"Geoprocessing/ToolParameters");
      }
    }

    /// <summary>
    /// Administrator Setting to block loading of non system python toolboxes
    /// </summary>
    public static AdministratorSetting<string> BlockNonSystemPythonToolbox
    {
      get
      {
        // Also string-typed, so callers compare the raw text instead of receiving a bool.
        return FrameworkApplication.AdministratorSettings.ReadSetting<string>(@"Geoprocessing/BlockNonSystemPythonToolbox");
      }
    }

    /// <summary>
    /// Administration setting to choose the Finish experience when publishing a GP service
    /// </summary>
    public static AdministratorSetting<string> GPServiceAPI
    {
      get
      {
        // GPServiceAPI selects an option by string, while GPServiceAutoUpload beside it is a plain
        // bool.
        return FrameworkApplication.AdministratorSettings.ReadSetting<string>(@"Geoprocessing/GPServiceAPI");
      }
    }

    /// <summary>
    /// Administration setting to enable auto upload of the service project
    /// </summary>
    public static AdministratorSetting<bool> GPServiceAutoUpload
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Geoprocessing/GPServiceAutoUpload");
      }
    }
  }
}
