/*
 * Gives a session its georeferencing and fiducial operations by forwarding each to the engine's
 * ortho mapping service inside QueuedTask.Run. Every service call here passes the session's
 * WorkspaceInfo, except point projection. Geometries cross into the engine through WithHandle,
 * which turns a null geometry into a zero handle, and come back through FromHandle, which turns a
 * zero handle into null. GCP manager settings are read back from workspace properties, with a
 * fallback default when a property is unset or has another type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  internal partial class OrthoMapper
  {
    private partial class OrthoMapperSession
    {
      /// <summary>A product a processing run makes: its path or service URL, its workspace item type and portal item id.</summary>
      internal class WksProdItemURI
      {
        /// <summary>
        /// Stores the three values as given, with no checks, so any of the strings may be null.
        /// </summary>
        internal WksProdItemURI(string itemPath, esriOrthoWksItemType itemType, string itemID)
        {
          ItemPath = itemPath;
          ItemType = itemType;
          ItemID = itemID;
        }

        internal string ItemPath { get; }
        internal esriOrthoWksItemType ItemType { get; }
        internal string ItemID { get; }
      }

      /// <summary>
      /// WorkspaceInfo is set only here, and every property and call of the session reads through
      /// it. A null wksInfo therefore throws NullReferenceException on first use rather than here.
      /// </summary>
      internal OrthoMapperSession(IOrthoWorkspaceInfoInterop wksInfo)
      {
        WorkspaceInfo = wksInfo;
      }

      /// <summary>The engine's description of the session's workspace.</summary>
      public IOrthoWorkspaceInfoInterop WorkspaceInfo { get; private set; }

      /// <summary>
      /// These values are asked of the engine on every read and not cached, so they follow changes
      /// to the workspace.
      /// </summary>
      private string ID => WorkspaceInfo.GetID();
      private string HostPortal => WorkspaceInfo.GetHostPortal();
      private bool IsRemoteProcessingMode => WorkspaceInfo.GetIsRemoteProcessing();
      public bool IsRealityMapping => WorkspaceInfo.GetIsRealityMapping();
      /// <summary>
      /// Reads as false when the property is unset or not a bool, through GetWorkspaceProperty's
      /// type test.
      /// </summary>
      public bool HasFiducials => GetWorkspaceProperty(esriOrthoWksProperty.HasFiducials, false);

      public string Name => WorkspaceInfo.GetName();
      public string HomePath => WorkspaceInfo.GetFolderPath(esriOrthoWksFolderType.Home);
      /// <summary>
      /// RunBlockAdjustmentAsync refuses to run when this path is null or empty.
      /// </summary>
      public string ImageCollectionPath => WorkspaceInfo.GetItemPath(esriOrthoWksItemType.ImageCollection);
      public string ControlPointsPath => WorkspaceInfo.GetItemPath(esriOrthoWksItemType.ControlPoints);
      public string SolutionPointsPath => WorkspaceInfo.GetItemPath(esriOrthoWksItemType.SolutionPoints);

      /// <summary>
      /// Returns the first product of the given type, or null when none matches. When two products
      /// share a type, the later one is never returned.
      /// </summary>
      private static WksProdItemURI GetProductURI(IEnumerable<WksProdItemURI> productURIs, esriOrthoWksItemType itemType) =>
        productURIs.FirstOrDefault(uri => uri.ItemType == itemType);

      // The engine takes and hands back geometries as handles; a handle lives only for the call.
      private static T WithHandle<T>(Geometry geometry, Func<IntPtr, T> call)
      {
        // A null geometry reaches the call as IntPtr.Zero instead of throwing.
        if (geometry == null)
          return call(IntPtr.Zero);
        // The return sits inside the using block, so the core object is disposed right after the
        // call returns or throws.
        using (var coreObj = Interop.CreateCoreObjectsBaseFromGeometry(geometry))
          return call(coreObj.Handle);
      }

      /// <summary>
      /// Gives null for a zero handle, and also when the wrapper made from the handle is not a T,
      /// since as yields null.
      /// </summary>
      private static T FromHandle<T>(IntPtr handle) where T : Geometry =>
        handle == IntPtr.Zero ? null : Interop.CreateGeometryWrapperOnHandle(handle) as T;

      /// <summary>
      /// The is test falls back to defaultValue both for a missing value and for a value of another
      /// boxed type. For example, an int property read as string gives the default, and a boxed
      /// long read as int does too.
      /// </summary>
      private T GetWorkspaceProperty<T>(esriOrthoWksProperty property, T defaultValue) =>
        WorkspaceInfo.GetProperty(property) is T value ? value : defaultValue;

      #region IBlockGeoreferencingSupport

      public Task<int> AddGCPAsync(MapPoint point, string datumXml) =>
        QueuedTask.Run(() => WithHandle(point, h => Service.AddGCP(WorkspaceInfo, h, datumXml)));

      /// <summary>
      /// auxInfo is filled by the engine call. Item1 is null when the engine hands back a zero
      /// handle, while Item2 still carries the text.
      /// </summary>
      public Task<Tuple<MapPoint, string>> GetGCPAsync(int oid) => QueuedTask.Run(() =>
      {
        var handle = Service.GetGCP(WorkspaceInfo, oid, out string auxInfo);
        return Tuple.Create(FromHandle<MapPoint>(handle), auxInfo);
      });

      /// <summary>
      /// One property and one value are applied to every OID in the array.
      /// </summary>
      public Task UpdateGCPPropertyAsync(int[] oids, esriGCPProperty property, object value) =>
        QueuedTask.Run(() => Service.UpdateGCPProperty(WorkspaceInfo, oids, property, value));

      // All the point's links go; with onlyLinks the point itself stays.
      public Task DeleteGCPOrLinksAsync(int oid, int pid, bool onlyLinks) =>
        QueuedTask.Run(() => Service.DeleteGCP(WorkspaceInfo, oid, pid, true, onlyLinks));

      public Task DeleteAllGCPsAsync() => QueuedTask.Run(() => Service.DeleteAllGCPs(WorkspaceInfo));

      /// <summary>
      /// An empty string and a discarded out value fill the engine's last two arguments, and the
      /// returned int is passed on as is.
      /// </summary>
      public Task<int> AddTiePointAsync(int gcpOID, int gcpPID, int imgOID, MapPoint point, int[] imgOIDs, esriTiePointAddMode tpMode) =>
        QueuedTask.Run(() => WithHandle(point, h => Service.AddTiePoint(WorkspaceInfo, gcpOID, gcpPID, imgOID, h, imgOIDs, tpMode, string.Empty, out _)));

      public Task<MapPoint> GetTiePointAsync(int oid) => QueuedTask.Run(() => FromHandle<MapPoint>(Service.GetTiePoint(WorkspaceInfo, oid)));

      /// <summary>
      /// The lambda returns 0 only because WithHandle needs a result type, and the value is thrown
      /// away. The same holds below for QueryOverlappingImagesAsync and UpdateTemplateAsync.
      /// </summary>
      public Task UpdateTiePointAsync(int oid, MapPoint point) =>
        QueuedTask.Run(() => WithHandle(point, h => { Service.UpdateTiePoint(WorkspaceInfo, oid, h); return 0; }));

      public Task DeleteTiePointAsync(int gcpOID, int gcpPID, int imgOID, int oid) =>
        QueuedTask.Run(() => Service.DeleteTiePoint(WorkspaceInfo, gcpOID, gcpPID, imgOID, oid));

      // The query results come back through the service callbacks.
      public Task QueryGCPsAsync() => QueuedTask.Run(() => Service.QueryGCPs(WorkspaceInfo));

      public Task QueryOverlappingImagesAndTiePointsForGCPAsync(int oid, int pid) =>
        QueuedTask.Run(() => Service.QueryOverlappingImagesAndTiePointsForGCP(WorkspaceInfo, oid, pid));

      /// <summary>
      /// A null aoi reaches the engine as a zero handle, as any null geometry argument in this file
      /// does.
      /// </summary>
      public Task QueryOverlappingImagesAsync(int oid, int pid, Envelope aoi, string imageIDs) =>
        QueuedTask.Run(() => WithHandle(aoi, h => { Service.QueryOverlappingImages(WorkspaceInfo, oid, pid, h, imageIDs); return 0; }));


      public Task<int[]> GetGCPsInAOIAsync(Envelope aoi) => QueuedTask.Run(() => WithHandle(aoi, h => Service.GetGCPsInAOI(WorkspaceInfo, h)));

      /// <summary>
      /// Gives null when the engine returns a zero handle or a geometry that is not a Multipoint.
      /// </summary>
      public Task<Multipoint> GetAdjustedGCPAndSlnPointAsync(int iid, int gid, int pid) =>
        QueuedTask.Run(() => FromHandle<Multipoint>(Service.GetAdjustedGCPAndSlnPoint(WorkspaceInfo, iid, gid, pid)));

      public Task<int[]> GetPointsetsAsync(Envelope aoi, string whereclause) =>
        QueuedTask.Run(() => WithHandle(aoi, h => Service.GetPointsets(WorkspaceInfo, h, whereclause)));


      public Task QueryTiePointsInPointsetAsync(int pointid) => QueuedTask.Run(() => Service.QueryTiePointsInPointset(WorkspaceInfo, pointid));

      public Task<int> AddNewTiePointAsync(int pid, int imgOID, MapPoint point) =>
        QueuedTask.Run(() => WithHandle(point, h => Service.AddNewTiePoint(WorkspaceInfo, pid, imgOID, h)));

      public Task<MapPoint> GetTiePointInICSAsync(int oid, int iid) =>
        QueuedTask.Run(() => FromHandle<MapPoint>(Service.GetTiePointInICS(WorkspaceInfo, oid, iid)));


      public Task<string> QueryImageExtentAsync(int imageId) => QueuedTask.Run(() => Service.QueryImageExtent(WorkspaceInfo, imageId));

      public Task DeleteAllTiePointsAsync(string pids, string resFilter) =>
        QueuedTask.Run(() => Service.DeleteAllTiePoints(WorkspaceInfo, pids, resFilter));

      public Task<double[]> GetPointsetsPropertiesAsync() => QueuedTask.Run(() => Service.GetPointsetsProperties(WorkspaceInfo));

      public Task<string> ProjectToICSAsync(Envelope aoi, int imgOID, int orgOID) =>
        QueuedTask.Run(() => WithHandle(aoi, h => Service.ProjectToICS(WorkspaceInfo, imgOID, h, orgOID)));

      /// <summary>
      /// The projection depends only on the point and the target WKT, so no workspace is passed.
      /// </summary>
      public Task<string> ProjectPointAsync(MapPoint point, string wkt) => QueuedTask.Run(() => WithHandle(point, h => Service.ProjectPoint(h, wkt)));


      /// <summary>
      /// The saved options are read back one by one through the four properties below.
      /// </summary>
      public Task UpdateGCPManagerOptionsAsync(string tpSymbolXml, int xyDecimal, int zDecimal, int imgPairSelLmt) =>
        QueuedTask.Run(() => Service.UpdateGCPManagerOptions(WorkspaceInfo, tpSymbolXml, xyDecimal, zDecimal, imgPairSelLmt));

      /// <summary>
      /// Unset or mistyped properties read as an empty symbol and 0 for each number. So until
      /// options are saved, the selection limit and both decimal counts are 0.
      /// </summary>
      public string ViewerTpSymbolXml => GetWorkspaceProperty(esriOrthoWksProperty.GCPManager_ViewerTiePointSymbol, string.Empty);
      public int XYCoordDecimal => GetWorkspaceProperty(esriOrthoWksProperty.GCPManager_XYCoordDecimal, 0);
      public int ZCoordDecimal => GetWorkspaceProperty(esriOrthoWksProperty.GCPManager_ZCoordDecimal, 0);
      public int ImagePairSelectionLimit => GetWorkspaceProperty(esriOrthoWksProperty.GCPManager_ImagePairSelectionLimit, 0);

      #endregion

      #region IFiducialSupport

      // The templates and fiducials queried come back through the service callbacks.
      public Task QueryTemplatesAsync() => QueuedTask.Run(() => Service.QueryFiducialTemplates(WorkspaceInfo));

      /// <summary>
      /// The handles are nested so both stay valid during the engine call. The corner's core object
      /// is disposed before the center's, and either geometry may be null.
      /// </summary>
      public Task UpdateTemplateAsync(int oid, int imagOid, MapPoint center, MapPoint corner, string position) =>
        QueuedTask.Run(() => WithHandle(center, c => WithHandle(corner, k =>
        {
          Service.UpdateFiducialTemplate(WorkspaceInfo, oid, imagOid, c, k, position);
          return 0;
        })));

      public Task ImportTemplatesAsync(string tblPath) => QueuedTask.Run(() => Service.ImportFiducialTemplates(WorkspaceInfo, tblPath));

      public Task ResetTemplateAsync(int oid) => QueuedTask.Run(() => Service.ResetFiducialTemplate(WorkspaceInfo, oid));
      public Task InsertTemplateAsync(int oid) => QueuedTask.Run(() => Service.InsertFiducialTemplate(WorkspaceInfo, oid));
      public Task DeleteTemplateAsync(int oid) => QueuedTask.Run(() => Service.DeleteFiducialTemplate(WorkspaceInfo, oid));

      public Task QueryFiducialsAsync(int imageId) => QueuedTask.Run(() => Service.QueryFiducials(WorkspaceInfo, imageId));

      public Task UpdateFiducialAsync(int oid, double imageX, double imageY, int status, bool bStatusOnly) =>
        QueuedTask.Run(() => Service.UpdateFiducial(WorkspaceInfo, oid, imageX, imageY, status, bStatusOnly));

      /// <summary>
      /// Forwards the image's coordinate arrays to the engine's film coordinate calculation for the
      /// named camera. Nothing comes back through this task.
      /// </summary>
      public Task PopulateFiducialsTableAsync(string cameraID, int imageId, double[] coordsX, double[] coordsY) =>
        QueuedTask.Run(() => Service.CalculateFilmCoords(WorkspaceInfo, cameraID, imageId, coordsX, coordsY));

      #endregion
    }
  }
}
