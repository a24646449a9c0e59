/*
 * Backs the dialog for choosing a default network data source. It wraps the given connection
 * models as item view models in a lock-synchronized observable collection, shows them through a
 * sorted, live-sorting view, and picks an initial active item. AddProjectItemsAsync, started when
 * the view loads, searches the item index for file geodatabase network items, resolves them in
 * batches on QueuedTask and marshals each batch to the UI dispatcher for de-duplicated insertion.
 * BrowseNetworkDatasetInternal cancels that search, lets the user pick a dataset, adds it the same
 * way and makes it active. The OK, double-click and browse paths all report acceptance by setting
 * DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.NetworkDataSource;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Properties;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Dialogs
{
    internal sealed class DialogNDDataSourceDefaultChangeViewModel : ViewModelBase
    {
        /// <summary>
        /// The active item starts as the item for the first supplied model. It is replaced only
        /// when an equivalent of activeNDDataSourceConnectionModel is in the list. With an empty
        /// sequence it stays null, so OKCmd then yields DialogResult false. The collection and its
        /// lock must exist before InitializeItemsView runs, because that method builds its view
        /// over NDSourceConnectionItems.
        /// </summary>
        public DialogNDDataSourceDefaultChangeViewModel(
            int projectID,
            int mapID,
            IEnumerable<NDDataSourceConnectionModel> ndDataSourceConnectionModels,
            NDDataSourceConnectionModel activeNDDataSourceConnectionModel)
        {
            ProjectID = projectID;
            MapID = mapID;
            NDDataSourceConnectionItemViewModel[] ndSources =
                ndDataSourceConnectionModels.Select(
                        (dscm) =>
                        {
                            var i = new NDDataSourceConnectionItemViewModel(dscm);
                            return i;
                        }).
                        ToArray();
            NDDataSourceConnectionItemViewModel item = ndSources.FirstOrDefault();
            NDDataSourceConnectionItemViewModel activeItem = item;
            if (activeNDDataSourceConnectionModel != null)
            {
                NDDataSourceConnectionItemViewModel queryActiveItem = 
                    ndSources.
                        FirstOrDefault(
                            (i) =>
                                i.Model.IsEquivalent(activeNDDataSourceConnectionModel));
                // If queryActiveItem is not null, replace activeItem.
                activeItem = queryActiveItem ?? activeItem;
            }

            this._ndSourceConnectionItemsLock = new Object();
            this._ndSourceConnectionItems = new ObservableCollection<NDDataSourceConnectionItemViewModel>(ndSources);
            // Registers the lock with WPF so bound views can read the collection while
            // AddNDSourceConnectionItem changes it under the same lock.
            System.Windows.Data.BindingOperations.EnableCollectionSynchronization(
                (System.Collections.IEnumerable)_ndSourceConnectionItems,
                _ndSourceConnectionItemsLock);
            // Make for sorted viewing.
            InitializeItemsView();

            _browseNetworkDatasetCmd = new RelayCommand(
                BrowseNetworkDatasetInternal,
                () => true);
            _helpCmd = new RelayCommand(
                () =>
                {
                    FrameworkApplication.ShowHelpTopic("120001066");
                },
                () => true);
            // OK reports true only when an item is active, and false otherwise.
            _okCmd = new RelayCommand(
                () => { DialogResult = this.ActiveNDSourceConnectionItem != null; },
                () => true);
            // Set on the field after the view exists and then announced, so bindings pick up the
            // initial selection.
            this._activeNDSourceConnectionItem = activeItem;
            NotifyPropertyChanged(() => ActiveNDSourceConnectionItem);
        }

        /// <summary>
        /// The finalizer disconnects the three commands created in the constructor.
        /// </summary>
        ~DialogNDDataSourceDefaultChangeViewModel()
        {
            _browseNetworkDatasetCmd.Disconnect();
            _helpCmd.Disconnect();
            _okCmd.Disconnect();
        }

        public int ProjectID { get; }

        public int MapID { get; }

        /// <summary>
        /// Guards _ndSourceConnectionItems. The same object is given to
        /// EnableCollectionSynchronization and is taken by AddNDSourceConnectionItem around its
        /// lookup and add.
        /// </summary>
        private readonly Object _ndSourceConnectionItemsLock;
        private ObservableCollection<NDDataSourceConnectionItemViewModel> _ndSourceConnectionItems;
        public ObservableCollection<NDDataSourceConnectionItemViewModel> NDSourceConnectionItems
        {
            get
            {
                lock (_ndSourceConnectionItemsLock)
                {
                    return _ndSourceConnectionItems;
                }
            }
            set
            {
                lock (_ndSourceConnectionItemsLock)
                {
                    SetProperty(ref _ndSourceConnectionItems, value, () => NDSourceConnectionItems);
                }
            }
        }

        /// <summary>
        /// Get/Set the NDSourceConnectionItemsView property.
        /// </summary>
        private ICollectionView _ndSourceConnectionItemsView;
        public ICollectionView NDSourceConnectionItemsView
        {
            get
            {
                return _ndSourceConnectionItemsView;
            }
            set
            {
                SetProperty(ref _ndSourceConnectionItemsView, value, () => NDSourceConnectionItemsView);
            }
        }

        private NDDataSourceConnectionItemViewModel _activeNDSourceConnectionItem;
        public NDDataSourceConnectionItemViewModel ActiveNDSourceConnectionItem
        {
            get
            {
                return _activeNDSourceConnectionItem;
            }
            set
            {
                SetProperty(ref _activeNDSourceConnectionItem, value, () => ActiveNDSourceConnectionItem);
            }
        }

        private bool _isHidden;
        public bool IsHidden
        {
            get
            {
                return _isHidden;
            }
            set
            {
                SetProperty(ref _isHidden, value, () => IsHidden);
            }
        }

        /// <summary>
        /// Non-null while a background search owns it. AddProjectItemsAsync returns early while it
        /// is set, and CancelBackgroundSearch cancels it and resets it to null.
        /// </summary>
        internal CancelableProgressorSource BackgroundSearchCancellationProgressorSource { get; set; }

        /// <summary>
        /// Null until some path accepts or rejects. OKCmd, the view's double-click handler and
        /// BrowseNetworkDatasetInternal all set it.
        /// </summary>
        private bool?  _dialogResult;
        public bool? DialogResult
        {
            get { return _dialogResult; }
            set
            {
                SetProperty(ref _dialogResult, value, () => DialogResult);
            }
        }

        private readonly RelayCommand _okCmd;
        public System.Windows.Input.ICommand OKCmd
        {
            get
            {
                return _okCmd;
            }
        }
        private readonly RelayCommand _browseNetworkDatasetCmd;
        public System.Windows.Input.ICommand BrowseNetworkDatasetCmd
        {
            get { return _browseNetworkDatasetCmd; }
        }

        private readonly RelayCommand _helpCmd;
        public System.Windows.Input.ICommand HelpCmd
        {
            get { return _helpCmd; }
        }

        /// <summary>
        /// Skipped in test mode, which leaves NDSourceConnectionItemsView null. Otherwise the view
        /// sorts ascending by SortLevel, then PrimaryDescription, then SecondaryDescription. A
        /// lower SortLevel lists first and the descriptions break ties.
        /// </summary>
        private void InitializeItemsView()
        {
            if (FrameworkApplication.TestMode)
            {
                return;
            }

            //  Perform this once
            NDSourceConnectionItemsView = new System.Windows.Data.CollectionViewSource()
            {
                Source = NDSourceConnectionItems
            }.View;

            // Create an array so sort properties have consistency between sorting and further tailored comparison operations across this type.
            string[] sortProperties =
                new string[] {
                    "SortLevel",
                    "PrimaryDescription",
                    "SecondaryDescription"
                };
            // Live sorting is turned on only when the view can sort and supports live sorting
            // changes. Items added later by background batches are then placed by the same three
            // properties without an explicit refresh.
            var convertedBecke = NDSourceConnectionItemsView as System.ComponentModel.ICollectionViewLiveShaping;
            if (this.NDSourceConnectionItemsView.CanSort)
            {
                var sortDescriptions = NDSourceConnectionItemsView.SortDescriptions;
                sortDescriptions.Clear();
                foreach (string sortProperty in sortProperties)
                {
                    sortDescriptions.Add(new System.ComponentModel.SortDescription(sortProperty, System.ComponentModel.ListSortDirection.Ascending));
                }
                // To ensure any bound Descriptions are refreshed, if possible
                if (convertedBecke != null &&
                    convertedBecke.CanChangeLiveSorting)
                {
                    var liveSortingProperties = convertedBecke.LiveSortingProperties;
                    liveSortingProperties.Clear();
                    foreach (string sortProperty in sortProperties)
                    {
                        liveSortingProperties.Add(sortProperty);
                    }
                    convertedBecke.IsLiveSorting = true;
                }
            }
        }
        /// <summary>
        /// Runs one search at a time: a call made while
        /// BackgroundSearchCancellationProgressorSource is set returns at once. It gathers index
        /// hits for each format, turns at most 50 of them into data connection and catalog path
        /// pairs, and resolves those pairs in batches.
        /// </summary>
        internal async Task AddProjectItemsAsync()
        {
            // don't cancel or clear such that the user can't see results -- use internal flag -- proxy flag
            if (BackgroundSearchCancellationProgressorSource != null)
            {
                return;
            }
            var progressorSource = new CancelableProgressorSource();
            this.BackgroundSearchCancellationProgressorSource = progressorSource;

            // Iterate through associated infoValues and query one at a time on a background thread
            var iivs = new List<ItemInfoValue>();
            string[] formats = new string[]
            {
                "fgdb_network"
            };
            // some may be missing, so just check for initial validity
            foreach (string format in formats)
            {
                IEnumerable<ItemInfoValue> infoValues =
                    await NDDataSourceConnectionsManager.SearchIndexAsync(
                        format);
                // A null search result counts as no hits.
                ItemInfoValue[] ivs = infoValues?.ToArray() ?? Array.Empty<ItemInfoValue>();
                if (ivs.Any())
                {
                    iivs.AddRange(ivs);
                }
            }

            // Only the first 50 index hits are resolved.
            var pathPairs = await NDDataSourceConnectionsManager.GetDataConnectionAndCatalogPathPairsFromItemInfoValuesAsync(
                iivs.Take(50).ToArray());
            // Evaluates to the larger of 10 and a tenth of the pair count. For example, 35 pairs
            // give 35 / 10 = 3, which is raised to 10, and 250 pairs give 25.
            int batchSize = Math.Max(Math.Max((pathPairs.Length / 10), 10), Math.Max(10, pathPairs.Length / 10)); //Divide by at least 10 to make for ten processigs
            var batchedPairs = NDDataSourceConnectionsManager.Partition(pathPairs, batchSize);

            List<Task<NDDataSourceConnectionData[]>> tasks =
                new List<Task<NDDataSourceConnectionData[]>>();
            foreach (Tuple<string, string>[] pairs in batchedPairs)
            {
                // Each batch runs on QueuedTask with the shared progressor. The native call
                // receives two parallel arrays in which the i-th data connection matches the i-th
                // catalog path, and its results are converted through NAStructFactory.
                Task<NDDataSourceConnectionData[]> task =
                    QueuedTask.Run(() =>
                    {
                        // Any exception, cancellation included, yields an empty array. A failing
                        // batch therefore adds nothing, and the loop below goes on with the other
                        // batches.
                        try
                        {
                            string[] dataConnections =
                                pairs.
                                    Select((p) => p.Item1).
                                    ToArray();
                            string[] catalogPaths =
                                pairs.
                                    Select((p) => p.Item2).
                                    ToArray();
                            return NetworkAnalysisTransportationModule.Current.NativeService
                                .GetAuxiliaryNDDataSourceConnectionDatas(
                                    dataConnections,
                                    catalogPaths).Select(i => NAStructFactory.NDDataSourceConnectionDataFactory(i)).ToArray();
                        }
                        catch (OperationCanceledException)
                        {
                            // Sneaky but a continuation is not present here to handle the exception, so it would be necessary to create one
                            // Empty here is semantically like no addable data.
                            return Array.Empty<NDDataSourceConnectionData>();
                        }
                        catch
                        {
                            // Empty here is semantically like no addable data.
                            return Array.Empty<NDDataSourceConnectionData>();
                        }
                    }, progressorSource.Progressor);
                tasks.Add(task);
            }

            // Batches are handled in the order they finish. Cancellation is checked after each one
            // completes, so once the dialog closes or browsing starts, the remaining results are
            // dropped. An exception surfacing from a batch also ends the loop and leaves the list
            // partial.
            while (tasks.Any())
            {
                Task<NDDataSourceConnectionData[]> task = await Task.WhenAny(tasks);
                tasks.Remove(task);
                if (progressorSource.CancellationTokenSource
                    .IsCancellationRequested)
                {
                    break;
                }
                try
                {
                    this.ProcessAddBatchOfProjectNDSCDs(await task);
                }
                catch (OperationCanceledException ocException)
                {
                    HandleCancellationAddBatchOfProjectNDSCDs(ocException);
                    break;
                }
                catch (Exception exception)
                {
                    HandleErrorAddBatchOfProjectNDSCDs(exception);
                    break;
                }
            }
            tasks.Clear();

            // The progressor field is cleared on normal completion as well, which lets a later
            // AddProjectItemsAsync call search again.
            this.CancelBackgroundSearch();
        }

        /// <summary>
        /// Can be called repeatedly. With no search running it returns at once, and any exception
        /// from Cancel is swallowed before the field is cleared.
        /// </summary>
        internal void CancelBackgroundSearch()
        {
            // To support user workflow also with no apparent Dispose call to this associated bound type,
            //  clear this type member in addition to cancellation of a running search.
            try
            {
                var cancelableProgressorSource = BackgroundSearchCancellationProgressorSource;
                if (cancelableProgressorSource == null)
                {
                    return;
                }
                if (!cancelableProgressorSource.CancellationTokenSource.IsCancellationRequested)
                {
                    cancelableProgressorSource.CancellationTokenSource.Cancel();
                }
            }
            catch {  }

            this.BackgroundSearchCancellationProgressorSource = null;
        }


        /// <summary>
        /// Called from another thread outside test mode, it re-invokes itself synchronously on the
        /// UI dispatcher. It then wraps each result in a model tagged with ProjectID and MapID and
        /// adds it as low priority.
        /// </summary>
        private void ProcessAddBatchOfProjectNDSCDs(NDDataSourceConnectionData[] ndscds)
        {
            var dispatcher = System.Windows.Application.Current.Dispatcher;
            if (!FrameworkApplication.TestMode &&
                dispatcher != null &&
                !dispatcher.CheckAccess())
            {
                dispatcher.Invoke(new Action<NDDataSourceConnectionData[]>(ProcessAddBatchOfProjectNDSCDs),
                    System.Windows.Threading.DispatcherPriority.Normal, new object[] { ndscds });
                return;
            }

            foreach (var dscm in ndscds.Select(
                    (ndscd) =>
                        new NDDataSourceConnectionModel(ProjectID, MapID, ndscd)).
                ToArray())
            {
                AddNDSourceConnectionItem(dscm, true);
            }
        }
        /// <summary>
        /// Only marshals to the UI dispatcher in the same way as ProcessAddBatchOfProjectNDSCDs,
        /// and takes no other action with the exception.
        /// </summary>
        private void HandleCancellationAddBatchOfProjectNDSCDs(OperationCanceledException e)
        {
            var dispatcher = System.Windows.Application.Current.Dispatcher;
            if (!FrameworkApplication.TestMode &&
                dispatcher != null &&
                !dispatcher.CheckAccess())
            {
                dispatcher.Invoke(new Action<OperationCanceledException>(HandleCancellationAddBatchOfProjectNDSCDs),
                    System.Windows.Threading.DispatcherPriority.Normal, new object[] { e });
                return;
            }

            // Here, the side effect is simply that listed items might be incomplete.
        }
        /// <summary>
        /// Marshals like the cancellation handler and likewise ignores the exception, so the
        /// caller's loop simply stops.
        /// </summary>
        private void HandleErrorAddBatchOfProjectNDSCDs(Exception e)
        {
            var dispatcher = System.Windows.Application.Current.Dispatcher;
            if (!FrameworkApplication.TestMode &&
                dispatcher != null &&
                !dispatcher.CheckAccess())
            {
                dispatcher.Invoke(new Action<Exception>(HandleErrorAddBatchOfProjectNDSCDs),
                    System.Windows.Threading.DispatcherPriority.Normal, new object[] { e });
                return;
            }

            // Here, the side effect is simply that listed items might be incomplete.
        }

        /// <summary>
        /// Returns the existing item with the flag true when an equivalent model is already listed.
        /// Otherwise it adds a new item and returns it with the flag false, so equivalent models
        /// are never listed twice. isLowPriority reaches only newly created items. Marshalled calls
        /// are run synchronously on the dispatcher and their result is cast back.
        /// </summary>
        private Tuple<NDDataSourceConnectionItemViewModel, bool> AddNDSourceConnectionItem(NDDataSourceConnectionModel dscm,
            bool isLowPriority = false)
        {
            var dispatcher = System.Windows.Application.Current.Dispatcher;
            if (!FrameworkApplication.TestMode &&
                dispatcher != null &&
                !dispatcher.CheckAccess())
            {
                return dispatcher.Invoke(new Func<NDDataSourceConnectionModel, bool, Tuple<NDDataSourceConnectionItemViewModel, bool>>(AddNDSourceConnectionItem),
                    System.Windows.Threading.DispatcherPriority.Normal, new object[] { dscm, isLowPriority }) as Tuple<NDDataSourceConnectionItemViewModel, bool>;
            }

            //This operation could be associated with a background tread, such that it should default to relatively safe or low priority matches
            bool doesMatch = false;
            NDDataSourceConnectionItemViewModel newOrMatchingviewModel = null;
            lock (_ndSourceConnectionItemsLock)
            {

                // Create/Query/Cache a NDDataSourceConnectionItemViewModel for use elewhere.
                {
                    // The lookup and the add happen under one lock, so two callers cannot both
                    // miss and add the same equivalent model.
                    newOrMatchingviewModel =
                        _ndSourceConnectionItems.
                            FirstOrDefault(
                                (i) =>
                                    i.Model.IsEquivalent(dscm));
                    doesMatch = null != newOrMatchingviewModel;
                    if (!doesMatch)
                    {
                        newOrMatchingviewModel = new NDDataSourceConnectionItemViewModel(dscm, isLowPriority);
                        _ndSourceConnectionItems.Add(newOrMatchingviewModel);
                    }
                }
            }

            // Return both object and flag for use elsewhere for one-time operations associeted with adds to caller collections, e.g. "first in" semantics.
            return new Tuple<NDDataSourceConnectionItemViewModel, bool>(newOrMatchingviewModel, doesMatch);
        }

        /// <summary>
        /// Because this is async void, exceptions from the awaited calls are not returned to the
        /// command that invoked it. The search is cancelled first so the loop in
        /// AddProjectItemsAsync stops adding batches. IsHidden is set whether or not the user picks
        /// anything.
        /// </summary>
        internal async void BrowseNetworkDatasetInternal()
        {
            //Now show dialog
            this.CancelBackgroundSearch();
            // A cancelled browse returns null, which the null-conditional turns into a null
            // itemInfoValue. The method then ends after setting IsHidden.
            ItemInfoValue? itemInfoValue = ((IItemInternal)this.ShowBrowseDialog())?.ItemInfoValue;
            IsHidden = true;
            if (itemInfoValue != null)
            {
                ItemInfoValue networkDatasetPath = itemInfoValue.Value;
                string catalogPath = networkDatasetPath.catalogPath;
                // Connection String
                string dataConnectionXML =
                    await NDDataSourceConnectionsManager.GetDataConnectionFromItemInfoValueAsync(
                        networkDatasetPath);
                // Using both the same paramsters as a catalog addition, for now
                NDDataSourceConnectionData? ndscd =
                    await QueuedTask.Run(() =>
                    {
                        // Resolves the single pair with the same native call the background
                        // batches use. Only the first result is kept, or null when none comes
                        // back.
                        string[] dataConnectionXMLs = new string[] { dataConnectionXML };
                        string[] catalogPaths = new string[] { catalogPath };
                        NDDataSourceConnectionData[] auxNDSCDs =
                            NetworkAnalysisTransportationModule.Current.NativeService.
                                GetAuxiliaryNDDataSourceConnectionDatas(
                                    dataConnectionXMLs,
                                    catalogPaths).Select(i => NAStructFactory.NDDataSourceConnectionDataFactory(i)).ToArray();
                        NDDataSourceConnectionData? auxNDSCD = null;
                        if (auxNDSCDs.Any())
                        {
                            auxNDSCD = auxNDSCDs.First();
                        }
                        return auxNDSCD;
                    });

                if (!ndscd.HasValue)
                {
                    return;
                }

                // AddProjectItemsAsync created/cached *Models, which can be added and wrapped as Items again, now. 
                NDDataSourceConnectionData ndscdOK = ndscd.Value;
                // Only data source types other than None and Other are added. For those two types
                // the method returns and leaves DialogResult unchanged.
                NDDataSourceType ndscdType = (NDDataSourceType)ndscdOK.DataSourceType;
                if (NDDataSourceType.None == ndscdType ||
                    NDDataSourceType.Other == ndscdType)
                {
                    // Not adding one that is not a known valid data source type.
                    return;
                }

                var dscm = new NDDataSourceConnectionModel(this.ProjectID, this.MapID, ndscdOK);
                // Uses the same de-duplicating add, so picking a dataset that is already listed
                // selects that entry instead of adding a copy. The dialog result is true only when
                // the chosen item has a non-blank Url.
                Tuple<NDDataSourceConnectionItemViewModel, bool> pair =
                    AddNDSourceConnectionItem(dscm);
                NDDataSourceConnectionItemViewModel newOrMatchingviewModel = pair.Item1;
                ActiveNDSourceConnectionItem = newOrMatchingviewModel;
                DialogResult = !string.IsNullOrWhiteSpace(
                    newOrMatchingviewModel?.Url);
            }
        }

        /// <summary>
        /// Opens a single-select browse using the network dataset filter by default. It returns
        /// null unless the dialog reported true, and otherwise returns the first selected item,
        /// which may itself be null.
        /// </summary>
        internal ArcGIS.Desktop.Core.Item ShowBrowseDialog(string filterName = "esri_browseDialogFilters_geodatabaseItems_networkDataset")
        {
            var environment = new BrowseEnvironment(filterName)
            {
                IsMultipleSelect = false,
            };
            bool? isOK = BrowseDialog.ShowDialog(environment);
            if (!isOK.HasValue || (isOK.HasValue && (isOK == false)))
            {
                return null;
            }

            return environment.SelectedItems.FirstOrDefault();
        }
    }
}
