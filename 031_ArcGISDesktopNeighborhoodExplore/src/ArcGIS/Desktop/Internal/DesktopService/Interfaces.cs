/*
 * Declares three COM interfaces that are imported by GUID through IUnknown. A module service's
 * GetNEService takes a repository id and a path and returns the neighborhood explorer service. A
 * callback interface reports the start and end of an execution for a repository and a layer URI.
 * Most service methods take a map URI as their first argument and exchange data as strings or
 * double arrays, with flags such as is_fixed passed as Int32.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
    /// <summary>
    /// Because the interface is IUnknown-based, each method is bound to a vtable slot by its
    /// declaration order, so adding, removing or reordering members breaks calls into the native
    /// object.
    /// </summary>
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("CAA91CD6-90B4-4A9F-A1A0-3997BBA1A618")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface INeighborhoodExplorerService
    {
        string ConfigureNeighborLayer(string map_uri, string active_map, string map_view_id, string in_map_uri, string spider_map_uri, string field_name);
        string LoadNeighbors(string map_uri, string field, string outputPath);
        string CalculateNeighbors(string map_uri, double[] parameters, string swmFile, string[] barriers);
        double[] GetNeighborhoodInformation(string map_uri, Int64 id);
        double[] GetMasterID(string map_uri, Int64 oid, Int32 useIndex);
        double[] GetDefaultWeightForConceptualization(string map_uri, Int64 focalId, Int64 neighId);
        string SetNeighborhoodInformation(string map_uri, Int64 id, double[] neighbors);
        string ExportNeighborhoodInformation(string map_uri, string outputPath, string parametersDescription, Int32 wtype, Int32 is_fixed, Int32 is_Standard, Int32 is_64bit);
        string Clean(string map_uri);
        string GetSpatilWeightMatrixFileInfo(string path);
        string GetStatus(string map_uri);
        string SetStatus(string map_uri, int status);
        string GetStatistics(string map_uri);
        string ResetAllEdits(string map_uri);
    }

    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("6BBBFFBA-8B01-49B1-9CA3-F9C30F4902B9")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface _INeighborhoodExplorerServiceCallback
    {
        void OnBeginExecution(int repositoryID, string layerURI);
        void OnEndExecution(int repositoryID, string layerURI, int executed);
    }

    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("DCB33695-BAB9-4D42-A798-D2BBFFAAF68B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface INeighborhoodExplorerModuleService
    {
        /// <summary>
        /// The result comes back as a COM object reference typed to the service interface above.
        /// </summary>
        INeighborhoodExplorerService GetNEService(int repID, string path);
    }

}
