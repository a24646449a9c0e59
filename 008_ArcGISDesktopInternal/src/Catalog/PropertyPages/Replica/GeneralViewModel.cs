/*
 * Backs the replica's general property page, where Name is the only editable value.
 * InitializeAsync creates an empty property collection, runs the base initialization when no
 * replica view model is set yet, and enables the page only once one exists.
 * IsFeatureServiceReplica is derived from the type of that view model, so a change notification
 * for it is raised after initialization. CommitAsyncInternal renames the replica through the
 * dependency model when the page is modified, then runs the base commit, and reports any exception
 * in the info banner.
 */
using System;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.DistributedGeodatabase.ManageReplicas;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Replica
{
    internal class GeneralViewModel : ReplicaPropertyPageBase
    {
        protected string _name;
        public string Name
        {
            get { return _name; }
            set
            {
                // Only a real change marks the page modified, which CommitAsyncInternal treats as
                // a request to rename.
                if (SetProperty(ref _name, value, () => Name))
                {
                    IsModified = true;
                }
            }
        }

        /// <summary>
        /// Created empty in InitializeAsync; the getter returns null before that.
        /// </summary>
        protected ObservableCollection<NameValuePairViewModel> _replicaProperties;
        public ObservableCollection<NameValuePairViewModel> ReplicaProperties
        {
            get { return _replicaProperties; }
        }

        private IReplicaDependencyModel _externalDependencyModel;
        public IReplicaDependencyModel ExternalDependencyModel
        {
            get
            {
                if (_externalDependencyModel == null)
                    _externalDependencyModel = new ReplicaExternalDependencyModel();
                return _externalDependencyModel;
            }
            set
            {
                _externalDependencyModel = value;
            }
        }

        /// <summary>
        /// Computed with no backing field, so the binding learns of changes only from the
        /// notification raised in InitializeAsync.
        /// </summary>
        public bool IsFeatureServiceReplica
        {
            get
            {
                return _replicaVM != null && _replicaVM is ArcGIS.Desktop.Internal.Catalog.DistributedGeodatabase.ManageReplicas.FeatureService.FeatureServiceReplicaViewModel;
            }
        }

        private MessageType _infoBannerType;
        public MessageType InfoBannerType
        {
            get { return _infoBannerType; }
            set
            {
                SetProperty(ref _infoBannerType, value, "InfoBannerType");
            }
        }

        public GeneralViewModel()
        : base()
        {

        }

        /// <summary>
        /// Assigns through the property, so passing null keeps the lazily created default.
        /// </summary>
        public GeneralViewModel(IReplicaDependencyModel _externalDependencyModel)
        {
            ExternalDependencyModel = _externalDependencyModel;
        }

        protected override async Task InitializeAsync()
        {
            this.IsEnabled = false;
            this.IsModified = false;

            _replicaProperties = new ObservableCollection<NameValuePairViewModel>();

            if (_replicaVM == null)
            {
                await base.InitializeAsync();
            }

            if (_replicaVM == null)
                return;

            this.IsEnabled = true;
            // Raised explicitly because the value depends on _replicaVM, which may only have been
            // set by the base initialization just above.
            this.NotifyPropertyChanged("IsFeatureServiceReplica");
        }

        protected override Task CommitAsync()
        {
            return CommitAsyncInternal();
        }

        internal async Task CommitAsyncInternal()
        {
            try
            {
                // Any edit to Name since initialization triggers a rename with the current Name,
                // even if the user typed the old name back.
                if (IsModified)
                {
                    await ExternalDependencyModel.RenameReplicaFromItemInfoAsync(_replicaVM.ParentItemInfo, _replicaVM.Guid, Name);
                }

                // The base commit is skipped when the rename throws.
                await base.CommitAsync();
            }
            catch (Exception ex)
            {
                // The exception message goes to the page banner instead of a dialog.
                InfoBannerType = MessageType.Error;
                HasError = true;
                ErrorMessage = ex.Message;
                ShowErrorMessage = true;
            }
        }
    }
}
