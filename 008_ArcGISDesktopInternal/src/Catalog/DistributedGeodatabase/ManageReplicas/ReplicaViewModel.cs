using System;
using System.Windows.Input;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Catalog.DistributedGeodatabase.ManageReplicas
{
    /// <summary>
    /// One replica card of the manage replicas pane, read from the replica's property set; the geodatabase and
    /// feature service replicas add their own properties. The card's commands run through the replica dependency model.
    /// </summary>
    public abstract class ReplicaViewModel : PropertyChangedBase
    {
        // The property set keys of the common replica properties.
        private const string GuidKey = "GUID";
        private const string OwnerKey = "OWNER";
        private const string VersionKey = "VERSION";
        private const string DateCreatedKey = "CREATION_DATE";
        private const string AccessTypeKey = "ACCESS_TYPE";

        protected string _guid = string.Empty;
        protected IReplicaDependencyModel _externalDependencyModel;

        private RelayCommand _refreshReplicaCommand;
        private RelayCommand _propertiesCommand;
        private RelayCommand _unregisterReplicaCommand;

        protected ReplicaViewModel(Item parentItemInfo, string name, bool isCardExpanded, INativePropertySet replicaProperties, IReplicaDependencyModel externalDependencyModel = null)
        {
            ParentItemInfo = parentItemInfo;
            _name = name;
            _isCardExpanded = isCardExpanded;
            _externalDependencyModel = externalDependencyModel ?? new ReplicaExternalDependencyModel();
        }

        public Item ParentItemInfo { get; }

        private string _name;
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        /// <summary>The replica's GUID string, by which every replica operation names it.</summary>
        public string Guid
        {
            get { return _guid; }
            set { SetProperty(ref _guid, value); }
        }

        private string _owner = string.Empty;
        public string Owner
        {
            get { return _owner; }
            set { SetProperty(ref _owner, value); }
        }

        private string _version = string.Empty;
        public string Version
        {
            get { return _version; }
            set { SetProperty(ref _version, value); }
        }

        private DateTime _dateCreated;
        /// <summary>The creation date; the pane sorts its cards by it.</summary>
        public DateTime DateCreated
        {
            get { return _dateCreated; }
            set
            {
                if (SetProperty(ref _dateCreated, value))
                    NotifyPropertyChanged(nameof(DateCreatedDisplay));
            }
        }

        public string DateCreatedDisplay
        {
            get { return _dateCreated.ToString(); }
        }

        private esriReplicaAccessType _replicaType = esriReplicaAccessType.esriReplicaAccessNone;
        public esriReplicaAccessType ReplicaType
        {
            get { return _replicaType; }
            set { SetProperty(ref _replicaType, value); }
        }

        private bool _isUseArchiving;
        public bool IsUseArchiving
        {
            get { return _isUseArchiving; }
            set { SetProperty(ref _isUseArchiving, value); }
        }

        private bool _isCardExpanded;
        public bool IsCardExpanded
        {
            get { return _isCardExpanded; }
            set { SetProperty(ref _isCardExpanded, value); }
        }

        private string _nameBeforeRename;
        private bool _isRenaming;
        /// <summary>While set, the card's name box edits the name; the name it had is kept to cancel with.</summary>
        public bool IsRenaming
        {
            get { return _isRenaming; }
            set
            {
                if (value && !_isRenaming)
                    _nameBeforeRename = _name;
                SetProperty(ref _isRenaming, value);
            }
        }

        private RelayCommand _renameReplicaCommand;
        /// <summary>
        /// Ends a rename: with true as its parameter it cancels and restores the name; else it renames the replica
        /// to the edited name, and restores the name when the rename fails.
        /// </summary>
        public ICommand RenameReplicaCommand
        {
            get
            {
                return _renameReplicaCommand ??= new RelayCommand(async (object cancel) =>
                {
                    IsRenaming = false;
                    if (cancel is true || string.IsNullOrWhiteSpace(Name) || Name == _nameBeforeRename)
                    {
                        Name = _nameBeforeRename ?? Name;
                        return;
                    }
                    if (!await _externalDependencyModel.RenameReplicaFromItemInfoAsync(ParentItemInfo, Guid, Name))
                        Name = _nameBeforeRename;
                }, (object _) => true);
            }
        }

        /// <summary>Reads the replica again and takes its new properties.</summary>
        public ICommand RefreshReplicaCommand
        {
            get { return _refreshReplicaCommand ??= new RelayCommand(async () => PopulatePropertiesFromPropertySet(await _externalDependencyModel.RefreshReplicaFromItemInfoAsync(ParentItemInfo, Guid)), () => true); }
        }

        public ICommand PropertiesCommand
        {
            get { return _propertiesCommand ??= new RelayCommand(() => OpenPropertiesPage(), () => true); }
        }

        /// <summary>Unregisters the replica; on success the pane removes the card ("ReplicaUnregistered").</summary>
        public ICommand UnregisterReplicaCommand
        {
            get
            {
                return _unregisterReplicaCommand ??= new RelayCommand(async () =>
                {
                    if (await _externalDependencyModel.UnregisterReplicaFromItemInfoAsync(ParentItemInfo, Guid))
                        NotifyPropertyChanged("ReplicaUnregistered");
                }, () => true);
            }
        }

        /// <summary>
        /// Takes the common properties that the set holds; a missing key leaves its property as it is.
        /// </summary>
        public virtual void PopulatePropertiesFromPropertySet(INativePropertySet replicaProperties)
        {
            if (replicaProperties == null)
                return;
            if (replicaProperties.ContainsKey(GuidKey))
                Guid = Convert.ToString(replicaProperties.GetValue(GuidKey));
            if (replicaProperties.ContainsKey(OwnerKey))
                Owner = Convert.ToString(replicaProperties.GetValue(OwnerKey));
            if (replicaProperties.ContainsKey(VersionKey))
                Version = Convert.ToString(replicaProperties.GetValue(VersionKey));
            if (replicaProperties.ContainsKey(DateCreatedKey))
                DateCreated = DateTime.FromOADate(Convert.ToDouble(replicaProperties.GetValue(DateCreatedKey)));
            if (replicaProperties.ContainsKey(AccessTypeKey))
                ReplicaType = (esriReplicaAccessType)Convert.ToInt32(replicaProperties.GetValue(AccessTypeKey));
        }

        /// <summary>Opens the replica's property sheet.</summary>
        protected abstract void OpenPropertiesPage();
    }
}
