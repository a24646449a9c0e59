/*
 * Fills the general page of a feature service replica with six name and value rows in a fixed
 * order: owner, creation date, last sync date, version, replica ID and service URL. The base class
 * is asked to resolve the replica only when none is set. The page is enabled only when the replica
 * is a FeatureServiceReplicaViewModel; otherwise initialization returns with IsEnabled still
 * false.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages;
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Internal.Catalog.DistributedGeodatabase.ManageReplicas.FeatureService;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Replica.FeatureService
{
  internal class FeatureServiceReplicaGeneralViewModel : GeneralViewModel
  {
    #region Variables
    private FeatureServiceReplicaViewModel _featureServiceReplicaVM;
    #endregion

    #region Constructor

    public FeatureServiceReplicaGeneralViewModel()
      : base()
    {
    }
    #endregion

    protected async override Task InitializeAsync()
    {
      IsEnabled = false;

      IsModified = false;

      // The row collection is replaced before the base call, so each initialization starts from an
      // empty list.
      _replicaProperties = new ObservableCollection<NameValuePairViewModel>();

      if (_replicaVM == null)
        await base.InitializeAsync();

      if (_replicaVM == null)
        return;

      _featureServiceReplicaVM = _replicaVM as FeatureServiceReplicaViewModel;

      if (_featureServiceReplicaVM == null)
        return;

      // The page name comes from ReplicaName, not from Name.
      _name = _featureServiceReplicaVM.ReplicaName;

      ReplicaProperties.Add(new NameValuePairViewModel(LocalResources.DistributedGeodatabase.Owner, _featureServiceReplicaVM.Owner, true));

      ReplicaProperties.Add(new NameValuePairViewModel(LocalResources.DistributedGeodatabase.Created, _featureServiceReplicaVM.DateCreatedDisplay, true));

      ReplicaProperties.Add(new NameValuePairViewModel(LocalResources.DistributedGeodatabase.LastSyncDate, _featureServiceReplicaVM.LastSyncDateDisplay, true));

      ReplicaProperties.Add(new NameValuePairViewModel(LocalResources.DistributedGeodatabase.Version, _featureServiceReplicaVM.Version, true));

      ReplicaProperties.Add(new NameValuePairViewModel(LocalResources.DistributedGeodatabase.ReplicaId, _featureServiceReplicaVM.ReplicaId, true));

      ReplicaProperties.Add(new NameValuePairViewModel(LocalResources.DistributedGeodatabase.ServiceUrl, _featureServiceReplicaVM.ServiceUrl, true));

      IsEnabled = true;
    }
  }
}
