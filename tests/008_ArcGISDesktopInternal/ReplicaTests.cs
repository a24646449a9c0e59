using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Catalog.DistributedGeodatabase.ManageReplicas.FeatureService;
using ArcGIS.Desktop.Internal.Catalog.DistributedGeodatabase.ManageReplicas.Geodatabase;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.Replica;
using ArcGIS.Desktop.Internal.DesktopService;
using Xunit;

namespace Tests.Catalog
{
  public class ReplicaTests
  {
    // A replica as the native side lists it: a property set of its values.
    private class PropertySet : INativePropertySet
    {
      private readonly List<KeyValuePair<string, object>> _items = new();
      public PropertySet Add(string key, object value) { _items.Add(new(key, value)); return this; }
      public int Count() => _items.Count;
      public void GetKeyValue(int p, out string key, out object value) { key = _items[p].Key; value = _items[p].Value; }
      public object GetValue(string key) => _items.FirstOrDefault(i => i.Key == key).Value;
      public bool ContainsKey(string key) => _items.Any(i => i.Key == key);
      public void AddKeyValue(string key, object value) => Add(key, value);
      public void SetValue(string key, object value) => Add(key, value);
      public void RemoveKey(string key) => _items.RemoveAll(i => i.Key == key);
    }

    // Job: the manage replicas pane's card of a geodatabase replica reads its role, state, model and access type.
    [Fact]
    public void GeodatabaseReplicaCardReadsItsProperties()
    {
      var replica = new GeodatabaseReplicaViewModel(null, "Parcels_Replica", false, new PropertySet()
        .Add("GUID", "{1F2E}").Add("OWNER", "gis").Add("ROLE", 2).Add("STATUS", 4).Add("MODEL_TYPE", 1)
        .Add("HAS_CONFLICT", true).Add("ACCESS_TYPE", 5));

      Assert.Equal(("{1F2E}", "gis"), (replica.Guid, replica.Owner));
      Assert.Equal(esriReplicaType.esriReplicaRoleParent, replica.Role);
      Assert.Equal(ArcGIS.Core.Internal.CIM.esriReplicaState.esriReplicaDataReceiverUsingGPTasks, replica.Status);
      Assert.Equal(esriReplicaModelType.TwoWay, replica.ModelType);
      Assert.True(replica.HasConflict);
      Assert.Equal(ArcGIS.Desktop.Internal.DesktopService.esriReplicaAccessType.esriReplicaCheckOut, replica.ReplicaType);
    }

    // An unknown state number reads as OK and any model number but 1 as one way from the child; a missing key keeps the value.
    [Fact]
    public void GeodatabaseReplicaFallsBackOnUnknownNumbers()
    {
      var replica = new GeodatabaseReplicaViewModel(null, "R", false, new PropertySet().Add("STATUS", 3).Add("MODEL_TYPE", 7));

      Assert.Equal(ArcGIS.Core.Internal.CIM.esriReplicaState.esriReplicaOK, replica.Status);
      Assert.Equal(esriReplicaModelType.OneWayFromChild, replica.ModelType);
      Assert.Equal(esriReplicaType.esriReplicaRoleUnknown, replica.Role);
    }

    // Job: a feature service replica's card takes its service, name and id (the replica's GUID) from the set.
    [Fact]
    public void FeatureServiceReplicaCardReadsServiceAndId()
    {
      var replica = new FeatureServiceReplicaViewModel(null, "Inspections", true, new PropertySet()
        .Add("SERVICENAME", "https://services.example/FeatureServer").Add("REPLICANAME", "Inspections_1").Add("GUID", "{AB}"));

      Assert.Equal("https://services.example/FeatureServer", replica.ServiceUrl);
      Assert.Equal(("Inspections_1", "{AB}"), (replica.ReplicaName, replica.ReplicaId));
      Assert.True(replica.IsCardExpanded);
    }

    // Job: the replica log page shows a row per log entry; a stored error code past the Int32 range, such as
    // the handled 2147500037, reads as a failed synchronization with a report to view.
    [Fact]
    public void ReplicaLogRowReadsErrorCodePastInt32()
    {
      var row = new ReplicaLogItemViewModel(null, 7, new PropertySet().Add("SYNC_OPERATION", 2).Add("ERROR_CODE", 2147500037L));

      Assert.Equal(2147500037L, row.ErrorCode);
      Assert.Equal(ArcGIS.Desktop.Internal.Catalog.LocalResources.DistributedGeodatabase.SynchronizeFailed, row.ErrorCodeDisplay);
      Assert.True(row.CanViewErrorReport);
    }
  }
}
