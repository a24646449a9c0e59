/*
 * Keeps the list of saved knowledge graph queries shown by an investigation view, tracks which one
 * is selected and whether it has unsaved edits, and writes edits back to disk. Query definition
 * change events add, remove, rename and update list entries under _savedQueriesLock, and that same
 * lock is registered for collection synchronization so a WPF view can bind to the list while other
 * threads change it. Every selection change runs through SetSelectedSavedQuery, which may first
 * prompt to save pending edits through DoSaveQueryCommandImpl, then applies the selection and
 * tells the parent helper. Saves run on QueuedTask with _performingSelfUpdate set around the disk
 * write, and boolean guard fields stop nested selection changes and nested save prompts.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using Path = System.IO.Path;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph;

/// <summary>
/// Reports the selected query's name to ISavedQueryInformationProvider consumers through
/// CurrentSavedQueryName.
/// </summary>
public class SavedQueryManager : PropertyChangedBase, ISavedQueryInformationProvider
{
  private bool _showGroupedQueries;

  /// <summary>
  /// When true, events from any investigation are accepted, added items get the investigation name
  /// as CategoryName, and the list view is grouped by it; only the constructor sets it.
  /// </summary>
  public bool ShowGroupedQueries
  {
    get => _showGroupedQueries;
    private set => SetProperty(ref _showGroupedQueries, value);
  }

  /// <summary>
  /// Supplies the search mode, the current query definition and the caption, and receives the
  /// selection-changed and query-saved callbacks.
  /// </summary>
  private readonly ISavedQueryManagerHelper _parent;
  /// <summary>
  /// The investigation this manager belongs to; it filters incoming events when not grouped and
  /// detects a save-as into another investigation.
  /// </summary>
  private readonly string _investigationCimPath;

  public SavedQueryManager(
    ISavedQueryManagerHelper parent, string investigationCimPath, bool showGroupedQueries)
  {
    _parent = parent;
    _investigationCimPath = investigationCimPath;
    ShowGroupedQueries = showGroupedQueries;
    QueryDefinitionChangedEvent.Subscribe(OnQueryDefinitionChanged, false);
  }

  /// <summary>
  /// The subscription made in the constructor is removed only when the garbage collector finalizes
  /// the instance.
  /// </summary>
  ~SavedQueryManager()
  {
    QueryDefinitionChangedEvent.Unsubscribe(OnQueryDefinitionChanged);
  }

  /// <summary>
  /// True while this class writes a query to disk, so that an Updated event during that write
  /// refreshes the entry but skips the conflict handling.
  /// </summary>
  private bool _performingSelfUpdate;

  private async Task OnQueryDefinitionChanged(QueryDefinitionChangedEventArgs obj)
  {
    // Without grouping, events whose source is a different investigation are ignored.
    if (!ShowGroupedQueries && string.Compare(obj.Source, _investigationCimPath) != 0)
      return;

    // True only in Query search mode, with a real saved query selected, when the event targets a
    // query with the same name in the selected query's investigation; for example, deleting "Q1"
    // elsewhere while "Q1" is open in this view.
    var overriddenByCurrentEdits = false;
    if (SelectedSavedQuery != null)
    {
      overriddenByCurrentEdits =
        InvestigationSearchMode.Query == _parent.GetSearchMode() &&
        !SelectedSavedQuery.IsNewItem && obj.TargettedItems.Any(qd =>
          string.Compare(qd.Name, SelectedSavedQuery.Name) == 0 &&
          string.Compare(obj.Source, SelectedSavedQuery.InvestigationCimPath) == 0);
    }

    switch (obj.Operation)
    {
      case CRUDOperation.Added:
        string categoryName = null;
        // The category is the name of the first project investigation item whose path matches the
        // event source; it stays null if there is no project or no match.
        if (ShowGroupedQueries)
          // find the name of the investigation
          categoryName = Project.Current?.GetItems<KnowledgeGraphInvestigationProjectItem>()
            ?.FirstOrDefault(kgipi => string.Compare(kgipi.InvestigationCimPath, obj.Source) == 0)
            ?.Name;

        // AddSavedQueries takes the same lock again, which a C# lock allows on the same thread.
        lock (_savedQueriesLock)
        {
          AddSavedQueries(obj.TargettedItems, obj.Source, categoryName);
        }

        break;
      case CRUDOperation.Deleted:
        lock (_savedQueriesLock)
        {
          // Names not present in the list are skipped.
          foreach (var queryDef in obj.TargettedItems)
          {
            var savedQueryGroupItem = FindSavedQuery(queryDef.Name, obj.Source);
            if (savedQueryGroupItem != null)
              SavedQueries.Remove(savedQueryGroupItem);
          }
        }

        // If the open query was deleted, or nothing is selected, the blank new-query entry is
        // selected; the QueryDeleted reason makes any save prompt offer only save-as, because the
        // original no longer exists.
        if (overriddenByCurrentEdits || SelectedSavedQuery == null)
        {
          await SetSelectedSavedQuery(
            FindSavedNewQuery(), ISavedQueryManagerHelper.SavedQuerySelectionChangedReason.QueryDeleted);
        }

        break;
      case CRUDOperation.Renamed:
        // A rename event carries the old definition at index 0 and the new one at index 1.
        var savedQueryGroupItemToRename = FindSavedQuery(obj.TargettedItems[0].Name, obj.Source);
        if (savedQueryGroupItemToRename != null)
          savedQueryGroupItemToRename.Name = obj.TargettedItems[1].Name;

        break;
      case CRUDOperation.Updated:
        // An update event carries the new definition at index 0, matched by its name.
        var savedQueryGroupItemToUpdate = FindSavedQuery(obj.TargettedItems[0].Name, obj.Source);
        if (savedQueryGroupItemToUpdate != null)
        {
          savedQueryGroupItemToUpdate.QueryDef = obj.TargettedItems[0];
          if (!_performingSelfUpdate)
          {
            // The banner shows only when the open query was changed on disk while it also had
            // pending edits; either update reason skips the save prompt in SetSelectedSavedQuery,
            // so the selection is reloaded without asking.
            ConflictBannerVisible = overriddenByCurrentEdits && HasEdits;
            if (overriddenByCurrentEdits) // conflict - reload selected query
              await SetSelectedSavedQuery(
                savedQueryGroupItemToUpdate,
                ConflictBannerVisible
                  ? ISavedQueryManagerHelper.SavedQuerySelectionChangedReason.QueryUpdatedWithConflicts
                  : ISavedQueryManagerHelper.SavedQuerySelectionChangedReason.QueryUpdatedNoConflicts);
            else
              _parent.SavedQuerySelectionChanged(
                savedQueryGroupItemToUpdate,
                ISavedQueryManagerHelper.SavedQuerySelectionChangedReason.QueryUpdatedNotSelected); // reload in the list
          }
        }

        break;
    }
  }

  /// <summary>
  /// Combines the edit flag with the search mode; a null mode from the parent compares as the
  /// enum's default value.
  /// </summary>
  public bool HasEdits => CanDoSaveQueryCommand() &&
                          InvestigationSearchMode.Query == _parent.GetSearchMode().GetValueOrDefault();

  /// <summary>
  /// One static blank entry is shared by every manager; it is the first item of each new list, and
  /// ClearSavedQueries puts it back.
  /// </summary>
  private static SavedQueryGroupItem _newSavedQueryGroupItem = new SavedQueryGroupItem
  {
    Name = Resources.BlankNewQuery,
    IsNewItem = true
  };

  // collection view - events are sent on the UI thread
  // https://learn.microsoft.com/en-us/dotnet/desktop/wpf/advanced/collection-view-sources-overview?view=netframeworkdesktop-4.8#thread-safety
  private readonly CollectionBindingHelper _savedQueriesBindingHelper = new CollectionBindingHelper();

  internal BulkObservableCollection<SavedQueryGroupItem> SavedQueries
  {
    get
    {
      // Every access hands the collection and its lock to the binding helper, so views built from
      // it lock the same object as the writers below.
      _savedQueriesBindingHelper.EnableCollectionSynchronization(_savedQueries, _savedQueriesLock);
      return _savedQueries;
    }
  }

  private BulkObservableCollection<SavedQueryGroupItem> _savedQueries = new BulkObservableCollection<SavedQueryGroupItem>
  {
    _newSavedQueryGroupItem
  };

  /// <summary>
  /// A null sequence is ignored; items are appended without checking for names already in the list.
  /// </summary>
  public void AddSavedQueries(
    IEnumerable<CIMKnowledgeGraphQueryDefinition> queryDefinitions, string investigationCimPath,
    string categoryName = null)
  {
    if (queryDefinitions == null)
      return;

    // Note: create the new collection outside of the collection lock.
    var toBeAdded = new List<SavedQueryGroupItem>();
    foreach (var queryDefinition in queryDefinitions)
    {
      toBeAdded.Add(new SavedQueryGroupItem
      {
        QueryDef = queryDefinition,
        InvestigationCimPath = investigationCimPath,
        CategoryName = categoryName
      });
    }

    lock (_savedQueriesLock)
    {
      // All new items are added in one call while the lock is held.
      SavedQueries.AddRange_FireReset(toBeAdded, true);
    }
  }

  public void ClearSavedQueries()
  {
    lock (_savedQueriesLock)
    {
      // Clearing always leaves the blank new-query entry as the only item.
      SavedQueries.Clear();
      SavedQueries.Add(_newSavedQueryGroupItem);
    }
  }

  public bool InitComplete { get; set; }

  public void SetQuerySelectionToNewQuery()
  {
    // Goes through the property setter, so pending edits can raise a save prompt, and the
    // selection completes without being awaited.
    SelectedSavedQuery = FindSavedNewQuery();
  }

  public Task<SaveQueryResults> SetQuerySelectionToNamedQuery(string queryName, string investigationCimPath)
  {
    // A name that is not in the list selects null.
    return SetSelectedSavedQuery(
      FindSavedQuery(queryName, investigationCimPath),
      ISavedQueryManagerHelper.SavedQuerySelectionChangedReason.DirectExternalRequest);
  }

  private SavedQueryGroupItem FindSavedNewQuery()
  {
    return FindSavedQuery(sqgi => sqgi.IsNewItem);
  }

  private SavedQueryGroupItem FindSavedQuery(string queryName, string investigationCimPath)
  {
    // Name and path are compared exactly, and the first match wins.
    return FindSavedQuery(sqgi => sqgi.Name == queryName && sqgi.InvestigationCimPath == investigationCimPath);
  }

  /// <summary>
  /// Linear scan under the lock; returns null when no entry matches.
  /// </summary>
  private SavedQueryGroupItem FindSavedQuery(Predicate<SavedQueryGroupItem> predicate)
  {
    SavedQueryGroupItem retVal = null;
    lock (_savedQueriesLock)
    {
      foreach (var sqgi in SavedQueries)
      {
        if (predicate(sqgi))
        {
          retVal = sqgi;
          break;
        }
      }
    }

    return retVal;
  }

  private bool _selectedQueryHasEdit;

  /// <summary>
  /// Set from outside when the user edits the open query; saves and discards clear it, and it gates
  /// the save command.
  /// </summary>
  public bool SelectedQueryHasEdit
  {
    get => _selectedQueryHasEdit;
    set => SetProperty(ref _selectedQueryHasEdit, value);
  }

  private SavedQueryGroupItem _selectedSavedQuery;

  /// <summary>
  /// The setter starts SetSelectedSavedQuery without awaiting it, so the getter keeps returning the
  /// old entry until any prompt and save have finished.
  /// </summary>
  public SavedQueryGroupItem SelectedSavedQuery
  {
    get => _selectedSavedQuery;
    set => SetSelectedSavedQuery(
      value, ISavedQueryManagerHelper.SavedQuerySelectionChangedReason.DirectExternalRequest);
  }

  /// <summary>
  /// Set while SetSelectedSavedQuery runs; a nested call made during the prompt or the save returns
  /// at once without changing the selection.
  /// </summary>
  private bool _SetSelectedSavedQuery_RUNNING;

  /// <summary>
  /// Performs re-entrancy checking on the actual work to be performed.
  ///
  /// This allows the 'saved query discard changes' message to be displayed only once
  ///  without additional barriers in place.
  /// </summary>
  /// <returns></returns>
  private async Task<SaveQueryResults> SetSelectedSavedQuery(
    SavedQueryGroupItem value, ISavedQueryManagerHelper.SavedQuerySelectionChangedReason reason)
  {
    var retVal = new SaveQueryResults {SaveQueryOutcome = SaveQueryOutcome.QueryNotNeededToBeSaved};
    if (_SetSelectedSavedQuery_RUNNING)
      return retVal;

    try
    {
      _SetSelectedSavedQuery_RUNNING = true;

      // check the current selection + so our query drop down switching won't impede query editing
      if (_selectedSavedQuery != null &&
          // don't save when item user has selected a different query
          // OR becos the query is getting deleted
          (ISavedQueryManagerHelper.SavedQuerySelectionChangedReason.DirectExternalRequest == reason ||
           ISavedQueryManagerHelper.SavedQuerySelectionChangedReason.QueryDeleted == reason))
      {
        // Prompts only for a direct request or a deletion; the last argument limits the Yes answer
        // to save-as when the query is being deleted.
        retVal = await DoSaveQueryCommandImpl(null, _selectedSavedQuery, false,
          ISavedQueryManagerHelper.SavedQuerySelectionChangedReason.QueryDeleted == reason);

        // Both save paths fill QueryDef on a QuerySaved result, so the name comparison can read
        // it.
        if (SaveQueryOutcome.QuerySaved == retVal.SaveQueryOutcome && value != null &&
            string.CompareOrdinal(value.Name, retVal.QueryDef.Name) == 0)
        {
          // we just saved so find the new instance
          value = FindSavedQuery(retVal.QueryDef.Name, value.InvestigationCimPath);
        }

        // The edit flag is cleared and the new selection applied whatever the prompt returned,
        // including UserCanceled; the caller sees that outcome in the result.
        SelectedQueryHasEdit = false;
      }

      await SetSelectedSavedQuery_Force(value, reason);

      return retVal;
    }
    finally
    {
      _SetSelectedSavedQuery_RUNNING = false;
    }
  }

  private bool _conflictBannerVisible;

  public bool ConflictBannerVisible
  {
    get => _conflictBannerVisible;
    set => SetProperty(ref _conflictBannerVisible, value);
  }

  // returns a task so that QueuedTask.Run can be used if necessary - just in case
  private Task SetSelectedSavedQuery_Force(
    SavedQueryGroupItem value, ISavedQueryManagerHelper.SavedQuerySelectionChangedReason reason)
  {
    // Applies the selection with no save prompt, tells the parent, and raises PropertyChanged on
    // the UI thread; the returned task completes once that notification has run.
    _selectedSavedQuery = value;
    _parent.SavedQuerySelectionChanged(value, reason);

    return Utilities.ThreadHelper.RunOnUIThread(() => { NotifyPropertyChanged("SelectedSavedQuery"); });
  }

  private ICommand _refreshCmd;

  public ICommand RefreshCmd
  {
    get
    {
      // Created on first use; it hides the banner, clears the edit flag and re-applies the current
      // selection, so the parent reloads the saved version.
      if (_refreshCmd == null)
        _refreshCmd = new RelayCommand(async () =>
        {
          // banner is hidden, selected query has no edits and we reload the selected query excuting a query
          ConflictBannerVisible = false;
          SelectedQueryHasEdit = false;
          await SetSelectedSavedQuery_Force(
            SelectedSavedQuery, ISavedQueryManagerHelper.SavedQuerySelectionChangedReason.QueryUpdatedNoConflicts);
        }, true);

      return _refreshCmd;
    }
  }

  private RelayCommand _saveQueryCommand;

  public RelayCommand SaveQueryCommand
  {
    get
    {
      // Enabled only while the selection has edits; it saves the parent's current definition into
      // the selected entry and hides the banner once the save succeeds.
      _saveQueryCommand ??= new RelayCommand(
        async () =>
        {
          var saveQueryResults = await DoSaveQueryCommand2(
            SelectedSavedQuery, _parent.GetCurrentCIMSearchOrQueryDef() as CIMKnowledgeGraphQueryDefinition,
            ISavedQueryManagerHelper.SavedQuerySelectionChangedReason.UserInvokedSave);
          if (SaveQueryOutcome.QuerySaved == saveQueryResults.SaveQueryOutcome)
            ConflictBannerVisible = false;
        }, CanDoSaveQueryCommand, true, true);

      return _saveQueryCommand;
    }
  }

  internal bool CanDoSaveQueryCommand() => SelectedQueryHasEdit;

  /// <summary>
  /// Public save entry with an optional target name; it prompts with Yes and No only.
  /// </summary>
  public Task<SaveQueryResults> DoSaveQueryCommand(string queryName = null)
  {
    return DoSaveQueryCommandImpl(queryName, null);
  }

  /// <summary>
  /// Same prompt with a Cancel button added, so the caller can stop the operation.
  /// </summary>
  public Task<SaveQueryResults> DoSaveQueryCommandWithCancel()
  {
    return DoSaveQueryCommandImpl(null, null, true);
  }

  private bool _processing_DoSaveQueryCommandImpl;

  private Task<SaveQueryResults> DoSaveQueryCommandImpl(
    string queryName = null, SavedQueryGroupItem savedQuery = null, bool showCancelButton = false,
    bool onlySaveAs = false)
  {
    // The guard is cleared in finally when this method hands back its task, so it covers the modal
    // prompt but not the background write.
    if (_processing_DoSaveQueryCommandImpl)
      return Task.FromResult(new SaveQueryResults() {SaveQueryOutcome = SaveQueryOutcome.QueryNotNeededToBeSaved});

    _processing_DoSaveQueryCommandImpl = true;
    try
    {
      // Without pending edits nothing is shown and QueryNotNeededToBeSaved is returned.
      if (CanDoSaveQueryCommand())
      {
        // May be called by SetSelectedSavedQuery
        savedQuery ??= SelectedSavedQuery;
        var queryDef = _parent.GetCurrentCIMSearchOrQueryDef() as CIMKnowledgeGraphQueryDefinition;

        // In test mode no prompt is shown and the save goes ahead.
        if (FrameworkApplication.TestMode)
          return DoSaveQueryCommand2(
            savedQuery, queryDef, ISavedQueryManagerHelper.SavedQuerySelectionChangedReason.SaveQuery, queryName);

        // An explicit name takes precedence over the entry's name in the prompt text.
        var name = !string.IsNullOrEmpty(queryName) ? queryName : savedQuery?.Name;
        var msgBoxButtonFlag = MessageBoxButton.YesNoCancel;
        if (!showCancelButton)
          msgBoxButtonFlag = MessageBoxButton.YesNo;

        // Yes and No are labelled with the save and discard texts.
        var msgBoxResult = DialogManager.ShowMessageBox(
          $"{Resources.SavedQuery} {name}" + "\n\n" + Resources.PendingChanges_SavedQueries,
          $"{Resources.Query} - {_parent.Caption}",
          msgBoxButtonFlag, null, null,
          Resources.SaveQuery,
          Resources.DiscardQuery,
          MessageBoxImage.Question);
        if (MessageBoxResult.Yes == msgBoxResult)
        {
          // Set when the query is being deleted, so a confirmed save goes through the save-as
          // dialog.
          if (onlySaveAs)
            return DoSaveQueryAsCommand(
              savedQuery, queryDef, ISavedQueryManagerHelper.SavedQuerySelectionChangedReason.QueryDeleted);

          return DoSaveQueryCommand2(
            savedQuery, queryDef, ISavedQueryManagerHelper.SavedQuerySelectionChangedReason.SaveQuery, queryName);
        }

        if (MessageBoxResult.Cancel == msgBoxResult)
          return Task.FromResult(new SaveQueryResults() {SaveQueryOutcome = SaveQueryOutcome.UserCanceled});

        // HACK...auto saving can be turned off which then leaves the query *dirty* (save results #3).  This call
        //   is necessary to reset the query back to the saved state of the query before allowing the SelectedItem change
        SetSelectedSavedQuery_Force(
          SelectedSavedQuery, ISavedQueryManagerHelper.SavedQuerySelectionChangedReason.EditDiscarded);
        // On discard, the saved selection is re-applied by the call above without waiting for it,
        // the edit flag is cleared and QueryNotSaved is returned.
        SelectedQueryHasEdit = false;
        return Task.FromResult(new SaveQueryResults() {SaveQueryOutcome = SaveQueryOutcome.QueryNotSaved});
      }

      return Task.FromResult(new SaveQueryResults() {SaveQueryOutcome = SaveQueryOutcome.QueryNotNeededToBeSaved});
    }
    finally
    {
      _processing_DoSaveQueryCommandImpl = false;
    }
  }

  private Task<SaveQueryResults> DoSaveQueryCommand2(
    SavedQueryGroupItem savedQuery,
    CIMKnowledgeGraphQueryDefinition queryDef,
    ISavedQueryManagerHelper.SavedQuerySelectionChangedReason reason,
    string queryName = null)
  {
    // With no entry there is nothing to save into.
    if (savedQuery == null)
      return Task.FromResult(new SaveQueryResults() {SaveQueryOutcome = SaveQueryOutcome.QueryNotSaved});

    // The blank new-query entry has no file yet, so without an explicit name it goes through
    // save-as.
    if (savedQuery.IsNewItem && string.IsNullOrEmpty(queryName))
      return DoSaveQueryAsCommand(savedQuery, queryDef, reason);

    // update name since this command could be called elsewhere
    queryDef.Name = string.IsNullOrEmpty(queryName) ? savedQuery.Name : queryName;
    // The edit flag is cleared before the background write and set again if the write fails.
    SelectedQueryHasEdit = false;

    // The write runs on QueuedTask; if it fails or throws, the edit flag is set back to true and
    // QueryNotSaved is returned.
    return QueuedTask.Run(() =>
    {
      try
      {
        _performingSelfUpdate = true;

        var saved = Utilities.SavedQueryHelper.UpdateQuery(queryDef, savedQuery.InvestigationCimPath);

        _performingSelfUpdate = false;
        if (!saved)
        {
          SelectedQueryHasEdit = true;
          return new SaveQueryResults {SaveQueryOutcome = SaveQueryOutcome.QueryNotSaved};
        }
        // The parent gets the entry found under the possibly new name; for example, saving entry
        // "A" with queryName "B" writes "B" to A's investigation and looks up "B" there, which can
        // be null.
        _parent.QuerySaved(FindSavedQuery(queryDef.Name, savedQuery.InvestigationCimPath));
        return new SaveQueryResults
        {
          SaveQueryOutcome = SaveQueryOutcome.QuerySaved,
          InvestigationCimPath = savedQuery.InvestigationCimPath,
          QueryDef = queryDef
        };
      }
      catch
      {
        _performingSelfUpdate = false;
        SelectedQueryHasEdit = true;
        return new SaveQueryResults {SaveQueryOutcome = SaveQueryOutcome.QueryNotSaved};
      }
    });
  }

  private async Task<SaveQueryResults> DoSaveQueryAsCommand(
    SavedQueryGroupItem savedQuery,
    CIMKnowledgeGraphQueryDefinition queryDef,
    ISavedQueryManagerHelper.SavedQuerySelectionChangedReason reason)
  {
    if (queryDef == null)
      return new SaveQueryResults {SaveQueryOutcome = SaveQueryOutcome.QueryNotSaved};

    // Opens a save-mode browse dialog filtered to investigations, with one selection and an
    // overwrite prompt.
    var browseEnv = new BrowseEnvironment(KnowledgeGraphConstants.KnowledgeGraphInvestigationBrowseFilter);
    // Save the saved queries dlg to the investigation
    browseEnv.Title = $"{Resources.SaveQueryAsCaption} - {_parent.Caption}";
    browseEnv.IsSaveMode = true;
    // The blank entry suggests the new-query text, and any other entry suggests its own name.
    browseEnv.SelectedText = savedQuery.IsNewItem ? Resources.NewQuery : savedQuery.Name;
    browseEnv.IsMultipleSelect = false;
    browseEnv.OverwritePrompt = true;
    // The dialog runs on the dispatcher; in test mode it is skipped and counts as not confirmed.
    var okClicked = await System.Windows.Application.Current.Dispatcher.InvokeAsync(() =>
      !FrameworkApplication.TestMode ? BrowseDialog.ShowDialog(browseEnv) : false);
    if (!okClicked.GetValueOrDefault())
      return new SaveQueryResults {SaveQueryOutcome = SaveQueryOutcome.QueryNotSaved};

    // Assures Query CIM def name and saved filename are the same

    var queryDefName = browseEnv.SelectedText.Replace(browseEnv.CurrentRootPath + @"\", string.Empty);
    // The name is the selected text with the root path and one backslash removed; root "C:\X" with
    // text "C:\X\Q1" gives "Q1", and a blank or whitespace-only result stops the save.
    if (string.IsNullOrEmpty(queryDefName.TrimStart()))
      return new SaveQueryResults {SaveQueryOutcome = SaveQueryOutcome.QueryNotSaved};

    // update name since this command could be called elsewhere
    queryDef.Name = queryDefName;

    // gets the project item we're going to save to
    string investigationCimPath =
      (browseEnv.SelectedParent as KnowledgeGraphBaseProjectItem)?.InvestigationCimPath ?? string.Empty;

    // The target path is empty when the chosen parent is not a knowledge graph project item, which
    // also counts as a different investigation.
    var savedToDifferentInvestigation = !string.Equals(_investigationCimPath, investigationCimPath);
    // if we save to a different investigation, we need to set the has edits flag to true so we can reload the query
    // or the query may have been rejected and the original query reinstated (for the user)
    SelectedQueryHasEdit = savedToDifferentInvestigation;

    // Errors from the write are traced and turned into false.
    if (await QueuedTask.Run(() =>
        {
          try
          {
            _performingSelfUpdate = true; // prevent OnQueryDefinitionChanged - only save on disk

            var saved = Utilities.SavedQueryHelper.SaveOrSaveAs(queryDef, investigationCimPath);

            _performingSelfUpdate = false;
            return saved;
          }
          catch (Exception exc)
          {
            _performingSelfUpdate = false;
            Trace.TraceError(exc.Message);
          }

          return false;
        }))
    {
      // A successful save-as marks the project dirty.
      Project.Current?.SetDirty(true);

      // Only a save into this manager's investigation re-selects the new entry; when this runs
      // from SetSelectedSavedQuery's prompt, the nested call returns at once because the running
      // flag is still set.
      if (!savedToDifferentInvestigation)
      {
        await SetSelectedSavedQuery(
          FindSavedQuery(queryDef.Name, investigationCimPath), reason);
      }

      return new SaveQueryResults
      {
        SaveQueryOutcome = SaveQueryOutcome.QuerySaved,
        InvestigationCimPath = investigationCimPath,
        QueryDef = queryDef
      };
    }

    return new SaveQueryResults {SaveQueryOutcome = SaveQueryOutcome.QueryNotSaved};
  }

  private ICommand _SaveQueryAsCommand;

  public ICommand SaveQueryAsCommand
  {
    get
    {
      if (_SaveQueryAsCommand == null)
        _SaveQueryAsCommand = new RelayCommand(async () =>
        {
          // Saves the selection under a name chosen in the dialog and hides the banner once the
          // save succeeds.
          var saveQueryResults = await DoSaveQueryAsCommand(
            SelectedSavedQuery, _parent.GetCurrentCIMSearchOrQueryDef() as CIMKnowledgeGraphQueryDefinition,
            ISavedQueryManagerHelper.SavedQuerySelectionChangedReason.UserInvokedSaveAs);
          if (SaveQueryOutcome.QuerySaved == saveQueryResults.SaveQueryOutcome)
            ConflictBannerVisible = false;
        }, true);

      return _SaveQueryAsCommand;
    }
  }

  /// <summary>
  /// The list collection view should be grouped based on investigations if ShowGroupedQueries is true
  /// </summary>
  public ListCollectionView SavedQueriesGroupedListCollectionView
  {
    get
    {
      // The view is created once, and only on the UI thread; read from another thread before then,
      // it is null.
      if (_savedQueriesCollectionView == null && (System.Windows.Application.Current?.Dispatcher?.Thread == System.Threading.Thread.CurrentThread))
      {
        // Also we need the ability to allow cross threaded operations => see CollectionBindingHelper
        _savedQueriesCollectionView = CollectionViewSource.GetDefaultView(SavedQueries) as ListCollectionView;
        // Grouping by CategoryName is added only when the view is created.
        if (ShowGroupedQueries)
          _savedQueriesCollectionView.GroupDescriptions.Add(new PropertyGroupDescription("CategoryName"));
      }

      return _savedQueriesCollectionView;
    }
  }

  /// <summary>
  /// Guards every read and write of the saved query list, and is shared with bound views through
  /// collection synchronization.
  /// </summary>
  private readonly object _savedQueriesLock = new object();
  private ListCollectionView _savedQueriesCollectionView;

  #region Implementation of ISavedQueryInformationProvider

  public string CurrentSavedQueryName
  {
    get
    {
      // no name has been saved in .cimkgqdef -- performing edits
      if (SelectedQueryHasEdit)
        return null;

      return SelectedSavedQuery?.Name;
    }
  }

  #endregion

  /// <summary>
  /// InvestigationCimPath and QueryDef are filled only when the outcome is QuerySaved.
  /// </summary>
  public class SaveQueryResults
  {
    public SaveQueryOutcome SaveQueryOutcome { get; set; }

    public string InvestigationCimPath { get; set; }

    public CIMKnowledgeGraphQueryDefinition QueryDef { get; set; }
  }

  public enum SaveQueryOutcome
  {
    QuerySaved = 0,
    // The investigation view's names: Success for a saved query, Cancel for the prompt's Cancel.
    Success = QuerySaved,
    QueryNotSaved = 1,
    QueryNotNeededToBeSaved = 2,
    /// <summary>
    /// Cancel is defined from UserCanceled, which is declared after it, so both are 3; aliases
    /// share values and cannot be told apart at run time.
    /// </summary>
    Cancel = UserCanceled,
    UserCanceled = 3
  }
}
