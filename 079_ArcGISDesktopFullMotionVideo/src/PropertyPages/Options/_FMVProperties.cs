/*
 * Holds the per-map options for full motion video and the general options page that edits them.
 * FMVWorkspace.Default is one shared dictionary. LoadWorkspaceAsync fills it from a JSON project
 * item, or from the application settings when no item exists or its JSON does not parse. The typed
 * FMVWorkspace properties read from this dictionary. Property pages collect edits in their own
 * _modified dictionary and copy them into Default on commit. SaveWorkspaceAsync writes Default
 * back as a project item. Default must be loaded before a page is built, and pages must commit
 * before a save, or the save writes values without the edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Web.Script.Serialization;
using System.Threading.Tasks;

using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.FullMotionVideo.Local;
using ArcGIS.Desktop.FullMotionVideo.Properties;
using ArcGIS.Desktop.FullMotionVideo.LocalResources;

namespace ArcGIS.Desktop.FullMotionVideo.PropertyPages.Options
{
  #region Local

  /// <summary>
  /// Option keys and display labels shared by the workspace loader and the property pages.
  /// </summary>
  internal static class Constants
  {
    #region String Resources

    /// <summary>
    /// The integer keys are what the workspace stores for a choice; the matching dictionaries below
    /// map each key to its localized label for binding in a list.
    /// </summary>
    public const int StepUnitKey_Frame = 0;
    public const int StepUnitKey_Seconds = 1;
    public const int DateTimeFormatKey_Locale = 0;
    public const int DateTimeFormatKey_ISO8601 = 1;
    public const int ImageryFormatKey_NITF = 0;
    public const int ImageryFormatKey_JPG = 1;
    public const int ImageryFormatKey_PNG = 2;
    public const int VMTILabelKey_None = 0;
    public const int VMTILabelKey_ObjectID = 1;
    public const int VMTILabelKey_Location = 2;
    public const int VMTILabelKey_ConfidenceLevel = 3;

    public static readonly Dictionary<int, string> StepUnits = new Dictionary<int, string>()
    {
      { StepUnitKey_Frame, FMVPropertiesResources.Label_VideoStepping_StepUnit_Frames },
      { StepUnitKey_Seconds, FMVPropertiesResources.Label_VideoStepping_StepUnit_Seconds },
    };
    public static readonly Dictionary<int, string> DateTimeFormats = new Dictionary<int, string>()
    {
      { DateTimeFormatKey_Locale, FMVPropertiesResources.Label_DateTimeFormat_Locale },
      { DateTimeFormatKey_ISO8601, FMVPropertiesResources.Label_DateTimeFormat_ISO8601 },
    };
    public static readonly Dictionary<int, string> ImageryFormats = new Dictionary<int, string>()
    {
      { ImageryFormatKey_NITF, FMVPropertiesResources.Label_Imagery_Format_NITF },
      { ImageryFormatKey_JPG, FMVPropertiesResources.Label_Imagery_Format_JPG },
      { ImageryFormatKey_PNG, FMVPropertiesResources.Label_Imagery_Format_PNG }
    };
    public static readonly Dictionary<int, string> VMTILabels = new Dictionary<int, string>()
    {
      { VMTILabelKey_None, FMVPropertiesResources.Label_VMTI_DisplayedAttribute_None },
      { VMTILabelKey_ObjectID, FMVPropertiesResources.Label_VMTI_DisplayedAttribute_ObjectID },
      { VMTILabelKey_Location, FMVPropertiesResources.Label_VMTI_DisplayedAttribute_Location },
      { VMTILabelKey_ConfidenceLevel, FMVPropertiesResources.Label_VMTI_DisplayedAttribute_Confidence },
    };

    #endregion

    /// <summary>
    /// These names serve both as keys into the workspace dictionary and as names passed to the
    /// Settings.Default indexer in LoadDefaultWorkspace, so each one must match a settings property
    /// name or the lookup there throws.
    /// </summary>
    internal static string Key_StepUnit
    {
      get { return "StepUnit"; }
    }
    internal static string Key_StepIntervalForward
    {
      get { return "StepIntervalForward"; }
    }
    internal static string Key_StepIntervalBackward
    {
      get { return "StepIntervalBackward"; }
    }

    internal static string Key_BufferLength
    {
      get { return "BufferLength"; }
    }

    internal static string Key_DateTimeFormat
    {
      get { return "DateTimeFormat"; }
    }
    internal static string Key_DateTimeFormatKey
    {
      get { return "DateTimeFormatKey"; }
    }

    internal static string Key_IsFrameDroppingEnabled
    {
      get { return "IsFrameDroppingEnabled"; }
    }
    internal static string Key_IsSensorLabelDisplayed
    {
      get { return "IsSensorLabelDisplayed"; }
    }
    internal static string Key_IsNorthArrowGroundBased
    {
      get { return "IsNorthArrowGroundBased"; }
    }
    internal static string Key_UseNorthArrowOverrideColor
    {
      get { return "UseNorthArrowOverrideColor"; }
    }
    internal static string Key_NorthArrowOverrideColor
    {
      get { return "NorthArrowOverrideColor"; }
    }

    internal static string Key_UseDefaultExportedMetadataGDB
    {
      get { return "UseDefaultExportedMetadataGDB"; }
    }
    internal static string Key_UseDefaultExportedMetadataFolder
    {
      get { return "UseDefaultExportedMetadataFolder"; }
    }
    internal static string Key_DefaultExportedMetadataGDB
    {
      get { return "DefaultExportedMetadataGDB"; }
    }
    internal static string Key_DefaultExportedMetadataFolder
    {
      get { return "DefaultExportedMetadataFolder"; }
    }

    internal static string Key_VMTILabel
    {
      get { return "VMTILabel"; }
    }
    internal static string Key_VMTIMinimumConfidence
    {
      get { return "VMTIMinimumConfidence"; }
    }
    internal static string Key_UseVMTIOverrideColor
    {
      get { return "UseVMTIOverrideColor"; }
    }
    internal static string Key_UseDefaultExportedVMTIGDB
    {
      get { return "UseDefaultExportedVMTIGDB"; }
    }
    internal static string Key_DefaultExportedVMTIGDB
    {
      get { return "DefaultExportedVMTIGDB"; }
    }
    internal static string Key_VMTIOverrideColor
    {
      get { return "VMTIOverrideColor"; }
    }

    internal static string Key_UseDefaultExportedVideoFolder
    {
      get { return "UseDefaultExportedVideoFolder"; }
    }
    internal static string Key_DefaultExportedVideoFolder
    {
      get { return "DefaultExportedVideoFolder"; }
    }

    internal static string Key_ImageryFormat = "ImageryFormat";

    internal static string Key_IsAddSingleFrameToMapEnabled = "IsAddSingleFrameToMapEnabled";
    internal static string Key_IsAddSingleFrameToMDEnabled = "IsAddSingleFrameToMDEnabled";
    internal static string Key_IsAddMultipleFrameToMDEnabled = "IsAddMultipleFrameToMDEnabled";
    internal static string Key_UseDefaultExportedImageryFolder = "UseDefaultExportedImageryFolder";
    internal static string Key_UseDefaultExportedImageryMD = "UseDefaultExportedImageryMD";
    internal static string Key_DefaultExportedImageryFolder = "DefaultExportedImageryFolder";
    internal static string Key_DefaultExportedImageryMD = "DefaultExportedImageryMD";

    internal static string Key_UseDefaultExportedPowerPointFolder
    {
      get { return "UseDefaultExportedPowerPointFolder"; }
    }
    internal static string Key_DefaultExportedPowerPointFolder
    {
      get { return "DefaultExportedPowerPointFolder"; }
    }

    internal static string Key_UseDefaultVideoSearchGDB
    {
      get { return "UseDefaultVideoSearchGDB"; }
    }
    internal static string Key_DefaultVideoSearchGDB
    {
      get { return "DefaultVideoSearchGDB"; }
    }

    internal static string Key_QLTConfiguration
    {
      get { return "QLTConfiguration"; }
    }
  }

  internal static class Utilities
  {
    /// <summary>
    /// A null or empty string gives CIMColor.NoColor(), so a workspace with no stored color still
    /// yields a usable color object.
    /// </summary>
    internal static CIMColor DeserializeCIMColor(this string colorXML)
    {
      if (!string.IsNullOrEmpty(colorXML))
        return CIMColor.GetColorObject(colorXML);

      return CIMColor.NoColor();
    }

    /// <summary>
    /// Takes the extension from the localized label rather than a fixed table. If the label for a
    /// key were "PNG", the result would be ".png". A key not in ImageryFormats gives an empty
    /// string.
    /// </summary>
    internal static string GetImageryFormatExtension(int format)
    {
      string s;
      if (!Constants.ImageryFormats.TryGetValue(format, out s))
        return string.Empty;

      return '.' + s.ToLower();
    }

    internal static string GetLocalDateTimeFormat()
    {
      var fi = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;

      // Keeps the culture's short date but swaps in a time with milliseconds. If the short time
      // pattern contains "H" (24-hour), the time is HH:mm:ss.fff; otherwise it is the 12-hour
      // h:mm:ss.fff with the AM/PM designator.
      return fi.ShortDatePattern + ' ' + (fi.ShortTimePattern.Contains("H") ? "HH\\:mm\\:ss\\.fff" : "h\\:mm\\:ss\\.fff tt");
    }

    /// <summary>
    /// Uses the project's default geodatabase when the stored path is empty or the use-default flag
    /// is off.
    /// </summary>
    internal static string GetVideoSearchGDB()
    {
      try
      {
        string gdb = Settings.Default.DefaultVideoSearchGDB;

        if (string.IsNullOrEmpty(gdb) || !Settings.Default.UseDefaultVideoSearchGDB)
          gdb = Project.Current.DefaultGeodatabasePath;

        return gdb;
      }
      catch
      {
        // Any failure, such as having no current project, surfaces as a bare InvalidDataException,
        // and the original exception is not carried along.
        throw new InvalidDataException();
      }
    }
  }

  internal sealed class FMVWorkspace
  {
    /// <summary>
    /// The single live option set read by the typed properties below. LoadWorkspaceAsync replaces
    /// it as a whole, and page commits write into it.
    /// </summary>
    internal static Dictionary<string, object> Default { get; private set; } = new Dictionary<string, object>();

    private static readonly JavaScriptSerializer _serializer = new JavaScriptSerializer();

    internal const string FMVWorkspaceType = "FMVWorkspace";
    /// <summary>
    /// Raised only after SaveWorkspaceAsync has written the project item, with a null sender and
    /// null arguments.
    /// </summary>
    public static event EventHandler Updated;

    #region Everyday Values

    /// <summary>
    /// Each getter reads Default on every access, so a value changes as soon as a commit or load
    /// changes the dictionary.
    /// </summary>
    internal static int  StepUnit                { get { return TryLoadInt(Constants.Key_StepUnit); } }
    internal static int  StepIntervalForward     { get { return TryLoadInt(Constants.Key_StepIntervalForward); } }
    internal static int  StepIntervalBackward    { get { return TryLoadInt(Constants.Key_StepIntervalBackward); } }
    internal static bool IsFrameDroppingEnabled  { get { return TryLoadBool(Constants.Key_IsFrameDroppingEnabled); } }
    internal static bool IsSensorLabelDisplayed  { get { return TryLoadBool(Constants.Key_IsSensorLabelDisplayed); } }
    internal static bool IsNorthArrowGroundBased { get { return TryLoadBool(Constants.Key_IsNorthArrowGroundBased); } }
    internal static bool UseNorthArrowOverrideColor { get { return TryLoadBool(Constants.Key_UseNorthArrowOverrideColor); } }
    internal static string NorthArrowOverrideColor { get { return TryLoadString(Constants.Key_NorthArrowOverrideColor); } }
    internal static int  BufferLength            { get { return TryLoadInt(Constants.Key_BufferLength); } }

    internal static string DefaultExportedMetadataGDB    { get { return TryLoadString(Constants.Key_DefaultExportedMetadataGDB); } }
    internal static string DefaultExportedMetadataFolder { get { return TryLoadString(Constants.Key_DefaultExportedMetadataFolder); } }

    internal static int    VMTILabel              { get { return TryLoadInt(Constants.Key_VMTILabel); } }
    internal static int    VMTIMinimumConfidence  { get { return TryLoadInt(Constants.Key_VMTIMinimumConfidence); } }
    internal static bool   UseVMTIOverrideColor   { get { return TryLoadBool(Constants.Key_UseVMTIOverrideColor); } }
    internal static string DefaultExportedVMTIGDB { get { return TryLoadString(Constants.Key_DefaultExportedVMTIGDB); } }
    internal static string VMTIOverrideColor      { get { return TryLoadString(Constants.Key_VMTIOverrideColor); } }

    /// <summary>The VMTI label keys under the names the graphics read them by.</summary>
    internal static class VMTILabelEnum
    {
      internal const int None = Constants.VMTILabelKey_None, VMTIID = Constants.VMTILabelKey_ObjectID,
        Coordinate = Constants.VMTILabelKey_Location, Confidence = Constants.VMTILabelKey_ConfidenceLevel;
    }

    internal static string DefaultExportedVideoFolder { get { return TryLoadString(Constants.Key_DefaultExportedVideoFolder); } }

    internal static int     ImageryFormat     { get { return TryLoadInt(Constants.Key_ImageryFormat); } }

    internal static bool IsAddSingleFrameToMapEnabled      { get { return TryLoadBool(Constants.Key_IsAddSingleFrameToMapEnabled); } }
    internal static bool IsAddSingleFrameToMDEnabled       { get { return TryLoadBool(Constants.Key_IsAddSingleFrameToMDEnabled); } }
    internal static bool IsAddMultipleFrameToMDEnabled     { get { return TryLoadBool(Constants.Key_IsAddMultipleFrameToMDEnabled); } }
    internal static string DefaultExportedImageryFolder     { get { return TryLoadString(Constants.Key_DefaultExportedImageryFolder); } }
    internal static string DefaultExportedImageryMD         { get { return TryLoadString(Constants.Key_DefaultExportedImageryMD); } }

    internal static string DefaultExportedPowerPointFolder { get { return TryLoadString(Constants.Key_DefaultExportedPowerPointFolder); } }

    /// <summary>
    /// A missing key or a value that cannot convert gives 0 instead of throwing, so a stored
    /// workspace that lacks newer keys reads as zero.
    /// </summary>
    private static int TryLoadInt(string key)
    {
      try { return Convert.ToInt32(FMVWorkspace.Default[key]); }
      catch { return 0; }
    }
    /// <summary>
    /// A missing or unconvertible value reads as false.
    /// </summary>
    private static bool TryLoadBool(string key)
    {
      try { return Convert.ToBoolean(FMVWorkspace.Default[key]); }
      catch { return false; }
    }
    /// <summary>
    /// Returns null when the key is missing.
    /// </summary>
    private static string TryLoadString(string key)
    {
      try { return Convert.ToString(FMVWorkspace.Default[key]); }
      catch { return null; }
    }
    #endregion

    /// <summary>
    /// Returns null when there is no current project, no FMV workspace container, or no item under
    /// the key. The container lookup goes through the internal project interface by the
    /// FMVWorkspace container type.
    /// </summary>
    private static FMVWorkspaceItem FindFMVWorkspaceItem(string key)
    {
      var container = (Project.Current?.GetInternal() as IInternalProject)?.GetProjectItemContainer(FMVWorkspaceType) as FMVWorkspaceItemContainer;
      if (container != null)
      {
        var item = container[key];
        if (item != null)
          return item;
      }
      return null;
    }

    /// <summary>
    /// Returns the stored workspace for the map if one exists, otherwise one built from application
    /// settings. It returns null with no open project and an empty dictionary if anything else
    /// throws.
    /// </summary>
    private static Dictionary<string, object> LoadWorkspaceInternal(string mapURI)
    {
      // Copies every option out of Settings.Default under the same key names. Path options go
      // through GetOptionalDefaultValue so they can point into the current project instead.
      Dictionary<string, object> LoadDefaultWorkspace()
      {
        var project = CoreModule.CurrentProject;
        var ws = new Dictionary<string, object>();

        var settings = Settings.Default;
        if (settings != null)
        {
          ws.Add(Constants.Key_StepUnit, settings[Constants.Key_StepUnit]);
          ws.Add(Constants.Key_StepIntervalForward, settings[Constants.Key_StepIntervalForward]);
          ws.Add(Constants.Key_StepIntervalBackward, settings[Constants.Key_StepIntervalBackward]);
          ws.Add(Constants.Key_IsFrameDroppingEnabled, settings[Constants.Key_IsFrameDroppingEnabled]);
          ws.Add(Constants.Key_IsSensorLabelDisplayed, settings[Constants.Key_IsSensorLabelDisplayed]);
          ws.Add(Constants.Key_IsNorthArrowGroundBased, settings[Constants.Key_IsNorthArrowGroundBased]);
          ws.Add(Constants.Key_UseNorthArrowOverrideColor, settings[Constants.Key_UseNorthArrowOverrideColor]);
          ws.Add(Constants.Key_NorthArrowOverrideColor, settings[Constants.Key_NorthArrowOverrideColor]);
          ws.Add(Constants.Key_BufferLength, settings[Constants.Key_BufferLength]);

          // A geodatabase option falls back to the project's default geodatabase as is, with no
          // folder creation.
          ws.Add(Constants.Key_DefaultExportedMetadataGDB, GetOptionalDefaultValue(settings.UseDefaultExportedMetadataGDB, settings[Constants.Key_DefaultExportedMetadataGDB], project.DefaultGeodatabasePath, false));
          ws.Add(Constants.Key_DefaultExportedMetadataFolder, GetOptionalDefaultValue(settings.UseDefaultExportedMetadataFolder, settings[Constants.Key_DefaultExportedMetadataFolder], "Metadata", true));

          ws.Add(Constants.Key_VMTILabel, settings[Constants.Key_VMTILabel]);
          ws.Add(Constants.Key_VMTIMinimumConfidence, settings[Constants.Key_VMTIMinimumConfidence]);
          ws.Add(Constants.Key_UseVMTIOverrideColor, settings[Constants.Key_UseVMTIOverrideColor]);
          ws.Add(Constants.Key_VMTIOverrideColor, settings[Constants.Key_VMTIOverrideColor]);
          ws.Add(Constants.Key_DefaultExportedVMTIGDB, GetOptionalDefaultValue(settings.UseDefaultExportedVMTIGDB, settings[Constants.Key_DefaultExportedVMTIGDB], project.DefaultGeodatabasePath, false));

          ws.Add(Constants.Key_DefaultExportedVideoFolder, GetOptionalDefaultValue(settings.UseDefaultExportedVideoFolder, settings[Constants.Key_DefaultExportedVideoFolder], "Video", true));

          ws.Add(Constants.Key_ImageryFormat, settings[Constants.Key_ImageryFormat]);

          ws.Add(Constants.Key_IsAddSingleFrameToMapEnabled, settings[Constants.Key_IsAddSingleFrameToMapEnabled]);
          ws.Add(Constants.Key_IsAddSingleFrameToMDEnabled, settings[Constants.Key_IsAddSingleFrameToMDEnabled]);
          ws.Add(Constants.Key_IsAddMultipleFrameToMDEnabled, settings[Constants.Key_IsAddMultipleFrameToMDEnabled]);
          ws.Add(Constants.Key_DefaultExportedImageryFolder, GetOptionalDefaultValue(settings.UseDefaultExportedImageryFolder, settings[Constants.Key_DefaultExportedImageryFolder], "Imagery", true));
          // The imagery mosaic dataset has no project-based fallback: with the flag off it is an
          // empty string.
          ws.Add(Constants.Key_DefaultExportedImageryMD, GetOptionalDefaultValue(settings.UseDefaultExportedImageryMD, settings[Constants.Key_DefaultExportedImageryMD], string.Empty, false));

          ws.Add(Constants.Key_DefaultExportedPowerPointFolder, GetOptionalDefaultValue(settings.UseDefaultExportedPowerPointFolder, settings[Constants.Key_DefaultExportedPowerPointFolder], "PowerPoint", true));
        }

        return ws;
      }
      // When useAppDefault is true, the path stored in application settings is returned unchanged.
      // Otherwise projectDefault is used, and a folder name is first turned into a path under the
      // project home and created.
      object GetOptionalDefaultValue(bool useAppDefault, object appDefault, string projectDefault, bool isFolder)
      {
        if (useAppDefault)
          return appDefault;

        // Ensure a default project value that points to a folder actually exists.
        try
        {
          if (isFolder)
          {
            // For example, "Video" becomes <project home>\FMV_Data\Video, and the folder is
            // created if it is absent, so export code receives a folder that exists.
            if (!Directory.Exists(projectDefault = Path.Combine(CoreModule.CurrentProject.HomeFolderPath, "FMV_Data", projectDefault)))
              Directory.CreateDirectory(projectDefault);
          }

          return projectDefault;
        }
        catch (Exception y)
        {
          GeneralUtil.NotifyOnException(y);
          // A failed combine or create is reported to the user, and the option is stored as null.
          return null;
        }
      }

      try
      {
        if (CoreModule.CurrentProject == null)
          return null;

        // Drops the first eight and the last four characters of the map URI to form the item key.
        // A 20-character URI gives the 8 characters from index 8 through 15. A URI shorter than 12
        // characters throws here and ends in the empty dictionary below.
        var item = FindFMVWorkspaceItem(mapURI.Substring(8, mapURI.Length - 12));
        // A stored item is used on its own and not merged with the settings defaults, so keys
        // absent from its JSON read as 0, false or null.
        if (item != null)
        {
          try
          {
            // deserialize FMV into Dictionary
            return _serializer.Deserialize<Dictionary<string, object>>(item.PropertiesJSON);
          }
          catch (Exception)
          {
            // if deserialize fails then return default Dictionary from settings
            return LoadDefaultWorkspace();
          }
        }
        else
          // no workspace element found in project, so use default Dictionary from settings
          return LoadDefaultWorkspace();
      }
      catch (Exception)
      {
        // An empty dictionary leaves every typed property at its fallback value.
        return new Dictionary<string, object>();
      }
    }

    /// <summary>
    /// Runs on the ArcGIS worker thread because it reads the project. Awaiting the task is what
    /// guarantees Default is ready for the property pages.
    /// </summary>
    internal static Task LoadWorkspaceAsync(string mapURI)
    {
      return QueuedTask.Run(() =>
      {
        // Replaces the whole dictionary, so edits committed but not yet saved are lost when a load
        // happens first.
        FMVWorkspace.Default = FMVWorkspace.LoadWorkspaceInternal(mapURI);
      });
    }

    /// <summary>
    /// Writes Default as JSON under the same key derivation that the load uses, so a save followed
    /// by a load for the same map finds the item.
    /// </summary>
    internal static Task SaveWorkspaceAsync(string mapURI)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          // Nothing is written when serialization yields an empty string.
          var workspace = _serializer.Serialize(FMVWorkspace.Default);
          if (string.IsNullOrEmpty(workspace))
            return;

          var project = CoreModule.CurrentProject as IInternalGISProjectItem;
          if (project == null)
            return;

          // The trimmed key is reassigned to mapURI so the update or add call below uses the item
          // key, not the full URI.
          var item = FindFMVWorkspaceItem(mapURI = mapURI.Substring(8, mapURI.Length - 12));
          // An existing item has its data replaced, and otherwise a new item of the FMV workspace
          // type is added. Either way one item per map key is kept.
          if (item != null)
            project.UpdateProjectItemData(FMVWorkspace.FMVWorkspaceType, mapURI, workspace);
          else
            project.AddProjectItem(FMVWorkspace.FMVWorkspaceType, mapURI, FMVWorkspace.FMVWorkspaceType, workspace);

          // Any exception above is swallowed, so on failure no exception is raised and this event
          // does not fire.
          FMVWorkspace.Updated?.Invoke(null, null);
        }
        catch (Exception)
        {
        }
      });
    }

    /// <summary>
    /// Reads straight from the project on each call and ignores the in-memory Default, so
    /// uncommitted or unsaved edits are not seen.
    /// </summary>
    internal static object GetProperty(string mapURI, string key)
    {
      try
      {
        var ws = LoadWorkspaceInternal(mapURI);
        // A missing key throws here and is turned into a null result.
        if (ws != null)
          return ws[key];
      }
      catch { /* squelch */ }

      return null;
    }

    /// <summary>
    /// Wraps GetProperty in a QueuedTask so callers on the UI thread can reach the project state it
    /// reads.
    /// </summary>
    internal static Task<object> GetPropertyAsync(string mapURI, string key)
    {
      return QueuedTask.Run(() =>
      {
        return FMVWorkspace.GetProperty(mapURI, key);
      });
    }
  }

  /// <summary>
  /// Project item that carries one map's workspace as raw JSON in PropertiesJSON, which
  /// LoadWorkspaceInternal deserializes.
  /// </summary>
  internal sealed class FMVWorkspaceItem : ProjectItem
  {
    public string PropertiesJSON { get; private set; } = "";

    public FMVWorkspaceItem(string name, string path, string containerType, string data) : base(name, path, containerType)
    {
      PropertiesJSON = data;
    }
  }

  internal sealed class FMVWorkspaceItemContainer : ProjectItemContainer<FMVWorkspaceItem>
  {
    public FMVWorkspaceItemContainer() : base("FMVWorkspaceContainer")
    {
    }

    /// <summary>
    /// Each created item is also added to this container, which is where FindFMVWorkspaceItem looks
    /// items up by key.
    /// </summary>
    public override Item CreateItem(string name, string path, string containerType, string data)
    {
      var item = new FMVWorkspaceItem(name, path, containerType, data);
      this.Add(item);

      return item;
    }
  }

  /// <summary>
  /// Shared base for the workspace option pages. It gathers edits in _modified, copies them into
  /// FMVWorkspace.Default on commit, and sends WPF validation through Validate.
  /// </summary>
  internal abstract class FMVWorkspacePropertyPageBase : ArcGIS.Desktop.Framework.Contracts.Page, IDataErrorInfo
  {
    #region Security

    internal const string PropertySheetID = "esri_fullmotionvideo_workspace_PropertySheet";
    /// <summary>
    /// Set on commit to the ID of the page selected at that time.
    /// </summary>
    internal static string PropertySheetPageID = "";

    #endregion

    protected readonly HashSet<string> _invalidPaths         = new HashSet<string>();
    /// <summary>
    /// Pending edits keyed by the Constants key names. Only keys in here reach FMVWorkspace.Default
    /// on commit.
    /// </summary>
    protected readonly Dictionary<string, object> _modified  = new Dictionary<string, object>();

    public FMVWorkspacePropertyPageBase()
    {
      // Marks the page modified from the start, so the sheet always calls CommitAsync, which then
      // returns early if nothing changed.
      IsModified = true;

      this.HelpCmd = new RelayCommand(param => InvokeHelpCmd(param as string), () => true, false, true);
    }

    protected override Task CommitAsync()
    {
      return QueuedTask.Run(() =>
      {
        // With no edits, nothing is written and PropertySheetPageID stays as it was.
        if (_modified.Count == 0)
          return;

        CommitInternal();

        if (this.IsSelected)
          PropertySheetPageID = this.ID;
      });
    }

    /// <summary>
    /// Copies each pending edit into the shared workspace and then clears the list, so a second
    /// commit without new edits does nothing. Overrides that act on edits must inspect _modified
    /// before calling this.
    /// </summary>
    protected virtual void CommitInternal()
    {
      foreach (var item in _modified)
        FMVWorkspace.Default[item.Key] = item.Value;

      _modified.Clear();
    }

    #region HelpCmd

    public RelayCommand HelpCmd { get; private set; }
    private void InvokeHelpCmd(string helpID)
    {
      FrameworkApplication.ShowHelpTopic(helpID);
    }

    #endregion

    #region IDataErrorInfo Members

    string IDataErrorInfo.Error
    {
      get { return string.Empty; }
    }

    /// <summary>
    /// The binding asks for each bound property by name. Validate supplies the message and sets
    /// IsValid. An exception marks the page invalid and shows an empty message.
    /// </summary>
    string IDataErrorInfo.this[string columnName]
    {
      get
      {
        string errorMessage = string.Empty;
        try
        {
          this.IsValid = Validate(columnName, ref errorMessage);
        }
        catch
        {
          this.IsValid = false;
        }
        return errorMessage;
      }
    }
    /// <summary>
    /// The default accepts every input; pages override it to check their own fields.
    /// </summary>
    protected virtual bool Validate(string input, ref string error)
    {
      return true;
    }
    #endregion
  }

  #endregion

  #region General Properties

  internal partial class GeneralPropertiesView : System.Windows.Controls.UserControl
  {
    public GeneralPropertiesView()
    {
      InitializeComponent();
    }
  }

  /// <summary>
  /// General options page: stepping, buffering, frame dropping, sensor label and north arrow
  /// settings.
  /// </summary>
  internal class GeneralPropertiesViewModel : FMVWorkspacePropertyPageBase
  {
    /// <summary>
    /// Reads the current values from FMVWorkspace.Default, so the workspace must be loaded first.
    /// Assigning the backing fields here, not the properties, keeps these starting values out of
    /// _modified.
    /// </summary>
    public GeneralPropertiesViewModel()
    {
      _stepUnit = FMVWorkspace.StepUnit;
      _stepIntervalForward = FMVWorkspace.StepIntervalForward;
      _stepIntervalBackward = FMVWorkspace.StepIntervalBackward;
      _isFrameDroppingEnabled = FMVWorkspace.IsFrameDroppingEnabled;
      _isSensorLabelDisplayed = FMVWorkspace.IsSensorLabelDisplayed;
      _isNorthArrowGroundBased = FMVWorkspace.IsNorthArrowGroundBased;
      _useNorthArrowOverrideColor = FMVWorkspace.UseNorthArrowOverrideColor;
      // The color is kept as XML in the workspace and turned back into a CIMColor here; the setter
      // below stores it again as XML.
      _northArrowOverrideColor = Utilities.DeserializeCIMColor(FMVWorkspace.NorthArrowOverrideColor);

      _bufferLength = FMVWorkspace.BufferLength;
    }

    #region Bindings

    private int _stepUnit;
    public int StepUnit
    {
      get { return _stepUnit; }
      set
      {
        // An edit is recorded only when SetProperty reports a change, so setting the same value
        // again leaves _modified unchanged.
        if (SetProperty(ref _stepUnit, value, () => StepUnit))
          _modified[Constants.Key_StepUnit] = _stepUnit;
      }
    }

    private int _bufferLength;
    public int BufferLength
    {
      get { return _bufferLength; }
      set
      {
        if (SetProperty(ref _bufferLength, value, "BufferLength"))
          _modified[Constants.Key_BufferLength] = _bufferLength;
      }
    }

    /// <summary>
    /// The initializer value of 1 is overwritten by the constructor with the workspace value.
    /// </summary>
    private int _stepIntervalForward = 1;
    public int StepIntervalForward
    {
      get { return _stepIntervalForward; }
      set
      {
        if (SetProperty(ref _stepIntervalForward, value, () => StepIntervalForward))
          _modified[Constants.Key_StepIntervalForward] = _stepIntervalForward;
      }
    }

    private int _stepIntervalBackward = 1;
    public int StepIntervalBackward
    {
      get { return _stepIntervalBackward; }
      set
      {
        if (SetProperty(ref _stepIntervalBackward, value, () => StepIntervalBackward))
          _modified[Constants.Key_StepIntervalBackward] = _stepIntervalBackward;
      }
    }

    private bool _isFrameDroppingEnabled;
    public bool IsFrameDroppingEnabled
    {
      get { return _isFrameDroppingEnabled; }
      set
      {
        if (SetProperty(ref _isFrameDroppingEnabled, value, () => IsFrameDroppingEnabled))
          _modified[Constants.Key_IsFrameDroppingEnabled] = _isFrameDroppingEnabled;
      }
    }

    private bool _isSensorLabelDisplayed;
    public bool IsSensorLabelDisplayed
    {
      get { return _isSensorLabelDisplayed; }
      set
      {
        if (SetProperty(ref _isSensorLabelDisplayed, value, () => IsSensorLabelDisplayed))
          _modified[Constants.Key_IsSensorLabelDisplayed] = _isSensorLabelDisplayed;
      }
    }

    private bool _isNorthArrowGroundBased;
    public bool IsNorthArrowGroundBased
    {
      get { return _isNorthArrowGroundBased; }
      set
      {
        if (SetProperty(ref _isNorthArrowGroundBased, value, () => IsNorthArrowGroundBased))
          _modified[Constants.Key_IsNorthArrowGroundBased] = _isNorthArrowGroundBased;
      }
    }

    private bool _useNorthArrowOverrideColor;
    public bool UseNorthArrowOverrideColor
    {
      get { return _useNorthArrowOverrideColor; }
      set
      {
        if (SetProperty(ref _useNorthArrowOverrideColor, value, () => UseNorthArrowOverrideColor))
          _modified[Constants.Key_UseNorthArrowOverrideColor] = _useNorthArrowOverrideColor;
      }
    }

    private CIMColor _northArrowOverrideColor = CIMColor.NoColor();
    public CIMColor NorthArrowOverrideColor
    {
      get { return _northArrowOverrideColor; }
      set
      {
        // Stored as XML rather than as the object so that the workspace dictionary stays
        // serializable to JSON on save.
        if (SetProperty(ref _northArrowOverrideColor, value, () => NorthArrowOverrideColor))
          _modified[Constants.Key_NorthArrowOverrideColor] = _northArrowOverrideColor.ToXml();
      }
    }

    public Dictionary<int, string> StepUnits
    {
      get { return Constants.StepUnits; }
    }
    #endregion

    /// <summary>
    /// Applies buffer length and frame dropping right away to every loaded video, then lets the
    /// base copy the edits into the workspace. The base call must come last because it clears
    /// _modified, which these checks read.
    /// </summary>
    protected override void CommitInternal()
    {
      if (_modified.ContainsKey(Constants.Key_BufferLength))
      {
        foreach (var video in FullMotionVideoModule.Current.GetVideos("", false).OfType<LoadedVideo>())
          video.SetBufferLength(_bufferLength);
      }

      if (_modified.ContainsKey(Constants.Key_IsFrameDroppingEnabled))
      {
        foreach (var video in FullMotionVideoModule.Current.GetVideos("", false).OfType<LoadedVideo>())
          video.SetFrameDrop(_isFrameDroppingEnabled);
      }

      base.CommitInternal();
    }
  }

  #endregion
}
