/*
 * Lets an AI assistant open geodatabase and database tools for an item it describes with an
 * AIItemInfo: workspace and dataset property pages, the manage dataset page, the create feature
 * class wizard, and the fields, subtypes, domains, attribute rules and contingent values views.
 * Most functions follow one path: check the Uri, turn it into an item info value, build a cached
 * project item, test the workspace or dataset type, do the UI work on the UI thread, and turn the
 * outcome into an AIFunctionResult or AIFunctionError. The property page functions wait for a
 * callback through a TaskCompletionSource instead of a return value. GetWorkspaceFromDataset
 * supplies the workspace path that EnableBranchVersioningOnDatasetInGdb and CreateNewFeatureClass
 * then look up in the current project.
 */
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.Wizards.CreateFeatureClass;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Utilities = ArcGIS.Desktop.Internal.Mapping.Utilities;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// Holds no per-call state: each function builds its own callback, task and result locals, so
  /// calls share only the two message strings and the static instruction text.
  /// </summary>
  [Description("Design Views are used for showing, viewing, editing, and managing schema for data within database " +
    "or geodatabase workspaces. The create feature class wizard can be used to create feature classes. " +
    "Design views can also be used to VIEW or SHOW information about layers and tables in the map and the workspaces they are in. " +
    "They allow users to view, show, and modify properties related to fields, subtypes, domains, attribute rules, and contingent values." +
    "Users can open property pages for specific datasets (includes featureclasses and tables) or workspaces (database or geodatabase) to manage advanced settings " +
    "such as versioning (branch or traditional), archiving, replica tracking, attachments, global IDs, and editor tracking in a geodatabase(gdb).")]
  internal class DataManagementAssistantExtension : AIAssistantExtension
  {
    /// <summary>
    /// Returned when the item info is null or its Uri is empty, before any lookup is tried;
    /// CreateNewFeatureClass also returns it for an empty Name.
    /// </summary>
    public string RequestedItemCouldNotBeOpened = "Requested item could not be opened.";
    /// <summary>
    /// The subtypes, attribute rules and contingent values checks look for this as a
    /// case-insensitive substring of the item's type string, so any type containing it in any
    /// casing passes that test.
    /// </summary>
    public string GeodatabaseString = "Geodatabase";

    public DataManagementAssistantExtension()
    {
    }

    /// <summary>
    /// Returns the same static text on every read; nothing in this class changes it.
    /// </summary>
    public override string ModelInstructions => dataManagementAssistantSystemInformation;

    /// <summary>
    /// The $$ raw literal would need doubled braces to interpolate, and the text has none, so it is
    /// used as written. The closing quotes sit at column zero, so the leading blank line and all
    /// indentation are kept. The text sends the model to the layer and table extension first and to
    /// SearchOrBrowseChildren only when a workspace is named or the map search fails.
    /// </summary>
    static string dataManagementAssistantSystemInformation = $$"""

      DOMAIN ROLE
      You specialize in working with layers AND data in databases and geodatabases in ElraVo.
      Layers are used to display and interact with geographic data within the map.
      When data is not found in the map, look in an available database or geodatabase.
      A dataset can be a featureclass or table or feature dataset or an extension dataset.
 
      PROCESSING RULES (Strict)
      NOTE: the checks mentioned below must always be performed for every task.

        - Attempt to find the item in the ask as a layer or table in a map first using use the LayerTableDesignViewAssistantExtension
          UNLESS the task explicitly specifies that an item is to be opened from a database or geodatabase workspace then use 'SearchOrBrowseChildren'
          and process the task using the functions that take AIItemInfo as the input.
        - If LayerTableDesignViewAssistantExtension finds the item as a layer or table, it MUST also perform the full requested
          operation (e.g. open domains, fields, subtypes view).
          Do NOT hand off to DataManagementAssistantExtension functions after LayerTableDesignViewAssistantExtension has identified the item as a layer or table.
        - If LayerTableDesignViewAssistantExtension returns that the item is not found in the active map, then use the 'SearchOrBrowseChildren' path.
        - Finally, if not found via either path, ask the user for more information.
          
""";

    [Description("Open properties for the specified geodatabase (gdb) or database workspace.")]
    [AIAssistantFunction]
    public async Task<AIFunctionResult> OpenDatabaseWorkspaceProperties(
      [Description("Item info representing the geodatabase or database workspace to open the properties for.")] AIItemInfo aiItemInfo)
    {
      // A null aiItemInfo and an empty Uri both end here, before any callback or task exists.
      if (string.IsNullOrEmpty(aiItemInfo?.Uri))
        return new AIFunctionError(RequestedItemCouldNotBeOpened);

      // Written only by the callback and read with GetValueOrDefault, so a null would count as
      // false.
      bool? isReady = false;

      // Completed only through onPropertiesPageReady, so the method learns whether the page opened
      // only after the properties code reports back.
      var isReadyTask = new TaskCompletionSource<bool>();
      Action<bool> onPropertiesPageReady = (success) =>
      {
        isReady = success;
        // TrySetResult lets the callback run more than once without throwing, for example from the
        // UI lambda and then the outer catch. The first value completes the task, while isReady
        // keeps the last value passed.
        isReadyTask.TrySetResult(isReady.GetValueOrDefault());
      };

      try
      {
        // A null item info value falls back to default here instead of throwing.
        var iiv = ItemInfoHelper.GetItemInfoValue(aiItemInfo.Uri) ?? default;

        var currentWorkspace = ItemCacheFactory.Current.CreateCachedProjectItem(iiv);
        // A cached item with no Type string is treated as no workspace.
        if (string.IsNullOrEmpty(currentWorkspace?.Type))
          return new AIFunctionError($"Could not get workspace for: '{aiItemInfo.Name}'.");

        // Starts as the failure result and is replaced only after the callback reports success.
        AIFunctionResult result = new AIFunctionError($"Could not open database properties for: '{aiItemInfo.Name}'.");

        // check the workspace type
        if (!currentWorkspace.IsGeodatabase() && !currentWorkspace.IsSqliteDatabase())
          return new AIFunctionError($"{"Not supported on this type of workspace:"} " +
            $"'{iiv.type}', '{aiItemInfo.Name}'.");

        // The properties call is made on the UI thread. Its outcome comes back only through
        // onPropertiesPageReady, not through StartOnUIThread, so a failure reports false there.
        Action showProperties = async () =>
        {
          // This inner try covers the GetDatabaseProperties call. The lambda is async but typed as
          // Action, so an exception from it would not reach the outer catch. Reporting false
          // completes isReadyTask, so the await below does not wait forever.
          try
          {
            // The callback is handed on, so the properties code decides when and with what value
            // isReadyTask completes.
            await DatabaseModule.Current.GetDatabaseProperties(currentWorkspace,
              pageId: "", onPropertiesPageReady);
          }
          catch
          {
            onPropertiesPageReady(false);
          }
        };
        // Only starts the lambda on the UI thread; whether the page opened is known only after the
        // await on isReadyTask.
        await Utilities.StartOnUIThread(showProperties, DispatcherPriority.Normal, true);

        // Resumes once onPropertiesPageReady has run, whichever path called it.
        await isReadyTask.Task;

        // Example: a callback with true gives the success text, and one with false keeps the
        // error. In TestMode the task has always completed successfully by this point, so the
        // success text is returned in both cases.
        if (isReady.GetValueOrDefault() || (FrameworkApplication.TestMode && isReadyTask.Task.IsCompletedSuccessfully))
          result = new AIFunctionResult($"Opening database properties for: '{aiItemInfo.Name}'.");

        return result;
      }
      catch
      {
        // Completes isReadyTask with true if nothing has completed it yet, so no caller stays
        // waiting on it; the method still returns the error.
        onPropertiesPageReady(true);
        return new AIFunctionError($"Could not open database properties for: '{aiItemInfo.Name}'.");
      }
    }

    [Description("Open property page of the specified dataset.")]
    [AIAssistantFunction]
    public async Task<AIFunctionResult> OpenDatasetProperties(
      [Description("Item info representing dataset to open properties for.")] AIItemInfo aiItemInfo)
    {
      if (string.IsNullOrEmpty(aiItemInfo?.Uri))
        return new AIFunctionError(RequestedItemCouldNotBeOpened);

      bool? isReady = false;

      var isReadyTask = new TaskCompletionSource<bool>();
      Action<bool> onPropertiesPageReady = (success) =>
      {
        isReady = success;
        isReadyTask.TrySetResult(isReady.GetValueOrDefault());
      };

      try
      {
        // No Type check is made here, unlike for workspaces; only a null cached item keeps the
        // error result.
        var iiv = ItemInfoHelper.GetItemInfoValue(aiItemInfo.Uri) ?? default;
        var currentDataset = ItemCacheFactory.Current.CreateCachedProjectItem(iiv);

        AIFunctionResult result = new AIFunctionError($"Could not open dataset properties for: '" +
          $"{aiItemInfo.Name}'.");

        if (currentDataset is not null)
        {
          // The item is selected in the project pane before its properties sheet is shown, and
          // only when a project is open.
          Action showProperties = async () =>
          {
            if (ArcGIS.Desktop.Core.Project.Current is not null)
              await ProjectDockPaneVM.Current.SelectItemAsync(currentDataset, true);

            // show the properties sheet
            PropertyPageModule.Current.ShowProjectItemProperties(item: currentDataset, pageId: "", onPropertiesPageReady);
          };
          await Utilities.StartOnUIThread(showProperties, DispatcherPriority.Normal, true);

          // Waits for ShowProjectItemProperties to call back; the same TestMode rule as for
          // workspace properties then decides the result.
          await isReadyTask.Task;

          if (isReady.GetValueOrDefault() || (FrameworkApplication.TestMode && isReadyTask.Task.IsCompletedSuccessfully))
            result = new AIFunctionResult($"Opening dataset properties for: '{aiItemInfo.Name}'");
        }

        return result;
      }
      catch
      {
        // Completes any pending isReadyTask before returning the error, as in the workspace
        // function.
        onPropertiesPageReady(true);
        return new AIFunctionError($"Could not open dataset properties for: {aiItemInfo.Name}");
      }
    }

    [Description(
      "Open manage properties page to allow enable branch versioning to be run on the specified dataset.")]
    [AIAssistantFunction]
    public async Task<AIFunctionResult> EnableBranchVersioningOnDatasetInGdb(
      [Description("Item info representing dataset to be enabled.")] AIItemInfo aiItemInfo)
    {
      try
      {
        // Resolves the dataset's workspace path first; an error result from that lookup is
        // returned unchanged.
        var result = GetWorkspaceFromDataset(aiItemInfo);
        if (result is AIFunctionError)
          return result;

        var workspaceInfo = (AIItemInfo)result.Result;
        // Looks the path up among the current project's items; an item that is not a
        // GDBProjectItem becomes null and fails the check below.
        var currentWorkspace = ArcGIS.Desktop.Core.Project.Current.FindItem(workspaceInfo?.Uri) as GDBProjectItem;

        if (string.IsNullOrEmpty(currentWorkspace?.TypeID) || string.IsNullOrEmpty(currentWorkspace?.Name))
          return new AIFunctionError($"Could not get workspace for: '{aiItemInfo.Name}'.");

        var type = currentWorkspace.TypeID;

        // quick check - can branch version be enabled on the specified dataset
        if (type.StartsWith("database_fgdb") || type.StartsWith("database_mgdb"))
          return new AIFunctionError($"{"The workspace does not support branch versioning:"} " +
            $"'{currentWorkspace.Name}'.");

        // Passes the original dataset info, not the workspace, so ManageGdbDataset repeats its own
        // Uri, geodatabase and registration checks.
        return await ManageGdbDataset(aiItemInfo);
      }
      catch
      {
        return new AIFunctionError($"Could not open manage dataset properties for: '{aiItemInfo.Name}'.");
      }
    }

    [Description("Opens manage properties page for the specified dataset in a geodatabase (gdb) workspace. " +
      "This can be used to manage branch or traditional versioning, archiving, replica tracking, attachments, global ids, or editor tracking.")]
    [AIAssistantFunction]
    public async Task<AIFunctionResult> ManageGdbDataset(
      [Description("Item info representing dataset to manage.")] AIItemInfo aiItemInfo)
    {
      if (string.IsNullOrEmpty(aiItemInfo?.Uri))
        return new AIFunctionError(RequestedItemCouldNotBeOpened);

      bool? isReady = false;

      var isReadyTask = new TaskCompletionSource<bool>();
      Action<bool> onPropertiesPageReady = (success) =>
      {
        isReady = success;
        isReadyTask.TrySetResult(isReady.GetValueOrDefault());
      };
      try
      {
        var iiv = ItemInfoHelper.GetItemInfoValue(aiItemInfo.Uri) ?? default;
        var currentDataset = ItemCacheFactory.Current.CreateCachedProjectItem(iiv);
        // Marks the item selected when it supports IProjectItemSelected. This runs before the
        // geodatabase check, so it happens even for items rejected just after.
        if (currentDataset is IProjectItemSelected selectedItem)
          selectedItem.Selected();

        var isRegWGDB = false;

        // The geodatabase test is run on the parsed item info value, not on the cached item.
        if (!(await AssistantUtilities.GetIsGeodatabaseFromItemInfoValueAsync(iiv)))
          return new AIFunctionError($"{"Not supported on this type of workspace:"} " +
            $"'{iiv.type}', '{aiItemInfo.Name}'.");

        AIFunctionResult result = new AIFunctionError($"Could not open manage dataset properties for: '" +
          $"{aiItemInfo.Name}'.");

        if (currentDataset is not null)
        {
          isRegWGDB = false;
          // Runs synchronously on the UI thread; isRegWGDB is set there and read again only after
          // isReadyTask completes.
          Action showProperties = () =>
          {
            // only datasets registered with the geodatabase can show the manage property page
            isRegWGDB = (currentDataset as IDatabaseItem)?.IsRegisteredWithGDB ?? false;

            // For an unregistered dataset the callback is still called with true, so the await
            // below finishes and the registration flag then selects the unregistered-table error.
            if (isRegWGDB)
              PropertyPageModule.Current.ShowProjectItemProperties(currentDataset, pageId: "esri_catalog_managePropertyPage", onPropertiesPageReady);
            else
              onPropertiesPageReady(true);
          };
          await Utilities.StartOnUIThread(showProperties, DispatcherPriority.Normal, true);

          await isReadyTask.Task;

          if (isReady.GetValueOrDefault() || (FrameworkApplication.TestMode && isReadyTask.Task.IsCompletedSuccessfully))
          {
            // Example: a registered dataset whose page reports true gives the success text, and an
            // unregistered one gives the unregistered-table error. A page that reports false
            // outside TestMode keeps the generic error.
            if (isRegWGDB)
              result = new AIFunctionResult($"Opening manage dataset properties for: '{aiItemInfo.Name}'.");
            else
              result = new AIFunctionError($"Geodatabase functionality is not supported on unregistered tables: '{aiItemInfo.Name}'.");
          }
        }
        return result;
      }
      catch
      {
        // Completes any pending isReadyTask before returning the error.
        onPropertiesPageReady(true);
        return new AIFunctionError($"Could not open manage dataset properties for: '{aiItemInfo.Name}'.");
      }
    }

    [Description("Create a new feature class (fc) in the specified database or geodatabase (gdb) workspace using the new feature class wizard.")]
    [AIAssistantFunction]
    public async Task<AIFunctionResult> CreateNewFeatureClass(
      [Description("Item info representing the feature class to be created.")] AIItemInfo aiItemInfo)
    {
      try
      {
        // Only Name is checked here; the Uri check happens inside GetWorkspaceFromDataset.
        if (string.IsNullOrEmpty(aiItemInfo?.Name))
          return new AIFunctionError(RequestedItemCouldNotBeOpened);

        var result = GetWorkspaceFromDataset(aiItemInfo);
        if (result is AIFunctionError)
          return result;

        var workspaceInfo = (AIItemInfo)result.Result;
        // Same project lookup and GDBProjectItem rule as in EnableBranchVersioningOnDatasetInGdb.
        var currentWorkspace = ArcGIS.Desktop.Core.Project.Current.FindItem(workspaceInfo?.Uri) as GDBProjectItem;

        if (string.IsNullOrEmpty(currentWorkspace?.TypeID) || string.IsNullOrEmpty(currentWorkspace?.Name))
          return new AIFunctionError($"Could not get workspace for: '" + $"{aiItemInfo.Name}'.");

        // Both names are read into locals before the dispatcher call, and the lambda builds its
        // message from them.
        var workspaceName = currentWorkspace.Name;
        var featureClassName = aiItemInfo.Name;
        // Stays null unless the dispatcher lambda reaches its assignment; whatever it holds when
        // the await ends is returned.
        AIFunctionResult functionResult = null;

        // Finding, initializing and showing the wizard pane all happen through the application
        // dispatcher.
        await Application.Current.Dispatcher.BeginInvoke(async () =>
        {
          // wizardPane is the pane used to run of the create feature class wizard
          var pane = FrameworkApplication.DockPaneManager.Find("esri_geodatabase_createFeatureClassDockPane");

          var wizardPane = pane as CreateFeatureClassDockPaneViewModel;

          // A missing pane, or one of another type, makes the lambda throw.
          if (wizardPane is null)
            throw new Exception();

          // The wizard is initialized with the workspace and the requested feature class name,
          // then hidden and then activated, in that order.
          await wizardPane.Initialize(currentWorkspace, existingFeatureClassName: featureClassName);
          wizardPane.Hide();
          wizardPane.Activate();
          functionResult = new AIFunctionResult($"{"Opening 'Create Feature Class Wizard' for:"} " +
            $"'{workspaceName}', '{featureClassName}'.");
        });

        return functionResult;
      }
      catch
      {
        return new AIFunctionError($"Could not open 'Create Feature Class Wizard' for: " +
          $"'{aiItemInfo.Name}''.");
      }
    }

    [Description("Opens fields view for the specified dataset.")]
    [AIAssistantFunction]
    public async Task<AIFunctionResult> OpenFieldsView(
      [Description("Item info representing the dataset to open fields view for.")] AIItemInfo aiItemInfo)
    {
      if (string.IsNullOrEmpty(aiItemInfo?.Uri))
        return new AIFunctionError(RequestedItemCouldNotBeOpened);

      // Keeps the segment after the first backslash. For example, 'Roads\Parcels' gives 'Parcels',
      // 'A\B\C' gives 'B', and a name with no backslash is used whole. This runs outside the try
      // and reads aiItemInfo.Name directly.
      var dsName = aiItemInfo.Name.Contains(@"\") ? aiItemInfo.Name.Split(@"\")[1] : aiItemInfo.Name;

      try
      {
        var iiv = ItemInfoHelper.GetItemInfoValue(aiItemInfo.Uri) ?? default;
        var currentDataset = ItemCacheFactory.Current.CreateCachedProjectItem(iiv);

        AIFunctionResult result = new AIFunctionError($"Could not open fields view for: '{dsName}'.");

        // Feature datasets and the workspaces themselves are rejected; any other cached item goes
        // on, with no geodatabase check for the fields view.
        if (currentDataset is not null)
        {
          // check the workspace type
          if (currentDataset.IsFeatureDataset() || currentDataset.IsGeodatabase() || currentDataset.IsSqliteDatabase())
            return new AIFunctionError($"{"Not supported on this type of dataset:"} " +
              $"'{currentDataset.TypeID}', '{dsName}'.");

          // call the specific 'fields view' function
          var mapping = FrameworkApplication.FindModule("esri_mapping") as IDesignViewItem;
          // A missing mapping module, or one that does not implement IDesignViewItem, throws, and
          // the catch below turns that into the generic error.
          if (mapping is null)
            throw new Exception();

          // Set inside the UI-thread lambda; if it is still null afterwards, the error result is
          // kept.
          Pane dockPane = null;
          await Utilities.StartOnUIThread(async () =>
          {
            // Passes the cached item's item info value, not the value parsed from the Uri.
            dockPane = await mapping.OpenFieldsViewFromItemAsync(currentDataset.ItemInfoValue);
          });

          if (dockPane is not null)
            result = new AIFunctionResult($"Opening fields view for: '{dsName}'.");
        }

        return result;
      }
      catch
      {
        return new AIFunctionError($"Could not open fields view for: '{dsName}'.");
      }
    }

    [Description("Opens subtypes view for the specified dataset.")]
    [AIAssistantFunction]
    public async Task<AIFunctionResult> OpenSubtypesView(
      [Description("Item info representing the dataset to open subtypes view for.")] AIItemInfo aiItemInfo)
    {
      if (string.IsNullOrEmpty(aiItemInfo?.Uri))
        return new AIFunctionError(RequestedItemCouldNotBeOpened);

      var dsName = aiItemInfo.Name.Contains(@"\") ? aiItemInfo.Name.Split(@"\")[1] : aiItemInfo.Name;

      try
      {
        var iiv = ItemInfoHelper.GetItemInfoValue(aiItemInfo.Uri) ?? default;
        var currentDataset = ItemCacheFactory.Current.CreateCachedProjectItem(iiv);

        AIFunctionResult result = new AIFunctionError($"Could not open subtypes view for: " +
          $"'{dsName}'.");

        // Besides the fields-view rejections, the dataset must pass the async geodatabase check
        // and its type string must contain GeodatabaseString. Failing any one of the five tests
        // gives the not-supported error.
        if (currentDataset is not null)
        {
          // check the workspace type
          if (!(await AssistantUtilities.GetIsGeodatabaseFromItemInfoValueAsync(iiv)) ||
            !iiv.type.Contains(GeodatabaseString, StringComparison.InvariantCultureIgnoreCase) ||
            currentDataset.IsFeatureDataset() || currentDataset.IsGeodatabase() ||
            currentDataset.IsSqliteDatabase())
            return new AIFunctionError($"{"Not supported on this type of dataset:"} '{iiv.type}', '{dsName}'.");

          // call the specific 'subtypes view' function
          var mapping = FrameworkApplication.FindModule("esri_mapping") as IDesignViewItem;
          if (mapping is null)
            throw new Exception();

          Pane dockPane = null;
          await Utilities.StartOnUIThread(async () =>
          {
            // Only a non-null pane from this call turns the result into success.
            dockPane = await mapping.OpenSubtypesViewFromItemAsync(currentDataset.ItemInfoValue);
          });

          if (dockPane is not null)
            result = new AIFunctionResult($"Opening subtypes view for: '{dsName}'.");
        }

        return result;
      }
      catch
      {
        return new AIFunctionError($"Could not open subtypes view for: '{dsName}'.");
      }
    }

    /// <summary>
    /// The only synchronous function. EnableBranchVersioningOnDatasetInGdb and
    /// CreateNewFeatureClass call it and cast its Result to AIItemInfo.
    /// </summary>
    [Description("Returns the workspace item information for the specified dataset item.")]
    [AIAssistantFunction]
    public AIFunctionResult GetWorkspaceFromDataset(
      [Description("Item info representing the dataset to find the workspace for.")] AIItemInfo aiItemInfo)
    {
      if (string.IsNullOrEmpty(aiItemInfo?.Uri))
        return new AIFunctionError(RequestedItemCouldNotBeOpened);

      try
      {
        var iiv = ItemInfoHelper.GetItemInfoValue(aiItemInfo.Uri) ?? default;
        // A null cached item makes the next line throw, and the catch then returns the workspace
        // error.
        var currentDataset = ItemCacheFactory.Current.CreateCachedProjectItem(iiv);

        // return the physical path - will be the Workspace path of the dataset
        var info = new AIItemInfo("", currentDataset.ItemInfoValue.physicalPath, "");

        // The returned info carries only the dataset's physical path; callers use its Uri to find
        // the workspace in the project.
        return new AIFunctionResult(info);
      }
      catch
      {
        return new AIFunctionError($"Could not get workspace for: '{aiItemInfo.Name}'.");
      }
    }

    [Description("Opens domains view for the specified geodatabase.")]
    [AIAssistantFunction]
    public async Task<AIFunctionResult> OpenWorkspaceDomainsView(
      [Description("Item info representing the geodatabase workspace to open domains view for.")] AIItemInfo aiItemInfo)
    {
      if (string.IsNullOrEmpty(aiItemInfo?.Uri))
        return new AIFunctionError(RequestedItemCouldNotBeOpened);

      try
      {
        var iiv = ItemInfoHelper.GetItemInfoValue(aiItemInfo.Uri) ?? default;
        // Here the cached item is the workspace itself, and it fails early if it has no Type.
        var currentWorkspace = ItemCacheFactory.Current.CreateCachedProjectItem(iiv);
        if (string.IsNullOrEmpty(currentWorkspace?.Type))
          return new AIFunctionError($"Could not get workspace for: '{aiItemInfo.Name}'.");

        // This function has no dataset-type rejections, only the geodatabase check below.
        AIFunctionResult result = new AIFunctionError($"Could not open domains view for: '{aiItemInfo.Name}'.");

        // check the workspace type
        if (!(await AssistantUtilities.GetIsGeodatabaseFromItemInfoValueAsync(iiv)))
          return new AIFunctionError($"{"Not supported on this type of workspace:"} '{iiv.type}', '{aiItemInfo.Name}'.");

        // call the specific 'domains view' function
        var mapping = FrameworkApplication.FindModule("esri_mapping") as IDesignViewItem;
        if (mapping is null)
          throw new Exception();

        Pane dockPane = null;
        await Utilities.StartOnUIThread(async () =>
        {
          // Domains are opened from the workspace's own item info value.
          dockPane = await mapping.OpenDomainsViewFromItemAsync(currentWorkspace.ItemInfoValue);
        });

        if (dockPane is not null)
          result = new AIFunctionResult($"Opening domains view for: '{aiItemInfo.Name}'.");

        return result;
      }
      catch
      {
        return new AIFunctionError($"Could not open domains view for: '{aiItemInfo.Name}'.");
      }
    }

    [Description("Opens attribute rules view for the specified dataset.")]
    [AIAssistantFunction]
    public async Task<AIFunctionResult> OpenAttributeRulesView(
      [Description("Item info representing the dataset to open attribute rules view for.")] AIItemInfo aiItemInfo)
    {
      if (string.IsNullOrEmpty(aiItemInfo?.Uri))
        return new AIFunctionError(RequestedItemCouldNotBeOpened);

      // Same name trimming as the fields view; the trimmed name is used only in the messages.
      var dsName = aiItemInfo.Name.Contains(@"\") ? aiItemInfo.Name.Split(@"\")[1] : aiItemInfo.Name;

      try
      {
        var iiv = ItemInfoHelper.GetItemInfoValue(aiItemInfo.Uri) ?? default;
        var currentDataset = ItemCacheFactory.Current.CreateCachedProjectItem(iiv);

        AIFunctionResult result = new AIFunctionError($"Could not open attribute rules view for: '" +
          $"{dsName}'.");

        // Uses the same five rejection tests as the subtypes view before the attribute rules view
        // is opened.
        if (currentDataset is not null)
        {
          // check the workspace type
          if (!(await AssistantUtilities.GetIsGeodatabaseFromItemInfoValueAsync(iiv)) ||
              !iiv.type.Contains(GeodatabaseString, StringComparison.InvariantCultureIgnoreCase) ||
              currentDataset.IsFeatureDataset() || currentDataset.IsGeodatabase() || currentDataset.IsSqliteDatabase())
            return new AIFunctionError($"{"Not supported on this type of dataset:"} '{iiv.type}', '{dsName}'.");

          // call the specific 'attribute rules view' function
          var mapping = FrameworkApplication.FindModule("esri_mapping") as IDesignViewItem;
          if (mapping is null)
            throw new Exception();

          Pane dockPane = null;
          await Utilities.StartOnUIThread(async () =>
          {
            // Only a non-null pane from this call turns the result into success.
            dockPane = await mapping.OpenAttributeRulesViewFromItemAsync(currentDataset.ItemInfoValue);
          });

          if (dockPane is not null)
            result = new AIFunctionResult($"Opening attribute rules view for: '{dsName}'.");
        }

        return result;
      }
      catch
      {
        return new AIFunctionError($"Could not open attribute rules view for: '{dsName}'.");
      }
    }

    [Description("Opens contingent values view for the specified dataset.")]
    [AIAssistantFunction]
    public async Task<AIFunctionResult> OpenContingentValuesView(
      [Description("Item info representing the dataset to open contingent values view for.")] AIItemInfo aiItemInfo)
    {
      if (string.IsNullOrEmpty(aiItemInfo?.Uri))
        return new AIFunctionError(RequestedItemCouldNotBeOpened);

      // Same name trimming as the fields view, also outside the try.
      var dsName = aiItemInfo.Name.Contains(@"\") ? aiItemInfo.Name.Split(@"\")[1] : aiItemInfo.Name;

      try
      {
        var iiv = ItemInfoHelper.GetItemInfoValue(aiItemInfo.Uri) ?? default;
        var currentDataset = ItemCacheFactory.Current.CreateCachedProjectItem(iiv);

        AIFunctionResult result = new AIFunctionError($"Could not open contingent values view for: " +
          $"'{dsName}'.");

        // Uses the same five rejection tests as the subtypes view before the contingent values
        // view is opened.
        if (currentDataset is not null)
        {
          // check the workspace type
          if (!(await AssistantUtilities.GetIsGeodatabaseFromItemInfoValueAsync(iiv)) ||
              !iiv.type.Contains(GeodatabaseString, StringComparison.InvariantCultureIgnoreCase) ||
              currentDataset.IsFeatureDataset() || currentDataset.IsGeodatabase() || currentDataset.IsSqliteDatabase())
            return new AIFunctionError($"{"Not supported on this type of dataset:"} " +
              $"'{iiv.type}', '{dsName}'.");

          // call the specific 'contingent values view' function
          var mapping = FrameworkApplication.FindModule("esri_mapping") as IDesignViewItem;
          if (mapping is null)
            throw new Exception();

          Pane dockPane = null;
          await Utilities.StartOnUIThread(async () =>
          {
            // Only a non-null pane from this call turns the result into success; a null pane or
            // any exception gives the error.
            dockPane = await mapping.OpenContingentValuesViewFromItemAsync(currentDataset.ItemInfoValue);
          });

          if (dockPane is not null)
            result = new AIFunctionResult($"Opening contingent values view for: " +
              $"'{dsName}'.");
        }

        return result;
      }
      catch
      {
        return new AIFunctionError($"Could not open contingent values view for: '{dsName}'.");
      }
    }
  }
}
