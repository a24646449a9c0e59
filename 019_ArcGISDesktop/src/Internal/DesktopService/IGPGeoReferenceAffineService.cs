/*
 * Declares a COM interface, bound to a native object by its GUID, that takes a layer descriptor
 * along with coordinates, a factor, point pairs or a file path. LayerInfo carries a project
 * number, two BSTR strings and a data-source kind. The interface uses IUnknown and default
 * signatures, so a failing HRESULT from any call is thrown as an exception.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;


namespace ArcGIS.Desktop.Internal.DesktopService
{
    /// <summary>
    /// Member order sets the vtable slots, so reordering or inserting methods would send calls to
    /// the wrong native entries.
    /// </summary>
    [Guid("F7FC0C75-7047-43DA-8BB5-5DD9535A4CF7")]
    [ComImport()]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IGPGeoReferenceAffineService
    {
        void ImportControlPoints([In] LayerInfo layerInfo, [In, MarshalAs(UnmanagedType.BStr)] string filePath);

        void MoveToDisplay([In] LayerInfo layerInfo, [In] double x, [In] double y, [In] double z, [In] WKSPointZ origin);

        void Move([In] LayerInfo layerInfo, [In] double x, [In] double y, [In] double z, [In] WKSPointZ origin);

        void Scale([In] LayerInfo layerInfo, [In] double scale);

        void Rotate([In] LayerInfo layerInfo, [In] double angle, [In] WKSPointZ origin);

        void Apply([In] LayerInfo layerInfo, [In] WKSPointZ from1, [In] WKSPointZ from2, [In] WKSPointZ to1, [In] WKSPointZ to2);

        void Reset([In] LayerInfo layerInfo);

        void Save([In] LayerInfo layerInfo);

        void SaveToWorkspace([In] LayerInfo layerInfo);

        void SaveAs([In] LayerInfo layerInfo, [In, MarshalAs(UnmanagedType.BStr)] string filePath);

        [return: MarshalAs(UnmanagedType.BStr)]
        string SessionInformation([In] LayerInfo layerInfo);
    }
    enum LayerDataSourceType

    {
        UnknownLayerType = 0x0,
        CadDataSourceType = 0x1,
        BimFileDataSourceType = 0x2,
    }

    /// <summary>
    /// The default sequential layout marshals fields in declaration order, so field order and types
    /// must match the native struct.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    struct LayerInfo

    {
        public int ProjectID;
        [MarshalAs(UnmanagedType.BStr)]
        public string MapURI;
        [MarshalAs(UnmanagedType.BStr)]
        public string URI;
        public LayerDataSourceType LayerType;
    }
}
