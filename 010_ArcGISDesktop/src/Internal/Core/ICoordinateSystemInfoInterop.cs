/*
 * Exposes a native coordinate system record over COM: paired getters and setters for the factory
 * code, WKT, names, category, spatial reference XML and path, plus an extent filter.
 */
namespace ArcGIS.Desktop.Internal.Core
{
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using DesktopService;

    /// <summary>
    /// As an IUnknown-based COM import, method order defines the vtable slots, so the members must
    /// stay in this order.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("63559861-7306-4046-9E3F-09EBDCAA38B3")]
    public interface ICoordinateSystemInfoInterop
    {
        int GetFactoryCode();

        void SetFactoryCode(int code);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetWKT();

        void SetWKT(string wkt);

        string[] GetNames();


        void SetNames(string[] names);

        CoordinateSystemCategories GetCategory();

        void SetCategory(CoordinateSystemCategories category);

        /// <summary>
        /// Returned as a one-byte boolean rather than the default COM VARIANT_BOOL.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        bool Filter(double xmin, double ymin, double xmax, double ymax);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetSpatialReferenceXML();

        void SetSpatialReferenceXML(string srxml);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetPath();

        void SetPath(string path);
    }
}
