/*
 * Two view models for browsing the replicas of a geodatabase project item. The list view model
 * awaits a property set of replicas, wraps each entry in a per-replica view model, and then shapes
 * the ReplicaList view through a filter predicate and sort descriptions. The per-replica view
 * model reads optional keys from its own nested property set and maps numeric codes to enum values
 * and display strings. IsPaneBusy and IsInitialized bracket each load, and SortReplicas must
 * update _currentSort before UpdateReplicaSort rebuilds the sort descriptions.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Catalog.DistributedGeodatabase.ManageReplicas.Geodatabase {
    public class GeodatabaseReplicasViewModel : ReplicasViewModel {
        /// <summary>
        /// SortReplicas maps localized sort labels to these values, and UpdateReplicaSort turns
        /// each value into sort descriptions.
        /// </summary>
        private enum Replica_SortType {
            byName, byDate, byOwner, byRole, byVersion
        }
        /// <summary>
        /// Starts at byDate, so the first ByDate choice counts as a repeat and flips the current
        /// direction instead of forcing descending.
        /// </summary>
        private Replica_SortType _currentSort = Replica_SortType.byDate;
        public GeodatabaseReplicasViewModel() {
        }
        /// <summary>
        /// Every return path sets IsPaneBusy back to false and IsInitialized to true, so the pane
        /// leaves its busy state after an empty result, a branch workspace, or a full load.
        /// </summary>
        public override async System.Threading.Tasks.Task LoadReplicas(ArcGIS.Desktop.Core.Item projectItem) {
            IsPaneBusy = true;
            IsInitialized = false;
            // A reload empties the existing collection object instead of creating a new one.
            if (_replicaList == null) {
                _replicaList = new ObservableCollection<ReplicaViewModel>();
            } else {
                _replicaList.Clear();
            }
            // Raised before the await so the count shown reflects the emptied list while the
            // replicas load.
            NotifyPropertyChanged("ReplicaCountDisplayString");
            DesktopService.INativePropertySet replicas = await ExternalDependencyModel.GetGeodatabaseReplicasFromItemInfoAsync(projectItem);
            // When no property set comes back, loading ends with the list left empty.
            if (replicas == null) {
                IsPaneBusy = false;
                IsInitialized = true;
                return;
            }
            // The presence of this key alone marks a branch-versioned connection, and no replicas
            // are added, so the list stays empty.
            if (replicas.ContainsKey("IS_BRANCH_WORKSPACE")) {
                IsBranchVersionedWorkspaceConnection = true;
                IsPaneBusy = false;
                IsInitialized = true;
                return;
            }
            IsBranchVersionedWorkspaceConnection = false;
            // Each entry's key is the replica name and its value is that replica's nested property
            // set. If the value is not a property set, the cast yields null and the derived
            // populate step returns without setting anything.
            for (int i = 0; i < replicas.Count(); i++) {
                string replicaName;
                object replicaValue;
                replicas.GetKeyValue(i, out replicaName, out replicaValue);
                GeodatabaseReplicaViewModel replica = new GeodatabaseReplicaViewModel(projectItem, replicaName, _areCardsExpanded, replicaValue as DesktopService.INativePropertySet);
                // Subscribing here lets changes on a single card reach this list view model.
                replica.PropertyChanged += Replica_PropertyChanged;
                _replicaList.Add(replica);
            }
            // These notifications are raised once after the loop, not once per added replica.
            NotifyPropertyChanged("ExpandCollapseText");
            NotifyPropertyChanged("ExpandCollapseImage");
            NotifyPropertyChanged("ReplicaList");
            NotifyPropertyChanged("ReplicaCountDisplayString");
            NotifyPropertyChanged("CanExpandCollapseCards");
            IsPaneBusy = false;
            IsInitialized = true;
        }
        /// <summary>
        /// Installs one predicate that combines the access-type filter with the search text. Items
        /// that are not GeodatabaseReplicaViewModel are always hidden. A filter value not listed in
        /// the switch applies no type check. For example, with oneWay and search "ab", a
        /// one-way-using-archiving replica owned by "ABC" is shown.
        /// </summary>
        protected override void UpdateReplicaFilter() {
            if (ReplicaList == null) {
                return;
            }
            try {
                // Only the assignment sits inside the try, so exceptions raised while setting the
                // filter are discarded and the count notification below still runs.
                ReplicaList.Filter = obj => {
                    GeodatabaseReplicaViewModel replica = obj as GeodatabaseReplicaViewModel;
                    if (replica == null) {
                        return false;
                    }
                    switch (_currentFilter) {
                        case Replica_FilterType.checkOut:
                            if (replica.ReplicaType != DesktopService.esriReplicaAccessType.esriReplicaCheckOut) {
                                return false;
                            }
                            break;
                        case Replica_FilterType.oneWay:
                            // The one-way filter counts all three one-way access types, including
                            // child-to-parent and archiving-based replicas.
                            if (replica.ReplicaType != DesktopService.esriReplicaAccessType.esriReplicaOneWay
                                && replica.ReplicaType != DesktopService.esriReplicaAccessType.esriReplicaOneWayChildToParent
                                && replica.ReplicaType != DesktopService.esriReplicaAccessType.esriReplicaOneWayUsingArchiving) {
                                return false;
                            }
                            break;
                        case Replica_FilterType.twoWay:
                            if (replica.ReplicaType != DesktopService.esriReplicaAccessType.esriReplicaTwoWay) {
                                return false;
                            }
                            break;
                    }
                    // A null or empty search string shows every replica that passed the type
                    // check.
                    if (!string.IsNullOrEmpty(_replicaSearchText)) {
                        // Both sides are lowered, so the match ignores case. A replica matches
                        // when any of name, owner or version contains the text.
                        string searchText = _replicaSearchText.ToLower();
                        return replica.Name.ToLower().Contains(searchText)
                            || replica.Owner.ToLower().Contains(searchText)
                            || replica.Version.ToLower().Contains(searchText);
                    }
                    return true;
                };
            } catch {
            }
            // The visible count depends on the filter, so the count string is refreshed after each
            // filter change.
            NotifyPropertyChanged("ReplicaCountDisplayString");
        }
        /// <summary>
        /// Clears and rebuilds the sort descriptions on each call. Sorting by date uses DateCreated
        /// alone in the chosen direction. Any other key becomes the primary sort, with DateCreated
        /// descending as the tie-breaker. For example, byOwner ascending lists owners A to Z, and
        /// replicas sharing an owner appear newest first.
        /// </summary>
        protected override void UpdateReplicaSort() {
            if (ReplicaList == null) {
                return;
            }
            try {
                ReplicaList.SortDescriptions.Clear();
                ListSortDirection direction = _isCurrentOrderDescending ? ListSortDirection.Descending : ListSortDirection.Ascending;
                string sortProperty = null;
                switch (_currentSort) {
                    case Replica_SortType.byDate:
                        ReplicaList.SortDescriptions.Add(new SortDescription("DateCreated", direction));
                        break;
                    case Replica_SortType.byName:
                        sortProperty = "Name";
                        break;
                    case Replica_SortType.byOwner:
                        sortProperty = "Owner";
                        break;
                    case Replica_SortType.byRole:
                        sortProperty = "RoleDisplay";
                        break;
                    case Replica_SortType.byVersion:
                        sortProperty = "Version";
                        break;
                }
                if (sortProperty != null) {
                    ReplicaList.SortDescriptions.Add(new SortDescription(sortProperty, direction));
                    ReplicaList.SortDescriptions.Add(new SortDescription("DateCreated", ListSortDirection.Descending));
                }
            } catch {
            }
        }
        /// <summary>
        /// Matches the label against localized resource strings using exact, case-sensitive Equals.
        /// A repeated key flips the direction, and a new key starts descending. For example,
        /// choosing ByName twice from another sort gives descending and then ascending.
        /// </summary>
        public override void SortReplicas(string sortType) {
            Replica_SortType? newSort = null;
            if (sortType != null) {
                if (sortType.Equals(LocalResources.DistributedGeodatabase.ByDate)) {
                    newSort = Replica_SortType.byDate;
                }
                if (sortType.Equals(LocalResources.DistributedGeodatabase.ByName)) {
                    newSort = Replica_SortType.byName;
                }
                if (sortType.Equals(LocalResources.DistributedGeodatabase.ByOwner)) {
                    newSort = Replica_SortType.byOwner;
                }
                if (sortType.Equals(LocalResources.DistributedGeodatabase.ByRole)) {
                    newSort = Replica_SortType.byRole;
                }
                if (sortType.Equals(LocalResources.DistributedGeodatabase.ByVersion)) {
                    newSort = Replica_SortType.byVersion;
                }
            }
            // These are set before the early return, so a null or unknown label clears IsSortSet
            // and still stores the label, while leaving the current sort untouched.
            IsSortSet = newSort.HasValue;
            CurrentSortString = sortType;
            if (!newSort.HasValue) {
                return;
            }
            // This compares against the previous sort key, which is why _currentSort is assigned
            // only afterwards.
            if (_currentSort == newSort) {
                IsCurrentOrderDescending = !_isCurrentOrderDescending;
            } else {
                IsCurrentOrderDescending = true;
            }
            _currentSort = newSort.Value;
            UpdateReplicaSort();
        }
    }
}

namespace ArcGIS.Desktop.Internal.Catalog.DistributedGeodatabase.ManageReplicas.Geodatabase {
    /// <summary>
    /// Holds one replica's role, status, conflict flag, model type and receiving version, all
    /// filled from its property set.
    /// </summary>
    internal class GeodatabaseReplicaViewModel : ReplicaViewModel {
        private DesktopService.esriReplicaType _role = DesktopService.esriReplicaType.esriReplicaRoleUnknown;
        public DesktopService.esriReplicaType Role {
            get { return _role; }
            set {
                // RoleDisplay is derived from _role, so it is notified only when SetProperty
                // reports that the role changed.
                if (SetProperty(ref _role, value, "Role")) {
                    NotifyPropertyChanged("RoleDisplay");
                }
            }
        }
        /// <summary>
        /// Child and second-generation derived roles both show as Child, and parent and partial
        /// parent show as Parent. Any other role, including the unknown default, shows an empty
        /// string.
        /// </summary>
        public string RoleDisplay {
            get {
                switch (_role) {
                    case DesktopService.esriReplicaType.esriReplicaRoleChild:
                    case DesktopService.esriReplicaType.esriReplicaRoleDerived_2ndGen:
                        return LocalResources.DistributedGeodatabase.Child;
                    case DesktopService.esriReplicaType.esriReplicaRoleParent:
                    case DesktopService.esriReplicaType.esriReplicaRoleParent_Partial:
                        return LocalResources.DistributedGeodatabase.Parent;
                    default:
                        return string.Empty;
                }
            }
        }
        /// <summary>
        /// Starts as data receiver until a STATUS key arrives. SetState maps unrecognized codes to
        /// esriReplicaOK, which StatusDisplay shows as an empty string.
        /// </summary>
        private ArcGIS.Core.Internal.CIM.esriReplicaState _status = ArcGIS.Core.Internal.CIM.esriReplicaState.esriReplicaDataReceiver;
        public ArcGIS.Core.Internal.CIM.esriReplicaState Status {
            get { return _status; }
            set {
                if (SetProperty(ref _status, value, "Status")) {
                    NotifyPropertyChanged("StatusDisplay");
                }
            }
        }
        public string StatusDisplay {
            get {
                switch (_status) {
                    // Both receiver states, plain and GP-task based, share one display label.
                    case ArcGIS.Core.Internal.CIM.esriReplicaState.esriReplicaDataSender:
                        return LocalResources.DistributedGeodatabase.DataSender;
                    case ArcGIS.Core.Internal.CIM.esriReplicaState.esriReplicaDataReceiver:
                    case ArcGIS.Core.Internal.CIM.esriReplicaState.esriReplicaDataReceiverUsingGPTasks:
                        return LocalResources.DistributedGeodatabase.DataReceiver;
                    default:
                        return string.Empty;
                }
            }
        }
        private bool _hasConflict;
        public bool HasConflict {
            get { return _hasConflict; }
            set { SetProperty(ref _hasConflict, value, "HasConflict"); }
        }
        /// <summary>
        /// Starts as an empty string so bindings see a non-null name before any RECEIVING_VERSION
        /// key is read.
        /// </summary>
        private string _receivingVersionName = "";
        public string ReceivingVersionName {
            get { return _receivingVersionName; }
            set { SetProperty(ref _receivingVersionName, value, "ReceivingVersionName"); }
        }
        private ArcGIS.Core.Internal.CIM.esriReplicaModelType _modelType;
        public ArcGIS.Core.Internal.CIM.esriReplicaModelType ModelType {
            get {
                return _modelType;
            }
            set {
                SetProperty(ref _modelType, value, "ModelType");
            }
        }
        /// <summary>
        /// Hands the arguments to the base constructor, then reads the geodatabase-specific keys
        /// from the same property set.
        /// </summary>
        public GeodatabaseReplicaViewModel(ArcGIS.Desktop.Core.Item parentItemInfo, string name, bool isCardExpanded, DesktopService.INativePropertySet replicaProperties, IReplicaDependencyModel externalDependencyModel = null) : base(parentItemInfo, name, isCardExpanded, replicaProperties, externalDependencyModel) {
            PopulatePropertiesFromPropertySet(replicaProperties);
        }
        /// <summary>
        /// Each key is optional, and a missing key leaves the current value unchanged. Values go
        /// through Convert, so numeric or boolean content of another type is coerced. The base
        /// populate step runs after these fields are set.
        /// </summary>
        public override void PopulatePropertiesFromPropertySet(DesktopService.INativePropertySet replicaProperties) {
            if (replicaProperties == null) {
                return;
            }
            if (replicaProperties.ContainsKey("ROLE")) {
                // The integer is cast straight to the enum with no range mapping, unlike STATUS
                // and MODEL_TYPE, which go through switch statements.
                Role = (DesktopService.esriReplicaType)Convert.ToInt32(replicaProperties.GetValue("ROLE"));
            }
            if (replicaProperties.ContainsKey("STATUS")) {
                SetState(Convert.ToInt32(replicaProperties.GetValue("STATUS")));
            }
            if (replicaProperties.ContainsKey("HAS_CONFLICT")) {
                HasConflict = Convert.ToBoolean(replicaProperties.GetValue("HAS_CONFLICT"));
            }
            if (replicaProperties.ContainsKey("IS_USE_ARCHIVING")) {
                IsUseArchiving = Convert.ToBoolean(replicaProperties.GetValue("IS_USE_ARCHIVING"));
            }
            if (replicaProperties.ContainsKey("MODEL_TYPE")) {
                SetModel(Convert.ToInt32(replicaProperties.GetValue("MODEL_TYPE")));
            }
            if (replicaProperties.ContainsKey("RECEIVING_VERSION")) {
                ReceivingVersionName = Convert.ToString(replicaProperties.GetValue("RECEIVING_VERSION"));
            }
            base.PopulatePropertiesFromPropertySet(replicaProperties);
        }
        /// <summary>
        /// Maps the numeric model code: 1 gives TwoWay, and 2 or any other value, for example 3,
        /// gives OneWayFromChild.
        /// </summary>
        private void SetModel(int esriReplicaModelTypeAO) {
            ArcGIS.Core.Internal.CIM.esriReplicaModelType modelType = ArcGIS.Core.Internal.CIM.esriReplicaModelType.OneWayFromChild;
            switch (esriReplicaModelTypeAO) {
                case 1:
                    modelType = ArcGIS.Core.Internal.CIM.esriReplicaModelType.TwoWay;
                    break;

                case 2:
                default:
                    modelType = ArcGIS.Core.Internal.CIM.esriReplicaModelType.OneWayFromChild;
                    break;
            }
            ModelType = modelType;
        }
        /// <summary>
        /// Maps the numeric state code: 1 is sender, 2 is receiver, and 4 is receiver using GP
        /// tasks. Any other code, for example 0 or 3, becomes esriReplicaOK.
        /// </summary>
        private void SetState(int esriReplicaStateAO) {
            ArcGIS.Core.Internal.CIM.esriReplicaState status;
            switch (esriReplicaStateAO) {
                case 1:
                    status = ArcGIS.Core.Internal.CIM.esriReplicaState.esriReplicaDataSender;
                    break;
                case 2:
                    status = ArcGIS.Core.Internal.CIM.esriReplicaState.esriReplicaDataReceiver;
                    break;
                case 4:
                    status = ArcGIS.Core.Internal.CIM.esriReplicaState.esriReplicaDataReceiverUsingGPTasks;
                    break;
                default:
                    status = ArcGIS.Core.Internal.CIM.esriReplicaState.esriReplicaOK;
                    break;
            }
            Status = status;
        }
        protected override void OpenPropertiesPage() {
            // Publishes whether this replica is a check-out replica under this key before the
            // sheet opens, so the sheet can read the value while it is shown.
            _externalDependencyModel.FrameworkApplicationSet(Convert.ToBoolean(ReplicaType == DesktopService.esriReplicaAccessType.esriReplicaCheckOut), "esri_replica_SelectedIsCheckout");
            // The sheet receives this view model as its only data object, and its title puts the
            // resource label and the replica name on two lines.
            if (ArcGIS.Desktop.Framework.PropertySheet.ShowDialog("esri_catalog_GeodatabaseReplicaPropertySheet", string.Format("{0}\n{1}", LocalResources.DistributedGeodatabase.ReplicaProperties, Name), string.Empty, new object[1]
            {
                this
            }) == true) {
                // The refresh runs only when the dialog returns true, so a cancelled or null
                // result leaves the card as it was.
                RefreshReplicaCommand.Execute(null);
            }
        }
    }
}
