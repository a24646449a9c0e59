/*
 * Command handlers of the knowledge graph module for filtered find paths configurations, query
 * definitions, data loading configurations, investigations and details-page context menus. Many
 * handlers read their target from the current catalog selection, the active pane or the context
 * menu's data context. They then ask the user through a browse dialog or message box, and run the
 * project changes inside QueuedTask.Run. The import, export and delete handlers skip their dialogs
 * when FrameworkApplication.TestMode is set, and import and export also accept test arguments that
 * replace what the dialogs would supply. The context menu handlers resolve a details page plus its
 * target item through helper methods before running one of that page's commands.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Search;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.KnowledgeGraph;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using ProProgressor = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Module entry point for Knowledge Graph module.
  /// </summary>
  public sealed partial class KnowledgeGraphModule : Module, IInternalKnowledgeGraphModule, IKnowledgeLinkChartServiceSync, IKnowledgeGraphSync
  {
    /// <summary>
    /// Copies the configuration held in the selected configuration file into an investigation the
    /// user picks. The steps are: check the selection is such a file, deserialize it, browse for
    /// the investigation, rename the configuration to avoid names already there, then add it on
    /// QueuedTask. Any failed step returns without a message.
    /// </summary>
    internal static async void AddFilteredFindPathsConfigurationFileToInvestigation()
    {
      ArcGIS.Desktop.Core.ItemBaseVM selectedItem = ArcGIS.Desktop.Core.CoreModule.Current.GetSelectedItem(false, true);
      // The null-conditional chain makes a missing selection or project item compare unequal to
      // the type ID, so that case returns as well.
      if (selectedItem?.ProjectItem?.ItemInfoValue.typeID != KnowledgeGraphConstants.KnowledgeGraphFilteredFindPathsConfigurationFileTypeID)
        return;

      string filePath = selectedItem?.ProjectItem?.ItemInfoValue.catalogPath;

      // deserialize file contents
      CIMFilteredFindPathsConfiguration filteredFindPathsConfiguration = Utilities.FFPConfigHelper.GetCIMFilteredFindPathsConfigurationFromFilePath(filePath);
      // A null result means the file could not be read as a configuration, so nothing is added.
      if (filteredFindPathsConfiguration == null)
        return;

      var browseEnvironment = new BrowseEnvironment(KnowledgeGraphConstants.KnowledgeGraphSelectInvestigationBrowseFilter);
      browseEnvironment.Title = ProProgressor.SelectInvestigation;
      browseEnvironment.IsSaveMode = false;
      browseEnvironment.IsMultipleSelect = false;

      // ShowDialog returns null or false when the dialog is cancelled, and both end the command.
      bool? result = BrowseDialog.ShowDialog(browseEnvironment);
      if (!result.HasValue || !result.Value)
        return;

      // Only the first selected item is used, since multi-select is off, and it must be an
      // investigation project item or the command ends.
      var kgInvestigationProj = browseEnvironment.SelectedItems.FirstOrDefault() as KnowledgeGraphInvestigationProjectItem;
      if (kgInvestigationProj == null)
        return;

      // ToList runs inside the lambda, so the names are fully read on the QueuedTask thread before
      // the list is used back here.
      var allKnownNames = await QueuedTask.Run(() =>
        KGService_GetAllFilteredFindPathsConfigNames(Project.Current.ID, kgInvestigationProj.InvestigationCimPath).ToList());

      // Derives a name from the file's configuration name that does not appear in allKnownNames; a
      // null or empty result aborts the add.
      string uniqueName = Utilities.GenerateUniqueName(filteredFindPathsConfiguration.Name, allKnownNames);

      if (string.IsNullOrEmpty(uniqueName))
        return;

      // The deserialized object is renamed in place, so the stored configuration carries the
      // unique name.
      filteredFindPathsConfiguration.Name = uniqueName;
      await QueuedTask.Run(() =>
      {
        Utilities.FFPConfigHelper.AddFFPConfigurations(Project.Current, kgInvestigationProj.InvestigationCimPath, new List<CIMFilteredFindPathsConfiguration>(1) { filteredFindPathsConfiguration });
      });
    }

    /// <summary>
    /// Entry point with no test inputs; the success flag of the inner call is discarded.
    /// </summary>
    internal static async Task ImportFilteredFindPathsConfiguration()
    {
      await InternalImportFilteredFindPathsConfigurationAsync();
    }

    /// <summary>
    /// Imports one or more configuration files into an investigation and returns true when at least
    /// one file was added. Outside test mode and with no test arguments, the investigation comes
    /// from the selection or the active project pane, and the files come from a browse dialog.
    /// Otherwise the test arguments are used as given.
    /// </summary>
    internal static async Task<bool> InternalImportFilteredFindPathsConfigurationAsync(List<string> testFilePaths = null, string testInvestigationCimPath = null)
    {
      List<string> filePaths = new();
      string investigationCimPath = string.Empty;

      // Passing either test argument, or running in test mode, skips every dialog and takes the
      // else branch.
      if (!FrameworkApplication.TestMode && testFilePaths == null && string.IsNullOrEmpty(testInvestigationCimPath))
      {
        ArcGIS.Desktop.Core.ItemBaseVM selectedItem = ArcGIS.Desktop.Core.CoreModule.Current.GetSelectedItem(false, true);

        bool foundInSelection = false;
        if (selectedItem?.ProjectItem?.ItemInfoValue != null)
        {
          // The selection counts only when it is the filtered find paths configurations folder
          // item; its investigation path becomes the import target.
          if (selectedItem.ProjectItem.ItemInfoValue.typeID == KnowledgeGraphConstants.KnowledgeGraphFilteredFindPathsConfigurationFolderTypeID &&
              selectedItem?.ProjectItem is KnowledgeGraphFilteredFindPathsConfigurationsProjectItem ffpc)
          {
            investigationCimPath = ffpc.InvestigationCimPath;
            foundInSelection = true;
          }
        }

        // Fallback: when the project pane is showing that folder's contents, its current parent
        // item supplies the investigation path.
        if (!foundInSelection && FrameworkApplication.Panes.ActivePane is ProjectPaneVM pvm)
        {
          if (pvm.CurrentParentItem is KnowledgeGraphFilteredFindPathsConfigurationsProjectItem item)
          {
            investigationCimPath = item.InvestigationCimPath;
          }
        }

        // Without an investigation there is nowhere to import to, so the command ends before the
        // file dialog opens.
        if (string.IsNullOrEmpty(investigationCimPath))
          return false;

        var browseEnvironment = new BrowseEnvironment(KnowledgeGraphConstants.KnowledgeGraphFilteredFindPathConfigFileBrowseFilter);
        browseEnvironment.Title = ProProgressor.ImportFfpFile;
        browseEnvironment.OverwritePrompt = true;
        browseEnvironment.IsMultipleSelect = true;
        browseEnvironment.SelectedText = string.Empty;
        browseEnvironment.FileExtension = KnowledgeGraphConstants.FilteredFindPathsConfigurationFileExtension;

        bool? result = BrowseDialog.ShowDialog(browseEnvironment);
        if (!result.HasValue || !result.Value)
          return false;

        // A null selected item gives a null entry in this list, and the list is passed on
        // unchanged.
        filePaths = browseEnvironment.SelectedItems.Select(si => si?.ItemInfoValue.catalogPath).ToList();
      }
      else
      {
        filePaths = testFilePaths;
        investigationCimPath = testInvestigationCimPath;
      }

      // filePaths is null in test mode when no test file list was given, or empty when the dialog
      // returned no files.
      if (filePaths == null || filePaths.Count == 0)
        return false;

      var addedFiles = await Utilities.FFPConfigHelper.ImportFFPConfigurations(Project.Current, investigationCimPath, filePaths);
      // Success means ImportFFPConfigurations reported at least one added file, not that every
      // file was imported.
      return addedFiles.Count > 0;
    }

    /// <summary>
    /// Entry point with no test inputs; the success flag of the inner call is discarded.
    /// </summary>
    internal static async Task ExportFilteredFindPathsConfiguration()
    {
      await InternalExportFilteredFindPathsConfigurationAsync();
    }

    /// <summary>
    /// Exports the single configuration selected in the catalog to a file path chosen in a save
    /// dialog, and returns the export result. When the test arguments are used, they replace both
    /// the selection and the dialog.
    /// </summary>
    internal static async Task<bool> InternalExportFilteredFindPathsConfigurationAsync(string testInvestigationCimPath = null, string testPath = null, string testFfpCfgName = null)
    {
      string ffpCfgName = string.Empty, investigationCimPath = string.Empty, path = string.Empty;
      // Test mode, or any non-empty test argument, skips the UI branch.
      if (!FrameworkApplication.TestMode && string.IsNullOrEmpty(testInvestigationCimPath) && string.IsNullOrEmpty(testPath) && string.IsNullOrEmpty(testFfpCfgName))
      {
        ArcGIS.Desktop.Core.ItemBaseVM selectedItem = ArcGIS.Desktop.Core.CoreModule.Current.GetSelectedItem(false, true);
        if (selectedItem?.ProjectItem?.ItemInfoValue != null)
        {
          // When the selection is not a configuration item, the three values stay empty and are
          // still passed to the export call below.
          if (selectedItem.ProjectItem.ItemInfoValue.typeID == KnowledgeGraphConstants.KnowledgeGraphFilteredFindPathsConfigurationTypeID &&
              selectedItem?.ProjectItem is KnowledgeGraphFilteredFindPathsConfigurationProjectItem ffpci)
          {
            var browseEnvironment = new BrowseEnvironment(KnowledgeGraphConstants.KnowledgeGraphFilteredFindPathConfigFileBrowseFilter);
            browseEnvironment.Title = ProProgressor.ExportFfpFile;
            browseEnvironment.OverwritePrompt = true;
            browseEnvironment.IsSaveMode = true;
            browseEnvironment.IsMultipleSelect = false;
            // The file name field starts out with the configuration's display name.
            browseEnvironment.SelectedText = selectedItem.Name;
            browseEnvironment.FileExtension = KnowledgeGraphConstants.FilteredFindPathsConfigurationFileExtension;

            bool? result = BrowseDialog.ShowDialog(browseEnvironment);
            if (!result.HasValue || !result.Value)
              return false;

            string newCfgPath = browseEnvironment.SelectedText;
            investigationCimPath = ffpci.InvestigationCimPath;
            ffpCfgName = ffpci.Name;

            // The path typed in the dialog is checked with IsValidName before use, and an invalid
            // path ends the command with false.
            if (Utilities.IsValidName(newCfgPath, false))
            {
              path = newCfgPath;
            }
            else
            {
              return false;
            }
          }
        }
      }
      else
      {
        ffpCfgName = testFfpCfgName;
        investigationCimPath = testInvestigationCimPath;
        path = testPath;
      }

      // The export runs on QueuedTask, and its boolean result becomes this method's return value.
      return await QueuedTask.Run(() =>
      {
        return Utilities.FFPConfigHelper.ExportFFPConfiguration(Project.Current, investigationCimPath, ffpCfgName, path, true);
      });
    }

    /// <summary>
    /// Deletes every filtered find paths configuration the context menu was opened on, after a
    /// single confirmation prompt.
    /// </summary>
    internal static async void DeleteFilteredFindPathsConfiguration()
    {
      var deletionItems = InternalCoreModule?.GetContextMenuProjectItems<KnowledgeGraphFilteredFindPathsConfigurationProjectItem>()?.ToList();

      // A null list ends the command here. An empty list still shows the prompt, with the plural
      // text since the count is not 1, and then deletes nothing because Any() is false.
      if (deletionItems == null)
        return;

      // In test mode the prompt is skipped and deletion goes ahead; otherwise any answer but Yes
      // cancels.
      if (!FrameworkApplication.TestMode
        && (DialogManager.ShowMessageBox(deletionItems.Count() == 1 ? ProProgressor.DeleteItemPrompt : ProProgressor.DeleteItemsPrompt,
                        ProProgressor.Delete,
                        System.Windows.MessageBoxButton.YesNo,
                        System.Windows.MessageBoxImage.Warning) != System.Windows.MessageBoxResult.Yes))
      {
        return;
      }

      if (deletionItems.Any() && Project.Current is Project project)
      {
        await QueuedTask.Run(() =>
        {
          // One try block covers the whole loop, so an exception stops the remaining deletions and
          // is only traced.
          try
          {
            foreach (var item in deletionItems)
            {
              string ffpCfgName = item.Name;
              var item_info = item.ItemInfoValue;
              // Each item's investigation path is read from a property in its item info, and the
              // configuration is then deleted by name within that investigation.
              string ivCimPath = ItemInfoHelper.GetPropertyValue(ref item_info, KnowledgeGraphConstants.IIV_investigationURI);
              Utilities.FFPConfigHelper.DeleteFFPConfiguration(project, ivCimPath, ffpCfgName);
            }
          }
          catch (Exception ex)
          {
            Trace.TraceError(ex.Message);
          }
        });
      }
    }

    /// <summary>
    /// Walks up from the given item through Parent links, checking at most four items including the
    /// starting one, and returns the first investigation item found, or null. Example: with the
    /// investigation three parents above, the counter runs 4, 3, 2, 1 and the match comes on the
    /// fourth check; an investigation four parents up is never reached and null is returned.
    /// </summary>
    private static ArcGIS.Desktop.Core.ItemBaseVM FindInvestigationParent(ArcGIS.Desktop.Core.ItemBaseVM selectedItem)
    {
      int upItemLevelMax = 4;
      ArcGIS.Desktop.Core.ItemBaseVM traversalItem = selectedItem;

      while (upItemLevelMax > 0 && traversalItem != null)
      {
        if (traversalItem.ItemTypeID == KnowledgeGraphConstants.KnowledgeGraphInvestigationTypeID)
        {
          return traversalItem;
        }

        // A parent that is not an ItemBaseVM becomes null and ends the walk.
        traversalItem = traversalItem.Parent as ArcGIS.Desktop.Core.ItemBaseVM;
        upItemLevelMax--;
      }

      return null;
    }

    /// <summary>
    /// Gathers the query definitions to act on from whatever the context menu was opened on, each
    /// paired with the investigation CIM path it belongs to. Returns null when there is no context
    /// or it is of a kind not handled here, and a list, possibly empty, otherwise.
    /// </summary>
    private static List<Tuple<CIMKnowledgeGraphQueryDefinition, string>> GetQueryDefinitionNameQueryAndInvestigationURI()
    {
      List<Tuple<CIMKnowledgeGraphQueryDefinition, string>> queryDefinitions = new();

      object itemToMap = FrameworkApplication.ContextMenuDataContextViewModel;

      if (itemToMap == null)
        return null;

      // Right-click on a query definition in an investigation tree: every query definition
      // selected in that view is taken, not just the clicked one, and all share the view's
      // investigation path.
      if (itemToMap is KnowledgeGraphTreeQueryDefinitionViewModel queryDefinition)
      {
        foreach (KnowledgeGraphTreeBaseViewModel selectedItem in queryDefinition.ParentTocVM?.KnowledgeGraphViewVM?.SelectedItemInTOC.Safe())
        {
          if (selectedItem is KnowledgeGraphTreeQueryDefinitionViewModel qdVM)
          {
            queryDefinitions.Add(new Tuple<CIMKnowledgeGraphQueryDefinition, string>(qdVM.QueryDef, queryDefinition.ParentTocVM.KnowledgeGraphViewVM.InvestigationCimPath));
          }
        }
        return queryDefinitions;
      }
      // Right-click on the tree control itself: the same gathering is done from the control's
      // view.
      if (itemToMap is TOCControlViewModel tocControl)
      {
        foreach (KnowledgeGraphTreeBaseViewModel selectedItem in tocControl.KnowledgeGraphViewVM?.SelectedItemInTOC.Safe())
        {
          if (selectedItem is KnowledgeGraphTreeQueryDefinitionViewModel qdVM)
          {
            queryDefinitions.Add(new Tuple<CIMKnowledgeGraphQueryDefinition, string>(qdVM.QueryDef, tocControl.KnowledgeGraphViewVM.InvestigationCimPath));
          }
        }
        return queryDefinitions;
      }
      // Right-click on a query definition item in the catalog: the selected project items are
      // used, and each one reads its own investigation path from its item info.
      if (itemToMap is ArcGIS.Desktop.Core.ItemBaseVM item &&
          item.ItemTypeID.Equals(KnowledgeGraphConstants.KnowledgeGraphQueryDefinitionTypeID))
      {
        var selectedItems = InternalCoreModule?.GetContextMenuProjectItems<KnowledgeGraphQueryProjectItem>()?.ToList();

        if (selectedItems != null)
        {
          foreach (var selectedItem in selectedItems)
          {
            if (selectedItem is KnowledgeGraphQueryProjectItem projItem)
            {
              var item_info = projItem.ItemInfoValue;
              string cimPath = ItemInfoHelper.GetPropertyValue(ref item_info, KnowledgeGraphConstants.IIV_investigationURI);

              queryDefinitions.Add(new Tuple<CIMKnowledgeGraphQueryDefinition, string>(projItem.QueryDef, cimPath));
            }
          }
        }

        return queryDefinitions;      
      }

      return null;
    }
    /// <summary>
    /// Removes the gathered query definitions from the knowledge graph service, publishes one
    /// deletion event, and marks the project dirty only if all of that succeeded.
    /// </summary>
    internal static async void DeleteQueryDefinitions()
    {
      var queryDefinitions = GetQueryDefinitionNameQueryAndInvestigationURI();

      if (queryDefinitions == null ||
        Project.Current == null ||
        queryDefinitions.Count == 0)
      {
        return;
      }

      // In test mode the prompt is skipped; otherwise any answer but Yes cancels.
      if (!FrameworkApplication.TestMode
        && (DialogManager.ShowMessageBox(queryDefinitions.Count() == 1 ? ProProgressor.DeleteItemPrompt : ProProgressor.DeleteItemsPrompt,
                        ProProgressor.Delete,
                        System.Windows.MessageBoxButton.YesNo,
                        System.Windows.MessageBoxImage.Warning) != System.Windows.MessageBoxResult.Yes))
      {
        return;
      }

      // The lambda is async so the event publish can be awaited, and its boolean result decides
      // whether the project is marked dirty.
      if (await QueuedTask.Run(async () =>
      {
        // An exception at any point, including partway through the removal loop, skips the event
        // and returns false. In that case the project is not marked dirty, even if some
        // definitions were already removed.
        try
        {
          foreach (var qdString in queryDefinitions)
          {
            var (queryDefStruct, cimPath) = qdString;
            CIMKnowledgeGraphQueryDefinition def = queryDefStruct;
            KnowledgeGraphService.RemoveQueryDefinition(Project.Current.ID, cimPath, def.Name);
          }

          // One event is published for all the deleted definitions, carrying only the first pair's
          // investigation path. Example: with definitions from two investigations, only the first
          // one's path is in the event.
          var (_, firstCimPath) = queryDefinitions.First();
          await QueryDefinitionChangedEvent.Publish(new QueryDefinitionChangedEventArgs(firstCimPath, CRUDOperation.Deleted,
            queryDefinitions.Select(p => p.Item1).ToArray()));

          return true;
        }
        catch (Exception ex)
        {
          Trace.TraceError(ex.Message);
        }

        return false;
      }))
      {
        Project.Current.SetDirty(true);
      }
    }
    /// <summary>
    /// This method and the two after it forward to the active pane only when it is the load table
    /// view; otherwise they do nothing.
    /// </summary>
    internal static void LoadDataLoadingConfiguration()
    {
      if (FrameworkApplication.Panes.ActivePane is LoadTableViewModel ltvm)
      {
        ltvm.LoadDataLoadingConfiguration();
      }
    }

    internal static void SaveDataLoadingConfigurationAsCurrent()
    {
      if (FrameworkApplication.Panes.ActivePane is LoadTableViewModel ltvm)
      {
        ltvm.SaveDataLoadingConfigurationAsCurrent();
      }
    }

    internal static void SaveDataLoadingConfigurationAsNew()
    {
      if (FrameworkApplication.Panes.ActivePane is LoadTableViewModel ltvm)
      {
        ltvm.SaveDataLoadingConfigurationAsNew();
      }
    }

    /// <summary>
    /// Only publishes a request event; opening the panel is up to its subscribers.
    /// </summary>
    internal static void OpenSearchPanel()
    {
      OpenSearchRequestedEvent.Publish(new EventArgs());
    }

    /// <summary>
    /// Renames in the service first, and renames the catalog project item only when
    /// SetInvestigationName returns true. RenameProjectItemAsync is started without being awaited.
    /// </summary>
    internal static void RenameInvestigation(int repoID, string cimPath, string newName)
    {
      if (KnowledgeGraphService.SetInvestigationName(repoID, cimPath, newName))
        ((IInternalGISProjectItem)CoreModule.CurrentProject).RenameProjectItemAsync(KnowledgeGraphConstants.KnowledgeGraphContainerID,
                                            cimPath,
                                            newName);
    }

    /// <summary>
    /// Acts only when the active pane is an investigation view; a missing graph content or results
    /// manager makes the call a no-op.
    /// </summary>
    internal static void IvSelectAll()
    {
      if (FrameworkApplication.Panes.ActivePane is KnowledgeGraphViewVM ivvm)
        ivvm.GraphContent?.QueryResultsMgr?.SelectAll();
    }

    internal static void IvClearSelection()
    {
      if (FrameworkApplication.Panes.ActivePane is KnowledgeGraphViewVM ivvm)
        ivvm.GraphContent?.QueryResultsMgr?.ClearSelection();
    }

    /// <summary>
    /// Resolves a documents details page and an aggregated result instance from the context menu
    /// data context, and runs the command only when both were found.
    /// </summary>
    internal void AddExistingDocument_ContextMenu()
    {
      GetDocumentsDetailsPageAndARI(FrameworkApplication.ContextMenuDataContextViewModel, out DocumentsDetailsPage ddp, out AggregatedResultInstance ari);
      if (ddp is not null && ari is not null)
        ddp.AddDocumentCommand.Execute(ari);
    }

    internal void AddDocumentFromPath_ContextMenu()
    {
      GetDocumentsDetailsPageAndARI(FrameworkApplication.ContextMenuDataContextViewModel, out DocumentsDetailsPage ddp, out AggregatedResultInstance ari);
      if (ddp is not null && ari is not null)
        ddp.AddDocumentFromPathCommand.Execute(ari);
    }

    /// <summary>
    /// Resolves a relationships details page and an aggregated result instance from the context
    /// menu data context, and runs the command only when both were found.
    /// </summary>
    internal void AddRelationship_ContextMenu()
    {
      GetRelationshipsDetailsPageAndARI(FrameworkApplication.ContextMenuDataContextViewModel, out RelationshipsDetailsPage rdp, out AggregatedResultInstance ari);
      if (rdp is not null && ari is not null)
        rdp.AddNewRelationshipCommand.Execute(ari);
    }
    internal void DeleteRelationship_ContextMenu()
    {
      GetRelationshipsDetailsPageAndARI(FrameworkApplication.ContextMenuDataContextViewModel, out RelationshipsDetailsPage rdp, out AggregatedResultInstance ari);
      if (rdp is not null && ari is not null)
        rdp.DeleteRelationshipCommand.Execute(ari);
    }
    /// <summary>
    /// Toggles the right-clicked property on its properties page: a selected property is removed
    /// from the page selection, and an unselected one is added.
    /// </summary>
    internal void TogglePropertySelection_ContextMenu()
    {
      GetPropertiesDetailsPageAndInstanceProperty(FrameworkApplication.ContextMenuDataContextViewModel, out PropertiesDetailsPage pdp, out InstanceProperty ip);
      if (pdp is not null & ip is not null)
      {
        if (ip.IsSelected)
        {
          pdp.UpdateSelection( new List<object> { ip },SelectionOperation.RemoveSelection);
        }
        else
        {
          pdp.UpdateSelection(new List<object>() { ip }, SelectionOperation.AddSelection);
        }
      }
    }

    /// <summary>
    /// Runs the page's clear command on the right-clicked property when both the page and the
    /// property were resolved.
    /// </summary>
    internal void ClearProperty_ContextMenu()
    {
      GetPropertiesDetailsPageAndInstanceProperty(FrameworkApplication.ContextMenuDataContextViewModel, out PropertiesDetailsPage pdp, out InstanceProperty ip);
      if (pdp is not null & ip is not null)
      {
        pdp.ClearPropertyCommand.Execute(ip);
      }
    }

    /// <summary>
    /// Resolves a properties details page and the right-clicked property in two cases. In the
    /// first, the context is the page and its context menu item is an InstanceProperty. In the
    /// second, the context is the property and its Parent is the page. In every other case both
    /// outputs stay null.
    /// </summary>
    private static void GetPropertiesDetailsPageAndInstanceProperty(object item, out PropertiesDetailsPage pdp, out InstanceProperty ip)
    {
      // Outputs start as null, so a context that matches neither case returns nulls for the
      // callers' checks.
      pdp = null;
      ip = null;

      // Did we click on a currently selected property on the properties details page
      // Then we are clicking on the actual details page itself in a selected property.  The page must contain the property that was right-clicked.
      if (item is PropertiesDetailsPage passetPage
        && passetPage.ContextMenuItem is InstanceProperty)
      {
        pdp = item as PropertiesDetailsPage;
        ip = pdp.ContextMenuItem as InstanceProperty;
        return;
      }

      // Did we click on the unselected property on the PropertiesDetailsPage itself.  InstanceProperty is the item, and its `Parent` must be a PropertiesDetailsPage
      if (item is InstanceProperty passetInstanceProperty
        && passetInstanceProperty.Parent is PropertiesDetailsPage)
      {
        ip = item as InstanceProperty;
        pdp = passetInstanceProperty.Parent as PropertiesDetailsPage;
        return;
      }
    }
  }
}
