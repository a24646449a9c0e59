/*
 * Declares a COM interface that converts unit definitions between an integer unit ID, WKT text,
 * XML, JSON and a COM stream, returning UnitProperties with a name and WKT. It is IUnknown-based,
 * so calls bind by vtable slot in declaration order. Reordering, inserting or removing members
 * breaks the binding unless the native interface changes the same way. A failed HRESULT surfaces
 * as an exception, and the declared return or last out value carries the result.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;

namespace ArcGIS.Core.Internal;

[ComImport()]
[EditorBrowsable(EditorBrowsableState.Never)]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("A0B66374-EFBD-4E8D-A83B-A3CA550E191B")]
internal interface IGeometryUnitsIOP
{
    void GetUnitProperties(int unitId, string inputWkt, int unitType, out UnitProperties unitProperties, out string name,
        out string outputWkt);

    void GetUnitPropertiesFromID(int unitId, out UnitProperties unitProperties, out string name, out string wkt);

    void GetUnitPropertiesFromNameAndFactor(string name, double factor, int unitType, out int wkid, out string wkt);

    void GetUnitPropertiesFromXml(string unitXml, out UnitProperties unitProperties, out string name, out string wkt);
    string GetXmlFromUnitProperties(UnitProperties unitProperties, string name);
    string UnitPropertiesToJson(UnitProperties unitProperties, string name);
    void GetUnitPropertiesFromJson(string json, out UnitProperties unitProperties, out string name, out string wkt);


    /// <summary>
    /// The stream crosses as a COM interface pointer, and isNull is returned alongside the
    /// properties, name and WKT.
    /// </summary>
    void LoadUnitPropertiesFromStream([MarshalAs(UnmanagedType.Interface)] System.Runtime.InteropServices.ComTypes.IStream stream,
        out ArcGIS.Core.Geometry.UnitProperties unitProperties, out string name, out string wkt, out bool isNull);
    void SaveUnitPropertiesToStream(UnitProperties unitProperties, string name,
        [MarshalAs(UnmanagedType.Interface)] System.Runtime.InteropServices.ComTypes.IStream stream);
}
