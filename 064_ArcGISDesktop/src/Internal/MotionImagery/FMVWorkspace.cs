/*
 * Keeps FMV settings for each map in one process-wide store: a concurrent dictionary keyed by an
 * ID taken from the map URI. Each value starts as the raw XML element stored by
 * LoadWorkspacesAsync and becomes a typed dictionary the first time Load reaches it.
 * LoadWorkspaceAsync and GetProperty select the current map by setting shared static fields; the
 * indexer and the static setting properties then read and write that map's dictionary. A map with
 * no saved entry gets a dictionary built from application Settings. SaveWorkspacesAsync writes
 * every map back as XML, and Updated reports loads and changes unless DeferUpdate has paused it.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.MotionImagery.Events;
using ArcGIS.Desktop.Internal.MotionImagery.LocalResources;
using ArcGIS.Desktop.Internal.MotionImagery.Properties;
using ArcGIS.Desktop.Internal.MotionImagery.PropertyPages.FMV;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Internal.MotionImagery
{
  internal sealed class FMVWorkspace
  {
    /// <summary>
    /// Name of the root element that SaveWorkspacesAsync returns; each map becomes one child
    /// element of it.
    /// </summary>
    public const string SettingsID = @"FMVWorkspaces";

    /// <summary>
    /// Subfolder names that ResolveCustomSetting combines under the project home folder. For
    /// example, Video becomes HomeFolder\FMV_Data\Video.
    /// </summary>
    private const string FMVDataDirectory = @"FMV_Data";
    private const string VideoDataDirectory = @"Video";
    private const string ImageryDataDirectory = @"Imagery";
    private const string MetadataDataDirectory = @"Metadata";
    private const string PowerPointDataDirectory = @"PowerPoint";

    private const string FMVWorkspacePropertySheetID = @"esri_motionimagery_fmvWorkspacePropertySheet";

    /// <summary>
    /// When true, the indexer's setter changes values without raising Updated; DeferUpdate sets it.
    /// </summary>
    private static bool _defer = false;
    /// <summary>
    /// Current map ID and URI, shared by every caller. LoadWorkspaceAsync and GetProperty overwrite
    /// them, so an indexer call uses whichever map was selected last.
    /// </summary>
    private static string _mapID = null;
    private static string _mapURI = null;
    /// <summary>
    /// Starts unset, so LoadWorkspaceAsync fails until LoadWorkspacesAsync has completed once. It
    /// is also reset while LoadWorkspacesAsync refills the store.
    /// </summary>
    private static readonly ManualResetEvent _workspacesMRE = new ManualResetEvent(false);
    /// <summary>
    /// Map ID to either an XElement that has not been read yet or a Dictionary&lt;string,
    /// object&gt; of settings.
    /// </summary>
    private static readonly ConcurrentDictionary<string, object> _defaults = new ConcurrentDictionary<string, object>();

    /// <summary>
    /// Raised with only the URI after a whole map loads, and with a key and value after a single
    /// change or a DeferUpdate notification.
    /// </summary>
    public static event EventHandler<FMVWorkspaceUpdatedEventArgs> Updated;

    /// <summary>
    /// Default singleton instance of the <see cref="FMVWorkspace"/>.
    /// </summary>
    public static FMVWorkspace Default { get; }

    /// <summary>
    /// Class constructor for <see cref="FMVWorkspace"/>.
    /// </summary>
    static FMVWorkspace()
    {
      Default = new FMVWorkspace();
    }

    /// <summary>
    /// Instance constructor for <see cref="FMVWorkspace"/>.
    /// </summary>
    private FMVWorkspace()
    {
    }

    /// <summary>
    /// Object indexed <see cref="FMVWorkspace"/>.
    /// </summary>
    public object this[string key]
    {
      // Throws when the current map has no entry or the key is absent. When the entry is still an
      // XElement, the cast gives null and the getter returns null.
      get => (_defaults[_mapID] as Dictionary<string, object>)?[key];
      set
      {
        // A set is silently dropped while the map's entry is still unread XML; Load must turn it
        // into a dictionary first.
        if (_defaults[_mapID] is Dictionary<string, object> map)
        {
          map[key] = value;
          if (!_defer) Updated?.Invoke(this, new FMVWorkspaceUpdatedEventArgs(_mapURI, key, value));
        }
      }
    }

    /// <summary>
    /// Each setting reads the current map through the Default indexer. Any exception from the
    /// lookup or the conversion yields 0, false or null instead.
    /// </summary>
    public static int DateTimeFormat => TryLoadInt(Constants.Key_DateTimeFormat);
    public static bool IsFrameDroppingEnabled => TryLoadBool(Constants.Key_IsFrameDroppingEnabled);
    public static bool IsHardwareVideoDecodingEnabled => TryLoadBool(Constants.Key_IsHardwareVideoDecodingEnabled);
    public static int ReversePlaybackCacheSize => TryLoadInt(Constants.Key_ReversePlaybackCacheSize);
    public static int TimeSyncUpdateFrequency => TryLoadInt(Constants.Key_TimeSyncUpdateFrequency);

    public static bool IsLiveStreamBufferingEnabled => TryLoadBool(Constants.Key_IsLiveStreamBufferingEnabled);
    public static bool IsLiveStreamBufferSavingEnabled => TryLoadBool(Constants.Key_IsLiveStreamBufferSavingEnabled);
    public static string CustomLiveStreamBufferSaveFolder => TryLoadString(Constants.Key_CustomLiveStreamBufferSaveFolder);

    public static int StepUnit => TryLoadInt(Constants.Key_StepUnit);
    public static int StepForwardInterval => TryLoadInt(Constants.Key_StepForwardInterval);
    public static int StepBackwardInterval => TryLoadInt(Constants.Key_StepBackwardInterval);
    public static bool IsNorthArrowGroundBased => TryLoadBool(Constants.Key_IsNorthArrowGroundBased);
    public static bool UseNorthArrowOverrideColor => TryLoadBool(Constants.Key_UseNorthArrowOverrideColor);
    public static string NorthArrowOverrideColor => TryLoadString(Constants.Key_NorthArrowOverrideColor);
    public static string PointTemplateLayerFile => TryLoadString(Constants.Key_PointTemplateLayerFile);
    public static string PolygonTemplateLayerFile => TryLoadString(Constants.Key_PolygonTemplateLayerFile);
    public static string PolylineTemplateLayerFile => TryLoadString(Constants.Key_PolylineTemplateLayerFile);
    public static bool IsPlatformLabelDisplayed => TryLoadBool(Constants.Key_IsPlatformLabelDisplayed);

    public static string CustomMISBExportFolder => TryLoadString(Constants.Key_CustomMISBExportFolder);
    public static string CustomMISBExportGeodatabase => TryLoadString(Constants.Key_CustomMISBExportGeodatabase);

    public static int VMTIVideoDisplayAttribute => TryLoadInt(Constants.Key_VMTIVideoDisplayAttribute);
    public static bool UseVMTIStyle => TryLoadBool(Constants.Key_UseVMTIStyle);
    public static string VMTIStyle => TryLoadString(Constants.Key_VMTIStyle);
    public static string VMTISymbologyMetadataSelector => TryLoadString(Constants.Key_VMTISymbologyMetadataSelector);
    public static string VMTILabelElementMetadataSelectors => TryLoadString(Constants.Key_VMTILabelElementMetadataSelectors);
    public static string CustomVMTIExportGeodatabase => TryLoadString(Constants.Key_CustomVMTIExportGeodatabase);
    public static bool UsePreciseEndpoints => TryLoadBool(Constants.Key_UsePreciseEndpoints);

    public static string CustomVideoExportFolder => TryLoadString(Constants.Key_CustomVideoExportFolder);

    public static int ImageFormat => TryLoadInt(Constants.Key_ImageFormat);
    public static bool IsAddSingleFrameExportsToMapEnabled => TryLoadBool(Constants.Key_IsAddSingleFrameExportsToMapEnabled);
    public static bool IsAddSingleFrameExportsToMosaicDatasetEnabled => TryLoadBool(Constants.Key_IsAddSingleFrameExportsToMosaicDatasetEnabled);
    public static bool IsAddMultipleFrameExportsToMosaicDatasetEnabled => TryLoadBool(Constants.Key_IsAddMultipleFrameExportsToMosaicDatasetEnabled);
    public static string CustomImageryExportFolder => TryLoadString(Constants.Key_CustomImageryExportFolder);
    public static string CustomImageryExportMosaicDataset => TryLoadString(Constants.Key_CustomImageryExportMosaicDataset);

    public static string CustomPowerPointExportFolder => TryLoadString(Constants.Key_CustomPowerPointExportFolder);

    public static string CustomVideoSearchGeodatabase => TryLoadString(Constants.Key_CustomVideoSearchGeodatabase);

    private static int TryLoadInt(string key)
    {
      // Convert.ToInt32 accepts a boxed int or a numeric string. A stored true converts to 1, and
      // text such as "abc" throws and gives 0.
      try { return Convert.ToInt32(Default[key]); }
      catch { }
      return default;
    }

    private static bool TryLoadBool(string key)
    {
      try { return Convert.ToBoolean(Default[key]); }
      catch { }
      return default;
    }

    private static string TryLoadString(string key)
    {
      try { return Convert.ToString(Default[key]); }
      catch { }
      return default;
    }

    private static string GetMapID(string mapURI)
    {
      try
      {
        // The greedy optional group skips any folders, so "CIMPATH=maps/Map1.json" captures "Map1"
        // and the method returns "ID_Map1".
        const string pattern = @"CIMPATH=(?:.+\/)?(.+)\.json";
        const RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;
        // The one-second regex timeout throws, and the catch then turns it into the empty ID.
        var timeout = TimeSpan.FromSeconds(1.0);

        // These IDs become element names in SaveWorkspacesAsync, and the "ID_" prefix means a name
        // never starts with a digit.
        if (Regex.Match(mapURI, pattern, options, timeout) is Match m && m.Success &&
            m.Groups[1] is Group g && !string.IsNullOrWhiteSpace(g.Value))
          return $"ID_{g.Value}";
      }
      catch { }
      // An empty ID still gets settings in memory, but SaveWorkspacesAsync skips whitespace keys,
      // so those settings are never saved.
      return string.Empty;
    }

    private static Dictionary<string, object> Load(string mapID)
    {
      // Builds a map's settings from application Settings and stores them, replacing any
      // unreadable XML entry. When Settings.Default is null, an empty dictionary is stored.
      Dictionary<string, object> LoadDefaultWorkspace(string m)
      {
        // When there is no current project, the DefaultGeodatabasePath reads throw. The outer
        // catch then returns an empty dictionary that is not stored.
        Project p = CoreModule.CurrentProject;
        Dictionary<string, object> result = new Dictionary<string, object>();
        Settings s = Settings.Default;

        if (s != null)
        {
          result.Add(Constants.Key_DateTimeFormat, s[Constants.Key_DateTimeFormat]);
          result.Add(Constants.Key_IsFrameDroppingEnabled, s[Constants.Key_IsFrameDroppingEnabled]);
          result.Add(Constants.Key_IsHardwareVideoDecodingEnabled, s[Constants.Key_IsHardwareVideoDecodingEnabled]);
          result.Add(Constants.Key_ReversePlaybackCacheSize, s[Constants.Key_ReversePlaybackCacheSize]);
          result.Add(Constants.Key_TimeSyncUpdateFrequency, s[Constants.Key_TimeSyncUpdateFrequency]);
          result.Add(Constants.Key_StepUnit, s[Constants.Key_StepUnit]);
          result.Add(Constants.Key_StepForwardInterval, s[Constants.Key_StepForwardInterval]);
          result.Add(Constants.Key_StepBackwardInterval, s[Constants.Key_StepBackwardInterval]);

          result.Add(Constants.Key_IsNorthArrowGroundBased, s[Constants.Key_IsNorthArrowGroundBased]);
          result.Add(Constants.Key_NorthArrowOverrideColor, s[Constants.Key_NorthArrowOverrideColor]);
          result.Add(Constants.Key_UseNorthArrowOverrideColor, s[Constants.Key_UseNorthArrowOverrideColor]);

          result.Add(Constants.Key_IsLiveStreamBufferingEnabled, s[Constants.Key_IsLiveStreamBufferingEnabled]);
          result.Add(Constants.Key_IsLiveStreamBufferSavingEnabled, s[Constants.Key_IsLiveStreamBufferSavingEnabled]);
          // ResolveCustomSetting keeps the user's value only when the matching UseCustom flag is
          // set. Otherwise it substitutes a folder created under the project's FMV_Data folder.
          result.Add(Constants.Key_CustomLiveStreamBufferSaveFolder, ResolveCustomSetting(s.UseCustomLiveStreamBufferSaveFolder, s[Constants.Key_CustomLiveStreamBufferSaveFolder], VideoDataDirectory, true));

          result.Add(Constants.Key_PointTemplateLayerFile, Utilities.GetTemplateLayerFilePath(s[Constants.Key_PointTemplateLayerFile] as string, "PointTemplates.lyrx"));
          result.Add(Constants.Key_PolygonTemplateLayerFile, Utilities.GetTemplateLayerFilePath(s[Constants.Key_PolygonTemplateLayerFile] as string, "PolygonTemplates.lyrx"));
          result.Add(Constants.Key_PolylineTemplateLayerFile, Utilities.GetTemplateLayerFilePath(s[Constants.Key_PolylineTemplateLayerFile] as string, "PolylineTemplates.lyrx"));

          result.Add(Constants.Key_IsPlatformLabelDisplayed, s[Constants.Key_IsPlatformLabelDisplayed]);

          result.Add(Constants.Key_CustomMISBExportFolder, ResolveCustomSetting(s.UseCustomMISBExportFolder, s[Constants.Key_CustomMISBExportFolder], MetadataDataDirectory, true));
          // Geodatabase defaults are passed with isFolder false, so the project's default
          // geodatabase path is used as it is, with nothing created.
          result.Add(Constants.Key_CustomMISBExportGeodatabase, ResolveCustomSetting(s.UseCustomMISBExportGeodatabase, s[Constants.Key_CustomMISBExportGeodatabase], p.DefaultGeodatabasePath, false));

          result.Add(Constants.Key_VMTIVideoDisplayAttribute, s[Constants.Key_VMTIVideoDisplayAttribute]);
          result.Add(Constants.Key_VMTIStyle, s[Constants.Key_VMTIStyle]);
          result.Add(Constants.Key_UseVMTIStyle, s[Constants.Key_UseVMTIStyle]);
          result.Add(Constants.Key_VMTISymbologyMetadataSelector, s[Constants.Key_VMTISymbologyMetadataSelector]);
          result.Add(Constants.Key_VMTILabelElementMetadataSelectors, s[Constants.Key_VMTILabelElementMetadataSelectors]);
          result.Add(Constants.Key_CustomVMTIExportGeodatabase, ResolveCustomSetting(s.UseCustomVMTIExportGeodatabase, s[Constants.Key_CustomVMTIExportGeodatabase], p.DefaultGeodatabasePath, false));
          result.Add(Constants.Key_UsePreciseEndpoints, s[Constants.Key_UsePreciseEndpoints]);

          result.Add(Constants.Key_CustomVideoExportFolder, ResolveCustomSetting(s.UseCustomVideoExportFolder, s[Constants.Key_CustomVideoExportFolder], VideoDataDirectory, true));

          result.Add(Constants.Key_ImageFormat, s[Constants.Key_ImageFormat]);
          result.Add(Constants.Key_IsAddSingleFrameExportsToMapEnabled, s[Constants.Key_IsAddSingleFrameExportsToMapEnabled]);
          result.Add(Constants.Key_IsAddSingleFrameExportsToMosaicDatasetEnabled, s[Constants.Key_IsAddSingleFrameExportsToMosaicDatasetEnabled]);
          result.Add(Constants.Key_IsAddMultipleFrameExportsToMosaicDatasetEnabled, s[Constants.Key_IsAddMultipleFrameExportsToMosaicDatasetEnabled]);
          result.Add(Constants.Key_CustomImageryExportFolder, ResolveCustomSetting(s.UseCustomImageryExportFolder, s[Constants.Key_CustomImageryExportFolder], ImageryDataDirectory, true));
          // The mosaic dataset has no project default, so with the flag off it resolves to an
          // empty string.
          result.Add(Constants.Key_CustomImageryExportMosaicDataset, ResolveCustomSetting(s.UseCustomImageryExportMosaicDataset, s[Constants.Key_CustomImageryExportMosaicDataset], string.Empty));

          result.Add(Constants.Key_CustomPowerPointExportFolder, ResolveCustomSetting(s.UseCustomPowerPointExportFolder, s[Constants.Key_CustomPowerPointExportFolder], PowerPointDataDirectory, true));

          result.Add(Constants.Key_CustomVideoSearchGeodatabase, ResolveCustomSetting(s.UseCustomVideoSearchGeodatabase, s[Constants.Key_CustomVideoSearchGeodatabase], p.DefaultGeodatabasePath, false));
        }

        // The update delegate returns the same new dictionary, so an existing entry for this map
        // is overwritten.
        return _defaults.AddOrUpdate(m, result, (x, y) => result) as Dictionary<string, object>;
      }

      // Replacing the stored XElement with the built dictionary makes later Load calls take the
      // dictionary branch. Duplicate element names make ToDictionary throw, and the caller then
      // falls back to defaults.
      Dictionary<string, object> DeserializeWorkspace(string x, XElement xml)
      {
        // Each child element becomes one entry, named by the element and typed by ReadElementValue. A map saved
        // with no children therefore loads as an empty dictionary, not as defaults.
        return _defaults.AddOrUpdate(x, xml.Elements().ToDictionary(element => element.Name.ToString(), element => ReadElementValue(element)), (y, z) => xml.Elements().ToDictionary(element => element.Name.ToString(), element => ReadElementValue(element))) as Dictionary<string, object>;
      }

      try
      {
        if (_defaults.TryGetValue(mapID, out object values))
        {
          if (values is XElement xml)
          {
            try { return DeserializeWorkspace(mapID, xml); }
            catch { return LoadDefaultWorkspace(mapID); }
          }
          else if (values is Dictionary<string, object> map)
            return map;
        }
        else return LoadDefaultWorkspace(mapID);
      }
      catch { }
      // Reached only after an exception or an entry of an unexpected type; this dictionary is not
      // stored, so the indexer still sees the old entry.
      return new Dictionary<string, object>();
    }

    /// <summary>
    /// Opens the workspace property sheet with the given page selected.
    /// </summary>
    internal static void ShowWorkspaceDialog(string pageID) => PropertySheet.ShowDialog(FMVWorkspacePropertySheetID, CommonOptions.Title_Workspace, pageID);

    internal static Task<bool> LoadWorkspaceAsync(string mapURI)
    {
      return BackgroundTask.Run(() =>
      {
        try
        {
          // Waits at most one second for LoadWorkspacesAsync to finish; on a timeout, it returns
          // false without changing the current map.
          if (!_workspacesMRE.WaitOne(1000)) return false;
          // Sets the shared URI and ID before loading, so the current map changes even if Load
          // falls back to an empty dictionary.
          Load(_mapID = GetMapID(_mapURI = mapURI));
          Updated?.Invoke(Default, new FMVWorkspaceUpdatedEventArgs(_mapURI));
          return true;
        }
        catch { }
        return false;
      }, BackgroundProgressor.None, TaskContinuationOptions.None);
    }

    internal static Task<bool> LoadWorkspacesAsync(XElement workspacesXML)
    {
      return BackgroundTask.Run(() =>
      {
        try
        {
          // Reset blocks LoadWorkspaceAsync while the store is cleared and refilled. The result of
          // Set becomes the task's result.
          if (!_workspacesMRE.Reset()) return false;
          _defaults.Clear();
          // Children are stored unread, keyed by element name; when two share a name, the later
          // one wins.
          foreach (var w in workspacesXML.Elements())
            _defaults[w.Name.ToString()] = w;
          return _workspacesMRE.Set();
        }
        catch { }
        return false;
      }, BackgroundProgressor.None, TaskContinuationOptions.None);
    }

    internal static Task<XElement> SaveWorkspacesAsync()
    {
      return BackgroundTask.Run(() =>
      {
        try
        {
          XElement x = new XElement(SettingsID);
          // Entries never loaded this session are written back unchanged, so maps not opened keep
          // their saved XML.
          foreach (KeyValuePair<string, object> w in _defaults)
            if (w.Value is XElement xml) x.Add(xml);
            else if (!string.IsNullOrWhiteSpace(w.Key))
              if (w.Value is Dictionary<string, object> map)
                x.Add(new XElement(w.Key, map.Select(setting => new XElement(setting.Key, setting.Value))));
          return x;
        }
        catch { }
        // Returns null on any exception, so callers cannot tell a failure apart from an empty
        // result.
        return null;
      }, BackgroundProgressor.None, TaskContinuationOptions.None);
    }

    internal static string GetDateTimeFormat()
    {
      // Setting 1 selects a fixed culture-independent pattern with milliseconds and a literal Z;
      // any other value follows the current culture.
      if (DateTimeFormat == 1)
        return @"yyyy\-MM\-dd HH\:mm\:ss\.fffZ";
      System.Globalization.DateTimeFormatInfo info = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;
      // The check for "H" is case-sensitive. For en-US, "h:mm tt" has no H, so the result is
      // "M/d/yyyy h\:mm\:ss\.fff tt".
      return $@"{info.ShortDatePattern} {(info.ShortTimePattern.Contains("H")?@"HH\:mm\:ss\.fff":@"h\:mm\:ss\.fff tt")}";
    }

    internal static T GetProperty<T>(string mapURI, string key)
    {
      // This also makes mapURI the current map for the indexer. The cast unboxes exactly, so
      // asking for long when an int is stored throws InvalidCastException.
      if (Load(_mapID = GetMapID(_mapURI = mapURI)).TryGetValue(key, out object result))
        return (T)result;
      return default;
    }

    internal static void DeferUpdate(bool defer, string notification = "")
    {
      // Only turning deferral off with a non-blank notification raises an event. That event is a
      // single Updated that carries the notification as its key and a null value, so batched sets
      // can be announced once.
      if (!(_defer = defer) && !string.IsNullOrWhiteSpace(notification))
        Updated?.Invoke(Default, new FMVWorkspaceUpdatedEventArgs(_mapURI, notification, null));
    }

    internal static object ResolveCustomSetting(bool useOptional, object optional, string projectDefault, bool isFolder = false)
    {
      // When the flag is set, the user's value is returned unchanged, even if it is null or empty.
      if (useOptional) return optional;
      try
      {
        if (isFolder)
        {
          // For example, home "C:\Proj" with "Video" gives "C:\Proj\FMV_Data\Video", and the
          // folder is created if it is missing. Any IO error returns null.
          projectDefault = Path.Combine(CoreModule.CurrentProject.HomeFolderPath, FMVDataDirectory, projectDefault);
          if (!Directory.Exists(projectDefault))
            Directory.CreateDirectory(projectDefault);
        }
        return projectDefault;
      }
      catch { }
      return default;
    }

    internal static object ReadElementValue(XElement element)
    {
      // The casts use XML conversions. "5" becomes the int 5, "true" fails as an int and becomes a
      // bool, and "1" stays an int. Anything else, including an empty element, becomes a string.
      try { return (int)element; } catch { }
      try { return (bool)element; } catch { }
      try { return (string)element; } catch { }
      return default;
    }
  }
}
