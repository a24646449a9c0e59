/*
 * Integer shape type codes, each given an explicit value, covering points, multipoints, polylines,
 * polygons and multipatches with their M, Z and ZM variants and general forms.
 */
namespace com.esri.filegdb
{
    internal enum ShapeTypeE
    {
        /// <summary>
        /// The values are not in declaration order, so only the numbers carry meaning; casting an
        /// unlisted code gives an unnamed enum value instead of an error. For example, 0x1f is 31
        /// and 0x32 through 0x36 are 50 through 54.
        /// </summary>
        shapeNull = 0,
        shapePoint = 1,
        shapePointM = 21,
        shapePointZM = 11,
        shapePointZ = 9,
        shapeMultipoint = 8,
        shapeMultipointM = 28,
        shapeMultipointZM = 18,
        shapeMultipointZ = 20,
        shapePolyline = 3,
        shapePolylineM = 23,
        shapePolylineZM = 13,
        shapePolylineZ = 10,
        shapePolygon = 5,
        shapePolygonM = 25,
        shapePolygonZM = 15,
        shapePolygonZ = 19,
        shapeMultiPatchM = 0x1f,
        shapeMultiPatch = 0x20,
        shapeGeneralPolyline = 0x32,
        shapeGeneralPolygon = 0x33,
        shapeGeneralPoint = 0x34,
        shapeGeneralMultipoint = 0x35,
        shapeGeneralMultiPatch = 0x36
    }
}
