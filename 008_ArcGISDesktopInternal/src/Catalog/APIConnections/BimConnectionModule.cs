/*
 * Connects catalog items to BIM 360 cloud storage and upgrades local Revit BIM files. Upgrade
 * commands take the context-menu items, keep the `.rvt` BIM file workspaces that are not already
 * being upgraded, and run each upgrade through the data sources file service on a background task,
 * publishing start and end events around it. Cloud operations read the `.asfm` manifest next to an
 * item to get its project and item ids. They query metadata through `Bim360` after sign-in,
 * download or upload through the Forge connection service, and then rewrite the manifest. Results
 * reach the user as toast notifications paired with notification-manager entries, and services and
 * cloud objects are looked up lazily and cached in static fields.
 */
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.BimCloudConnections;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Operations;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.ForgeConnectionServiceContract;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Catalog.APIConnections
{
  /// <summary>
  /// Instances come through `Current`, which finds the module by its id, because the constructor is
  /// private; the module also implements the internal mapping interface for BIM connections.
  /// </summary>
  public class BimConnectionModule : Module, ArcGIS.Desktop.Internal.Mapping.IInternalBimConnectionModule
  {
    #region Private Fields

    private static BimConnectionModule _this;
    /// <summary>
    /// `??=` stores the lookup result, so a null lookup or a module of another type leaves the
    /// field null and the lookup is repeated on the next access.
    /// </summary>
    public static BimConnectionModule Current => _this ??= FrameworkApplication.FindModule("esri_bim_module") as BimConnectionModule;

    private static Bim360Cloud _bim360;
    /// <summary>
    /// The `as` cast gives null when the cloud returned for BIM360 is not a `Bim360Cloud`; callers
    /// below invoke `SignInAsync` on this property without a null check.
    /// </summary>
    public static Bim360Cloud Bim360 => _bim360 ??= ArcGIS.Desktop.Catalog.BimCloudConnections.BimCloudManager.Current.GetBimCloud(ArcGIS.Desktop.Catalog.BimCloudConnections.BimCloudManager.BimCloudType.BIM360) as Bim360Cloud;

    private static IItemInfoService _itemInfoService;
    public static IItemInfoService ItemInfoService => _itemInfoService ??= ServiceManager.Find<IItemInfoService>();

    private static IForgeConnectionService _forgeConnectionService;
    internal static IForgeConnectionService ForgeConnectionService => _forgeConnectionService ??= ServiceManager.Find<IForgeConnectionService>();

    /// <summary>
    /// Unlike the other accessors this one is not cached, so every access repeats the module
    /// lookup.
    /// </summary>
    internal static IInternalCoreModule InternalCoreModule => (FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule);

    private static IDataSourcesFileService _dataSourcesFileService;
    internal static IDataSourcesFileService DataSourcesFileService
    {
      get
      {
        // Same lazy caching as the `??=` accessors: a null result is stored and the service lookup
        // is retried on the next access.
        var dataSourcesFileService = _dataSourcesFileService ?? ServiceManager.Find<IDataSourcesFileService>();
        _dataSourcesFileService = dataSourcesFileService;
        return dataSourcesFileService;
      }
    }
    
    /// <summary>
    /// Records the `ItemInfoValue` of each item whose upgrade is running, so the same item cannot
    /// be started twice and the command disables for it. Every access locks on the set itself
    /// because upgrades run on background threads.
    /// </summary>
    private readonly HashSet<ItemInfoValue> _bimFileUpgradeInProgress = new HashSet<ItemInfoValue>();

    #endregion Private Fields

    private BimConnectionModule() : base()
    {
    }

    #region Module Overrides

    /// <summary>
    /// Returning true lets the framework unload this module whenever it chooses.
    /// </summary>
    protected override bool CanUnload()
    {
      return true;
    }

    #endregion Module Overrides

    #region BIM File Upgrade Methods

    /// <summary>
    /// True when at least one context-menu item passes `CanUpgradeFileIternal`; a null item list or
    /// an empty one gives false.
    /// </summary>
    internal bool CanUpgradeFile
    {
      get
      {
        var items = GetItems();
        if (items == null)
          return false;

        return items.Any(CanUpgradeFileIternal);
      }
    }

    /// <summary>
    /// An item qualifies only with type id `bimfile_workspace`, no upgrade in progress, and a
    /// catalog path ending in `.rvt`. The suffix check is case-sensitive, so `model.RVT` does not
    /// qualify.
    /// </summary>
    internal bool CanUpgradeFileIternal(Item item)
    {
      lock (_bimFileUpgradeInProgress)
        return item.TypeID == "bimfile_workspace" && !_bimFileUpgradeInProgress.Contains(item.ItemInfoValue) && item.ItemInfoValue.catalogPath.EndsWith(".rvt");
    }

    /// <summary>
    /// Re-checks the command state and re-reads the context items before starting, so a call made
    /// after the selection changed does nothing when nothing qualifies.
    /// </summary>
    internal void UpgradeFile()
    {
      if (!CanUpgradeFile)
        return;

      var items = GetItems();
      if (items == null)
        return;

      UpgradeFileInternal(items);
    }

    /// <summary>
    /// Each non-null item starts its own background upgrade; the returned tasks are not awaited, so
    /// the upgrades of several items overlap.
    /// </summary>
    internal void UpgradeFileInternal(IEnumerable<Item> items)
    {
      if (items == null)
        return;

      foreach (var item in items)
      {
        if (item != null)
          UpgradeFileInternal(item);
      }
    }

    /// <summary>
    /// Returns an already completed task for a null or non-qualifying item; otherwise the returned
    /// task completes when the background upgrade and its notifications are done.
    /// </summary>
    internal Task UpgradeFileInternal(Item item)
    {
      if (item == null)
        return Task.CompletedTask;
      if (!CanUpgradeFileIternal(item))
        return Task.CompletedTask;

      return BackgroundTask.Run(() =>
      {
        // When the service cannot be found the task ends silently and no start or end event is
        // published.
        if (DataSourcesFileService == null)
          return;

        // The start event carries true and the `finally` block publishes the matching false, so
        // listeners see an end for every start even when the upgrade throws.
        BimFileUpgradedEvent.Publish(new BimFileUpgradedEventArgs(item, true));
        try
        {
          lock (_bimFileUpgradeInProgress)
            _bimFileUpgradeInProgress.Add(item.ItemInfoValue);
          var itemInfoValue = item.ItemInfoValue;
          // The service receives a local copy of the item info by reference; the item itself is
          // not reassigned afterwards.
          DataSourcesFileService.UpgradeFile(ref itemInfoValue);
          NotifyItemUpgradeSucceeded(item.Name, string.Format(Properties.Resources.BimFileUpgradeSuceeded, item.Name));
        }
        catch (NotSupportedException)
        {
          NotifyItemUpgradeFailed(item.Name, Properties.Resources.BimFileUpgradeNotSupported);
        }
        catch (COMException e)
        {
          // This one specific COM error code is reported as the file already being at the latest
          // version, using the success notification; any other COM error is reported as a failure.
          if (e.ErrorCode == -2147467260)
          {
            NotifyItemUpgradeSucceeded(item.Name, string.Format(Properties.Resources.BimFileUpgradeLatestVersion, item.Name));
          }
          else
          {
            NotifyItemUpgradeFailed(item.Name, Properties.Resources.BimFileUpgradeFailed);
          }
        }
        finally
        {
          // Removal happens in `finally`, so the item becomes upgradable again after a failure as
          // well as after a success.
          lock (_bimFileUpgradeInProgress)
            _bimFileUpgradeInProgress.Remove(item.ItemInfoValue);
          BimFileUpgradedEvent.Publish(new BimFileUpgradedEventArgs(item, false));
        }
      }, BackgroundProgressor.None, TaskContinuationOptions.None);
    }

    /// <summary>
    /// Reloads only items whose type id starts with `bimfile`; the reload runs on the queued worker
    /// thread, and any exception is turned into a false result.
    /// </summary>
    internal Task<bool> ReloadFileInternal(Item item)
    {
      if (item == null || !item.ItemInfoValue.typeID.StartsWith("bimfile"))
        return Task.FromResult(false);

      return QueuedTask.Run(() =>
      {
        try
        {
          var itemInfoValue = item.ItemInfoValue;
          DataSourcesFileService.ReloadFile(ref itemInfoValue);
          return true;
        }
        catch
        {
          return false;
        }
      });
    }

    #endregion BIM File Upgrade Methods

    #region BIM360 Methods

    /// <summary>
    /// Signs in first, then checks the selected item against its cloud source and reports the
    /// outcome as a notification; a `Failed` result produces no message.
    /// </summary>
    internal async Task GetStatus()
    {
      if (!await Bim360.SignInAsync())
        return;

      var item = GetItem();
      if (item is null)
        return;
      var result = await GetStatusInternal(item);

      switch (result)
      {
        case GetStatusResult.Failed:
          return;

        case GetStatusResult.SourceDeleted:
          NotifyItemDeleted(item.Path);
          break;

        case GetStatusResult.DifferentVersion:
          NotifyHaveNewVersion(item.Name);
          break;

        case GetStatusResult.SameVersion:
          NotifyHaveLatest(item.Name);
          break;

        // Reached only by a `GetStatusResult` value this switch does not name.
        default: throw new IndexOutOfRangeException("result was out of range");
      }
    }

    /// <summary>
    /// A missing or unreadable manifest leaves both ids null, which `GetSourceDeleted` treats as
    /// deleted, so such an item reports `SourceDeleted` rather than `Failed`.
    /// </summary>
    internal async Task<GetStatusResult> GetStatusInternal(Item item)
    {
      if (item is null)
        return GetStatusResult.Failed;
      var itemManifest = GetCloudItem(item);
      if (await GetSourceDeleted(itemManifest?.projectId, itemManifest?.itemId))
      {
        return GetStatusResult.SourceDeleted;
      }
      else
      {
        var version = await GetSourceVersion(itemManifest?.projectId, itemManifest?.itemId);

        // Versions are compared as strings: manifest `"3"` against cloud `"3"` gives
        // `SameVersion`, and any other pair, including an empty cloud version, gives
        // `DifferentVersion`.
        return itemManifest?.version == version ? GetStatusResult.SameVersion : GetStatusResult.DifferentVersion;
      }
    }

    /// <summary>
    /// Needs the core module, a successful sign-in and a non-null item, otherwise it returns false
    /// with no notification. `GetLatestInternal` repeats the same checks, including the sign-in.
    /// </summary>
    public async Task<bool> GetLatest(Item projectItem)
    {
      if (!(InternalCoreModule is null) && (await Bim360.SignInAsync()) && !(projectItem is null))
      {
        var result = await GetLatestInternal(projectItem);
        switch (result)
        {
          case GetLatestResult.Failed:
            NotifyUpdateFailed(projectItem.Name);
            return false;

          case GetLatestResult.Succeeded:
            NotifyUpdateSucceeded(projectItem.Name);
            return true;

          case GetLatestResult.SourceDeleted:
            NotifyItemDeleted(projectItem.Name);
            return false;

          default: throw new IndexOutOfRangeException("result was out of range");
        }
      }
      return false;
    }

    /// <summary>
    /// A `Failed` result returns false without a notification here, because per-file upload
    /// outcomes are already reported by the upload step itself.
    /// </summary>
    public async Task<bool> UploadSupportFilesAsync(Item projectItem)
    {
      if (!(InternalCoreModule is null) && (await Bim360.SignInAsync()) && !(projectItem is null))
      {
        var result = await UploadSupportFilesInternal(projectItem);
        switch (result)
        {
          case UploadSupportFilesResult.Failed:
            return false;

          case UploadSupportFilesResult.Succeeded:
            return true;

          case UploadSupportFilesResult.SourceDeleted:
            NotifyItemDeleted(projectItem.Name);
            return false;

          default: throw new IndexOutOfRangeException("result was out of range");
        }
      }
      return false;
    }

    /// <summary>
    /// Returns `SourceDeleted` before any download when the cloud item is gone or cannot be
    /// resolved; otherwise success depends on replacing the local file.
    /// </summary>
    internal async Task<GetLatestResult> GetLatestInternal(Item projectItem)
    {
      if (InternalCoreModule is null || !await Bim360.SignInAsync() || projectItem is null)
        return GetLatestResult.Failed;

      var manifest = GetCloudItem(projectItem);
      if (await GetSourceDeleted(manifest?.projectId, manifest?.itemId))
      {
        return GetLatestResult.SourceDeleted;
      }
      else
        return await GetLatestBim360File(projectItem, manifest) ? GetLatestResult.Succeeded : GetLatestResult.Failed;
    }

    /// <summary>
    /// Follows the same steps as `GetLatestInternal`, but uploads local support files instead of
    /// downloading the main file.
    /// </summary>
    internal async Task<UploadSupportFilesResult> UploadSupportFilesInternal(Item projectItem)
    {
      if (InternalCoreModule is null || !await Bim360.SignInAsync() || projectItem is null)
        return UploadSupportFilesResult.Failed;

      var manifest = GetCloudItem(projectItem);
      if (await GetSourceDeleted(manifest?.projectId, manifest?.itemId))
      {
        return UploadSupportFilesResult.SourceDeleted;
      }
      else
        return await UploadBim360SupportFiles(projectItem, manifest) ? UploadSupportFilesResult.Succeeded : UploadSupportFilesResult.Failed;
    }

    /// <summary>
    /// Downloads the context item into the project home folder; the `ItemInfoValue` returned by the
    /// download is not used here.
    /// </summary>
    internal async Task SaveToProjectDirectory()
    {
      if (InternalCoreModule is null)
        return;

      Item activeItem = InternalCoreModule.GetContextItem();
      if (activeItem is null)
        return;

      ItemInfoValue iiv = activeItem.ItemInfoValue;

      await DownloadBim360Item(iiv);
    }

    /// <summary>
    /// Property names and values are parallel lists joined by the delimiter. Names
    /// `"projectId|itemId"` with values `"p1|i1"` return `"i1"` for `"itemId"`. If the two lists
    /// differ in length, for example because a value contains the delimiter, the result is empty. A
    /// missing name or any empty input also gives empty.
    /// </summary>
    internal static string GetProperty(string propertyName, ItemInfoValue iiv, char delimiter = '|')
    {
      if (string.IsNullOrEmpty(propertyName))
        return string.Empty;

      if (string.IsNullOrEmpty(iiv.propertyNames))
        return string.Empty;

      if (string.IsNullOrEmpty(iiv.propertyValues))
        return string.Empty;

      var propNames = iiv.propertyNames.Split(delimiter).ToList();
      var propValues = iiv.propertyValues.Split(delimiter).ToList();

      if (propNames.Count != propValues.Count)
        return string.Empty;

      // `IndexOf` returns the first match, so a duplicated property name always resolves to its
      // first value.
      var p = propNames.IndexOf(propertyName);
      if (p < 0)
        return string.Empty;

      return propValues[p];
    }

    /// <summary>
    /// Writes the manifest JSON held in the context item's `manifest` property to the project home
    /// folder as `&lt;name&gt;.asfm` and notifies the user; nothing is written when the home folder
    /// is missing or the property is empty or unparsable.
    /// </summary>
    internal void SaveItemManifest()
    {
      if (InternalCoreModule is null)
        return;

      Item activeItem = InternalCoreModule.GetContextItem();
      if (activeItem is null)
        return;

      ItemInfoValue iiv = activeItem.ItemInfoValue;

      string workingPath = ArcGIS.Desktop.Core.CoreModule.CurrentProject.HomeFolderPath;
      if (string.IsNullOrWhiteSpace(workingPath) || !Directory.Exists(workingPath))
        return;

      var manifestJson = GetProperty("manifest", iiv);
      if (!string.IsNullOrWhiteSpace(manifestJson))
      {
        var manifest = Bim360CloudFileItem.FromJson(manifestJson);
        if (manifest != null)
          WriteManifestFile(iiv.name, manifest, workingPath, true);
      }
    }

    internal void AddNewBIMConnection()
    {
      // Opens the BIM management dialog with no preset values.
      DialogManager.ShowDialog(new BimManagementDialogViewModel(null, null), null, null);
    }

    /// <summary>
    /// Allowed only while a project is open and the project has no BIM 360 connection item yet,
    /// which keeps each project to at most one such connection.
    /// </summary>
    internal static bool CanAddNewBIMConnection
    {
      get
      {
        if (ArcGIS.Desktop.Core.Project.Current is null)
          return false;

        return !ArcGIS.Desktop.Core.Project.Current.GetItems<Bim360ConnectionProjectItem>().Any();
      }
    }

    internal bool CanSignIn
    {
      get
      {
        Bim360ConnectionProjectItem item = GetItem() as Bim360ConnectionProjectItem;

        // With no connection item selected, `item?.IsInvalid != true` is true but
        // `item?.IsConnected == false` compares null with false and is false, so the property is
        // false; it is true only for a valid, disconnected connection item.
        return item?.IsInvalid != true && item?.IsConnected == false;
      }
    }

    internal void SignIn()
    {
      Bim360ConnectionProjectItem item = GetItem() as Bim360ConnectionProjectItem;
      // Authentication is begun before `Repair` is called with the item's own path.
      item?.BeginAuth();
      item?.Repair(item.Path);
    }

    internal bool CanSignOut
    {
      get
      {
        // The comparison with true makes a missing or non-connection selection count as not signed
        // in.
        return (GetItem() as Bim360ConnectionProjectItem)?.IsConnected == true;
      }
    }

    internal void SignOut()
    {
      (GetItem() as Bim360ConnectionProjectItem)?.EndAuth();
    }

    /// <summary>
    /// The manifest sits beside the item with the extension replaced, so `C:\p\model.rvt` maps to
    /// `C:\p\model.asfm`.
    /// </summary>
    public string GetManifestPath(ItemInfoValue iiv)
    {
      return GetManifestPath(iiv.catalogPath);
    }

    public string GetManifestPath(string itemPath)
    {
      return Path.ChangeExtension(itemPath, ".asfm");
    }

    /// <summary>
    /// For each generic support extension it checks three places in order: a file with the item's
    /// name and that extension, `esri_cad` plus the extension in the same folder, and any file in
    /// that folder with the extension's universal form. The first hit returns true.
    /// </summary>
    public bool CanUploadLocalSupportFiles(Item item)
    {
      var rootPath = Path.GetDirectoryName(item.Path);
      var manifest = GetCloudItem(item);

      foreach (var ext in Bim360CloudFileItem.GenericSupportFileExtensions)
      {
        if (File.Exists(Path.ChangeExtension(item.Path, ext)))
          return true;

        if (File.Exists(Path.Combine(rootPath, string.Concat("esri_cad", ext))))
          return true;

        var univExt = Bim360CloudFileItem.GetUniversalExtension(ext);
        if (!string.IsNullOrEmpty(univExt) && !string.IsNullOrEmpty(Directory.GetFiles(rootPath, string.Concat("*", univExt), SearchOption.TopDirectoryOnly).FirstOrDefault()))
          return true;
      }

      return false;
    }

    /// <summary>
    /// Downloads the main file to the temp folder under the item's name, swaps it into place with a
    /// backup, refreshes the manifest version, downloads each listed support file, then rewrites
    /// the manifest and reloads the item.
    /// </summary>
    private async Task<bool> GetLatestBim360File(Item item, Bim360CloudFileItem itemManifest)
    {
      if (item == null || itemManifest == null)
        return false;

      using (var progressorSource = new CancelableProgressorSource(Properties.Resources.DownloadingMessage, string.Empty, false))
      {
        string tempFilePath = Path.Combine(Path.GetTempPath(), item.Name);

        // Runs on the queued worker thread under the progressor; a false download result or any
        // exception gives null, which makes the method return false before the local file is
        // touched.
        var downloadItem = await QueuedTask.Run<ItemInfoValue?>(() =>
            {
              try
              {
                if (!ForgeConnectionService.DownloadItem(itemManifest.projectId, itemManifest.itemId, tempFilePath))
                  return null;
              }
              catch
              {
                return null;
              }

              return ItemInfoHelper.GetItemInfoValue(tempFilePath, string.Empty);
            }, progressorSource.Progressor);

        if (downloadItem == null)
          return false;

        // An existing old file is copied to a temporary backup and deleted before the copy; if
        // the copy then fails the backup is put back and false is returned.
        var backupPath = File.Exists(item.Path) ? Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + Path.GetExtension(item.Path)) : null;
        try
        {
          // The backup copy must succeed before the old file is deleted; if it throws, the method
          // stops with the original still in place.
          if (backupPath != null)
            File.Copy(item.Path, backupPath, true);
        }
        catch
        {
          return false;
        }
        // The copy is attempted only after the delete succeeds; a failed delete or copy leads into
        // the restore branch below.
        var copyWork = await ProjectOperationHelpers.DeleteFile(item.Path);
        if (copyWork)
          copyWork = await ProjectOperationHelpers.CopyFile(downloadItem.GetValueOrDefault(), item.ItemInfoValue);
        if (!copyWork)
        {
          try
          {
            if (backupPath != null)
            {
              File.Copy(backupPath, item.Path, true);
              File.Delete(backupPath);
            }
          }
          catch { }
          return false;
        }
        // After a successful copy the backup is no longer needed; errors while deleting it are
        // ignored so they cannot turn a completed update into a failure.
        try
        {
          if (backupPath != null)
            File.Delete(backupPath);
        }
        catch { }

        // Records the cloud version of the file just downloaded, or an empty string when the
        // metadata cannot be read.
        itemManifest.version = await GetSourceVersion(itemManifest.projectId, itemManifest.itemId);

        var workingDir = Path.GetDirectoryName(item.Path);
        var itemFileName = Path.GetFileNameWithoutExtension(item.Path);
        foreach (var supportFile in itemManifest.supportFiles ?? Enumerable.Empty<Bim360AuxFile>())
        {
          // Cloud `.uprj` and `.uwld3` names map to local `.prj` and `.wld3`, so `site.uprj` for
          // item `model.rvt` is saved as `model.prj`.
          var ext = Path.GetExtension(supportFile.fileName);
          if (ext.Equals(".uprj", StringComparison.CurrentCultureIgnoreCase))
            ext = ".prj";
          else if (ext.Equals(".uwld3", StringComparison.CurrentCultureIgnoreCase))
            ext = ".wld3";
          // Civil surface support files keep their cloud file name; every other support file is
          // renamed to the item's root name plus its extension.
          var supportName = Bim360CloudFileItem.CivilSurfaceSupportFileExtensions.Any(supportFile.fileName.EndsWith) ? supportFile.fileName : string.Concat(itemFileName, ext);
          try
          {
            // `CombineInFolder` returns null for a name that resolves outside the item's folder,
            // and that case is reported as a failed update.
            var supportPath = CombineInFolder(workingDir, supportName);
            if (supportPath != null && ForgeConnectionService.DownloadItem(supportFile.projectId, supportFile.itemId, supportPath))
            {
              supportFile.version = await GetSourceVersion(supportFile.projectId, supportFile.itemId);
              NotifyUpdateSucceeded(supportFile.fileName);
            }
            else
            {
              NotifyUpdateFailed(supportFile.fileName);
            }
          }
          catch
          {
            NotifyUpdateFailed(supportFile.fileName);
          }
        }
      }

      // Runs after the progressor is disposed; the manifest is rewritten with the refreshed
      // versions without a user notification, and then the item is reloaded.
      WriteManifestFile(item.Name, itemManifest, Path.GetDirectoryName(item.Path), false);
      await ReloadFileInternal(item);
      return true;
    }

    /// <summary>
    /// For each generic support extension it finds the manifest entry named after the item, skips
    /// extensions whose cloud copy is newer than the recorded version, and picks a local source
    /// file. It uploads that file and records the new entry in the manifest. Per-extension outcomes
    /// go only to notifications, and true is returned once the loop finishes.
    /// </summary>
    private async Task<bool> UploadBim360SupportFiles(Item item, Bim360CloudFileItem itemManifest)
    {
      if (item == null || itemManifest == null)
        return false;
      foreach (var ext in Bim360CloudFileItem.GenericSupportFileExtensions)
      {
        var baseFileName = string.Concat(Path.GetFileNameWithoutExtension(item.Path), ext);
        var suppFile = (itemManifest.supportFiles?.FirstOrDefault(x => x.fileName.Equals(baseFileName, StringComparison.CurrentCultureIgnoreCase)));
        string cloudItemId = "";
        // When the manifest has no entry for this extension, the defaults stand: an empty item id,
        // version 0, and a minimum modification time, so any existing local file counts as newer
        // than the cloud copy.
        int cloudVersion = 0, suppVersion = 0;
        var cloudModTime = DateTimeOffset.MinValue;
        if (suppFile != null)
        {
          cloudItemId = suppFile.itemId;
          if (!int.TryParse(suppFile.version, out suppVersion))
            suppVersion = 0;
          var cloudMetadata = await Bim360.GetItemMetadata(suppFile.projectId, suppFile.itemId);
          if (cloudMetadata != null)
          {
            if (!int.TryParse(cloudMetadata.GetVersion(), out cloudVersion))
              cloudVersion = 0;
            cloudModTime = cloudMetadata.GetLastModifiedTime();
            // With a recorded version of `"2"` and cloud version `"3"`, the cloud holds changes
            // that were never downloaded, so this extension is not uploaded.
            if (cloudVersion > suppVersion)
              continue;
          }
        }
        // The leading dot is removed here and `ChangeExtension` adds one back, so `.prj` on
        // `C:\p\model.rvt` gives `C:\p\model.prj`.
        var localFileName = Path.ChangeExtension(item.Path, ext.Substring(1, ext.Length - 1));
        var universalFileName = Path.Combine(Path.GetDirectoryName(item.Path), string.Concat("esri_cad", ext));
        bool copied = false;
        // A file already named after the item is uploaded in place, and only when it was written
        // after the cloud copy's modification time.
        if (System.IO.File.Exists(localFileName))
        {
          if (System.IO.File.GetLastWriteTime(localFileName) <= cloudModTime)
            continue;
        }
        else if (System.IO.File.Exists(universalFileName))
        {
          // A newer `esri_cad` file is copied to the item-named path; `copied` marks the copy so
          // it can be removed again if the upload fails. `File.Copy` without overwrite cannot hit
          // an existing file here, because that case took the branch above.
          if (System.IO.File.GetLastWriteTime(universalFileName) > cloudModTime)
          {
            try
            {
              File.Copy(universalFileName, localFileName);
              copied = true;
            }
            catch
            {
              continue;
            }
          }
          else
            continue;
        }
        else
        {
          // The last fallback takes the first file in the folder with the universal extension,
          // with the same newer-than-cloud rule and copy handling.
          var univExt = Bim360CloudFileItem.GetUniversalExtension(ext);
          if (string.IsNullOrEmpty(univExt))
            continue;
          var secondaryMatch = Directory.GetFiles(Path.GetDirectoryName(item.Path), string.Concat("*", univExt), SearchOption.TopDirectoryOnly).FirstOrDefault();
          if (!string.IsNullOrEmpty(secondaryMatch))
          {
            if (System.IO.File.GetLastWriteTime(secondaryMatch) > cloudModTime)
            {
              try
              {
                File.Copy(secondaryMatch, localFileName);
                copied = true;
              }
              catch
              {
                continue;
              }
            }
            else
              continue;
          }
          else
            continue;
        }
        using (var progressorSource = new CancelableProgressorSource(Properties.Resources.UploadingMessage, String.Empty, false))
        {
          var result = await QueuedTask.Run(() =>
          {
            // Starting at 400 means an exception before `UploadItem` sets the code is treated and
            // reported as a failed upload.
            var statusCode = 400;
            try
            {
              // For a file with no cloud entry, the empty item id and version 0 are passed.
              ForgeConnectionService.UploadItem(itemManifest.projectId, itemManifest.folderId, cloudVersion, cloudItemId, localFileName, out var itemId, out var storageUrl, out statusCode);
              if (statusCode == 200 || statusCode == 201)
              {

                var uploadSuppFileName = Path.GetFileNameWithoutExtension(item.Path);
                // The new entry's version is the cloud version plus one, so 0 becomes `"1"` and 4
                // becomes `"5"`; `D1` only requires at least one digit.
                var uploadSuppFile = new Bim360AuxFile() { fileNameRoot = uploadSuppFileName, fileName = uploadSuppFileName + ext, projectId = itemManifest.projectId, itemId = itemId, StorageUrl = storageUrl, version = (cloudVersion + 1).ToString("D1") };
                if (itemManifest.supportFiles is null)
                  itemManifest.supportFiles = new List<Bim360AuxFile>();
                // Replaces the old entry for this extension and removes any `esri_cad` entry, so
                // after an upload the manifest lists only the item-named support file.
                if (!(suppFile is null))
                  itemManifest.supportFiles.Remove(suppFile);
                itemManifest.supportFiles.Add(uploadSuppFile);
                var univFileName = string.Concat("esri_cad", ext);
                Bim360AuxFile univFile = itemManifest.supportFiles.FirstOrDefault(x => x.fileName.Equals(univFileName, StringComparison.CurrentCultureIgnoreCase));
                if (univFile != null)
                {
                  itemManifest.supportFiles.Remove(univFile);
                }
                WriteManifestFile(item.Name, itemManifest, Path.GetDirectoryName(item.Path));
              }
            }
            catch {}
            finally
            {
              // A file copied in from a fallback source is deleted when the upload did not return
              // 200 or 201, so local state matches the cloud.
              if (copied && !(statusCode == 200 || statusCode == 201))
              {
                try
                {
                  File.Delete(localFileName);
                } catch { }
              }
            }
            return statusCode;
          }, progressorSource.Progressor);
          // One notification per attempted extension, keyed by the local file path and the
          // returned status code.
          NotifyUploadResult(localFileName, result);
        }
      }
      return true;
    }

    /// <summary>
    /// Returns an empty string for blank ids, a failed sign-in or missing metadata, so callers
    /// comparing versions see no match.
    /// </summary>
    private async Task<string> GetSourceVersion(string projectID, string itemID)
    {
      if (string.IsNullOrWhiteSpace(projectID) || string.IsNullOrWhiteSpace(itemID))
        return string.Empty;

      if (!(await Bim360.SignInAsync()))
        return string.Empty;

      Bim360ItemMetadataResponse versionResponse = await Bim360.GetItemMetadata(projectID, itemID);
      if (versionResponse == null)
        return string.Empty;

      return versionResponse.GetVersion();
    }
    /// <summary>
    /// Falls back to `DateTimeOffset.MinValue` under the same conditions under which
    /// `GetSourceVersion` returns empty.
    /// </summary>
    private async Task<DateTimeOffset> GetSourceModifiedDate(string projectID, string itemID)
    {
      if (string.IsNullOrWhiteSpace(projectID) || string.IsNullOrWhiteSpace(itemID))
        return DateTimeOffset.MinValue;

      if (!(await Bim360.SignInAsync()))
        return DateTimeOffset.MinValue;

      Bim360ItemMetadataResponse response = await Bim360.GetItemMetadata(projectID, itemID);
      if (response == null)
        return DateTimeOffset.MinValue;

      return response.GetLastModifiedTime();
    }
    /// <summary>
    /// Blank ids, a failed sign-in and missing metadata all count as deleted, so callers report a
    /// source they cannot reach as removed.
    /// </summary>
    private async Task<bool> GetSourceDeleted(string projectID, string itemID)
    {
      if (string.IsNullOrWhiteSpace(projectID) || string.IsNullOrWhiteSpace(itemID))
        return true;

      if (!(await Bim360.SignInAsync()))
        return true;

      Bim360ItemMetadataResponse response = await Bim360.GetItemMetadata(projectID, itemID);
      if (response == null)
        return true;

      return response.GetDeleted();
    }

    /// <summary>
    /// Each notify helper builds its id from the path plus a new GUID, so repeated calls create
    /// separate entries instead of replacing one; a blank path produces nothing.
    /// </summary>
    private static void NotifyUpdateFailed(string itemPath)
    {
      if (string.IsNullOrWhiteSpace(itemPath))
        return;

      NotificationBlast(itemPath + Guid.NewGuid().ToString(), Properties.Resources.Failed, string.Format(Properties.Resources.BimCloudItemUpdateFailed, itemPath));
    }

    private static void NotifyUpdateSucceeded(string itemPath)
    {
      if (string.IsNullOrWhiteSpace(itemPath))
        return;

      NotificationBlast(itemPath + Guid.NewGuid().ToString(), Properties.Resources.Completed, string.Format(Properties.Resources.BimCloudItemUpdateSucceeded, itemPath));
    }

    private static void NotifyHaveLatest(string itemPath)
    {
      if (string.IsNullOrWhiteSpace(itemPath))
        return;

      NotificationBlast(itemPath + Guid.NewGuid().ToString(), Properties.Resources.Completed, string.Format(Properties.Resources.BimCloudItemAlreadyLatestVersion, itemPath));
    }

    private static void NotifyHaveNewVersion(string itemPath)
    {
      if (string.IsNullOrWhiteSpace(itemPath))
        return;

      NotificationBlast(itemPath + Guid.NewGuid().ToString(), Properties.Resources.Completed, string.Format(Properties.Resources.BimCloudItemHasNewerVersion, itemPath));
    }

    /// <summary>
    /// Success and failure both go through `NotificationBlast`, but with different titles and
    /// message resources.
    /// </summary>
    private static void NotifyDownloaded(string itemPath, bool succeeded)
    {
      if (string.IsNullOrWhiteSpace(itemPath))
        return;

      if (succeeded)
        NotificationBlast(itemPath + Guid.NewGuid().ToString(), Properties.Resources.Completed, string.Format(Properties.Resources.BimCloudItemDownloadSucceeded, itemPath));
      else
        NotificationBlast(itemPath + Guid.NewGuid().ToString(), Properties.Resources.Failed, string.Format(Properties.Resources.BimCloudItemDownloadFailed, itemPath));
    }

    /// <summary>
    /// 200 and 201 are success and 403 gets a permission message; any other code, including the 400
    /// default used after an exception, is reported with its number.
    /// </summary>
    private static void NotifyUploadResult(string itemPath, int http_status_code)
    {
      if (http_status_code == 200 || http_status_code == 201)
        NotificationBlast(itemPath + Guid.NewGuid().ToString(), Properties.Resources.Completed, string.Format(Properties.Resources.BimCloudItemUploadSuceeded, itemPath));
      else if (http_status_code == 403)
        NotificationBlast(itemPath + Guid.NewGuid().ToString(), Properties.Resources.Failed, string.Format(Properties.Resources.BimCloudItemUploadFailedPermission, itemPath));
      else
        NotificationBlast(itemPath + Guid.NewGuid().ToString(), Properties.Resources.Failed, string.Format(Properties.Resources.BimCloudItemUploadFailed, itemPath, http_status_code.ToString()));
    }

    /// <summary>
    /// Upgrade notifications call both notification channels directly with the Revit workspace icon
    /// instead of going through `NotificationBlast`, so they skip its blank title and message
    /// check.
    /// </summary>
    private static void NotifyItemUpgradeSucceeded(string itemName, string message)
    {
      if (string.IsNullOrWhiteSpace(itemName))
        return;

      string title = Properties.Resources.Completed;

      FrameworkApplication.AddNotification(new Notification
      {
        Title = title,
        Message = message,
        ImageSource = Application.Current.Resources["RevitWorkspace32"] as ImageSource
      });

      NotificationManager.AddNotification(new NotificationItem(
          name: itemName + Guid.NewGuid().ToString(),
          displaySourceName: false,
          notificationText: message,
          notificationType: NotificationType.Information,
          fullNotificationText: message,
          displayNotificationDetails: true));
    }

    private static void NotifyItemUpgradeFailed(string itemName, string errorMessage)
    {
      if (string.IsNullOrWhiteSpace(itemName))
        return;

      string title = Properties.Resources.Failed;
      // The resource string is used as a format string with the item name at `{0}`.
      string message = string.Format(errorMessage, itemName);

      FrameworkApplication.AddNotification(new Notification
      {
        Title = title,
        Message = message,
        ImageSource = Application.Current.Resources["RevitWorkspace32"] as ImageSource
      });

      NotificationManager.AddNotification(new NotificationItem(
          name: itemName + Guid.NewGuid().ToString(),
          displaySourceName: false,
          notificationText: message,
          notificationType: NotificationType.Information,
          fullNotificationText: message,
          displayNotificationDetails: true));
    }

    private static void NotifyItemDeleted(string itemPath)
    {
      if (string.IsNullOrWhiteSpace(itemPath))
        return;

      NotificationBlast(itemPath + Guid.NewGuid().ToString(), Properties.Resources.Completed, string.Format(Properties.Resources.BimCloudItemDeleted, itemPath));
    }

    /// <summary>
    /// Sends the same message as a toast and as a notification-manager entry; a blank id, title or
    /// message suppresses both.
    /// </summary>
    private static void NotificationBlast(string id, string title, string message)
    {
      if (string.IsNullOrWhiteSpace(id) || string.IsNullOrWhiteSpace(title) || string.IsNullOrWhiteSpace(message))
        return;

      FrameworkApplication.AddNotification(new Notification
      {
        Title = title,
        Message = message,
        ImageSource = Application.Current.Resources["BimManagementConnection32"] as ImageSource
      });
      // These positional arguments match the named ones used in `NotifyItemUpgradeSucceeded`:
      // name, display source name, text, type, full text and show details.
      NotificationManager.AddNotification(new NotificationItem(
          id,
          false,
          message,
          NotificationType.Information,
          message,
          true));
    }

    /// <summary>
    /// Downloads the cloud item named by the `projectId` and `itemId` properties into the project
    /// home folder and returns its new item info. It returns null when the folder, properties or
    /// target name are unusable, when the user declines an overwrite, or when the download fails.
    /// </summary>
    public async Task<ItemInfoValue?> DownloadBim360Item(ItemInfoValue iiv)
    {
      string workingPath = ArcGIS.Desktop.Core.CoreModule.CurrentProject.HomeFolderPath;
      if (string.IsNullOrWhiteSpace(workingPath) || !Directory.Exists(workingPath) || string.IsNullOrWhiteSpace(iiv.propertyNames) || string.IsNullOrWhiteSpace(iiv.propertyValues))
        return null;

      var isDuplicate = false;

      // if item already exists in project directory, handle properly
      string itemPath = CombineInFolder(workingPath, iiv.name);
      if (itemPath == null)
        return null;
      // An existing file triggers a Yes/No prompt; No cancels, and Yes overwrites it without
      // adding the item to the project again, since it is already there.
      if (System.IO.File.Exists(itemPath))
      {
        MessageBoxResult res = DialogManager.ShowMessageBox(string.Format(Properties.Resources.BimCloudItemDownloadDuplicate, iiv.name), Properties.Resources.BimCloudItemConfirmDownload, MessageBoxButton.YesNo, MessageBoxImage.Warning);
        if (res != MessageBoxResult.Yes) return null;

        isDuplicate = true;
      }

      using (var progressorSource = new CancelableProgressorSource(Properties.Resources.DownloadingMessage, string.Empty, false))
      {
        return await QueuedTask.Run<ItemInfoValue?>(() =>
        {
          try
          {
            var projectID = GetProperty("projectId", iiv);
            if (string.IsNullOrEmpty(projectID))
              return null;
            var itemID = GetProperty("itemId", iiv);
            if (string.IsNullOrEmpty(itemID))
              return null;
            // A false download result returns null without a notification, while an exception
            // reaches the catch below and reports a failed download.
            if (!ForgeConnectionService.DownloadItem(projectID, itemID, itemPath))
              return null;

            NotifyDownloaded(iiv.name, true);

            if (!isDuplicate)
              AddFileToProject(itemPath);

            // Support files are fetched only when the item carries a manifest property; the call
            // blocks this worker-thread lambda until they are done.
            if (!string.IsNullOrWhiteSpace(GetProperty("manifest", iiv)))
              HandleSupportFiles(iiv, itemPath, progressorSource);

            return ItemInfoHelper.GetItemInfoValue(itemPath, string.Empty);
          }
          catch
          {
            NotifyDownloaded(iiv.name, false);
          }

          return null;
        }, progressorSource.Progressor);
      }
    }

    private static Item GetItem()
    {
      // The selected catalog item's cached `Item`, or null when nothing is selected or it has no
      // graph item.
      return ArcGIS.Desktop.Core.CoreModule.Current.GetSelectedItem(false, true)?.GraphItem?.CacheItem;
    }

    /// <summary>
    /// Returns the combined path only when its full form lies inside the folder. Folder `C:\proj`
    /// with name `..\x.rvt` resolves to `C:\x.rvt` and gives null, and a blank name also gives
    /// null.
    /// </summary>
    private static string CombineInFolder(string folder, string fileName)
    {
      if (string.IsNullOrWhiteSpace(fileName))
        return null;
      var combined = Path.Combine(folder ?? string.Empty, fileName);
      // The trailing separator keeps a sibling such as `C:\proj2\x` from matching base `C:\proj`,
      // and the prefix test ignores case.
      var basePath = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
      var fullPath = Path.GetFullPath(combined);
      return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase) ? combined : null;
    }

    private static IEnumerable<Item> GetItems()
    {
      // Returns the project items the context menu applies to, which can be null; callers check
      // for that.
      return ArcGIS.Desktop.Core.CoreModule.InternalCoreModule.GetContextMenuProjectItems<Item>();
    }

    /// <summary>
    /// Reads the `.asfm` beside the item and first parses it as a generic cloud CAD item to check
    /// its source. It returns a BIM 360 manifest only when that source is BIM360; a missing file,
    /// blank content or another source gives null, and read errors are not caught here.
    /// </summary>
    private Bim360CloudFileItem GetCloudItem(Item item)
    {
      if (item == null)
        return null;
      var manifestPath = GetManifestPath(item.ItemInfoValue);
      if (!System.IO.File.Exists(manifestPath))
        return null;
      var jsonText = System.IO.File.ReadAllText(manifestPath);
      if (string.IsNullOrWhiteSpace(jsonText))
        return null;

      var fileInfo = CloudCadFileItem.FromJson(jsonText);

      return fileInfo?.source == FileSource.BIM360 ? Bim360CloudFileItem.FromJson(jsonText) : null;
    }

    private void AddFileToProject(string newItemPath)
    {
      // Does nothing off the queued worker thread, since item creation here expects that thread.
      if (!QueuedTask.OnWorker || string.IsNullOrWhiteSpace(newItemPath))
        return;

      Item importedItem = ItemFactory.Instance.Create(newItemPath, ItemFactory.ItemType.PathItem);
      Item[] items = new Item[] { importedItem };
      string itemDirectory = Path.GetDirectoryName(newItemPath);
      // The folder connection must match the item's directory exactly; `Equals` is ordinal and
      // case-sensitive, so a differently cased path finds no folder.
      var project = ArcGIS.Desktop.Core.Project.Current.GetItems<FolderConnectionProjectItem>().FirstOrDefault((FolderConnectionProjectItem folder) => { return folder.Path.Equals(itemDirectory); });
      // Children are added only to a folder connection that reports `HasChildren`; otherwise the
      // file is downloaded but not added to any folder's child list.
      if (project?.HasChildren == true)
        project.AddRangeToChildren(items, false);
    }

    /// <summary>
    /// Serializes the manifest with Newtonsoft.Json to `&lt;item root&gt;.asfm` in the given
    /// folder. A denied write is reported as a failed update, and other I/O exceptions are not
    /// caught here.
    /// </summary>
    private static bool WriteManifestFile(string itemName, Bim360CloudFileItem bim360File, string workingPath, bool notifyUser = false)
    {
      if (string.IsNullOrWhiteSpace(workingPath) || !Directory.Exists(workingPath) || string.IsNullOrWhiteSpace(itemName) || bim360File == null)
        return false;
      //add manifest file to local disk
      string manifestFileName = Path.GetFileNameWithoutExtension(itemName) + ".asfm";
      string manifestFilePath = Path.Combine(workingPath, manifestFileName);

      //create .json file
      var json = Newtonsoft.Json.JsonConvert.SerializeObject(bim360File);

      try
      {
        //write to file
        System.IO.File.WriteAllText(manifestFilePath, json);
      }
      catch (UnauthorizedAccessException)
      {
        NotifyUpdateFailed(manifestFilePath);
        return false;
      }
      bool manifest_exists = false;
      // The title is chosen by checking whether the manifest file exists after the write.
      if (notifyUser)
        NotificationBlast(manifestFileName + Guid.NewGuid().ToString(), System.IO.File.Exists(manifestFilePath) ? Properties.Resources.Completed : Properties.Resources.Failed, string.Format(Properties.Resources.Save + " {0}", manifestFileName));
      return manifest_exists;
    }

    /// <summary>
    /// Parses the manifest stored in the item's properties and waits for the async overload to
    /// finish; an unparsable manifest gives false.
    /// </summary>
    private bool HandleSupportFiles(ItemInfoValue iiv, string parentItemPath, CancelableProgressorSource ProgressorSource)
    {
      var bim360File = Bim360CloudFileItem.FromJson(GetProperty("manifest", iiv));
      if (bim360File == null)
        return false;
      return HandleSupportFiles(bim360File, parentItemPath, ProgressorSource).Result;
    }

    /// <summary>
    /// Each support file is named after the parent item, except civil surface files, optionally
    /// checked against its cloud version, then deleted and downloaded again. The method stops with
    /// false at the first cancelled or missing download; otherwise it writes the manifest beside
    /// the parent item.
    /// </summary>
    private async Task<bool> HandleSupportFiles(Bim360CloudFileItem bim360File, string parentItemPath, CancelableProgressorSource ProgressorSource, bool checkVersion = false)
    {
      ForgeConnectionServiceContract.HttpParamInfo hpi = new ForgeConnectionServiceContract.HttpParamInfo();
      var cancelled = false;
      var parentFileNameRoot = Path.GetFileNameWithoutExtension(parentItemPath);
      var parentFileDir = Path.GetDirectoryName(parentItemPath);
      if (bim360File.supportFiles != null)
      {
        foreach (var supportFile in bim360File.supportFiles)
        {
          var supportFileName = supportFile.fileName;
          var ext = Path.GetExtension(supportFileName);
          if (ext.Equals(".uprj", StringComparison.CurrentCultureIgnoreCase))
            ext = ".prj";
          else if (ext.Equals(".uwld3", StringComparison.CurrentCultureIgnoreCase))
            ext = ".wld3";
          supportFileName = parentFileNameRoot + ext;
          var supportItemPath = CombineInFolder(parentFileDir, (Bim360CloudFileItem.CivilSurfaceSupportFileExtensions.Any(supportFile.fileName.EndsWith) ? supportFile.fileName : supportFileName));
          // When versions are checked, a match skips the download, and a mismatch, including an
          // empty cloud version, records the new version and marks overwrite as allowed.
          if (checkVersion)
          {
            string version = await GetSourceVersion(supportFile.projectId, supportFile.itemId);
            if (string.IsNullOrWhiteSpace(version))
              NotifyUpdateFailed(supportFile.fileName);
            if (supportFile.version == version)
            {
              NotifyUpdateSucceeded(supportFileName);
              continue;
            }
            else
            {
              hpi.allow_overwrite = true;
              supportFile.version = version;
            }
          }

          if (!string.IsNullOrWhiteSpace(supportItemPath))
          {
            // The old file is deleted first so that the existence check after the download
            // reflects only the new copy.
            if (System.IO.File.Exists(supportItemPath))
              System.IO.File.Delete(supportItemPath);
            await QueuedTask.Run(() =>
            {
              try
              {
                ForgeConnectionService.DownloadItem(supportFile.projectId, supportFile.itemId, supportItemPath);
              }
              catch (Exception e)
              {
                // Only this COM error code sets `cancelled`; any other exception is swallowed, and
                // the existence check below then decides the outcome.
                if (e is COMException && e.HResult == -2147467260)
                {
                  //cancellation
                  cancelled = true;
                  return;
                }
              }
            }, ProgressorSource.Progressor);
            bool item_exists = System.IO.File.Exists(supportItemPath);
            // Returning here skips the manifest write, so a partial download does not record
            // updated versions.
            if (cancelled || !item_exists)
              return false;
          }
        }
      }
      return WriteManifestFile(Path.GetFileName(parentItemPath), bim360File, parentFileDir);
    }

    #endregion BIM360 Methods
  }
}
