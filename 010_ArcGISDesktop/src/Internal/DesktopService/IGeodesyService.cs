/*
 * Declares three COM interfaces, each bound by its GUID, with vtable slots in declaration order
 * after IUnknown's. IGeodesyService takes numeric values with unit codes, spatial reference XML
 * strings or well-known IDs, and returns converted numbers, distances, unit names, codes, XML and
 * formatted or parsed locations. Its CreateDisplayUnitInterop makes the IDisplayUnitInterop that
 * FormatLocation, ParseLocation, FormatLocationPart and FormatLocations take as input. The other
 * two interfaces expose one coordinate system each through Get/Set pairs.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
    /// <summary>
    /// Inserting a member anywhere but the end shifts every later slot, so native callers would
    /// reach the wrong method.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("98D07BF7-766D-4673-A0BF-C1154289F4E2")]
    public interface IGeodesyService
    {
        /// <summary>
        /// ConvertDistance, ConvertArea and ConvertAngle share one shape: a double and two int unit
        /// codes, returning a double.
        /// </summary>
        double ConvertDistance(double distance, int fromUnitCode, int toUnitCode);

        double ConvertArea(double areaValue, int fromUnitCode, int toUnitCode);

        double ConvertAngle(double angleValue, int fromUnitCode, int toUnitCode);

        /// <summary>
        /// Returns a WKSPoint by value. bReverse is sent as a VARIANT_BOOL and the spatial
        /// reference XML as a BSTR.
        /// </summary>
        WKSPoint ConvertCoordinate(double x, double y, [In, MarshalAs(UnmanagedType.BStr)] string spatialRefXml,
            int unitCode, [In, MarshalAs(UnmanagedType.VariantBool)] bool bReverse);

        /// <summary>
        /// This method takes x,y pairs and a map unit code; the geodetic method below takes lat/lon
        /// pairs and spatial reference XML instead.
        /// </summary>
        double ComputeCartesianDistance(double fromX, double fromY, double toX, double toY, int mapUnitCode, int distanceUnitCode);

        double ComputeGeodeticDistance(double fromLat, double fromLon, double toLat, double toLon, string spatialRefXml, int toUnitCode);

        // Register user defined linear unit and conversion factor
        void RegisterCustomLinearUnit(long unitCode, double conversionFactor, string unitName);

        // Register user defined angular unit and conversion factor
        void RegisterCustomAngularUnit(long unitCode, double conversionFactor, string unitName);

        // Register user defined area unit and conversion factor
        void RegisterCustomAreaUnit(long unitCode, double conversionFactor, string unitName);

        /// <summary>
        /// Returns an int unit code, while the Register methods above take long codes; an int code
        /// widens to long with its value unchanged.
        /// </summary>
        int QueryUnitCode(string spatialRefXml);

        int QueryUnitCodeFromName(string unitName);

        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryUnitNameFromCode(int unitPECode);

        // Retrieve XML representation of a unit
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryUnitXml(int unitCode);

        /// <summary>
        /// These string arrays come back as SAFEARRAYs of BSTRs by default; the int[] queries below
        /// state VT_I4 explicitly.
        /// </summary>
        string[] QueryLinearUnitNames();

        string[] QueryAngularUnitNames();

        string[] QueryAreaUnitNames();

        // Retrieve PE codes of all known areal (square) unites
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
        int[] QueryAreaUnitCodes();

        // Retrieve unit display, plural and abbrev names from PE code
        void QueryLinearUnitNameValues(int peCode, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string displayName,
            [In, Out, MarshalAs(UnmanagedType.BStr)] ref string pluralName,
            [In, Out, MarshalAs(UnmanagedType.BStr)] ref string abbrevName);

        // Retrieve unit display, plural and abbrev names from PE code
        void QueryAngularUnitNameValues(int peCode, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string displayName,
            [In, Out, MarshalAs(UnmanagedType.BStr)] ref string pluralName,
            [In, Out, MarshalAs(UnmanagedType.BStr)] ref string abbrevName);

        // Retrieve unit display, plural and abbrev names from PE code
        void QueryAreaUnitNameValues(int peCode, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string displayName,
            [In, Out, MarshalAs(UnmanagedType.BStr)] ref string pluralName,
            [In, Out, MarshalAs(UnmanagedType.BStr)] ref string abbrevName);

        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryLocationUnitNameFromCode(int locationUnitCode);

        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryAbbreviationFromCode(long code);

        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryPluralFromCode(long code);

        string[] QueryLocationUnitNames();

        /// <summary>
        /// VT_I4 fixes each element as a four-byte signed int, matching int[].
        /// </summary>
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
        int[] QueryLocationUnitCodes();

        int QueryLocationUnitsCodeFromName(string unitName);

        /// <summary>
        /// Takes the location as a string plus long in and out unit codes and returns a new BSTR;
        /// the WithLinearUnits variant adds a srId.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string ConvertLocationUnit(string locString, long unitCodeIn, long unitCodeOut);

        [return: MarshalAs(UnmanagedType.BStr)]
        string ConvertLocationUnitWithLinearUnits(string locString, long unitCodeIn, long unitCodeOut,
            long srId);

        int QueryCSUnitCodeFromSrId(long wkid);

        /// <summary>
        /// Returns a double[] through default SAFEARRAY marshaling; this declaration fixes neither
        /// its length nor its element order.
        /// </summary>
        double[] QueryDomainBoundaries(long wkid);

        double[] QueryDomainBoundariesAsLatLong(long wkid);

        /// <summary>
        /// Takes a point, a wkid and a location code, and returns the answer as a VARIANT_BOOL.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool LocationInsideDomain(double x, double y, long wkid, long locationCode);

        /// <summary>
        /// Creates the IDisplayUnitInterop that the four location methods below take; the runtime
        /// wraps the returned COM reference.
        /// </summary>
        IDisplayUnitInterop CreateDisplayUnitInterop();

        /// <summary>
        /// The optional last argument lets C# callers omit it, and the compiler then passes false.
        /// </summary>
        string FormatLocation(double x, double y, string spatialRefXml, IDisplayUnitInterop unit,
            [In, MarshalAs(UnmanagedType.VariantBool)] bool addDirectiondFor180Degrees = false);

        WKSPoint ParseLocation(string location, string spatialRefXml,
            IDisplayUnitInterop unit);

        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryCoordinateSystemXml(int csPECode);

        /// <summary>
        /// Returns IDisplayUnitInterop arrays, so each element can be passed to the location
        /// methods as the unit.
        /// </summary>
        IDisplayUnitInterop[] QueryCoordinateSystemLinearUnits();

        IDisplayUnitInterop[] QueryCoordinateSystemAngularUnits();

        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryAdjustedUTMCoordinateSystemXml(double longitude, double latitude, string inUtmPcsXml);

        /// <summary>
        /// Seven VARIANT_BOOL flags follow the unit in fixed order, and none has a default, so
        /// positional callers must match that order exactly.
        /// </summary>
        string FormatLocationPart(double x, double y, string spatialRefXml, IDisplayUnitInterop unit,
            [In, MarshalAs(UnmanagedType.VariantBool)] bool bothXY, [In, MarshalAs(UnmanagedType.VariantBool)] bool onlyX,
            [In, MarshalAs(UnmanagedType.VariantBool)] bool showSymbol,
            [In, MarshalAs(UnmanagedType.VariantBool)] bool showUnits,
            [In, MarshalAs(UnmanagedType.VariantBool)] bool showDirection,
            [In, MarshalAs(UnmanagedType.VariantBool)] bool addDirectiondFor180Degrees,
            [In, MarshalAs(UnmanagedType.VariantBool)] bool truncateForGrid);

        /// <summary>
        /// Two units and count go in with the x and y arrays, and the strings come back through an
        /// out array; this declaration does not tie count to the array lengths.
        /// </summary>
        void FormatLocations(string spatialRefXml, int typeCode, IDisplayUnitInterop unit1,
    IDisplayUnitInterop unit2, int count, double[] xs, double[] ys, out string[] strings);

        /// <summary>
        /// The returned string has the same type that UnregisterSR takes as its key.
        /// </summary>
        string RegisterSR(string spatialRefXml);

        void UnregisterSR(string key);
    }

	
    /// <summary>
    /// Every property is a Get/Set pair with the getter first. Strings use BSTR, the WKID is an int
    /// and the numeric values are doubles.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("8053C133-A6F5-4704-9001-6EA384651F19")]
    public interface IGeographicCoordinateSystemInterop
    {
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetName();
        void SetName(string name);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDisplayName();
        void SetDisplayName(string displayName);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetAuthority();
        void SetAuthority(string authority);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetAngularUnitName();
        void SetAngularUnitName(string angularUnitName);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetPrimeMeridianName();
        void SetPrimeMeridianName(string primeMeridianName);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDatum();
        void SetDatum(string datum);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetSpheroid();
        void SetSpheroid(string spheroid);

        int GetWkid();
        void SetWkid(int wkid);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetWkt();
        void SetWkt(string wkt);

        double GetAngularUnit();
        void SetAngularUnit(double angularUnit);

        double GetPrimeMeridian();
        void SetPrimeMeridian(double primeMeridian);

        double GetSemimajorAxis();
        void SetSemimajorAxis(double semimajorAxis);

        double GetSemiminorAxis();
        void SetSemiminorAxis(double semiminorAxis);

        double GetInverseFlattening();
        void SetInverseFlattening(double inverseFlattening);

        INativePropertySet GetProperties();
        void SetProperties(INativePropertySet nativePropertySet);

        /// <summary>
        /// Returns a BSTR and takes no arguments; it is the only member here without a Set partner.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string GenerateWkt();
    }

    /// <summary>
    /// Every member is part of a Get/Set pair: name, authority, JSON text, formatted JSON,
    /// properties and an untyped map coordinate system.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("E438570F-5640-4E9D-BB34-5A8B78C5D02B")]
    public interface IImageCoordinateSystemInterop
    {
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetName();
        void SetName(string name);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetAuthority();
        void SetAuthority(string authority);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetJsonString();
        void SetJsonString(string jsonStr);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetFormattedJsonString();
        void SetFormattedJsonString(string jsonStr);

        INativePropertySet GetProperties();
        void SetProperties(INativePropertySet nativePropertySet);

        /// <summary>
        /// Returns object, which COM interop marshals as a VARIANT by default, so callers must cast
        /// the result.
        /// </summary>
        object GetMapCoordinateSystem();

        void SetMapCoordinateSystem(object coordinateSystem);
    }
}
