using System;
using System.IO;
using ArcGIS.Desktop.Core;
using Resources = ArcGIS.Desktop.Internal.Core.Properties.Resources;

namespace ArcGIS.Desktop.Internal.Models.Utilities
{
  public static partial class Util
  {
    private static readonly string[] ToolboxExtensions = { ".atbx", ".tbx", ".pyt" };
    private static readonly string[] GeodatabaseExtensions = { ".gdb", ".geodatabase", ".sde", ".sqlite", ".gpkg" };

    #region Local projects

    public static bool ValidateLocalProjectDefaultFolder(string path, bool isMissing) =>
      ValidateLocalProjectDefaultFolder(path, out _, isMissing);

    /// <summary>A project's home folder: a full path, to a folder that exists unless it is known to be missing.</summary>
    public static bool ValidateLocalProjectDefaultFolder(string path, out string errorMessage, bool isMissing)
    {
      errorMessage = !IsRooted(path) ? Resources.ProjectDefaultItemValidation_DefaultFolder_MustBeRooted
        : !isMissing && !Directory.Exists(path) ? Resources.ProjectDefaultItemValidation_HomeFolder_Invalid
        : null;
      return errorMessage == null;
    }

    public static bool ValidateLocalProjectDefaultGeodatabase(string path, bool allowCreate, bool isMissing) =>
      ValidateLocalProjectDefaultGeodatabase(path, out _, allowCreate, isMissing);

    /// <summary>
    /// A project's default geodatabase: a full path to a geodatabase (file, mobile, SQLite or a
    /// database connection) that exists, unless it is to be created or is known to be missing.
    /// </summary>
    public static bool ValidateLocalProjectDefaultGeodatabase(string path, out string errorMessage, bool allowCreate, bool isMissing)
    {
      errorMessage = !IsRooted(path) ? Resources.ProjectDefaultItemValidation_GDB_MustBeRooted
        : !HasExtension(path, GeodatabaseExtensions) ? Resources.ProjectDefaultItemValidation_GDB_IsInvalid
        : !allowCreate && !isMissing && !Directory.Exists(path) && !File.Exists(path) ? Resources.ProjectDefaultItemValidation_GDB_DoesNotExist
        : null;
      return errorMessage == null;
    }

    public static bool ValidateLocalProjectDefaultToolbox(string path) => ValidateLocalProjectDefaultToolbox(path, out _, false);

    public static bool ValidateLocalProjectDefaultToolbox(string path, bool isMissing) => ValidateLocalProjectDefaultToolbox(path, out _, isMissing);

    /// <summary>A project's default toolbox: a full path to a toolbox (.atbx, .tbx or Python toolbox) that exists unless it is known to be missing.</summary>
    public static bool ValidateLocalProjectDefaultToolbox(string path, out string errorMessage, bool isMissing)
    {
      errorMessage = !IsRooted(path) ? Resources.ProjectDefaultItemValidation_Toolbox_MustBeRooted
        : !HasExtension(path, ToolboxExtensions) ? Resources.ProjectDefaultItemValidation_Toolbox_WrongExtension
        : !isMissing && !File.Exists(path) && !Directory.Exists(path) ? Resources.InvalidDefaultToolbox
        : null;
      return errorMessage == null;
    }

    #endregion

    #region Portal projects

    public static bool ValidatePortalProjectHomeFolder(string path, PortalProjectUsageEnum usage, bool isMissing) =>
      ValidatePortalProjectHomeFolder(path, usage, out _, isMissing);

    /// <summary>
    /// A portal project's home folder: valid for a local project, not in the temporary folder nor
    /// in a cloud drive, and on a network share (UNC path) when the project is used on several
    /// computers or by several people.
    /// </summary>
    public static bool ValidatePortalProjectHomeFolder(string path, PortalProjectUsageEnum usage, out string errorMessage, bool isMissing)
    {
      if (!ValidateLocalProjectDefaultFolder(path, out errorMessage, isMissing))
        return false;
      errorMessage = IsInTempDirectory(path) ? Resources.PortalProjectConfigView_Validation_HomeShouldNotBeTemp
        : IsOneDrivePath(path) ? Resources.PortalProjectConfigView_Validation_HomeFolderPathCannotBeOneDriveOrSharePoint
        : NeedsSharedPath(usage) && !IsUncPath(path) ? Resources.PortalProjectConfigView_Validation_HomeFolderPathIsNotUNC
        : null;
      return errorMessage == null;
    }

    public static bool ValidatePortalProjectDefaultGeodatabase(string path, PortalProjectUsageEnum usage, bool isMissing) =>
      ValidatePortalProjectDefaultGeodatabase(path, usage, out _, isMissing);

    /// <summary>
    /// A portal project's default geodatabase: valid for a local project, not in the temporary
    /// folder nor in a cloud drive; an enterprise geodatabase (a database connection) when the
    /// project is used by several people, else on a network share when it is used on several computers.
    /// </summary>
    public static bool ValidatePortalProjectDefaultGeodatabase(string path, PortalProjectUsageEnum usage, out string errorMessage, bool isMissing)
    {
      if (!ValidateLocalProjectDefaultGeodatabase(path, out errorMessage, false, isMissing))
        return false;
      bool isEnterprise = HasExtension(path, ".sde");
      errorMessage = IsInTempDirectory(path) ? Resources.PortalProjectConfigView_Validation_GeodatabaseShouldNotBeTemp
        : IsOneDrivePath(path) ? Resources.PortalProjectConfigView_Validation_DefaultGDBPathCannotBeOneDriveOrSharePoint
        : usage == PortalProjectUsageEnum.UsedByManyPeople && !isEnterprise ? Resources.PortalProjectConfigView_GeodatabaseValidation_EntGDBMustBeUsed
        : NeedsSharedPath(usage) && !isEnterprise && !IsUncPath(path) ? Resources.PortalProjectConfigView_Validation_DefaultGDBPathIsNotUNC
        : null;
      return errorMessage == null;
    }

    /// <summary>
    /// A portal project's enterprise geodatabase connects with the user's operating system
    /// account; one that connects as a database user gets a warning (the check still passes).
    /// A connection that fails gives its message and does not pass. Any other geodatabase passes.
    /// </summary>
    public static async System.Threading.Tasks.Task<(bool, string)> ValidatePortalProjectDefaultGeodatabaseAuthenticationModeAsync(string path, string progressMessage = null)
    {
      if (string.IsNullOrEmpty(path) || !HasExtension(path, ".sde") || !File.Exists(path))
        return (true, null);
      try
      {
        using var progressSource = new ArcGIS.Desktop.Framework.Threading.Tasks.ProgressorSource(progressMessage ?? string.Empty);
        var mode = await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
        {
          using var geodatabase = new ArcGIS.Core.Data.Geodatabase(new ArcGIS.Core.Data.DatabaseConnectionFile(new Uri(Path.GetFullPath(path))));
          return (geodatabase.GetConnector() as ArcGIS.Core.Data.DatabaseConnectionProperties)?.AuthenticationMode;
        }, progressSource.Progressor);
        return mode == ArcGIS.Core.Data.AuthenticationMode.DBMS ? (true, Resources.PortalProjectConfigView_GDBValidation_DBMSIsWrongAuth) : (true, null);
      }
      catch (Exception e)
      {
        return (false, e.Message);
      }
    }

    public static bool ValidatePortalProjectDefaultToolbox(string path, PortalProjectUsageEnum usage, bool isMissing) =>
      ValidatePortalProjectDefaultToolbox(path, usage, out _, isMissing);

    /// <summary>
    /// A portal project's default toolbox: valid for a local project, an .atbx toolbox, not in the
    /// temporary folder nor in a cloud drive, on a network share when used on several computers or by several people.
    /// </summary>
    public static bool ValidatePortalProjectDefaultToolbox(string path, PortalProjectUsageEnum usage, out string errorMessage, bool isMissing)
    {
      if (!ValidateLocalProjectDefaultToolbox(path, out errorMessage, isMissing))
        return false;
      errorMessage = !HasExtension(path, ".atbx") ? Resources.PortalProjectConfigView_Validation_ToolboxMustBeATBX
        : IsInTempDirectory(path) ? Resources.PortalProjectConfigView_Validation_ToolboxShouldNotBeTemp
        : IsOneDrivePath(path) ? Resources.PortalProjectConfigView_Validation_DefaultToolboxPathCannotBeOneDriveOrSharePoint
        : NeedsSharedPath(usage) && !IsUncPath(path) ? Resources.PortalProjectConfigView_Validation_DefaultToolboxPathIsNotUNC
        : null;
      return errorMessage == null;
    }

    /// <summary>
    /// Why a project name can't be taken (empty, blanks at its ends, a character a file name can't
    /// hold); null when it can.
    /// </summary>
    public static string GetProjectNameValidationError(string name, bool isPortalProject)
    {
      if (string.IsNullOrWhiteSpace(name))
        return Resources.ProjectNameValidationError_EmptyName;
      if (name.Trim().Length != name.Length)
        return Resources.ProjectNameValidationError_LeadingTrailingWhitespace;
      if (!IsValidName(name, true))
        return isPortalProject ? Resources.ProjectNameValidationError_InvalidCharacterPortalProject : Resources.ProjectNameValidationError_InvalidCharacterLocal;
      return null;
    }

    /// <summary>The home folder suits the usage: on a network share when the project is used on several computers or by several people.</summary>
    public static bool IsPortalProjectHomeFolderAppropriateForUsage(string path, PortalProjectUsageEnum usage) =>
      !NeedsSharedPath(usage) || (!string.IsNullOrEmpty(path) && IsUncPath(path));

    /// <summary>The toolbox suits the usage: on a network share when the project is used on several computers or by several people.</summary>
    public static bool IsPortalProjectToolboxPathAppropriateForUsage(string path, PortalProjectUsageEnum usage) =>
      !NeedsSharedPath(usage) || (!string.IsNullOrEmpty(path) && IsUncPath(path));

    /// <summary>The geodatabase's place suits the usage: a database connection or on a network share when the project is shared.</summary>
    public static bool IsPortalProjectGeodatabasePathAppropriateForUsage(string path, PortalProjectUsageEnum usage) =>
      !NeedsSharedPath(usage) || (!string.IsNullOrEmpty(path) && (HasExtension(path, ".sde") || IsUncPath(path)));

    /// <summary>The geodatabase's kind suits the usage: an enterprise geodatabase when the project is used by several people.</summary>
    public static bool IsPortalProjectGeodatabaseTypeAppropriateForUsage(string path, PortalProjectUsageEnum usage) =>
      usage != PortalProjectUsageEnum.UsedByManyPeople || (!string.IsNullOrEmpty(path) && HasExtension(path, ".sde"));

    #endregion

    private static bool NeedsSharedPath(PortalProjectUsageEnum usage) =>
      usage == PortalProjectUsageEnum.UseOnManyComputers || usage == PortalProjectUsageEnum.UsedByManyPeople;

    private static bool IsRooted(string path) => !string.IsNullOrWhiteSpace(path) && Path.IsPathFullyQualified(path);

    private static bool IsUncPath(string path) => path.StartsWith(@"\\", StringComparison.Ordinal) || path.StartsWith("//", StringComparison.Ordinal);

    private static bool HasExtension(string path, params string[] extensions) =>
      Array.Exists(extensions, e => string.Equals(Path.GetExtension(path.TrimEnd('\\', '/')), e, StringComparison.OrdinalIgnoreCase));
  }
}
