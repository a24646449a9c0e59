/*
 * Declares a COM interface that gets and sets a native point's X, Y, Z, M and ID by handle. It
 * also converts a Coordinate to and from a geographic coordinate string, under a spatial reference
 * given as a SpatialReferenceTiny value plus two WKT strings.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Internal.Geometry;

namespace ArcGIS.Core.Internal
{
    /// <summary>
    /// All three COM attributes sit on one line, and members map to vtable slots in declaration
    /// order.
    /// </summary>
    [ComImport, EditorBrowsable(EditorBrowsableState.Never), Guid("418B9C8C-B68C-4C05-9152-36C6C8538FD3"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IPointIOP
    {
        void SetX(IntPtr handle, double X);
        void SetY(IntPtr handle, double Y);
        void SetZ(IntPtr handle, double Z);
        void SetM(IntPtr handle, double M);
        void SetID(IntPtr handle, int ID);
        double GetX(IntPtr handle);
        double GetY(IntPtr handle);
        double GetZ(IntPtr handle);
        double GetM(IntPtr handle);
        int GetID(IntPtr handle);
        /// <summary>
        /// conversionType and mode are raw int codes. numDigits, rounding and addSpaces are
        /// formatting options passed with them.
        /// </summary>
        string ToGeoCoordinateString(Coordinate coordinate, SpatialReferenceTiny srTiny, string wkt, string vWkt, int conversionType, int mode, int numDigits, bool rounding, bool addSpaces);
        /// <summary>
        /// Takes the same spatial reference and code arguments as the method above, without the
        /// formatting options, and returns a Coordinate by value.
        /// </summary>
        Coordinate FromGeoCoordinateString(string geoCoordString, SpatialReferenceTiny srTiny, string wkt, string vWkt, int conversionType, int mode);
    }
}
