/*
 * Manages the saved queries shown in a selector, the current selection and the save commands, and
 * forwards save, refresh and editor resets to the owning helper. The list starts with one blank
 * new-item entry. It is kept in step with query definition events for one investigation path,
 * which are applied on the UI thread under a shared lock. Each change queues a refresh of the
 * grouped collection view, which InitSavedQueriesGroupedListCollectionViewAsync has to create
 * first. On closing with unsaved edits, the user chooses between saving and reverting to
 * OriginalQuery.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Search;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public class SavedQuerySelectorManager : PropertyChangedBase
    {
        private bool _showGroupedQueries;

        public bool ShowGroupedQueries
        {
            get => _showGroupedQueries;
            set => SetProperty(ref _showGroupedQueries, value, () => ShowGroupedQueries);
        }

        public SavedQuerySelectorManager(ISavedQuerySelectorManagerHelper parent, string investigationCimPath)
        {
            // Seeded with a single blank entry marked IsNewItem. The event handling below skips
            // IsNewItem entries when it matches by name, so a saved query with the same name is
            // never confused with this entry.
            SavedQueries = new BulkObservableCollection<SavedQueryGroupItem>()
                { new SavedQueryGroupItem() { Name = KnowledgeGraphConstants.Blank, IsNewItem = true }, };
            _savedQueriesLock = new object();

            _parent = parent;
            _investigationCimPath = investigationCimPath;
            CollectionBindingHelper helper = new CollectionBindingHelper();
#pragma warning disable GN004
            // Registers _savedQueriesLock for the collection, so views bound to it synchronize on
            // the same lock that each event branch below takes.
            helper.EnableCollectionSynchronization(SavedQueries, _savedQueriesLock);
#pragma warning restore GN004
            QueryDefinitionChangedEvent.Subscribe(OnQueryDefinitionChanged);
        }

        private void OnQueryDefinitionChanged(QueryDefinitionChangedEventArgs obj)
        {
            // Events raised for any other investigation path are ignored.
            if (obj.Source == _investigationCimPath)
            {
                // Invoke blocks the raising thread until the list update has finished on the UI
                // thread.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Computed before the switch. It is true when the selection is a saved query
                    // named like the first targeted item, which for a rename is the old name.
                    bool isSelected = SelectedSavedQuery.Name.Equals(obj.TargettedItems[0].Name) && !SelectedSavedQuery.IsNewItem;

                    switch (obj.Operation)
                    {
                        case CRUDOperation.Added:
                            lock (_savedQueriesLock)
                            {
                                SavedQueries.Add(new SavedQueryGroupItem()
                                {
                                    Name = obj.TargettedItems[0].Name,
                                    InvestigationCimPath = obj.Source,
                                });
                                // Queued with BeginInvoke, so the view refreshes after this
                                // handler returns and the lock has been released.
                                SavedQueriesGroupedListCollectionView.Dispatcher.BeginInvoke(() =>
                                {
                                    SavedQueriesGroupedListCollectionView.Refresh();
                                });
                            }
                            break;
                        case CRUDOperation.Deleted:
                            lock (_savedQueriesLock)
                            {
                                // Recomputed against every targeted item, because one delete can
                                // remove several queries. For example, deleting A and B while B is
                                // selected gives true.
                                isSelected = !SelectedSavedQuery.IsNewItem &&
                                    obj.TargettedItems.Any(t => SelectedSavedQuery.Name.Equals(t.Name));
                                foreach (var targettedItems in obj.TargettedItems)
                                {
                                    // Matches by name among saved entries only and skips the blank
                                    // new item.
                                    var c = SavedQueries.FirstOrDefault(p =>
                                        p.Name.Equals(targettedItems.Name) && !p.IsNewItem);
                                    SavedQueries.Remove(c);
                                }

                                // When the selected query was removed, the first remaining entry
                                // takes over. If the list is empty, the editor is cleared and
                                // OriginalQuery is dropped.
                                if (isSelected)
                                {
                                    var first = SavedQueries.FirstOrDefault();
                                    if (first != null)
                                    {
                                        SelectedSavedQuery = first;
                                    }
                                    else
                                    {
                                        _parent.ClearOrSetToOriginalQueryEditor(string.Empty);
                                        OriginalQuery = null;
                                    }
                                }

                                SavedQueriesGroupedListCollectionView.Dispatcher.BeginInvoke(() =>
                                {
                                    SavedQueriesGroupedListCollectionView.Refresh();
                                });
                            }

                            break;
                        case CRUDOperation.Renamed:
                            lock (_savedQueriesLock)
                            {
                                // TargettedItems[0] carries the old name and TargettedItems[1] the
                                // new one.
                                var p = SavedQueries.FirstOrDefault(p =>
                                    p.Name.Equals(obj.TargettedItems[0].Name) && !p.IsNewItem);
                                if (p != null)
                                {
                                    var i = SavedQueries.IndexOf(p);
                                    if (i != -1)
                                    {
                                        // Replaces the entry with a copy under the new name at the
                                        // same index, so the list order is kept. For example,
                                        // renaming the third entry leaves the new item third.
                                        SavedQueries.RemoveAt(i);
                                        var np = new SavedQueryGroupItem(p)
                                        {
                                            Name = obj.TargettedItems[1].Name,
                                        };
                                        SavedQueries.Insert(i, np);
                                        if (isSelected)
                                        {
                                            // Selects the renamed copy through the init path, so
                                            // InitComplete is false while the selection changes.
                                            SetSelectedSavedQueryDuringInit(np);
                                        }
                                    }
                                }

                                SavedQueriesGroupedListCollectionView.Dispatcher.BeginInvoke(() =>
                                {
                                    SavedQueriesGroupedListCollectionView.Refresh();
                                });
                            }

                            break;
                    }
                });
            }
        }

        internal void ResetToOriginal()
        {
            // Restores the editor to the query text held in OriginalQuery.
            _parent.ClearOrSetToOriginalQueryEditor(OriginalQuery);
        }

        internal Task SaveEditsAs()
        {
            return _parent.DoSaveQueryAsCommand();
        }

        internal Task SaveEdits(IList<KnowledgeGraphTreeBaseViewModel> editedNode = null, string queryName = null)
        {
            return _parent.DoSaveQueryCommand(queryName);
        }

        internal bool ShowQuerySavePrompt()
        {
            return HasEdits;
        }

        /// <summary>
        /// True only when the helper allows a save and the search mode is Query. Either condition
        /// on its own gives false.
        /// </summary>
        public bool HasEdits
        {
            get
            {
                if (_parent.CanDoSaveQueryCommand() &&
                    _parent.GetSearchMode() == SearchMode.Query)
                {
                    return true;
                }

                return false;
            }
        }

        public BulkObservableCollection<SavedQueryGroupItem> SavedQueries
        {
            get => _savedQueries;
            set => SetProperty(ref _savedQueries, value, () => SavedQueries);
        }

        /// <summary>
        /// InitComplete reads false while SelectedSavedQuery is assigned, so anything that checks
        /// it during that change notification sees false. It is set back to true afterward.
        /// </summary>
        public void SetSelectedSavedQueryDuringInit(SavedQueryGroupItem selectedSavedQuery)
        {
            InitComplete = false;
            SelectedSavedQuery = selectedSavedQuery;
            InitComplete = true;
        }

        public bool InitComplete { get; set; }

        public SavedQueryGroupItem SelectedSavedQuery
        {
            get => _selectedSavedQuery;
            set => SetProperty(ref _selectedSavedQuery, value, () => SelectedSavedQuery);
        }

        public RelayCommand SaveQueryCommand
        {
            get
            {
                // Created once on first access. Both execution and availability defer to the
                // helper.
                return _saveQueryCommand ?? (_saveQueryCommand = new RelayCommand(async () => await DoSaveQueryCommand(),
                    () => CanDoSaveQueryCommand()));
            }
        }

        private bool CanDoSaveQueryCommand()
        {
            return _parent.CanDoSaveQueryCommand();
        }

        private Task DoSaveQueryCommand()
        {
            return _parent.DoSaveQueryCommand();
        }

        public ICommand SaveQueryAsCommand
        {
            get
            {
                return _SaveQueryAsCommand ?? (_SaveQueryAsCommand = new RelayCommand(async () =>
                {
                    await _parent.DoSaveQueryAsCommand();
                }, true));
            }
        }

        public string OriginalQuery
        {
            get => _originalQuery;
            set => SetProperty(ref _originalQuery, value, () => OriginalQuery);
        }

        /// <summary>
        /// Does nothing unless the helper allows a save. In test mode it saves without prompting.
        /// Otherwise Yes saves with forceSave and No reverts the editor to OriginalQuery.
        /// </summary>
        internal async Task Closing()
        {
            if (CanDoSaveQueryCommand())
            {
                if(FrameworkApplication.TestMode)
                {
                    await _parent.DoSaveQueryCommand(forceSave:true);
                }
                else if (DialogManager.ShowMessageBox(Properties.Resources.PendingChanges_SavedQueries, Properties.Resources.Query,
                        MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    await _parent.DoSaveQueryCommand(forceSave:true);
                }
                else
                {
                    ResetToOriginal();
                }
            }
        }

        public ListCollectionView SavedQueriesGroupedListCollectionView { get; set; }

        /// <summary>
        /// Runs on the UI thread under the list lock and stores the default view of SavedQueries,
        /// grouped by CategoryName when showGroups is true. The event handlers above refresh this
        /// view after each change.
        /// </summary>
        public Task InitSavedQueriesGroupedListCollectionViewAsync(bool showGroups)
        {
            return Application.Current.Dispatcher.InvokeAsync(() =>
            {
                lock (_savedQueriesLock)
                {
                    SavedQueriesGroupedListCollectionView = CollectionViewSource.GetDefaultView(SavedQueries) as ListCollectionView;
                    if (showGroups)
                    {
                        SavedQueriesGroupedListCollectionView.GroupDescriptions.Add(new PropertyGroupDescription("CategoryName"));
                    }
                    SavedQueriesGroupedListCollectionView.Refresh();
                }
            }).Task;
        }

        /// <summary>
        /// Removes any grouping from the current view, then fetches the default view again and
        /// refreshes it ungrouped. The null check lets this run before any view exists.
        /// </summary>
        public Task ClearSavedQueriesGroupedListCollectionView()
        {
            return Application.Current.Dispatcher.InvokeAsync(() =>
            {
                lock (_savedQueriesLock)
                {
                    SavedQueriesGroupedListCollectionView?.GroupDescriptions.Clear();
                    SavedQueriesGroupedListCollectionView = CollectionViewSource.GetDefaultView(SavedQueries) as ListCollectionView;
                    SavedQueriesGroupedListCollectionView.Refresh();
                }
            }).Task;
        }

        private ISavedQuerySelectorManagerHelper _parent;
        
        /// <summary>
        /// Raises a change notification for SaveQueryCommand by name, so bindings to it read the
        /// property again.
        /// </summary>
        internal void RaiseSaveQueryCommandChanged()
        {
            NotifyPropertyChanged("SaveQueryCommand");
        }

        /// <summary>
        /// Shared lock for SavedQueries, also registered for collection synchronization. It is
        /// internal, so other types in the assembly can take it as well.
        /// </summary>
        internal object _savedQueriesLock;
        private BulkObservableCollection<SavedQueryGroupItem> _savedQueries;
        private SavedQueryGroupItem _selectedSavedQuery;
        private string _investigationCimPath;
        private RelayCommand _saveQueryCommand;
        private ICommand _SaveQueryAsCommand;
        private string _originalQuery;
    }
}
