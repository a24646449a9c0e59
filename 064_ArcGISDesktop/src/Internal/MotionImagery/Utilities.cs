/*
 * Static helpers for motion imagery: browse dialogs, checks on input and output paths, cleanup of
 * video and feature names, time formatting and parsing, and error notifications. Every public
 * Validate* method goes through one private Validate, which checks the extension first and then
 * checks disk existence, a geodatabase connection or the catalog item type. Path failures in the
 * browse and validation helpers are reported through NotifyOnExportPathException, which maps
 * exception types to messages. FormatVideoName and IsValidName share the lazily built
 * invalid-character arrays.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.MotionImagery.LocalResources;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Framework;
using System.Windows.Media;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.MotionImagery
{
  public partial class Utilities
  {
    public static readonly string FilterFolder = ItemFilters.Folders;
    public static readonly string FilterGeodatabase = ItemFilters.Geodatabases;
    public static readonly string FilterStyleFile = ItemFilters.StyleFiles;
    public static readonly string FilterLayerFile = "esri_browseDialogFilters_gp_layerfiles";
    public static readonly string FilterMosaicDataset = "esri_browseDialogFilters_geodatabaseItems_mosaicDataset";

    public static ArcGIS.Core.CIM.CIMColor SafeGetColorObject(string colorXML) => CIMColor.GetColorObject(colorXML) ?? CIMColor.NoColor();

    /// <summary>
    /// A blank or existing path comes back untouched; otherwise the template name is looked up
    /// under the install folder's Resources\MotionImagery, and an empty string means neither was
    /// found or a path call threw.
    /// </summary>
    public static string GetTemplateLayerFilePath(string path, string template)
    {
      try
      {
        if (string.IsNullOrWhiteSpace(path) || File.Exists(path))
          return path;

        string selected = Path.Combine(
          ArcGIS.Desktop.Internal.Framework.FrameworkApplication.InstallPath,
          "Resources",
          "MotionImagery",
          template);

        if (File.Exists(selected))
          return selected;
      }
      catch { }
      return string.Empty;
    }

    /// <summary>
    /// The walk starts at element itself, so it is returned when it is already a T; the walk yields
    /// null once a parent is missing or is not a UIElement.
    /// </summary>
    public static T FindVisualParent<T>(UIElement element) where T : UIElement
    {
      UIElement current = element;
      while (current != (UIElement) null)
      {
        T target = current as T;
        if ((UIElement) target != (UIElement) null)
          return target;
        current = System.Windows.Media.VisualTreeHelper.GetParent((DependencyObject) current) as UIElement;
      }
      return default (T);
    }

    /// <summary>
    /// Seeds a single-select open dialog from path, using its file name as the selected text and
    /// its folder as the start location. Cancelling, or picking an item that isn't IItemInternal,
    /// returns path unchanged, so callers can assign the result straight back.
    /// </summary>
    public static string Browse(string title, string path, string filter, string initialLocation = "")
    {
      string filename = "";

      if (!string.IsNullOrWhiteSpace(path))
      {
        try
        {
          filename = Path.GetFileName(path);
          initialLocation = Path.GetDirectoryName(path);
        }
        catch (Exception e) { NotifyOnExportPathException(e); }
      }
      var env = new BrowseEnvironment(filter)
      {
        Title = title,
        IsSaveMode = false,
        IsMultipleSelect = false,
        SelectedText = filename,
        InitialLocation = initialLocation
      };

      bool? result = BrowseDialog.ShowDialog(env);
      if (result == true)
      {
        var target = env.SelectedItems.FirstOrDefault() as IItemInternal;
        if (target != null)
          return target.ItemInfoValue.catalogPath;
      }
      return path;
    }

    /// <summary>
    /// Save-mode variant: an extension such as ".ts" gives a filter named ".TS" matching "*.ts",
    /// plus a suggested name of filename+extension. On OK the typed text is joined to the dialog's
    /// current root folder; blank text notifies and returns false, and so does cancel.
    /// </summary>
    internal static bool Browse(string title, string filename, string extension, string initialLocation, out string filepath)
    {
      filepath = string.Empty;

      var filter = new BrowseProjectFilter 
      {
        Name = extension.ToUpper(),
        FileExtension = "*" + extension
      };

      var env = new BrowseEnvironment(filter)
      {
        Title = title,
        IsSaveMode = true,
        OverwritePrompt = true,
        IsMultipleSelect = false,
        InitialLocation = initialLocation,
        SelectedText = $"{filename}{extension}"
      };

      bool? result = BrowseDialog.ShowDialog(env);

      if (result == true && env.SelectedText is string path)
      {
        if (string.IsNullOrWhiteSpace(path))
        {
          NotifyOnExportPathException(ExceptionAndWarningRes.ExportPathError_Message_Invalid);
          return false;
        }

        filepath = Path.Combine(env.CurrentRootPath, path);
        return true;
      }

      return false;
    }

    private static char[] _filename;
    private static char[] _filepath;

    /// <summary>
    /// The platform's invalid file name characters plus brackets, braces and punctuation; the
    /// doubled braces in the interpolated string emit single literal braces.
    /// </summary>
    private static char[] InvalidFileNameChars => _filename ?? (_filename = $"{new string(Path.GetInvalidFileNameChars())}[{{(#@^&$%~`':-,;)}}]".ToCharArray());

    /// <summary>
    /// The extra set omits ':' and '-', so a drive prefix such as C:\ is not rejected by it.
    /// </summary>
    private static char[] InvalidFilePathChars => _filepath ?? (_filepath = $"{new string(Path.GetInvalidPathChars())}[{{(#@^&$%~`',;)}}]".ToCharArray());

    /// <summary>
    /// Writes zero-padded days, hours, minutes, seconds and milliseconds with no separators: 1 day
    /// 2 h 3 min 4.5 s gives "001020304500". A null time or a format failure returns false with an
    /// empty string.
    /// </summary>
    internal static bool TryFormat(TimeSpan? time, out string formatted)
    {
      formatted = string.Empty;

      if (time is TimeSpan span)
      {
        try
        {
          formatted = span.ToString(@"dddhhmmssfff", CultureInfo.InvariantCulture);
          return true;
        }
        catch (FormatException)
        {
          return false;
        }
      }
      return false;
    }

    internal static string FormatVideoName(string name)
    {
      const string pattern = @"(\d{1,3}).(\d{1,3}).(\d{1,3}).(\d{1,3})(?:\:(\d{1,5}))";

      Match match = System.Text.RegularExpressions.Regex.Match(name, pattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

      bool GroupSuccess(int group)
      {
        try { return match.Groups[group].Success; }
        catch { return false; }
      }

      string GetTriplet(int group) => match.Groups[group].Value.PadLeft(3, '0');

      if (match.Success && GroupSuccess(1) && GroupSuccess(2) && GroupSuccess(3) && GroupSuccess(4))
      {
        name = $"{GetTriplet(1)}{GetTriplet(2)}{GetTriplet(3)}{GetTriplet(4)}";

        if (GroupSuccess(5))
          name = $"{name}_{match.Groups[5].Value}";
      }

      // Spaces are dropped, then each run of invalid characters becomes one underscore: "My Video:
      // clip" becomes "MyVideo:clip" and then "MyVideo_clip".
      name = string.Join("", name.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
      name = string.Join("_", name.Split(InvalidFileNameChars, StringSplitOptions.RemoveEmptyEntries));
      return name.Trim(' ', '_');
    }

    /// <summary>
    /// Paths must also be rooted and contain a backslash, so "data\out" and "C:out" fail while
    /// "C:\data\out" passes.
    /// </summary>
    internal static bool IsValidName(string name, bool isFile = false)
    {
      if (string.IsNullOrEmpty(name))
        return false;

      var invalidChars = isFile ? InvalidFileNameChars : InvalidFilePathChars;

      if (name.IndexOfAny(invalidChars) != -1)
        return false;

      if (!isFile)
      {
        if (!Path.IsPathRooted(name) || !name.Contains("\\"))
          return false;
      }

      return true;
    }

    /// <summary>
    /// Digits are refused only as the first character, and underscore is not listed: "road_2"
    /// passes, while "2road" and "road 2" fail.
    /// </summary>
    internal static bool IsValidFeatureName(string testName)
    {
      const string prohibited_first = "`~@#$%^&*()-+=|\\,<>?/{}.!'[]:; " + "0123456789";
      const string prohibited_all = "`~@#$%^&*()-+=|\\,<>?/{}.!'[]:; ";

      if (prohibited_first.Contains(testName[0])) return false;
      if (testName.IndexOfAny($"{prohibited_all}".ToArray()) >= 0) return false;
      return true;
    }

    /// <summary>
    /// Blocks until the task completes; any exception, including one wrapped by Wait, returns 0
    /// instead of either code.
    /// </summary>
    public static int StopEditing(Func<Task<bool>> stop, int success, int failure)
    {
      try
      {
        var task = stop();
        task.Wait();
        return task.Result ? success : failure;
      }
      catch { return 0; }
    }

    /// <summary>
    /// The extension comparison means the default empty extension accepts only paths without one,
    /// such as folders and mosaic dataset paths.
    /// </summary>
    private static bool Validate(string path, string typeID, string extension = "")
    {
      try
      {
        if (string.IsNullOrWhiteSpace(path) || string.IsNullOrWhiteSpace(typeID) || !Path.GetExtension(path).Equals(extension, StringComparison.CurrentCultureIgnoreCase))
          return false;

        if (extension.Equals(".lyrx", StringComparison.CurrentCultureIgnoreCase) || extension.Equals(".stylx", StringComparison.CurrentCultureIgnoreCase))
          return File.Exists(path);

        if (extension.Equals(".sde", StringComparison.CurrentCultureIgnoreCase))
        {
          var module = FrameworkApplication.FindModule("esri_geodatabase_module") as IInternalProjectOperationHelper;
          return module != null && module.CanConnectAsGeodatabase(path, false);
        }

        var info = ItemInfoHelper.GetValidatedItemInfoValue(path, "");

        if (info != null && info.Value.typeID.Equals(typeID, StringComparison.CurrentCultureIgnoreCase))
        {
          // Layer and style file IDs never get here because their extensions return earlier;
          // folder and file geodatabase types must also exist on disk.
          switch (info.Value.typeID)
          {
            case TypeID_Folder: return Directory.Exists(path);
            case TypeID_DatabaseFGDB: return Directory.Exists(path);
            case TypeID_MosaicDatasetFGDB: return true;
            case TypeID_MosaicDatasetEGDB: return true;
            default: return false;
          }
        }
      }
      catch (Exception e) { NotifyOnExportPathException(e); }
      return false;
    }

    private const string TypeID_Folder = "folder_general";
    private const string TypeID_LayerFile = "file_lyrx";
    private const string TypeID_StyleFile = "file_stylx";
    private const string TypeID_DatabaseFGDB = "database_fgdb";
    private const string TypeID_DatabaseEGDB = "database_egdb";
    private const string TypeID_MosaicDatasetFGDB = "mosaic_dataset_fgdb";
    private const string TypeID_MosaicDatasetEGDB = "mosaic_dataset_egdb";

    public static bool ValidateFolder(string path) => Validate(path, TypeID_Folder);

    public static bool ValidateLayerFile(string path) => Validate(path, TypeID_LayerFile, ".lyrx");

    public static bool ValidateStyleFile(string path) => Validate(path, TypeID_StyleFile, ".stylx");

    public static bool ValidateGeodatabase(string path) => Validate(path, TypeID_DatabaseFGDB, ".gdb") || Validate(path, TypeID_DatabaseEGDB, ".sde");

    public static bool ValidateMosaicDataset(string path) => Validate(path, TypeID_MosaicDatasetFGDB) || Validate(path, TypeID_MosaicDatasetEGDB);

    /// <summary>
    /// A relative path makes IsFile throw, which is caught, so only absolute paths ending in
    /// lowercase ".ts" pass.
    /// </summary>
    public static bool ValidateOutputVideo(string path)
    {
      try
      {
        return Uri.TryCreate(path, UriKind.RelativeOrAbsolute, out Uri uri) && 
              uri != null &&
              uri.IsFile &&
              Path.GetExtension(uri.OriginalString) == ".ts";
      }
      catch { return false; }
    }

    /// <summary>
    /// With trim set, the format starts at the largest nonzero unit: under a day it becomes
    /// "hh\:mm\:ss\.fff", and under an hour it becomes "mm\:ss\.fff".
    /// </summary>
    public static string GetTimeFormat(TimeSpan time, bool trim = true)
    {
      const string span = @"ddd\.hh\:mm\:ss\.fff";

      string TrimTo(string str, char c)
      {
        string tmp = str;
        int idx = str.IndexOf(c);
        return tmp.Substring(idx, tmp.Length - idx);
      }
      return trim switch
      {
        true => time.Days > 0 ? span : time.Hours > 0 ? TrimTo(span, 'h') : TrimTo(span, 'm'),
        _ => span,
      };
    }

    /// <summary>
    /// ParseExact returns Local kind only when the text carries an offset; Unspecified and Utc
    /// results are returned as parsed.
    /// </summary>
    public static DateTime GetUniversalDateTime(string input)
    {
      var date = DateTime.ParseExact(input, FMVWorkspace.GetDateTimeFormat(), CultureInfo.CurrentCulture);

      if (date.Kind == DateTimeKind.Local)
        date = date.ToUniversalTime();

      return date;
    }

    public static void ValidateTimeInput(System.Windows.Input.TextCompositionEventArgs e)
    {
      // Handled = true suppresses the typed text whenever it contains something other than digits,
      // . - : / or uppercase A, M, P, Z.
      e.Handled = _timeInputRegex.IsMatch(e.Text);
    }

    static readonly Regex _timeInputRegex = new("[^0-9\\.\\-\\:/AMPZ]+", RegexOptions.Compiled);

    private static void NotifyOnExportPathException(string message) =>
      FrameworkApplication.AddNotification(new Notification()
      {
        Message = message,
        Title = ExceptionAndWarningRes.ExportPathError_Title,
        ImageSource = Application.Current.Resources["GenericError32"] as ImageSource
      });

    public static void NotifyOnInvalidCameraTransform() => 
      FrameworkApplication.AddNotification(new Notification()
      {
        Title = ExceptionAndWarningRes.IncompleteMetadata_Title,
        Message = ExceptionAndWarningRes.IncompleteMetadata_Message_MissingMetadata,
        ImageSource = Application.Current.Resources["GenericError32"] as ImageSource
      });

    /// <summary>
    /// Arm order matters: PathTooLongException, FileNotFoundException and
    /// DirectoryNotFoundException derive from IOException and must be matched before it.
    /// Unrecognized exceptions return false without any notification.
    /// </summary>
    public static bool NotifyOnExportPathException(Exception e)
    {
      bool Notify(string message)
      {
        NotifyOnExportPathException(message);
        return true;
      }

      return e switch
      {
        PathTooLongException => Notify(e.Message),
        ArgumentException or NotSupportedException => Notify(ExceptionAndWarningRes.ExportPathError_Message_Invalid),
        FileNotFoundException or DirectoryNotFoundException => Notify(ExceptionAndWarningRes.ExportPathError_Message_NotFound),
        IOException or System.Security.SecurityException or UnauthorizedAccessException => Notify(ExceptionAndWarningRes.ExportPathError_Message_NoAccess),
        _ => false
      };
    }
  }
}
