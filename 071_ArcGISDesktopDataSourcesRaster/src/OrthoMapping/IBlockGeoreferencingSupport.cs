/*
 * Asynchronous operations for block georeferencing in ortho mapping. They add, read, update,
 * delete, query and import GCPs, and they add, edit and delete tie points and pointsets. Other
 * operations query overlapping images and image extents, project envelopes and points, and toggle
 * sharpening on a data connection. The last one sets display options for the GCP manager, which
 * the read-only properties expose.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal interface IBlockGeoreferencingSupport
    {
        Task<int> AddGCPAsync(MapPoint point, string datumXml);
        Task<Tuple<MapPoint, string>> GetGCPAsync(int oid);
        Task UpdateGCPPropertyAsync(int[] oids, esriGCPProperty property, object value);
        /// <summary>
        /// The onlyLinks flag selects which of the two deletions the method name offers is done.
        /// </summary>
        Task DeleteGCPOrLinksAsync(int oid, int pid, bool onlyLinks);
        Task DeleteAllGCPsAsync();
        /// <summary>
        /// Takes the GCP's OID and PID, the target image OID, an array of image OIDs and an add
        /// mode, and returns an int.
        /// </summary>
        Task<int> AddTiePointAsync(int gcpOID, int gcpPID, int imgOID, MapPoint point, int[] imgOIDs, esriTiePointAddMode tpMode);
        Task<MapPoint> GetTiePointAsync(int oid);
        Task UpdateTiePointAsync(int oid, MapPoint point);
        Task DeleteTiePointAsync(int gcpOID, int gcpPID, int imgOID, int oid);
        Task QueryGCPsAsync();
        Task QueryOverlappingImagesAndTiePointsForGCPAsync(int oid, int pid);
        Task QueryOverlappingImagesAsync(int oid, int pid, Envelope aoi, string imageIDs);
        Task ImportGCPsAsync();
        Task<int[]> GetGCPsInAOIAsync(Envelope aoi);
        Task<Multipoint> GetAdjustedGCPAndSlnPointAsync(int iid, int gid, int pid);
        Task<int[]> GetPointsetsAsync(Envelope aoi, string whereclause);
        Task<int> QueryTiePointsAsync(Geometry aoi, string whereclause, string resFilter, int page);
        Task QueryTiePointsInPointsetAsync(int pointid);
        Task<int> AddNewTiePointAsync(int pid, int imgOID, MapPoint point);
        Task<MapPoint> GetTiePointInICSAsync(int oid, int iid);
        Task DeletePointsetAsync(int oid);
        Task<string> QueryImageExtentAsync(int imageId);
        Task DeleteAllTiePointsAsync(string pids, string resFilter);
        Task<double[]> GetPointsetsPropertiesAsync();
        Task<string> ProjectToICSAsync(Envelope aoi, int imgOID, int orgOID);
        Task<string> ProjectPointAsync(MapPoint point, string wkt);
        Task<CIMDataConnection> SharpenImageAsync(CIMDataConnection dataConn, bool yes);
        /// <summary>
        /// The arguments match, by name and type, the four read-only properties below.
        /// </summary>
        Task UpdateGCPManagerOptionsAsync(string tpSymbolXml, int xyDecimal, int zDecimal, int imgPairSelLmt);

        string ViewerTpSymbolXml { get; }
        int XYCoordDecimal { get; }
        int ZCoordDecimal { get; }
        int ImagePairSelectionLimit { get; }
    }
}
