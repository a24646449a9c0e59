/*
 * Declares a COM interface based on IUnknown through which a map control's content is described to
 * the code that loads it. It offers flags for the kind of content present, camera and extent, map
 * and layer definitions as XML, item layers by index, version state and data connections.
 * SetLoadResult is the one member that reports back. It takes an error string, the map URI and
 * XML, layer XML, repository ids and a temp-map flag.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("A6C8C09E-BF51-417C-B606-BAE20C4279A9")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IMapControlContentInterop
    {
        bool IsActiveProjectMap();

        bool IsActiveProjectLayers();

        bool IsLayerDefinitions();

        ArcGIS.Desktop.Internal.Mapping.CameraInfo GetCamera();

        string GetCameraSpatialReferenceXml();

        bool IsCameraEmpty();

        string GetExtentXml();

        ArcGIS.Core.CIM.MapViewingMode GetViewingMode();

        ArcGIS.Core.CIM.SceneDrawingMode GetSceneDrawingMode();

        string GetBackgroundColorXml();

        bool GetAddDefaultElevationSurface();

        string GetMapXml();

        /// <summary>
        /// The strings come back through an out SAFEARRAY of BSTR rather than a return value;
        /// GetLayersURIs and GetDataConnectionsXml use the same shape.
        /// </summary>
        void GetLayersXml([MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] layersXml);

        void GetLayersURIs([MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] layersURIs);

        string GetMapUri();

        int GetMapProjectId();

        bool IsItemContent();

        int GetItemLayerCount();

        /// <summary>
        /// GetItemLayer through GetItemLayerType all address item layers by the same integer index,
        /// counted by GetItemLayerCount.
        /// </summary>
        ESRI.ArcGIS.ItemIndex.ItemInfoValue GetItemLayer(int index);

        bool IsItemLayerPackage(int index);

        bool IsItemLayerFile(int index);

        bool IsItemLayerTable(int index);

        ArcGIS.Desktop.Mapping.SceneLayerType GetItemLayerType(int index);

        /// <summary>
        /// Pairs with GetVersionStateId, whose plain int result has no sentinel for the absent
        /// case.
        /// </summary>
        bool HasVersionStateId();

        int GetVersionStateId();

        bool IsMapItem();

        bool IsWebMapItem();

        bool IsMapPackageItem();

        ESRI.ArcGIS.ItemIndex.ItemInfoValue GetItemMap();

        string GetMapItemType();

        string GetDefaultDBPath();

        void SetLoadResult(string error, string mapURI, string mapXML, string[] layersXml, int[] repositoryIds, bool isTempMap);

        bool IsTestMode();

        bool IsDataConnectionContent();

        void GetDataConnectionsXml([MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] dataConnectionsXml);

        string GetMapSpatialReferenceXml();
    }
}
