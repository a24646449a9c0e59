/*
 * Backs catalog commands for database connections and geodatabases: connection and property
 * dialogs, clipboard copy and paste, deletion, creating file and mobile geodatabases and OLE DB
 * connections, and compacting. Most commands start from GetContextItem, cut paths at a database
 * extension such as .sde or .gdb, and run a geoprocessing tool wrapped in a GeodatabaseTask.
 * GDBCopy stores ClipboardProjectItemView objects under CLIPBOARD_DATA_FORMAT_PROJECT_ITEM and
 * raises application state flags through UpdateGDBClipboardStateForCopy. The paste methods read
 * both, so a copy must come first. After a tool succeeds, the affected catalog node is refreshed
 * on the QueuedTask thread or the new item is cached, and project item events are published.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Catalog;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Operations;
using ArcGIS.Core.Data;
using DM = ArcGIS.Core.Data.DatasetType;
using IDS = ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Threading.Tasks;
using System.Windows.Threading;
using System.Windows.Interop;
using ArcGIS.Desktop.Internal.Catalog.DatabaseConnections;
using ArcGIS.Desktop.Internal.Search;
using ArcGIS.Desktop.Internal.Core.Events;
using IIS = ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.Catalog.Properties;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Catalog.DatabaseTools.CopyToDatabase.ViewModels;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using Utilities = ArcGIS.Desktop.Internal.Catalog.CatalogUtilities;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// Framework module found under the id esri_database_module. Besides the cached static instance
  /// it keeps no fields. Connection work goes to ServerConnectionManager.Current, and each command
  /// reads the active catalog window or the clipboard at the moment it runs.
  /// </summary>
  public class DatabaseModule : Module
  {
    /// <summary>
    /// Cache behind Current. It only becomes non-null when FindModule returns a DatabaseModule. A
    /// failed lookup leaves it null, so the next access searches again.
    /// </summary>
    private static DatabaseModule _thisModule;

    /// <summary>
    /// Native folder delete used by DeleteFolderItemAsync with toTrashCan set to true. A return of
    /// 0 is treated as success, and DeleteFolderAsync turns any other code into a message.
    /// </summary>
    [DllImport("uiframeworkutil.dll", CharSet = CharSet.Unicode)]
    private static extern int ShellDeleteFolder([MarshalAs(UnmanagedType.LPWStr)] string path, bool toTrashCan);

    /// <summary>
    /// Supplies the parent window handle for the OLE DB connection dialogs opened in
    /// InternalAddOLEDBConnection and InternalEditOLEDBConnectionProperties.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("user32.dll")]
    private static extern IntPtr GetForegroundWindow();

    /// <summary>
    /// Reads ServerConnectionManager.Current on every access, so Initialize and Uninitialize act on
    /// whatever instance it returns at that moment.
    /// </summary>
    internal ServerConnectionManager ConnectionManager
    {
      get
      {
        return ServerConnectionManager.Current;
      }
    }

    /// <summary>
    /// Called by Framework when ArcGIS Pro closes.
    /// This is the last chance to do something before ArcGIS Pro completes the Uninitialization sequence.
    /// </summary>
    protected override void Uninitialize()
    {
      //Call uninitialize on any modules that are used:
      base.Uninitialize();
      // The manager is disposed after the base class has uninitialized. The null check covers a
      // Current that was never created.
      if (ConnectionManager != null)
        ConnectionManager.Dispose();
    }

    protected override bool Initialize()
    {
      //Call Initialize on any modules that are used
      if (!base.Initialize())
        return false;

      // Reached only when base initialization returned true, so a failed module start never
      // initializes the connection manager.
      this.ConnectionManager.Initialize();
      return true;
    }
    /// <summary>
    /// Retrieve the singleton instance to this module here
    /// </summary>
    public static DatabaseModule Current
    {
      get
      {
        // Lazy lookup. The first successful FindModule result is kept for the life of the process.
        return _thisModule ?? (_thisModule = FrameworkApplication.FindModule("esri_database_module") as DatabaseModule);
      }
    }

    #region Connect Database
    /// <summary>
    /// Uses the same IsCatalogCmdEnabled arguments as CanGetGeodatabaseConnectionProperties,
    /// CanGetDatabaseProperties and CanCompactFileGdb, so these commands enable and disable
    /// together.
    /// </summary>
    internal bool CanGetDatabaseConnectionProperties
    {
      get
      {
        return GeoDatabaseModule.IsCatalogCmdEnabled(false, null, null, true);
      }
    }

    /// <summary>
    /// Opens the enterprise connection dialog for the single context item. When the dialog reports
    /// a change, it clears the item's invalid mark and reloads its children. Nothing happens for a
    /// multi-selection, because GetContextItem returns null there.
    /// </summary>
    internal async Task GetDatabaseConnectionProperties()
    {
      Item projectItem = GetContextItem();
      // The selected view model is read before any await, so the busy indicator targets what was
      // selected when the command started.
      var itemVM = CoreModule.Current?.GetSelectedItem(true, true);

      if (projectItem != null)
      {
        string connectionPath = projectItem.Path;
        bool updateChildren = false;

        // A deleted or moved connection file is reported here, before the dialog would open on a
        // path that no longer exists.
        if (System.IO.File.Exists(connectionPath) == false)
        {
          DialogManager.ShowMessageBox(DatabaseConnectionViewRes.UpdateMsgNoFileExist,
            DatabaseConnectionViewRes.ConnectionError, MessageBoxButton.OK, MessageBoxImage.Question);
          return;
        }
       
        // Any exception from the dialog is swallowed and leaves updateChildren false, so a failed
        // dialog skips the refresh entirely.
        try
        {
          updateChildren = await this.ConnectionManager.GetDatabaseConnectionProperties(
            "database_egdb", connectionPath);
        }
        catch
        {
        }

        // itemVM is taken from the selection and can be null.
        if (updateChildren)
        {
          if (itemVM != null)
            itemVM.IsBusy = true;

          // The invalid mark is cleared before the reload, so the node is shown as a usable
          // connection again.
          projectItem.IsInvalid = false;
          // A connection without loaded children has its search index entry rebuilt. The search
          // module is looked up by id, and this step is skipped when the module is not found.
          if (projectItem.HasChildren == false)
          {
            var searchModule = FrameworkApplication.FindModule("esri_search_module") as IArcGISSearch;
            if (searchModule != null)
              searchModule.UpdateSDEConnectionIndex(connectionPath);
          }

          // Children are reloaded on the QueuedTask thread. An error is shown instead of
          // propagating, and the finally block clears the busy flag on both paths so the node
          // never stays busy.
          await QueuedTask.Run(() =>
            {
              try
              {
                ((IItemInternal)projectItem).RefreshChildren(null);
              }
              catch (Exception ex)
              {
                DialogManager.ShowMessageBox(ex.Message, Catalog.Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
              }
              finally
              {
                if (itemVM != null)
                  itemVM.IsBusy = false;
              }
            });
        }
      }
    }
    #endregion

    #region Geodatabase connection properties
    internal bool CanGetGeodatabaseConnectionProperties
    {
      get
      {
        return GeoDatabaseModule.IsCatalogCmdEnabled(false, null, null, true);
      }
    }

    /// <summary>
    /// Geodatabase counterpart of GetDatabaseConnectionProperties. It uses UpdateTitle for the
    /// missing-file message, calls GetGeoDatabaseConnectionProperties without a surrounding catch,
    /// and refetches the item with BrowseConcerns.Refresh instead of calling RefreshChildren.
    /// </summary>
    internal async void GetGeodatabaseConnectionProperties()
    {
      Item projectItem = GetContextItem();
      var itemVM = CoreModule.Current?.GetSelectedItem(true, true);

      if (projectItem != null)
      {
        string connectionPath = projectItem.Path;
        if (File.Exists(connectionPath) == false)
        {
          DialogManager.ShowMessageBox(DatabaseConnectionViewRes.UpdateMsgNoFileExist,
            DatabaseConnectionViewRes.UpdateTitle, MessageBoxButton.OK, MessageBoxImage.Question);
          return;
        }

        var result = await ConnectionManager.GetGeoDatabaseConnectionProperties(
          "database_egdb", connectionPath);
        // Any value other than true leaves the item untouched, including a dialog closed without
        // changes.
        if (result == true)
        {
          itemVM.IsBusy = true;

          // The busy flag set above is cleared in finally, so an exception during Fetch still
          // returns the node to normal.
          await QueuedTask.Run(() =>
            {
              try
              {
                ((IItemInternal)projectItem).Fetch(BrowseConcerns.Refresh);
              }
              catch (Exception ex)
              {
                DialogManager.ShowMessageBox(ex.Message, Catalog.Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
              }
              finally
              {
                itemVM.IsBusy = false;
              }
            });
        }
      }
    }

    #endregion

    #region Database Property
    internal bool CanGetDatabaseProperties
    {
      get
      {
        return GeoDatabaseModule.IsCatalogCmdEnabled(false, null, null, true);
      }
    }

    /// <summary>
    /// Opens the properties dialog of the context item directly on the
    /// esri_catalog_managePropertyPage page.
    /// </summary>
    internal async Task ShowProjectItemManagePage()
    {
      await GetDatabaseProperties("esri_catalog_managePropertyPage");
    }

    /// <summary>
    /// Passing a null item makes the main overload fall back to GetContextItem.
    /// </summary>
    internal async Task GetDatabaseProperties(string pageId = "")
    {
      await GetDatabaseProperties(null, pageId);
    }

    /// <summary>
    /// Validates the workspace item, turns on the reviewer capability where possible, and hands the
    /// type ID, path, page id and callback to ServerConnectionManager. The finally block calls
    /// readyToOpenCallback with false on every exit path: early returns, swallowed exceptions, and
    /// also after the manager call has completed.
    /// </summary>
    internal async Task GetDatabaseProperties(Item itemWorkspace, string pageId = "", Action<bool> readyToOpenCallback = null)
    {
      Item projectItem = null;
      try
      {
        if (itemWorkspace != null)
        {
          projectItem = itemWorkspace;
        }
        else
        {
          projectItem = GetContextItem();
        }

        if (projectItem != null)
        {
          string connectionPath = projectItem.Path;
          string projectItemTypeID = projectItem.TypeID;

          // Only items of Type GDB are accepted. For them, a missing file or folder is reported
          // only when the type ID and the extension in the path agree. database_egdb with .sde and
          // database_sqlite with .sqlite are checked with File.Exists; database_fgdb with .gdb is
          // checked with Directory.Exists, because a file geodatabase is a folder. For example, a
          // database_fgdb item at C:\data\a.gdb whose folder was deleted gets the missing-file
          // message. Any other type ID passes straight through.
          if (projectItem.Type == @"GDB")
          {
            // !!!.sde properties; we need to check for deleted .sde files
            if ((System.IO.File.Exists(connectionPath) == false) &&
              ((projectItemTypeID == "database_egdb") &&
              (string.IsNullOrWhiteSpace(connectionPath) == false) && connectionPath.Contains(".sde")))
            {
              DialogManager.ShowMessageBox(DatabaseConnectionViewRes.UpdateMsgNoFileExist,
                DatabaseConnectionViewRes.DatabasePropertiesTitle, MessageBoxButton.OK, MessageBoxImage.Question);
              return;
            }
            // !!!.gdb properties; we need to check for deleted .gdb folder
            else if ((System.IO.Directory.Exists(connectionPath) == false) &&
              ((projectItemTypeID == "database_fgdb") &&
              (string.IsNullOrWhiteSpace(connectionPath) == false) && connectionPath.Contains(".gdb")))
            {
              DialogManager.ShowMessageBox(DatabaseConnectionViewRes.UpdateMsgNoFileExist,
                DatabaseConnectionViewRes.DatabasePropertiesTitle, MessageBoxButton.OK, MessageBoxImage.Question);
              return;
            }
            // !!!.sqlite properties; we need to check for deleted .sqlite folder
            else if ((System.IO.File.Exists(connectionPath) == false) &&
              ((projectItemTypeID == "database_sqlite") &&
              (string.IsNullOrWhiteSpace(connectionPath) == false) && connectionPath.Contains(".sqlite")))
            {
              DialogManager.ShowMessageBox(DatabaseConnectionViewRes.UpdateMsgNoFileExist,
                DatabaseConnectionViewRes.DatabasePropertiesTitle, MessageBoxButton.OK, MessageBoxImage.Question);
              return;
            }
          }
          else
          {
            // Items of any other Type get the invalid connection message and no dialog.
            DialogManager.ShowMessageBox(DatabaseConnectionViewRes.DatabasePropertiesInvalidConnectionFileError,
              DatabaseConnectionViewRes.DatabasePropertiesTitle,
              MessageBoxButton.OK, MessageBoxImage.Question);
            return;
          }

          //try to see if this database has .gdb files with reviewer datasets in them to turn the enable the Tasks Capability  
          try
          {
            // Looks for reviewer datasets in the database to turn on the related capability. An
            // exception deactivates the reviewer license state instead of stopping the properties
            // dialog.
            await LicensingUtilities.ActivateDataReviewerEnableVisualReviewCapabilityForDb(projectItem);
          }
          catch
          {
            FrameworkApplication.State.Deactivate("esri_license_hasReviewerExtensionBeyondBasicLicenseState");
          }

          // The original itemWorkspace argument is forwarded, not projectItem. Callers that rely
          // on the context item therefore pass null here, while the path and type ID still come
          // from the resolved item.
          await ConnectionManager.GetDatabaseProperties(projectItemTypeID,
            connectionPath, pageId, itemWorkspace, readyToOpenCallback);
        }
        return;
      }
      catch
      {
        // Every exception ends the command silently. Only the finally callback still runs.
        return;
      }
      finally
      {
        if (readyToOpenCallback != null)
          readyToOpenCallback(false);
      }
    }
    #endregion

    //DataStore copy and paste
    #region GDB copy

    internal void GDBCopy()
    {
      // Copies the catalog selection to the clipboard. Without an active catalog window the
      // command does nothing and leaves the existing clipboard and state flags untouched.
      var catalogView = Project.GetActiveCatalogWindow();
      if (catalogView == null)
        return;
      IEnumerable<Item> catalogItems = catalogView.SelectedItems;
      // An empty selection clears both the clipboard and esri_project_itemOnClipboard, so the
      // paste commands disable.
      if (catalogItems.Count() == 0)
      {
        UpdateGDBClipboardStateForCopy(null, false);
        return;
      }

      // Every selected item is converted, so the clipboard list keeps the selection's order and
      // count. GDBPaste later chooses a single or a multiple paste by that count.
      List<ClipboardProjectItemView> clipItems = new List<ClipboardProjectItemView>();
      foreach (Item selItem in catalogItems)
      {
        ClipboardProjectItemView view = ClipboardProjectItemView.ToClipboardProjectItemView(selItem);
        clipItems.Add(view);
      }

      // clear clipboard and set multiple-selected items on the clipboard
      System.Windows.DataObject clipItemData = new System.Windows.DataObject();
      clipItemData.SetData("CLIPBOARD_DATA_FORMAT_PROJECT_ITEM", clipItems);
      // Passing false means the data is cleared from the system clipboard when the application
      // exits, so the copied items are only available while it runs.
      Clipboard.SetDataObject(clipItemData, false);

      // Only the first selected item decides which type flags are raised, so a mixed selection is
      // described by its first member. The Is...OnClipboard checks used during paste rely on those
      // flags.
      if (catalogItems.Count() >= 1)
      {
        Item item = catalogItems.FirstOrDefault();
        UpdateGDBClipboardStateForCopy(item, true);
      }
      else {
        UpdateGDBClipboardStateForCopy(null, true);
      }
    }

    #endregion

    #region GDB paste

    /// <summary>
    /// Pastes whatever GDBCopy placed on the clipboard into the single context item. One clipboard
    /// entry goes through PasteFileBasedItem or Paste; any other count goes to PasteMultiple
    /// without a dialog. isMove is passed down unchanged.
    /// </summary>
    internal async Task GDBPaste(bool isMove = false)
    {
      // Cheap format check before the context item is resolved, so an empty or foreign clipboard
      // ends the command at once.
      if (!System.Windows.Clipboard.ContainsData("CLIPBOARD_DATA_FORMAT_PROJECT_ITEM"))
        return;
      Item destination = GetContextItem();
      if (destination == null) return;

      IDataObject iData = Clipboard.GetDataObject();
      if (iData == null)
        return;
      if (iData.GetDataPresent("CLIPBOARD_DATA_FORMAT_PROJECT_ITEM"))
      {
        bool isFile = false;
        // The file-based choice comes from the state flags raised at copy time for the first
        // copied item, not from the clipboard entries themselves.
        if (IsShapeFileOnClipboard() || IsCadFileOnClipboard() || IsRasterFileOnClipboard() || IsBimFileWorkspaceOnClipboard())
        {
          isFile = true;
        }

        List<ClipboardProjectItemView> clipItems = iData.GetData("CLIPBOARD_DATA_FORMAT_PROJECT_ITEM") as List<ClipboardProjectItemView>;

        // With exactly one entry, each branch builds an ItemInfoValue from the entry's name, path
        // and type. Paste and PasteFileBasedItem show their own failure message before throwing,
        // so the empty catch only keeps the exception from leaving the command.
        if (clipItems.Count() == 1)
        {
          foreach (ClipboardProjectItemView item in clipItems)
          {
            try
            {
              if (isFile)
              {
                IIS.ItemInfoValue iiv = new IIS.ItemInfoValue();
                iiv.name = item.ItemName;
                iiv.catalogPath = item.ItemPath;
                iiv.type = item.ItemType;
                await this.PasteFileBasedItem(iiv, destination, true, isMove);
              }
              else
              {
                IIS.ItemInfoValue iiv = new IIS.ItemInfoValue();
                iiv.name = item.ItemName;
                iiv.catalogPath = item.ItemPath;
                iiv.type = item.ItemType;
                await this.Paste(iiv, destination, true, isMove);
              }
            }
            catch
            {
            }
          }
        }
        else
        {
          // With several entries, or none, each entry is converted the same way and all are sent
          // to PasteMultiple together. PasteMultiple chooses between CopyMultiple and the
          // paste-special path by item type.
          List<IIS.ItemInfoValue> iivs = new List<IIS.ItemInfoValue>();
          foreach (ClipboardProjectItemView item in clipItems)
          {
            IIS.ItemInfoValue iiv = new IIS.ItemInfoValue();
            iiv.name = item.ItemName;
            iiv.catalogPath = item.ItemPath;
            iiv.type = item.ItemType;
            iivs.Add(iiv);
          }
          await DatabaseModule.Current.PasteMultiple(iivs, destination, false, isMove);
        }
      }
    }

    /// <summary>
    /// Copies a .sde or .dbconn connection file. ProjectOperationHelpers supplies the new file
    /// name, and a null name ends with false. Success means AddChildAsync produced a project item.
    /// </summary>
    private async Task<bool> PasteConnection(IIS.ItemInfoValue iiv, Item target)
    {
      var child = await ProjectOperationHelpers.GetChildFilename(iiv);
      if (child == null)
        return false;
      return (await this.AddChildAsync(child.Value, iiv)) != null;
    }

    /// <summary>
    /// Copies the source file to the child's location and registers the copy with the project under
    /// the child's type. basedOn must carry a value; otherwise ArgumentNullException is thrown
    /// before any file work.
    /// </summary>
    private async Task<Item> AddChildAsync(IIS.ItemInfoValue child, IIS.ItemInfoValue? basedOn)
    {
      if (basedOn == null)
        throw new ArgumentNullException(nameof(basedOn));
      await ProjectOperationHelpers.CopyFile(basedOn.Value, child);
      var item = await ProjectOperationHelpers.AddToProject(child.type, child);
      if (item == null)
        return null;
      return item;
    }

    /// <summary>
    /// Single-item paste special. It routes through PasteSpecialLocal, so the CopyToDatabase dialog
    /// is shown before copying.
    /// </summary>
    internal Task<bool> GDBPasteSpecial(IIS.ItemInfoValue itemInfo, Item destination)
    {
      return DatabaseModule.Current.PasteSpecialLocal(itemInfo, destination);
    }

    /// <summary>
    /// Chooses a paste strategy from the item's type ID and the destination's, and the order
    /// matters. A whole file or mobile geodatabase always goes to Paste. A general folder pasted
    /// into a general folder is a plain directory copy. Any item pasted into a folder or folder
    /// link is a file copy. Only after that are the clipboard flags, Excel, Parquet and connection
    /// files checked, and everything else falls to PasteLocal. For example, a .sde connection
    /// pasted into a general folder takes the file-copy branch, not PasteConnection.
    /// </summary>
    internal async Task<bool> GDBPaste(IIS.ItemInfoValue itemInfo, Item destination, bool isMove = false)
    {
      if (destination == null)
        return false;

      // File and mobile geodatabases are handled first, whatever the destination, so they never
      // reach the folder or file-copy branches below.
      if (itemInfo.typeID == "database_fgdb" || itemInfo.typeID == "database_mgdb")
        return await this.Paste(itemInfo, destination, true, isMove);

      // paste folder into folder
      if (itemInfo.typeID == "folder_general" && destination.TypeID == "folder_general")
        return await CopyFolderAsync(itemInfo, destination);

      if (destination != null)
      {
        if (destination.TypeID == "folder_general" ||
          destination.TypeID == "folder_lnk")
        {
          return await this.PasteFileBasedItem(itemInfo, destination, true, isMove);
        }
      }

      bool isFileBasedItem = false;
      // These clipboard flags were raised by UpdateGDBClipboardStateForCopy for the first copied
      // item, so they describe the clipboard content rather than itemInfo.
      if (IsShapeFileOnClipboard() || IsCadFileOnClipboard() || IsRasterFileOnClipboard() || IsVideoFileOnClipboard() || IsBimFileWorkspaceOnClipboard())
        isFileBasedItem = true;
      else if (itemInfo.typeID == "database_excel") //.xls, .xlsx
        isFileBasedItem = true;
      else if (itemInfo.typeID == "parquet_fc_general") //.parquet
        isFileBasedItem = true;
      else if (itemInfo.typeID == "database_egdb" || itemInfo.typeID == "database_dbconn")//.sde, .dbconn
        return await this.PasteConnection(itemInfo, destination);

      if (isFileBasedItem)
        return await this.PasteFileBasedItem(itemInfo, destination, true, isMove);
      else
        return await DatabaseModule.Current.PasteLocal(itemInfo, destination);
    }

    /// <summary>
    /// Wraps one item for GDBPasteSpecialMultiple with showDialog false, so the copy runs without
    /// the naming dialog.
    /// </summary>
    private async Task<bool> PasteLocal(IIS.ItemInfoValue itemInfo, Item destination)
    {
      var pasteItems = new List<ClipboardItem>();
      ClipboardItem pasteItem = new ClipboardItem();
      pasteItem.ItemInfoValue = itemInfo;
      pasteItems.Add(pasteItem);
      return (await DatabaseModule.Current.GDBPasteSpecialMultiple(pasteItems, destination, false));
    }

    /// <summary>
    /// Same wrapping as PasteLocal but with showDialog true, so the user can edit target names or
    /// cancel.
    /// </summary>
    private async Task<bool> PasteSpecialLocal(IIS.ItemInfoValue itemInfo, Item destination)
    {
      var pasteItems = new List<ClipboardItem>();
      ClipboardItem pasteItem = new ClipboardItem();
      pasteItem.ItemInfoValue = itemInfo;
      pasteItems.Add(pasteItem);
      return (await DatabaseModule.Current.GDBPasteSpecialMultiple(pasteItems, destination, true));
    }

    /// <summary>
    /// When iivs is null, the clipboard must hold a ClipboardItem array under the project item
    /// format. A failed array cast returns false, and a list containing text types is refused with
    /// a message before anything is copied.
    /// </summary>
    private async Task<bool> GDBPasteSpecialLocal(List<IIS.ItemInfoValue> iivs, Item destination, bool showDialog)
    {
      // Passed items are pasted directly. Only when none are passed is the clipboard data used.
      if (iivs!= null)
      {
        List<ClipboardItem> pItems = new List<ClipboardItem>();
        foreach (IIS.ItemInfoValue iiv in iivs)
        {
          ClipboardItem pItem = new ClipboardItem();
          pItem.ItemInfoValue = iiv;
          pItems.Add(pItem);
        }
        return await GDBPasteSpecialMultiple(pItems, destination, showDialog);
      }
      IDataObject iData = Clipboard.GetDataObject();
      if (iData == null)
        return false;
      if (iData.GetDataPresent("CLIPBOARD_DATA_FORMAT_PROJECT_ITEM"))
      {
        ClipboardItem[] clipboardItems = iData.GetData("CLIPBOARD_DATA_FORMAT_PROJECT_ITEM") as ClipboardItem[];
        if (clipboardItems == null)
          return false;
        List<ClipboardItem> pasteItems = clipboardItems.ToList();

        if (!IsSupportedType(pasteItems))
        {
          DialogManager.ShowMessageBox(DatabaseConnectionViewRes.PasteErrorLabel + ".\n\n",
            DatabaseConnectionViewRes.CopyPasteErrorTitle,
            MessageBoxButton.OK, MessageBoxImage.Error);
          return false;
        }

        return (await GDBPasteSpecialMultiple(pasteItems, destination, showDialog));
      }
      else
      {
        DialogManager.ShowMessageBox(DatabaseConnectionViewRes.PasteErrorLabel + ".\n\n",
          DatabaseConnectionViewRes.CopyPasteErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
        return false;
      }
    }

    //Text type can not be copied into Mosaic or RasterCatalog, featuredatasets, raster datasets, network dataset
    private bool IsSupportedType(List<ClipboardItem> pasteItems)
    {
      // Returns false as soon as any type ID begins with text_, so one text item blocks the whole
      // batch. An empty list returns true.
      foreach (var item in pasteItems)
      {
        if (item.ItemInfoValue.typeID.StartsWith("text_"))
          return false;
      }
      return true;
    }

    /// <summary>
    /// Builds and runs one CopyMultiple call for items copied into a geodatabase. It resolves the
    /// destination's database type and connection path, then reads connection properties for the
    /// source (from the first item) and for the target. It derives qualified target names and
    /// source names per item, and lets CopyToDatabaseViewModel prepare and optionally show them.
    /// The results are joined into semicolon-separated strings for PasteSpecialMultiple. Any type
    /// that cannot be resolved ends with an error message and false.
    /// </summary>
    private async Task<bool> GDBPasteSpecialMultiple(List<ClipboardItem> pasteItems, Item itemDestination, bool showDialog)
    {
      // A null destination falls back to the context item. If there is none, nothing is copied.
      if (itemDestination == null)
        itemDestination = GetContextItem();

      if (itemDestination == null)
        return false;

      int dotPosition = -1;
      string targetConnectionPath = string.Empty;
      string sourceConnectionPath = string.Empty;
      bool isSourceConnectionOSA = false;
      bool isTargetConnectionOSA = false;
      bool isFullName = false;
      string targetTypeID = string.Empty;
      string targetFeatureDatasetName = string.Empty;
      
      // dataset_ type IDs are normalized to their database_ form, so a feature dataset destination
      // is handled by its database type. An unknown type yields an empty string and the invalid
      // data source message.
      targetTypeID = GetDataSourceTypeID(itemDestination.TypeID); ;
      dotPosition = GetDataSourceTypeDotPosition(itemDestination.Path, targetTypeID);
      if (string.IsNullOrEmpty(targetTypeID))
      {
        DialogManager.ShowMessageBox(DatabaseConnectionViewRes.InvalidDataSourceLabel + ".\n\n",
          DatabaseConnectionViewRes.CopyPasteErrorTitle,
          MessageBoxButton.OK, MessageBoxImage.Error);
        return false;
      }

      // Splits the destination path at its extension. For C:\c\conn.sde\gis.owner.Roads with
      // database_egdb, dotPosition is 9 and the extension size is 4. The connection path is then
      // C:\c\conn.sde and the feature dataset name is gis.owner.Roads. A path with nothing after
      // the extension keeps the whole path and gets an empty dataset name.
      targetConnectionPath = GetCatalogPath(itemDestination.Path, targetTypeID, dotPosition);

      targetFeatureDatasetName = GetFeatureDatasetName(itemDestination.Path, targetTypeID, dotPosition);

      // The source connection comes from the first item only, so every pasted item is treated as
      // sharing that connection. Without a physical path, it is cut from the catalog path after
      // .sde\ or .gdb\, so D:\x\a.gdb\roads gives D:\x\a.gdb. The dotPosition + 5 check requires
      // at least one character after the separator; otherwise the full catalog path is used.
      sourceConnectionPath = pasteItems[0].ItemInfoValue.physicalPath;
      if (sourceConnectionPath.Length <= 0)
      {
        dotPosition = -1;
        dotPosition = pasteItems[0].ItemInfoValue.catalogPath.LastIndexOf(".sde" + '\\');
        if (dotPosition <= 0)
          dotPosition = pasteItems[0].ItemInfoValue.catalogPath.LastIndexOf(".gdb" + '\\');

        if ((dotPosition > 0) && ((dotPosition + 5) < pasteItems[0].ItemInfoValue.catalogPath.Length))
        {
          sourceConnectionPath = pasteItems[0].ItemInfoValue.catalogPath.Remove(dotPosition + 4, pasteItems[0].ItemInfoValue.catalogPath.Length - (dotPosition + 4));
        }
        else
        {
          sourceConnectionPath = pasteItems[0].ItemInfoValue.catalogPath;
        }
      }

      // Lookup failures are swallowed and leave an empty dictionary. A connection whose properties
      // cannot be read then counts as non-OSA with no user or database name.
      IDictionary<string, string> connectionPropertiesSource = new Dictionary<string, string>();
      try
      {
        connectionPropertiesSource =
          await DatabaseConnectionManager.GetDatabaseConnectionPropertyDictionaryAsync(sourceConnectionPath);
      }
      catch { }

      IDictionary<string, string> connectionPropertiesTarget = new Dictionary<string, string>();
      try
      {
        connectionPropertiesTarget =
          await DatabaseConnectionManager.GetDatabaseConnectionPropertyDictionaryAsync(targetConnectionPath);
      }
      catch { }

      // Only enterprise targets are tested. A failed connection test ends the paste with false
      // before any naming work.
      if (targetTypeID == "database_egdb" &&
        DatabaseConnectionManager.TestDatabaseConnection(targetConnectionPath, true) == false)
      {
        return false;
      }

      // An empty AUTHENTICATION_MODE value, or exactly OSA, marks the connection as OSA; a missing
      // key does not. The flag changes how names are stripped and joined below.
      if (connectionPropertiesTarget.ContainsKey("AUTHENTICATION_MODE"))
      {
        string authTypeString = connectionPropertiesTarget["AUTHENTICATION_MODE"];
        if (string.IsNullOrEmpty(authTypeString) || (string.Equals(authTypeString, "OSA")))
        {
          isTargetConnectionOSA = true;
        }
      }

      // The target's USER and DATABASE values feed both the qualified default names below and
      // GetValueTable.
      string userName = string.Empty;
      if (connectionPropertiesTarget.ContainsKey("USER"))
      {
        userName = connectionPropertiesTarget["USER"];
      }

      if (connectionPropertiesSource.ContainsKey("AUTHENTICATION_MODE"))
      {
        string authTypeString = connectionPropertiesSource["AUTHENTICATION_MODE"];
        if (string.IsNullOrEmpty(authTypeString) || (string.Equals(authTypeString, "OSA")))
        {
          isSourceConnectionOSA = true;
        }
      }
      string databaseName = string.Empty;
      if (connectionPropertiesTarget.ContainsKey("DATABASE"))
      {
        databaseName = connectionPropertiesTarget["DATABASE"];
      }

      // One SourceTargetNames is created per clipboard item, numbered from 1 in clipboard order.
      List<CopyToDatabaseViewModel.SourceTargetNames> sourceNames = new List<CopyToDatabaseViewModel.SourceTargetNames>();
      int i = 0;
      foreach (ClipboardItem cItem in pasteItems)
      {
        IIS.ItemInfoValue iiv = cItem.ItemInfoValue;

        CopyToDatabaseViewModel.SourceTargetNames sourceName = new CopyToDatabaseViewModel.SourceTargetNames();
        sourceName.ItemNumber = ++i;
        sourceName.SourceType = iiv.typeID;
        sourceName.TargetFullName = sourceName.TargetName = iiv.name;
        // The default target name is the part after the last dot, qualified with the target's
        // database and user when they are known. For gis.owner.Parcels with user editor and
        // database prod, this gives Parcels and prod.editor.Parcels; with only a user, it gives
        // editor.Parcels. A name without a dot, or whose last dot is its first character, keeps
        // its original form.
        dotPosition = sourceName.TargetFullName.LastIndexOf(".");
        if (dotPosition > 0)
        {
          sourceName.TargetName = sourceName.TargetFullName.Remove(0, dotPosition + 1);
          sourceName.TargetFullName = sourceName.TargetName;

          if ((userName.Length > 0) && (databaseName.Length > 0))
          {
            sourceName.TargetFullName = databaseName;
            sourceName.TargetFullName += ".";
            sourceName.TargetFullName += userName;
            sourceName.TargetFullName += ".";
            sourceName.TargetFullName += sourceName.TargetName;
          }
          else if (userName.Length > 0)
          {
            sourceName.TargetFullName = userName;
            sourceName.TargetFullName += ".";
            sourceName.TargetFullName += sourceName.TargetName;
          }
        }

        sourceName.TargetPath = targetConnectionPath;


        // fullName drops everything up to the last dot. For an OSA source or target this happens
        // twice, and the second Remove finds no dot and removes nothing. For a.b.C both paths give
        // C.
        string fullName = iiv.name;
  
        if (isTargetConnectionOSA | isSourceConnectionOSA)
        {
          dotPosition = iiv.name.LastIndexOf(".");
          fullName = iiv.name.Remove(0, dotPosition + 1);
        }

        dotPosition = fullName.LastIndexOf(".");
        fullName = fullName.Remove(0, dotPosition + 1);
        sourceName.TargetName = fullName;

        // With a destination feature dataset, the qualified name above is replaced by
        // dataset\name. Non-OSA targets use Path.Combine, and its exception on invalid path
        // characters ends the paste with a message. OSA targets use a plain backslash join. FDS
        // and Parcels give FDS\Parcels.
        if (targetFeatureDatasetName.Length > 0)
        {
          if (isTargetConnectionOSA == false)
          {
            try
            {
              sourceName.TargetFullName = System.IO.Path.Combine(targetFeatureDatasetName, fullName);
            }
            catch (Exception ex)
            {
              DialogManager.ShowMessageBox(ex.Message, DatabaseConnectionViewRes.CopyPasteErrorTitle,
                MessageBoxButton.OK, MessageBoxImage.Error);
              return false;
            }
          }
          else
          {
            sourceName.TargetFullName = targetFeatureDatasetName;
            sourceName.TargetFullName += @"\";
            sourceName.TargetFullName += fullName;
          }
        }
        else
        if (sourceName.TargetFullName.Length <= 0)
        {
          // Reached only without a destination feature dataset. A target full name that is still
          // empty here falls back to the stripped name.
          sourceName.TargetFullName = fullName;
        }

        // The source database type comes from the catalog path extension combined with the type ID
        // prefix. An item outside a recognised database stops the whole batch with the invalid
        // data source message.
        string sourceTypeID = GetDataSourceTypeID(iiv.catalogPath, iiv.typeID);
        if (string.IsNullOrEmpty(sourceTypeID))
        {
          DialogManager.ShowMessageBox(DatabaseConnectionViewRes.InvalidDataSourceLabel + ".\n\n",
            DatabaseConnectionViewRes.CopyPasteErrorTitle,
            MessageBoxButton.OK, MessageBoxImage.Error);
          return false;
        }

        int fileExtensionSize = GetFileExtensionSize(iiv.catalogPath, sourceTypeID);
        // Splits the source path at its database extension. For D:\x\a.gdb\FDS\roads as
        // database_fgdb, the data source path is D:\x\a.gdb, the dot sits at 6 and the extension
        // size is 4. SourceFullName is then FDS\roads and SourcePath is D:\x\a.gdb. Nothing is set
        // when no character follows the extension and separator.
        dotPosition = GetDataSourceTypeDotPosition(GetDataSourcePath(iiv.catalogPath, sourceTypeID), sourceTypeID);
        if ((dotPosition > 0) && ((dotPosition + 1 + fileExtensionSize) < iiv.catalogPath.Length))
        {
          // SourcePath keeps the extension, because Remove at dotPosition plus the extension size
          // cuts just before the separator.
          string temp = iiv.catalogPath.Remove(0, dotPosition + 1 + fileExtensionSize);
          sourceName.SourceFullName = temp;
          sourceName.SourceName = temp;
          sourceName.SourcePath = iiv.catalogPath.Remove(dotPosition + fileExtensionSize);
          // Type IDs containing fgdb_network, egdb_network, fgdb_gn or egdb_gn keep the full
          // relative name. Others are reduced to the bare class name. FDS\gis.owner.roads loses
          // the dataset part in GetFeatureClassName and the qualifiers in ParseFeatureClassName,
          // and ends as roads.
          if (sourceName.SourceType.Contains("fgdb_network") == false
            && sourceName.SourceType.Contains("egdb_network") == false
            && sourceName.SourceType.Contains("fgdb_gn") == false
            && sourceName.SourceType.Contains("egdb_gn") == false)
          {
            string checkString = string.Empty;
            isFullName = HasOSAString(sourceName.SourceFullName);
            checkString = GetFeatureClassName(sourceName.SourceFullName, isFullName);
            checkString = ParseFeatureClassName(checkString);
            sourceName.SourceName = checkString;
            dotPosition = sourceName.SourceName.LastIndexOf(".");
            if (dotPosition > 0)
            {
              sourceName.SourceName = sourceName.SourceName.Remove(0, dotPosition + 1);
            }
          }
        }

        // Get target name
        string targetTypeString = itemDestination.TypeID;
        // For enterprise, mobile and file geodatabase destinations with something after the
        // extension, TargetName becomes that trailing part and TargetPath is cut back to the
        // database file or folder. A destination at the database root keeps the defaults set
        // above. The mobile check uses 12, the length of .geodatabase, plus one for the separator.
        if (string.Equals(targetTypeString, "database_egdb"))
        {
          dotPosition = itemDestination.Path.IndexOf(".sde");
          if ((dotPosition > 0) && ((dotPosition + 5) < itemDestination.Path.Length))
          {
            if (!targetTypeString.Contains("dataset_egdb"))
            {
              sourceName.TargetName = itemDestination.Path.Remove(0, dotPosition + 1 + (".sde").Length);
            }
            sourceName.TargetPath = itemDestination.Path.Remove(dotPosition + (".sde").Length);
          }
        }
        else if (string.Equals(targetTypeString, "database_mgdb"))
        {
          dotPosition = itemDestination.Path.IndexOf(".geodatabase");
          if ((dotPosition > 0) && ((dotPosition + 12 + 1) < itemDestination.Path.Length))
          {
            if (!targetTypeString.Contains("dataset_mgdb"))
            {
              sourceName.TargetName = itemDestination.Path.Remove(0, dotPosition + 1 + (".geodatabase").Length);
            }
            sourceName.TargetPath = itemDestination.Path.Remove(dotPosition + (".geodatabase").Length);
          }
        }
        else if (string.Equals(targetTypeString, "database_fgdb"))
        {
          dotPosition = itemDestination.Path.LastIndexOf(".gdb");
          if ((dotPosition > 0) && ((dotPosition + 5) < itemDestination.Path.Length))
          {
            if (!targetTypeString.Contains("dataset_fgdb"))
            {
              sourceName.TargetName = itemDestination.Path.Remove(0, dotPosition + 1 + (".gdb").Length);
            }
            sourceName.TargetPath = itemDestination.Path.Remove(dotPosition + (".gdb").Length);
          }
        }

        sourceNames.Add(sourceName);
      }


      // The view model starts from the first entry and the OSA flags, then receives every entry.
      // An empty prepared collection means nothing can be copied, so the method returns false.
      CopyToDatabaseViewModel vm = new CopyToDatabaseViewModel(sourceNames[0], isSourceConnectionOSA, isTargetConnectionOSA);
      await vm.PreparePasteSpecialMultiple(sourceNames, targetFeatureDatasetName);
      if (vm.SourceTargetNameCollection.Count == 0)
        return false;

      // With the dialog shown, any result other than an explicit true cancels the paste.
      if (showDialog)
      {
        DialogManager.ShowDialog(vm);
        if (vm.DialogResult != true)
          return false;
      }

      string isValue = string.Empty;
      // A non-empty value table from the view model becomes the tool's fourth argument. Only when
      // it is empty is a configuration keyword requested for the tool environment.
      string valueTable = vm.GetValueTable(userName, databaseName);
      if ((valueTable == null) || (valueTable.Length == 0))
      {
        isValue = vm.GetConfigKeyword();
      }

      // Joins the source entries into one input string of the form 'path\fullname' Type, separated
      // by a semicolon and a space, with no separator after the last entry. Two feature classes
      // from D:\x\a.gdb give 'D:\x\a.gdb\roads' FeatureClass; 'D:\x\a.gdb\rivers' FeatureClass.
      string processPathValue = string.Empty;
      string processPathTargetName = string.Empty;
      string processPathTargetPath = string.Empty;
      int ip = sourceNames.Count();
      i = 0;
      foreach (CopyToDatabaseViewModel.SourceTargetNames sName in sourceNames)
      {
        i++;
        string valueString = "";
        // An unmapped type gives an empty data type, which leaves just the quoted path in that
        // entry.
        valueString = this.GetDatatypeFromTypeID(sName.SourceType);

        string pName = sName.SourcePath;

        isFullName = HasOSAString(sName.SourceFullName);

        if (sName.SourcePath.Contains(" "))
        {
          pName = "'";
          pName += sName.SourcePath;
          if (i == 1)
          {
            processPathValue = pName;
          }
          else
          {
            processPathValue += pName;
          }
          processPathValue += @"\";
          processPathValue += sName.SourceFullName;
          processPathValue += @"'";
          processPathValue += " ";
          processPathValue += valueString;
        }
        else
        {
          if (i == 1)
          {
            processPathValue = "'";
          }
          else
          {
            processPathValue += "'";
          }
          processPathValue += sName.SourcePath;
          processPathValue += @"\";
          processPathValue += sName.SourceFullName;
          processPathValue += "' ";
          processPathValue += valueString;
        }

        if (i < ip)
        {
          processPathValue += "; ";
        }


        // Starts from the default target name and replaces it with the TargetName of the first
        // collection entry whose source type ID and source full name match this item. That entry
        // carries any rename made in the dialog. The search starts over for each item.
        string ptargetName = String.Empty;
        foreach (CopyToDatabaseViewModel.SourceTargetNames pSourceNames in vm.SourceTargetNameCollection)
        {
          ptargetName = sName.TargetName;
          if (string.Equals(pSourceNames.SourceTypeID, sName.SourceType))
          {
            if ((String.Equals(pSourceNames.SourceFullName, this.GetFeatureClassName(sName.SourceFullName, isFullName)) 
              && (String.Equals(pSourceNames.TargetName, this.GetFeatureClassName(sName.TargetName, isFullName)) == false))
              || (String.Equals(pSourceNames.SourceFullName, this.GetFeatureClassName(sName.SourceFullName, isFullName))))
            {
              ptargetName = pSourceNames.TargetName;
              break;
            }
          }
        }
        // Target names are joined in the same order and with the same separator as the inputs, so
        // the nth name belongs to the nth input.
        if (i == 1)
        {
          processPathTargetName = ptargetName;
        }
        else
        {
          processPathTargetName += ptargetName;
        }
        if (i < ip)
        {
          processPathTargetName += "; ";
        }

        // The output location is always the destination item's full path, including any feature
        // dataset part.
        processPathTargetPath = itemDestination.Path;

      }

      // File-based items flagged at copy time are refused here, after the names were built but
      // before the tool runs.
      if (IsShapeFileOnClipboard() || IsCadFileOnClipboard() || IsRasterFileOnClipboard() || IsBimFileWorkspaceOnClipboard())
      {
        DialogManager.ShowMessageBox("Copy/Paste is not supported for Shape, Cad or Raster File.", Catalog.Properties.Resources.CopyFailed,
          MessageBoxButton.OK, MessageBoxImage.Question);
        return false;
      }


      return (await PasteSpecialMultiple(processPathValue, processPathTargetPath, processPathTargetName,
        valueTable, isValue, itemDestination));
    }

    /// <summary>
    /// Runs the CopyMultiple tool with the input list, output location, base names and value table,
    /// attaching the destination's progress display when it has one. A non-empty configuration
    /// keyword is passed as a tool environment. On failure, the tool messages are shown (or the
    /// message log or a default text if there are none) and false is returned. On success the
    /// destination is refetched.
    /// </summary>
    private async Task<bool> PasteSpecialMultiple(string inputData, string outputLocation, string outputBaseName, string secondaryTargetNames,
      string envVariableConfigKeyword, Item destination, bool initialRun = true)
    {
      IProgressData progress = (destination as IProgressItem)?.Progress;
      GeodatabaseTask gdbTask;
      if (progress != null)
      {
        progress.Text = Catalog.Properties.Resources.CopyingMessage;
        progress.ShowStatus = false;
        gdbTask = new GeodatabaseTask(outputLocation, "management.CopyMultiple", true, progress);
      }
      else
      {
        gdbTask = new GeodatabaseTask(outputLocation,"management.CopyMultiple");
      }

      // MakeValueArray wraps the four strings as tool parameter values in order: inputs, output
      // location, target names, value table.
      var args = Geoprocessing.MakeValueArray(inputData, outputLocation, outputBaseName, secondaryTargetNames);

      gdbTask.Start();
      IGPResult result;
      if (envVariableConfigKeyword != null && envVariableConfigKeyword.Length > 0)
      {
        var environs = Geoprocessing.MakeEnvironmentArray(configKeyword: envVariableConfigKeyword);
        result = await Geoprocessing.ExecuteToolAsync(
         gdbTask.GPTool,
         args,
         environs,
         gdbTask.CancelToken,
         gdbTask.ToolExecuteEventHandler,
         GPExecuteToolFlags.RefreshProjectItems);
      }
      else
      {
        result = await Geoprocessing.ExecuteToolAsync(
         gdbTask.GPTool,
         args,
         null,
         gdbTask.CancelToken,
         gdbTask.ToolExecuteEventHandler,
         GPExecuteToolFlags.RefreshProjectItems);
      }


      // Failure is reported either by the task wrapper or by the result. Both cases stop the task
      // before returning.
      if (gdbTask.OperationFailed || result.IsFailed)
      {
        var messages = gdbTask.Messages;
        if (messages != null && messages.Count() > 0)
        {
          Geoprocessing.ShowMessageBox(gdbTask.Messages,
            Catalog.Properties.Resources.CopyFailed, GPMessageBoxStyle.Error);
        }
        else
        {
          DialogManager.ShowMessageBox(gdbTask.MessageLog == null ?
            Catalog.Properties.Resources.CopyFailedMessage : gdbTask.MessageLog,
            Catalog.Properties.Resources.CopyFailed, MessageBoxButton.OK, MessageBoxImage.Error);
        }
        gdbTask.Stop();
        return false;
      }

      // The refetch runs on the QueuedTask thread. An exception there turns an otherwise
      // successful copy into false after showing the message, and Stop is called on each path.
      return await QueuedTask.Run(() =>
      {
        try
        {
          // cause the node to refresh and get children
          ((IItemInternal)destination).Fetch(BrowseConcerns.Refresh);

        }
        catch (Exception ex)
        {
          DialogManager.ShowMessageBox(ex.Message, Catalog.Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
          gdbTask.Stop();
          return false;
        }
        gdbTask.Stop();
        return true;
      });
    }

    /// <summary>
    /// True when the tool result lists a parameter named associated_data. Paste and PasteMultiple
    /// then refresh the whole destination instead of adding the returned items one by one.
    /// </summary>
    private bool HasAssociatedData(IGPResult gpResultItem)
    {
      if (gpResultItem == null || gpResultItem.Parameters == null)
        return false;

      foreach (var param in gpResultItem.Parameters)
      {
        // Parameters are compared by name only; the value is not inspected.
        if (param.Item1 == "associated_data")
          return true;
      }

      return false;
    }

    //Multiple: Dataset, Feature Class, Feature Dataset, raster, table
    //single: Cadrawing, network dataset, replica, toolbox
    private async Task<bool> Paste(IIS.ItemInfoValue iiv, Item destination, bool initialRun = true, bool isMove = false)
    {
      // Copies one item with the Copy tool. Whole file or mobile geodatabases and locators are
      // copied as a unit under a unique name in the destination folder, or in the source's own
      // folder when the destination is a project container. Anything else is copied into the
      // destination database, with connection properties, qualified names and the CopyToDatabase
      // naming rules applied. Failures show messages and throw 'paste failed'. Success refreshes
      // the destination or adds the new item to it.
      if (destination == null)
        return false;
      
      string itemName = iiv.name;
      string itemPath = iiv.catalogPath;
      string itemTypeID = iiv.typeID;
      int dotPosition = -1;
      string sourceConnectionPath = string.Empty;
      string targetConnectionPath = string.Empty;
      string userName = string.Empty;
      string databaseName = string.Empty;
      string targetFeatureDatasetName = string.Empty;
      bool isSourceConnectionOSA = false;
      bool isTargetConnectionOSA = false;

      // The progress text says moving or copying depending on isMove. Without a progress-capable
      // destination, the task runs without a progress display.
      IProgressData progress = (destination as IProgressItem)?.Progress;
      GeodatabaseTask gdbTask;
      if (progress != null)
      {
        progress.Text = isMove ? Catalog.Properties.Resources.MovingTitle : Catalog.Properties.Resources.CopyingMessage;
        progress.ShowStatus = false;
        gdbTask = new GeodatabaseTask(itemName, "Copy_management", true, progress);
      }
      else
      {
        gdbTask = new GeodatabaseTask(itemName,"Copy_management");
      }
      
      // Whole geodatabases and locators keep their own name and skip all of the connection work
      // below.
      bool copyFileGDBorMGDB = (iiv.typeID == "database_fgdb") || (iiv.typeID == "database_mgdb") || IsLocatorOnClipboard();

      //File name
      string newItemName;
      if (copyFileGDBorMGDB)
      {
        newItemName = itemName;
      }
      else
      {
        // Dataset copies drop any owner qualifier, so gis.owner.roads becomes roads.
        int lastDot = itemName.LastIndexOf('.');
        if (lastDot != -1)
        {
          newItemName = itemName.Substring(lastDot + 1);
        }
        else
        {
          newItemName = itemName;
        }

        // The target connection path is the physical path when set; otherwise it is the
        // destination path cut after .sde\ or .gdb\. C:\c\conn.sde\gis.owner.FDS gives
        // C:\c\conn.sde.
        targetConnectionPath = destination.PhysicalPath;
        if (targetConnectionPath.Length <= 0)
        {
          dotPosition = -1;
          dotPosition = destination.Path.LastIndexOf(".sde" + '\\');
          if (dotPosition <= 0)
            dotPosition = destination.Path.LastIndexOf(".gdb" + '\\');

          if ((dotPosition > 0) && ((dotPosition + 5) < destination.Path.Length))
          {
            targetConnectionPath = destination.Path.Remove(dotPosition + 4, destination.Path.Length - (dotPosition + 4));
          }
          else
          {
            targetConnectionPath = destination.Path;
          }
        }

        IDictionary<string, string> connectionPropertiesTarget = new Dictionary<string, string>();
        try
        {
          connectionPropertiesTarget =
            await DatabaseConnectionManager.GetDatabaseConnectionPropertyDictionaryAsync(targetConnectionPath);
        }
        catch { }

        // Any target path containing .sde must pass a connection test; otherwise the paste returns
        // false without copying.
        if (targetConnectionPath.Contains(".sde") && (DatabaseConnectionManager.TestDatabaseConnection(targetConnectionPath, true) == false))
        {
          return false;
        }

        if (connectionPropertiesTarget.ContainsKey("AUTHENTICATION_MODE"))
        {
          string authTypeString = connectionPropertiesTarget["AUTHENTICATION_MODE"];
          if (string.IsNullOrEmpty(authTypeString) || (string.Equals(authTypeString, "OSA")))
          {
            isTargetConnectionOSA = true;
          }
        }

        userName = string.Empty;
        if (connectionPropertiesTarget.ContainsKey("USER"))
        {
          userName = connectionPropertiesTarget["USER"];
        }
        else
        {
          // Without a USER property, a SQL Server client with an OSA target gets the user name
          // DBO, which is later passed to GetValueTable.
          bool IsSQLServerDB = false;
          if (connectionPropertiesTarget.ContainsKey("DBCLIENT") && (connectionPropertiesTarget["DBCLIENT"].Contains("sqlserver")))
          {
            IsSQLServerDB = true;
          }
          if (IsSQLServerDB & isTargetConnectionOSA)
          {
            userName = "DBO";
          }
        }

        databaseName = string.Empty;
        if (connectionPropertiesTarget.ContainsKey("DATABASE"))
        {
          databaseName = connectionPropertiesTarget["DATABASE"];
        }

        // The source connection path follows the same rule as the target: the physical path, or
        // the catalog path cut after .sde\ or .gdb\.
        sourceConnectionPath = iiv.physicalPath;
        if (sourceConnectionPath.Length <= 0)
        {
          dotPosition = -1;
          dotPosition = iiv.catalogPath.LastIndexOf(".sde" + '\\');
          if (dotPosition <= 0)
            dotPosition = iiv.catalogPath.LastIndexOf(".gdb" + '\\');

          if ((dotPosition > 0) && ((dotPosition + 5) < iiv.catalogPath.Length))
          {
            sourceConnectionPath = iiv.catalogPath.Remove(dotPosition + 4, iiv.catalogPath.Length - (dotPosition + 4));
          }
          else
          {
            sourceConnectionPath = iiv.catalogPath;
          }
        }

        IDictionary<string, string> connectionPropertiesSource = new Dictionary<string, string>();
        try
        {
          connectionPropertiesSource =
            await DatabaseConnectionManager.GetDatabaseConnectionPropertyDictionaryAsync(sourceConnectionPath);
        }
        catch { }

        if (connectionPropertiesSource.ContainsKey("AUTHENTICATION_MODE"))
        {
          string authTypeString = connectionPropertiesSource["AUTHENTICATION_MODE"];
          if (string.IsNullOrEmpty(authTypeString) || (string.Equals(authTypeString, "OSA")))
          {
            isSourceConnectionOSA = true;
          }
        }
      }
      
      string destPath = string.Empty;
      string destData = string.Empty;
      // Project containers take the folder of the source item as the destination folder. Other
      // destinations are split at .sde\ or .gdb\. C:\c\conn.sde\gis.owner.FDS gives destData
      // C:\c\conn.sde and the dataset name gis.owner.FDS. That name is reduced to FDS, by the
      // last-dot rule for OSA targets or by ParseFeatureDatasetName otherwise.
      if (destination is IProjectItemContainer)
      {
        destData = System.IO.Path.GetDirectoryName(itemPath);
      }
      else
      {
        //get the parent folder name as target path
        dotPosition = -1;
        dotPosition = destination.Path.LastIndexOf(".sde" + '\\');
        if (dotPosition <= 0)
          dotPosition = destination.Path.LastIndexOf(".gdb" + '\\');

        if ((dotPosition > 0) && ((dotPosition + 5) < destination.Path.Length))
        {
          destData = destination.Path.Remove(dotPosition + 4, destination.Path.Length - (dotPosition + 4));

          targetFeatureDatasetName = destination.Path.Remove(0, dotPosition + 5);
          if (isTargetConnectionOSA)
          {
            dotPosition = targetFeatureDatasetName.LastIndexOf(".");
            targetFeatureDatasetName = targetFeatureDatasetName.Remove(0, dotPosition + 1);
          }
          else
          {
            targetFeatureDatasetName = ParseFeatureDatasetName(targetFeatureDatasetName);
          }
        }
        else
        {
          destData = destination.Path;
        }
      }

      // Whole databases get a free name such as a_1.gdb. Datasets are placed at destData\FDS\name
      // or destData\name, and a Path.Combine failure on invalid characters ends with a message and
      // false.
      if (copyFileGDBorMGDB)
      {
        destPath = GenerateNewPathIfFileGDBorMGDBAlreadyExists(destData, itemName);
      }
      else
      {
        if (targetFeatureDatasetName.Length > 0)
        {
          try
          {
            destPath = System.IO.Path.Combine(destData, targetFeatureDatasetName);
            destPath = System.IO.Path.Combine(destPath, newItemName);
          }
          catch (Exception ex)
          {
            DialogManager.ShowMessageBox(ex.Message, DatabaseConnectionViewRes.CopyPasteErrorTitle,
              MessageBoxButton.OK, MessageBoxImage.Error);
            return false;
          }
        }
        else
        {
          try
          {
            destPath = System.IO.Path.Combine(destData, newItemName);
          }
          catch (Exception ex)
          {
            DialogManager.ShowMessageBox(ex.Message, DatabaseConnectionViewRes.CopyPasteErrorTitle,
              MessageBoxButton.OK, MessageBoxImage.Error);
            return false;
          }
        }
      }

      var args = new List<string>();
      string dataTypeName = "";
      if (!copyFileGDBorMGDB)
      {
        List<CopyToDatabaseViewModel.SourceTargetNames> sourceNames = new List<CopyToDatabaseViewModel.SourceTargetNames>();
        CopyToDatabaseViewModel.SourceTargetNames sourceName = new CopyToDatabaseViewModel.SourceTargetNames();

        sourceName.SourceType = iiv.typeID;

        string fullName = iiv.name;

        // As in GDBPasteSpecialMultiple, an OSA source or target reduces the name to the part
        // after its last dot. Otherwise the qualified name is kept as the target full name.
        if (isTargetConnectionOSA | isSourceConnectionOSA)
        {
          dotPosition = iiv.name.LastIndexOf(".");
          fullName = iiv.name.Remove(0, dotPosition + 1);
        }

        sourceName.TargetName = fullName;

        if (targetFeatureDatasetName.Length > 0)
        {
          try
          {
            sourceName.TargetFullName = System.IO.Path.Combine(targetFeatureDatasetName, fullName);
          }
          catch (Exception ex)
          {
            DialogManager.ShowMessageBox(ex.Message, DatabaseConnectionViewRes.CopyPasteErrorTitle,
              MessageBoxButton.OK, MessageBoxImage.Error);
            return false;
          }
        }
        else
        {
          sourceName.TargetFullName = fullName;
        }
        sourceName.TargetPath = destination.Path;

        // TargetName always ends up unqualified, even when TargetFullName keeps gis.owner.roads.
        dotPosition = fullName.LastIndexOf(".");
        if (dotPosition > 0)
        {
          sourceName.TargetName = fullName.Remove(0, dotPosition + 1);
        }

        // The source database kind is read from the catalog path, checking .sde before .gdb before
        // an sqlite type ID. A source matching none of them returns false without a message.
        string sourceTypeString = string.Empty;
        if (iiv.catalogPath.Contains(".sde"))
        {
          sourceTypeString = "database_egdb";
        }
        else if (iiv.catalogPath.Contains(".gdb"))
        {
          sourceTypeString = "database_fgdb";
        }
        else if (iiv.typeID.Contains("sqlite"))
        {
          sourceTypeString = "database_sqlite";
        }

        if (string.Equals(sourceTypeString, "database_egdb"))
        {
          // For an enterprise source, C:\c\conn.sde\gis.owner.roads gives SourceFullName
          // gis.owner.roads and SourcePath C:\c\conn.sde; with OSA involved, SourceFullName is
          // just roads. Outside the network and trace type IDs listed below, the source name is
          // then reduced to roads through GetFeatureClassName and ParseFeatureClassName.
          dotPosition = iiv.catalogPath.IndexOf(".sde");
          if ((dotPosition > 0) && ((dotPosition + 5) < iiv.catalogPath.Length))
          {
            string temp = iiv.catalogPath.Remove(0, dotPosition + 1 + (".sde").Length);
            if (isTargetConnectionOSA | isSourceConnectionOSA)
            {
              int osaDotPosition = iiv.catalogPath.LastIndexOf(".");
              temp = iiv.catalogPath.Remove(0, osaDotPosition + 1);
            }
            sourceName.SourceFullName = sourceName.SourceName = temp;
            sourceName.SourcePath = iiv.catalogPath.Remove(dotPosition + (".sde").Length);
            if (sourceName.SourceType.Contains("fgdb_network") == false
              && sourceName.SourceType.Contains("egdb_network") == false
              && sourceName.SourceType.Contains("fgdb_gn") == false
              && sourceName.SourceType.Contains("egdb_gn") == false
              && sourceName.SourceType.Contains("fgdb_utility_network") == false
              && sourceName.SourceType.Contains("mgdb_utility_network") == false
              && sourceName.SourceType.Contains("egdb_utility_network") == false
              && sourceName.SourceType.Contains("fgdb_trace_network") == false
              && sourceName.SourceType.Contains("mgdb_trace_network") == false
              && sourceName.SourceType.Contains("egdb_trace_network") == false)
            {
              string checkString = string.Empty;
              checkString = GetFeatureClassName(sourceName.SourceFullName, false);
              checkString = ParseFeatureClassName(checkString);
              sourceName.SourceName = checkString;
              dotPosition = sourceName.SourceName.LastIndexOf(".");
              if (dotPosition > 0)
              {
                sourceName.SourceName = sourceName.SourceName.Remove(0, dotPosition + 1);
              }
            }
          }
        }
        else if (string.Equals(sourceTypeString, "database_fgdb"))
        {
          // A file geodatabase source is split at the last .gdb in its path. Unlike the enterprise
          // branch, SourceFullName itself is replaced here by the reduced name.
          dotPosition = iiv.catalogPath.LastIndexOf(".gdb");
          if ((dotPosition > 0) && ((dotPosition + 5) < iiv.catalogPath.Length))
          {
            sourceName.SourceFullName = sourceName.SourceName = iiv.catalogPath.Remove(0, dotPosition + 1 + (".gdb").Length);
            sourceName.SourcePath = iiv.catalogPath.Remove(dotPosition + (".gdb").Length);
            if (sourceName.SourceType.Contains("fgdb_network") == false
              && sourceName.SourceType.Contains("egdb_network") == false
              && sourceName.SourceType.Contains("fgdb_gn") == false
              && sourceName.SourceType.Contains("egdb_gn") == false
              && sourceName.SourceType.Contains("fgdb_utility_network") == false
              && sourceName.SourceType.Contains("mgdb_utility_network") == false
              && sourceName.SourceType.Contains("egdb_utility_network") == false
              && sourceName.SourceType.Contains("fgdb_trace_network") == false
              && sourceName.SourceType.Contains("mgdb_trace_network") == false
              && sourceName.SourceType.Contains("egdb_trace_network") == false)
            {
              string checkString = string.Empty;
              checkString = GetFeatureClassName(sourceName.SourceFullName, false);
              checkString = ParseFeatureClassName(checkString);
              sourceName.SourceFullName = checkString;
              sourceName.SourceName = sourceName.SourceFullName;
            }
            dotPosition = sourceName.SourceFullName.LastIndexOf(".");
            if (dotPosition > 0)
            {
              sourceName.SourceName = sourceName.SourceFullName.Remove(0, dotPosition + 1);
            }
          }
        }
        else if (string.Equals(sourceTypeString, "database_sqlite"))
        {
          // SQLite sources prefer .sqlite and fall back to .gpkg only when .sqlite is absent. The
          // dotPosition + 8 and + 6 checks require a separator and at least one character after
          // the seven- or five-character extension. If .sqlite is present with nothing after it,
          // no source names are set.
          dotPosition = iiv.catalogPath.IndexOf(".sqlite");

          int fileExtensionLen = -1;
          if ((dotPosition > 0) && ((dotPosition + 8) < iiv.catalogPath.Length))
          {
            fileExtensionLen = (".sqlite").Length;
          }
          else if (dotPosition < 0)
          {
            dotPosition = iiv.catalogPath.IndexOf(".gpkg");
            if ((dotPosition > 0) && ((dotPosition + 6) < iiv.catalogPath.Length))
            {
              fileExtensionLen = (".gpkg").Length;
            }
          }

          // fileExtensionLen stays -1 unless a check above found an extension followed by a child
          // name. In that case the source names remain at their defaults.
          if ((dotPosition > 0) && (fileExtensionLen > 0))
          {
            sourceName.SourceFullName = sourceName.SourceName = iiv.catalogPath.Remove(0, dotPosition + 1 + fileExtensionLen);
            sourceName.SourcePath = iiv.catalogPath.Remove(dotPosition + fileExtensionLen);
            dotPosition = sourceName.SourceFullName.LastIndexOf(".");
            if (dotPosition > 0)
            {
              sourceName.SourceName = sourceName.SourceFullName.Remove(0, dotPosition + 1);
            }
          }
        }
        else
        {
          return false;
        }

        // Get target name
        string targetTypeString = destination.TypeID;
        // Destination names depend on the database kind. A database_ type with a child part takes
        // that part as TargetName, while a dataset_ type keeps its TargetName and only shortens
        // TargetPath to the database. SQLite destinations only shorten TargetPath, and any other
        // destination type ends with false.
        if ((string.Equals(targetTypeString, "database_egdb")) || (string.Equals(targetTypeString, "dataset_egdb")))
        {
          dotPosition = destination.Path.IndexOf(".sde");
          if ((dotPosition > 0) && ((dotPosition + 5) < destination.Path.Length))
          {
            if (!targetTypeString.Contains("dataset_egdb"))
            {
              sourceName.TargetName = destination.Path.Remove(0, dotPosition + 1 + (".sde").Length);
            }
            sourceName.TargetPath = destination.Path.Remove(dotPosition + (".sde").Length);
          }
        }
        else if ((string.Equals(targetTypeString, "database_fgdb")) || (string.Equals(targetTypeString, "dataset_fgdb")))
        {
          dotPosition = destination.Path.LastIndexOf(".gdb");
          if ((dotPosition > 0) && ((dotPosition + 5) < destination.Path.Length))
          {
            if (!targetTypeString.Contains("dataset_fgdb"))
            {
              sourceName.TargetName = destination.Path.Remove(0, dotPosition + 1 + (".gdb").Length);
            }
            sourceName.TargetPath = destination.Path.Remove(dotPosition + (".gdb").Length);
          }
        }
        else if (string.Equals(targetTypeString, "database_sqlite"))
        {
          dotPosition = destination.Path.IndexOf(".sqlite");

          int fileExtensionLen = -1;
          if ((dotPosition > 0) && ((dotPosition + 8) < destination.Path.Length))
          {
            fileExtensionLen = (".sqlite").Length;
          }
          else if (dotPosition < 0)
          {
            dotPosition = destination.Path.IndexOf(".gpkg");
            if ((dotPosition > 0) && ((dotPosition + 6) < destination.Path.Length))
            {
              fileExtensionLen = (".gpkg").Length;
            }
          }

          if ((dotPosition > 0) && (fileExtensionLen > 0))
          {
            sourceName.TargetPath = destination.Path.Remove(dotPosition + fileExtensionLen);
          }
        }
        else
        {
          return false;
        }
        sourceNames.Add(sourceName);

        //UI to confirm target name
        CopyToDatabaseViewModel vm = new CopyToDatabaseViewModel(sourceNames[0], isSourceConnectionOSA, isTargetConnectionOSA);
        // No dialog is shown in this method. The view model only prepares the name collection, and
        // an empty collection means there is nothing to copy.
        await vm.PreparePasteSpecialMultiple(sourceNames, targetFeatureDatasetName);
        if (vm.SourceTargetNameCollection.Count == 0)
          return false;

        string secondaryTargetNames = vm.GetValueTable(userName, databaseName);
        if ((secondaryTargetNames == null) || (secondaryTargetNames.Length == 0))
        {
          vm.GetConfigKeyword();
        }

        // Builds the Copy tool arguments from the prepared entry. The source is path\fullname
        // followed by a space, then come target path\resolved name, the data type keyword and the
        // value table. For C:\c\conn.sde\gis.owner.roads pasted at the root of C:\c\other.sde, the
        // output starts with C:\c\other.sde\ followed by the resolved name.
        string sourcepath, processPathTargetName, secondaryTargetPath;
        sourcepath = processPathTargetName = secondaryTargetPath = string.Empty;
        int i, ip;
        ip = sourceNames.Count();
        i = 0;
        foreach (CopyToDatabaseViewModel.SourceTargetNames v_sourceName in sourceNames)
        {
          i++;

          // dataTypeName keeps the keyword of the last entry, and the failure handling after the
          // tool reads it.
          dataTypeName = GetDatatypeFromTypeID(v_sourceName.SourceType);

          if (i == 1)
          {
            sourcepath = v_sourceName.SourcePath;
          }
          else
          {
            sourcepath += v_sourceName.SourcePath;
          }
          sourcepath += @"\";
          sourcepath += v_sourceName.SourceFullName;
          sourcepath += " ";

          if (i < ip)
          {
            sourcepath += "; ";
          }

          string tempProcessPathTargetName = string.Empty;
          // An entry matching the source name supplies the target: its TargetFullName if the
          // dialog renamed it, otherwise its TargetName. For dataset_egdb and dataset_fgdb
          // destinations, the feature dataset part of the default full name is kept in front, so
          // FDS\roads renamed to roads_1 becomes FDS\roads_1. Path.Combine failures end with a
          // message and false.
          foreach (CopyToDatabaseViewModel.SourceTargetNames pSourceName in vm.SourceTargetNameCollection)
          {
            tempProcessPathTargetName = v_sourceName.TargetFullName;
            if (String.Equals(pSourceName.SourceName,this.GetFeatureClassName(v_sourceName.SourceName,false)) &&
              (String.Equals(pSourceName.TargetName, this.GetFeatureClassName(v_sourceName.TargetName,false)) == false))
            {
              string targetFeatureDatasetPath = string.Empty;
              if (destination.TypeID == "dataset_egdb" ||
                destination.TypeID == "dataset_fgdb")
              {
                targetFeatureDatasetPath = this.GetFeatureDatasetName(v_sourceName.TargetFullName, false);
              }
              if (targetFeatureDatasetPath.Length > 0)
              {
                try
                {
                  tempProcessPathTargetName = System.IO.Path.Combine(targetFeatureDatasetPath, pSourceName.TargetName);
                }
                catch (Exception ex)
                {
                  DialogManager.ShowMessageBox(ex.Message, DatabaseConnectionViewRes.CopyPasteErrorTitle,
                    MessageBoxButton.OK, MessageBoxImage.Error);
                  return false;
                }
              }
              else
              {
                tempProcessPathTargetName = pSourceName.TargetFullName;
              }
              break;
            }
            else if (String.Equals(pSourceName.SourceName, this.GetFeatureClassName(v_sourceName.SourceName, false)))
            {
              string targetFeatureDatasetPath = string.Empty;
              if (destination.TypeID == "dataset_egdb" ||
                destination.TypeID == "dataset_fgdb")
              {
                targetFeatureDatasetPath = this.GetFeatureDatasetName(v_sourceName.TargetFullName, false);
              }

              if (targetFeatureDatasetPath.Length > 0)
              {
                try
                {
                  tempProcessPathTargetName = System.IO.Path.Combine(targetFeatureDatasetPath, pSourceName.TargetName);
                }
                catch (Exception ex)
                {
                  DialogManager.ShowMessageBox(ex.Message, DatabaseConnectionViewRes.CopyPasteErrorTitle,
                    MessageBoxButton.OK, MessageBoxImage.Error);
                  return false;
                }
              }
              else
              {
                tempProcessPathTargetName = pSourceName.TargetName;
              }
              break;
            }
          }

          if (i == 1)
          {
            processPathTargetName = tempProcessPathTargetName;
          }
          else
          {
            processPathTargetName += tempProcessPathTargetName;
          }
          if (i < ip)
          {
            processPathTargetName += "; ";
          }

          if (i == 1)
          {
            secondaryTargetPath = v_sourceName.TargetPath;
          }
          else
          {
            secondaryTargetPath += v_sourceName.TargetPath;
          }
          secondaryTargetPath += @"\";
          secondaryTargetPath += tempProcessPathTargetName;
          if (i < ip)
          {
            secondaryTargetPath += "; ";
          }
          // Four arguments are appended per entry, in the order input, output, data type keyword
          // and value table.
          args.Add(sourcepath);
          args.Add(secondaryTargetPath);
          args.Add(dataTypeName);
          args.Add(secondaryTargetNames);
        }
      }
      else
      {
        // A whole database is copied from itemPath to the unique destPath, with its type ID as the
        // third argument.
        args.Add(itemPath);
        args.Add(destPath);
        args.Add(itemTypeID);
      }
        
      // Runs with no tool environment and no automatic project refresh. The refresh or item add
      // after success is done in this method.
      gdbTask.Start();
      var result = await Geoprocessing.ExecuteToolAsync(
        gdbTask.GPTool,
        args.ToArray(),
        null,
        gdbTask.CancelToken,
        gdbTask.ToolExecuteEventHandler,
        GPExecuteToolFlags.None);

      // Every failure path, including a name collision while copying a feature dataset, shows the
      // tool messages, stops the task and throws 'paste failed', so callers must catch.
      // GDBPaste(bool) does so with an empty catch.
      if (gdbTask.OperationFailed || result.IsFailed)
      {
        if (gdbTask.IsNameCollision && dataTypeName == "FeatureDataset")
        {
          // Copying/Moving a feature dataset/extension to another database that already has a featureclass with the same name will change 
          //                  the copy/move path needed and causes a GP tool failure-path cannot be found.
          if (!result.IsCanceled || !IsFeatureDatasetOnClipboard())
          {
            if (copyFileGDBorMGDB || (dataTypeName == "FeatureDataset"))
            {
              Geoprocessing.ShowMessageBox(gdbTask.Messages,
                Catalog.Properties.Resources.CopyFailed, GPMessageBoxStyle.Error);

              gdbTask.Stop();

              throw new Exception("paste failed");
            }

            gdbTask.Reset();
            string baseName;
            if (initialRun)
            {
              baseName = String.Concat(newItemName, "_1");
            }
            else
            {
              int index = newItemName.LastIndexOf('_');
              if (int.TryParse(newItemName.Substring(index + 1), out int number))
              {
                baseName = String.Format("{0}{1}", newItemName.Substring(0, index + 1), number + 1);
              }
              else
              {
                baseName = String.Concat(newItemName, "_1");
              }
            }

            gdbTask.Stop();
            iiv.name = baseName;
            return (await this.Paste(iiv, destination, false, false));
          }
        }

        Geoprocessing.ShowMessageBox(gdbTask.Messages, Catalog.Properties.Resources.CopyFailed, GPMessageBoxStyle.Error);
        gdbTask.Stop();
        throw new Exception("paste failed");
      }

      gdbTask.Stop();

      // After success with associated data or an enterprise target, the destination is updated in
      // bulk. A project container receives a copied file or mobile geodatabase as a new project
      // database, and other destinations reload their children. Otherwise the tool's return value
      // becomes the new item's name and path; the item is added to the destination and announced
      // with ProjectItemsChangedEvent.
      if (HasAssociatedData(result) || destination.TypeID == "database_egdb" || destination.TypeID == "dataset_egdb")
      {
        // cause the node to refresh and get children
        if (destination is IProjectItemContainer)
        {
          // Only a copied file or mobile geodatabase is added to the project container; other item
          // types get no follow-up there.
          if (itemTypeID == "database_fgdb" || itemTypeID == "database_mgdb")
            await InternalAddExistingGeodatabase(destPath);
        }
        else
        {
          await QueuedTask.Run(() => { ((IItemInternal)destination).RefreshChildren((BrowseConcerns?)null); return; });
        }
      }
      else
      {
        iiv.name = System.IO.Path.GetFileName(result.ReturnValue);
        iiv.catalogPath = result.ReturnValue;
        Item item = ItemCacheFactory.Current.CreateCachedProjectItem(iiv, false);

        var itemsList = new List<Item>() { item };
        destination.AddRangeToChildren(itemsList, false);
        ProjectItemsChangedEvent.Publish(new ProjectItemsChangedEventArgs(NotifyCollectionChangedAction.Add, itemsList, true));
      }
      return true;
    }

    /// <summary>
    /// Pastes several items at once. If every item is a feature dataset, feature class, table,
    /// relationship class, raster, mosaic, network or trajectory dataset, and the destination is
    /// not a general folder, GDBPasteSpecialLocal copies them into the database with naming rules.
    /// Anything else, including an empty list, goes to the CopyMultiple tool with quoted paths.
    /// </summary>
    internal async Task<bool> PasteMultiple(List<IIS.ItemInfoValue> iivs, Item destination, bool showDialog, bool isMove = false)
    {
      bool isGeoDatasetDataTypes = false;
      // One item of another kind switches the whole batch to CopyMultiple, and the loop stops at
      // that item.
      foreach (var iiv in iivs)
      {
        if (ItemInfoHelper.IsFeatureDataset(iiv.typeID) || ItemInfoHelper.IsFeatureClass(iiv.typeID) ||
          ItemInfoHelper.IsTable(iiv.typeID) || ItemInfoHelper.IsRelationshipClass(iiv.typeID) ||
          ItemInfoHelper.IsRasterDataset(iiv.typeID) || ItemInfoHelper.IsMosaicDataset(iiv.typeID) ||
          ItemInfoHelper.IsNetworkDataset(iiv.typeID) || ItemInfoHelper.IsTrajectoryDataset(iiv.typeID))
        {
          isGeoDatasetDataTypes = true;
        }
        else
        {
          isGeoDatasetDataTypes = false;
          break;
        }
      }

      if (isGeoDatasetDataTypes && destination != null && destination.TypeID != "folder_general")
      {
        return (await DatabaseModule.Current.GDBPasteSpecialLocal(iivs, destination, showDialog));
      }

      // Each entry is the double-quoted catalog path, a space and a type, joined by a semicolon
      // and a space; toolbox items use the type File. A toolbox followed by another file gives
      // "path1" File; "path2" followed by the second item's type ID.
      int i = 0;
      string paths = string.Empty;
      foreach (var iiv in iivs)
      {
        string path = iiv.catalogPath;
        path = "\"" + path + "\"";
        if (i == 0)
        {
          paths = path;
        }
        else
        {
          paths += "; ";
          paths += path;
        }
        paths += " ";

        if (iiv.typeID == "toolbox")
        {
          paths += "File";
        }
        else
        {
          paths += iiv.typeID;
        }

        i++;
      }


      IProgressData progress = (destination as IProgressItem)?.Progress;
      GeodatabaseTask gdbTask;
      if (progress != null)
      {
        progress.Text = isMove ? Catalog.Properties.Resources.MovingTitle : Catalog.Properties.Resources.CopyingMessage;
        progress.ShowStatus = false;
        gdbTask = new GeodatabaseTask(paths, "CopyMultiple_management", true, progress);
      }
      else
      {
        gdbTask = new GeodatabaseTask(paths, "CopyMultiple_management");
      }

      // CopyMultiple receives only the input list and the destination path; output names are left
      // to the tool.
      var args = new List<string>();
      args.Add(paths);
      args.Add(destination.Path);

      gdbTask.Start();

      var result = await Geoprocessing.ExecuteToolAsync(
       gdbTask.GPTool,
       args.ToArray(),
       null,
       gdbTask.CancelToken,
       gdbTask.ToolExecuteEventHandler,
       GPExecuteToolFlags.None);

      // Failure is read from the task wrapper and its stored result. Afterwards the destination is
      // reloaded, so items that were partly copied still show up.
      if (gdbTask.OperationFailed || gdbTask.Result == null)
      {
        Geoprocessing.ShowMessageBox(gdbTask.Messages, (isMove ? Catalog.Properties.Resources.MoveFailed : Catalog.Properties.Resources.CopyFailed), GPMessageBoxStyle.Error);

        //some items may hve failed to copy, and so we need to resync folder so user can see exactly whats there
        await QueuedTask.Run(() => { ((IItemInternal)destination).RefreshChildren((BrowseConcerns?)null); return; });

        gdbTask.Stop();
        return false;
      }

      gdbTask.Stop();
      // With associated data, no return value or an enterprise target, the children are reloaded.
      // Otherwise the return value is split at semicolons, and entries from index size onward are
      // read as outputs in input order: with 2 inputs, entries 2 and 3. Spaces and single quotes
      // are trimmed, so " 'C:\out\a.shp'" yields the name a.shp and the path C:\out\a.shp.
      if (HasAssociatedData(result) || result.ReturnValue == null || destination.TypeID == "database_egdb" || destination.TypeID == "dataset_egdb")  //geodatabases contain other and geodatabase items
      {
        // cause the node to refresh and get children
        await QueuedTask.Run(() => { ((IItemInternal)destination).RefreshChildren((BrowseConcerns?)null); return; });
      }
      else
      {
        int size = iivs.Count();
        List<Item> items = new List<Item>();
        var iiSArray = result.ReturnValue.Split(';');
        for (int k = 0; k < size; ++k)
        {
          IIS.ItemInfoValue iiv = iivs[k];
          string str = System.IO.Path.GetFileName(iiSArray[k + size]).Trim();
          iiv.name = str.Trim('\'');
          string sOutputPath = iiSArray[k + size].Trim();
          iiv.catalogPath = sOutputPath.Trim('\'');
          Item item = ItemCacheFactory.Current.CreateCachedProjectItem(iiv, false);
          items.Add(item);
        }

        destination.AddRangeToChildren(items, false);
        ProjectItemsChangedEvent.Publish(new ProjectItemsChangedEventArgs(NotifyCollectionChangedAction.Add, items, true));
      }
      return true;
    }

    //Get output path name after gp tool if file or folder exists
    private string GenerateNewPathIfFileGDBorMGDBAlreadyExists(string path, string originalName)
    {
      // Picks a free path for a copied geodatabase by appending _1, _2 and so on before the
      // extension. Both file and folder existence are tested. With Data.gdb and Data_1.gdb
      // present, the result is Data_2.gdb. The loop has no upper bound.
      string targetPath = System.IO.Path.Combine(path, originalName);
      //check file exists
      if ((System.IO.File.Exists(targetPath) == false) && (System.IO.Directory.Exists(targetPath) == false))
        return targetPath;
      //.gdb is considered as file. So need to extract exntension and name separately
      string extension = System.IO.Path.GetExtension(originalName);
      string name = System.IO.Path.GetFileNameWithoutExtension(originalName);
      string newName;
      int count = 1;
      while (true)
      {
        newName = string.Format("{0}_{1}{2}", name, count, extension);
        targetPath = System.IO.Path.Combine(path, newName);
        if ((System.IO.File.Exists(targetPath) == false) && (System.IO.Directory.Exists(targetPath) == false))
          return targetPath;
        count = count + 1;
      }
    }

    //File Based Items Copy and Paste
    internal bool IsShapeFileOnClipboard()
    {
      // Each Is...OnClipboard check needs both esri_project_itemOnClipboard and its own type flag.
      // UpdateGDBClipboardStateForCopy clears every type flag before setting those of the first
      // copied item.
      if (FrameworkApplication.State.Contains("esri_project_itemOnClipboard") &&
          FrameworkApplication.State.Contains("esri_project_shapeFileSelected"))
      {
        return true;
      }
      return false;
    }

    internal bool IsCadFileOnClipboard()
    {
      if (FrameworkApplication.State.Contains("esri_project_itemOnClipboard") &&
          FrameworkApplication.State.Contains("esri_project_cadFileSelected"))
      {
        return true;
      }
      return false;
    }

    internal bool IsBimFileWorkspaceOnClipboard()
    {
      if (FrameworkApplication.State.Contains("esri_project_itemOnClipboard") &&
          FrameworkApplication.State.Contains("esri_project_bimFileWorkspaceSelected"))
      {
        return true;
      }
      return false;
    }

    internal bool IsRasterFileOnClipboard()
    {
      if (FrameworkApplication.State.Contains("esri_project_itemOnClipboard") &&
          FrameworkApplication.State.Contains("esri_project_rasterFileSelected"))
      {
        return true;
      }
      return false;
    }

    internal bool IsVideoFileOnClipboard()
    {
      // Within this module, video files are checked only by GDBPaste(ItemInfoValue, Item, bool),
      // where they count as file-based items.
      if (FrameworkApplication.State.Contains("esri_project_itemOnClipboard") &&
          FrameworkApplication.State.Contains("esri_project_videoFileSelected"))
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Maps display type text to a data type keyword by substring, and the first match wins, so the
    /// order decides overlapping text. Unknown text gives an empty string.
    /// </summary>
    internal string GetDatatype(string sourceType)
    {
      string sType = string.Empty;

      if (sourceType.Contains("Feature Dataset"))
      {
        sType = "FeatureDataset";
      }
      else if (sourceType.Contains("Feature Class"))
      {
        sType = "FeatureClass";
      }
      else if (sourceType.Contains("Table"))
      {
        sType = "Table";
      }
      else if (sourceType.Contains("Relationship"))
      {
        sType = "RelationshipClass";
      }
      else if (sourceType.Contains("Raster Dataset"))
      {
        sType = "RasterDataset";
      }
      else if (sourceType.Contains("Mosaic Dataset"))
      {
        sType = "MosaicDataset";
      }
      else if (sourceType.Contains("Network Dataset"))
      {
        sType = "NetworkDataset";
      }
      else if (sourceType.Contains("Trajectory Dataset"))
      {
        sType = "TrajectoryDataset";
      }

      return sType;
    }

    /// <summary>
    /// Maps a type ID to the data type keyword used in this module's geoprocessing calls: paste
    /// input strings, the Copy tool's type argument and the grouping of deletions by type. Feature
    /// datasets are tested first, and an unrecognised type gives an empty string.
    /// </summary>
    internal string GetDatatypeFromTypeID(string typeID)
    {
      string sType = string.Empty;

      if (ItemInfoHelper.IsFeatureDataset(typeID))
      {
        sType = "FeatureDataset";
      }
      else if (ItemInfoHelper.IsFeatureClass(typeID))
      {
        sType = "FeatureClass";
      }
      else if (ItemInfoHelper.IsTable(typeID))
      {
        sType = "Table";
      }
      else if (ItemInfoHelper.IsRelationshipClass(typeID))
      {
        sType = "RelationshipClass";
      }
      else if (ItemInfoHelper.IsRasterDataset(typeID))
      {
        sType = "RasterDataset";
      }
      else if (ItemInfoHelper.IsMosaicDataset(typeID))
      {
        sType = "MosaicDataset";
      }
      else if (ItemInfoHelper.IsNetworkDataset(typeID))
      {
        sType = "NetworkDataset";
      }
      else if (ItemInfoHelper.IsTrajectoryDataset(typeID))
      {
        sType = "TrajectoryDataset";
      }

      return sType;
    }

    /// <summary>
    /// Finds where the database extension starts in a path. The extension is chosen from the type
    /// ID, and an occurrence followed by a backslash is preferred over the last bare one.
    /// D:\x\a.gdb\roads with database_fgdb gives 6. An unknown type or a missing extension gives
    /// -1.
    /// </summary>
    internal int GetDataSourceTypeDotPosition(string sourcePath, string typeID)
    {
      int dotPosition = -1;
      string type = string.Empty;
      if (typeID == "database_egdb")
      {
        type = ".sde";
      }
      else if (typeID == "database_fgdb")
      {
        type = ".gdb";
      }
      else if (typeID == "database_sqlite")
      {
        // .gpkg is checked before .sqlite, and each counts only at an index above 0.
        if (sourcePath.IndexOf(".gpkg") > 0)
        {
          type = ".gpkg";
        }
        else if (sourcePath.IndexOf(".sqlite") > 0)
        {
          type = ".sqlite";
        }
      }
      else if (typeID == "database_oledb")
      {
        type = ".odc";
      }
      else if (typeID == "database_mgdb")
      {
        type = ".geodatabase";
      }
      else if (typeID == "database_nosql" || typeID == "database_dbconn")
      {
        type = ".dbconn";
      }
      else if (typeID == "parquet_fc_general")
      {
        type = ".parquet";
      }

      if (!string.IsNullOrEmpty(type))
      {
        dotPosition = sourcePath.LastIndexOf(type + '\\');
        if (dotPosition == -1)
          dotPosition = sourcePath.LastIndexOf(type);
      }
      return dotPosition;
    }

    /// <summary>
    /// Cuts a path at the first backslash after its database extension, dropping the child part.
    /// D:\x\a.gdb\FDS\roads becomes D:\x\a.gdb, and a path that ends at the extension is returned
    /// whole.
    /// </summary>
    internal string GetDataSourcePath(string sourcePath, string typeID)
    {
      int dotPosition = -1;
      int nextLocation = -1;

      string path = string.Empty;
      dotPosition = GetDataSourceTypeDotPosition(sourcePath, typeID);
      nextLocation = sourcePath.IndexOf('\\', dotPosition);
      if (nextLocation > -1)
      {
        path = sourcePath.Remove(nextLocation);
      }
      else
      {
        path = sourcePath;
      }

      return path;
    }

    /// <summary>
    /// Normalizes a destination type ID. dataset_ forms map to their database_ form, and .dbconn
    /// and Parquet pass through. Anything else gives an empty string, which callers treat as an
    /// invalid data source.
    /// </summary>
    internal string GetDataSourceTypeID(string sourceType)
    {
      string sType = string.Empty;

      if ((sourceType == "database_egdb") || (sourceType == "dataset_egdb"))
      {
        sType = "database_egdb";
      }
      else if ((sourceType == "database_fgdb") || (sourceType == "dataset_fgdb"))
      {
        sType = "database_fgdb";
      }
      else if ((sourceType == "database_sqlite") || (sourceType == "dataset_sqlite"))
      {
        sType = "database_sqlite";
      }
      else if ((sourceType == "database_oledb") || (sourceType == "dataset_oledb"))
      {
        sType = "database_oledb";
      }
      else if ((sourceType == "database_mgdb") || (sourceType == "dataset_mgdb"))
      {
        sType = "database_mgdb";
      }
      else if (sourceType == "database_dbconn")
      {
        sType = "database_dbconn";
      }
      else if (sourceType == "parquet_fc_general")
      {
        sType = "parquet_fc_general";
      }
      return sType;
    }

    /// <summary>
    /// Infers the database type of a source item from its catalog path extension together with its
    /// type ID prefix. The checks run in the fixed order .sde, .gdb, .gpkg or .sqlite, .odc,
    /// .geodatabase, .dbconn, .parquet. C:\c\conn.sde\gis.owner.roads with an egdb_ type ID gives
    /// database_egdb; when no pair matches, the result is empty.
    /// </summary>
    internal string GetDataSourceTypeID(string catalogPath, string typeID)
    {
      string sType = string.Empty;

      if (catalogPath.Contains(".sde") && (typeID.Contains("egdb_") || typeID.Contains("dataset_")))
      {
        sType = "database_egdb";
      }
      else if (catalogPath.Contains(".gdb") && (typeID.Contains("fgdb_") || typeID.Contains("dataset_")))
      {
        sType = "database_fgdb";
      }
      else if ((catalogPath.Contains(".gpkg") || catalogPath.Contains(".sqlite")) && (typeID.Contains("sqlite_") || typeID.Contains("dataset_")))
      {
        sType = "database_sqlite";
      }
      else if (catalogPath.Contains(".odc") && (typeID.Contains("oledb_") || typeID.Contains("dataset_")))
      {
        sType = "database_oledb";
      }
      else if (catalogPath.Contains(".geodatabase") && (typeID.Contains("mgdb_") || typeID.Contains("dataset_")))
      {
        sType = "database_mgdb";
      }
      else if (catalogPath.Contains(".dbconn") && (typeID.Contains("dbconn_") ))
      {
        sType = "database_dbconn";
      }
      else if (catalogPath.Contains(".parquet") && (typeID.Contains("parquet_")))
      {
        sType = "parquet_fc_general";
      }

      return sType;
    }


    /// <summary>
    /// Returns what follows the extension and its separator, which is the child path inside the
    /// database. It is empty when the dot was not found or nothing follows.
    /// C:\c\conn.sde\gis.owner.Roads with dot 9 and size 4 gives gis.owner.Roads.
    /// </summary>
    internal string GetFeatureDatasetName(string catalogPath, string typeID, int dotPosition)
    {
      string fName = string.Empty;
      int fileExtensionSize = GetFileExtensionSize(catalogPath, typeID);
      // The +1 skips the separator after the extension, and the condition requires at least one
      // character beyond it.
      if ((dotPosition > 0) && ((dotPosition + fileExtensionSize + 1) < catalogPath.Length))
      {
        fName = catalogPath.Remove(0, dotPosition + fileExtensionSize + 1);
      }

      return fName;
    }

    /// <summary>
    /// Returns the path up to and including the extension, or the whole path when nothing follows
    /// it. With the same example, the result is C:\c\conn.sde.
    /// </summary>
    internal string GetCatalogPath(string catalogPath, string typeID, int dotPosition)
    {
      string cPath = string.Empty;
      int fileExtensionSize = GetFileExtensionSize(catalogPath, typeID);
      if ((dotPosition > 0) && ((dotPosition + fileExtensionSize + 1) < catalogPath.Length))
      {
        cPath = catalogPath.Remove(dotPosition + fileExtensionSize, catalogPath.Length - (dotPosition + fileExtensionSize));
      }
      else
      {
        cPath = catalogPath;
      }

      return cPath;
    }

    /// <summary>
    /// Length of the extension the dot position points at. .sde, .gdb and .odc are all four
    /// characters, so the three types share one value. For sqlite it depends on which extension the
    /// path holds, and unknown types give -1.
    /// </summary>
    internal int GetFileExtensionSize(string catalogPath, string typeID)
    {
      int fileExtensionSize = -1;
      if ((typeID == "database_egdb") || (typeID == "database_fgdb") || (typeID == "database_oledb"))
      {
        fileExtensionSize = (".sde").Length;
      }
      else if (typeID == "database_sqlite")
      {
        if (catalogPath.IndexOf(".gpkg") > 0)
        {
          fileExtensionSize = (".gpkg").Length;
        }
        else if (catalogPath.IndexOf(".sqlite") > 0)
        {
          fileExtensionSize = (".sqlite").Length;
        }
      }
      else if (typeID == "database_mgdb")
      {
        fileExtensionSize = (".geodatabase").Length;
      }
      else if (typeID == "database_dbconn")
      {
        fileExtensionSize = (".dbconn").Length;
      }
      else if (typeID == "parquet_fc_general")
      {
        fileExtensionSize = (".parquet").Length;
      }
      return fileExtensionSize;
    }

    /// <summary>
    /// Takes the class name from a dataset-relative path. FDS\roads gives roads and roads gives
    /// roads; three or more backslash-separated parts give an empty string. OSA names and empty
    /// input are returned unchanged.
    /// </summary>
    internal string GetFeatureClassName(string itemName, bool isOSA)
    {
      string fName = string.Empty;

      if ((itemName == string.Empty) || (itemName.Length == 0))
      {
        return fName;
      }

      if (isOSA == false)
      {
        String[] separators = { "\\" };
        string[] parsedString = itemName.Split(separators, System.StringSplitOptions.None);
        int sep = parsedString.Count();
        if (sep == 1)
        {
          fName = parsedString[0];
        }
        else if (sep == 2)
        {
          fName = parsedString[1];
        }
      }
      else
      {
        return itemName;
      }
      return fName;
    }

    /// <summary>
    /// Takes the feature dataset part of a dataset-relative name. FDS\roads gives FDS; any other
    /// number of parts gives an empty string. OSA names come back unchanged.
    /// </summary>
    internal string GetFeatureDatasetName(string itemName, bool isOSA)
    {
      string fName = string.Empty;

      if ((itemName == string.Empty) || (itemName.Length == 0))
      {
        return fName;
      }

      if (isOSA == false)
      {
        String[] separators = { "\\" };
        string[] parsedString = itemName.Split(separators, System.StringSplitOptions.None);
        if (parsedString.Count() == 2)
        {
          fName = parsedString[0];
        }
      }
      else
      {
        return itemName;
      }
      return fName;
    }

    /// <summary>
    /// Drops up to two dot qualifiers. gis.owner.FDS gives FDS, owner.FDS gives FDS and FDS stays
    /// FDS; four or more parts give an empty string.
    /// </summary>
    internal string ParseFeatureDatasetName(string itemName)
    {
      string fName = string.Empty;

      if ((itemName == string.Empty) || (itemName.Length == 0))
      {
        return fName;
      }
      String[] separators = { "." };
      string[] parsedString = itemName.Split(separators, System.StringSplitOptions.None);
      int sep = parsedString.Count();
      if (sep == 3)
      {
        fName = parsedString[2];
      }
      else if (sep == 2)
      {
        fName = parsedString[1];
      }
      else if ((sep == 1) || (sep == 0))
      {
        fName = parsedString[0];
      }

      return fName;
    }

    /// <summary>
    /// Same dot rule for class names. gis.owner.roads gives roads, and a.b.c.d gives an empty
    /// string.
    /// </summary>
    internal string ParseFeatureClassName(string itemName)
    {
      string fName = string.Empty;

      if ((itemName == string.Empty) || (itemName.Length == 0))
      {
        return fName;
      }
      String[] separators = { "." };
      string[] parsedString = itemName.Split(separators, System.StringSplitOptions.None);
      int sep = parsedString.Count();
      if (sep == 3)
      {
        fName = parsedString[2];
      }
      else if (sep == 2)
      {
        fName = parsedString[1];
      }
      else if ((sep == 1) || (sep == 0))
      {
        fName = parsedString[0];
      }

      return fName;
    }

    // this method fails to detect some existing name. because there is secondary check when running by geoprocess, this would not be an issue
    private string MakeUniqueName(string workingPath, string seedName)
    {
      // 1. Get first suggested name
      var targetName = seedName;
      // Tries the seed name first. It then uses the NewFolderNameFirstCopy resource for the first
      // copy and NewFolderNameExtraCopy with the counter for later ones, testing only folder
      // existence. After 65535 attempts the last candidate is returned whether or not it exists.
      var newPath = System.IO.Path.Combine(workingPath, targetName);

      // 2. Go through steps looking for name that currently doesn't exist
      //    Start counter with 1 since first increment gets a copy from the resources
      for (int counter = 1; counter < 65536; counter++)
      {
        // 3. Check for folder's existence
        // If it does not exist go ahead and use the path
        if (!System.IO.Directory.Exists(newPath))
          break;

        // 4. Suggest new name
        //    Get the appropriate name string for a copy of this name
        if (counter > 1)
          targetName = String.Format(Properties.Resources.NewFolderNameExtraCopy, seedName, counter);
        else
          targetName = String.Format(Properties.Resources.NewFolderNameFirstCopy, seedName, counter);
        //  and add it to our existing path to check again
        newPath = System.IO.Path.Combine(workingPath, targetName);
      }
      return targetName;
    }

    /// <summary>
    /// Copies a folder into another folder on a high-priority background task and adds the copy to
    /// the target's cached children. A folder pasted into itself or into one of its own subfolders
    /// returns false. Pasting into its own parent creates a uniquely named copy, and any exception
    /// is shown and returns false.
    /// </summary>
    private Task<bool> CopyFolderAsync(IIS.ItemInfoValue iiv, Item targetItem)
    {
      // paste folder to folder

      return BackgroundTask.Run(TaskPriority.high, () =>
      {
        try
        {
          // Comparing Uri objects catches a folder pasted onto itself before the string checks
          // run.
          var folder = new Uri(targetItem.Path);
          var item = new Uri(iiv.catalogPath);

          // can't copy into itself ... ?
          if (item == folder)
            return false;

          // can't copy into a child ... ?
          var sourcePath = Path.GetFullPath(folder.LocalPath)
              .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
              .ToUpperInvariant();

          // Both paths are normalized, stripped of trailing separators and upper-cased. Appending
          // a separator to the copied folder's path makes the containment test match whole
          // folders. Copying C:\A into C:\A\B is refused because C:\A\B contains C:\A\, while
          // copying into C:\AB is allowed.
          var childPath = Path.GetFullPath(item.LocalPath)
              .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
              .ToUpperInvariant();

          childPath += Path.DirectorySeparatorChar;

          if (sourcePath.Contains(childPath, StringComparison.OrdinalIgnoreCase))
            return false;

          var destPath = Path.Combine(targetItem.Path, iiv.name);
          // A destination equal to the source, compared case-insensitively, means the folder was
          // pasted into its own parent. MakeUniqueName supplies the new name, which is also
          // written into the item info.
          if (destPath.ToUpper() == iiv.catalogPath.ToUpper())
          {
            // Item cannot be pasted here because the source and target folders are the same.
            // Since the user has pasted, they obviously want a copy in the same location.
            // generate similar file like GP tools ... eg MyFolder_2
            var newName = MakeUniqueName(targetItem.Path, iiv.name);
            destPath = Path.Combine(targetItem.Path, newName);
            iiv.name = newName;
          }

          // The item info is rewritten to the copy's path before the cached item is created, so
          // the new node points at the copy.
          DirectoryCopy(iiv.catalogPath, destPath, true);

          iiv.catalogPath = destPath;
          Item pnitem = ItemCacheFactory.Current.CreateCachedProjectItem(iiv, false);
          var itemsList = new List<Item>() { pnitem };
          targetItem.AddRangeToChildren(itemsList, false);
        }
        catch (Exception ex)
        {
          DialogManager.ShowMessageBox(ex.Message, Catalog.Properties.Resources.CopyFailed, MessageBoxButton.OK, MessageBoxImage.Error);
          return false;
        }
        return true;
      }, BackgroundProgressor.None);
    }

    /// <summary>
    /// Recursive copy that never overwrites. FileInfo.CopyTo with false throws if a file exists,
    /// and the exception reaches CopyFolderAsync's handler, leaving any files already copied in
    /// place. A missing source throws DirectoryNotFoundException, and the destination folder is
    /// created when absent.
    /// </summary>
    private void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
    {
      // Get the subdirectories for the specified directory.
      DirectoryInfo dir = new DirectoryInfo(sourceDirName);

      if (!dir.Exists)
      {
        throw new DirectoryNotFoundException(
            "Source directory does not exist or could not be found: "
            + sourceDirName);
      }

      // If the destination directory doesn't exist, create it.
      if (!Directory.Exists(destDirName))
      {
        Directory.CreateDirectory(destDirName);
      }

      DirectoryInfo[] dirs = dir.GetDirectories();

      // Get the files in the directory and copy them to the new location.
      FileInfo[] files = dir.GetFiles();
      foreach (FileInfo file in files)
      {
        string temppath = Path.Combine(destDirName, file.Name);
        file.CopyTo(temppath, false);
      }

      // If copying subdirectories, copy them and their contents to new location.
      if (copySubDirs)
      {
        foreach (DirectoryInfo subdir in dirs)
        {
          string temppath = Path.Combine(destDirName, subdir.Name);
          DirectoryCopy(subdir.FullName, temppath, copySubDirs);
        }
      }
    }

    //copy file- based source
    internal async Task<bool> PasteFileBasedItem(IIS.ItemInfoValue iiv, Item destination, bool initialRun = true, bool isMove = false)
    {
      // Copies a file-based item with the Copy tool into a uniquely named path in the destination
      // folder. It then adds the result to the destination's children and publishes
      // ProjectItemsChangedEvent. Failures show a message and throw 'paste failed'.
      string itemName = iiv.name;
      string itemPath = iiv.catalogPath;
      string itemType = iiv.type;

      // A rename can strip the extension from a style file, so it is taken back from the source
      // path. An item named MyStyles from MyStyles.stylx is copied as MyStyles.stylx. The
      // comparison ignores case.
      if (iiv.typeID == "file_stylx" || iiv.typeID == "file_style")
      {
        try
        {
          var ext = System.IO.Path.GetExtension(itemPath);
          // reinstate the extension to the new stylx file
          // this can get stripped out if the user renames the stylx file
          if (string.Compare(System.IO.Path.GetExtension(itemName), ext, StringComparison.InvariantCultureIgnoreCase) != 0)
            itemName += ext;
        }
        catch (Exception ex)
        {
          DialogManager.ShowMessageBox(
            isMove ? Catalog.Properties.Resources.MoveFailedMessage : Catalog.Properties.Resources.CopyFailedMessage,
            isMove ? Catalog.Properties.Resources.MoveFailed : Catalog.Properties.Resources.CopyFailed,
            MessageBoxButton.OK, MessageBoxImage.Question);

          throw new Exception("paste failed", ex);
        }
      }

      GeodatabaseTask gdbTask = new GeodatabaseTask(itemName, "Copy_management", null, true, isMove);

      string destPath;
      // Folder-based datasets are made unique by folder existence, other items by file existence.
      if (Utilities.IsFolderBasedDataset(iiv))
      {
        destPath = GenerateNewPathIfFolderAlreadyExists(destination.Path, itemName);
      }
      else
      {
        destPath = GenerateNewPathIfFileAlreadyExists(destination.Path, itemName);
      }

      var args = new List<string>();
      args.Add(itemPath);
      args.Add(destPath);
      args.Add(itemType);

      // Environment array in which every positional setting is null except the final one, which is
      // passed as false.
      var environs = Geoprocessing.MakeEnvironmentArray(
        null, null, null, null, null, null, null, null, null, null,
        null, null, null, null, null, null, null, null, null, null,
        null, null, null, null, null, null, null, null, null, null,
        null, null, null, null, null, null, null, null, null, null,
        null, null, null, null, null, null, null, null, null, null,
        null, null, null, null, null, null, null, null, null, null,
        null, null, false);

      var result = await Geoprocessing.ExecuteToolAsync(
        gdbTask.GPTool,
        args.ToArray(),
        environs,
        gdbTask.CancelToken,
        gdbTask.ToolExecuteEventHandler,
        GPExecuteToolFlags.None);

      // Failures show the task log, or a default message worded for move or copy, and then throw.
      // GDBPaste(bool) stops at that point, and callers of GDBPaste(ItemInfoValue, Item, bool) see
      // the exception.
      if (gdbTask.OperationFailed || result.IsFailed)
      {
        DialogManager.ShowMessageBox(
          gdbTask.MessageLog == null ? Catalog.Properties.Resources.CopyFailedMessage : gdbTask.MessageLog,
          isMove ? Catalog.Properties.Resources.MoveFailed : Catalog.Properties.Resources.CopyFailed,
          MessageBoxButton.OK, MessageBoxImage.Question);

        throw new Exception("paste failed");
      }

      iiv.name = System.IO.Path.GetFileName(result.ReturnValue);
      iiv.catalogPath = result.ReturnValue;
      Item item = ItemCacheFactory.Current.CreateCachedProjectItem(iiv, false);

      var itemsList = new List<Item>() { item };
      destination.AddRangeToChildren(itemsList, false);

      ProjectItemsChangedEvent.Publish(new ProjectItemsChangedEventArgs(NotifyCollectionChangedAction.Add, itemsList, true));
      return true;
    }

    //Get output path name after gp tool if file or folder exists
    private string GenerateNewPathIfFileAlreadyExists(string path, string originalName)
    {
      // Picks a free file path; when a raster is on the clipboard, a folder with that name also
      // counts as taken. Numbering replaces the previous suffix. roads.shp becomes roads_1.shp;
      // then roads_1 is cut at its last underscore and roads_2.shp is tried. my_roads.shp goes to
      // my_roads_1.shp and then my_roads_2.shp.
      string targetPath = System.IO.Path.Combine(path, originalName);
      //check file exists
      if (System.IO.File.Exists(targetPath) == false)
      {
        //check folder exists for Raster when copied into fgdb
        if (IsRasterFileOnClipboard())
        {
          if (!System.IO.Directory.Exists(targetPath))
            return targetPath;
        }
        else
        {
          return targetPath;
        }
      }
      //.gdb is considered as file. So need to extract exntension and name separately
      string extension = System.IO.Path.GetExtension(originalName);
      string name = System.IO.Path.GetFileNameWithoutExtension(originalName);
      string newName;
      int count = 1;
      int position = -1;
      while (true)
      {
        newName = (count == 1 ? 
                   string.Format("{0}_{1}{2}", name, count, extension) : 
                   string.Format("{0}_{1}{2}", name.Substring(0, position), count, extension));
        targetPath = System.IO.Path.Combine(path, newName);
        //check file exists
        if (System.IO.File.Exists(targetPath) == false)
        {
          //check folder exists for Raster when copied into fgdb
          if (IsRasterFileOnClipboard())
          {
            if (!System.IO.Directory.Exists(targetPath))
              return targetPath;
          }
          else
          {
            return targetPath;
          }
        }
        name = System.IO.Path.GetFileNameWithoutExtension(newName);
        position = name.LastIndexOf("_");
        count = count + 1;
      }
    }

    /// <summary>
    /// Folder-only version of the same numbering. Images, then Images_1, Images_2 and so on, until
    /// no folder with that name exists.
    /// </summary>
    private string GenerateNewPathIfFolderAlreadyExists(string path, string originalName)
    {
      string targetPath = System.IO.Path.Combine(path, originalName);
      //check folder exists
      if (System.IO.Directory.Exists(targetPath) == false)
        return targetPath;

      //.gdb is considered as file. So need to extract exntension and name separately
      string extension = System.IO.Path.GetExtension(originalName);
      string name = System.IO.Path.GetFileNameWithoutExtension(originalName);
      string newName;
      int count = 1;
      int position = -1;
      while (true)
      {
        newName = (count == 1 ?
                   string.Format("{0}_{1}{2}", name, count, extension) :
                   string.Format("{0}_{1}{2}", name.Substring(0, position), count, extension));
        targetPath = System.IO.Path.Combine(path, newName);
        if (System.IO.Directory.Exists(targetPath) == false)
          return targetPath;
        name = System.IO.Path.GetFileNameWithoutExtension(newName);
        position = name.LastIndexOf("_");
        count = count + 1;
      }
    }

    #endregion

    #region Delete

    /// <summary>
    /// The current root of the catalog pane. It is available only when the active catalog window is
    /// a ProjectPaneVM, and it is null if any link in the chain is missing.
    /// </summary>
    internal static Item GetCatalogCurrentRootItem()
    {
      var projWindow = Project.GetActiveCatalogWindow();
      if ((projWindow != null) && (projWindow is ProjectPaneVM))
        return (projWindow as ProjectPaneVM).CurrentRoot?.GraphItem?.CacheItem;
      return null;
    }

    /// <summary>
    /// Null rather than empty when no catalog window is active. DeleteItemsAsync treats null as
    /// nothing to delete.
    /// </summary>
    internal static IEnumerable<Item> GetSelectedActiveCatalogItems()
    {
      var projWindow = Project.GetActiveCatalogWindow();
      if (projWindow != null)
        return projWindow.SelectedItems;
      return null;
    }

    internal static int CatalogSelectionCount
    {
      get
      {
        var projWindow = Project.GetActiveCatalogWindow();
        if (projWindow != null)
          return projWindow.SelectionCount;
        return 0;
      }
    }

    internal bool CanDeleteItem
    {
      get
      {
        var projWindow = Project.GetActiveCatalogWindow();
        if (projWindow == null || projWindow.SelectionCount == 0)
          return false;

        IEnumerable<Item> selectedItems = projWindow.SelectedItems;
        return CanDeleteItems(selectedItems);
      }
    }

    /// <summary>
    /// A null or empty list, or any default item, makes the selection undeletable. Items
    /// implementing IItemManagement can veto; other items are allowed.
    /// </summary>
    internal bool CanDeleteItems(IEnumerable<Item> items)
    {
      if (items == null || items.Count() == 0)
        return false;

      foreach (var item in items)
      {
        if (item.IsDefault)
          return false;

        var itemManagement = item as IItemManagement;
        if (itemManagement != null && !itemManagement.CanDelete())
          return false;
      }
      return true;
    }

    //for geodatabases and their members (only geodatabases and or geodatabase items)
    private async Task<bool> DeleteGDBsAsync(IEnumerable<Item> items)
    {
      // Batch path for deleting several geodatabase items at once. It applies only if every item
      // is a GDBItem, GDBProjectItem or LocatorFileItem and none is a default item; otherwise it
      // returns false and DeleteItemsAsync deletes item by item. Once taken, it returns true even
      // if the Delete tool failed, so no per-item deletion follows.
      bool allGDBs = false;
      string name = string.Empty;

      bool needsRefresh = false;
      List<GraphItem> graphItems = null;

      foreach (var item in items)
      {
        // Graph items are captured from the first item only. Their parents are used both to notify
        // ChildrenRemoved and for the refresh below.
        if (graphItems == null)
          graphItems = ItemCacheFactory.Current.GetGraphItems(item);

        if (item.IsDefault)
        {
          allGDBs = false;
          break;
        }
        if (string.IsNullOrEmpty(name))
          name = item.Name;
        // The first item's name becomes the Delete task's display name.
        if (item is GDBItem || item is GDBProjectItem || item is LocatorFileItem)  // treat a fgdb (or mobileGDB) as gdbitem as well as additional incompatible files we can delete in each plugin
          allGDBs = true;
        else
        {
          allGDBs = false;
          break;
        }
      }
      if (!allGDBs)
        return false;

      //multiple geodatabase with related items, we do not want to delete anything
      foreach (var item in items)
      {
        if (item is GDBItem)
        {
          // needsRefresh becomes true as soon as one GDBItem has related items, and the scan stops
          // there.
          var hasRelatedItems = await HasRelatedItems(item as GDBItem);
          needsRefresh = hasRelatedItems;
          if (needsRefresh)
            break;
        }
      }

      // optimization where user selects > 1 items that are all GDB type items
      // Use tests from Delete_Management tool to test for access and other suggested problems
      if (await GDBDeleteItemsAsync(name, items))
      {
        // Project removal and cache notification run only when the tool deleted everything. Errors
        // in this cleanup are swallowed.
        await QueuedTask.Run(() =>
        {
          try
          {
            foreach (var item in items)
            {
              var projectItem = (item as IProjectItem);
              Project.Current.RemoveItem(projectItem);
            }

            var parent = graphItems.FirstOrDefault()?.Parent;  // all of the items have the same parent
            if (parent != null)
              ItemCacheFactory.Current.ChildrenRemoved(parent.CacheItem, items.ToArray());

            if (needsRefresh)
            {
              foreach (var gi in graphItems)
              {
                if (gi.Parent != null)
                  gi.Parent.RefreshChildren();
              }
            }
          }
          catch { }
        });
      }
      return true;
    }

    /// <summary>
    /// Checks on the QueuedTask thread whether a geodatabase item has relationships attached. A
    /// null item, a dataset that cannot be opened, a relationship class itself, or any exception
    /// gives false. The dataset is disposed before the relationship list is read.
    /// </summary>
    private Task<bool> HasRelatedItems(GDBItem gdbItem)
    {
      if (gdbItem == null)
        return Task.FromResult(false);

      return QueuedTask.Run(() =>
      {
        try
        {
          using (var dataset = DataFactory.GetDataset(gdbItem))
          {
            if (dataset == null || dataset is RelationshipClass)
              return false;
          }

          //geodatabase item or container could have related items
          var properties = ItemInfoHelper.GetRelationshipsDisplayPropertiesCollectionFromItemInfo(gdbItem.ItemInfoValue);
          if (properties == null)
            return false;

          if (properties.Count() > 0)
            return true;
        }
        catch { }

        return false;
      });
    }

    //if item is geodatabase we need to use shell to delete it, all others can use GP tool
    //always delete in background; progressor supported for non folderconnections
    internal async Task DeleteItemsAsync(IEnumerable<Item> items, bool bWarning = true)
    {
      // Deletes items after optional confirmation. With more than one item the batch path is tried
      // first; otherwise, or when the batch path declines, each item goes through its own deletion
      // route. Afterwards search results are refreshed, and a deletion event is published for
      // every item passed in, whatever each route did.
      if (items == null)
        return;

      // Confirmation is skipped when bWarning is false or in test mode. A single item is named in
      // the prompt, while several items get a generic text. Any answer other than Yes cancels.
      if (bWarning && !FrameworkApplication.TestMode)
      {
        if (items.Count() == 1)
        {
          if (DialogManager.ShowMessageBox(
                         string.Format(Catalog.Properties.Resources.Delete_Confirm_Message, items.First().Name),
                         Catalog.Properties.Resources.Delete_Confirm_Title, MessageBoxButton.YesNo,
                         MessageBoxImage.Question) != MessageBoxResult.Yes)
          {
            return;
          }
        }
        else //multiple
        {
          if (DialogManager.ShowMessageBox(
                         Catalog.Properties.Resources.Delete_ConfirmMultiple_Message,
                         Catalog.Properties.Resources.Delete_Confirm_Title, MessageBoxButton.YesNo,
                         MessageBoxImage.Question) != MessageBoxResult.Yes)
          {
            return;
          }
        }
      }


      //check if selection are all geodatabases or geodatabase items
      bool result = false;
      var catalogView = Project.GetActiveCatalogWindow();
      //the count is the quantity of top level items, kinda like 'top notes' as opposed to the number of nodes under the top
      //which may or may not have their own child items.
      if (items.Count() > 1)
        result = await DeleteGDBsAsync(items);

      // A progress dialog is used for geodatabase deletes only when the catalog window is a Pane.
      bool showProgressor = false;
      if (catalogView is Pane)
        showProgressor = true;

      if (!result) //split selection (databases, file-based feature classes and sde features classes for instance) and Geoprocess them 1 at a time
      {
        foreach (var item in items)
        {
          bool needsRefresh = false;
          List<GraphItem> graphItems = null;
          // Each item gets its own Delete task, with the item's progress display when it has one.
          var progress = (item as IProgressItem)?.Progress;
          GeodatabaseTask gdbTask;
          if (progress != null)
          {
            progress.Text = Catalog.Properties.Resources.DeletingMessage;
            progress.ShowStatus = false;
            gdbTask = new GeodatabaseTask(item.Name, "Delete_management", progress);
          }
          else
          {
            gdbTask = new GeodatabaseTask(item.Name, "Delete_management", progress);
          }

          gdbTask.Start();
          // The type checks run in order, so an item implementing IItemManagement is always
          // deleted through it, even if it is also a geodatabase item.
          if (item is IItemManagement) // lightweight items:
          {
            await QueuedTask.Run(() =>
            {
              (item as IItemManagement).Delete();
            });
            FireItemDeletedEvent(item);
          }
          else if (item is GDBItem || item is GDBProjectItem || item is LocatorFileItem)
          {
            // Related items are looked up before FGDBDelete runs, while the dataset still exists.
            // Their parents are refreshed below.
            if (item is GDBItem)
            {
              needsRefresh = await HasRelatedItems(item as GDBItem);
              graphItems = ItemCacheFactory.Current.GetGraphItems(item);
            }
            await FGDBDelete(item, showProgressor);
          }
          else if (item is FolderConnectionProjectItem)
          {
            // Folder connections are removed by the native shell delete through DeleteFolderAsync.
            await DeleteFolderAsync(item as FolderConnectionProjectItem);
          }
          else if (item is CloudStorageFolderItem)
          {
            // Cloud folders always request a parent refresh after deletion.
            await this.DeleteCloudFolder(item);
            this.FireItemDeletedEvent(item);
            needsRefresh = true;
            graphItems = ItemCacheFactory.Current.GetGraphItems(item);
          }
          else // default item deletion:  GDBProjectItem is a file, but it has plugin-specific deletion support and a plugin's FGDBDelete method is setup for handling project items
          {
            // Everything else is deleted with the Delete tool by GDBItemDeleteAsync.
            await GDBItemDeleteAsync(item);
            FireItemDeletedEvent(item);
          }

          if (needsRefresh && graphItems != null)
          {
            await QueuedTask.Run(() =>
            {
              try
              {
                foreach (var gi in graphItems)
                {
                  if (gi.Parent != null)
                    gi.Parent.RefreshChildren();
                }
              }
              catch { }
            });
          }

          // tell the task that all errors have been handled 
          // so that waiting \ cleanup can end
          gdbTask.Cancel();
          gdbTask.Stop();

        }
      }
      // Search results are refreshed once after all items, not per item.
      RefreshSearchResultsEvent.Publish(new RefreshSearchResultsEventArgs());

      foreach (Item item in items)
      {
        // raise an event specifically for the deletion of this item.

        ProjectItemDeletedEvent.Publish(
          new ProjectItemDeletedEventArgs()
          {
            Item = item
          });
      }
    }

    /// <summary>
    /// Runs the raster module's cloud folder deletion on the QueuedTask thread.
    /// </summary>
    internal Task DeleteCloudFolder(Item item)
    {
      if (item == null)
        return null;

      return QueuedTask.Run(() =>
      {
        return GeoDatabaseModule.InternalRasterModule.DeleteCloudFolder(item.Path);
      });
    }

    /// <summary>
    /// Reports the native delete result. 0 publishes the deletion event; 120 and 124 get specific
    /// messages, with 124 split by whether the folder still exists; any other value gets a generic
    /// one. The error dialog is suppressed in test mode.
    /// </summary>
    internal async Task DeleteFolderAsync(FolderConnectionProjectItem item)
    {
      var result = await DeleteFolderItemAsync(item);
      if (result == 0)
      {
        FireItemDeletedEvent(item);
      }
      else
      {
        string msg = string.Empty;
        switch (result)
        {
          case 120:
            msg = Catalog.Properties.Resources.Error_DeleteFolder_Access;
            break;
          case 124:
            if (System.IO.Directory.Exists(item.Path))
              msg = Catalog.Properties.Resources.Error_DeleteFolder_Busy;
            else
              msg = Catalog.Properties.Resources.Error_DeleteFolder_Path;
            break;
          default:
            msg = Catalog.Properties.Resources.Error_DeleteFolder_Unknown;
            break;
        }

        if (!Internal.Framework.FrameworkApplication.TestMode)
          new ErrorMessageDialog(Catalog.Properties.Resources.DeleteHeader, msg, MessageType.Error).Show();
      }
    }

    /// <summary>
    /// A null item returns 1, which DeleteFolderAsync reports with the generic message. The shell
    /// delete runs on a low-priority background task with toTrashCan true, and the item leaves the
    /// cache only on 0.
    /// </summary>
    private Task<int> DeleteFolderItemAsync(FolderConnectionProjectItem item)
    {
      if (item == null)
        return Task.FromResult(1);

      return BackgroundTask.Run(TaskPriority.low, () =>
      {
        int result = ShellDeleteFolder(item.Path, true);
        if (result == 0)
        {
          ItemCacheFactory.Current.RemoveItem(item, false, false, true);
        }
        return result;
      }, BackgroundProgressor.None);
    }

    // Delete Project Item - this could be when there are favorites items selected or project items
    // there will always be only a single item to delete (name) 
    // special types include GDBs, ArcGIS servers, Map Servers, DB connections, Toolboxes
    // though the logic here is bypassing those and assuming that this is a catch all 
    internal void DeleteItem()
    {
      // Fire-and-forget delete of the current catalog selection, with confirmation. A missing
      // catalog window yields null, and nothing is deleted.
      var selectedItems = GetSelectedActiveCatalogItems();

      Util.NonAwaitCall(() => DeleteItemsAsync(selectedItems));
    }

    // Deletes a File Geodatabase
    internal async Task FGDBDelete(Item item, bool showProgressor = false)
    {
      // Deletes a geodatabase. A GDBItem inside a folder is deleted and announced. A project
      // database or locator is refused when it is the default; on success it is also removed from
      // the project before the event.
      if (item == null)
        return;

      // references the .gdb file in a folder connection
      if (item is GDBItem)
      {
        await this.GDBDelete(item, showProgressor);
        FireItemDeletedEvent(item);
      }
      else if (item is GDBProjectItem || item is LocatorFileItem)
      {
        if (item.IsDefault)
        {
          DialogManager.ShowMessageBox(Catalog.Properties.Resources.DeleteDefaultGDBMessage, "", MessageBoxButton.OK, MessageBoxImage.Question);
          return;
        }

        if (await this.GDBDelete(item, showProgressor))
        {
          IProjectItem projectItem = (item as IProjectItem);
          var currentProject = Project.Current;
          if (currentProject != null)
            await QueuedTask.Run(() => { currentProject.RemoveItem(projectItem); return; });
          FireItemDeletedEvent(item);
        }
      }
    }

    private void FireItemDeletedEvent(Item projectItem)
    {
      ProjectItemDeletedEvent.Publish(
          new ProjectItemDeletedEventArgs()
          {
            Item = projectItem
          });
    }

    /// <summary>
    /// Deletes one item with the Delete tool, passing a data type keyword chosen in this order:
    /// CAD, feature dataset, feature class, table, relationship class, raster, mosaic, LAS, BIM
    /// workspace, trajectory, and finally video files by browse filter when nothing else matched.
    /// An unmatched type is passed as an empty string. Success removes the item from the cache and,
    /// for project items, from the project.
    /// </summary>
    internal async Task GDBItemDeleteAsync(Item item)
    {
      if (item == null)
        return;

      // The name, type ID and path come from the item info, not from the item's display
      // properties.
      string itemName = item.ItemInfoValue.name;
      string itemType = item.ItemInfoValue.typeID;
      string itemPath = item.ItemInfoValue.catalogPath;

      GeodatabaseTask gdbTask = new GeodatabaseTask(itemName, "Delete_management");

      //Determine the data type of the output.
      string type = "";

      if (itemType.Contains("cad_dataset"))
      { type = "CadDrawingDataset"; }
      else if (ItemInfoHelper.IsFeatureDataset(item))
      { type = "FeatureDataset"; }
      else if (ItemInfoHelper.IsFeatureClass(item))
      { type = "FeatureClass"; }
      else if (ItemInfoHelper.IsTable(item))
      { type = "Table"; }
      else if (ItemInfoHelper.IsRelationshipClass(item))
      { type = "RelationshipClass"; }
      else if (ItemInfoHelper.IsRasterDataset(item))
      { type = "RasterDataset"; }
      else if (ItemInfoHelper.IsMosaicDataset(item))
      { type = "MosaicDataset"; }
      else if (itemType.Contains("file_lasd"))
      { type = "LasDataset"; }
      else if (itemType.Contains("bimfile_workspace"))
      { type = "BimFileWorkspace"; }
      else if (ItemInfoHelper.IsTrajectoryDataset(item))
      { type = "TrajectoryDataset"; }
      // Video files are recognised by membership in the video browse filter, and only if no
      // earlier type matched.
      if (string.IsNullOrEmpty(type) && BrowseProjectFilter.GetTypeIdsForNamedFilter("esri_browseDialogFilters_video_files").Contains(item.ItemInfoValue.typeID))
      { type = "VideoDataset"; }

      var args = new List<string>();
      args.Add(itemPath);
      args.Add(type);

      await Geoprocessing.ExecuteToolAsync(
        gdbTask.GPTool,
        args.ToArray(),
        null,
        gdbTask.CancelToken,
        gdbTask.ToolExecuteEventHandler,
        GPExecuteToolFlags.None);

      // Only OperationFailed decides success; the tool result itself is not read.
      if (gdbTask.OperationFailed)
      {
        DialogManager.ShowMessageBox(gdbTask.MessageLog == null ?
          itemName + ": " + Catalog.Properties.Resources.DeleteFailedMessage : gdbTask.MessageLog, "",
          MessageBoxButton.OK, MessageBoxImage.Question);
      }
      else
      {
        ItemCacheFactory.Current.RemoveItem(item, false, false, true);
        if (item is IProjectItem)
        {
          IProjectItem projectItem = (item as IProjectItem);
          await QueuedTask.Run(() => { Project.Current.RemoveItem(projectItem); return; });
        }
      }
    }

    // deletes a GDB file - can be called by extensions as well
    internal async Task<bool> GDBDelete(string name, string path, string typeID, bool showProgressor = false)
    {
      // delete the path for each item in the selectedItems
      IDS.IItemInfoService infoService = Internal.Framework.Utilities.ServiceManager.Find<IDS.IItemInfoService>();
      // The item info cache for the path is cleared before the tool runs, so cached entries are
      // dropped even if the delete then fails.
      if (infoService != null)
        infoService.RemoveCache(path);

      GeodatabaseTask gdbTask = new GeodatabaseTask(name, "Delete_management");

      List<string> args = new List<string>();
      args.Add(path);
      //the data type assists deleting utility networks
      if (!string.IsNullOrEmpty(typeID))
      {
        // The data type argument is added only when the type ID maps to a keyword; otherwise the
        // tool receives just the path.
        string type = GetDatatypeFromTypeID(typeID);
        if (!string.IsNullOrEmpty(type))
          args.Add(type);
      }

      // The optional progress dialog is disposed if showing it throws, and it is hidden and
      // disposed after the tool. Exceptions from the tool are swallowed, and failure is read from
      // OperationFailed.
      ProgressDialog pd = null;
      if (showProgressor)
      {
        pd = new ProgressDialog(Catalog.Properties.Resources.DeletingMessage, Catalog.Properties.Resources.Cancel, false);
        try
        {
          pd.Show();
        }
        catch
        {
          pd.Dispose();
        }
      }
      try
      {
        await Geoprocessing.ExecuteToolAsync(
          gdbTask.GPTool,
          args.ToArray(),
          null,
          gdbTask.CancelToken);

        if (pd != null)
        {
          pd.Hide();
          pd.Dispose();
        }

      }
      catch
      {
        if (pd != null)
          pd.Dispose();
      }

      if (gdbTask.OperationFailed)
      {
        DialogManager.ShowMessageBox(gdbTask.MessageLog == null ?
                                     Catalog.Properties.Resources.DeleteFailedMessage : gdbTask.MessageLog, "",
                                     MessageBoxButton.OK, MessageBoxImage.Warning);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Deletes many items in as few Delete runs as possible. Items are grouped by data type
    /// keyword, and each group is passed to one tool run as a list, so two feature classes and a
    /// raster give two runs. The first failing run stops the loop and returns false. Only full
    /// success publishes the deletion events.
    /// </summary>
    internal async Task<bool> GDBDeleteItemsAsync(string name, IEnumerable<Item> items)
    {
      GeodatabaseTask gdbTask = new GeodatabaseTask(name, "Delete_management");

      ProgressDialog pd = null;
      // The progress dialog is shown unconditionally and closed after the loop, whether or not a
      // run failed.
      pd = new ProgressDialog(Catalog.Properties.Resources.DeletingMessage, Catalog.Properties.Resources.Cancel, false);
      pd.Show();

      //need to divide these per datatype, Raster for instance cant be mixed with FeatureDataset 
      var pathsByTypes = new Dictionary<string, List<Item>>();

      foreach (var item in items)
      {
        // group by data type
        var type = GetDatatypeFromTypeID(item.ItemInfoValue.typeID);

        if (!pathsByTypes.ContainsKey(type))
        {
          pathsByTypes.Add(type, new List<Item>());
        }
        pathsByTypes[type].Add(item);
      }

      //run gp tool per type
      foreach (var paths in pathsByTypes.Values)
      {
        var args = Geoprocessing.MakeValueArray(paths, GetDatatypeFromTypeID(paths.FirstOrDefault().ItemInfoValue.typeID));

        await Geoprocessing.ExecuteToolAsync(
          gdbTask.GPTool,
          args.ToArray(),
          null,
          gdbTask.CancelToken,
          gdbTask.ToolExecuteEventHandler,
          GPExecuteToolFlags.RefreshProjectItems);

        if (gdbTask.OperationFailed)
        {
          DialogManager.ShowMessageBox(gdbTask.MessageLog == null ?
                                       Catalog.Properties.Resources.DeleteFailedMessage : gdbTask.MessageLog, "",
                                       MessageBoxButton.OK, MessageBoxImage.Warning);
          break; //exit out of loop and dont try to remove items from pathsByTypes from datagrid cache
        }
      }

      if (pd != null)
      {
        pd.Hide();
        pd.Dispose();
      }

      // OperationFailed here reflects the run that stopped the loop, or else the last run.
      if (gdbTask.OperationFailed)
        return false;

      foreach (var item in items)
      {
        FireItemDeletedEvent(item);
      }

      return true;
    }

    /// <summary>
    /// Item form of GDBDelete. It uses the item's name, path and type ID, and removes the item from
    /// the cache only when the tool succeeded.
    /// </summary>
    internal async Task<bool> GDBDelete(Item item, bool showProgressor = false)
    {
      bool bRet = await GDBDelete(item.Name, item.Path, item.ItemInfoValue.typeID, showProgressor);
      if (bRet)
        ItemCacheFactory.Current.RemoveItem(item, false, false, true);
      return bRet;
    }
    #endregion

    #region Copy
    /// <summary>
    /// Clears the system clipboard together with the on-clipboard flag.
    /// </summary>
    private void DeactivateGDBClipboardStateForCopy()
    {
      Clipboard.Clear();
      FrameworkApplication.State.Deactivate("esri_project_itemOnClipboard");
    }

    //Gets called when copy is used too (upon selection change and copy, paste on new items).
    internal void UpdateGDBClipboardStateForCopy(object item, bool activate)
    {
      // Deactivation clears the clipboard and the on-clipboard flag but leaves the type flags as
      // they were. The Is...OnClipboard checks still return false, because they also require the
      // on-clipboard flag.
      if (!activate)
      {
        Clipboard.Clear();
        FrameworkApplication.State.Deactivate("esri_project_itemOnClipboard");
        return;
      }

      FrameworkApplication.State.Activate("esri_project_itemOnClipboard");

      // All type flags are cleared before new ones are set, so flags from an earlier copy never
      // survive.
      FrameworkApplication.State.Deactivate("esri_project_shapeFileSelected");
      FrameworkApplication.State.Deactivate("esri_project_rasterFileSelected");
      FrameworkApplication.State.Deactivate("esri_project_featureDatasetExtensionSelected");
      FrameworkApplication.State.Deactivate("esri_project_featureClassSelected");
      FrameworkApplication.State.Deactivate("esri_project_fileGDBSelected");
      FrameworkApplication.State.Deactivate("esri_project_enterpriseGDBSelected");
      FrameworkApplication.State.Deactivate("esri_project_mobileGDBSelected");
      FrameworkApplication.State.Deactivate("esri_project_GDBSelected");
      FrameworkApplication.State.Deactivate("esri_project_featureDatasetSelected");
      FrameworkApplication.State.Deactivate("esri_project_locatorSelected");
      FrameworkApplication.State.Deactivate("esri_project_videoFileSelected");
      FrameworkApplication.State.Deactivate("esri_project_cadFileSelected");
      FrameworkApplication.State.Deactivate("esri_project_bimFileWorkspaceSelected");
      FrameworkApplication.State.Deactivate("esri_project_bimFileDatasetSelected");

      // A GDBItem sets at most one flag, tested in the order feature dataset extension, feature
      // class, feature dataset, file geodatabase, BIM workspace, BIM dataset. Other GDBItems leave
      // only the on-clipboard flag.
      GDBItem gdbItem = item as GDBItem;
      if (gdbItem != null)
      {
        if (gdbItem.IsFeatureDatasetExtensionDataset())
        {
          FrameworkApplication.State.Activate("esri_project_featureDatasetExtensionSelected");
          return;
        }
        else if (gdbItem.IsFeatureClass())
        {
          FrameworkApplication.State.Activate("esri_project_featureClassSelected");
          return;
        }
        else if (gdbItem.IsFeatureDataset())
        {
          FrameworkApplication.State.Activate("esri_project_featureDatasetSelected");
          return;
        }
        else if (gdbItem.IsFileGeodatabase())
        {
          FrameworkApplication.State.Activate("esri_project_fileGDBSelected");
          return;
        }
        else if (gdbItem.TypeID == "bimfile_workspace")
        {
          FrameworkApplication.State.Activate("esri_project_bimFileWorkspaceSelected");
          return;
        }
        else if (gdbItem.TypeID == "bimfile_dataset")
        {
          FrameworkApplication.State.Activate("esri_project_bimFileDatasetSelected");
          return;
        }
      }
      else
      {
        // Other item kinds are matched by class. A GDBProjectItem sets its database-kind flag plus
        // esri_project_GDBSelected, so a copied file geodatabase project item makes
        // IsFileGDBOnClipboard true as well as raising the generic GDB flag.
        if (item is ShapefileItem)
        {
          FrameworkApplication.State.Activate("esri_project_shapeFileSelected");
          return;
        }
        else if (item is CadDatasetItem)
        {
          FrameworkApplication.State.Activate("esri_project_cadFileSelected");
          return;
        }
        else if (item is RasterItem)
        {
          FrameworkApplication.State.Activate("esri_project_rasterFileSelected");
          return;
        }
        else if (item is VideoFileItem)
        {
          FrameworkApplication.State.Activate("esri_project_videoFileSelected");
          return;
        }
        else if (item is GDBProjectItem)
        {
          GDBProjectItem projItem = item as GDBProjectItem;
          if (projItem != null)
          {
            if (projItem.TypeID == "database_fgdb")
              FrameworkApplication.State.Activate("esri_project_fileGDBSelected");
            if (projItem.TypeID == "database_egdb")
              FrameworkApplication.State.Activate("esri_project_enterpriseGDBSelected");
            if (projItem.TypeID == "database_mgdb")
              FrameworkApplication.State.Activate("esri_project_mobileGDBSelected");
            FrameworkApplication.State.Activate("esri_project_GDBSelected");
            return;
          }
        }
        else if (item is LocatorFileItem || item is LocatorsConnectionProjectItem)
        {
          // Locator files and locator connections set only the locator flag, which makes Paste
          // copy the item as a whole file.
          FrameworkApplication.State.Activate("esri_project_locatorSelected");
        }
      }
    }

    #endregion

    #region Copy and Paste

    /// <summary>
    /// Context item for single-item commands: the one selected item, or, with no selection, the
    /// current item of an IProjectView. A selection of more than one item, or no catalog window,
    /// gives null.
    /// </summary>
    internal static Item GetContextItem()
    {
      var projWindow = Project.GetActiveCatalogWindow();
      if (projWindow == null)
        return null;

      int count = projWindow.SelectionCount;
      Item selItem = null;
      if (count > 1)// multiselect, bail...
        return null;
      if (count == 1)
        selItem = projWindow.SelectedItems.FirstOrDefault();
      else if (projWindow is IProjectView)
        selItem = (projWindow as IProjectView).CurrentItem;

      return selItem;
    }

    private bool IsFeatureDatasetOnClipboard()
    {
      if (FrameworkApplication.State.Contains("esri_project_itemOnClipboard") &&
          FrameworkApplication.State.Contains("esri_project_featureDatasetSelected"))
      {
        return true;
      }
      return false;
    }

    private bool IsFileGDBOnClipboard()
    {
      if (FrameworkApplication.State.Contains("esri_project_itemOnClipboard") &&
          FrameworkApplication.State.Contains("esri_project_fileGDBSelected"))
      {
        return true;
      }
      return false;
    }

    private bool IsMGDBOnClipboard()
    {
      if (FrameworkApplication.State.Contains("esri_project_itemOnClipboard") &&
          FrameworkApplication.State.Contains("esri_project_mobileGDBSelected"))
      {
        return true;
      }
      return false;
    }

    private bool IsLocatorOnClipboard()
    {
      if (FrameworkApplication.State.Contains("esri_project_itemOnClipboard") &&
          FrameworkApplication.State.Contains("esri_project_locatorSelected"))
      {
        return true;
      }
      return false;
    }
    #endregion

    #region EditDatabase

    /// <summary>
    /// Deletes an enterprise connection file, first removing its project reference after
    /// confirmation. Without an argument, the context menu item is used.
    /// </summary>
    internal async Task EGDBDelete(Item item)
    {
      if (item == null)
        item = GeoDatabaseModule.InternalCoreModule.GetContextMenuProjectItem();

      if (item != null)
      {
        string connectionPath = item.Path;
        // The missing-file message appears only for paths that do not contain .sde. A missing .sde
        // path goes on to the project reference check.
        if (!string.IsNullOrEmpty(connectionPath) && File.Exists(connectionPath) == false && !connectionPath.Contains(".sde"))
        {
          DialogManager.ShowMessageBox(DatabaseConnectionViewRes.UpdateMsgNoFileExist,
                DatabaseConnectionViewRes.DeleteErrorMsg, MessageBoxButton.OK, MessageBoxImage.Error);
          return;
        }
        // check for a project reference first
        string projectItemExist = null;
        try
        {
          // The project is asked whether a GDB item exists for this path, and errors count as no
          // reference.
          projectItemExist = await (Project.Current as IInternalGISProjectItem).GetProjectItemDataAsync("GDB", connectionPath);
        }
        catch { }

        // Without a project reference the file is deleted at once, with no confirmation.
        if (projectItemExist == null)
        {
          DeleteConnectionFile(connectionPath);
          return;
        }
        else if (MessageBoxResult.OK ==
              DialogManager.ShowMessageBox(DatabaseConnectionViewRes.DeleteConnectionProjectRefLabel, DatabaseConnectionViewRes.DeleteFileTitle,
                MessageBoxButton.OKCancel, MessageBoxImage.Warning))
        {
          bool bResult;
          try
          {
            // The file is deleted and its stored project item data cleared only when the project
            // item was removed.
            bResult = await QueuedTask.Run(() => { return Project.Current.RemoveProjectItem("GDB", connectionPath); });
          }
          catch (Exception ex)
          {
            DialogManager.ShowMessageBox(ex.Message, DatabaseConnectionViewRes.DeleteErrorMsg, MessageBoxButton.OK, MessageBoxImage.Error);
            return;
          }

          if (bResult)
          {
            DeleteConnectionFile(connectionPath);
            await (Project.Current as IInternalGISProjectItem).UpdateProjectItemDataAsync("GDB", connectionPath, "");
          }
        }
      }
    }

    /// <summary>
    /// Deletes the connection file, then refreshes the project home folder so the file disappears
    /// from its listing. A delete error is shown and skips the refresh. The refresh task is not
    /// awaited.
    /// </summary>
    internal void DeleteConnectionFile(string connectionPath)
    {
      //delete sde file
      try
      {
        System.IO.File.Delete(connectionPath);
      }
      catch (Exception ex)
      {
        DialogManager.ShowMessageBox(ex.Message, DatabaseConnectionViewRes.DeleteErrorMsg, MessageBoxButton.OK, MessageBoxImage.Error);
        return;
      }

      //refresh or root folder
      var CurrentProject = Project.Current;
      InternalProjectExtensions.GetInternal(CurrentProject).RefreshProjectItemsAsync(CurrentProject.HomeFolderPath);
      return;
    }
    #endregion

    #region Geodatabase

    /// <summary>
    /// Lets the user browse for a locator and resolves its path and OSA path. It then publishes
    /// LocatorAddingEvent, whose handlers can set Cancel, and adds a LocatorsConnection project
    /// item.
    /// </summary>
    public static void AddLocator(string geodatabasePath = null)
    {
      string OsaPath = string.Empty;
      if (string.IsNullOrEmpty(geodatabasePath))
      {
        BrowseEnvironment env = new BrowseEnvironment("esri_browseDialogFilters_locators_allTypes");
        env.Title = Properties.Resources.SelectExistingLocatorTitle;
        env.SaveLocation = true;
        bool? ok = BrowseDialog.ShowDialog(env);
        if (ok == null || ok == false)
          return;

        Item NewLocatorItem = env.SelectedItems.FirstOrDefault();
        // An unresolved locator leaves geodatabasePath empty, and nothing is added.
        var locatorPathNameInfo = LocatorConfigurationsManager.GetLocatorPathNameFromBrowse(env, NewLocatorItem);
        if (locatorPathNameInfo != null)
        {
          geodatabasePath = locatorPathNameInfo.Item1;
          OsaPath = locatorPathNameInfo.Item2;
        }

        if (!string.IsNullOrEmpty(geodatabasePath))
        {
          var args = new LocatorAddingEventArgs();
          LocatorAddingEvent.PublishAsync(args);
          if (args.Cancel) // callbacks can set this property
            return;

          ProjectOperationHelpers.AddProjectItemAsync("LocatorsConnection", geodatabasePath, OsaPath);
        }
      }
    }

    /// <summary>
    /// Reloads the catalog find providers between two log messages.
    /// </summary>
    public static void RefreshLocators()
    {
      LocatorUtil.LogMsg(LOG_LEVEL.VERBOSE, "RefreshLocators");
      GeoDatabaseModule.Current.CatalogFindManager.ReloadFindProviders(false, true);
      LocatorUtil.LogMsg(LOG_LEVEL.INFORM, "RefreshLocators");
    }

    /// <summary>
    /// Fire-and-forget wrapper. A null geodatabasePath opens a browse dialog.
    /// </summary>
    public static void AddExistingGeodatabase(string geodatabasePath = null)
    {
      Util.NonAwaitCall(() => InternalAddExistingGeodatabase(geodatabasePath));
    }

    //This was made public and moved from external to internal because it crosses into search module and uses needs 
    //to call it for automation; we have to make it public because of the internalsvisibletoattributes are all taken up by the cad plugin dependancies
    public static void AddExistingGeodatabaseToFavorites(string geodatabasePath = null)
    {
      Util.NonAwaitCall(() => InternalAddExistingGeodatabase(geodatabasePath, true));
    }

    /// <summary>
    /// Adds existing geodatabases to the project or to favorites. Without a path, the browse dialog
    /// allows several selections, and each is added in turn. Afterwards the catalog window selects
    /// gdbPath inside the project's geodatabase container; after a multi-selection, that is the
    /// last item added.
    /// </summary>
    private static async Task InternalAddExistingGeodatabase(string geodatabasePath = null, bool addToFavorites = false)
    {
      string gdbPath = geodatabasePath;
      if (string.IsNullOrEmpty(gdbPath))
      {
        BrowseEnvironment env = new BrowseEnvironment("esri_browseDialogFilters_composite_geodatabases_add");
        env.Title = Properties.Resources.SelectExistingGeodatabaseTitle;
        env.SaveLocation = true;
        env.IsMultipleSelect = true;

        bool? ok = BrowseDialog.ShowDialog(env);
        if (ok == null || ok == false)
          return;

        foreach (Item item in env.SelectedItems)
        {
          if (item == null)
            continue;
          gdbPath = item.Path;
          await AddExistingGDB(gdbPath, addToFavorites);
        }
      }
      else
      {
        await AddExistingGDB(gdbPath, addToFavorites);
      }

      if (Project.Current != null)
      {
        var projWindow = Project.GetActiveCatalogWindow();
        var container = Project.Current.GetGeodatabases();
        if (projWindow != null)
        {
          var gdbItem = Project.Current?.FindItem(gdbPath);
          await projWindow.SelectItemAsync(gdbItem, true, false, container);
        }
      }
    }

    /// <summary>
    /// Builds a GDB project item prototype named after the file or folder and adds it through the
    /// operation manager, either to favorites or to the project. An empty path does nothing.
    /// </summary>
    private static async Task AddExistingGDB(string gdbPath, bool addToFavorites)
    {
      if (!string.IsNullOrEmpty(gdbPath))
      {
        var container = new GDBContainer();

        string name = System.IO.Path.GetFileName(gdbPath);
        var projectItem = container.CreateItemPrototype(name, gdbPath, "GDB", "") as IProjectItem;

        // add item to first adder
        if (addToFavorites)
        {
          var add = new AddFavoritesItemOperation(projectItem as Item, false);
          await GeoDatabaseModule.InternalCoreModule.OperationManager.DoAsync(add);
        }
        else
        {
          var add = new AddProjectItemOperation(projectItem as Item);
          await GeoDatabaseModule.InternalCoreModule.OperationManager.DoAsync(add);
        }
      }
    }

    //File GDB Only. No gp tool for Mobile GDB
    internal static void AddNewGeodatabase()
    {
      // Fire-and-forget creation of a file geodatabase through a browse dialog.
      Util.NonAwaitCall(() => InternalAddNewGeoDatabase());
    }

    internal static void AddNewGeodatabaseToFavorites(string geodatabasePath = null)
    {
      var core = FrameworkApplication.FindModule("esri_core_module") as CoreModule;
      // The current window shows busy until the creation task finishes, whether it succeeded,
      // failed or was canceled; the continuation then restores it.
      var currentItem = core.SetCurrentWindowToBusy();
      InternalAddNewGeoDatabase(geodatabasePath, null, true).ContinueWith((r) =>
      {
        // call this when done with busy cursor ...
        if (currentItem != null)
          core.SetCurrentWindowToNormal(currentItem);
      });
    }

    /// <summary>
    /// Creates a file geodatabase with CreateFileGDB. Without a path, a save dialog collects the
    /// name; the text is unquoted, validated, stripped of a typed extension and made absolute, and
    /// .gdb is appended. After creation the database goes to favorites or the project. In the
    /// project it is selected, and in the Folders container it is also put into rename. Without a
    /// project, the new folder is selected and renamed in place.
    /// </summary>
    internal static async Task InternalAddNewGeoDatabase(string geodatabasePath = null, string containerType = null, bool addToFavorites = false, Item targetItem = null)
    {
      string gdbPath = geodatabasePath;
      if (string.IsNullOrEmpty(gdbPath))
      {
        BrowseEnvironment env = new BrowseEnvironment("esri_browseDialogFilters_geodatabases_file_add_new");
        env.Title = Properties.Resources.BrowseDialog_AddNewGeodatabase;
        env.IsSaveMode = true;
        env.FileExtension = ".gdb";      // .gbd extension, required for the first geoprocessing call
        if (addToFavorites)
        {
          var favFolder = Internal.Models.Utilities.Util.GetFavoritesCacheFolderLocation();
          if (!System.IO.Directory.Exists(favFolder))
            System.IO.Directory.CreateDirectory(favFolder);

          env.InitialLocation = favFolder;
        }
        else
        {
          string projpath = (Project.Current != null ? Project.Current.HomeFolderPath : string.Empty);
          env.InitialLocation = projpath;
        }

        bool? ok = BrowseDialog.ShowDialog(env);
        if (ok == null || ok == false)
          return;

        // User may type file name that already has the .gdb at the end
        // we should detect this and remove
        string txt = env.SelectedText;

        // A name typed in double quotes is unquoted before validation.
        if (txt.StartsWith("\"") && txt.EndsWith("\""))
          txt = txt.Trim('"');

        // Only the final path component is validated. An invalid name shows the validation message
        // and creates nothing.
        if (!Utilities.IsPathValid(System.IO.Path.GetFileName(txt)))
        {
          DialogManager.ShowMessageBox(String.Format(Catalog.Properties.Resources.ValidationErrorMessage, txt),
            Catalog.Properties.Resources.CreateFileGDBFailed, MessageBoxButton.OK, MessageBoxImage.Question);
          return;
        }

        // Make sure the file name does not contain any '.'
        // or the gp will fail if the extension is not right
        var dotPos = txt.LastIndexOf('.');
        // Only a dot after the last path separator counts as an extension, and dotPos must exceed
        // 1. C:\proj\Parcels.gdb loses .gdb, while C:\my.data\Parcels keeps its full text because
        // the dot is inside a folder name.
        if (dotPos > 1 && dotPos > txt.LastIndexOfAny(new[] { System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar }))
          txt = txt.Substring(0, dotPos);

        // A relative name is placed in the folder selected in the dialog, or in the dialog's
        // current root when nothing is selected. Parcels in C:\proj gives C:\proj\Parcels.gdb.
        if (!System.IO.Path.IsPathRooted(txt))
        {
          var fileParent = env.SelectedItems.FirstOrDefault();
          string extraPath;
          if (fileParent == null)
            extraPath = env.CurrentRootPath;
          else
            extraPath = fileParent.Path;

          gdbPath = string.Format(@"{0}{1}{2}.gdb", extraPath, System.IO.Path.DirectorySeparatorChar.ToString(), txt);
        }
        else
          gdbPath = string.Format(@"{0}.gdb", txt);
      }

      if (!string.IsNullOrEmpty(gdbPath))
      {
        string gdbFolder = "";
        // extract the directory and file name.
        try
        {
          // A path that GetDirectoryName rejects shows its error, and the method continues with an
          // empty folder argument.
          gdbFolder = System.IO.Path.GetDirectoryName(gdbPath);
        }
        catch (Exception e)
        {
          DialogManager.ShowMessageBox(e.Message, Catalog.Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        // The tool gets the folder and the bare name; for C:\proj\Parcels.gdb, these are C:\proj
        // and Parcels.
        string gdbName = System.IO.Path.GetFileNameWithoutExtension(gdbPath);

        GeodatabaseTask gdbTask = new GeodatabaseTask(gdbName, "CreateFileGDB_management");

        var args = new List<string>();
        args.Add(gdbFolder);
        args.Add(gdbName);

        // Refresh of the target folder is suspended while the tool runs, and ResumeRefresh is
        // called only on the failure branch here.
        Project.Current?.SuspendRefresh(gdbFolder);

        var result = await Geoprocessing.ExecuteToolAsync(
          gdbTask.GPTool,
          args.ToArray(),
          null,
          gdbTask.CancelToken,
          gdbTask.ToolExecuteEventHandler,
          GPExecuteToolFlags.None);

        if (gdbTask.OperationFailed)
        {
          Project.Current?.ResumeRefresh();

          // A name collision that the tool canceled is reported as an invalid name. Other failures
          // show the tool log or a default message.
          if (gdbTask.IsNameCollision && result.IsCanceled)
          {
            DialogManager.ShowMessageBox(String.Format(Catalog.Properties.Resources.ValidationErrorMessage, gdbName),
             Catalog.Properties.Resources.CreateFileGDBFailed, MessageBoxButton.OK, MessageBoxImage.Question);
          }
          else
          {
            DialogManager.ShowMessageBox(gdbTask.MessageLog == null ?
                                         Catalog.Properties.Resources.CreateFileGDBFailedMessage : gdbTask.MessageLog,
                                         Catalog.Properties.Resources.CreateFileGDBFailed,
                                         MessageBoxButton.OK, MessageBoxImage.Question);
          }
        }
        else
        {
          // add new item here, render as invalid until we reset (refresh) it and try to give it rename focus.
          if (Project.Current != null)
          {
            // Favorites receive the path as a GDB connection file through the core module, and
            // nothing is added to the project.
            if (addToFavorites)
            {
              if (!string.IsNullOrEmpty(gdbPath))
              {
                var cmod = FrameworkApplication.FindModule("esri_core_module") as CoreModule;
                cmod.AddConnectionFileToFavorites(gdbPath, "GDB");
              }
            }
            else
            {
              // AddProjectItemAsync must finish before FindItem, which looks up the item it
              // created.
              await ProjectOperationHelpers.AddProjectItemAsync("GDB", gdbPath, gdbName);

              if (!string.IsNullOrEmpty(containerType) && containerType.Equals("Folders"))
              {
                var item = Project.Current?.FindItem(gdbPath);
                // When a target item is given, its first graph item is initialized before
                // selection if it is not loaded yet.
                if (targetItem != null)
                {
                  var gItems = ItemCacheFactory.Current?.GetGraphItems(targetItem);
                  if (gItems != null && gItems.Count >= 1)
                  {
                    var gItem = gItems[0];
                    if (gItem != null && !gItem.IsLoaded)
                      await gItem.InitializeAsync();
                  }
                }

                if (Project.Current != null)
                {
                  var cproj = Project.GetActiveCatalogWindow();
                  var container = Project.Current.GetFolders();
                  if (cproj != null)
                  {
                    // RenameItem runs on the UI scheduler after the selection task finishes.
                    await cproj.SelectItemAsync(item, true, false, container).ContinueWith((t) =>
                    {
                      cproj.RenameItem(item);
                    }, QueuedTask.UIScheduler);
                  }
                }
              }
              else if (Project.Current != null)
              {
                var projWindow = Project.GetActiveCatalogWindow();
                var container = Project.Current.GetGeodatabases();
                if (projWindow != null)
                {
                  var gdbItem = Project.Current?.FindItem(gdbPath);  //just created above with AddProjectItemAsync
                  await projWindow.SelectItemAsync(gdbItem, true, false, container);
                }
              }
            }
          }
          else
          {
            // Without an open project, the new database is found only in the item cache after its
            // parent is refreshed; it is then selected and renamed.
            await RenameItemNoProject(gdbPath);
          }
        }
      }
    }

    //File GDB and Mobile GDB
    internal bool CanAddNewMobileGeodatabase
    {
      // Enables the mobile geodatabase command unconditionally.
      get { return true; }
    }

    internal static void AddNewMobileGeodatabase(string geodatabasePath = null)
    {
      Util.NonAwaitCall(() => InternalAddNewMobileGeodatabase(geodatabasePath));
    }

    internal static void AddNewMobileGeodatabase(string geodatabasePath = null, string containerType = null)
    {
      Util.NonAwaitCall(() => InternalAddNewMobileGeodatabase(geodatabasePath, containerType));
    }

    /// <summary>
    /// Mobile geodatabase counterpart of InternalAddNewGeoDatabase. It follows the same dialog,
    /// validation, creation and selection steps, but uses the .geodatabase extension and the
    /// CreateMobileGDB tool.
    /// </summary>
    internal static async Task InternalAddNewMobileGeodatabase(string geodatabasePath = null, string containerType = null, bool addToFavorites = false, Item targetItem = null)
    {
      string gdbPath = geodatabasePath;
      if (string.IsNullOrEmpty(gdbPath))
      {
        BrowseEnvironment env = new BrowseEnvironment("esri_browseDialogFilters_geodatabases_mobile_add_new");
        env.Title = Properties.Resources.BrowseDialog_AddNewMobileGeodatabase;
        env.IsSaveMode = true;
        env.FileExtension = ".geodatabase";      // .geodatabase extension, required for the first geoprocessing call
        if (addToFavorites)
        {
          var favFolder = Internal.Models.Utilities.Util.GetFavoritesCacheFolderLocation();
          if (!System.IO.Directory.Exists(favFolder))
            System.IO.Directory.CreateDirectory(favFolder);

          env.InitialLocation = favFolder;
        }
        else
        {
          string projpath = (Project.Current != null ? Project.Current.HomeFolderPath : string.Empty);
          env.InitialLocation = projpath;
        }

        bool? ok = BrowseDialog.ShowDialog(env);
        if (ok == null || ok == false)
          return;

        // User may type file name that already has the .mobilegdb at the end
        // we should detect this and remove
        string txt = env.SelectedText;

        if (txt.StartsWith("\"") && txt.EndsWith("\""))
          txt = txt.Trim('"');

        if (!Utilities.IsPathValid(System.IO.Path.GetFileName(txt)))
        {
          DialogManager.ShowMessageBox(String.Format(Catalog.Properties.Resources.ValidationErrorMessage, txt),
            Catalog.Properties.Resources.CreateMobileGDBFailed, MessageBoxButton.OK, MessageBoxImage.Question);
          return;
        }

        // Make sure the file name does not contain any '.'
        // or the gp will fail if the extension is not right
        var dotPos = txt.LastIndexOf('.');
        // A typed extension is removed, so Field.geodatabase becomes Field before .geodatabase is
        // appended again.
        if (dotPos > 1)
          txt = txt.Substring(0, dotPos);

        if (!System.IO.Path.IsPathRooted(txt))
        {
          var fileParent = env.SelectedItems.FirstOrDefault();
          string extraPath;
          if (fileParent == null)
            extraPath = env.CurrentRootPath;
          else
            extraPath = fileParent.Path;

          gdbPath = string.Format(@"{0}{1}{2}.geodatabase", extraPath, System.IO.Path.DirectorySeparatorChar.ToString(), txt);  // .geodatabase of gp call
        }
        else
          gdbPath = string.Format(@"{0}.geodatabase", txt);
      }

      if (!string.IsNullOrEmpty(gdbPath))
      {
        string gdbFolder = System.IO.Path.GetDirectoryName(gdbPath);
        string gdbName = System.IO.Path.GetFileNameWithoutExtension(gdbPath);

        GeodatabaseTask gdbTask = new GeodatabaseTask(gdbName, "CreateMobileGDB_management");

        var args = new List<string>();
        args.Add(gdbFolder);
        args.Add(gdbName);

        // As with the file variant, refresh is suspended on the folder, and ResumeRefresh is
        // called only when the tool fails.
        Project.Current?.SuspendRefresh(gdbFolder);

        var result = await Geoprocessing.ExecuteToolAsync(
        gdbTask.GPTool,
        args.ToArray(),
        null,
        gdbTask.CancelToken,
        gdbTask.ToolExecuteEventHandler,
         GPExecuteToolFlags.None);

        if (gdbTask.OperationFailed)
        {
          Project.Current?.ResumeRefresh();

          if (gdbTask.IsNameCollision && result.IsCanceled)
          {
            DialogManager.ShowMessageBox(String.Format(Catalog.Properties.Resources.ValidationErrorMessage, gdbName),
             Catalog.Properties.Resources.CreateMobileGDBFailed, MessageBoxButton.OK, MessageBoxImage.Question);
          }
          else
          {
            DialogManager.ShowMessageBox(gdbTask.MessageLog == null ?
                                         Catalog.Properties.Resources.CreateMobileGDBFailedMessage : gdbTask.MessageLog,
                                         Catalog.Properties.Resources.CreateMobileGDBFailed,
                                         MessageBoxButton.OK, MessageBoxImage.Question);
          }
        }
        else
        {
          // add new item here, render as invalid until we reset (refresh) it and try to give it rename focus.
          if (Project.Current != null)
          {
            if (addToFavorites)
            {
              if (!string.IsNullOrEmpty(gdbPath))
              {
                var cmod = FrameworkApplication.FindModule("esri_core_module") as CoreModule;
                cmod.AddConnectionFileToFavorites(gdbPath, "GDB");
              }
            }
            else
            {
              await ProjectOperationHelpers.AddProjectItemAsync("GDB", gdbPath, gdbName);

              if (!string.IsNullOrEmpty(containerType) && containerType.Equals("Folders"))
              {
                var item = Project.Current?.FindItem(gdbPath);
                if (targetItem != null)
                {
                  var gItems = ItemCacheFactory.Current?.GetGraphItems(targetItem);
                  if (gItems != null && gItems.Count >= 1)
                  {
                    var gItem = gItems[0];
                    if (gItem != null && !gItem.IsLoaded)
                      await gItem.InitializeAsync();
                  }
                }

                if (Project.Current != null)
                {
                  var cproj = Project.GetActiveCatalogWindow();
                  var container = Project.Current.GetFolders();
                  if (cproj != null)
                  {
                    await cproj.SelectItemAsync(item, true, false, container).ContinueWith((t) =>
                    {
                      cproj.RenameItem(item);
                    }, QueuedTask.UIScheduler);
                  }
                }
              }
              else if (Project.Current != null)
              {
                var projWindow = Project.GetActiveCatalogWindow();
                var container = Project.Current.GetGeodatabases();
                if (projWindow != null)
                {
                  var gdbItem = Project.Current?.FindItem(gdbPath);  //just created above with AddProjectItemAsync
                  await projWindow.SelectItemAsync(gdbItem, true, false, container);
                }
              }
            }
          }
          else
          {
            await RenameItemNoProject(gdbPath);
          }
        }
      }
    }

    /// <summary>
    /// Used when no project is open. It refreshes the parent folder, finds the new item in the
    /// cache and, once the item is selected, starts renaming it on the UI scheduler.
    /// </summary>
    private static async Task RenameItemNoProject(string gdbPath)
    {
      await CoreModule.InternalCoreModule.RefreshParentAsync(gdbPath);
      var catalogView = Project.GetActiveCatalogWindow();
      if (catalogView != null)
      {
        var gdbItem = ItemCacheFactory.Current.FindItemInCache(gdbPath);  //just created above with copy gp
        if (gdbItem != null)
        {
          await catalogView.SelectItemAsync(gdbItem, true, false, null).ContinueWith((t) =>
          {
            catalogView.RenameItem(gdbItem);
          }, QueuedTask.UIScheduler);
        }
      }
    }

    public static void AddOLEDBConnectionToFavorites(string geodatabasePath = null)
    {
      Util.NonAwaitCall(() => InternalAddOLEDBConnection(geodatabasePath, true));
    }

    internal static void AddOLEDBConnection(string geodatabasePath = null)
    {
      Util.NonAwaitCall(() => InternalAddOLEDBConnection(geodatabasePath));
    }

    /// <summary>
    /// Creates an OLE DB connection file in a folder and registers it. A null path means the
    /// project home folder, and a trailing backslash is ensured, so C:\proj plus the returned name
    /// Sales gives C:\proj\Sales.odc. An empty name from the dialog, or an item whose name is
    /// blank, adds nothing.
    /// </summary>
    internal static async Task InternalAddOLEDBConnection(string geodatabasePath = null, bool addToFavorites = false)
    {
      string gdbPath = geodatabasePath;
      if (gdbPath == null)
        gdbPath = (Project.Current != null ? Project.Current.HomeFolderPath : string.Empty);

      if (gdbPath.LastOrDefault() != '\\')
        gdbPath += @"\";

      // The foreground window becomes the parent of the connection dialog.
      var hwnd = DatabaseModule.GetForegroundWindow();

      string odcName = await DatabaseConnectionManager.CreateOLEDBConnectionAsync(0, gdbPath, hwnd);

      if (string.IsNullOrEmpty(odcName) == false)
      {
        IIS.ItemInfoValue itemInfo = new IIS.ItemInfoValue();
        string osaPath = gdbPath + odcName + ".odc";
        itemInfo.catalogPath = osaPath;

        var projectItem = new DatabaseConnectionProjectItemInternal(itemInfo);

        if (string.IsNullOrWhiteSpace(projectItem.ItemInfoValue.name))
          return;

        var cmod = FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;
        if (addToFavorites)
        {
          var add = new AddFavoritesItemOperation(projectItem, false);
          await GeoDatabaseModule.InternalCoreModule.OperationManager.DoAsync(add);
        }
        else
        {
          var add = new AddProjectItemOperation(projectItem);
          await cmod.OperationManager.DoAsync(add);
        }
      }
    }

    internal static void EditOLEDBConnectionProperties(string geodatabasePath = null)
    {
      Util.NonAwaitCall(() => InternalEditOLEDBConnectionProperties(geodatabasePath));
    }

    /// <summary>
    /// Opens the OLE DB connection properties of the context menu item on the QueuedTask thread.
    /// Errors are shown in a message box.
    /// </summary>
    internal static async Task InternalEditOLEDBConnectionProperties(string geodatabsePath = null)
    {
      Item projectItem = GeoDatabaseModule.InternalCoreModule.GetContextMenuProjectItem();
      if (projectItem == null)
        return;

      IntPtr hParent = DatabaseModule.GetForegroundWindow();

      await QueuedTask.Run(async () =>
      {
        try
        {
          // The returned task is awaited, so its errors reach this catch.
          await DatabaseConnectionManager.EditOLEDBConnectionPropertiesAsync(0, projectItem.Path, hParent);
        }
        catch (Exception e)
        {
          DialogManager.ShowMessageBox(e.Message, Catalog.Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
        }
      });
    }

    internal bool CanCompactFileGdb
    {
      get { return GeoDatabaseModule.IsCatalogCmdEnabled(false, null, null, true); }
    }

    /// <summary>
    /// Fire-and-forget wrapper around InternalCompactFileGDB.
    /// </summary>
    internal static void CompactFileGdb(string geodatabasePath = null)
    {
      Util.NonAwaitCall(() => InternalCompactFileGDB(geodatabasePath));
    }

    /// <summary>
    /// Compacts the file or mobile geodatabase of the context menu item. Any other type, or no
    /// item, shows the invalid geodatabase message. A path with spaces is wrapped in single quotes
    /// for the tool, so C:\My Data\a.gdb becomes 'C:\My Data\a.gdb'. Success refetches the item,
    /// and the run is added to the geoprocessing history.
    /// </summary>
    internal static async Task InternalCompactFileGDB(string geodatabasePath = null)
    {
      Item projectItem = GeoDatabaseModule.InternalCoreModule.GetContextMenuProjectItem();

      string path = string.Empty;
      string datasetTypeID = string.Empty;
      if (projectItem != null)
      {
        path = projectItem.Path;
        datasetTypeID = projectItem.TypeID;
      }

      if ((datasetTypeID != "database_fgdb") && (datasetTypeID != "database_mgdb"))
      {
        DialogManager.ShowMessageBox(Catalog.Properties.Resources.InValidFileGeodatabaseMessage, Catalog.Properties.Resources.CompactFailed, MessageBoxButton.OK, MessageBoxImage.Question);
        return;
      }

      string pName = path;
      string gdbName = System.IO.Path.GetFileName(pName);

      if (!string.IsNullOrEmpty(path))
      {
        if (path.Contains(" "))
        {
          pName = "'";
          pName += path;
          pName += "'";
        }

        //Start compact background task.
        string message = string.Empty;
        message = string.Format(Catalog.Properties.Resources.CompactingMessage, gdbName);
        IProgressData progress = (projectItem as IProgressItem)?.Progress;
        GeodatabaseTask gdbTask;
        if (progress != null)
        {
          progress.Text = message;
          progress.ShowStatus = false;
          gdbTask = new GeodatabaseTask(pName, "Compact_management", true, progress);
        }
        else
        {
          gdbTask = new GeodatabaseTask(pName, "Compact_management");
        }

        // The possibly quoted path is the tool's only parameter and also the task's display name.
        var args = Geoprocessing.MakeValueArray(pName);

        await Geoprocessing.ExecuteToolAsync(
          gdbTask.GPTool,
          args,
          null,
          gdbTask.CancelToken,
          gdbTask.ToolExecuteEventHandler,
          GPExecuteToolFlags.AddToHistory | GPExecuteToolFlags.RefreshProjectItems);

        if (gdbTask.OperationFailed)
        {
          DialogManager.ShowMessageBox(gdbTask.MessageLog == null ?
                                        String.Format(Catalog.Properties.Resources.CompactFailedMessage, gdbName) : gdbTask.MessageLog,
                                       Catalog.Properties.Resources.CompactFailed, MessageBoxButton.OK, MessageBoxImage.Question);
        }
        else
        {
          // After a successful compact the item is refetched on the QueuedTask thread. Errors
          // there are shown, not rethrown.
          await QueuedTask.Run(() =>
          {
            try
            {
              // cause the node to refresh and get children
              ((IItemInternal)projectItem).Fetch(BrowseConcerns.Refresh);
            }
            catch (Exception ex)
            {
              DialogManager.ShowMessageBox(ex.Message, Catalog.Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
            }
          });
        }
      }
    }

    #endregion

    // temp utility method to detect !!.geodatabase context, which consits of OSA.!!.geodatabase\\entry, the method
    // could also include parsing each of the other context GP considers as having !!, however we currently have no name
    // collisions for than any other context type, such as !!.sde, so there would be no point in doing so
    internal static bool HasOSAString(string name)
    {
      // True when the name has a dot after its first character and at least two double quotes at
      // different positions. a."b".c gives true and a.b gives false. A name with only one double
      // quote also gives false, because its first and last positions coincide.
      int firstKeyword = name.IndexOf('\"');
      int secondKeyword = name.LastIndexOf('\"');
      if (name.IndexOf('.') > 0 && (firstKeyword >= 0) && (secondKeyword > 0) && (secondKeyword > firstKeyword))
        return true;
      return false;
    }
  }
}
