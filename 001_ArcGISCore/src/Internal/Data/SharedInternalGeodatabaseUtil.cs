/*
 * Works out which kind of store a native workspace handle belongs to and wraps it in the matching
 * managed data store class. CreateDatastore asks a fixed series of yes/no questions of the native
 * layer, and the first one that answers true decides the class. The other methods are one-call
 * questions to the interop layer. The realtime and knowledge graph checks count an
 * InvalidCastException as a plain "no", so a handle of another kind moves on to the next test
 * instead of failing.
 */
using System;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Knowledge;
using ArcGIS.Core.Data.Realtime;

namespace ArcGIS.Core.Internal.Data
{
  /// <summary>
  /// Questions about a native workspace, and the data store wrapper that fits it.
  /// </summary>
  internal static class SharedInternalGeodatabaseUtil
  {
    /// <summary>
    /// Wraps a workspace handle in the data store class of its kind: a geodatabase, a folder of
    /// files, a database without geodatabase schema, a realtime or a knowledge graph store.
    /// </summary>
    internal static Datastore CreateDatastore(IntPtr datastoreHandle)
    {
      // A zero handle gives null rather than a wrapper, so callers must be ready for null.
      if (datastoreHandle == IntPtr.Zero)
        return null;
      var geodatabase = Interop.Geodatabase;
      // The order sets which class wins when more than one test could match. Realtime and
      // knowledge graph come first, then plugin and the file system kinds, then the geodatabase
      // kinds.
      if (IsRealtimeDatastore(datastoreHandle))
        return new RealtimeDatastore(datastoreHandle);
      if (IsKnowledgeGraph(datastoreHandle))
        return new KnowledgeGraph(datastoreHandle);
      if (geodatabase.Geodatabase_IsPluginDatastore(datastoreHandle))
        return new ArcGIS.Core.Data.PluginDatastore.PluginDatastore(datastoreHandle);
      if (geodatabase.Geodatabase_IsShapefile(datastoreHandle))
        return new FileSystemDatastore(datastoreHandle, FileSystemDatastoreType.Shapefile);
      if (geodatabase.Geodatabase_IsFileSystemRasterWorkspace(datastoreHandle))
        return new FileSystemDatastore(datastoreHandle, FileSystemDatastoreType.Raster);
      if (geodatabase.Geodatabase_IsFileSystemCadWorkspace(datastoreHandle))
        return new FileSystemDatastore(datastoreHandle, FileSystemDatastoreType.Cad);
      if (geodatabase.Geodatabase_IsFileSystemTinWorkspace(datastoreHandle))
        return new FileSystemDatastore(datastoreHandle, FileSystemDatastoreType.Tin);
      if (geodatabase.Geodatabase_IsFileSystemLasDatasetWorkspace(datastoreHandle))
        return new FileSystemDatastore(datastoreHandle, FileSystemDatastoreType.LasDataset);
      // File, mobile, memory and enterprise geodatabases, and feature service workspaces, all
      // become a Geodatabase made with false.
      if (geodatabase.Geodatabase_IsFileGeodatabase(datastoreHandle) || geodatabase.Geodatabase_IsMobileGeodatabase(datastoreHandle)
          || geodatabase.Geodatabase_IsMemoryGeodatabase(datastoreHandle) || geodatabase.Geodatabase_IsEnterpriseGeodatabase(datastoreHandle)
          || IsFeatureServiceDBWorkspace(datastoreHandle))
        return new Geodatabase(datastoreHandle, false);
      // A handle that no test above claims becomes a plain Database.
      return new Database(datastoreHandle);
    }

    internal static bool IsFileGeodatabase(IntPtr workspaceHandle)
    {
      return Interop.Geodatabase.Geodatabase_IsFileGeodatabase(workspaceHandle);
    }

    internal static bool IsBranchVersioningModelSupported(IntPtr workspaceHandle)
    {
      return Interop.Geodatabase.Geodatabase_IsBranchVersioningModelSupported(workspaceHandle);
    }

    internal static bool IsFeatureServiceDBWorkspace(IntPtr workspaceHandle)
    {
      return Interop.FeatureService.FeatureService_IsFeatureServiceDBWorkspace(workspaceHandle);
    }

    private static bool IsRealtimeDatastore(IntPtr workspaceHandle)
    {
      try
      {
        // Only the flag is used; the realtime type that comes out with it is discarded.
        Interop.RealtimeDatastore.RealtimeDatastore_IsRealtimeWorkspace(workspaceHandle, out bool isRealtime, out RealtimeDatastoreType _);
        return isRealtime;
      }
      catch (InvalidCastException)
      {
        // A handle that fails the cast is not a realtime workspace.
        return false;
      }
    }

    private static bool IsKnowledgeGraph(IntPtr workspaceHandle)
    {
      try
      {
        return Interop.KnowledgeGraph.KnowledgeGraphDatastore_IsKnowledgeGraph(workspaceHandle);
      }
      catch (InvalidCastException)
      {
        // As above, a failed cast means the handle is not a knowledge graph.
        return false;
      }
    }
  }
}
