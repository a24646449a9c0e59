using System;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using Version = ArcGIS.Core.Data.Version;

namespace ArcGIS.Desktop.Internal.Editing
{
  /// <summary>
  /// The version operations of the editing entry points: they run on the worker thread against the
  /// current version of the geodatabase that holds the map member's data.
  /// </summary>
  public static partial class EditingModuleInternal
  {
    /// <summary>Reconciles the version of the map member's geodatabase; the result tells whether there were conflicts.</summary>
    public static Task<bool> ReconcileAsync(MapMember mapMember, ReconcileOptions reconcileOptions) =>
      OnCurrentVersion(mapMember, version => version.Reconcile(reconcileOptions).HasConflicts);

    /// <summary>Reconciles and posts the version of the map member's geodatabase.</summary>
    public static Task<bool> ReconcileAsync(MapMember mapMember, ReconcileOptions reconcileOptions, PostOptions postOptions) =>
      OnCurrentVersion(mapMember, version => version.Reconcile(reconcileOptions, postOptions).HasConflicts);

    /// <summary>Reconciles the version of the map member's geodatabase and posts the selected rows.</summary>
    public static Task<bool> ReconcileAsync(MapMember mapMember, ReconcileOptions reconcileOptions, PartialPostOptions partialPostOptions) =>
      OnCurrentVersion(mapMember, version => version.Reconcile(reconcileOptions, partialPostOptions).HasConflicts);

    /// <summary>Posts the version of the map member's geodatabase.</summary>
    public static Task PostAsync(MapMember mapMember, PostOptions postOptions) =>
      OnCurrentVersion(mapMember, version =>
      {
        version.Post(postOptions);
        return true;
      });

    /// <summary>
    /// Posts the selected rows of the version of the map member's geodatabase to its parent, after
    /// reconciling with it; the result tells whether there were conflicts.
    /// </summary>
    public static Task<bool> PartialPost(MapMember mapMember, PartialPostOptions partialPostOptions) =>
      OnCurrentVersion(mapMember, version =>
      {
        using (var parent = version.GetParent())
          return version.Reconcile(new ReconcileOptions(parent), partialPostOptions).HasConflicts;
      });

    /// <summary>Refreshes the datasets the geodatabase's current version has cached.</summary>
    public static void RefreshVersion(Geodatabase geodatabase)
    {
      if (geodatabase == null)
        throw new ArgumentNullException(nameof(geodatabase));
      using (var versionManager = geodatabase.GetVersionManager())
      using (var version = versionManager.GetCurrentVersion())
        version.Refresh();
    }

    /// <summary>Refreshes, on the worker thread, the datasets the map member's geodatabase version has cached.</summary>
    public static Task RefreshVersion(MapMember mapMember) =>
      OnCurrentVersion(mapMember, version =>
      {
        version.Refresh();
        return true;
      });

    private static Task<T> OnCurrentVersion<T>(MapMember mapMember, Func<Version, T> operation)
    {
      if (mapMember == null)
        throw new ArgumentNullException(nameof(mapMember));
      return QueuedTask.Run(() =>
      {
        using (var geodatabase = GetGeodatabase(mapMember))
        using (var versionManager = geodatabase.GetVersionManager())
        using (var version = versionManager.GetCurrentVersion())
          return operation(version);
      });
    }

    // The geodatabase that holds the data of a feature layer, a standalone table, a topology layer
    // or a utility network layer.
    private static Geodatabase GetGeodatabase(MapMember mapMember)
    {
      Datastore datastore;
      if (mapMember is BasicFeatureLayer featureLayer)
        using (var table = featureLayer.GetTable())
          datastore = table.GetDatastore();
      else if (mapMember is StandaloneTable standaloneTable)
        using (var table = standaloneTable.GetTable())
          datastore = table.GetDatastore();
      else if (mapMember is TopologyLayer topologyLayer)
        using (var topology = topologyLayer.GetTopology())
          datastore = topology.GetDatastore();
      else if (mapMember is UtilityNetworkLayer utilityNetworkLayer)
        using (var utilityNetwork = utilityNetworkLayer.GetUtilityNetwork())
          datastore = utilityNetwork.GetDatastore();
      else
        throw new InvalidOperationException($"The map member {mapMember.Name} has no geodatabase data.");
      if (datastore is Geodatabase geodatabase)
        return geodatabase;
      datastore?.Dispose();
      throw new InvalidOperationException($"The data of {mapMember.Name} is not in a geodatabase, which alone has versions.");
    }
  }
}
