/*
 * Backs the replica description page. InitializeAsync resets the replicated data list, runs the
 * base initialization when no replica view model is set yet, and enables the page only once one
 * exists. The dependency model is created lazily unless one is supplied. Items leave the list
 * through RemoveReplicatedDataItem, and ReplicatedFeatures and ReplicatedUseGeometry are notifying
 * strings that never mark the page modified.
 */
using System;
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Core.CIM;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Replica
{
    internal class DescriptionViewModel : ReplicaPropertyPageBase
    {
        private IReplicaDescriptionExternalDependencyModel _externalDependencyModel;
        public IReplicaDescriptionExternalDependencyModel ExternalDependencyModel
        {
            get
            {
                if (_externalDependencyModel == null)
                    _externalDependencyModel = new ReplicaDescriptionExternalDependencyModel();
                return _externalDependencyModel;
            }
            set
            {
                _externalDependencyModel = value;
            }
        }

        /// <summary>
        /// Replaced by an empty collection in each InitializeAsync; the setter raises no change
        /// notification.
        /// </summary>
        protected ObservableCollection<ReplicatedDataItemViewModel> _replicatedDataList;
        public ObservableCollection<ReplicatedDataItemViewModel> ReplicatedDataList
        {
            get { return _replicatedDataList; }
            set { _replicatedDataList = value; }
        }

        private string _replicatedFeatures = "";
        public string ReplicatedFeatures
        {
            get => _replicatedFeatures;
            set
            {
                SetProperty(ref _replicatedFeatures, value, () => ReplicatedFeatures);
            }
        }

        private string _replicatedUseGeometry = "";
        public string ReplicatedUseGeometry
        {
            get => _replicatedUseGeometry;
            set
            {
                SetProperty(ref _replicatedUseGeometry, value, () => ReplicatedUseGeometry);
            }
        }

        public DescriptionViewModel()
        {

        }

        /// <summary>
        /// Passing null keeps the lazy default, because the ExternalDependencyModel getter creates
        /// one whenever the field is null.
        /// </summary>
        public DescriptionViewModel(IReplicaDescriptionExternalDependencyModel externalDependencyModel = null)
        {
            ExternalDependencyModel = externalDependencyModel;
        }

        protected override async Task InitializeAsync()
        {
            this.IsEnabled = false;
            this.IsModified = false;

            // Any rows from an earlier initialization are dropped here.
            _replicatedDataList = new ObservableCollection<ReplicatedDataItemViewModel>();

            if (_replicaVM == null)
            {
                await base.InitializeAsync();
            }

            // Without a replica view model the page stays disabled.
            if (_replicaVM == null)
                return;

            this.IsEnabled = true;
        }

        /// <summary>
        /// ObservableCollection.Remove does nothing when the item is absent, and removal does not
        /// mark the page modified.
        /// </summary>
        public void RemoveReplicatedDataItem(ReplicatedDataItemViewModel replicatedDataItemViewModel)
        {
            this.ReplicatedDataList.Remove(replicatedDataItemViewModel);
        }
    }
}
