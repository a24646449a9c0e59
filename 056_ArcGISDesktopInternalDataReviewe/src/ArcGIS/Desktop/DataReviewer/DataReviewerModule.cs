/*
 * Acts as the Data Reviewer add-in module: its constructor wires project, metadata, layer,
 * map-view and reviewer-rule events to handlers, and its static members reach the module instance
 * through CurrentModule. Command handlers manage the results workspace project item, reviewer
 * sessions, batch jobs, the results and evaluate-features panes, the flag-missing error inspector,
 * ad hoc data-check runs and export of checks to attribute-rule CSV files. Shared state is the
 * current session, the results project item, the current view definition and lazily found
 * services. Setting the session or results item through its property publishes a change event.
 * Uninitialize removes the same nine subscriptions the constructor adds.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.Core.Operations;
using ArcGIS.Desktop.DataReviewer;
using ArcGIS.Desktop.DataReviewer.Exceptions;
using ArcGIS.Desktop.DataReviewer.ReviewerBatchJobs;
using ServiceContracts;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.DatabaseVisualReview;
using ArcGIS.Desktop.Internal.DataReviewer;
using ArcGIS.Desktop.Internal.DataReviewer.Controls;
using ArcGIS.Desktop.Internal.DataReviewer.Events;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerTable;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Internal.DataReviewer.UpdateResults;
using ArcGIS.Desktop.Internal.DataReviewer.VisualReview;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Core.Data;
using Microsoft.Win32;
using ArcGIS.Desktop.Internal.Core.Metadata;
using ReviewerRuleType = ArcGIS.Desktop.Internal.Mapping.ReviewerRuleType;
using ReviewerTable = ArcGIS.Desktop.Internal.DataReviewer.ReviewerTable;
using DialogManager = ArcGIS.Desktop.Internal.Framework.DialogManager;
using IProjectWindow = ArcGIS.Desktop.Core.IProjectWindow;
using ArcGIS.Core.CIM;
using System.IO;
using System.Web;

namespace ArcGIS.Desktop.DataReviewer
{
  internal sealed partial class DataReviewerModule : Module
  {
    //internal constructor so that this class cannot be publicly instantiated
    internal DataReviewerModule()
    {
      // Every subscription made here has a matching Unsubscribe in Uninitialize; a handler added
      // here must also be removed there, or it keeps being called after the module shuts down.
      Core.Events.ProjectSavingEvent.Subscribe(OnProjectSaving);
      ArcGIS.Desktop.Core.Events.ProjectClosedEvent.Subscribe(OnProjectClosed);
      ArcGIS.Desktop.Internal.Core.Events.MetadataEditEvent.Subscribe(OnMetadataEvent);

      ArcGIS.Desktop.Core.Events.ProjectItemsChangedEvent.Subscribe(OnProjectItemChanged);
      ArcGIS.Desktop.Mapping.Events.LayersAddedEvent.Subscribe(OnLayersAdded);
      ArcGIS.Desktop.Mapping.Events.LayersRemovedEvent.Subscribe(OnLayersRemoved);
      ArcGIS.Desktop.Mapping.Events.ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged);
      ArcGIS.Desktop.Internal.Mapping.Events.ReviewerRulesCollectionChangedEvent.Subscribe(OnReviewerRulesCollectionChanged);
      VisualReviewDescriptionsChangedEvent.Subscribe(OnVisualReviewMissingFeatureDescriptionsChanged);
    }

    #region private variables
    /// <summary>
    /// Cached by the CurrentModule getter on first successful lookup, so static members can reach
    /// the per-instance fields below.
    /// </summary>
    private static DataReviewerModule _thisModule = null;

    /// <summary>
    /// Filled lazily by FindResource through LoadResources; it stays null when loading throws, and
    /// the next FindResource call tries again.
    /// </summary>
    private ResourceDictionary _resources = null;

    /// <summary>
    /// Written only through the CurrentSession property so that each assignment publishes
    /// CurrentSessionChangedEvent.
    /// </summary>
    private Session? _currentSession = null;

    /// <summary>
    /// Resolved with ServiceManager.Find on first use of ReviewerSymbolizationService; while Find
    /// returns null, each later access tries again.
    /// </summary>
    private static IReviewerResultsSymbolizationService _reviewerSymbolizationService = null;

    private static IReviewerRunDataCheckAttributeRuleService _reviewerRunDataCheckAttributeRuleService = null;

    /// <summary>
    /// The ViewDefinition of the current session. Null if a session has yet to be selected.
    /// </summary>
    private static ReviewerTable.ViewDefinition _currentSessionViewDefinition = null;

    /// <summary>
    /// Written through ResultsProjectItem, which publishes ReviewerResultsProjectItemChangedEvent
    /// after each assignment, including assignments of null.
    /// </summary>
    private ReviewerResultsProjectItem _resultsProjectItem = null;

    /// <summary>
    /// Created together with the module and handed out by the static ReviewerWorkspaceManager
    /// property, so every caller shares this one validation manager.
    /// </summary>
    private ReviewerWorkspaceManager _reviewerWorkspaceManager = new ReviewerWorkspaceManager();

    /// <summary>
    /// Shared batch-job manager; the add-batch-job handlers use it to split chosen files into
    /// supported and invalid batch jobs before anything is added to the project.
    /// </summary>
    private ReviewerBatchJobManager _reviewerBatchJobServiceManager = new ReviewerBatchJobManager();

    private static IMapMemberDataSourceService _mapMemberDataSourceService = null;
    #endregion


    /// <summary>
    /// Turns the event into one sequence of items: the single ProjectItem when the event carries
    /// one, otherwise the collection, otherwise an empty sequence, so a null collection is handled.
    /// Only Add actions are acted on. Batch-job items are passed to AddBatchJobsToProject and
    /// results items to AddReviewerResultsResource. The returned tasks are discarded, so the
    /// handler returns before that work finishes.
    /// </summary>
    private void OnProjectItemChanged(ProjectItemsChangedEventArgs args)
    {
      IEnumerable<Item> items = args.ProjectItem is null ?
        args.ProjectItemsCollection ?? Enumerable.Empty<Item>() :
        [args.ProjectItem];

      NotifyCollectionChangedAction action = args.Action;

      if (action == NotifyCollectionChangedAction.Add)
      {
        foreach (Item item in items)
        {
          if (item is ReviewerBatchJobProjectItem)
          {
            // The item path is wrapped in a one-element list because AddBatchJobsToProject takes a
            // list; continue skips the results-item test for this item.
            _ = AddBatchJobsToProject(new List<string>(){ item.Path });
            continue;
          }

          if (item is ReviewerResultsProjectItem)
          {
            // AddReviewerResultsResource returns early when the reviewer resources container
            // already holds an item, so a repeated Add event does not add a second results
            // workspace.
            _ = AddReviewerResultsResource(item.Path);
          }
        }
      }
    }

    #region Module

    /// <summary>
    /// Looked up again on every access by the mapping module's id; the result is null when the
    /// module is not found or does not implement the internal interface.
    /// </summary>
    internal static ArcGIS.Desktop.Internal.Mapping.IInternalMappingModule MappingInternal
    {
      get { return FrameworkApplication.FindModule("esri_mapping") as ArcGIS.Desktop.Internal.Mapping.IInternalMappingModule; }
    }

    internal static IInternalCoreModule InternalCoreModule
    {
      get
      {
        return FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;
      }
    }

    internal static ArcGIS.Desktop.Internal.Core.Metadata.IArcGISMetadata InternalArcGISMetadata
    {
      get { return FrameworkApplication.FindModule("esri_metadata_module") as ArcGIS.Desktop.Internal.Core.Metadata.IArcGISMetadata; }
    }

    /// <summary>
    /// Reads the field through CurrentModule, so it depends on the module having been found under
    /// its registered id.
    /// </summary>
    internal static ReviewerWorkspaceManager ReviewerWorkspaceManager
    {
      get { return CurrentModule._reviewerWorkspaceManager; }
    }

    internal static ReviewerBatchJobManager BatchJobManager
    {
      get { return CurrentModule._reviewerBatchJobServiceManager; }
    }

    /// <summary>
    /// The setter publishes CurrentSessionChangedEvent on every assignment, even when the same
    /// session is assigned again, so subscribers must tolerate repeated notifications.
    /// </summary>
    internal static Session? CurrentSession
    {
      get => CurrentModule._currentSession;
      set
      {
        CurrentModule._currentSession = value;
        CurrentSessionChangedEvent.Publish(new CurrentSessionChangedEventArgs(CurrentModule._currentSession));
      }
    }

    /// <summary>
    /// Like CurrentSession, every assignment publishes a change event carrying the new item, which
    /// may be null; RemoveResultsResource and AddReviewerResultsResource assign null.
    /// </summary>
    internal static ReviewerResultsProjectItem ResultsProjectItem
    {
      get => CurrentModule._resultsProjectItem;
      set
      {
        CurrentModule._resultsProjectItem = value;
        ReviewerResultsProjectItemChangedEvent.Publish(new ReviewerResultsProjectItemChangedEventArgs(CurrentModule._resultsProjectItem));
      }
    }

    /// <summary>
    /// Gets/sets the current session view definition.
    /// </summary>
    internal static ReviewerTable.ViewDefinition CurrentSessionViewDefinition
    {
      get
      {
        return _currentSessionViewDefinition;
      }
      set
      {
        _currentSessionViewDefinition = value;
      }
    }

    /// <summary>
    /// Gets/sets current ReviewerBatchJobProjectItem.
    /// </summary>
    internal static ReviewerBatchJobProjectItem CurrentBatchJobPI
    {
      get;
      set;
    }

    /// <summary>
    /// Lazy lookup: Find runs on first access and its result is reused; a null result is not
    /// cached, so lookup repeats until the service is registered.
    /// </summary>
    internal static IReviewerResultsSymbolizationService ReviewerSymbolizationService
    {
      get
      {
        if (_reviewerSymbolizationService == null)
        {
          _reviewerSymbolizationService = ServiceManager.Find<IReviewerResultsSymbolizationService>();
        }
        return _reviewerSymbolizationService;
      }
    }

    /// <summary>
    /// Same lazy pattern written with ??=: Find runs only while the field is null.
    /// </summary>
    internal static IReviewerRunDataCheckAttributeRuleService ReviewerRunDataCheckAttributeRuleService
    {
      get { return _reviewerRunDataCheckAttributeRuleService ??= ServiceManager.Find<IReviewerRunDataCheckAttributeRuleService>(); }
    }

    private static ServiceContracts.IReviewerRulesService _reviewerRulesService = null;

    /// <summary>The engine's reviewer rules service (the location referencing tables' field names).</summary>
    internal static ServiceContracts.IReviewerRulesService ReviewerRulesService =>
      _reviewerRulesService ??= ServiceManager.Find<ServiceContracts.IReviewerRulesService>();
    #endregion

    /// <summary>
    /// Unsubscribes the nine handlers added in the constructor before the base class shuts the
    /// module down.
    /// </summary>
    protected override void Uninitialize()
    {
      Core.Events.ProjectSavingEvent.Unsubscribe(OnProjectSaving);
      ArcGIS.Desktop.Core.Events.ProjectClosedEvent.Unsubscribe(OnProjectClosed);
      ArcGIS.Desktop.Internal.Core.Events.MetadataEditEvent.Unsubscribe(OnMetadataEvent);
      ArcGIS.Desktop.Core.Events.ProjectItemsChangedEvent.Unsubscribe(OnProjectItemChanged);
      ArcGIS.Desktop.Mapping.Events.LayersAddedEvent.Unsubscribe(OnLayersAdded);
      ArcGIS.Desktop.Mapping.Events.LayersRemovedEvent.Unsubscribe(OnLayersRemoved);
      ArcGIS.Desktop.Mapping.Events.ActiveMapViewChangedEvent.Unsubscribe(OnActiveMapViewChanged);
      ArcGIS.Desktop.Internal.Mapping.Events.ReviewerRulesCollectionChangedEvent.Unsubscribe(OnReviewerRulesCollectionChanged);
      VisualReviewDescriptionsChangedEvent.Unsubscribe(OnVisualReviewMissingFeatureDescriptionsChanged);
      base.Uninitialize();
    }

    /// <summary>
    /// The framework calls OnUpdate repeatedly to refresh state. When the flag-missing map tool is
    /// current but the inspector dock pane cannot commit, the explore tool is made current instead.
    /// </summary>
    protected override void OnUpdate()
    {
      base.OnUpdate();

      if (FrameworkApplication.CurrentTool == "esri_dataReviewer_FlagMissingMapTool")
      {
        // If the dock pane is null, the conditional access yields null, which is not equal to
        // true, so a missing pane also switches the tool away.
        if (FlagMissingFeaturesHelper.FlagMissingErrorInspectorDockPane?.CanCommit != true)
        {
          FrameworkApplication.CurrentTool = "esri_mapping_exploreTool";
        }
      }
    }

    /// <summary>
    /// Handler for Add Reviewer Results button.  Calls the AddReviewerResultsResource.
    /// </summary>
    /// <returns>none</returns>
    internal static async Task OnClick_AddReviewResults()
    {
      // Get database from browse dialog, and add to geodatabase connections list.
      Item itemInfo = CurrentModule.GetGeodatabaseProjectItem();

      // GetGeodatabaseProjectItem returns null when the browse dialog is cancelled or nothing was
      // chosen, which ends the command without a message.
      if (itemInfo is null)
        return;

      // Only InvalidReviewerDatasetException is handled here; any other exception from
      // AddReviewerResultsResource passes to the caller of this task.
      try
      {
        await AddReviewerResultsResource(itemInfo.Path);
      }
      catch (InvalidReviewerDatasetException ex)
      {
        // These three error codes come from AddReviewerResultsResource for a workspace that can be
        // enabled or upgraded. For them the user is asked whether to run the enable tool; every
        // other code gets a plain error dialog.
        if ((ex.ReviewerError == reviewerErrors.E_REV_INVALIDWORKSPACE) || (ex.ReviewerError == reviewerErrors.E_REV_OUTOFDATEWORKSPACE) || (ex.ReviewerError == reviewerErrors.E_REV_MISSINGTABLES))
        {
          var result = DialogManager.ShowMessageBox(ex.Message, Constants.DRMessageBoxTitle,
            MessageBoxButton.YesNo, MessageBoxImage.Question);

          if (result == MessageBoxResult.Yes)
          {
            // The callback runs when the enable tool finishes and, on success, adds the enabled
            // workspace to the project as the results workspace.
            var resultsHandler = new GPToolExecuteEventHandler(CurrentModule.EnableDataReviewerCallback);

            List<string> inputs = new List<string>
            {
              itemInfo.Path
            };
            // The tool dialog opens preloaded with the chosen path as its only input, with no
            // environment argument and without running at once.
            Geoprocessing.OpenToolDialog("EnableDataReviewer_Reviewer", inputs.ToArray(), null, false,
              resultsHandler);
          }
        }
        else
        {
          new ErrorMessageDialog(DataReviewerRes.DataReviewer, ex.Message, Internal.Framework.Controls.MessageType.Error).ShowDialog();
        }
      }
    }

    /// <summary>
    /// Handler for Update Review Results button.
    /// </summary>
    /// <returns>none</returns>
    internal static async Task OnClick_UpdateReviewResults()
    {
      // Same browse step as the add command; cancelling returns before the try block, so the
      // finally below does not run in that case.
      Item itemInfo = CurrentModule.GetGeodatabaseProjectItem();
      if (itemInfo is null)
        return;

      // Errors are handled exactly as in OnClick_AddReviewResults: the three enable-able codes
      // offer the enable tool, and all others show an error dialog.
      try
      {
        await UpdateReviewerResultsResource(itemInfo.Path);
      }
      catch (InvalidReviewerDatasetException ex)
      {
        if ((ex.ReviewerError == reviewerErrors.E_REV_INVALIDWORKSPACE) || (ex.ReviewerError == reviewerErrors.E_REV_OUTOFDATEWORKSPACE) || (ex.ReviewerError == reviewerErrors.E_REV_MISSINGTABLES))
        {
          var result = DialogManager.ShowMessageBox(ex.Message, Constants.DRMessageBoxTitle,
            MessageBoxButton.YesNo, MessageBoxImage.Question);

          if (result == MessageBoxResult.Yes)
          {
            var resultsHandler = new GPToolExecuteEventHandler(CurrentModule.EnableDataReviewerCallback);

            List<string> inputs = new List<string>
            {
              itemInfo.Path
            };
            Geoprocessing.OpenToolDialog("EnableDataReviewer_Reviewer", inputs.ToArray(), null, false,
              resultsHandler);
          }
        }
        else
        {
          new ErrorMessageDialog(DataReviewerRes.DataReviewer, ex.Message, Internal.Framework.Controls.MessageType.Error).ShowDialog();
        }
      }
      finally
      {
        // Runs on success, on a handled error and on an unhandled one, so ResultsProjectItem is
        // reloaded from the project and its change event fires whatever the update did.
        ResultsProjectItem = GetCurrentReviewerResultsProjectItem();
      }
    }

    /// <summary>
    /// Handler for Export to attribute rules button. Sets the current selected item as the batch job to export.
    /// </summary>
    /// <returns>none</returns>
    internal static void OnClick_ExportToAttributeRules()
    {
      // Only when the export dock pane exists and has the expected view-model type: the first
      // selected project item becomes its batch job file and the pane is set read-only. With
      // nothing selected, the pane is still activated with its previous file.
      if (FrameworkApplication.DockPaneManager.Find("esri_mapping_exportBatchJobToAttributeRulesDockPane") is ExportBatchJobToAttributeRulesDockPane eJobToARPane)
      {
        Item selectedProj = Project.Current.SelectedItems.FirstOrDefault();

        if (selectedProj != null)
        {
          eJobToARPane.BatchJobFile = selectedProj.Path;
          eJobToARPane.ReadOnly = true;
        }

        // Now show the pane to current user.
        eJobToARPane.Activate();
      }
    }

    /// <summary>
    /// Handler for Add Batch Jobs button.
    /// </summary>
    /// <returns>none</returns>
    internal static async Task OnClick_AddBatchJobs()
    {
      // OpenBatchJobFileDialog returns null on cancel; a null or empty array ends the command
      // before any validation.
      var batchJobPaths = CurrentModule.OpenBatchJobFileDialog();
      if (batchJobPaths is null || batchJobPaths.Length < 1)
        return;

      // check the dataset schema and get only supported batchjobs
      BatchJobValidationResult validationResult;
      try
      {
        using ProgressorSource progSource = new ProgressorSource();
        // The progressor source is disposed when the try block ends, after the awaited validation
        // completes.
        validationResult = await CurrentModule._reviewerBatchJobServiceManager.GetSupportedBatchJobsAsync(batchJobPaths, progSource.Progressor);
      }
      catch (Exception e)
      {
        // Any validation failure is shown to the user and stops the command, so no batch job from
        // this selection is added.
        ErrorHandlingUtilities.ShowError(DataReviewerRes.DataReviewer, e.Message);
        return;
      }

      // add the valid batchjobs
      if (validationResult.supportedBatchJobs != null && validationResult.supportedBatchJobs.Length > 0)
        await AddBatchJobsToProject(validationResult.supportedBatchJobs.ToList());

      // notify the user for invalid batchjobs
      if (validationResult.invalidBatchJobs != null && validationResult.invalidBatchJobs.Length > 0)
        DialogManager.ShowMessageBox(DataReviewerRes.InvalidBatchJob, DataReviewerRes.DataReviewer,
              MessageBoxButton.OK, MessageBoxImage.Question);
    }

    /// <summary>
    /// Same flow as OnClick_AddBatchJobs, but the single input path comes from the item under the
    /// project context menu instead of a file dialog.
    /// </summary>
    internal static async Task OnClick_AddToProject()
    {
      var itemInfo = InternalCoreModule.GetContextMenuProjectItem();
      if (itemInfo is null)
        return;

      string[] batchJobPaths = { itemInfo.Path };

      // check the dataset schema and get only supported batchjobs
      BatchJobValidationResult validationResult;
      try
      {
        using ProgressorSource progSource = new ProgressorSource();
        validationResult = await CurrentModule._reviewerBatchJobServiceManager.GetSupportedBatchJobsAsync(batchJobPaths, progSource.Progressor);
      }
      catch (Exception e)
      {
        ErrorHandlingUtilities.ShowError(DataReviewerRes.DataReviewer, e.Message);
        return;
      }

      // add the valid batchjobs
      if (validationResult.supportedBatchJobs != null && validationResult.supportedBatchJobs.Length > 0)
        await AddBatchJobsToProject(validationResult.supportedBatchJobs.ToList());

      // notify the user for invalid batchjobs
      if (validationResult.invalidBatchJobs != null && validationResult.invalidBatchJobs.Length > 0)
        DialogManager.ShowMessageBox(DataReviewerRes.InvalidBatchJob, DataReviewerRes.DataReviewer,
              MessageBoxButton.OK, MessageBoxImage.Question);
    }

    /// <summary>
    /// Shows the description view of the context-menu item in a project window. The window is the
    /// active pane if it is a project window, else the first open project window, else a newly
    /// created resources pane. The view switch is then requested by publishing
    /// ProjectViewLayoutEvent with SelectDescriptionView.
    /// </summary>
    internal static void OnClick_BatchJobViewDescription()
    {
      var itemInfo = InternalCoreModule.GetContextMenuProjectItem();
      if (itemInfo is null)
        return;

      Pane projWindow;
      if (FrameworkApplication.Panes.ActivePane is IProjectWindow)
      {
        projWindow = FrameworkApplication.Panes.ActivePane;
        projWindow.Activate();
      }
      else
      {
        // The cast to Pane gives null for a project window that is not a Pane; FirstOrDefault
        // gives null when no project window is open.
        projWindow = FrameworkApplication.Panes.OfType<IProjectWindow>().Select(pvvm => pvvm as Pane).FirstOrDefault();
        if (projWindow != null)
        {
          projWindow.Activate();
        }
        else
        {
          projWindow = FrameworkApplication.Panes.Create("esri_core_resourcesPane");
        }
      }

      // A newly created pane is not activated here; the event is published whenever a window was
      // found or created.
      if (projWindow != null)
      {
        ProjectViewLayoutEventArgs viewEvent = new ProjectViewLayoutEventArgs(itemInfo, ProjectViewLayoutAction.SelectDescriptionView);
        ProjectViewLayoutEvent.Publish(viewEvent);
      }
    }


    /// <summary>
    /// Handler for Add Session button. Adds the selected existing session
    /// </summary>
    /// <returns>none</returns>
    internal static async Task OnClick_AddSession()
    {
      // Only a reviewer results project item under the context menu can receive sessions; any
      // other item ends the command.
      var itemInfo = InternalCoreModule.GetContextMenuProjectItem();
      if (itemInfo is not ReviewerResultsProjectItem reviewResultsItem)
        return;

      string workspace = reviewResultsItem.DataPath;
      // InternalValidateReviewerWorkspace returns null for an empty path or any exception, and
      // null is treated the same as an invalid result.
      ValidationResult validationResult = await InternalValidateReviewerWorkspace(workspace);

      // if the data is not valid 
      if (validationResult == null || !validationResult.IsValid)
      {
        // clear results pane
        ClearResultsPane();

        // show the error message
        var resultsProjectItem = GetCurrentReviewerResultsProjectItem();
        // The results item from the project is flagged invalid so that other code can show the
        // workspace as broken.
        if (resultsProjectItem is not null)
        {
          resultsProjectItem.SetIsInvalid(true);
        }

        new ErrorMessageDialog(DataReviewerRes.DataReviewer, DataReviewerRes.ReviewerResultsWorkspaceValidationError,
          Internal.Framework.Controls.MessageType.Error).ShowDialog();

        return;
      }

      var dlgVM = new SelectSessionDialogViewModel
      {
        Title = SelectSessionViewRes.DialogTitle,
        WorkspacePath = reviewResultsItem.DataPath
      };

      DialogManager.ShowDialog(dlgVM);

      // The ! applies to the nullable result first: null becomes null and then true, false becomes
      // true, so only a dialog closed with true continues to add sessions.
      if (!dlgVM.DialogResult ?? true)
        return;

      // The session dialog's choices are added to the first item of the reviewer resources
      // container, which must be a container to hold session items.
      var drProjectItem = CurrentModule.GetInternalReviewerProjectItem("DataReviewerResources");
      if (drProjectItem is not null && drProjectItem.IsContainer)
      {
        foreach (var sessionRowItemVM in dlgVM.SelectedSessions)
        {
          await drProjectItem.AddSession(sessionRowItemVM);

          // only push refresh to UI thread if main thread is require to do it
          if (drProjectItem.IsMainThreadRequired)
          {
            // When the item reports IsMainThreadRequired, Refresh is queued through QueuedTask.Run
            // and awaited; otherwise it runs inline. Refresh is repeated after each added session.
            await QueuedTask.Run
            (
              () => drProjectItem.Refresh(),
              System.Threading.Tasks.TaskCreationOptions.None
            );
          }
          else
          {
            drProjectItem.Refresh();
          }
        }
      }
    }

    /// <summary>
    /// Removes a non-default session item from the project. If it is the session now shown, the
    /// results pane is cleared first. Any exception raised before the removal call returns is shown
    /// in an error dialog.
    /// </summary>
    internal static void OnClick_RemoveSession()
    {
      try
      {
        var prjItemToRemove = InternalCoreModule.GetContextMenuProjectItem();

        // Cannot remove the base session
        if (prjItemToRemove is not ArcGIS.Desktop.Internal.DataReviewer.DataReviewerSessionItem sessionItem || sessionItem.IsDefault)
          return;

        if (CurrentSession != null)
        {
          Session currentSession = sessionItem.Session;

          // CurrentSession.Value is safe here because the null test above guarantees it has a
          // value; CompareTo returning 0 marks the same session.
          if (currentSession.CompareTo(CurrentSession.Value) == 0)
          {
            //If removed session equals the selected session, close resultspane reviewer resultspane and reset state
            ClearResultsPane();
          }
        }

        // The returned task is not awaited, so the handler returns while the removal may still be
        // running.
        sessionItem.RemoveFromProjectAsync();
      }
      catch (Exception e)
      {
        new ErrorMessageDialog(DataReviewerRes.DataReviewer, e.Message,
          Internal.Framework.Controls.MessageType.Error).ShowDialog();
      }
    }

    /// <summary>
    /// Run the set session default tool
    /// </summary>
    internal static async void OnClick_MakeSessionDefault()
    {
      // Makes the context-menu session the default of the first reviewer resources item and
      // updates that item's state to true.
      if (InternalCoreModule.GetContextMenuProjectItem() is ArcGIS.Desktop.Internal.DataReviewer.DataReviewerSessionItem sessionItemToSetDefault)
      {
        // Set default session
        var drProjectItem = CurrentModule.GetInternalReviewerProjectItem("DataReviewerResources");
        if (drProjectItem is not null)
        {
          drProjectItem.DefaultSessionItem = sessionItemToSetDefault;
          (drProjectItem.DefaultSessionItem as Internal.DataReviewer.DataReviewerSessionItem)?.UpdateState(true);
        }
      }

      // The flag-missing tool state is refreshed whenever its view model exists, even when no
      // session item was under the context menu.
      if (FlagMissingFeaturesHelper.FlagMissingViewModel != null)
      {
        await FlagMissingFeaturesHelper.FlagMissingViewModel.SetFlagMissingFeaturesToolState();
      }
    }

    /// <summary>
    /// Opens the delete-session tool preloaded with the results workspace path, or an empty string
    /// when there is none, and the session's display text.
    /// </summary>
    internal static void OnClick_DeleteSession()
    {
      if (InternalCoreModule.GetContextMenuProjectItem() is ArcGIS.Desktop.Internal.DataReviewer.DataReviewerSessionItem sessionItem)
      {
        var args = new string[]
        {
          GetWorkspacePath() ?? string.Empty,
          sessionItem.Session.ToString(true)
        };
        Geoprocessing.OpenToolDialog("DeleteReviewerSession_Reviewer", args, null, false, null);
      }
    }

    /// <summary>
    /// Removal runs on the queued worker thread and is not awaited, so the command returns before
    /// the item leaves the project.
    /// </summary>
    internal static void OnClick_RemoveBatchJob()
    {
      if (InternalCoreModule.GetContextMenuProjectItem() is not ReviewerBatchJobProjectItem rbjProjectItemToRemove)
        return;

      QueuedTask.Run(() => { Project.Current.RemoveItem(rbjProjectItemToRemove); });
    }

    /// <summary>
    /// Opens the results of the context-menu session by passing its workspace, version and numeric
    /// ID to OpenSessionResults.
    /// </summary>
    internal static async Task OnClick_OpenResults()
    {
      if (InternalCoreModule.GetContextMenuProjectItem() is not ArcGIS.Desktop.Internal.DataReviewer.DataReviewerSessionItem sessionItem)
        return;

      await OpenSessionResults(sessionItem.SessionWorkspace, sessionItem.Session.Version, sessionItem.Session.ID);
    }

    /// <summary>
    /// Shows one session's results in the reviewer results pane. It checks that the path exists and
    /// validates it as a reviewer workspace, then finds the session by ID under the reviewer
    /// resources item. It makes that session current and builds a query manager over the main
    /// results table with its three geometry relationships. Finally it refreshes the grid and syncs
    /// the attribute editor.
    /// </summary>
    internal static async Task OpenSessionResults(string sessionWorkspace, string sessionVersion, int sessionID)
    {
      if (string.IsNullOrEmpty(sessionWorkspace))
        return;

      // The path must exist either as a file or as a directory; otherwise the method returns
      // without a message.
      if (!System.IO.File.Exists(sessionWorkspace) && !System.IO.Directory.Exists(sessionWorkspace))
        return;

      string workspace = sessionWorkspace;
      ValidationResult validationResult = await InternalValidateReviewerWorkspace(workspace);

      // if the data is not valid 
      if (validationResult == null || !validationResult.IsValid)
      {
        // clear results pane
        ClearResultsPane();

        // show the error message
        var resultsProjectItem = GetCurrentReviewerResultsProjectItem();

        if (resultsProjectItem is not null)
        {
          resultsProjectItem.SetIsInvalid(true);
        }

        new ErrorMessageDialog(DataReviewerRes.DataReviewer, DataReviewerRes.ReviewerResultsWorkspaceValidationError,
          Internal.Framework.Controls.MessageType.Error).ShowDialog();

        return;
      }

      // Without the results dock pane there is nowhere to show results, so the method stops before
      // changing CurrentSession.
      var paneViewModel = FrameworkApplication.DockPaneManager.Find("esri_dataReviewer_reviewerResultsDockPane") as ReviewerTable.ReviewerResultsPaneViewModel;
      if (paneViewModel == null)
        return;

      try
      {
        var drProjectItem = CurrentModule.GetInternalReviewerProjectItem("DataReviewerResources");
        Internal.DataReviewer.DataReviewerSessionItem sessionItem = null;
        if (drProjectItem is not null && drProjectItem.IsContainer)
        {
          // The session item is matched only by Session.ID; the version argument is used for the
          // connection below, not for the lookup.
          sessionItem = (drProjectItem as Internal.Core.IItemInternal).Children.OfType<Internal.DataReviewer.DataReviewerSessionItem>()
            .FirstOrDefault(item => item.Session.ID == sessionID);
        }

        // When no child has this ID, the method returns before CurrentSession is set or the pane
        // is changed.
        if (null == sessionItem)
          return;

        // Assigning CurrentSession publishes CurrentSessionChangedEvent before the pane is
        // configured.
        CurrentSession = sessionItem.Session;
        paneViewModel.DisabledMessage = DataReviewerRes.SelectSessionProjectPane;
        paneViewModel.NoResultsMessage = DataReviewerRes.NoResultsInSession;
        paneViewModel.DockPaneTitle = CurrentSession.HasValue ? CurrentSession.Value.ToString(true) : "";

        paneViewModel.Activate();

        paneViewModel.IsEnabled = true;

        // The connection reads the REVTABLEMAIN table of the session workspace in the given
        // version.
        ConnectionProperties properties =
          new ConnectionProperties(sessionWorkspace, "REVTABLEMAIN", sessionVersion);
        IRelatedFeatureDatasourceManager manager = new TableQueryManager(properties);

        paneViewModel.CreateReviewerMenu();

        ValidationResultsItemManager<ReviewerTable.ReviewerValidatedItem> resultsItemManager = new ValidationResultsItemManager<ReviewerTable.ReviewerValidatedItem>(manager, Constants.ResultProperties);

        // Each call registers one geometry table with key field ID on one side, LINKGUID on the
        // other, and the fields ID and SHAPE, so grid rows can carry point, line or polygon
        // geometry.
        await resultsItemManager.AddRelationshipAsync(new DatasourceRelationship("REVTABLEPOINT_RELATIONSHIP", "REVTABLEPOINT", new string[] { "ID" }, new string[] { "LINKGUID" }, new string[] { "ID", "SHAPE" }));
        await resultsItemManager.AddRelationshipAsync(new DatasourceRelationship("REVTABLELINE_RELATIONSHIP", "REVTABLELINE", new string[] { "ID" }, new string[] { "LINKGUID" }, new string[] { "ID", "SHAPE" }));
        await resultsItemManager.AddRelationshipAsync(new DatasourceRelationship("REVTABLEPOLY_RELATIONSHIP", "REVTABLEPOLY", new string[] { "ID" }, new string[] { "LINKGUID" }, new string[] { "ID", "SHAPE" }));

        // The grid gets its item manager only after all three relationships are added, so its
        // first refresh already includes them.
        paneViewModel.GridViewModel.ItemManager = resultsItemManager;

        // If a default view is defined it is executed, which refreshes the grid through that view;
        // otherwise the grid is refreshed directly.
        ReviewerTable.ViewCommand defaultView = ViewCommand.GetDefaultView();

        // Refresh view and grid
        if (defaultView != null)
        {
          await defaultView.ExecuteAsync(true);
        }
        else
        {
          await paneViewModel.GridViewModel.RefreshAsync(true);
        }

        // The attribute editor pane is reloaded with the grid's selection only when it exists and
        // is visible.
        if (FrameworkApplication.DockPaneManager.Find("esri_dataReviewer_ResultsPaneAttributeEditor") is UpdateResultsViewModel editResults && editResults.IsVisible)
        {
          await editResults.SetTreeViewItemsList(paneViewModel.GridViewModel.SelectedItems);
        }

        // The state is activated only after a successful load; an exception before this line
        // leaves it unchanged and is shown in the catch below.
        FrameworkApplication.State.Activate("esri_datareviewer_HasActiveReviewerSessionState");
      }
      catch (Exception e)
      {
        ErrorHandlingUtilities.ShowError(DataReviewerRes.DataReviewer, Internal.Framework.Controls.MessageType.Error, e);
      }
    }

    /// <summary>
    /// Opens the create-session tool with the results workspace, an empty session name and the
    /// default session's display text as the suggested description.
    /// </summary>
    internal static void OnClick_NewSession()
    {
      string workspace = GetWorkspacePath() ?? string.Empty;

      // Default new description to display name of default session
      var drProjectItem = CurrentModule.GetInternalReviewerProjectItem("DataReviewerResources");
      var defaultDescription = drProjectItem?.DefaultSession?.ToString(true) ?? string.Empty;

      var args = new string[] { workspace, "", defaultDescription /* default description */};
      Geoprocessing.OpenToolDialog("CreateReviewerSession_Reviewer", args, null, false, null);
    }

    /// <summary>
    /// Handler for Remove Connection button.  Calls the RemoveResultsResource.
    /// </summary>
    internal void OnClick_RemoveConnection()
    {
      // RemoveResultsResource is async void, so this call returns before the removal finishes.
      RemoveResultsResource();
    }

    /// <summary>
    /// Adds a Reviewer Results Resource to a current project.
    /// </summary>
    /// <param name="strWorkspaceConnectionFilePath">The path of the gdb workspace.</param>
    /// <returns>none</returns>
    internal static async Task AddReviewerResultsResource(string strWorkspaceConnectionFilePath)
    {
      // An empty path returns without any message or exception.
      if (string.IsNullOrEmpty(strWorkspaceConnectionFilePath))
        return;

      var drContainer = Project.Current.GetReviewerResources();

      //Return if
      // 1. Container is null
      // 2. the container already has a project item
      if (drContainer?.HasProjectItems ?? true)
        return;

      //Instead of using a using statement, use try-finally. The reason for this is when this function results in a async call,
      //the caller's handler will show message box and block the caller until users click on the Yes or No, if using using statement, it will
      //dispose the progressorsource even if the function has not completed, when the task is complete and progressorsoruce is stale will cause a crash
      ProgressorSource progSource = new ProgressorSource();
      try
      {
        // Validation reports progress through the progressor source created above, which the
        // finally block disposes after validation and the add have finished.
        var validationResult = await ReviewerWorkspaceManager.ValidateReviewerWorkspaceAsync(strWorkspaceConnectionFilePath, progSource.Progressor);

        if (validationResult.IsValid)
        {
          // A valid workspace is added under the reviewer resources container with the fixed
          // results item name, then the state for an added reviewer workspace is activated.
          await ProjectOperationHelpers.AddProjectItemAsync("DataReviewerResources", strWorkspaceConnectionFilePath, Constants.ReviewResultsProjectItemName, "");
          FrameworkApplication.State.Activate("esri_datareviewer_addReviewerWorkspaceSettingState");
        }
        else
        {
          // ResultsProjectItem is cleared before throwing, so subscribers see null while the
          // caller shows the error.
          ResultsProjectItem = null;

          // Maps the validation code to an exception with a matching resource message; the three
          // named codes keep their code so the click handlers can offer the enable tool, and any
          // other code gets the validator's own message.
          switch (validationResult.ValidationErrorType)
          {
            case reviewerErrors.E_REV_INVALIDWORKSPACE:
              throw new Exceptions.InvalidReviewerDatasetException(DataReviewerRes.InvalidReviewerWorkspace, reviewerErrors.E_REV_INVALIDWORKSPACE);
            case reviewerErrors.E_REV_OUTOFDATEWORKSPACE:
              throw new Exceptions.InvalidReviewerDatasetException(DataReviewerRes.OutOfDateReviewerWorkspace, reviewerErrors.E_REV_OUTOFDATEWORKSPACE);
            case reviewerErrors.E_REV_MISSINGTABLES:
              throw new Exceptions.InvalidReviewerDatasetException(DataReviewerRes.MissingTablesInReviewerWorkspace, reviewerErrors.E_REV_MISSINGTABLES);
            default:
              throw new Exceptions.InvalidReviewerDatasetException(validationResult.ValidationErrorMessage);
          }
        }
      }
      finally
      {
        if (progSource != null)
          progSource.Dispose();
      }
    }

    /// <summary>
    /// Unlike AddReviewerResultsResource, this needs only an existing container and replaces the
    /// current results item. It validates without a progressor, removes the item with the fixed
    /// results name, clears the pane, adds the new workspace and removes results symbology layers
    /// from all maps. An invalid workspace throws the same exceptions and leaves the existing item
    /// in place.
    /// </summary>
    internal static async Task UpdateReviewerResultsResource(string strWorkspaceConnectionFilePath)
    {
      if (string.IsNullOrEmpty(strWorkspaceConnectionFilePath))
        return;

      var drContainer = Project.Current.GetReviewerResources();

      if (drContainer == null)
        return;

      var validationResult = await CurrentModule._reviewerWorkspaceManager.ValidateReviewerWorkspaceAsync(strWorkspaceConnectionFilePath, Progressor.None);

      if (validationResult.IsValid)
      {
        IProjectItem prjItem = null;
        // Only the first item with the fixed results name is taken for removal.
        foreach (ReviewerResultsProjectItem drItem in drContainer)
        {
          if (drItem.Name != Constants.ReviewResultsProjectItemName) continue;
          prjItem = drItem;
          break;
        }
        // Removal runs on the queued worker thread and is awaited, so the old item is gone before
        // the new one is added under the same name.
        if (prjItem != null)
          await QueuedTask.Run(() => Project.Current.RemoveItem(prjItem));

        ClearResultsPane();

        // The state is activated in a continuation that runs once the add task has finished in any
        // state.
        await ProjectOperationHelpers.AddProjectItemAsync("DataReviewerResources", strWorkspaceConnectionFilePath, Constants.ReviewResultsProjectItemName, "").ContinueWith(_ => { FrameworkApplication.State.Activate("esri_datareviewer_addReviewerWorkspaceSettingState"); });
        await SymbolizationUtilities.RemoveResultsSymbologyLayerFromAllMaps();
      }
      else
      {
        switch (validationResult.ValidationErrorType)
        {
          case reviewerErrors.E_REV_INVALIDWORKSPACE:
            throw new Exceptions.InvalidReviewerDatasetException(DataReviewerRes.InvalidReviewerWorkspace, reviewerErrors.E_REV_INVALIDWORKSPACE);
          case reviewerErrors.E_REV_OUTOFDATEWORKSPACE:
            throw new Exceptions.InvalidReviewerDatasetException(DataReviewerRes.OutOfDateReviewerWorkspace, reviewerErrors.E_REV_OUTOFDATEWORKSPACE);
          case reviewerErrors.E_REV_MISSINGTABLES:
            throw new Exceptions.InvalidReviewerDatasetException(DataReviewerRes.MissingTablesInReviewerWorkspace, reviewerErrors.E_REV_MISSINGTABLES);
          default:
            throw new Exceptions.InvalidReviewerDatasetException(validationResult.ValidationErrorMessage);
        }
      }
    }

    /// <summary>
    /// Removes a Reviewer Results Resource from a current project.
    /// </summary>
    /// <returns>none</returns>
    internal static async void RemoveResultsResource()
    {
      try
      {
        var reviewResultsItem = InternalCoreModule.GetContextMenuProjectItem() as ReviewerResultsProjectItem;
        if (reviewResultsItem is null)
        {
          var drContainer = Project.Current.GetReviewerResources();
          if (drContainer != null && drContainer.Count() > 0)
          {
            foreach (ReviewerResultsProjectItem drItem in drContainer)
            {
              if (drItem.Name != Constants.ReviewResultsProjectItemName) continue;
              reviewResultsItem = drItem;
              break;
            }
          }
        }

        if (reviewResultsItem is not null)
        {
          await QueuedTask.Run(() => Project.Current.RemoveItem(reviewResultsItem));
          ClearResultsPane();
        }

        await SymbolizationUtilities.RemoveResultsSymbologyLayer();
      }
      finally
      {
        ResultsProjectItem = null;
      }
    }

    /// <summary>
    /// To zoom to the selected indices of the reviewer results grid view.
    /// </summary>
    internal static async Task ZoomToSelectedItems()
    {
      // Without an active map view a warning is shown and nothing is zoomed.
      if (MappingInternal.ActiveMapView == null)
      {
        ErrorHandlingUtilities.ShowError(DataReviewerRes.NoActiveMapCaption, DataReviewerRes.UnableToZoomToResultGeometry, Internal.Framework.Controls.MessageType.Warning);
        return;
      }

      var resultsPane = FrameworkApplication.DockPaneManager.Find("esri_dataReviewer_reviewerResultsDockPane") as ReviewerTable.ReviewerResultsPaneViewModel;
      // Zooming is delegated to the grid only while the pane is enabled, which OpenSessionResults
      // sets after loading a session.
      if (resultsPane is not null && resultsPane.IsEnabled)
      {
        await resultsPane.GridViewModel.ZoomToSelectedItems();
      }
    }

    /// <summary>
    /// True when at least one selected grid row is a feature or location result, the row types that
    /// have geometry to zoom to; false when the pane, its grid or its rows are missing.
    /// </summary>
    internal static bool CanZoomToSelectedItems
    {
      get
      {
        ReviewerTable.ReviewerResultsPaneViewModel resultsPane = FrameworkApplication.DockPaneManager.Find("esri_dataReviewer_reviewerResultsDockPane") as ReviewerTable.ReviewerResultsPaneViewModel;
        if (resultsPane?.GridViewModel is not null)
        {
          var gridViewModel = resultsPane.GridViewModel;
          if (gridViewModel.Rows is not null)
          {
            IEnumerable<ReviewerTable.IValidatedItem> selectedValidatedItems = gridViewModel.Rows.SelectedItems.Cast<ReviewerTable.IValidatedItem>().Where(item => item.TypeOfItemValidated == ReviewerTable.ItemValidatedType.Feature || item.TypeOfItemValidated == ReviewerTable.ItemValidatedType.Location);
            return 0 < selectedValidatedItems.Count();
          }
        }

        return false;
      }
    }

    /// <summary>
    /// Opens xml metadata for the currently selected rows.
    /// </summary>
    internal static async Task OpenSelectedItemMetadata()
    {
      // Opening metadata is delegated to the grid only while the results pane exists and is
      // enabled; otherwise the call does nothing.
      var resultsPane = FrameworkApplication.DockPaneManager.Find("esri_dataReviewer_reviewerResultsDockPane") as ReviewerTable.ReviewerResultsPaneViewModel;
      if (resultsPane is not null && resultsPane.IsEnabled)
      {
        await resultsPane.GridViewModel.OpenMetadataSelectedItems();
      }
    }

    /// <summary>
    /// Pans to the selected indices of the reviewer results grid view.
    /// </summary>
    internal static async Task PanToSelectedItems()
    {
      // Same guards as ZoomToSelectedItems, with a pan-specific warning text when there is no
      // active map view.
      if (MappingInternal.ActiveMapView == null)
      {
        ErrorHandlingUtilities.ShowError(DataReviewerRes.NoActiveMapCaption, DataReviewerRes.NoActiveMapUnableToPanToResultGeometry, Internal.Framework.Controls.MessageType.Warning);
        return;
      }

      var resultsPane = FrameworkApplication.DockPaneManager.Find("esri_dataReviewer_reviewerResultsDockPane") as ReviewerTable.ReviewerResultsPaneViewModel;
      if (resultsPane is not null && resultsPane.IsEnabled)
      {
        await resultsPane.GridViewModel.PanToSelectedItems();
      }
    }

    /// <summary>
    /// Uses the same test as CanZoomToSelectedItems: at least one selected row of feature or
    /// location type.
    /// </summary>
    internal static bool CanPanToSelectedItems
    {
      get
      {
        ReviewerTable.ReviewerResultsPaneViewModel resultsPane = FrameworkApplication.DockPaneManager.Find("esri_dataReviewer_reviewerResultsDockPane") as ReviewerTable.ReviewerResultsPaneViewModel;
        if (resultsPane?.GridViewModel is not null)
        {
          var gridViewModel = resultsPane.GridViewModel;
          if (gridViewModel.Rows is not null)
          {
            IEnumerable<ReviewerTable.IValidatedItem> selectedValidatedItems = gridViewModel.Rows.SelectedItems.Cast<ReviewerTable.IValidatedItem>().Where(item => item.TypeOfItemValidated == ReviewerTable.ItemValidatedType.Feature || item.TypeOfItemValidated == ReviewerTable.ItemValidatedType.Location);
            return 0 < selectedValidatedItems.Count();
          }
        }
        return false;
      }
    }

    /// <summary>
    /// Zooms only when the evaluate-features pane exists, has a tree and at least one item is
    /// selected.
    /// </summary>
    internal static async Task EvaluateFeatures_ZoomTo()
    {
      if (FrameworkApplication.DockPaneManager.Find("esri_dataReviewer_evaluateFeaturesPane") is EvaluateFeaturesViewModel creatorViewModel && creatorViewModel.TreeViewModel != null
        && 0 < creatorViewModel.TreeViewModel.ItemSelection.SelectedItems.Count())
      {
        await creatorViewModel.ZoomToSelectedItems();
      }
    }

    /// <summary>
    /// Only the first selected item is tested; with several selected items the command is enabled
    /// when the first one is a feature item.
    /// </summary>
    internal static bool CanEvaluateFeatures_ZoomTo
    {
      get
      {
        if (FrameworkApplication.DockPaneManager.Find("esri_dataReviewer_evaluateFeaturesPane") is EvaluateFeaturesViewModel creatorViewModel
          && creatorViewModel.TreeViewModel != null)
        {
          return creatorViewModel.TreeViewModel.ItemSelection.SelectedItems.FirstOrDefault()
            is EvaluateFeaturesFeatureTreeViewItem;
        }
        return false;
      }
    }

    /// <summary>
    /// Same guards as EvaluateFeatures_ZoomTo; the pan itself is delegated to the pane's view
    /// model.
    /// </summary>
    internal static async Task EvaluateFeatures_PanTo()
    {
      if (FrameworkApplication.DockPaneManager.Find("esri_dataReviewer_evaluateFeaturesPane") is EvaluateFeaturesViewModel creatorViewModel && creatorViewModel.TreeViewModel != null
        && 0 < creatorViewModel.TreeViewModel.ItemSelection.SelectedItems.Count())
      {
        await creatorViewModel.PanToSelectedItems();
      }
    }

    /// <summary>
    /// Same rule as CanEvaluateFeatures_ZoomTo: the first selected tree item must be a feature
    /// item.
    /// </summary>
    internal static bool CanEvaluateFeatures_PanTo
    {
      get
      {
        if (FrameworkApplication.DockPaneManager.Find("esri_dataReviewer_evaluateFeaturesPane") is EvaluateFeaturesViewModel creatorViewModel
          && creatorViewModel.TreeViewModel != null)
        {
          return creatorViewModel.TreeViewModel.ItemSelection.SelectedItems.FirstOrDefault()
            is EvaluateFeaturesFeatureTreeViewItem;
        }
        return false;
      }
    }

    /// <summary>
    /// Flashes through the evaluate-features view model when the pane has a tree with at least one
    /// selection.
    /// </summary>
    internal static async Task EvaluateFeatures_Flash()
    {
      if (FrameworkApplication.DockPaneManager.Find("esri_dataReviewer_evaluateFeaturesPane") is EvaluateFeaturesViewModel creatorViewModel && creatorViewModel.TreeViewModel != null
        && 0 < creatorViewModel.TreeViewModel.ItemSelection.SelectedItems.Count())
      {
        await creatorViewModel.FlashSelectedItem();
      }
    }

    /// <summary>
    /// Stricter than zoom and pan: exactly one item may be selected, and it must be a feature item.
    /// </summary>
    internal static bool CanEvaluateFeatures_Flash
    {
      get
      {
        if (FrameworkApplication.DockPaneManager.Find("esri_dataReviewer_evaluateFeaturesPane") is EvaluateFeaturesViewModel creatorViewModel
          && creatorViewModel.TreeViewModel != null)
        {
          return creatorViewModel.TreeViewModel.ItemSelection.SelectedItems.FirstOrDefault()
            is EvaluateFeaturesFeatureTreeViewItem
            && 1 == creatorViewModel.TreeViewModel.ItemSelection.SelectedItems.Count();
        }
        return false;
      }
    }

    /// <summary>
    /// Activates the results attribute editor pane and, when the main results pane also exists,
    /// loads it with the grid's current selection.
    /// </summary>
    internal static async void ActivateUpdateResultsPane()
    {
      var resultsPane = FrameworkApplication.DockPaneManager.Find("esri_dataReviewer_ResultsPaneAttributeEditor") as UpdateResultsViewModel;
      var mainPane = FrameworkApplication.DockPaneManager.Find("esri_dataReviewer_reviewerResultsDockPane") as ReviewerTable.ReviewerResultsPaneViewModel;

      resultsPane?.Activate();

      // populate the results pane with currently selected rows
      if (resultsPane is not null && mainPane is not null)
      {
        await resultsPane.SetTreeViewItemsList(mainPane.GridViewModel.SelectedItems);
      }
    }

    /// <summary>
    /// Opens the Execute Reviewer Batch Job tool for the given batch job.
    /// </summary>
    /// <returns>none</returns>
    internal static async Task ExecuteBatchJob(string batchjobPath, string commandId = null)
    {
      // Requires a map pane state and an existing batch job file; otherwise it returns without a
      // message.
      if (!(FrameworkApplication.State.Contains("esri_mapping_mapPane") && System.IO.File.Exists(batchjobPath)))
        return;

      if (!string.IsNullOrEmpty(batchjobPath))
      {
        var args = new List<string>();
        var dataWorkspacePaths = new List<string>();
        var productionWorkspacePath = "";
        // The tool inputs are positional: results workspace path, session name, batch job path,
        // production workspace and, for the extent command, an extent string. Empty strings hold
        // positions that have no value.
        string sessionDbPath = GetWorkspacePath();
        if (string.IsNullOrEmpty(sessionDbPath))
          sessionDbPath = "";
        args.Add(sessionDbPath);

        var sessionName = "";
        var drProjectItem = CurrentModule.GetInternalReviewerProjectItem("DataReviewerResources");
        // The current session is preferred; without one, the default session of the reviewer
        // resources item is used, and otherwise the name stays empty.
        if (CurrentSession.HasValue)
        {
          sessionName = CurrentSession.Value.ToString(true);
        }
        else if (drProjectItem is not null)
        {
          if (drProjectItem.DefaultSession.HasValue)
          {
            sessionName = drProjectItem.DefaultSession.Value.ToString(true);
          }
        }

        args.Add(sessionName);

        // Set the batch job path and production path into the input args.
        if (string.IsNullOrEmpty(batchjobPath))
          batchjobPath = "";
        args.Add(batchjobPath);

        try
        {
          dataWorkspacePaths = await MapUtilities.GetDataWorkspacesFromMap(null);
          // A production workspace is passed only when the map uses exactly one data workspace;
          // with two or more, the position stays empty for the user to fill in the tool dialog.
          if (dataWorkspacePaths.Count == 1)
            productionWorkspacePath = dataWorkspacePaths.FirstOrDefault();
          args.Add(productionWorkspacePath);

          // The callback refreshes the results pane and clears the symbology cache when the tool
          // ends.
          GPToolExecuteEventHandler resultsHandler = new GPToolExecuteEventHandler(CurrentModule.ExecuteBatchJobCallback);

          if (string.Equals(commandId, "esri_dataReviewer_batchJob_currentMapExtent"))
          {
            string extent = "";
            //Get the polygon of the current extent and add it to the args.
            var currentExtent = ((ArcGIS.Desktop.Internal.Mapping.View)MappingInternal.ActiveMapView).Extent as ArcGIS.Core.Internal.CIM.EnvelopeN;
            if (currentExtent != null)
            {
              // Bounds are joined with spaces in the order XMin YMin XMax YMax; for example 10,
              // 20, 30 and 40 give "10 20 30 40". If the extent is not an EnvelopeN, an empty
              // string is passed.
              extent = $"{currentExtent.XMin} {currentExtent.YMin} {currentExtent.XMax} {currentExtent.YMax}";
            }

            args.Add(extent);

            //Open GP Tool with batch job, production path, and extent as inputs
            Geoprocessing.OpenToolDialog("ExecuteReviewerBatchJob_Reviewer", args.ToArray(), null, false, resultsHandler);
          }
          else //otherwise the default extent is used
          {
            //Open GP Tool with batch job and production path as inputs
            Geoprocessing.OpenToolDialog("ExecuteReviewerBatchJob_Reviewer", args.ToArray(), null, false, resultsHandler);
          }
        }
        catch (Exception e)
        {
          ErrorHandlingUtilities.ShowError(DataReviewerRes.DataReviewer, Internal.Framework.Controls.MessageType.Error, e);
        }
      }
    }

    /// <summary>
    /// Returns the identified Resources resource path.
    /// </summary>
    internal static String GetWorkspacePath()
    {
      var folderPath = "";

      var drContainer = Project.Current.GetReviewerResources();
      if (drContainer == null)
      {
        return folderPath;
      }

      //This implementation accounts for a possible no-item container.
      foreach (var drProjectItem in drContainer)
      {
        if (Constants.ReviewResultsProjectItemName.Equals(drProjectItem.Name, StringComparison.InvariantCultureIgnoreCase) &&
            (drProjectItem is ReviewerResultsProjectItem))
        {
          folderPath = (drProjectItem as ReviewerResultsProjectItem).DataPath;
          break;
        }
      }
      return folderPath;
    }

    /// <summary>
    /// Loads and finds the specified resource
    /// </summary>
    /// <typeparam name="T">The type of object that is being searched for</typeparam>
    /// <param name="ResourceKey">The key for the type of object</param>
    /// <returns>The specific object</returns>
    internal static T FindResource<T>(String ResourceKey)
    {
      if (CurrentModule._resources == null)
        CurrentModule.LoadResources();

      //If still null, something horrible happened
      if (CurrentModule._resources is null)
        return default(T);

      if (CurrentModule._resources.Contains(ResourceKey))
      {
        if (CurrentModule._resources[ResourceKey] is T obj)
        {
          return obj;
        }
        else
        {
          return default(T);
        }
      }

      return default(T);
    }

    /// <summary>
    /// Clears the results pane from any thread: the lookup is wrapped so a failed find or cast
    /// leaves the pane null, and ClearPane runs directly on the UI thread or through a synchronous
    /// Dispatcher.Invoke. This lets worker-thread callers such as tool callbacks and queued tasks
    /// use it.
    /// </summary>
    internal static void ClearResultsPane()
    {
      // Make sure that the pane exists
      ReviewerResultsPaneViewModel resultsPane = null;
      try
      {
        resultsPane = (ReviewerResultsPaneViewModel)FrameworkApplication.DockPaneManager.Find("esri_dataReviewer_reviewerResultsDockPane");
      }
      catch (Exception)
      {
      }

      if (resultsPane != null)
      {
        if (Application.Current.Dispatcher.CheckAccess())
          resultsPane.ClearPane();
        else
          Application.Current.Dispatcher.Invoke(() => resultsPane.ClearPane());
      }
    }

    /// <summary>
    /// Add a list of batchjobs to the current project
    /// </summary>
    /// <param name="supportedBatchJobs">list of paths of batchjobs to add</param>
    internal static async Task AddBatchJobsToProject(List<string> supportedBatchJobs)
    {
      DataReviewerBatchJobContainer drContainer = null;
      if (supportedBatchJobs != null && supportedBatchJobs.Count > 0)
        drContainer = Project.Current.GetReviewerBatchJobs();

      if (drContainer == null)
        return;

      // Batch jobs are added one after another, each add awaited before the next path is handled;
      // empty paths are skipped.
      for (int i = 0; i < supportedBatchJobs.Count; i++)
      {
        string batchJobPath = supportedBatchJobs[i];
        string name = System.IO.Path.GetFileName(batchJobPath);

        if (!string.IsNullOrEmpty(batchJobPath))
        {
          // A temporary container builds an item prototype only to derive the project item's path
          // and name from the file path; the prototype itself is not added.
          Item prjItem = (new DataReviewerBatchJobContainer()).CreateItemPrototype(System.IO.Path.GetFileName(batchJobPath), batchJobPath, "DataReviewerBatchJobs", "");

          await ProjectOperationHelpers.AddProjectItemAsync("DataReviewerBatchJobs", prjItem.Path, prjItem.Name, "");
        }
      }
    }

    /// <summary>
    /// Returns the ReviewerResults Project Item if one exists.
    /// </summary>
    internal ReviewerResultsProjectItem GetInternalReviewerProjectItem(string strName = "DataReviewerResources")
    {
      if (String.IsNullOrEmpty(strName))
        return null;

      ReviewerResultsProjectItem returnProjItem = null;

      DataReviewerResourcesContainer drPrjItmContainer = Project.Current.GetProjectItemContainer(strName) as DataReviewerResourcesContainer;
      if (drPrjItmContainer is not null)
      {
        var projItem = drPrjItmContainer.FirstOrDefault();
        if (projItem is not null)
        {
          returnProjItem = projItem;
        }
      }
      return returnProjItem;
    }

    /// <summary>
    /// Refreshes the results grid when the pane is enabled and then clears the results symbology
    /// cache, which happens even when the pane is missing or disabled.
    /// </summary>
    internal async Task RefreshResults()
    {
      // Refresh the result pane
      var resultsPane = FrameworkApplication.DockPaneManager.Find("esri_dataReviewer_reviewerResultsDockPane") as ReviewerTable.ReviewerResultsPaneViewModel;
      if (resultsPane != null && resultsPane.IsEnabled)
      {
        // Dispatcher.Invoke with an async lambda returns the lambda's task, and awaiting it makes
        // the grid refresh finish before the cache is cleared.
        await Application.Current.Dispatcher.Invoke(async () =>
        {
          await resultsPane.GridViewModel.RefreshAsync(true, true, true);
        });
      }

      // Clear cache
      await SymbolizationUtilities.ClearResultSymbologyCache();
    }

    /// <summary>
    /// Geoprocessing callback for batch job runs. Only OnEndExecute acts, refreshing results
    /// without inspecting the tool result, so a failed run also triggers a refresh. Other
    /// notifications are ignored, and exceptions are shown through the UI dispatcher.
    /// </summary>
    private async void ExecuteBatchJobCallback(string name, object o)
    {
      try
      {
        switch (name)
        {
          case @"OnBeginExecute":
            break;
          case @"OnEndExecute":
            await CurrentModule.RefreshResults();
            break;
          case @"interrupt":
            break;
          case @"OnProgressMessage":
            break;
          case @"OnProgressPos":
            break;
          case @"OnMessage":
            break;
          default:
            break;
        }
      }
      catch (Exception e)
      {
        var message = String.Format("Error: GPFunctionCallback({0}, {1}, {2})", name, o, e.Message);
        Application.Current.Dispatcher.Invoke(() => ErrorHandlingUtilities.ShowError(DataReviewerRes.DataReviewer, Internal.Framework.Controls.MessageType.Error, e));
      }
    }

    /// <summary>
    /// Recomputes whether the flag-missing error inspector can be used. It returns at once when
    /// neither its button nor its dock pane exists. Three checks run in order: reviewer license,
    /// supported layers, and an error layer on the active map. The first that fails sets its
    /// tooltip, empties the pane's layers and deactivates the inspector state. When all pass, the
    /// pane gets error descriptions and layers and the state is activated.
    /// </summary>
    internal static async Task FlagMissingErrorInspectorUpdate()
    {
      if (FlagMissingFeaturesHelper.FlagMissingErrorInspectorButton is null && FlagMissingFeaturesHelper.FlagMissingErrorInspectorDockPane is null)
        return;

      if (!LicensingUtilities.HasReviewerExtensionLicense(false))
      {
        if (FlagMissingFeaturesHelper.FlagMissingErrorInspectorButton != null)
          FlagMissingFeaturesHelper.FlagMissingErrorInspectorButton.DisabledTooltip = FlagMissingFeaturesRes.FlagMissingDisableTooltipNoReviewerLicense;
        FlagMissingFeaturesHelper.FlagMissingErrorInspectorDockPane?.UpdateLayers(Array.Empty<FlagMissingSourceLayer>());
        FrameworkApplication.State.Deactivate("esri_datareviewer_FlagMissingFeaturesErrorInspectorState");
        return;
      }

      // Fetched before the error-layer check so that an empty list reports the no-supported-layers
      // tooltip first.
      List<FlagMissingSourceLayer> supportedLayers = await ReviewerRulesUtilities.GetFlagMissingErrorInspectorSupportedLayers();
      if (supportedLayers.Count == 0)
      {
        if (FlagMissingFeaturesHelper.FlagMissingErrorInspectorButton != null)
          FlagMissingFeaturesHelper.FlagMissingErrorInspectorButton.DisabledTooltip = FlagMissingFeaturesRes.FlagMissingDisableTooltipNoSupportedLayers;
        FlagMissingFeaturesHelper.FlagMissingErrorInspectorDockPane?.UpdateLayers(supportedLayers);
        FrameworkApplication.State.Deactivate("esri_datareviewer_FlagMissingFeaturesErrorInspectorState");
        return;
      }

      if (!ReviewerRulesUtilities.HasErrorLayerOnActiveMap())
      {
        if (FlagMissingFeaturesHelper.FlagMissingErrorInspectorButton != null)
          FlagMissingFeaturesHelper.FlagMissingErrorInspectorButton.DisabledTooltip = FlagMissingFeaturesRes.FlagMissingDisableTooltipNoErrorLayer;
        FlagMissingFeaturesHelper.FlagMissingErrorInspectorDockPane?.UpdateLayers(Array.Empty<FlagMissingSourceLayer>());
        FrameworkApplication.State.Deactivate("esri_datareviewer_FlagMissingFeaturesErrorInspectorState");
        return;
      }

      // The descriptions come from the mapping module through its design view interface, using the
      // first supported layer's data connection serialized to XML and the missing-feature rule
      // category.
      var designViewItem = FrameworkApplication.FindModule("esri_mapping") as Internal.Catalog.IDesignViewItem;
      var dataConnection = (supportedLayers.FirstOrDefault()?.Source as IInternalMapMember)?.DataConnection;
      (int errorType, bool isAdd, string description)[] errorDescriptions = await designViewItem?.GetVisualReviewRuleDescriptionsAsync(ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(dataConnection), (int)CIMRuleCategory.FGDBMissingFeature);

      if (FlagMissingFeaturesHelper.FlagMissingErrorInspectorDockPane != null)
      {
        // When no descriptions come back, two defaults are used, missing feature and custom error,
        // both marked as add; otherwise each returned error type number is cast to the visual
        // review error type.
        FlagMissingFeaturesHelper.FlagMissingErrorInspectorDockPane.ErrorDescriptions =
          (errorDescriptions is null || errorDescriptions.Count() == 0) ? new[]
          {
            ((esriVisualReviewErrorType.esriMissingFeature, true, EvaluateFeaturesViewRes.AddErrorType)),
            ((esriVisualReviewErrorType.esriCustomError, true, EvaluateFeaturesViewRes.CustomErrorType)),
          } : errorDescriptions.Select((x) => ((esriVisualReviewErrorType)x.errorType, x.isAdd, x.description)).ToArray();
      }
      FlagMissingFeaturesHelper.FlagMissingErrorInspectorDockPane?.UpdateLayers(supportedLayers);
      FrameworkApplication.State.Activate("esri_datareviewer_FlagMissingFeaturesErrorInspectorState");
    }

    /// <summary>
    /// Builds the error inspector properties for a rule category. An empty connection string skips
    /// the query and leads to the defaults. Each entry becomes a type, description and enabled
    /// flag. Only the missing-feature and topology categories are handled; any other category
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    internal static async Task<VisualReviewErrorInspectorResultPropertiesViewModel> GetVisualReviewRuleDescriptionsAsync(string dataConnection, int ruleCategory)
    {
      (int errorType, bool isAdd, string description)[] visualReviewErrorDescriptions
        = string.IsNullOrEmpty(dataConnection) ? null : await MapUtilities.DesignViewItem.GetVisualReviewRuleDescriptionsAsync(dataConnection, ruleCategory);

      switch ((CIMRuleCategory)ruleCategory)
      {
        case CIMRuleCategory.FGDBMissingFeature:
          {
            // Custom error entries marked as add are disabled, the others enabled, and the first
            // entry's description becomes the initial selection.
            if (visualReviewErrorDescriptions != null && visualReviewErrorDescriptions.Length >= 1)
            {
              var first = visualReviewErrorDescriptions[0];
              return new VisualReviewErrorInspectorResultPropertiesViewModel(
                visualReviewErrorDescriptions.Select(x => (
                    (int)x.errorType,
                    x.description,
                    !(x.errorType == (int)CIMVisualResultType.CustomError && x.isAdd)
                )).ToList(),
                first.description);
            }
            else
            {
              // Default list when nothing was returned: add is enabled and selected, custom error
              // is listed but disabled.
              return new VisualReviewErrorInspectorResultPropertiesViewModel(
                new List<(int errorType, string desc, bool isEnabled)>(2)
                {
                    ((int)CIMVisualResultType.Add, EvaluateFeaturesViewRes.AddErrorType, true),
                    ((int)CIMVisualResultType.CustomError, EvaluateFeaturesViewRes.CustomErrorType, false)
                },
                EvaluateFeaturesViewRes.AddErrorType);
            }
          }
        case CIMRuleCategory.Topology:
          {
            // The null-conditional comparison is false for a null array, so a missing result falls
            // through to the default list.
            if (visualReviewErrorDescriptions?.Length >= 1)
            {
              // Besides custom error entries marked as add, change-subtype entries are disabled
              // for topology rules.
              var desc = visualReviewErrorDescriptions
                  .Select(x => (
                      x.errorType,
                      x.description,
                      isEnabled: x.errorType != (int)CIMVisualResultType.ChangeSubtypeTo
                          && !(x.errorType == (int)CIMVisualResultType.CustomError && x.isAdd)
                      )
                  ).ToList();

              // FirstOrDefault on value tuples returns a default tuple whose description is null
              // when no delete entry exists, so the first entry's description is used as the
              // initial selection instead.
              var revert = visualReviewErrorDescriptions.FirstOrDefault((x) => x.errorType == (int)CIMVisualResultType.Delete).description;

              return new VisualReviewErrorInspectorResultPropertiesViewModel(desc,
                revert is null ? visualReviewErrorDescriptions[0].description : revert);
            }
            else
            {
              // Default topology list of seven types: change subtype and custom error are
              // disabled, and delete is the initial selection.
              return new VisualReviewErrorInspectorResultPropertiesViewModel(
                new List<(int errorType, string desc, bool isEnabled)>(7)
                {
                    ((int)CIMVisualResultType.AddFeature,       EvaluateFeaturesViewRes.AddFeatureErrorType,           true),
                    ((int)CIMVisualResultType.ChangeSubtypeTo,  EvaluateFeaturesViewRes.ChangeSubtypeToErrorType,      false),
                    ((int)CIMVisualResultType.Delete,           EvaluateFeaturesViewRes.DeleteFeatureErrorType,        true),
                    ((int)CIMVisualResultType.Move,             EvaluateFeaturesViewRes.MoveFeatureErrorType,          true),
                    ((int)CIMVisualResultType.ReshapeArea,      EvaluateFeaturesViewRes.ReshapeAreaErrorType,          true),
                    ((int)CIMVisualResultType.ReshapeLine,      EvaluateFeaturesViewRes.ReshapeLineErrorType,          true),
                    ((int)CIMVisualResultType.CustomError,      EvaluateFeaturesViewRes.CustomErrorType,               false)
                },
                EvaluateFeaturesViewRes.DeleteFeatureErrorType);
            }
          }
        default:
          throw new ArgumentOutOfRangeException(nameof(ruleCategory));
      }
    }

    /// <summary>
    /// Callback of the enable Data Reviewer tool. Adds the enabled database to the project as the results workspace.
    /// </summary>
    /// <returns>none</returns>
    private async void EnableDataReviewerCallback(string name, object o)
    {
      try
      {
        switch (name)
        {
          case @"OnBeginExecute":
            break;
          case @"OnEndExecute":
            var result_end = o as IGPResult;
            // A missing or failed result leaves the existing results item untouched.
            if (result_end is null || result_end.IsFailed)
              break;

            var drContainer = Project.Current.GetReviewerResources();
            IProjectItem prjItem = null;
            if (drContainer != null && drContainer.Count() > 0)
            {
              foreach (ReviewerResultsProjectItem drItem in drContainer)
              {
                if (drItem.Name != Constants.ReviewResultsProjectItemName) continue;
                prjItem = drItem;
                break;
              }
            }

            // Removal is awaited on the queued worker thread before the add, because the new item
            // reuses the fixed results name.
            if (prjItem != null)
              await QueuedTask.Run(() => Project.Current.RemoveItem(prjItem));

            ClearResultsPane();

            //Add Results After Remove Results - order is important for assigning correct name of Results
            await ProjectOperationHelpers.AddProjectItemAsync("DataReviewerResources", result_end.Values[0].ToString(), Constants.ReviewResultsProjectItemName, "").ContinueWith(_ => { FrameworkApplication.State.Activate("esri_datareviewer_addReviewerWorkspaceSettingState"); });
            break;
          case @"interrupt":
            break;
          case @"OnProgressMessage":
            break;
          case @"OnProgressPos":
            break;
          case @"OnMessage":
            break;
          default:
            break;
        }
      }
      catch (Exception e)
      {
        var message = String.Format("Error: GPFunctionCallback({0}, {1}, {2})", name, o, e.Message);
        Application.Current.Dispatcher.Invoke(() => ErrorHandlingUtilities.ShowError(DataReviewerRes.DataReviewer, Internal.Framework.Controls.MessageType.Error, e));
      }
    }
    /// <summary>
    /// Gets the geodatabase project item.
    /// </summary>
    /// <returns>Item</returns>
    private Item GetGeodatabaseProjectItem()
    {
      Item results = null;

      var dispOptions = new ArcGIS.Desktop.Internal.Core.BrowseEnvironment("esri_browseDialogFilters_geodatabases_Reviewer");
      dispOptions.Title = DataReviewerRes.BrowseReviewerWorkspaceTitle;
      dispOptions.IsMultipleSelect = true;
      dispOptions.IsSaveMode = false;

      var browseDlgResult = ArcGIS.Desktop.Internal.Core.BrowseDialog.ShowDialog(dispOptions);
      if (browseDlgResult is null || !browseDlgResult.Value)
        return null;

      string browseResult = "";
      var items = dispOptions.SelectedItems;
      foreach (var item in items)
      {
        if (item is null)
          continue;
        results = item;
        browseResult = item.Path;
        break;
      }

      return results;
    }

    /// <summary>
    /// Shows a batch job browse dialog and returns the paths of all selected items, or null when
    /// the dialog is cancelled.
    /// </summary>
    private string[] OpenBatchJobFileDialog()
    {
      string[] browseResult = null;

      var dispOptions = new ArcGIS.Desktop.Internal.Core.BrowseEnvironment("esri_browseDialogFilters_batchjobs");
      dispOptions.Title = DataReviewerRes.BrowseRBJTitle;
      dispOptions.IsMultipleSelect = true;
      dispOptions.IsSaveMode = false;

      var browseDlgResult = ArcGIS.Desktop.Internal.Core.BrowseDialog.ShowDialog(dispOptions);
      if (browseDlgResult is null || !browseDlgResult.Value)
        return null;

      if (browseDlgResult.GetValueOrDefault())
      {
        var items = dispOptions.SelectedItems;
        browseResult = items.Select(item => item.Path).ToArray();
      }

      return browseResult;
    }

    /// <summary>
    /// Retrieves the Main Application Module
    /// </summary>
    internal static DataReviewerModule CurrentModule
    {
      // The module is looked up by its registered id and cached; a null result is not kept, so the
      // lookup repeats on the next access.
      get
      {
        if (_thisModule is null)
          _thisModule = FrameworkApplication.FindModule("esri_dataReviewer_dataReviewerModule") as DataReviewerModule;
        return _thisModule;
      }
    }

    /// <summary>
    /// Before saving, each batch job item in a batch-job container is set to consolidate its own
    /// file path and save it relative to the project, then committed on the queued worker thread.
    /// Items are committed one at a time, each commit awaited, so the settings are stored before
    /// saving continues.
    /// </summary>
    private async Task OnProjectSaving(ProjectEventArgs obj)
    {

      // Have an internal RBJ should persist the correct path when saving / exporting a project.
      // Use the container to find internal rbj project items
      var drContainers = ((IInternalProject)obj.Project).ProjectItemContainers;
      foreach (var container in drContainers)
      {
        if (container.ComponentType != "DataReviewerBatchJobs")
          continue;

        foreach (var child in (System.Collections.IEnumerable)container)
        {
          if (child is ReviewerBatchJobProjectItem rbjItem)
          {
            Internal.Core.IProjectItemConsolidation itemConsolidation = rbjItem;

            if (null != itemConsolidation)
            {
              itemConsolidation.ConsolidationResources = new string[] { ((Item)rbjItem).Path };
              itemConsolidation.ConsolidatePath = true;
              itemConsolidation.SetPathSaveRelative(true);
            }

            await QueuedTask.Run(() =>
            {
              ((Internal.Core.IItemInternal)rbjItem).Commit();
            });
          }
        }
      }
    }

    /// <summary>
    /// Clears the results pane so results of the closed project are no longer shown; CurrentSession
    /// and ResultsProjectItem are not changed here.
    /// </summary>
    private void OnProjectClosed(ProjectEventArgs obj)
    {
      ClearResultsPane();
    }

    /// <summary>
    /// Acts only on metadata add and save actions. The current batch job item's metadata XML is
    /// read and written back to that item by path and type id; null or empty XML is not written.
    /// </summary>
    private void OnMetadataEvent(MetadataEditEventArgs args)
    {
      switch (args.Action)
      {
        case MetadataEditEventAction.Add:
        case MetadataEditEventAction.Save:
          break;
        default:
          return;
      }

      var geomProcessing = CurrentBatchJobPI;
      if (geomProcessing is not null && geomProcessing.BatchJobInfo != null)
      {
        // Result blocks the calling thread until the batch job metadata has been read.
        string XML = geomProcessing.BatchJobInfo.GetMetadata().Result;
        if (!string.IsNullOrEmpty(XML))
        {
          Internal.Core.ItemInfoHelper.PutMetadata(geomProcessing.Path, geomProcessing.TypeID, XML);
        }
      }
    }

    private void OnActiveMapViewChanged(ActiveMapViewChangedEventArgs args)
    {
      // This and the four handlers below all recompute the flag-missing inspector, because map
      // views, layers, reviewer rules and visual review descriptions all affect its layers and
      // state; SafeNotAwait starts the update without waiting.
      FlagMissingErrorInspectorUpdate().SafeNotAwait();
    }

    private void OnReviewerRulesCollectionChanged(System.EventArgs a)
    {
      FlagMissingErrorInspectorUpdate().SafeNotAwait();
    }

    private void OnLayersRemoved(LayerEventsArgs args)
    {
      FlagMissingErrorInspectorUpdate().SafeNotAwait();
    }

    private void OnLayersAdded(LayerEventsArgs args)
    {
      FlagMissingErrorInspectorUpdate().SafeNotAwait();
    }

    private void OnVisualReviewMissingFeatureDescriptionsChanged(VisualReviewDescriptionsChangedEventArgs args)
    {
      FlagMissingErrorInspectorUpdate().SafeNotAwait();
    }

    /// <summary>
    /// Loads resources that will be accessible during execution of add-in.
    /// </summary>
    private void LoadResources()
    {
      try
      {
        Uri u = new Uri("pack://application:,,,/ArcGIS.Desktop.DataReviewer;component/ReviewerResources.xaml", UriKind.RelativeOrAbsolute);

        _resources = new ResourceDictionary
        {
          Source = u
        };
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Returns null for an empty path, when the workspace manager is unavailable, or when
    /// validation throws, so callers only need to test for null or IsValid.
    /// </summary>
    private static async Task<ValidationResult> InternalValidateReviewerWorkspace(string strWorkspaceConnectionFilePath)
    {
      if (string.IsNullOrEmpty(strWorkspaceConnectionFilePath))
        return null;

      try
      {
        using ProgressorSource progSource = new ProgressorSource();
        var validationTask = ReviewerWorkspaceManager?.ValidateReviewerWorkspaceAsync(strWorkspaceConnectionFilePath, progSource.Progressor);
        var validationResult = validationTask != null ? await validationTask : null;
        return validationResult;
      }
      catch
      {
        return null;
      }
    }

    /// <summary>
    /// Asks the current project for its reviewer results item; callers handle a null result.
    /// </summary>
    private static ReviewerResultsProjectItem GetCurrentReviewerResultsProjectItem()
    {
      return Project.Current.GetReviewerResultProjectItem();
    }

    /// <summary>
    /// Lazy lookup like the other services: Find runs until it returns a non-null service, which is
    /// then reused.
    /// </summary>
    internal static IMapMemberDataSourceService MapMemberDataSourceService
    {
      get
      {
        if (_mapMemberDataSourceService == null)
        {
          _mapMemberDataSourceService = ServiceManager.Find<IMapMemberDataSourceService>();
        }
        return _mapMemberDataSourceService;
      }
    }

    /// <summary>
    /// Activates the manage-quality state, selects its ribbon tab and brings the application window
    /// forward.
    /// </summary>
    internal void ManageQuality()
    {
      FrameworkApplication.State.Activate("esri_datareviewer_ManageQualityState");
      FrameworkApplication.ActivateTab("esri_dataReviewer_ManageQualityTab");
      FrameworkApplication.ActivateWindow();
    }

    /// <summary>
    /// Only deactivates the state; the tab and window are left as they are.
    /// </summary>
    internal void CloseManageQuality()
    {
      FrameworkApplication.State.Deactivate("esri_datareviewer_ManageQualityState");
    }

    /// <summary>
    /// Runs a data check on the queued worker thread without waiting. The optional XML dump is
    /// written first, on the calling thread. Inputs go to the run service as parallel flat arrays.
    /// The returned handle is registered with ValidationResultsHelper under the same execution id
    /// so it can be cancelled later. Exceptions inside the queued work are only traced.
    /// </summary>
    internal static void RunRule(RunDataCheckRule rule)
    {
      CreateAdhocOperationsOutputXML(rule);
      
      QueuedTask.Run(() =>
      {
        try
        {
          Guid executionGuid = Guid.NewGuid();
          // The error message and number come from the rule itself and are passed to the service
          // with the other inputs.
          var parameters = ReviewerRulesUtilities.GetErrorMessageAndNumber(rule);
          string errorMessage = parameters.ErrorMessage;
          int errorNumber = parameters.Code;
          IReviewerRunDataCheckAttributeRuleService runDataCheckService = ReviewerRunDataCheckAttributeRuleService;
          // The session id passed to the service is derived from the current project by
          // MapUtilities.GetID.
          int sessionID = MapUtilities.GetID(Project.Current);
          // The "B" format gives the GUID in braces with hyphens; it is upper-cased, and the same
          // string is used for AddExecution so later cancel lookups match.
          string executionId = executionGuid.ToString("B").ToUpper();
          string extent = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(rule.Extent);
          string name = rule.Name;
          // Layers are flattened as primary, secondaries, then each composite rule's secondaries
          // followed by a null separator. Example: primary L0, secondary L1, composite A with L2,
          // composite B with none gives L0, L1, L2, null, null.
          var layers = new List<string> { rule.LayerURI };
          layers.AddRange(rule.SecondaryLayers);
          layers.AddRange(rule.CompositeRules.Select(x => x.SecondaryLayers.Append(null)).SelectMany(x => x));
          string[] layersUri = layers.ToArray();
          // Selection flags follow the layer order but have no separators: the primary flag, the
          // secondary flags, then every composite secondary flag, each converted to 0 or 1.
          var useSelectedFeatures = new List<int> { rule.IsUseSelection ? 1 : 0 };
          useSelectedFeatures.AddRange(rule.IsUseSelectionSecondaryMapLayers.Select(Convert.ToInt32));
          useSelectedFeatures.AddRange(rule.CompositeRules.Select(x => x.IsUseSelectionSecondaryMapLayers).SelectMany(x => x).Select(Convert.ToInt32));
          int[] isUseSelection = useSelectedFeatures.ToArray();
          var checkParams = new List<string>();
          // Parameters are flat key and value pairs. Each composite rule adds the marker
          // NextRuleCheckParameterCount and its parameter count before its own pairs. Example: k=v
          // plus composite A with a=1 gives k, v, NextRuleCheckParameterCount, 1, a, 1.
          checkParams.AddRange(rule.CheckParameters.SelectMany(x => new[] { x.Key, x.Value }));
          checkParams.AddRange(rule.CompositeRules.SelectMany(x => new[] { "NextRuleCheckParameterCount", x.CheckParameters.Count.ToString() }.Concat(x.CheckParameters.SelectMany(b => new[] { b.Key, b.Value }))));
          string[] checkParameters = checkParams.ToArray();

          var ret_handle = runDataCheckService.RunDataCheck(sessionID, executionId, extent, name, layersUri, isUseSelection, checkParameters, errorMessage, errorNumber, ValidationResultsHelper.Instance, ValidationResultsHelper.Instance);
          ValidationResultsHelper.Instance.AddExecution(ret_handle, executionGuid.ToString("B").ToUpper(), rule, rule.MapURI, rule.Name);
        }
        catch (Exception e)
        {
          e.TraceException();
        }
      });
    }

    // Adhoc operations will output an XML file only if a specific registry key value is set
    private static void CreateAdhocOperationsOutputXML(RunDataCheckRule rule)
    {
      if (!IsXmlAdhocRegkeySet())
        return;

      string xmlString = GenerateAdhocXml(rule);

      try
      {
        Directory.CreateDirectory(@"C:\Temp\XmlDump\");
        File.WriteAllText(@"C:\Temp\XmlDump\AdhocOperations.xml", xmlString);
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Reads the current-user settings key for this product; a missing key or value gives false,
    /// and otherwise the value converted to an integer must be greater than zero, so 1 gives true
    /// and 0 gives false.
    /// </summary>
    private static bool IsXmlAdhocRegkeySet()
    {
      var optionsKey = Registry.CurrentUser.OpenSubKey(@"Software\ESRI\" + Internal.Framework.FrameworkApplication.ProductID + @"\Settings");

      if (optionsKey is null)
        return false;

      object oKey = optionsKey.GetValue("OutputAdhocOperationsEnabled");
      // The key is closed right after reading, before the value is interpreted.
      optionsKey.Close();

      if (null == oKey)
        return false;

      int iKey = Convert.ToInt32(oKey);

      if (iKey <= 0)
        return false;
      return true;
    }

    /// <summary>
    /// Serializes the run to XML. The root holds the run name and one Rule element per composite
    /// rule, or a single Rule for the rule itself when it has none. UseFullExtent and
    /// UseVisibleExtent are complementary and both derive from whether Extent is null. Secondary
    /// layers are paired with their selection flags by Zip, which stops at the shorter list. Each
    /// check parameter becomes an element named after its key.
    /// </summary>
    private static string GenerateAdhocXml(RunDataCheckRule rule)
    {
      var xDocument = new XDocument(new XElement("AdhocRuleParameters",
        new XElement("RunName", rule.Name),
        (rule.CompositeRules.Count > 0 ? rule.CompositeRules : new[] { rule }).Select(r => new XElement("Rule",
        new XElement("Name", r.Name),
        new XElement("RuleType", r.RuleType),
        new XElement("LayerURI", r.LayerURI),
        new XElement("MapURI", r.MapURI),
        new XElement("UseFullExtent", r.Extent is null),
        new XElement("UseVisibleExtent", r.Extent is not null),
        new XElement("IsUseSelection", r.IsUseSelection),
        new XElement("SecondaryLayers", r.SecondaryLayers.Zip(r.IsUseSelectionSecondaryMapLayers).Select(x => new XElement("Layer",
          new XElement("URI", x.Item1),
          new XElement("IsUseSelection", x.Item2)))),
        new XElement("CheckParameters", r.CheckParameters.Select(x => new XElement(x.Key, x.Value)))))
      ));

      return xDocument.ToString();
    }

    /// <summary>
    /// Marks the execution as cancelling, then asks the service to cancel the handle stored for
    /// this id; it is marked cancelled only when the service reports success, and any exception is
    /// only traced.
    /// </summary>
    internal static void CancelRunCheck(string executionId)
    {
      try
      {
        ValidationResultsHelper.Instance.OnExecutionCancelling(executionId);
        if (ReviewerRunDataCheckAttributeRuleService.Cancel(ValidationResultsHelper.Instance.GetHandler(executionId)))
        {
          ValidationResultsHelper.Instance.OnExecutionCancelled(executionId);
        }
      }
      catch (Exception e)
      {
        e.TraceException();
      }
    }

    /// <summary>
    /// Asks the run service to cancel every run; failures are traced, and no per-execution state is
    /// updated here.
    /// </summary>
    internal static void CancelAllRunCheck()
    {
      try
      {
        ReviewerRunDataCheckAttributeRuleService.CancelAll();
      }
      catch (Exception e)
      {
        e.TraceException();
      }
    }

    /// <summary>
    /// Queued on the worker thread; error layers are added only when a map view with the rule's map
    /// URI is found, and the call is not awaited.
    /// </summary>
    internal static void AddErrorLayersToMap(string mapURI, string executionID)
    {
      QueuedTask.Run(() =>
      {
        var mapView = ReviewerRulesUtilities.FindMapView(mapURI, out _);
        if (null != mapView) // Only add the error layers when the rule's map view exists
          ReviewerRunDataCheckAttributeRuleService.AddErrorLayersToMap(MapUtilities.GetID(Project.Current), mapURI, executionID);
      });
    }

    /// <summary>
    /// Opens a rule in the run-data-check pane. A rule with neither check parameters nor map URI
    /// becomes a new rule on the active map view. Otherwise the rule needs a ReviewerRuleType
    /// parameter and a map URI, and its map pane is activated. If the visible pane already shows a
    /// matching rule, only the run name is updated. In every other case the selected rule is
    /// replaced with a new view model.
    /// </summary>
    internal static void OpenReviewerRule(RunDataCheckRule rule, bool isComposite)
    {
      // check if pane exists
      if (FrameworkApplication.DockPaneManager.Find("esri_dataReviewer_runDataCheckDockPane") is not RunDataCheckViewModel runDataCheckDockpane)
        return;

      IMapPane mapPane;
      MapViewInternal mapView;

      // A null rule skips this branch and then returns at the parameter check below.
      if (rule is not null && rule.CheckParameters == null && rule.MapURI == null)
      {
        // Without an active map view nothing is opened and the method returns.
        mapView = MapUtilities.InternalMapping?.ActiveMapView;

        // create a new rule with the current session and activate the pane
        if (null != mapView)
        {
          runDataCheckDockpane.SelectedRule = isComposite ? new CompositeCheckViewModel(rule, mapView) : ReviewerRulesUtilities.CreateNewReviewerRuleVM(rule, mapView);
          runDataCheckDockpane.Activate();
        }
        return;
      }

      IReadOnlyDictionary<string, string> ruleParameters = rule?.CheckParameters;
      // the rule must have a ReviewerRuleType and a map; go to the map indicated by the rule
      if (ruleParameters == null || !ruleParameters.ContainsKey("ReviewerRuleType") || string.IsNullOrEmpty(rule.MapURI))
        return;

      // An unknown map URI ends the method without changing the pane.
      mapView = ReviewerRulesUtilities.FindMapView(rule.MapURI, out mapPane);
      if (null == mapView)
        return;

      //Activate Map Pane
      if (mapPane is Pane mapPaneTmp)
        mapPaneTmp.Activate();
      
      // if pane is visible
      if (runDataCheckDockpane.IsVisible)
      {
        BaseCheckViewModel viewModelRule = runDataCheckDockpane.SelectedRule;

        // if pane doesn't have a rule selected, fall to the bottom down and set the current rule
        if (viewModelRule != null)
        {
          // the selected rule must belong to the rule's map
          if (viewModelRule.SourceMapView?.MapURI.Equals(rule.MapURI, StringComparison.OrdinalIgnoreCase) == true)
          {
            // if the selected layer url is the same as the rule, set the rule.
            if (viewModelRule.SelectedMapLayer?.URI == rule.LayerURI)
            {
              // make sure the checks named are the same and compare the check parameters, and if result is yes then set the rule and open the pane.
              if (viewModelRule.CheckParameters.All(x => ruleParameters.TryGetValue(x.Key, out string value) && string.Equals(value, x.Value)))
              {
                bool isFound = true;
                if (isComposite)
                {
                  // A composite match also needs more than one data check, the same count as the
                  // incoming composite rules, and matching parameters for each check at the same
                  // position.
                  if (viewModelRule is CompositeCheckViewModel compositeCheckViewModel && compositeCheckViewModel.DataChecks.Count > 1
                    && compositeCheckViewModel.DataChecks.Count == rule.CompositeRules?.Count)
                  {
                    for (var i = 0; i < compositeCheckViewModel.DataChecks.Count; i++)
                    {
                      if (!compositeCheckViewModel.DataChecks[i].CompositeCheckModel.CheckParameters.All(x => rule.CompositeRules[i].CheckParameters.TryGetValue(x.Key, out string value) && string.Equals(value, x.Value)))
                      {
                        isFound = false;
                        break;
                      }
                    }
                  }
                  else
                    isFound = false;
                }

                if (isFound)
                {
                  // make sure that we update the view with the current name
                  if (!string.IsNullOrEmpty(rule.Name))
                  {
                    // Only the run name is refreshed, so the existing view model and its edits are
                    // kept.
                    runDataCheckDockpane.SelectedRule.RunName = rule.Name;
                  }

                  runDataCheckDockpane.Activate();
                  return;
                }
              }
            }
          }
        }      
      }

      runDataCheckDockpane.SelectedRule = isComposite ? new CompositeCheckViewModel(rule, mapView) : ReviewerRulesUtilities.CreateNewReviewerRuleVM(rule, mapView);
      runDataCheckDockpane.Activate();
    }

    /// <summary>
    /// Exports the checks to attribute-rule CSV files, one file per target table, in a folder the
    /// user picks. An empty list returns before the dialog. On the worker thread each rule's table
    /// full name is resolved and cached, rules are grouped by that name, and a file is written per
    /// group. A notification then reports failure or the number of checks and files.
    /// </summary>
    internal static async void ExportReviewerRulesToCsv(IReadOnlyList<RunDataCheckRule> rules)
    {
      if (rules.Count == 0)
        return;

      var initialLocation = new ArcGIS.Desktop.Internal.Core.BrowseEnvironment(
        @"esri_browseDialogFilters_folders")
      {
        Title = RevBatchJobsRes.SelectOutputCSVLocation,
        IsSaveMode = false,
        IsMultipleSelect = false,
        SaveLocation = true
      };
      // The folder dialog starts in the project home folder when one is set.
      if (Project.Current != null && !string.IsNullOrWhiteSpace(Project.Current.HomeFolderPath))
        initialLocation.InitialLocation = Project.Current.HomeFolderPath;
      
      var browseDlgResult = ArcGIS.Desktop.Internal.Core.BrowseDialog.ShowDialog(initialLocation);
      ArcGIS.Desktop.Core.Item dialogInfoContainer;
      // A cancelled dialog or an empty selection ends the export without a notification.
      if (!browseDlgResult.GetValueOrDefault() || (dialogInfoContainer = initialLocation.SelectedItems.FirstOrDefault()) == null)
      {
        return;
      }

      var folder = dialogInfoContainer.Path;
      int count = 0;
      int rulesCount = 0;
      await QueuedTask.Run(async () =>
      {
        var layerUriToDatasetName = new Dictionary<string, string>();
        var layerUriToFullName = new Dictionary<string, string>();
        var layerUriToWksPath = new Dictionary<string, string>();
        var groupRules = new Dictionary<string, List<RunDataCheckRule>>();

        // Returns a rule's full table name, its workspace path combined with the dataset name,
        // caching full name, base table name and workspace path per layer URI. The workspace is
        // taken from the first cached URI among the primary and secondary layers, so it is queried
        // only when none is cached. Uncached secondary layers get names under the same workspace.
        async Task<string> GetFullTableName(RunDataCheckRule rule, MapMember layer)
        {
          // If no URI is cached, FirstOrDefault yields an empty-string key, and the lookup for it
          // gives null, which forces the workspace query.
          var wksPath = layerUriToWksPath.GetValueOrDefault(new[] { rule.LayerURI }.Concat(rule.SecondaryLayers).FirstOrDefault(layerUriToWksPath.ContainsKey, ""));
          var fullName = layerUriToFullName.GetValueOrDefault(rule.LayerURI);
          if (wksPath == null || fullName == null)
          {
            var dataConnection = ReviewerUtils.GetDataConnectionFromSource(layer);
            wksPath ??= await ReviewerUtils.QueryWorkspaceFromWorkspaceConnectionAsync(await ReviewerUtils.GetWorkspaceConnectionFromDataConnectionAsync(dataConnection), Progressor.None);
            var datasetName = ReviewerUtils.GetDatasetNameFromConnection(dataConnection);
            fullName = Path.Combine(wksPath, datasetName);

            layerUriToFullName[rule.LayerURI] = fullName;
            layerUriToDatasetName[rule.LayerURI] = ReviewerUtils.GetBaseTableNameFromConnection(dataConnection);
            layerUriToWksPath[rule.LayerURI] = wksPath;
          }

          foreach (var secondaryLayer in rule.SecondaryLayers)
          {
            if (!layerUriToFullName.ContainsKey(secondaryLayer))
            {
              var secondaryLayerMember = MapUtilities.InternalMapping?.GetMapMember(secondaryLayer);
              var dataConnection = ReviewerUtils.GetDataConnectionFromSource(secondaryLayerMember);

              layerUriToDatasetName[secondaryLayer] = ReviewerUtils.GetBaseTableNameFromConnection(dataConnection);
              layerUriToFullName[secondaryLayer] = Path.Combine(wksPath, ReviewerUtils.GetDatasetNameFromConnection(dataConnection));
              layerUriToWksPath[secondaryLayer] = wksPath;
            }
          }
          
          return fullName;
        }

        // Rules whose primary layer is not in the map are skipped and not counted.
        foreach (var rule in rules)
        {
          var layer = MapUtilities.InternalMapping?.GetMapMember(rule.LayerURI);
          if (layer is null)
          {
            continue;
          }
          string ruleFullName = null;
          // For a composite rule each child is resolved in turn, with the parent's map member, and
          // the group key is the full name returned for the last child.
          if (rule.CompositeRules.Count == 0)
          {
            ruleFullName = await GetFullTableName(rule, layer);
          }
          else
          {
            foreach (var compositeRule in rule.CompositeRules)
            {
              ruleFullName = await GetFullTableName(compositeRule, layer);
            }
          }

          // Rules sharing a target table end up in one list, so they are written to one file.
          if (groupRules.TryGetValue(ruleFullName, out var targetRules))
          {
            targetRules.Add(rule);
          }
          else
          {
            groupRules[ruleFullName] = new List<RunDataCheckRule>(1) { rule };
          }
        }

        // Writes one CSV row for a check. The name is escaped and limited to 64 characters, the
        // description to 256, and the error message is escaped without a limit. The check
        // parameters are embedded as a JSON property set in one quoted field.
        void AppendCheckEntryToFileContent(RunDataCheckRule rule, string ruleName, string description, string compositeRuleName, string errorMessage, int errorNumber, ref StringBuilder content)
        {
          var checkParameters = BuildCheckParametersString(rule, compositeRuleName, layerUriToDatasetName);
          content.Append(EscapeString(ruleName, 64)).Append(',');
          content.Append(EscapeString(description, 256)).Append(',');
          // In header order this fills TYPE with VALIDATION, leaves SUBTYPE and FIELD empty, sets
          // ISEDITABLE True, sets the three TRIGGER columns False and SCRIPTEXPRESSION to return
          // true;.
          content.Append("VALIDATION,,,True,False,False,False,return true;,");
          content.Append(errorNumber).Append(',');
          content.Append(EscapeString(errorMessage)).Append(',');
          // ExcludeClientEvaluation, SeverityLevel, Tags (RetryCount,RetryDelay,RetryDisabled), Category (Topology1 or Default0)
          content.Append("False,True,True,5,,9,");
          // CheckParameters
          content.Append(@"""{""""type"""":""""PropertySet"""",""""propertySetItems"""":").Append(checkParameters).Append("}\"\n");
        }

        // Each group's file is named after the base table name of its first rule's primary layer.
        // Rule names are made unique per file, ignoring case. A composite rule writes one row per
        // child: its description lists the child names, its compositerulename parameter is the
        // parent's unique name, and it reuses the parent's error message and number.
        foreach (var (ruleFullName, rulesInLayer) in groupRules)
        {
          var fileName = layerUriToDatasetName[rulesInLayer[0].LayerURI] + ".csv";
          var content = new StringBuilder(@"NAME,DESCRIPTION,TYPE,SUBTYPE,FIELD,ISEDITABLE,TRIGGERINSERT,TRIGGERDELETE,TRIGGERUPDATE,SCRIPTEXPRESSION,ERRORNUMBER,ERRORMESSAGE,EXCLUDECLIENTEVALUATION,ISENABLED,BATCH,SEVERITY,TAGS,CATEGORY,CHECKPARAMETERS" + "\n");
          var writtenRuleNames = new HashSet<string>(StringComparer.CurrentCultureIgnoreCase);
          foreach (var rule in rulesInLayer)
          {
            var name = EnsureUniqueRuleName(rule.Name, ref writtenRuleNames);
            var errorParameters = ReviewerRulesUtilities.GetErrorMessageAndNumber(rule);
            string errorMessage = errorParameters.ErrorMessage;
            int errorNumber = errorParameters.Code;
            if (rule.CompositeRules.Count > 0)
            {
              var compositeRuleName = $"{ReviewerRulesRes.CompositeCheckCaption}: {string.Join(", ", rule.CompositeRules.Select(r => r.Name))}";
              foreach (var childRule in rule.CompositeRules)
              {
                var childName = EnsureUniqueRuleName(childRule.Name, ref writtenRuleNames);
                AppendCheckEntryToFileContent(childRule, childName, compositeRuleName, name, errorMessage, errorNumber, ref content);
                rulesCount++;
              }
            }
            else
            {
              AppendCheckEntryToFileContent(rule, name, rule.Name, null, errorMessage, errorNumber, ref content);
              rulesCount++;
            }
          }

          try
          {
            // Encoding.UTF8 writes a byte order mark at the start of each file.
            File.WriteAllText(Path.Combine(folder, fileName), content.ToString(), Encoding.UTF8);
          }
          catch (IOException)
          {
            // On an IO error the user is told which file failed, count becomes -1 and the lambda
            // returns, so later groups are not written while earlier files remain.
            string msg =
              String.Format(ReviewerRulesRes.CannotCreateOutputMessage, Path.Combine(folder, fileName));
            ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(msg, DataReviewerRes.ErrorCaption, MessageBoxButton.OK,
              MessageBoxImage.Error);
            count = -1;
            return;
          }
        }

        // count is the number of files written and rulesCount the number of rows; a count of 0
        // means no rule had its layer in the map, which is reported as a failed export.
        count = groupRules.Count;
      }, new ProgressorSource(ReviewerRulesRes.ExportingProgressorTitle, false).Progressor);

      // show a notification
      if (count <= 0)
      {
        FrameworkApplication.AddNotification(new Notification
        {
          Title = ReviewerRulesRes.ExportFailedNotificationTitle,
          Severity = Notification.SeverityLevel.Information,
          Message = ReviewerRulesRes.ExportSelectedChecksToCsvFailedNotificationMessage
        });
      } else
      {
        FrameworkApplication.AddNotification(new Notification
        {
          Title = ReviewerRulesRes.ExportCompleteNotificationTitle,
          Severity = Notification.SeverityLevel.Information,
          Message = String.Format(ReviewerRulesRes.ExportSelectedChecksToCsvCompleteNotificationMessage_0Checks_1Files, rulesCount.ToString(), count.ToString())
        });
      }
    }

    /// <summary>
    /// Truncates the name to 64 characters and, on a collision in the set, appends _1, _2 and so
    /// on, shortening the prefix so the result stays within 64. Example: a second 70-character name
    /// gives its first 62 characters plus _1; a repeated Check gives Check_1, then Check_2.
    /// </summary>
    internal static string EnsureUniqueRuleName(string baseValue, ref HashSet<string> set)
    {
      string newName = baseValue.Length > 64 ? baseValue.Remove(64) : baseValue;
      int i = 1;
      while (!set.Add(newName))
      {
        string suffix = $"{i++}";
        newName = $"{MemoryExtensions.AsSpan(baseValue, 0, Math.Min(63 - suffix.Length, baseValue.Length))}_{suffix}";
      }

      return newName;
    }

    /// <summary>
    /// Builds the CHECKPARAMETERS array as alternating keys and values, for example
    /// ["tolerance","5","usez",true,"ReviewerRuleType","X"]. The compositerulename value is
    /// replaced by the parent name when one is given. Dependent-field keys get the secondary
    /// layers' dataset names joined by commas. True and false text becomes JSON literals, and other
    /// values are JSON-string encoded. ReviewerRuleType is skipped in the loop and appended last
    /// from the dictionary.
    /// </summary>
    internal static string BuildCheckParametersString(RunDataCheckRule rule, string? compositeRuleName, IReadOnlyDictionary<string, string> layersUriToDatasetNameMap)
    {
      var checkParametersStringBuilder = new StringBuilder("[");
      foreach (var ruleParameter in rule.CheckParameters)
      {
        var (key, value) = (ruleParameter.Key, ruleParameter.Value);
        // ReviewerRuleType is written once at the end
        if (key.Equals("ReviewerRuleType", StringComparison.CurrentCultureIgnoreCase))
          continue;
        if (key.Equals("compositerulename", StringComparison.CurrentCultureIgnoreCase) && compositeRuleName != null)
        {
          value = compositeRuleName;
        }
        // A length above 1 means something follows the opening bracket, so a comma separator is
        // needed.
        if (checkParametersStringBuilder.Length > 1)
          checkParametersStringBuilder.Append(',');
        checkParametersStringBuilder.Append('\"').Append(HttpUtility.JavaScriptStringEncode(key)).Append('\"').Append(',');
        if (NeedDependentFGDBField(rule.RuleType, key))
        {
          checkParametersStringBuilder.Append('\"').AppendJoin(',', rule.SecondaryLayers
            .Select(x => layersUriToDatasetNameMap[x]).Select(HttpUtility.JavaScriptStringEncode)).Append('\"');
        }
        else if (rule.RuleType == ReviewerRuleType.SolveConnectivity && key.Equals("searchgoal", StringComparison.CurrentCultureIgnoreCase) && !string.IsNullOrEmpty(value))
        {
          // This value is written between quotes without JavaScript string encoding, unlike the
          // other string values.
          checkParametersStringBuilder.Append('\"').Append(value).Append('\"');
        }
        else if (bool.TrueString.Equals(value, StringComparison.CurrentCultureIgnoreCase))
        {
          checkParametersStringBuilder.Append("true");
        }
        else if (bool.FalseString.Equals(value, StringComparison.CurrentCultureIgnoreCase))
        {
          checkParametersStringBuilder.Append("false");
        }
        else
        {
          checkParametersStringBuilder.Append('\"').Append(HttpUtility.JavaScriptStringEncode(value ?? "")).Append('\"');
        }
      }

      if (checkParametersStringBuilder.Length > 1)
        checkParametersStringBuilder.Append(',');
      checkParametersStringBuilder.Append('\"').Append("ReviewerRuleType").Append("\",\"")
        .Append(rule.CheckParameters["ReviewerRuleType"]).Append("\"]");
      // Escape " => ""
      return checkParametersStringBuilder.Replace(@"""", @"""""").ToString();
    }

    /// <summary>
    /// True only when the rule type's numeric value is one of those listed and the key is
    /// featurestocompare, compared ignoring case; for example value 27 with FeaturesToCompare gives
    /// true, while value 2 with the same key gives false.
    /// </summary>
    internal static bool NeedDependentFGDBField(ReviewerRuleType ruleType, string key)
    {
      int ruleTypeValue = (int)ruleType;
      return (ruleTypeValue == 1
           || ruleTypeValue == 3
           || ruleTypeValue == 10
           || (ruleTypeValue >= 25 && ruleTypeValue <= 29)
           || ruleTypeValue == 36)
         && key.Equals("featurestocompare", StringComparison.CurrentCultureIgnoreCase);
    }

    /// <summary>
    /// Prepares a CSV field of at most maxSize characters inside its quotes. If a comma, newline or
    /// quote occurs within the first maxSize characters, quotes are doubled, the text is cut
    /// without splitting a doubled pair, and the field is wrapped in quotes. Otherwise the value is
    /// simply truncated.
    /// </summary>
    internal static string EscapeString(string value, int maxSize = int.MaxValue)
    {
      var escapedValue = value;
      if (value.IndexOfAny([',', '\n', '\"'], 0, Math.Min(maxSize, value.Length)) > -1)
      {
        escapedValue = escapedValue.Replace("\"", "\"\"");
        // reduce size if needed
        if (escapedValue.Length > maxSize)
        {
          // Counts the run of quotes that ends at the cut position: i walks back over them, so the
          // run length is maxSize - 1 - i.
          var i = maxSize - 1;
          while (i >= 0 && escapedValue[i] == '\"')
          {
            --i;
          }

          // count of '\"' is even
          if (((maxSize - i) & 1) == 0)
          {
            escapedValue = escapedValue.Substring(0, maxSize - 1);
          }
          else
          {
            escapedValue = escapedValue.Substring(0, maxSize);
          }
        }

        return "\"" + escapedValue + "\"";
      }

      // Without special characters in range, only truncation to maxSize is applied.
      return value.Substring(0, Math.Min(maxSize, value.Length));
    }

    /// <summary>
    /// Shows an existing check view model in the run-data-check pane as it is, without the matching
    /// done by OpenReviewerRule; a null rule or missing pane does nothing.
    /// </summary>
    internal static void OpenCompositeCheckRule(BaseCheckViewModel rule)
    {
      // check if pane exists
      if (rule is null || FrameworkApplication.DockPaneManager.Find("esri_dataReviewer_runDataCheckDockPane") is not RunDataCheckViewModel runDataCheckDockpane)
        return;

      runDataCheckDockpane.SelectedRule = rule;
      runDataCheckDockpane.Activate();
    }

    /// <summary>
    /// Returns the queued task so callers can await it; the error type is passed to the service as
    /// its integer value together with the project's id and the map URI.
    /// </summary>
    internal static Task AddSketchErrorLayersToMap(string mapURI, ValidationErrorType errorType)
    {
      return QueuedTask.Run(() =>
      {
        MapMemberDataSourceService.AddSketchErrorLayersToMap(MapUtilities.GetID(Project.Current), mapURI, (int)errorType);
      });
    }
    #region Buttons

    /// <summary>
    /// Activates the evaluate-features pane only when it is found and has the expected view-model
    /// type.
    /// </summary>
    internal void OpenEvaluateFeatures()
    {
      var dockPane = FrameworkApplication.DockPaneManager.Find("esri_dataReviewer_evaluateFeaturesPane");

      if (dockPane is EvaluateFeaturesViewModel evaluateFeatures)
        evaluateFeatures.Activate();
    }

    /// <summary>
    /// Activates the evaluate-features error inspector pane only when it is found and has the
    /// expected view-model type.
    /// </summary>
    internal void OpenEvaluateFeaturesErrorInspector()
    {
      var dockPane = FrameworkApplication.DockPaneManager.Find("esri_dataReviewer_evaluateFeaturesErrorInspectorPane");

      if (dockPane is EvaluateFeaturesErrorInspectorViewModel evaluateFeaturesErrorInspector)
        evaluateFeaturesErrorInspector?.Activate();
    }
    #endregion
  }
}
