/*
 * Helpers for creating and opening projects. Path settings are read with environment variables
 * expanded, and they feed the create-project defaults. Those defaults come from
 * GetFallbackDefaults, which creates the standard Documents\ArcGIS folders and picks a project
 * name not yet taken on disk. Other helpers add and select newly created items in a catalog or
 * browse window, copy directory trees, read a project's save ID from the manifest inside an .aprx
 * archive, and push save-point settings to the project service.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Versioning;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Win32;

namespace ArcGIS.Desktop.Internal.Core.Utilities
{
  public static class ProjectUtil
  {
    /// <summary>
    /// This and the following path properties read a stored setting and expand %VAR% tokens on
    /// every read; null or empty settings are returned unchanged.
    /// </summary>
    internal static string DefaultFolderPath
    {
      get
      {
        var df = ArcGIS.Desktop.Internal.Core.Properties.Settings.Default.DefaultFolder;
        if (!string.IsNullOrEmpty(df))
        {
          df = Environment.ExpandEnvironmentVariables(df);
        }
        return df;
      }
    }
    internal static string DefaultGeodatabasePath
    {
      get
      {
        var df = ArcGIS.Desktop.Internal.Core.Properties.Settings.Default.DefaultGeodatabase;
        if (!string.IsNullOrEmpty(df))
        {
          df = Environment.ExpandEnvironmentVariables(df);
        }
        return df;
      }
    }
    internal static string DefaultToolboxPath
    {
      get
      {
        var df = ArcGIS.Desktop.Internal.Core.Properties.Settings.Default.DefaultToolbox;
        if (!string.IsNullOrEmpty(df))
        {
          df = Environment.ExpandEnvironmentVariables(df);
        }
        return df;
      }
    }

    internal static string PortalProjectOfflineLocationDownloadPath
    {
      get
      {
        var df = ArcGIS.Desktop.Internal.Core.Properties.Settings.Default.PortalProjectOfflineLocationDownloadPath;
        if (!string.IsNullOrEmpty(df))
        {
          df = Environment.ExpandEnvironmentVariables(df);
        }
        return df;
      }
    }

    internal static string PortalProjectHomeFolderCustomPath
    {
      get
      {
        var df = ArcGIS.Desktop.Internal.Core.Properties.Settings.Default.PortalProjectHomeFolderCustomPath;
        if (!string.IsNullOrEmpty(df))
        {
          df = Environment.ExpandEnvironmentVariables(df);
        }
        return df;
      }
    }
    internal static string PortalProjectGeodatabaseCustomPath
    {
      get
      {
        var df = ArcGIS.Desktop.Internal.Core.Properties.Settings.Default.PortalProjectGeodatabaseCustomPath;
        if (!string.IsNullOrEmpty(df))
        {
          df = Environment.ExpandEnvironmentVariables(df);
        }
        return df;
      }
    }
    internal static string PortalProjectToolboxCustomPath
    {
      get
      {
        var df = ArcGIS.Desktop.Internal.Core.Properties.Settings.Default.PortalProjectToolboxCustomPath;
        if (!string.IsNullOrEmpty(df))
        {
          df = Environment.ExpandEnvironmentVariables(df);
        }
        return df;
      }
    }

    /// <summary>
    /// Read by SetSavePointInfo, which also strips a trailing separator from it.
    /// </summary>
    internal static string PortalProjectSavePointsLocation
    {
      get
      {
        var df = ArcGIS.Desktop.Internal.Core.Properties.Settings.Default.PortalProjectSavePointsLocation;
        if (!string.IsNullOrEmpty(df))
        {
          df = Environment.ExpandEnvironmentVariables(df);
        }
        return df;
      }
    }

    /// <summary>
    /// Determines if a string is a URL
    /// </summary>
    /// <param name="uri"></param>
    /// <returns></returns>
    public static bool IsUrl(string uri)
    {
      if (String.IsNullOrWhiteSpace(uri)) return false;
      Uri outUri;
      return Uri.TryCreate(uri, UriKind.Absolute, out outUri)
          && (outUri.Scheme == Uri.UriSchemeHttp || outUri.Scheme == Uri.UriSchemeHttps || outUri.Scheme == Uri.UriSchemeFtp);
    }

    /// <summary>
    /// retrieves the items in a folder
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static IEnumerable<Item> GetFolderItems(string path)
    {
      // Returns null when the path does not resolve to an item, so callers must check before
      // enumerating.
      IItemInternal item = Item.CreateFromPath(path);
      if (item == null)
        return null;
      return item.GetItems(BrowseConcerns.Refresh);
    }

    /// <summary>
    /// Depth-first collection: the parent is added first, then each child. Recursion happens only
    /// for children typed "folder_general", and each of those is added by the recursive call. A
    /// folder whose GetItems result is null or empty adds only itself.
    /// </summary>
    private static void GetFolderItems(IItemInternal parent, List<IItemInternal> items)
    {
      if (parent == null)
        return;
      items.Add(parent);
      IEnumerable<Item> folderItems = parent.GetItems(BrowseConcerns.Refresh);
      // if parent has no sub items then no need to drill down further
      if ((folderItems == null) || !folderItems.Any())
        return;
      foreach (var child in parent.Children)
      {
        if (child.TypeID == "folder_general")
          GetFolderItems((IItemInternal)child, items);
        else
          items.Add((IItemInternal)child);
      }
    }

    /// <summary>
    /// retrieves the defaults used by the Create Project Options
    /// </summary>
    /// <param name="createProjectSettings"></param>
    /// <returns></returns>
    public static ProjectDefaults GetProjectOptionDefaults(CreateProjectSettings createProjectSettings = null)
    {
      // The location comes from the passed settings, else the stored default folder (only when
      // CreateNewDefaultFolder is off and the path is set), else the fallback location. The name
      // and create-folder flag come from the passed settings, else the fallbacks and stored
      // settings.
      var userPath = string.Empty;
      var userName = string.Empty;
      if (createProjectSettings != null)
      {
        userPath = createProjectSettings.LocationPath;
        userName = createProjectSettings.Name;
      }
      // If no seedLocation is supplied, then use the setting that is preserved from the last time the user opened the dialog.
      if (String.IsNullOrEmpty(userPath) && !Settings.Default.CreateNewDefaultFolder && !string.IsNullOrEmpty(DefaultFolderPath))
      {
        userPath = DefaultFolderPath;
      }

      // The passed settings override the stored CreateNewProjectFolder, and the chosen value also
      // decides how GetFallbackDefaults tests names for uniqueness.
      var createFolder = Settings.Default.CreateNewProjectFolder;
      if (createProjectSettings != null)
        createFolder = createProjectSettings.CreateNewProjectFolder;
      var fallbackDefaults = GetFallbackDefaults(userPath, userName, createFolder);

      var defaults = new ProjectDefaults();
      defaults.LocationPath = fallbackDefaults.LocationPath;   //not preserved - as the option can change.
      defaults.TemplatePath = fallbackDefaults.TemplatePath;   //not preserved - as the option can change.
      defaults.CreateFolderName = fallbackDefaults.CreateFolderName;
      defaults.DefaultProjectName = fallbackDefaults.DefaultProjectName;

      defaults.CreateSubfolder = createFolder;

      // if not using a seedLocation
      //  then default to what the project dialog pf pro settings dictate
      //  otherwise - let the user decide the setting.
      if (createProjectSettings == null)
      {
        // Only without passed settings: a false CreateNewFolder setting forces CreateSubfolder to
        // true.
        if (!Settings.Default.CreateNewFolder)
          defaults.CreateSubfolder = true;
      }

      // Folder, geodatabase and toolbox follow one rule. An existing configured path is used and
      // not created only when its CreateNew setting is off and the path is non-empty. Otherwise
      // the fallback name is used with its Create flag set, e.g. "MyProject1.gdb" and
      // "MyProject1.atbx".
      if (!Settings.Default.CreateNewDefaultFolder && !string.IsNullOrEmpty(DefaultFolderPath))
      {
        defaults.DefaultFolderName = DefaultFolderPath;
        defaults.CreateDefaultFolder = false;
      }
      else
      {
        defaults.DefaultFolderName = fallbackDefaults.DefaultFolderName;
        defaults.CreateDefaultFolder = true;
      }

      if (!Settings.Default.CreateNewDefaultFileGeodatabase && !string.IsNullOrEmpty(DefaultGeodatabasePath))
      {
        defaults.DefaultGDBName = DefaultGeodatabasePath;
        defaults.CreateDefaultGDB = false;
      }
      else
      {
        defaults.DefaultGDBName = fallbackDefaults.DefaultGDBName;
        defaults.CreateDefaultGDB = true;
      }

      if (!Settings.Default.CreateNewDefaultToolbox && !string.IsNullOrEmpty(DefaultToolboxPath))
      {
        defaults.DefaultToolboxName = DefaultToolboxPath;
        defaults.CreateDefaultToolbox = false;
      }
      else
      {
        defaults.DefaultToolboxName = fallbackDefaults.DefaultToolboxName;
        defaults.CreateDefaultToolbox = true;
      }
      return defaults;
    }

    /// <summary>
    /// LocalScene maps to Scene and GlobalScene to Globe; any other value gives Untitled.
    /// </summary>
    internal static ProjectTemplate.TemplateType ProjectTemplateType(TemplateType templateType)
    {
      switch (templateType)
      {
        case TemplateType.Catalog: return ProjectTemplate.TemplateType.Catalog;
        case TemplateType.Map: return ProjectTemplate.TemplateType.Map;
        case TemplateType.LocalScene: return ProjectTemplate.TemplateType.Scene;
        case TemplateType.GlobalScene: return ProjectTemplate.TemplateType.Globe;
      }
      return ProjectTemplate.TemplateType.Untitled;
    }

    /// <summary>
    /// Default name used in cases where the seedname is referring to 'Blank Template'
    /// </summary>
    internal static readonly string DefaultSeedName = Resources.Backstage_DefaultSeedName;


    internal static string MakeDefaultProjectPath()
    {
      // Only builds the path; unlike GetFallbackDefaults it does not create the folders.
      var userPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
      // append manager specified path (ex: 'Documents/ArcGIS/Projects/')
      return System.IO.Path.Combine(System.IO.Path.Combine(userPath, "ArcGIS"), "Projects");
    }

    /// <summary>
    /// Returns (location, unique name). projectPath must not be null. GetFallbackDefaults is always
    /// called, so the Documents\ArcGIS folders get created even when a path is supplied.
    /// </summary>
    internal static Tuple<string, string> MakeSafeProjectNameAndLocation(string projectPath, string name)
    {
      ProjectDefaults fallbackDefaults = GetFallbackDefaults("", "", true);

      // If no name is given, use the default project name.
      if (string.IsNullOrWhiteSpace(name))
      {
        name = fallbackDefaults.DefaultProjectName;
      }

      // An empty path falls back to the default location, and uniqueness is then checked there.
      if (projectPath.Length == 0)
      {
        return new Tuple<string, string>(fallbackDefaults.LocationPath, MakeUniqueProjectName(fallbackDefaults.LocationPath, name));
      }

      var friendlyName = name;
      return new Tuple<string, string>(projectPath, MakeUniqueProjectName(projectPath, friendlyName));
    }
    /// <summary>
    /// Strips directory and extension, so "C:\Templates\Roads.aptx" gives "Roads"; an empty name or
    /// the blank-template name becomes DefaultSeedName. seedName must not be null.
    /// </summary>
    internal static string MakeProjectSeedName(string seedName)
    {
      if (seedName.Length > 0)
        seedName = System.IO.Path.GetFileNameWithoutExtension(seedName);
      // The Blank Template is denfault to Project, need to make that happen, otherwise it's a problem with the seedname that does not exist.
      if ((seedName.Length == 0) || (seedName.CompareTo(Resources.Backstage_BlankSeedName) == 0))
        seedName = DefaultSeedName;
      return seedName;
    }

    /// <summary>
    /// Appends a counter with no separator until the candidate is free: "MyProject", "MyProject1",
    /// "MyProject2". With createFolder a folder of that name is checked; otherwise a
    /// "&lt;name&gt;.aprx" file. After 65535 taken candidates the last one is returned regardless.
    /// Nothing is created.
    /// </summary>
    private static string MakeUniqueProjectName(string workingPath, string seedName, bool createFolder = true)
    {
      if (createFolder)
      {
        // Other way, new folder needs to be created if given a path.
        string uniqueName = seedName;
        string uniquePath = System.IO.Path.Combine(workingPath, uniqueName);
        for (int i = 1; i <= UInt16.MaxValue; i++)
        {
          if (!System.IO.Directory.Exists(uniquePath))
            break;
          uniqueName = string.Format("{0}{1}", seedName, i);
          uniquePath = System.IO.Path.Combine(workingPath, uniqueName);
        }
        return uniqueName;
      }
      else
      {
        string uniqueName = seedName;
        string uniquePath = System.IO.Path.Combine(workingPath, uniqueName) + ".aprx";
        for (int i = 1; i <= UInt16.MaxValue; i++)
        {
          if (!System.IO.File.Exists(uniquePath))
            break;
          uniqueName = string.Format("{0}{1}", seedName, i);
          uniquePath = System.IO.Path.Combine(workingPath, uniqueName) + ".aprx";
        }
        return uniqueName;
      }
    }

    /// <summary>
    /// These are the same criteria as described for feature class, tables.
    /// </summary>
    /// <param name="seedName"></param>
    /// <returns></returns>
    private static string MakeSeedNameSuperFriendlyUnicode(string seedName)
    {
      if (seedName.Length == 0)
        return seedName;

      seedName = System.IO.Path.GetFileNameWithoutExtension(seedName);

      // Split then Join turns each invalid file-name character into one underscore, so "a**b"
      // gives "a__b".
      string friendlyName = string.Join("_", seedName.Split(System.IO.Path.GetInvalidFileNameChars()));

      var firstChar = friendlyName.ElementAt(0);

      return friendlyName;
    }

    /// <summary>
    /// A file extension is removed only when the name has exactly one dot. After that, the first
    /// character must be an ASCII letter and later ones ASCII letters or digits; anything else
    /// becomes "_". "2019 roads.shp" becomes "2019 roads" and then "_019_roads"; "a.b.c" keeps its
    /// dots as "a_b_c".
    /// </summary>
    private static string MakeSeedNameSuperFriendly(string seedName)
    {
      var seedNameLen = seedName.Length;
      if (seedNameLen <= 0)
        return seedName;

      var dotIndex = -1;
      var seedNameHasFileExtension = false;
      dotIndex = seedName.IndexOf('.', 0);
      if (((dotIndex >= 0) && (dotIndex < seedNameLen)) && (seedName.IndexOf('.', dotIndex + 1) == -1))
        seedNameHasFileExtension = true;

      if (seedNameHasFileExtension)
        seedName = seedName.Substring(0, dotIndex);

      string friendlyName = "";
      seedNameLen = seedName.Length;
      for (int index = 0; index < seedNameLen; ++index)
      {
        int ascIIseedName = seedName.ElementAt(index);
        if (index == 0)
        {
          if (!((ascIIseedName >= 65 && ascIIseedName <= 90) || (ascIIseedName >= 97 && ascIIseedName <= 122)))
          {
            friendlyName += "_";
            continue;
          }
          else
            friendlyName += (char)ascIIseedName;
        }
        else
        {
          if (!((ascIIseedName >= 48 && ascIIseedName <= 57) || (ascIIseedName >= 65 && ascIIseedName <= 90) || (ascIIseedName >= 97 && ascIIseedName <= 122)))
          {
            friendlyName += "_";
            continue;
          }
          else
            friendlyName += (char)ascIIseedName;
        }
      }
      return friendlyName;

    }

    /// <summary>
    /// Builds Documents\ArcGIS\Projects and ProjectTemplates and creates them if missing. The
    /// location is replaced by path only when that directory exists. Any failure is swallowed,
    /// leaving the paths as far as they were computed.
    /// </summary>
    private static ProjectDefaults GetFallbackDefaults(string path, string seedName, bool createFolder)
    {
      var fallBackDefaults = new ProjectDefaults();

      // default to My Documents/ArcGIS/Projects, create if needed.
      string myTopProjectPath = string.Empty;
      string myProjectTemplatePath = string.Empty;
      try
      {

        var userPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        var manufacturerPath = System.IO.Path.Combine(userPath, "ArcGIS");
        myTopProjectPath = System.IO.Path.Combine(manufacturerPath, "Projects");


        myProjectTemplatePath = System.IO.Path.Combine(manufacturerPath, "ProjectTemplates");
        if (!Directory.Exists(myProjectTemplatePath))
          Directory.CreateDirectory(myProjectTemplatePath);
        if (!Directory.Exists(myTopProjectPath))
          Directory.CreateDirectory(myTopProjectPath);

        // if the seedFolderPath is defined and exists then use it as initial
        if (Directory.Exists(path))
        {
          myTopProjectPath = path;
        }
      }
      catch
      {
      }

      // Blank names resolve before the uniqueness check, so the default name itself gets the
      // numeric suffix when taken.
      if ((string.IsNullOrEmpty(seedName)) || (seedName.CompareTo(Resources.Backstage_BlankSeedName) == 0))
        seedName = DefaultSeedName;

      string seedName1 = seedName;
      seedName1 = MakeUniqueProjectName(myTopProjectPath, seedName1, createFolder);

      // Folder name and project name are the same unique name, and the geodatabase and toolbox
      // names derive from it.
      fallBackDefaults.CreateFolderName = seedName1;
      fallBackDefaults.LocationPath = myTopProjectPath;
      fallBackDefaults.TemplatePath = myProjectTemplatePath;
      fallBackDefaults.DefaultProjectName = seedName1;
      fallBackDefaults.DefaultGDBName = seedName1 + ".gdb";
      fallBackDefaults.DefaultToolboxName = seedName1 + ".atbx";
      return fallBackDefaults;

    }

    #region browse dialog refresh support

    /// <summary>
    /// Selects the new item inside the folder container and then starts an in-place rename of the
    /// selection.
    /// </summary>
    public static async Task SelectFolderItemAsync(Item newItem, ArcGIS.Desktop.Core.IProjectWindow projectWindow)
    {
      // clear the current selection
      await projectWindow.SelectItemAsync(newItem, true, false, ItemCacheFactory.Current.FolderContainer as Item);  //Bug-000098196
      projectWindow.RenameSelectedItem();
    }

    public static bool IsTypeValidInBrowseDialog(string typeID)
    {
      // respect the filter if we are in a Browse dialog
      BrowseDialogVM vm = ArcGIS.Desktop.Core.Project.GetActiveCatalogWindow() as BrowseDialogVM;
      // True outside a browse dialog, when the dialog has no filter, or when the filter accepts
      // the type.
      return (vm == null || (vm.ActiveFilter == null) || vm.ActiveFilter.CanSelect(typeID));
    }

    public static async Task AddAndSelectNewFolderItemAsync(Item newItem, Item parentItem, ArcGIS.Desktop.Core.IProjectWindow projectWindow)
    {
      // find the parent in the cache
      var parentItems = ItemCacheFactory.Current.GetGraphItems(parentItem);
      // Only the first cached graph item for the parent is used; if the parent is not in the
      // cache, nothing happens and no event is published.
      if ((parentItems != null) && (parentItems.Count >= 1))
      {
        GraphItem first = parentItems[0];
        // if the parent hasn't been populated, then doing that will add the new item and we're done
        if (!first.IsLoaded)
        {
          await first.InitializeAsync(null);
        }
        else
        {
          // add the new item to the parent
          var newItems = new List<Item>();
          newItems.Add(newItem);
          // Add it to the end by setting refresh to false
          parentItem.AddRangeToChildren(newItems, false);
        }

        // publish project change event
        ProjectItemsChangedEvent.Publish(new ProjectItemsChangedEventArgs(NotifyCollectionChangedAction.Add, newItem, true));

        // work out which container for UI and setting isNew 
        IProjectItemContainer container = ItemCacheFactory.GetContainer(first);
        // The folder container is the fallback when the graph item has no container of its own.
        if (container == null)
          container = ItemCacheFactory.Current.FolderContainer;

        // respect the filter if we are in a Browse dialog
        bool canSelect = true;
        BrowseDialogVM vm = projectWindow as BrowseDialogVM;
        if (vm != null && (vm.ActiveFilter != null))
          canSelect = vm.ActiveFilter.CanSelect(newItem.TypeID);

        if (canSelect)
        {
          // select it and show
          await projectWindow.SelectItemAsync(newItem, true, true, container as Item);
          var selItems = projectWindow.SelectedItems;
          // The rename starts only if the selection is exactly the new item, so a failed or
          // partial selection does not rename something else.
          if ((selItems.Count() == 1) && (selItems.FirstOrDefault() == newItem))
            projectWindow.RenameSelectedItem();
        }
      }
    }
    #endregion browse dialog refresh support

    /// <summary>
    /// Copy files and subdirectories to another directory.
    /// </summary>
    /// <param name="sourceDirectory">The source directory.</param>
    /// <param name="targetDirectory">The target directory.</param>
    public static void CopyDirectory(string sourceDirectory, string targetDirectory)
    {
      // Merges into the target; existing files with the same names are overwritten.
      DirectoryInfo diSource = new DirectoryInfo(sourceDirectory);
      DirectoryInfo diTarget = new DirectoryInfo(targetDirectory);

      CopyAll(diSource, diTarget);
    }

    private static void CopyAll(DirectoryInfo source, DirectoryInfo target)
    {
      // CreateDirectory does nothing if the folder exists, so repeated copies into the same target
      // work.
      Directory.CreateDirectory(target.FullName);

      // Copy each file into the new directory.
      foreach (FileInfo fi in source.GetFiles())
      {
        Console.WriteLine(@"Copying {0}\{1}", target.FullName, fi.Name);
        fi.CopyTo(Path.Combine(target.FullName, fi.Name), true);
      }

      // Copy each subdirectory using recursion.
      foreach (DirectoryInfo diSourceSubDir in source.GetDirectories())
      {
        // GetDirectories runs after the target is created, so a target inside the source would
        // show up here. This check skips it, so the copy is not copied into itself.
        if (target.FullName != diSourceSubDir.FullName)
        {
          DirectoryInfo nextTargetSubDir =
          target.CreateSubdirectory(diSourceSubDir.Name);
          CopyAll(diSourceSubDir, nextTargetSubDir);
        }
      }
    }

    /// <summary>
    /// Determines if the project file is a Portal project to get the project id from basemanifest.json
    /// </summary>
    /// <param name="projectPhysicalPath"></param>
    /// <returns></returns>
    public static string GetProjectSaveID(string projectPhysicalPath)
    {
      // Returns the raw JSON text of the "id" in the last "history" entry of basemanifest.json. A
      // string id keeps its quotes, so abc comes back as "abc". Non-.aprx paths and every failure,
      // including a missing manifest, empty history or missing property, give an empty string.
      string projectName = projectPhysicalPath;
      string saveID = string.Empty;
      try
      {
        if (Path.HasExtension(projectPhysicalPath) && Path.GetExtension(projectPhysicalPath).ToLowerInvariant() == ".aprx")
        {
          string tempFile = null;
          try
          {
            projectName = Path.GetFileNameWithoutExtension(projectPhysicalPath);

            // get a temporary directory
            tempFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

            // copy the file to it
            File.Copy(projectPhysicalPath, tempFile, true);

            using (ZipArchive archive = ZipFile.OpenRead(tempFile))
            {
              var entry = archive.GetEntry("basemanifest.json");
              if (entry != null)
              {
                using (StreamReader reader = new StreamReader(entry.Open()))
                {
                  var s = reader.ReadToEnd();
                  var jDoc = JsonDocument.Parse(s);
                  try
                  {
                    JsonElement jRoot = jDoc.RootElement;
                    JsonElement propHistory = jRoot.GetProperty("history");
                    var lastHistoryEntry = propHistory.EnumerateArray().LastOrDefault();
                    JsonElement propId = lastHistoryEntry.GetProperty("id");
                    saveID = propId.GetRawText();
                  }
                  finally
                  {
                    jDoc?.Dispose();
                  }
                };
              }
            }

          }
          catch (UnauthorizedAccessException)
          {
            return string.Empty;
          }
          catch (Exception)
          {
            return string.Empty;
          }
          finally
          {
            // cleanup the temp file
            if (tempFile != null && File.Exists(tempFile))
            {
              // Attributes are reset before deleting, so a read-only attribute copied from the
              // source file does not block the delete.
              File.SetAttributes(tempFile, FileAttributes.Normal);
              File.Delete(tempFile);
            }
          }
        }
      }
      catch (Exception ex)
      {}
      return saveID;
    }

    /// <summary>
    /// Sets the save point save project limit and location
    /// </summary>
    public static void SetSavePointInfo()
    {
      // The save limit is passed straight from settings; the location follows with a trailing
      // separator removed, so "C:\savepoints\" becomes "C:\savepoints".
      ArcGIS.Desktop.Core.CoreModule.ProjectService.SetDefaultSaveProjectLimit(ArcGIS.Desktop.Internal.Core.Properties.Settings.Default.SaveProProjectLimit);
      string savePointLocation = string.Empty;
      try
      {
        savePointLocation = PortalProjectSavePointsLocation;
        if (savePointLocation.EndsWith(Path.DirectorySeparatorChar))
          savePointLocation = Path.GetDirectoryName(PortalProjectSavePointsLocation);
      }
      catch
      {
      }
      ArcGIS.Desktop.Core.CoreModule.ProjectService.SetSavePointLocation(savePointLocation);
    }
  }
}
