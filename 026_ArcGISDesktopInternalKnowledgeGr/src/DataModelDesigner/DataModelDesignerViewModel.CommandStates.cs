/*
 * Restores the pane's saved view settings, runs a two-stage background analysis of the actual data
 * model, asks the user whether to reload after outside changes, and turns the current
 * configuration into framework states that enable or disable commands. The analysis runs in a
 * chain of callbacks: the endpoint query's completion starts the entity count query unless it was
 * canceled, and the count query's completion starts AnalyseActualDataModelAsync. That method then
 * flags relationship and entity types from snapshots of the collected endpoints and counts. The
 * running query objects are shared under _querySync, so CancelProcessActualDataModelQuery can
 * reach whichever stage is active.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.KnowledgeGraph;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelDesigner
{
  public partial class DataModelDesignerViewModel : ViewStatePane, IContentsProvider, ISupportGraphControlCommands, IKnowledgeGraphDataModelPane
  {
    #region Event Handlers

    /// <summary>
    /// Unlike the endpoint handler below, this one has no guard, so every change to the index
    /// selection re-runs the TOC selection preparation.
    /// </summary>
    private void SelectedIndexes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      //Handle selection changes from the synchronization registration
      PrepareTocSelection(true, false);
    }

    private void SelectedEndpoints_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // Changes raised while a view selection is being processed, or while the TOC selection is
      // being prepared, are skipped so those operations do not start another TOC preparation.
      if (!_isProcessingViewSelection && !_isPreparingTocSelection)
      {
        //Handle selection changes applied from the TOC
        PrepareTocSelection(true, false);
      }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Does nothing unless a stored view is pending and no restore is already running; _genericView
    /// is cleared at the end, so each stored view is applied at most once.
    /// </summary>
    private void ApplyViewState()
    {
      if (_genericView != null && !_isProcessingViewState)
      {
        // While this flag is set, SetProjectDirtyState does nothing, so restoring settings does
        // not mark the project as changed.
        _isProcessingViewState = true;

        //NOTE: the ViewState copies the ViewProperties,
        //      it does not reference the instance within the view
        object value = _genericView.ViewProperties["HasCustomProperties"];
        // The stored values are read only when HasCustomProperties is true; otherwise they are
        // ignored, but the pending view is still cleared below.
        if (value is bool && (bool)value)
        {
          value = _genericView.ViewProperties["LastSplitterPercentage"];
          // Each value is type-checked, so a missing key or a value of the wrong type leaves the
          // current setting unchanged.
          if (value is double)
          {
            double lastSplitterPercentage = (double)value;
            this.LastSplitterPercentage = lastSplitterPercentage;
            // Both the remembered and the current splitter position get the same stored value.
            this.SplitterPercentage = lastSplitterPercentage;
          }

          value = _genericView.ViewProperties["ShowDetails"];
          if (value is bool)
          {
            bool showDetailsPanel = (bool)value;
            this.ShowDetails = showDetailsPanel;
          }

          value = _genericView.ViewProperties["SelectedDetailsPage"];
          if (value is int)
          {
            int selectedDetailsPage = (int)value;
            this.SelectedDetailsPage = selectedDetailsPage;
          }

          //Special case: these flags are on the configuration and not on the graph control
          value = _genericView.ViewProperties["ShowEntitiesColored"];
          if (value is bool)
          {
            bool showEntitiesColored = (bool)value;
            _currentConfiguration.ShowEntitiesColorCoded = showEntitiesColored;
          }

          //Special case: these flags are on the configuration and not on the graph control
          value = _genericView.ViewProperties["ShowRelationshipsColored"];
          if (value is bool)
          {
            bool showRelationshipsColored = (bool)value;
            _currentConfiguration.ShowRelationshipsColorCoded = showRelationshipsColored;
          }

          // Runs once both colour flags are set, so the TOC receives the combined colour state
          // whether or not either flag was stored.
          _tocViewModel.UpdateColorState(_currentConfiguration.ShowEntitiesColorCoded, _currentConfiguration.ShowRelationshipsColorCoded, true);

          string strPath = _genericView.ViewProperties["CurrentSelectionPath"] as string;
          if (strPath != null && !String.IsNullOrEmpty(strPath))
          {
            DataModelVisualizationSelectionChangedEventArgs args = new(_serviceURI, SelectionSynchronizationDirection.ToView);

            // The stored path string is parsed into lists of (type, name, context) tuples; a null
            // result means no selection is replayed.
            List<List<(DataModelItemType type, string name, object context)>> argsPaths = DataModelVisualizationSelectionChangedEventArgs.PathsFromString(strPath);
            if (argsPaths != null)
            {
              foreach (var argsPath in argsPaths)
              {
                args.Paths.Add(argsPath);
              }

              // IsInitializing stays true through the synchronous selection replay and TOC
              // preparation; it is reset at Loaded priority so it stays set until the dispatcher
              // reaches that priority.
              _tocViewModel.IsInitializing = true;
              OnDataModelVisualizationSelectionChanged(args);

              PrepareTocSelection(true, false);

              //Dispatch clearing the initializing flag to the next UI cycle
              Application.Current.Dispatcher.InvokeAsync(() => _tocViewModel.IsInitializing = false, System.Windows.Threading.DispatcherPriority.Loaded);
            }
          }
        }

        // Clearing both fields lets a later call apply a newly assigned view state.
        _genericView = null;
        _isProcessingViewState = false;
      }
    }

    private void SetProjectDirtyState()
    {
      // When no project is open, the null-conditional call makes this a no-op.
      if (!_isProcessingViewState)
      {
        CoreModule.CurrentProject?.SetDirty(true);
      }
    }

    /// <summary>
    /// The async void caller cannot await completion; IsProcessingActualDataModel is cleared later,
    /// either by the cancel branch below or when the count stage finishes.
    /// </summary>
    private async void ProcessActualEndpoints()
    {
      this.IsProcessingActualDataModel = true;

      lock (_querySync)
      {
        // The query is assigned under _querySync so a concurrent cancel sees it; the completion
        // callback removes it from the helper, clears the field, and picks the next stage.
        _actualEndpointsQuery = new LocalQuery(_dataConnection, OnActualEndpoint, (queryID, wasCanceled, qh) =>
        {
          qh.PopQuery(queryID);

          //Reset the query, so it can subsequently still be canceled if aborted during EntityCount queries               
          lock (_querySync)
          {
            _actualEndpointsQuery = null;
          }

          // Only a completed endpoint query moves on to counting; when canceled, the processing
          // flag is cleared here because the count stage will not run to clear it.
          if (!wasCanceled)
          {
            ProcessEntityCounts();
          }
          else
          {
            this.IsProcessingActualDataModel = false;
          }
        });
      }

      // The endpoint query runs on the ArcGIS QueuedTask thread; the field is read outside the
      // lock right after being assigned above.
      await QueuedTask.Run(() => { _actualEndpointsQuery.QueryHelper.GetActualEndpoints(); });
    }

    private async void ProcessEntityCounts()
    {
      lock (_querySync)
      {
        // Same pattern as the endpoint stage, but this callback does not check wasCanceled, so the
        // analysis runs even after a canceled count query, using whatever counts were collected.
        _entityCountsQuery = new LocalQuery(_dataConnection, OnEntityCount, (queryID, wasCanceled, qh) =>
        {
          qh.PopQuery(queryID);

          // The processing flag is cleared before the analysis starts, so the analysis result may
          // arrive after the flag is already false.
          this.IsProcessingActualDataModel = false;

          //Reset the query, so it can subsequently still be canceled if aborted during Actual endpoints analyzing         
          lock (_querySync)
          {
            _entityCountsQuery = null;
          }
          
          // The returned task is not awaited; the analysis runs on the thread pool while this
          // callback returns.
          AnalyseActualDataModelAsync();
        });
      }

      await QueuedTask.Run(() => { _entityCountsQuery.QueryHelper.GetAllEntityCount(false); });
    }

    private void CancelProcessActualDataModelQuery()
    {
      lock (_querySync)
      {
        // Cancels whichever stage has a live query; when neither is set, this does nothing.
        if (_actualEndpointsQuery != null)
        {
          _actualEndpointsQuery.QueryHelper.CancelAllQueries();
        }
        if (_entityCountsQuery != null)
        {
          _entityCountsQuery.QueryHelper.CancelAllQueries();
        }

        //Note: we do not clear the IsProcessingActualDataModel here, because we want to clear
        //      the styling only after the cancelation has completed, which can take
        //      a while on large datasets
      }
    }

    /// <summary>
    /// Runs on the thread pool and updates HasActualEndpoints and HasInstances on the
    /// configuration's type objects in place.
    /// </summary>
    private Task AnalyseActualDataModelAsync()
    {
      return Task.Run(() =>
      {
        //Get the complete list of current types from the configuration
        List<EntityTypeInfo> entities = _currentConfiguration.QueryEntityTypes(ent => true);
        List<RelationshipTypeInfo> relationships = _currentConfiguration.QueryRelationshipTypes(rel => true);

        //Get the actual available endpoints
        List<ActualEndpointInfo> actualEndpoints;
        lock (_actualEndpointsSync)
        {
          // The endpoint collection is copied under its lock so the matching loop below does not
          // hold the lock.
          actualEndpoints = _actualEndpoints.ToList();
        }

        //Process Actual Endpoints
        foreach (RelationshipTypeInfo relationship in relationships)
        {
          EntityTypeInfo originEntity = entities.FirstOrDefault(ent => ent.Id == relationship.OriginEntityTypeId);
          EntityTypeInfo destinationEntity = entities.FirstOrDefault(ent => ent.Id == relationship.DestinationEntityTypeId);

          // A relationship whose origin or destination type id has no matching entity type is
          // marked as having no actual endpoints.
          if (originEntity != null && destinationEntity != null)
          {
            // Matching uses names, not ids: for example origin "A", relationship "R", destination
            // "B" needs an endpoint whose three names are exactly "A", "R" and "B", compared
            // case-sensitively.
            relationship.HasActualEndpoints =
                actualEndpoints.Any(ae => ae.OriginType == originEntity.Name &&
                                   ae.RelationshipType == relationship.Name &&
                                   ae.DestinationType == destinationEntity.Name);
          }
          else
          {
            relationship.HasActualEndpoints = false;
          }
        }

        //Process Entity Type Counts
        Dictionary<string, int> entityTypeCounts;
        lock (_entityTypeCountsSync)
        {
          entityTypeCounts = _entityTypeCounts.ToDictionary();
        }
        foreach (EntityTypeInfo entity in entities)
        {
          // A type with no count entry, or a count of 0, gets false; a count of 3 gives true.
          entity.HasInstances = entityTypeCounts.ContainsKey(entity.Name) && entityTypeCounts[entity.Name] > 0;
        }
      });
    }

    private void ShowModalWarning(string title, string detail)
    {
      //NOTE: because we cannot see when a MessageBox query is up based on a data refresh or partial configuration delete
      //      we can protect against this in testmode
      if (!FrameworkApplication.TestMode)
      {
        // In test mode the warning is not shown, so nothing blocks.
        MessageBox.Show(detail, title, MessageBoxButton.OK, MessageBoxImage.Warning);
      }
    }

    private MessageBoxResult ShowModalQuery(string title, string detail, MessageBoxButton messageBoxButton, MessageBoxImage messageBoxImage)
    {
      // None is returned in test mode, so callers that only act on Yes treat the query as
      // declined.
      var response = MessageBoxResult.None;

      //NOTE: because we cannot see when a MessageBox query is up based on a data refresh or partial configuration delete
      //      we can protect against this in testmode
      if (!FrameworkApplication.TestMode)
      {
        response = MessageBox.Show(detail, title, messageBoxButton, messageBoxImage);
      }
      return response;
    }

    private async void RefreshDataModelOnUserResponse(int delayInMilliseconds)
    {
      //NOTE: we offer a deferral that can be useful to ensure that EditEvents are already complete
      if (delayInMilliseconds > 0)
      {
        // The optional delay lets edit events finish before the question is shown; 0 or a negative
        // value asks immediately.
        await System.Threading.Tasks.Task.Delay(delayInMilliseconds);
      }

      var response = ShowModalQuery(Resources.DataModel_DataModelUpdateCaption,
                                    Resources.DataModel_DataModelUpdateRefreshQueryMessage,
                                    MessageBoxButton.YesNo, MessageBoxImage.Question);
      if (response == MessageBoxResult.Yes)
      {
        // The details panel is cleared before the refresh starts; the refresh itself is not
        // awaited.
        ClearDetailsPanel();

        RefreshDataModelAsync(DesignerRefreshOperation.RefreshOnExistingConfig);
      }
    }

    private async void RefreshConfigurationOnUserResponse(int delayInMilliseconds)
    {
      //NOTE: we offer a deferral that can be useful to ensure that ConfigEvents are already complete
      if (delayInMilliseconds > 0)
      {
        await System.Threading.Tasks.Task.Delay(delayInMilliseconds);
      }

      var response = ShowModalQuery(Resources.DataModel_ConfigurationUpdateCaption,
                                    Resources.DataModel_ConfigurationUpdateRefreshQueryMessage,
                                    MessageBoxButton.YesNo, MessageBoxImage.Question);
      if (response == MessageBoxResult.Yes)
      {
        // Unsaved configuration changes go through persistence first; if they are not persisted,
        // the configuration is reloaded from disk and the in-memory edits are dropped.
        if (_currentConfiguration != null && _currentConfiguration.HasChanges)
        {
          // With no configuration info, an empty path is passed on.
          string cimPath = _currentConfigurationInfo != null ? _currentConfigurationInfo.CimPath : String.Empty;

          bool persisted = await HandleConfigurationPersistenceAsync(cimPath, false, true, true, true, true);
          if (!persisted)
          {
            //Restore the current configuration from disk
            ActivateConfiguration(_currentConfigurationInfo);
          }
        }
        else
        {
          //Load the current configuration from disk
          ActivateConfiguration(_currentConfigurationInfo);
        }
      }
    }

    /// <summary>
    /// Computes every flag from _currentConfiguration, which is used without a null check, and then
    /// sets each framework state on or off.
    /// </summary>
    private void CheckCommandStates()
    {
      //NOTE: See also CheckRefreshDataModelToolAllowed()
      bool hasConfigurationValidationIssues = false;
      bool hasDataModelValidationIssues = false;
      bool hasIndexConfigurationValidationIssues = false;
      bool hasIndexDataModelValidationIssues = false;
      bool hasDeleteItems = false;
      bool hasUndoDeleteItems = false;
      bool hasOneSelectedEntityType = false;
      bool hasCollapsedRelationships = false;
      bool hasExpandedRelationships = false;

      //Validation warnings
      hasConfigurationValidationIssues = _currentConfiguration.QueryEntityTypes(ent => ent.Properties.Any(prop => prop.ShowError)).Any();
      hasDataModelValidationIssues = _currentConfiguration.QueryRelationshipTypeGroups(rg => rg.Properties.Any(prop => prop.ShowError)).Any();
      hasIndexConfigurationValidationIssues = _currentConfiguration.QueryEntityTypes(ent => ent.Indexes.Any(prop => prop.ShowError)).Any();
      hasIndexDataModelValidationIssues = _currentConfiguration.QueryRelationshipTypeGroups(rg => rg.Indexes.Any(prop => prop.ShowError)).Any();

      //DeleteItems
      if (_currentConfiguration.QueryEntityTypes(ent => ent.IsSelected && !ent.IsDeleted).Any() ||
          _currentConfiguration.QueryRelationshipTypes(rel => rel.IsSelected && !rel.IsDeleted).Any())
      {
        hasDeleteItems = !(_currentConfiguration.QueryEntityTypes(ent => ent.IsSelected && ent.IsSystemMaintained).Any() ||
                           _currentConfiguration.QueryRelationshipTypes(rel => rel.IsSelected && rel.IsSystemMaintained).Any());
      }

      //UndoDeleteItems
      if (_currentConfiguration.QueryEntityTypes(ent => ent.IsSelected && ent.IsDeleted).Any() ||
          _currentConfiguration.QueryRelationshipTypes(rel => rel.IsSelected && rel.IsDeleted).Any())
      {
        // Undo-delete needs at least one selected deleted item; only relationship types can block
        // it, namely a selected one that is system-maintained or is neither orphaned nor observed.
        hasUndoDeleteItems = !_currentConfiguration.QueryRelationshipTypes(rel => rel.IsSelected &&
                                                                             ((!rel.IsOrphaned && !rel.IsObserved) ||
                                                                              rel.IsSystemMaintained)).Any();
      }

      //Apply Layout
      hasOneSelectedEntityType = _currentConfiguration.GetEntityTypeCount(ent => ent.IsSelected && !ent.IsDeleted) == 1;

      //Collapse/Expand
      hasCollapsedRelationships = _currentConfiguration.GetRelationshipTypeCount(rel => rel.IsSelected && !rel.IsDeleted && rel.IsCollapsable && !rel.IsCollapsed) > 0;
      hasExpandedRelationships = _currentConfiguration.GetRelationshipTypeCount(rel => rel.IsSelected && !rel.IsDeleted && rel.IsCollapsable && rel.IsCollapsed) > 0;

      // A read-only knowledge graph also blocks applying the design, even when nothing fails
      // validation.
      if (hasConfigurationValidationIssues || hasDataModelValidationIssues ||
          hasIndexConfigurationValidationIssues || hasIndexDataModelValidationIssues ||
          _isKnowledgeGraphReadOnly)
      {
        FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanApplyDesignState);
      }
      else
      {
        FrameworkApplication.State.Activate(KnowledgeGraphConstants.CanApplyDesignState);
      }

      if (hasDeleteItems)
      {
        FrameworkApplication.State.Activate(KnowledgeGraphConstants.CanDeleteDataModelItemsState);
      }
      else
      {
        FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanDeleteDataModelItemsState);
      }

      if (hasUndoDeleteItems)
      {
        FrameworkApplication.State.Activate(KnowledgeGraphConstants.CanUndoDeleteDataModelItemsState);
      }
      else
      {
        FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanUndoDeleteDataModelItemsState);
      }

      // The add-relationship state also needs IsSelectionActive, so a single selected entity type
      // is not enough on its own.
      if (hasOneSelectedEntityType && this.IsSelectionActive)
      {
        FrameworkApplication.State.Activate(KnowledgeGraphConstants.CanAddRelationshipToEntityState);
      }
      else
      {
        FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanAddRelationshipToEntityState);
      }

      if (hasCollapsedRelationships)
      {
        FrameworkApplication.State.Activate(KnowledgeGraphConstants.CanCollapseGroupedRelationshipsState);
      }
      else
      {
        FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanCollapseGroupedRelationshipsState);
      }

      if (hasExpandedRelationships)
      {
        FrameworkApplication.State.Activate(KnowledgeGraphConstants.CanExpandGroupedRelationshipsState);
      }
      else
      {
        FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanExpandGroupedRelationshipsState);
      }

      if (_isKnowledgeGraphReadOnly)
      {
        FrameworkApplication.State.Activate(KnowledgeGraphConstants.IsKnowledgeGraphReadOnlyState);
      }
      else
      {
        FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.IsKnowledgeGraphReadOnlyState);
      }
    }

    private void CheckToolbarStates()
    {
      // Unlike CheckCommandStates, every check here tolerates a null configuration and turns the
      // related state off.
      if (_currentConfiguration != null && _currentConfiguration.QueryEntityTypes(ent => ent.IsSelected).Count > 0)
      {
        FrameworkApplication.State.Activate(KnowledgeGraphConstants.DmdHasEntitySelectedState);
      }
      else
      {
        FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.DmdHasEntitySelectedState);
      }

      if (_currentConfigurationInfo != null)
      {
        FrameworkApplication.State.Activate(KnowledgeGraphConstants.DmdHasConfigurationInfoSelectedState);
      }
      else
      {
        FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.DmdHasConfigurationInfoSelectedState);
      }

      if (_currentConfiguration != null)
      {
        FrameworkApplication.State.Activate(KnowledgeGraphConstants.DmdHasConfigurationSelectedState);
      }
      else
      {
        FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.DmdHasConfigurationSelectedState);
      }

      if (_currentConfiguration != null && !_currentConfiguration.HasErrors)
      {
        FrameworkApplication.State.Activate(KnowledgeGraphConstants.DmdHasValidConfigurationState);
      }
      else
      {
        FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.DmdHasValidConfigurationState);
      }

      if (_currentConfiguration != null && _currentConfiguration.HasChanges)
      {
        FrameworkApplication.State.Activate(KnowledgeGraphConstants.DmdHasConfigurationChangesState);
      }
      else
      {
        FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.DmdHasConfigurationChangesState);
      }
    }

    private void ManageTypePropertyChangeNotification(bool subscribe)
    {
      // The property list is copied under _propertiesSync and the handlers are attached outside
      // the lock; calling with true twice attaches the handler twice, because += does not check
      // for duplicates.
      List<TypePropertyInfo> properties = new();
      lock (_propertiesSync)
      {
        properties.AddRange(_typeProperties);
      }

      if (subscribe)
      {
        foreach (var property in properties)
        {
          property.PropertyChanged += TypeProperty_PropertyChanged;
        }
      }
      else
      {
        foreach (var property in properties)
        {
          property.PropertyChanged -= TypeProperty_PropertyChanged;
        }
      }
    }

    private void TypeProperty_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // Senders that are not TypePropertyInfo, and property names not listed below, are ignored.
      if (sender is TypePropertyInfo)
      {
        switch (e.PropertyName)
        {
          case "Name":
          {
            // A rename first revalidates properties and indexes, so the command states are
            // computed from the updated ShowError values.
            ValidateCurrentProperties();
            ValidateCurrentIndexes();
            CheckCommandStates();
          }
          break;

          case "ShowError":
          {
            CheckCommandStates();
          }
          break;

          case "IsNew":
          case "IsDeleted":
          case "IsModified":
          {
            // Changes to the new, deleted or modified flags only update the configuration's
            // modified state; command states are not recomputed here.
            _currentConfiguration.CheckModifiedStatesBasedOnPropertiesAndIndexes();
          }
          break;
        }
      }
    }
    #endregion
  }
}
