/*
 * Fills a shared list with one FeatureServiceReplicaViewModel card per feature service replica of
 * a project item, then filters and sorts those cards through the ReplicaList view. LoadReplicas
 * clears the list, awaits the replica property set and builds the cards. It then calls
 * SortReplicas, which maps a localized label to the private sort enum and calls UpdateReplicaSort
 * to rebuild the view's SortDescriptions. UpdateReplicaFilter installs a predicate that reads the
 * base search text. The sort state in _currentSort and the descending flag carries over between
 * calls.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Catalog.DistributedGeodatabase.ManageReplicas.FeatureService
{
    /// <summary>
    /// ReplicasViewModel that handles Feature Service replicas.
    /// </summary>
    public class FeatureServiceReplicasViewModel : ReplicasViewModel
    {
        /// <summary>
        /// SortReplicas compares against this value to decide whether to flip the direction or
        /// start a fresh descending sort, so the initial byDate affects the first call.
        /// </summary>
        FeatureServiceReplica_SortType _currentSort = FeatureServiceReplica_SortType.byDate;

        public FeatureServiceReplicasViewModel()
        {
        }

        #region ReplicasViewModel Overrides

        /// <summary>
        /// Load replicas for the current project item.
        /// </summary>
        public async override Task LoadReplicas(Item projectItem)
        {
            // IsPaneBusy and IsInitialized bracket the async load, and IsInitialized becomes true
            // only once the cards are built and sorted.
            this.IsPaneBusy = true;
            this.IsInitialized = false;
            // The same collection instance is created once and then cleared and reused on every
            // later load.
            if (_replicaList == null)
            {
                _replicaList = new ObservableCollection<ReplicaViewModel>();
            }
            else
            {
                _replicaList.Clear();
            }

            // The count is raised right after clearing, so the displayed count matches the empty
            // list while the await runs.
            NotifyPropertyChanged("ReplicaCountDisplayString");

            INativePropertySet nativePropertySet = await ExternalDependencyModel.GetFeatureServiceReplicasFromItemInfoAsync(projectItem);
            // When no property set comes back, the load ends with an empty list, only the busy
            // flag is cleared, and IsInitialized stays false.
            if (nativePropertySet == null)
            {
                this.IsPaneBusy = false;
                return;
            }
          
            // Entry i gives a row name, used as the card name, and a value cast to
            // INativePropertySet; a value of any other type becomes null, and the card's own
            // property population then returns without setting anything.
            for (int i = 0; i < nativePropertySet.Count(); i++)
            {
                string rowName;
                object replicaProperties;
                nativePropertySet.GetKeyValue(i, out rowName, out replicaProperties);

                var replicaViewModel = new FeatureServiceReplicaViewModel(projectItem, rowName, _areCardsExpanded, replicaProperties as INativePropertySet);
                replicaViewModel.PropertyChanged += Replica_PropertyChanged;
                _replicaList.Add(replicaViewModel);
            }

            // The flag is reset to false before sorting by service URL. If that sort is already
            // current, the toggle in SortReplicas flips the flag to descending, and a different
            // current sort sets descending directly, so a load ends with a descending service-name
            // sort either way.
            IsCurrentOrderDescending = false;
            SortReplicas(LocalResources.DistributedGeodatabase.ByServiceURL);

            // These notifications go out only after the list is rebuilt and sorted, so bindings
            // refresh once against the final state.
            NotifyPropertyChanged("ExpandCollapseText");
            NotifyPropertyChanged("ExpandCollapseImage");
            NotifyPropertyChanged("ReplicaList");
            NotifyPropertyChanged("ReplicaCountDisplayString");
            NotifyPropertyChanged("CanExpandCollapseCards");

            this.IsPaneBusy = false;
            this.IsInitialized = true;
        }

        /// <summary>
        /// Updates replica list to only show replicas based on filter.
        /// </summary>
        protected override void UpdateReplicaFilter()
        {
            // ReplicaList can be null before any load, and filtering is then skipped.
            if (this.ReplicaList == null)
                return;
            try
            {
                // The predicate hides any item that is not a feature service replica. An empty
                // search shows all cards; otherwise it does a lower-cased substring match on Name,
                // Owner, ServiceUrl or Version, so "Srv" matches a ServiceUrl containing "srv".
                this.ReplicaList.Filter = obj =>
                {
                    FeatureServiceReplicaViewModel featureReplica = obj as FeatureServiceReplicaViewModel;
                    if (featureReplica == null) return false;

                    if (!string.IsNullOrEmpty(_replicaSearchText))
                    {
                        string replicaSearchTextLower = _replicaSearchText.ToLower();
                        if (featureReplica.Name.ToLower().Contains(replicaSearchTextLower) ||
                            featureReplica.Owner.ToLower().Contains(replicaSearchTextLower) ||
                            featureReplica.ServiceUrl.ToLower().Contains(replicaSearchTextLower) ||
                            featureReplica.Version.ToLower().Contains(replicaSearchTextLower))
                        {
                            return true;
                        }
                        return false;
                    }
                    return true;
                };
            }
            catch
            {
            }

            // The filter changes how many cards are visible, so the count text is raised again.
            NotifyPropertyChanged("ReplicaCountDisplayString");
        }

        /// <summary>
        /// Updates replica list to be sorted based on sort order.
        /// </summary>
        protected override void UpdateReplicaSort()
        {
            if (this.ReplicaList == null)
                return;

            try
            {
                // Clearing first keeps only one sort active. Only the primary key follows the
                // chosen direction. The text-based sorts add DateCreated descending as a
                // tie-breaker, while the date sorts use a single key.
                this.ReplicaList.SortDescriptions.Clear();
                switch (_currentSort)
                {
                    case FeatureServiceReplica_SortType.byDate:
                        this.ReplicaList.SortDescriptions.Add(new SortDescription("DateCreated", _isCurrentOrderDescending ? ListSortDirection.Descending : ListSortDirection.Ascending));
                        break;
                    case FeatureServiceReplica_SortType.byName:
                        this.ReplicaList.SortDescriptions.Add(new SortDescription("Name", _isCurrentOrderDescending ? ListSortDirection.Descending : ListSortDirection.Ascending));
                        this.ReplicaList.SortDescriptions.Add(new SortDescription("DateCreated", ListSortDirection.Descending));
                        break;
                    case FeatureServiceReplica_SortType.byOwner:
                        this.ReplicaList.SortDescriptions.Add(new SortDescription("Owner", _isCurrentOrderDescending ? ListSortDirection.Descending : ListSortDirection.Ascending));
                        this.ReplicaList.SortDescriptions.Add(new SortDescription("DateCreated", ListSortDirection.Descending));
                        break;
                    case FeatureServiceReplica_SortType.byLastSyncDate:
                        this.ReplicaList.SortDescriptions.Add(new SortDescription("LastSyncDate", _isCurrentOrderDescending ? ListSortDirection.Descending : ListSortDirection.Ascending));
                        break;
                    case FeatureServiceReplica_SortType.byServiceName:
                        this.ReplicaList.SortDescriptions.Add(new SortDescription("ServiceName", _isCurrentOrderDescending ? ListSortDirection.Descending : ListSortDirection.Ascending));
                        this.ReplicaList.SortDescriptions.Add(new SortDescription("DateCreated", ListSortDirection.Descending));
                        break;
                    case FeatureServiceReplica_SortType.byReplicaId:
                        this.ReplicaList.SortDescriptions.Add(new SortDescription("ReplicaId", _isCurrentOrderDescending ? ListSortDirection.Descending : ListSortDirection.Ascending));
                        this.ReplicaList.SortDescriptions.Add(new SortDescription("DateCreated", ListSortDirection.Descending));
                        break;
                    case FeatureServiceReplica_SortType.byVersion:
                        this.ReplicaList.SortDescriptions.Add(new SortDescription("Version", _isCurrentOrderDescending ? ListSortDirection.Descending : ListSortDirection.Ascending));
                        this.ReplicaList.SortDescriptions.Add(new SortDescription("DateCreated", ListSortDirection.Descending));
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Whenever we change our current sort order we need to apply it to our replica list.
        /// </summary>
        /// <param name="sortType">New sort order.</param>
        public override void SortReplicas(string sortType)
        {
            // Each known label maps to one enum value; a null or unrecognized label leaves
            // selectedSort null.
            FeatureServiceReplica_SortType? selectedSort = null;

            if (sortType != null)
            {
                if (sortType.Equals(LocalResources.DistributedGeodatabase.ByDate))
                {
                    selectedSort = FeatureServiceReplica_SortType.byDate;
                }
                if (sortType.Equals(LocalResources.DistributedGeodatabase.ByName))
                {
                    selectedSort = FeatureServiceReplica_SortType.byName;
                }
                if (sortType.Equals(LocalResources.DistributedGeodatabase.ByOwner))
                {
                    selectedSort = FeatureServiceReplica_SortType.byOwner;
                }
                if (sortType.Equals(LocalResources.DistributedGeodatabase.ByLastSyncDate))
                {
                    selectedSort = FeatureServiceReplica_SortType.byLastSyncDate;
                }
                if (sortType.Equals(LocalResources.DistributedGeodatabase.ByReplicaID))
                {
                    selectedSort = FeatureServiceReplica_SortType.byReplicaId;
                }
                if (sortType.Equals(LocalResources.DistributedGeodatabase.ByServiceURL))
                {
                    selectedSort = FeatureServiceReplica_SortType.byServiceName;
                }
                if (sortType.Equals(LocalResources.DistributedGeodatabase.ByVersion))
                {
                    selectedSort = FeatureServiceReplica_SortType.byVersion;
                }
            }

            // IsSortSet and CurrentSortString are updated even for an unrecognized label, and the
            // method then returns without changing the view's sort.
            IsSortSet = selectedSort.HasValue;

            CurrentSortString = sortType;

            if (!selectedSort.HasValue)
                return;

            // Picking the same sort again reverses the direction, while a new sort starts
            // descending; choosing By Name twice gives descending, then ascending.
            if (_currentSort == selectedSort)
            {
                IsCurrentOrderDescending = !_isCurrentOrderDescending;
            }
            else
            {
                IsCurrentOrderDescending = true;
            }

            // The stored sort is replaced only after the comparison above, which needs the
            // previous value.
            _currentSort = selectedSort.Value;

            UpdateReplicaSort();
        }

        #endregion

        /// <summary>
        /// Sort types organized in the same order as drop down in replicas tab.
        /// </summary>
        enum FeatureServiceReplica_SortType
        {
            /// <summary>
            /// These values are only compared and switched on here and never converted to numbers,
            /// so their order has no effect on the logic in this file.
            /// </summary>
            byName,
            byOwner,
            byDate,
            byLastSyncDate,
            byReplicaId,
            byServiceName,
            byVersion
        }
    }
}
