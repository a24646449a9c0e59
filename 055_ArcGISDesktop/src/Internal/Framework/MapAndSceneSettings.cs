using ArcGIS.Desktop.Framework;
using System.Runtime.CompilerServices;

namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>
  /// Administration options for maps and scenes application specific options
  /// </summary>
  public static class MapAndSceneSettings
  {
    /// <summary>
    /// Settings available under Customization->Map and Scenes
    /// </summary>
    #region Map and SceneSettings

    /// <summary>
    /// Administration setting to represent the default basemap (as an xml string) that is used for basemap gallery
    /// </summary>
    public static AdministratorSetting<string> DefaultBasemapJson
    {
      get
      {
        // Held as one string. DefaultSceneBasemapJson holds the scene counterpart under its own
        // key.
        return FrameworkApplication.AdministratorSettings.ReadSetting<string>(@"MapAndScene/DefaultBasemapJson");
      }
    }

    /// <summary>
    /// Administration setting to represent the default basemap (as an xml string) that is used for basemap gallery in scenes
    /// </summary>
    public static AdministratorSetting<string> DefaultSceneBasemapJson
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<string>(@"MapAndScene/DefaultSceneBasemapJson");
      }
    }

    /// <summary>
    /// Administration setting to indicate is layers should be visible by default
    /// </summary>
    public static AdministratorSetting<bool> LayerVisibleByDefault
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"MapAndScene/LayerVisibleByDefault");
      }
    }

    /// <summary>
    /// Administration setting to represent the default spatial reference pertaining to new maps and scenes as a comma separated factory code (tool will also respect the behaviour if this setting is not specified)
    /// - WGS84 G1674 - example: "4326,1674"
    /// - WebMercator - example: "3857"
    /// - Current Tool - this option will set the spatial reference based on the first layer being added by a geoprocessing tool
    /// </summary>
    public static AdministratorSetting<string> DefaultSpatialReference
    {
      get
      {
        // Comma-separated factory codes: "4326,1674" splits into 4326 and 1674, while "3857" is a
        // single code. The text is returned unparsed.
        return FrameworkApplication.AdministratorSettings.ReadSetting<string>(@"MapAndScene/DefaultSpatialReference");
      }
    }

    /// <summary>
    /// Administration setting to allow/deny transformations that need no confirmation to be applied automatically
    /// </summary>
    public static AdministratorSetting<bool> ConfirmTransformation
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"MapAndScene/ConfirmTransformation");
      }
    }

   /// <summary>
   /// Administration setting to set the default label engine
   /// </summary>
    public static AdministratorSetting<string> DefaultLabelEngine
    {
      get
      {
        // The label engine name is string-typed and passed through as text.
        return FrameworkApplication.AdministratorSettings.ReadSetting<string>(@"MapAndScene/DefaultLabelEngine");
      }
    }

    /// <summary>
    /// Administration setting to add default elevation
    /// </summary>
    public static AdministratorSetting<bool> AddDefaultElevationSource
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"MapAndScene/AddDefaultElevationSource");
      }
    }

    /// <summary>
    /// Indicates if basemaps should be ignored when determining automatic coordinate system selection
    /// </summary>
    public static AdministratorSetting<bool> IgnoreBasemapForAutoTransform
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"MapAndScene/IgnoreBasemapForAutoTransform");
      }
    }

    /// <summary>
    /// Administration setting to represent the user specified elevation (as an xml string) used to create surface elevation sources
    /// </summary>
    public static AdministratorSetting<string> CustomElevationSourceXml
    {
      get
      {
        // The elevation source is held as one string. AddDefaultElevationSource is a separate bool
        // key.
        return FrameworkApplication.AdministratorSettings.ReadSetting<string>(@"MapAndScene/CustomElevationSourceXml");
      }
    }

    /// <summary>
    /// Administration setting to represent whether feature caching is enabled
    /// </summary>
    public static AdministratorSetting<bool> ManageFeatureCaching
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"MapAndScene/ManageFeatureCaching");
      }
    }

    /// <summary>
    /// Administration setting to set the default mode in the query builder to either Labeling or Definition query
    /// </summary>
    public static AdministratorSetting<string> DefaultQueryBuilderMode
    {
      get
      {
        // Per the summary, either Labeling or Definition query, held as a string rather than an
        // enum.
        return FrameworkApplication.AdministratorSettings.ReadSetting<string>(@"MapAndScene/DefaultQueryBuilderMode");
      }
    }

    /// <summary>
    /// Administration setting to control the display of map tips
    /// </summary>
    public static AdministratorSetting<bool> PermitMapTips
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"MapAndScene/PermitMapTips");
      }
    }

    /// <summary>
    /// Administration setting to permit the use of an existing column for the assignment of unique id's to symbols
    /// </summary>
    public static AdministratorSetting<bool> AllowAssignmentOfUniqueNumericIDs
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"MapAndScene/AllowAssignmentOfUniqueNumericIDs");
      }
    }

    /// <summary>
    /// Administration setting to display these scales when zooming
    /// </summary>
    public static AdministratorSetting<bool> DisplayTheseScalesWhenZooming
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"MapAndScene/DisplayTheseScalesWhenZooming");
      }
    }

    /// <summary>
    /// Administration setting to set the number of point legend patches that will be drawn before switching to a more performant option
    /// </summary>
    public static AdministratorSetting<int> ContentsPanePointLegendPatchSizeLimit
    {
      get
      {
        // An int count. Per the summary, a value of 100 lets the contents pane draw 100 point
        // legend patches before it switches to the more performant option.
        return FrameworkApplication.AdministratorSettings.ReadSetting<int>(@"MapAndScene/ContentsPanePointLegendPatchSizeLimit");
      }
    }

    /// <summary>
    /// Administration setting to add xy and csv layers with added geometry type as an existing connection, for backward compatibility.
    /// </summary>
    public static AdministratorSetting<bool> AreUnRegisteredDatasetsAndCsvBackwardCompatible
    {
      get
      {
        // A bool key with a long name, which must match the configuration entry character for
        // character.
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"MapAndScene/AreUnRegisteredDatasetsAndCsvBackwardCompatible");
      }
    }
    /// <summary>
    /// Administration setting to choose the behavior when deleting maps with layers used in other maps
    /// </summary>
    public static AdministratorSetting<string> CheckMapsWhenDeleting
    {
      get
      {
        // CheckMapsWhenDeleting and CheckMapsWhenRenaming are separate string keys, so deleting
        // and renaming each follow their own setting.
        return FrameworkApplication.AdministratorSettings.ReadSetting<string>(@"MapAndScene/CheckMapsWhenDeleting");
      }
    }
    /// <summary>
    /// Administration setting to choose the behavior when renaming layers used in other maps
    /// </summary>
    public static AdministratorSetting<string> CheckMapsWhenRenaming
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<string>(@"MapAndScene/CheckMapsWhenRenaming");
      }
    }
    #endregion
  }
}
