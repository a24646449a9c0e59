/*
 * Wraps a raw integer shape code, whose low bits give a basic shape type and whose higher bits
 * carry feature flags, and derives views of it on demand. A static table built once maps each
 * basic code to one of five mitaDorType categories. GeometryType masks off the flag bits before
 * the lookup. ToString spells out the basic code, each set flag, the enum name and the raw hex.
 */
using ArcGIS.Core.CIM;
using com.esri.util;
using System;
using System.Collections.Generic;
using System.Text;

namespace com.esri.filegdb
{
  sealed class ShapeType
  {
    /// <summary>
    /// The table ignores dimensionality: the plain, M, Z, ZM and General variants of a shape share
    /// one category, so shapePolylineZ and shapeGeneralPolyline both give mitaDorPolyline.
    /// </summary>
    static readonly Dictionary<ShapeTypeE, mitaDorType> typeE2geometryType;
    /// <summary>
    /// Holds the code exactly as given, flag bits included, and nothing validates it.
    /// </summary>
    internal int type;

    /// <summary>
    /// Runs once before the class is first used, so GeometryType always sees a filled table.
    /// </summary>
    static ShapeType()
    {
      typeE2geometryType = new Dictionary<ShapeTypeE, mitaDorType>();
      typeE2geometryType[ShapeTypeE.shapeNull] = mitaDorType.mitaDorNull;
      typeE2geometryType[ShapeTypeE.shapePoint] = mitaDorType.mitaDorPoint;
      typeE2geometryType[ShapeTypeE.shapePointM] = mitaDorType.mitaDorPoint;
      typeE2geometryType[ShapeTypeE.shapePointZM] = mitaDorType.mitaDorPoint;
      typeE2geometryType[ShapeTypeE.shapePointZ] = mitaDorType.mitaDorPoint;

      typeE2geometryType[ShapeTypeE.shapeMultipoint] = mitaDorType.mitaDorMultipoint;
      typeE2geometryType[ShapeTypeE.shapeMultipointM] = mitaDorType.mitaDorMultipoint;
      typeE2geometryType[ShapeTypeE.shapeMultipointZM] = mitaDorType.mitaDorMultipoint;
      typeE2geometryType[ShapeTypeE.shapeMultipointZ] = mitaDorType.mitaDorMultipoint;

      typeE2geometryType[ShapeTypeE.shapePolyline] = mitaDorType.mitaDorPolyline;
      typeE2geometryType[ShapeTypeE.shapePolylineM] = mitaDorType.mitaDorPolyline;
      typeE2geometryType[ShapeTypeE.shapePolylineZM] = mitaDorType.mitaDorPolyline;
      typeE2geometryType[ShapeTypeE.shapePolylineZ] = mitaDorType.mitaDorPolyline;

      typeE2geometryType[ShapeTypeE.shapePolygon] = mitaDorType.mitaDorPolygon;
      typeE2geometryType[ShapeTypeE.shapePolygonM] = mitaDorType.mitaDorPolygon;
      typeE2geometryType[ShapeTypeE.shapePolygonZM] = mitaDorType.mitaDorPolygon;
      typeE2geometryType[ShapeTypeE.shapePolygonZ] = mitaDorType.mitaDorPolygon;

      typeE2geometryType[ShapeTypeE.shapeMultiPatchM] = mitaDorType.mitaDorMultiPatch;
      typeE2geometryType[ShapeTypeE.shapeMultiPatch] = mitaDorType.mitaDorMultiPatch;

      typeE2geometryType[ShapeTypeE.shapeGeneralPolyline] = mitaDorType.mitaDorPolyline;
      typeE2geometryType[ShapeTypeE.shapeGeneralPolygon] = mitaDorType.mitaDorPolygon;
      typeE2geometryType[ShapeTypeE.shapeGeneralPoint] = mitaDorType.mitaDorPoint;
      typeE2geometryType[ShapeTypeE.shapeGeneralMultipoint] = mitaDorType.mitaDorMultipoint;
      typeE2geometryType[ShapeTypeE.shapeGeneralMultiPatch] = mitaDorType.mitaDorMultiPatch;
    }

    /// <summary>
    /// Any int is accepted here; an unknown basic code fails only later, when GeometryType is read.
    /// </summary>
    internal ShapeType(int type)
    {
      this.type = type;
    }

    /// <summary>
    /// Casts the whole value without masking, so a code with flag bits set may match no named
    /// member, and its enum name then prints as a number.
    /// </summary>
    internal ShapeTypeE TypeE
    {
      get { return (ShapeTypeE)type; }
    }

    internal int Raw
    {
      get { return type; }
    }

    internal mitaDorType GeometryType
    {
      // Flag bits are masked off first; the dictionary indexer throws KeyNotFoundException for any
      // basic code not registered in the static constructor.
      get { return typeE2geometryType[(ShapeTypeE)(type & IShapeBuffer.shapeBasicTypeMask)]; }
    }

    /// <summary>
    /// Flags are tested one by one in a fixed order, so the output order never depends on bit
    /// order, and several flags can appear together.
    /// </summary>
    public override String ToString()
    {
      StringBuilder sb = new StringBuilder();
      sb.Append(type & IShapeBuffer.shapeBasicTypeMask);
      if ((type & IShapeBuffer.shapeHasZs) != 0)
      {
        sb.Append(",esriShapeHasZs");
      }
      if ((type & IShapeBuffer.shapeHasMs) != 0)
      {
        sb.Append(",esriShapeHasMs");
      }
      if ((type & IShapeBuffer.shapeHasCurves) != 0)
      {
        sb.Append(",esriShapeHasCurves");
      }
      if ((type & IShapeBuffer.shapeHasIDs) != 0)
      {
        sb.Append(",esriShapeHasIDs");
      }
      if ((type & IShapeBuffer.shapeHasNormals) != 0)
      {
        sb.Append(",esriShapeHasNormals");
      }
      if ((type & IShapeBuffer.shapeHasTextures) != 0)
      {
        sb.Append(",esriShapeHasTextures");
      }
      if ((type & IShapeBuffer.shapeHasPartIDs) != 0)
      {
        sb.Append(",esriShapeHasPartIDs");
      }
      if ((type & IShapeBuffer.shapeHasMaterials) != 0)
      {
        sb.Append(",esriShapeHasMaterials");
      }
      if ((type & IShapeBuffer.shapeIsCompressed) != 0)
      {
        sb.Append(",esriShapeIsCompressed");
      }
      sb.Append(" - " + TypeE.ToString());
      // The hex is lowercase with no prefix and is formatted with the fixed TextUtilities.EN_US
      // culture.
      return sb.ToString() + " [" + type.ToString("x", TextUtilities.EN_US) + "]";
    }
  }
}
