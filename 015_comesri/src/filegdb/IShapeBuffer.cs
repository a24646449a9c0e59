/*
 * Defines shared static lookup maps keyed by integer id, plus single-bit flag constants for a raw
 * shape type integer. Each high bit marks one feature, and the low eight bits, selected by
 * shapeBasicTypeMask, hold the basic type. MultiPartShapeBufferJ.HasZs tests shapeHasZs against
 * ShapeType.Raw.
 */
using com.esri.collections;
using ArcGIS.Core.CIM;

namespace com.esri.filegdb
{
  internal interface IShapeBuffer
  {
    internal static com.esri.collections.SortedIntMap<ShapeTypeE> id2ShapeType = new com.esri.collections.SortedIntMap<ShapeTypeE>();
    internal static com.esri.collections.SortedIntMap<mitaDorType> id2GeometryType = new com.esri.collections.SortedIntMap<mitaDorType>();
    /// <summary>
    /// This is the sign bit, so the constant is negative as an int, and a test must compare the
    /// masked value with zero rather than with "greater than zero".
    /// </summary>
    internal static int shapeHasZs = unchecked( (int) 0x80000000); // -2147483648
    internal static int shapeHasMs = unchecked( (int) 0x40000000); // 1073741824
    internal static int shapeHasCurves = unchecked( (int) 0x20000000); // 536870912
    internal static int shapeHasIDs = unchecked( (int) 0x10000000); // 268435456
    internal static int shapeHasNormals = unchecked( (int) 0x8000000); // 134217728
    internal static int shapeHasTextures = unchecked( (int) 0x4000000); //  67108864
    internal static int shapeHasPartIDs = unchecked( (int) 0x2000000); // 33554432
    internal static int shapeHasMaterials = unchecked( (int) 0x1000000); // 16777216
    internal static int shapeIsCompressed = unchecked( (int) 0x800000); // 8388608
    /// <summary>
    /// Masking keeps bits 0 to 7, so a raw value of shapeHasZs | 5 reduces to 5.
    /// </summary>
    internal static int shapeBasicTypeMask = unchecked( (int) 0xff ); // 255
  }
}
