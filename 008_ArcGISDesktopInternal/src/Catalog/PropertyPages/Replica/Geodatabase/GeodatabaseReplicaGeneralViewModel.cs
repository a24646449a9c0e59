/*
 * Fills the general page of a geodatabase replica with name and value rows built from its replica
 * view model. After the base class resolves the replica when none is set, the page continues only
 * for a GeodatabaseReplicaViewModel. It then adds owner, creation date, access type, model,
 * conflict state and replica version, plus the synchronization version when the access type allows
 * it. The access and model enums are turned into localized text here.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages;
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Internal.Catalog.DistributedGeodatabase.ManageReplicas.Geodatabase;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Core.Internal.CIM;
using esriReplicaAccessType = ArcGIS.Desktop.Internal.DesktopService.esriReplicaAccessType;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Replica.Geodatabase
{
  internal class GeodatabaseReplicaGeneralViewModel : GeneralViewModel
  {
    #region Variables
    private GeodatabaseReplicaViewModel _geoDatabaseReplicaVM;
    #endregion

    #region Constructor

    public GeodatabaseReplicaGeneralViewModel()
      : base()
    {
    }
    #endregion

    protected async override Task InitializeAsync()
    {
      IsEnabled = false;

      IsModified = false;

      _replicaProperties = new ObservableCollection<NameValuePairViewModel>();

      if (_replicaVM == null)
        await base.InitializeAsync();

      if (_replicaVM == null)
        return;

      _geoDatabaseReplicaVM = _replicaVM as GeodatabaseReplicaViewModel;

      if (_geoDatabaseReplicaVM == null)
        return;

      // The page name comes from Name, unlike the feature service page, which reads ReplicaName.
      _name = _replicaVM.Name;

      ReplicaProperties.Add(new NameValuePairViewModel(LocalResources.DistributedGeodatabase.Owner, _replicaVM.Owner, true));

      ReplicaProperties.Add(new NameValuePairViewModel(LocalResources.DistributedGeodatabase.Created, _replicaVM.DateCreatedDisplay, true));

      string replicaType = "";

      // An access type that is not listed leaves replicaType empty, so the suffix below yields
      // only a mode in parentheses.
      switch (_replicaVM.ReplicaType)
      {
        case esriReplicaAccessType.esriReplicaAccessCheckOut:
          replicaType = LocalResources.DistributedGeodatabase.CheckOut;
          break;
        case esriReplicaAccessType.esriReplicaAccessOneWayFromParent:
          replicaType = LocalResources.DistributedGeodatabase.OneWayParentToChild;
          break;
        case esriReplicaAccessType.esriReplicaAccessOneWayToParent:
          replicaType = LocalResources.DistributedGeodatabase.OneWayChildToParent;
          break;
        case esriReplicaAccessType.esriReplicaAccessTwoWay:
          replicaType = LocalResources.DistributedGeodatabase.TwoWay;
          break;
        case esriReplicaAccessType.esriReplicaAccessOneWay:
          replicaType = LocalResources.DistributedGeodatabase.OneWay;
          break;
      }

      // Every type except two-way gets an archiving or versioning suffix. For example, a
      // one-way-from-parent replica that uses archiving shows the OneWayParentToChild text
      // followed by the Archiving text in parentheses.
      if (_replicaVM.ReplicaType != esriReplicaAccessType.esriReplicaAccessTwoWay)
        replicaType = $"{replicaType} ({(_replicaVM.IsUseArchiving ? LocalResources.DistributedGeodatabase.Archiving : LocalResources.DistributedGeodatabase.Versioning)})";

      ReplicaProperties.Add(new NameValuePairViewModel(LocalResources.DistributedGeodatabase.Type, replicaType, true));

      string replicaModelType = "";

      // Model types other than full and simple give an empty Model value.
      switch (_geoDatabaseReplicaVM.ModelType)
      {
        case esriReplicaModelType.esriReplicaModelFull:
          replicaModelType = LocalResources.DistributedGeodatabase.Full;
          break;
        case esriReplicaModelType.esriReplicaModelSimple:
          replicaModelType = LocalResources.DistributedGeodatabase.Simple;
          break;
      }

      ReplicaProperties.Add(new NameValuePairViewModel(LocalResources.DistributedGeodatabase.Model, replicaModelType, true));

      var replicaConflict = _geoDatabaseReplicaVM.HasConflict ? LocalResources.DistributedGeodatabase.Yes : LocalResources.DistributedGeodatabase.No;

      ReplicaProperties.Add(new NameValuePairViewModel(LocalResources.DistributedGeodatabase.Conflicts, replicaConflict, true));

      ReplicaProperties.Add(new NameValuePairViewModel(LocalResources.DistributedGeodatabase.ReplicaVersion, _geoDatabaseReplicaVM.Version, true));

      // The synchronization version row appears for any type other than the three one-way types,
      // and for those three only when archiving is off. A one-way replica that uses archiving gets
      // no such row.
      if ((_replicaVM.ReplicaType != esriReplicaAccessType.esriReplicaAccessOneWayFromParent
          && _replicaVM.ReplicaType != esriReplicaAccessType.esriReplicaAccessOneWayToParent
          && _replicaVM.ReplicaType != esriReplicaAccessType.esriReplicaAccessOneWay)
          || !_replicaVM.IsUseArchiving)
        ReplicaProperties.Add(new NameValuePairViewModel(LocalResources.DistributedGeodatabase.SynchronizationVersion, _geoDatabaseReplicaVM.ReceivingVersionName, true));

      // Reached only after every row is added; the early returns above leave the page disabled.
      IsEnabled = true;
    }
  }
}
