/*
 * Reads and writes geometry shape buffers. Each buffer is a byte array that starts with an int32
 * shape type, followed by a 32-byte XY envelope and then sections specific to the type. The low
 * byte of the shape type selects the geometry kind, and the high bits flag Z, M, ID, curves,
 * normals, textures and materials. Readers find a section by recomputing its offset from the
 * header on every call (GetPointsOffset, GetAttributeOffsets and the multipatch chain that starts
 * at GetNumNormalsOffset), so no offsets are cached between calls. Writers usually compute the
 * exact size first and then fill the buffer front to back; the multipart writer keeps one running
 * cursor per section in a dictionary keyed by the class constants. Offsets used by the writers and
 * readers here must agree, so a layout change on one side has to be mirrored on the other.
 */
using ArcGIS.Core.Graphics;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Geometry.Exceptions;
using Color = System.Windows.Media.Color;

#nullable disable

namespace ArcGIS.Core.Internal.Geometry
{
	/// <summary>
	/// Static helpers with no per-call state. The only shared objects are the read-only
	/// multipartGenericTypes lookup and the static byte ArrayPool used by the pooled point and
	/// envelope writers. Arrays rented from that pool must go back through ReturnPooledBuffer.
	/// </summary>
	internal static	class ShapeBufferHelper
	{
      /// <summary>
      /// Keys 1 to 8 name slots in the minMaxValues dictionary that CreateMultipartBufferFromParts
      /// and WritePointToBuffer fill with running X, Y, Z and M extremes. That code indexes the
      /// dictionary with the same numbers written as literals, so these values must not change.
      /// </summary>
      private const int xMinKey = 1;
      private const int yMinKey = 2;
      private const int xMaxKey = 3;
      private const int yMaxKey = 4;
      private const int zMinKey = 5;
      private const int zMaxKey = 6;
      private const int mMinKey = 7;
      private const int mMaxKey = 8;
      /// <summary>
      /// Keys 9 to 16 name write cursors in the offsets dictionary used while a multipart buffer is
      /// built. Two of them also serve as byte sizes elsewhere. idOffsetKey (16) is used as the
      /// size of one XY pair and of a Z or M range. zOffsetKey (12) is used as the geometry-bag
      /// header size, the offset of Y in a point buffer and the size of one normal. Changing either
      /// value changes those layouts too.
      /// </summary>
      private const int partsOffsetKey = 9;
      private const int pointsOffsetKey = 10;
      private const int zMinOffsetKey = 11;
      private const int zOffsetKey = 12;
      private const int mMinOffsetKey = 13;
      private const int mOffsetKey = 14;
      private const int curvesOffsetKey = 15;
      private const int idOffsetKey = 16;

      /// <summary>
      /// Attribute flags stored in the int32 at byte 4 of a geometry-bag buffer. GetIsZAware,
      /// GetIsMAware and GetIsIDAware test the same 0x80, 0x40 and 0x10 bits when the buffer is a
      /// bag.
      /// </summary>
      private enum GeometryAttributes
      {
        EsriAttributeNone = 0,
        EsriAttributeZ = 0x80,
        EsriAttributeM = 0x40,
        EsriAttributeID = 0x10,
        EsriAttributeAll = 0xFF
      };

      /// <summary>
      /// A geometry bag keeps its member count in the int32 at byte 8, after the type and attribute
      /// ints. Every other type is read at byte 36, just after the type int and the 32-byte
      /// envelope. That slot holds the part count for polylines, polygons and multipatches, and the
      /// point count for multipoints. A null buffer gives 0 without any read.
      /// </summary>
      internal static int GetCountOfParts(this byte[] buffer)
      {
        if (buffer == null)
          return 0;
        // is it a geometry bag?
        int offset;
        // GetGeometryType throws for a Null shape type or an unknown low byte, so this call also
        // validates the header.
        if (GetGeometryType(buffer) == GeometryType.GeometryBag)
          offset = 8;
        else // container
          offset = 36;
        return ByteBuffer.ReadInt32(buffer, offset);
      }

      /// <summary>
      /// Counts the parts that own at least one point by walking the part start-index table at byte
      /// 44. Each part ends where the next one starts, and the last part ends at the point count.
      /// Example with starts [0, 0, 5] and 9 points: part 0 ends at 0 and is skipped, parts 1 and 2
      /// end at 5 and 9, giving 2. The first start must be 0 and starts must not decrease;
      /// otherwise GeometryObjectException is thrown.
      /// </summary>
      internal static int GetCountOfNonEmptyParts(byte[] buffer)
      {
        GeometryType geomType = GetGeometryType(buffer);
        // Only polylines and polygons have this header layout; every other type throws
        // ArgumentException.
        if (geomType != GeometryType.Polygon && geomType != GeometryType.Polyline)
          throw new ArgumentException(GeometryResources.GeometryWrongType);
        if (buffer == null)
          return 0;
        int parts_offset = 36;
        int count_of_points = ShapeBufferHelper.GetCountOfPoints(buffer);
        // The part count sits at byte 36 and the point count at byte 40 of the multipart header.
        int count_of_parts = ByteBuffer.ReadInt32(buffer, parts_offset);
        if (count_of_parts == 0)
          return 0;
        int point_index = 44;
        int prev_point_index = ByteBuffer.ReadInt32(buffer, point_index);
        // The table's first entry must be 0, so a buffer whose first part starts anywhere else is
        // rejected.
        if (prev_point_index != 0)
          throw new GeometryObjectException(-2147188982, null);
        point_index += 4;
        int non_empty_parts = 0;
        for (int part = 0; part < count_of_parts; part++)
        {
          // The last part has no following table entry, so it ends at the total point count.
          int p_point_index = count_of_points;
          if (part + 1 < count_of_parts)
          {
            p_point_index = ByteBuffer.ReadInt32(buffer, point_index);
            point_index += 4;
          }
          // nonsense geometry
          if (p_point_index < prev_point_index)
            throw new GeometryObjectException(-2147188982, null);

          // A part whose end equals the previous end holds no points. prev_point_index is left
          // unchanged, so the next part is measured from the same place.
          if (p_point_index == prev_point_index)
            continue;
          prev_point_index = p_point_index;
          ++non_empty_parts;
        }
        return non_empty_parts;
      }

      /// <summary>
      /// A point always counts as 1 without reading a count. Multipoints store their count at byte
      /// 36, and polylines, polygons and multipatches at byte 40, after the part count. The offset
      /// parameter lets the same read work on a geometry embedded inside a bag. Geometry bags and
      /// any other type throw InvalidOperationException.
      /// </summary>
      internal static int GetCountOfPoints(byte[] buffer, int offset = 0)
      {
        GeometryType geomType = GetGeometryType(buffer, offset);
        if (geomType == GeometryType.Point)
          return 1;
        switch (geomType)
        {
          case GeometryType.Multipoint:
            if (buffer == null)
              return 0;
            offset += 36;
            break;
          case GeometryType.Polyline:
          case GeometryType.Polygon:
          case GeometryType.Multipatch:
            if (buffer == null)
              return 0;
            offset += 40;
            break;
          default:
            throw new InvalidOperationException();
        }
        return ByteBuffer.ReadInt32(buffer, offset);
      }

      /// <summary>
      /// Sums the point counts of the geometries inside a bag. After the 12-byte bag header
      /// (zOffsetKey), each member is stored as an int32 byte length followed by its own shape
      /// buffer. The loop reads the length, counts the points of the embedded buffer at that
      /// position, then jumps over it.
      /// </summary>
      internal static int GetGeometryBagCountOfPoints(byte[] buffer)
      {
        int totalPointsCount = 0;
        int count = GetCountOfParts(buffer);
        int offset = zOffsetKey; // the first length int is here
        for (int geomIndex = 0; geomIndex < count; ++geomIndex)
        {
          int length = ByteBuffer.ReadInt32(buffer, offset);
          offset += 4;
          // offset now points at the embedded geometry's own type int, and GetCountOfPoints reads
          // its count relative to that position.
          totalPointsCount += GetCountOfPoints(buffer, offset);
          offset += length;
        }
        return totalPointsCount;

      }

      /// <summary>
      /// Returns 0 without touching the material section when the materials flag bit is clear.
      /// Otherwise the count is read at the offset found by walking the multipatch sections that
      /// precede the materials.
      /// </summary>
      internal static int GetMaterialCount(byte[] buffer)
      {
        if (!GetHasMaterials(buffer))
          return 0;
        int offset = GetNumMaterialsOffset(buffer);
        return ByteBuffer.ReadInt32(buffer, offset);
      }

      /// <summary>
      /// Number of texture vertices shared by all patches, or 0 when the textures flag bit is
      /// clear.
      /// </summary>
      internal static int GetTextureVertexCount(byte[] buffer)
      {
        if (!GetHasTextures(buffer))
          return 0;
        int offset = GetNumTexturesOffset(buffer);
        return ByteBuffer.ReadInt32(buffer, offset);
      }

      /// <summary>
      /// Counts the texture vertices that belong to one patch. The texture section holds the vertex
      /// count, the dimension, then one int32 start index per part. A patch's count is the next
      /// patch's start minus its own, or the total minus its own for the last patch. Example: total
      /// 20 and starts [0, 8, 14] give 6 for patch 1 (14 - 8) and 6 for patch 2 (20 - 14). The
      /// textures flag is not checked here; GetPatchTextureCoordinates checks it before calling.
      /// </summary>
      internal static int GetPatchTextureVertexCount(this byte[] buffer, int patchIndex)
      {
        int numTexturesOffset = ShapeBufferHelper.GetNumTexturesOffset(buffer);
        int textureVertexCount = ByteBuffer.ReadInt32(buffer, numTexturesOffset);
        int patchIndexOffset = numTexturesOffset + 4;
        // The dimension value is read and discarded; the next line steps past this int to the
        // start-index table.
        ByteBuffer.ReadInt32(buffer, patchIndexOffset); // the dimension
        int patchStartOffset = patchIndexOffset + 4;
        patchStartOffset += patchIndex * 4;
        int patchFirstTextureVertex = ByteBuffer.ReadInt32(buffer, patchStartOffset);
        int numOfTxVts = 0;
        int count = GetCountOfParts(buffer);
        // When a later patch exists, its start index bounds this patch; otherwise the total vertex
        // count does.
        if (patchIndex < count - 1)
        {
          patchStartOffset += 4;
          numOfTxVts = ByteBuffer.ReadInt32(buffer, patchStartOffset);
          return numOfTxVts - patchFirstTextureVertex;
        }
        return textureVertexCount - patchFirstTextureVertex;
      }

      /// <summary>
      /// Counts the points in one patch from the part start-index table at byte 44. The count is
      /// the next start minus this start, or the total points minus this start for the last patch.
      /// Example: starts [0, 4, 10] with 16 points give 4, 6 and 6.
      /// </summary>
      internal static int GetPatchPointCount(this byte[] buffer, int patchIndex)
      {
        int patchStartOffset = 44 + patchIndex * 4;
        int patchFirstPoint = ByteBuffer.ReadInt32(buffer, patchStartOffset);
        int count = GetCountOfParts(buffer);
        int pointCount;
        if (patchIndex < count - 1)
        {
          patchStartOffset += 4;
          int nextPatchFirstPoint = ByteBuffer.ReadInt32(buffer, patchStartOffset);
          pointCount = nextPatchFirstPoint - patchFirstPoint;
        }
        else
        {
          int pointCnt = ShapeBufferHelper.GetCountOfPoints(buffer);
          pointCount = pointCnt - patchFirstPoint;
        }
        return pointCount;
      }

      /// <summary>
      /// Maps the shape type at offset to a GeometryType. The whole int32 value 17 marks a geometry
      /// bag. Every other value is classified by its low byte only, so the flag bits in the upper
      /// bytes never change the result. A Null shape type throws GeometryObjectException, and an
      /// unrecognised low byte throws GeometryException with the value in its message.
      /// </summary>
      internal static GeometryType GetGeometryType(byte[] buffer, int offset = 0)
      {
        int shapeType = ByteBuffer.ReadInt32(buffer, offset);
        if (shapeType == 17)
          return GeometryType.GeometryBag;
        // Masking with 0xff drops the flag bits, so a Z-, M- and ID-aware general type maps the
        // same way as the plain one.
        ShapeType maskedType = (ShapeType)(shapeType & 0xff);
        switch (maskedType)
        {
          case ShapeType.Null:
            throw new GeometryObjectException(-2147188963, null);
          case ShapeType.Point:
          case ShapeType.PointZ:
          case ShapeType.PointZM:
          case ShapeType.PointM:
            return GeometryType.Point;
          case ShapeType.MultiPoint:
          case ShapeType.MultiPointZM:
          case ShapeType.MultiPointZ:
          case ShapeType.MultiPointM:
            return GeometryType.Multipoint;
          case ShapeType.PolyLine:
          case ShapeType.PolyLineZ:
          case ShapeType.PolyLineZM:
          case ShapeType.PolyLineM:
            return GeometryType.Polyline;
          case ShapeType.Polygon:
          case ShapeType.PolygonZM:
          case ShapeType.PolygonZ:
          case ShapeType.PolygonM:
            return GeometryType.Polygon;
          case ShapeType.MultiPatchM:
          case ShapeType.MultiPatch:
            return GeometryType.Multipatch;
          case ShapeType.GeneralPolyline:
            return GeometryType.Polyline;
          case ShapeType.GeneralPolygon:
            return GeometryType.Polygon;
          case ShapeType.GeneralPoint:
            return GeometryType.Point;
          case ShapeType.GeneralMultiPoint:
            return GeometryType.Multipoint;
          case ShapeType.GeneralMultiPatch:
            return GeometryType.Multipatch;
          default:
            throw new ArcGIS.Core.Geometry.Exceptions.GeometryException(string.Format("Unknown shape type {0}", (object) (int) maskedType), 0, (Exception) null);
        }
      }

      /// <summary>
      /// Builds a multipoint shape type from the general multipoint code plus flag bits. The sign
      /// bit (int.MinValue, 0x80000000) marks Z, 0x40000000 marks M and 0x10000000 marks ID.
      /// GetIsZAware, GetIsMAware and GetIsIDAware read these same bits back from general types.
      /// </summary>
      internal static ShapeType GetMultipointShapeType(bool isZAware, bool isMAware, bool isIDAware)
      {
        // start off with GeneralMultiPoint which have no offset attribute
        int shapeType = (int)ShapeType.GeneralMultiPoint;
        if (isZAware)
          shapeType |= int.MinValue;
        if (isMAware)
          shapeType |= 0x40000000;
        if (isIDAware)
          shapeType |= 0x10000000;
        return (ShapeType)shapeType;
      }

      /// <summary>
      /// Lookup for multipart types that need neither IDs nor curves. It is indexed with Z in bit
      /// 0, M in bit 1 and polygon in bit 2, so the entry order must match that bit layout.
      /// </summary>
      private static ShapeType[] multipartGenericTypes = new ShapeType[8]
      {
        ShapeType.PolyLine,
        ShapeType.PolyLineZ,
        ShapeType.PolyLineM,
        ShapeType.PolyLineZM,
        ShapeType.Polygon,
        ShapeType.PolygonZ,
        ShapeType.PolygonM,
        ShapeType.PolygonZM
      };

      /// <summary>
      /// Chooses the shape type written at the head of a polyline or polygon buffer. With IDs or
      /// curves present, the type is a base code (51 for polygons, 50 for polylines) plus the Z, M
      /// and ID flag bits and the curve bit 0x20000000 that GetHasCurves tests. Otherwise a fixed
      /// type comes from multipartGenericTypes. For example, a Z-aware polygon without M gives
      /// index 1 | 0 | 4 = 5, which is PolygonZ.
      /// </summary>
      internal static ShapeType GetMultipartShapeType(bool isPolygon, bool isZAware, bool isMAware, bool isIDAware, bool hasCurves)
      {
        ShapeType shapeType;
        if (isIDAware || hasCurves)
        {
          int shapeTypeBits = isPolygon ? 51 : 50;
          if (isZAware)
            shapeTypeBits |= int.MinValue;
          if (isMAware)
            shapeTypeBits |= 1073741824;
          if (isIDAware)
            shapeTypeBits |= 268435456;
          if (hasCurves)
            shapeTypeBits |= 536870912;
          shapeType = (ShapeType)shapeTypeBits;
        }
        else
        {
          // use the array for non-ID and non-curve shapes
          int index = 0;
          index |= isZAware ? 1 : 0;
          index |= (isMAware ? 1 : 0) << 1;
          index |= (isPolygon ? 1 : 0) << 2;
          shapeType = multipartGenericTypes[index];
        }
        return shapeType;
      }

      /// <summary>
      /// A null buffer is not Z-aware. For a geometry bag, the answer comes from bit 0x80 of the
      /// attribute int at byte 4. Fixed Z and ZM types and both multipatch types always report
      /// true. General types report the sign bit of the shape type, and every other type reports
      /// false.
      /// </summary>
      internal static bool GetIsZAware(this byte[] buffer)
      {
        if (buffer == null)
          return false;
        // geometry bag
        if (GetGeometryType(buffer) == GeometryType.GeometryBag)
        {
          int gba_attrs = ByteBuffer.ReadInt32(buffer, 4);
          return (gba_attrs & 0x80) != 0;
        }

        uint uType = (uint)ByteBuffer.ReadInt32(buffer, 0);
        switch ((ShapeType)(uType & 0xff))
        {
          case ShapeType.PointZ:
          case ShapeType.PointZM:
          case ShapeType.MultiPointZM:
          case ShapeType.MultiPointZ:
          case ShapeType.PolyLineZ:
          case ShapeType.PolyLineZM:
          case ShapeType.PolygonZM:
          case ShapeType.PolygonZ:
          case ShapeType.MultiPatchM:
          case ShapeType.MultiPatch:
            return true;
          case ShapeType.GeneralPolyline:
          case ShapeType.GeneralPolygon:
          case ShapeType.GeneralPoint:
          case ShapeType.GeneralMultiPoint:
          case ShapeType.GeneralMultiPatch:
            return (uType & 0x80000000u) != 0;
          default:
            return false;
        }
      }

      /// <summary>
      /// Follows the same pattern as GetIsZAware, using bag bit 0x40 and general flag 0x40000000.
      /// The two fixed multipatch types are different: M is inferred from whether the buffer is
      /// long enough to hold an M block after the XY and Z blocks.
      /// </summary>
      internal static bool GetIsMAware(this byte[] buffer)
      {
        if (buffer == null)
          return false;
        // geometry bag
        if (GetGeometryType(buffer) == GeometryType.GeometryBag)
        {
          int gba_attrs = ByteBuffer.ReadInt32(buffer, 4);
          return (gba_attrs & 0x40) != 0;
        }
        int uType = ByteBuffer.ReadInt32(buffer, 0);
        switch ((ShapeType)(uType & 0xff))
        {
          case ShapeType.PointZM:
          case ShapeType.PointM:
          case ShapeType.MultiPointZM:
          case ShapeType.MultiPointM:
          case ShapeType.PolyLineZM:
          case ShapeType.PolyLineM:
          case ShapeType.PolygonZM:
          case ShapeType.PolygonM:
            return true;
          case ShapeType.MultiPatchM:
          case ShapeType.MultiPatch:
            // Expected end of the M block: XY pairs (16 bytes each, via idOffsetKey), a 16-byte Z
            // range plus 8 bytes per Z, then a 16-byte M range plus 8 bytes per M. Example: points
            // at byte 68 and 3 points give 68 + 48 + 40 + 40 = 196. A buffer shorter than 195
            // bytes is then treated as having no Ms.
            int pointsOffset = GetPointsOffset(buffer);
            int pointCount = ShapeBufferHelper.GetCountOfPoints(buffer, 0);
            int endOfMsOffset = pointsOffset + pointCount * idOffsetKey; // xy values
            endOfMsOffset += 16 + pointCount * 8; // z range and z values
            endOfMsOffset += 16 + pointCount * 8; // m range and m values
            if (buffer.Length < endOfMsOffset - 1)
              return false; // buffer too small to hold m values
            return true;
          case ShapeType.GeneralPolyline:
          case ShapeType.GeneralPolygon:
          case ShapeType.GeneralPoint:
          case ShapeType.GeneralMultiPoint:
          case ShapeType.GeneralMultiPatch:
            return (uType & 0x40000000) != 0;
          default:
              return false;
        }
      }

      /// <summary>
      /// ID awareness comes from bag bit 0x10 at byte 4, and otherwise from bit 0x10000000 of the
      /// shape type for every type, fixed or general.
      /// </summary>
      internal static bool GetIsIDAware(this byte[] buffer)
      {
        if (buffer == null)
          return false;
        // geometry bag
        if (GetGeometryType(buffer) == GeometryType.GeometryBag)
        {
          int gba_attrs = ByteBuffer.ReadInt32(buffer, 4);
          return (gba_attrs & 0x10) != 0;
        }

        int uType = ByteBuffer.ReadInt32(buffer, 0);
        if ((uType & 0x10000000) != 0x0)
          return true;
        return false;
      }

      /// <summary>
      /// Tests the curve flag 0x20000000 of the shape type. Unlike the awareness checks, it has no
      /// null case and no bag case.
      /// </summary>
      internal static bool GetHasCurves(this byte[] buffer)
      {
        int uType = ByteBuffer.ReadInt32(buffer, 0);
        return ((uType & 0x20000000) != 0x0);
      }

      /// <summary>
      /// Decodes a point buffer: int32 type, then X and Y doubles (20 bytes minimum), then optional
      /// Z and M doubles and an ID int32, in that order, as flagged. TranslateFromAVNaN turns
      /// values below -1e38 into NaN. bufferSize is checked before each optional read, so a short
      /// buffer throws GeometryInvalidBufferSizeException. When X or Y is NaN the point is empty
      /// and no optional value is read. It then keeps Z 0, M NaN and ID 0, while the aware flags
      /// still report what the type says.
      /// </summary>
      internal static Coordinate GetCoordinateFromPointBuffer(byte[] buffer, long bufferSize, out bool hasz, out bool hasm, out bool hasId)
      {
        if (GetGeometryType(buffer) != GeometryType.Point)
          throw new ArgumentException(GeometryResources.GeometryWrongType);
        if (bufferSize < 20L)
          throw new GeometryInvalidBufferSizeException();
        int offset = 4;
        double x = ShapeBufferHelper.TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, offset));
        offset += 8;
        double y = ShapeBufferHelper.TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, offset));
        offset += 8;
        int isEmpty = double.IsNaN(x) || double.IsNaN(y) ? 1 : 0;
        hasz = ShapeBufferHelper.GetIsZAware(buffer);
        hasm = ShapeBufferHelper.GetIsMAware(buffer);
        hasId = ShapeBufferHelper.GetIsIDAware(buffer);
        double z = 0.0;
        double m = double.NaN;
        int id = 0;
        if (isEmpty == 0)
        {
          if (hasz)
          {
            // Each optional read is bounded by the caller's bufferSize rather than buffer.Length.
            if (bufferSize < (long)(offset + 8))
              throw new GeometryInvalidBufferSizeException();
            z = ShapeBufferHelper.TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, offset));
            offset += 8;
          }
          if (hasm)
          {
            if (bufferSize < (long)(offset + 8))
              throw new GeometryInvalidBufferSizeException();
            m = ShapeBufferHelper.TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, offset));
            offset += 8;
          }
          if (hasId)
          {
            if (bufferSize < (long)(offset + 4))
              throw new GeometryInvalidBufferSizeException();
            id = ByteBuffer.ReadInt32(buffer, offset);
            offset += 4;
          }
        }
        return new Coordinate(x, y, z, m, id, hasz, hasm, hasId);
      }

      /// <summary>
      /// Dispatches on geometry type to the extent reader for that layout. Geometry bags are
      /// handled by unioning their members' extents, with knownSimple false.
      /// </summary>
      internal static ArcGIS.Core.Geometry.Envelope GetExtentFromBuffer(this byte[] buffer, SpatialReference sr)
      {
        switch (ShapeBufferHelper.GetGeometryType(buffer))
        {
          case GeometryType.Point:
            return ShapeBufferHelper.GetEnvelopeFromPointBuffer(buffer, sr);
          case GeometryType.Multipoint:
            return ShapeBufferHelper.GetEnvelopeFromMultipointBuffer(buffer, sr);
          case GeometryType.Polyline:
          case GeometryType.Polygon:
            return ShapeBufferHelper.GetEnvelopeFromMultipartBuffer(buffer, sr);
          case GeometryType.Multipatch:
            return ShapeBufferHelper.GetEnvelopeFromMultipatchBuffer(buffer, sr);
          case GeometryType.GeometryBag:
            return ShapeBufferHelper.GetEnvelopeFromGeometryBagBuffer(buffer, sr, false);
          default:
            throw new NotImplementedException();
        }
      }

      /// <summary>
      /// Reads the XY extent from the header, then finds where the Z, M and ID sections start. That
      /// is 44 header bytes, plus 4 per part start index, plus 16 per XY pair. Example: 2 parts and
      /// 10 points give 44 + 8 + 160 = 212, where the Z range begins if the buffer is Z-aware.
      /// GetAttributesMinMax then fills in the Z, M and ID extremes and the aware flags.
      /// </summary>
      internal static void GetEnvelopeCoordsFromMultipartBuffer(byte[] buffer, long bufferSize, out Coordinate minCoord, out Coordinate maxCoord)
      {
        if (bufferSize < 36L)
          throw new GeometryInvalidBufferSizeException();
        ShapeBufferHelper.GetEnvelopeXYCoordsFromBuffer(buffer, out minCoord, out maxCoord);
        int offset = 36;
        int countOfParts = ByteBuffer.ReadInt32(buffer, offset);
        offset += 4;
        int countOfPoints = ByteBuffer.ReadInt32(buffer, offset);
        offset += 4;
        int attributeStartingOffset = offset + (countOfParts * 4) + (countOfPoints * ShapeBufferHelper.idOffsetKey);

        ShapeBufferHelper.GetAttributesMinMax(buffer, attributeStartingOffset, countOfPoints, ref minCoord, ref maxCoord);
      }

      /// <summary>
      /// Compression is flagged by bit 0x00800000 of the shape type.
      /// </summary>
      internal static bool IsCompressed(this byte[] buffer)
      {
        int uType = ByteBuffer.ReadInt32(buffer, 0);
        return ((uType & 0x00800000) != 0x0);
      }

      /// <summary>
      /// Flag bits of the shape type for multipatch normals (0x08000000), textures (0x04000000) and
      /// materials (0x01000000). GetNumMaterialsOffset consults the texture flag to decide whether
      /// the texture index table and coordinates are present.
      /// </summary>
      internal static bool GetHasNormals(byte[] buffer)
      {
        int uType = ByteBuffer.ReadInt32(buffer, 0);
        return ((uType & 0x08000000) != 0x0);
      }

      internal static bool GetHasTextures(byte[] buffer)
      {
        int uType = ByteBuffer.ReadInt32(buffer, 0);
        return ((uType & 0x04000000) != 0x0);
      }

      internal static bool GetHasMaterials(byte[] buffer)
      {
        int uType = ByteBuffer.ReadInt32(buffer, 0);
        return ((uType & 0x01000000) != 0x0);
      }

      /// <summary>
      /// The patch type is the low four bits of the patch descriptor. The values 2 and 3 are
      /// returned as PatchType.FirstRing and PatchType.Ring explicitly; every other value is cast
      /// directly to PatchType.
      /// </summary>
      internal static PatchType GetPatchType(this byte[] buffer, int patchIndex)
      {
        int descriptor = ShapeBufferHelper.GetPatchDescriptor(buffer, patchIndex);
        int patchType = descriptor & 15;
        if (patchType == 2)
          return PatchType.FirstRing;
        if (patchType == 3)
          return PatchType.Ring;
        return (PatchType)patchType;
      }

      /// <summary>
      /// The material index is the upper 16 bits of the descriptor. The value 65535 (all ones)
      /// means no material and is returned as -1.
      /// </summary>
      internal static int GetPatchMaterialIndex(this byte[] buffer, int patchIndex)
      {

        int descriptor = ShapeBufferHelper.GetPatchDescriptor(buffer, patchIndex);
        int materialIndex = (descriptor >> 16) & 0xFFFF;
        if (materialIndex == 65535)
          materialIndex = -1;
        return materialIndex;
      }

      /// <summary>
      /// Priority is the six bits from 10 to 15 of the descriptor, giving a value from 0 to 63.
      /// </summary>
      internal static int GetPatchPriority(this byte[] buffer, int patchIndex)
      {
        int descriptor = ShapeBufferHelper.GetPatchDescriptor(buffer, patchIndex);
        return (descriptor >> 10) & 0x3F;
      }

      /// <summary>
      /// Start point index of a patch, read from the table at byte 44, the same table polylines and
      /// polygons use for parts.
      /// </summary>
      internal static int GetPatchStartPointIndex(this byte[] buffer, int patchIndex)
      {
        int patchIndex1 = 44 + patchIndex * 4;
        return ByteBuffer.ReadInt32(buffer, patchIndex1);
      }

      /// <summary>
      /// Reads one normal as three 4-byte floats. Normals are 12 bytes each (zOffsetKey) and are
      /// indexed from the patch's first normal, so pointIndex is relative to the patch. The normals
      /// flag is not checked here.
      /// </summary>
      internal static Coordinate3D GetPatchNormal(this byte[] buffer, int patchIndex, int pointIndex)
      {
        int normalsoffset = ShapeBufferHelper.GetPatchNormalsOffset(buffer, patchIndex);
        normalsoffset += ShapeBufferHelper.zOffsetKey * pointIndex;
        double dX = ByteBuffer.ReadFloat(buffer, normalsoffset);
        normalsoffset += 4;
        double dY = ByteBuffer.ReadFloat(buffer, normalsoffset);
        normalsoffset += 4;
        double dZ = ByteBuffer.ReadFloat(buffer, normalsoffset);
        normalsoffset += 4;
        return new Coordinate3D(dX, dY, dZ);
      }

      /// <summary>
      /// Fills normals for every point of a patch. A supplied collection is cleared first, so
      /// without the normals flag the caller gets an empty collection, and a null collection stays
      /// null. Otherwise a null collection is replaced by a new list sized to the patch point
      /// count. One 12-byte normal is then read per patch point.
      /// </summary>
      internal static void GetPatchNormals(this byte[] buffer, int patchIndex, ref ICollection<Coordinate3D> normals)
      {
        if (normals != null)
          normals.Clear();
        if (!GetHasNormals(buffer))
          return;
        int patchSize = GetPatchPointCount(buffer, patchIndex);
        if (normals == null)
          normals = new List<Coordinate3D>(patchSize);
        int readOffset = GetPatchNormalsOffset(buffer, patchIndex);
        for (int pointIndex = 0; pointIndex < patchSize; pointIndex++)
        {
          double dX = ByteBuffer.ReadFloat(buffer, readOffset);
          readOffset += 4;
          double dY = ByteBuffer.ReadFloat(buffer, readOffset);
          readOffset += 4;
          double dZ = ByteBuffer.ReadFloat(buffer, readOffset);
          readOffset += 4;
          Coordinate3D normal = new Coordinate3D(dX, dY, dZ);
          normals.Add(normal);
        }
      }

      /// <summary>
      /// Walks the material's property records from its block start to the next material's block
      /// start, stepping by GetMaterialTypeSize. Returns true on the first texture map or shared
      /// texture record.
      /// </summary>
      internal static bool IsMaterialTextured(this byte[] buffer, int materialIndex)
      {
        int nextOffset;
        int  matBlockOffset = GetMaterialBlockOffset(buffer, materialIndex, out nextOffset);
        int offset = matBlockOffset;
        while (offset < nextOffset)
        {
          // Records have variable length, so the type byte decides how far GetMaterialTypeSize
          // moves the cursor.
          var matType = (MaterialType)ByteBuffer.ReadByte(buffer, offset);
          if (matType == MaterialType.materialTextureMap || matType == MaterialType.materialSharedTexture)
            return true;
          int matSize = GetMaterialTypeSize(buffer, offset);
          offset += matSize;
        }
        return false; // none found?
      }

      /// <summary>
      /// Copies a material's image bytes. A texture map record holds a type byte, a bytes-per-pixel
      /// byte, int16 columns, int16 rows, int32 image size and int32 format, so the size sits at +6
      /// and the pixels start at +14. GetMaterialTextureMapOffset resolves shared textures to the
      /// referenced material's record. Untextured materials give an empty array, and an image size
      /// that runs past the buffer end throws GeometryInvalidBufferSizeException.
      /// </summary>
      internal static byte[] GetMaterialTexture(this byte[] buffer, int materialIndex)
      {
        if (!IsMaterialTextured(buffer, materialIndex))
          return new byte[0];
        int matBlockOffset = GetMaterialTextureMapOffset(buffer, materialIndex);
        if (matBlockOffset < 0)
          return new byte[0];
        // +6 skips the type, bytes per pixel, columns and rows to reach the image size; the next
        // two steps pass the size and the format.
        int offset = matBlockOffset + 6;
        int imageSizeInBytes = ByteBuffer.ReadInt32(buffer, offset);
        offset += 4;
        offset += 4; // skip the type int32

        CheckBufferRange(buffer, offset, imageSizeInBytes);
        var result = new byte[imageSizeInBytes];
        Buffer.BlockCopy(buffer, offset, result, 0, imageSizeInBytes);
        return result;
      }

      /// <summary>
      /// Reports JPEG when the image bytes at +14 begin with 0xFF 0xD8, the JPEG start-of-image
      /// marker. Otherwise, and for untextured materials, it reports no compression. The stored
      /// format int is not consulted here.
      /// </summary>
      internal static TextureCompressionType GetMaterialTextureCompressionType(this byte[] buffer, int materialIndex)
      {
        if (!IsMaterialTextured(buffer, materialIndex))
          return TextureCompressionType.CompressionNone;
        int matBlockOffset = GetMaterialTextureMapOffset(buffer, materialIndex);
        if (matBlockOffset < 0)
          return TextureCompressionType.CompressionNone;
        int offset = matBlockOffset + 14;
        byte firstImageByte = ByteBuffer.ReadByte(buffer, offset);
        byte secondImageByte = ByteBuffer.ReadByte(buffer, offset + 1);
        if (firstImageByte != 0xFF || secondImageByte != 0xD8)
          return TextureCompressionType.CompressionNone;
        return TextureCompressionType.CompressionJPEG;
      }

      /// <summary>
      /// Returns the first color record of the material as RGB; a material with no color record
      /// yields opaque black.
      /// </summary>
      internal static Color GetMaterialColor(this byte[] buffer, int materialIndex)
      {
        int nextOffset;
        int matBlockOffset = GetMaterialBlockOffset(buffer, materialIndex, out nextOffset);
        int offset = matBlockOffset;
        while (offset < nextOffset)
        {
          var matType = ByteBuffer.ReadByte(buffer, offset);
          if (matType == (byte)MaterialType.materialColor) // color
          {
            ++offset;
            byte r = ByteBuffer.ReadByte(buffer, offset++);
            byte g = ByteBuffer.ReadByte(buffer, offset++);
            byte b = ByteBuffer.ReadByte(buffer, offset++);
            Color color =
                Color.FromRgb(r, g, b);
            return color;
          }
          int matSize = GetMaterialTypeSize(buffer, offset);
          offset += matSize;
        }
        return Color.FromArgb(255, 0, 0, 0);
      }

      /// <summary>
      /// Unlike the other material readers, this one validates its input first: a non-multipatch
      /// buffer or a buffer without materials throws ArgumentException. Returns true when the
      /// material has a cull-backface record, which carries no payload.
      /// </summary>
      internal static bool IsMaterialCullBackface(this byte[] buffer, int materialIndex)
      {
        if (GetGeometryType(buffer) != GeometryType.Multipatch)						 
          throw new ArgumentException(GeometryResources.GeometryWrongType);
        if (!GetHasMaterials(buffer))
          throw new ArgumentException("No materials");
        int nextOffset;
        int matBlockOffset = GetMaterialBlockOffset(buffer, materialIndex, out nextOffset);
        int offset = matBlockOffset;
        while (offset < nextOffset)
        {
          var matType = ByteBuffer.ReadByte(buffer, offset);
          if ((MaterialType)matType == MaterialType.materialCullBackFaces)
            return true;
          int matSize = GetMaterialTypeSize(buffer, offset);
          offset += matSize;
        }
        return false;
      }

      /// <summary>
      /// Bytes per pixel of the material's texture, read from byte +1 of the texture map record. A
      /// shared texture record is followed to the referenced material's block, and that block's
      /// first record is examined.
      /// </summary>
      internal static int GetMaterialTextureBytesPerPixel(this byte[] buffer, int materialIndex)
      {
        int nextOffset;
        int matBlockOffset = GetMaterialBlockOffset(buffer, materialIndex, out nextOffset);
        int offset = matBlockOffset;
        while (offset < nextOffset)
        {
          var matType = (MaterialType)ByteBuffer.ReadByte(buffer, offset);
          if (matType == MaterialType.materialSharedTexture)
          {
            ++offset;
            int sharedMat = ByteBuffer.ReadInt32(buffer, offset);
            // nextOffset is replaced with the shared material's end, so any further scanning stays
            // inside that block.
            offset = GetMaterialBlockOffset(buffer, sharedMat, out nextOffset);
            matType = (MaterialType)ByteBuffer.ReadByte(buffer, offset);
          }
          if (matType == MaterialType.materialTextureMap)
          {
            ++offset;
            int numBytesPerPixel = ByteBuffer.ReadByte(buffer, offset);
            return numBytesPerPixel;
          }

          int matSize = GetMaterialTypeSize(buffer, offset);
          offset += matSize;
        }
        return 0;
      }

      /// <summary>
      /// The column count is the int16 at +2 of the texture map record. Shared textures are
      /// followed the same way as in GetMaterialTextureBytesPerPixel, and 0 is returned when there
      /// is no texture.
      /// </summary>
      internal static int GetMaterialTextureColumnCount(this byte[] buffer, int materialIndex)
      {
        int nextOffset;
        int matBlockOffset = GetMaterialBlockOffset(buffer, materialIndex, out nextOffset);
        int offset = matBlockOffset;
        while (offset < nextOffset)
        {
          var matType = (MaterialType)ByteBuffer.ReadByte(buffer, offset);
          if (matType == MaterialType.materialSharedTexture)
          {
            ++offset;
            int sharedMat = ByteBuffer.ReadInt32(buffer, offset);
            offset = GetMaterialBlockOffset(buffer, sharedMat, out nextOffset);
            matType = (MaterialType)ByteBuffer.ReadByte(buffer, offset);
          }
          if (matType == MaterialType.materialTextureMap)
          {
            offset += 2;
            int numColumns = ByteBuffer.ReadInt16(buffer, offset);
            return numColumns;
          }

          int matSize = GetMaterialTypeSize(buffer, offset);
          offset += matSize;
        }
        return 0;
      }

      /// <summary>
      /// The row count is the int16 at +4 of the texture map record. Shared textures are followed,
      /// and 0 is returned when there is no texture.
      /// </summary>
      internal static int GetMaterialTextureRowCount(this byte[] buffer, int materialIndex)
      {
        int nextOffset;
        int  matBlockOffset = GetMaterialBlockOffset(buffer, materialIndex, out nextOffset);
        int offset = matBlockOffset;
        while (offset < nextOffset)
        {
          var matType = (MaterialType)ByteBuffer.ReadByte(buffer, offset);
          if (matType == MaterialType.materialSharedTexture)
          {
            ++offset;
            int sharedMat = ByteBuffer.ReadInt32(buffer, offset);
            offset = GetMaterialBlockOffset(buffer, sharedMat, out nextOffset);
            matType = (MaterialType)ByteBuffer.ReadByte(buffer, offset);
          }
          if (matType == MaterialType.materialTextureMap)
          {
            offset += 4;
            int numRows = ByteBuffer.ReadInt16(buffer, offset);
            return numRows;
          }

          int matSize = GetMaterialTypeSize(buffer, offset);
          offset += matSize;
        }
        return 0;
      }

      /// <summary>
      /// Transparency percent comes from the single byte after a transparency record's type byte; 0
      /// when the material has none.
      /// </summary>
      internal static int GetMaterialTransparencyPercent(this byte[] buffer, int materialIndex)
      {
        int nextOffset;
        int matBlockOffset = GetMaterialBlockOffset(buffer, materialIndex, out nextOffset);
        int offset = matBlockOffset;
        while (offset < nextOffset)
        {
          var matType = ByteBuffer.ReadByte(buffer, offset);
          if (matType == (byte)MaterialType.materialTransparency) // transparency
          {
            ++offset;
            int transPercent = ByteBuffer.ReadByte(buffer, offset);
            return transPercent;
          }
          int matSize = GetMaterialTypeSize(buffer, offset);
          offset += matSize;
        }
        return 0;
      }

      /// <summary>
      /// Shininess comes from the byte after the shininess record's type; 0 when the material has
      /// none.
      /// </summary>
      internal static int GetMaterialShininess(this byte[] buffer, int materialIndex)
      {
        int nextOffset;
        int matBlockOffset = GetMaterialBlockOffset(buffer, materialIndex, out nextOffset);
        int offset = matBlockOffset;
        while (offset < nextOffset)
        {
          var matType = ByteBuffer.ReadByte(buffer, offset);
          if (matType == (byte)MaterialType.materialShininess) // shininess
          {
            ++offset;
            int shininess = ByteBuffer.ReadByte(buffer, offset);
            return shininess;
          }
          int matSize = GetMaterialTypeSize(buffer, offset);
          offset += matSize;
        }
        return 0;
      }

      /// <summary>
      /// Edge width comes from the byte after the edge-width record's type; 0 when the material has
      /// none.
      /// </summary>
      internal static int GetMaterialEdgeWidth(this byte[] buffer, int materialIndex)
      {
        int nextOffset;
        int matBlockOffset = GetMaterialBlockOffset(buffer, materialIndex, out nextOffset);
        int offset = matBlockOffset;
        while (offset < nextOffset)
        {
          var matType = ByteBuffer.ReadByte(buffer, offset);
          if (matType == (byte)MaterialType.materialEdgeWidth) // edge width
          {
            ++offset;
            int edgeWidth = ByteBuffer.ReadByte(buffer, offset);
            return edgeWidth;
          }
          int matSize = GetMaterialTypeSize(buffer, offset);
          offset += matSize;
        }
        return 0;
      }

      /// <summary>
      /// Edge color is built as RGB from the three bytes after an edge-color record's type; opaque
      /// black when the material has none.
      /// </summary>
      internal static Color GetMaterialEdgeColor(this byte[] buffer, int materialIndex)
      {
        int nextOffset;
        int matBlockOffset = GetMaterialBlockOffset(buffer, materialIndex, out nextOffset);
        int offset = matBlockOffset;
        while (offset < nextOffset)
        {
          var matType = ByteBuffer.ReadByte(buffer, offset);
          if (matType == (byte)MaterialType.materialEdgeColor) // edge color
          {
            ++offset;
            byte r = ByteBuffer.ReadByte(buffer, offset++);
            byte g = ByteBuffer.ReadByte(buffer, offset++);
            byte b = ByteBuffer.ReadByte(buffer, offset++);
            Color color = Color.FromRgb(r, g, b);
             return color;
          }
          int matSize = GetMaterialTypeSize(buffer, offset);
          offset += matSize;
        }
        return Color.FromArgb(255, 0, 0, 0);
      }

      /// <summary>
      /// Reads one texture coordinate. Each vertex holds dimension floats, counted from the patch's
      /// first texture vertex. The first float is u. v is the second float when dimension exceeds
      /// 1, otherwise 0. A third component, for dimension 3, is not returned.
      /// </summary>
      internal static Coordinate2D GetPatchTextureCoordinate(this byte[] buffer, int patchIndex, int pointIndex)
      {
        var dimension = GetTextureDimension(buffer);
        int offset = GetPatchTexturePointsOffset(buffer, patchIndex);
        offset += 4 * dimension * pointIndex;
        double u = ByteBuffer.ReadFloat(buffer, offset);
        double v = 0.0;
        if (dimension > 1)
        {
          offset += 4;
          v = ByteBuffer.ReadFloat(buffer, offset);
        }
        return new Coordinate2D(u, v);
      }

      /// <summary>
      /// Reads all texture coordinates of a patch, stepping 4 bytes per component: u always, v when
      /// the dimension is above 1, and a skipped third float when the dimension is 3. The
      /// collection is cleared first. Without the textures flag it stays empty, or stays null if it
      /// was null.
      /// </summary>
      internal static void GetPatchTextureCoordinates(this byte[] buffer, int patchIndex, ref ICollection<Coordinate2D> textureCoordinates)
      {
        if (textureCoordinates != null) 
          textureCoordinates.Clear();
        if (!GetHasTextures(buffer))
          return;
        int offset = GetPatchTexturePointsOffset(buffer, patchIndex);
        var dimension = GetTextureDimension(buffer);
        int numPatchPts = GetPatchTextureVertexCount(buffer, patchIndex);
        if (textureCoordinates == null)
          textureCoordinates = new List<Coordinate2D>(numPatchPts);
        for (int pointIndex = 0; pointIndex < numPatchPts; pointIndex++)
        {
          double u = ByteBuffer.ReadFloat(buffer, offset);
          offset += 4;
          double v = 0.0;
          if (dimension > 1)
          {
            v = ByteBuffer.ReadFloat(buffer, offset);
            offset += 4;
          }
          if (dimension == 3)
            offset += 4;
          textureCoordinates.Add(new Coordinate2D(u, v));
        }
      }

      /// <summary>
      /// Decodes every material into a BasicMaterial, walking each block's records by their own
      /// lengths. Shared texture records cannot be resolved during that pass because the referenced
      /// material may come later. They are queued as (sharer, source) pairs and applied once all
      /// materials exist, so the sharer ends up with the same TextureResource object as its source.
      /// </summary>
      internal static List<Material> GetMaterialList(byte[] buffer)
      {
        int count = ByteBuffer.ReadInt32(buffer, GetNumMaterialsOffset(buffer));
        var list = new List<Material>(count);
        var sharedMaterials = new List<KeyValuePair<int, int>>();
        for (int iMaterial = 0; iMaterial < count; ++iMaterial)
        {
          var currentMaterial = new BasicMaterial();
          list.Add(currentMaterial);
          int nextOffset;
          int matBlockOffset = GetMaterialBlockOffset(buffer, iMaterial, out nextOffset);
          int offset = matBlockOffset;
          while (offset < nextOffset)
          {
            var matType = (MaterialType)ByteBuffer.ReadByte(buffer, offset);
            // The type byte is consumed here, so each case reads its payload starting right after
            // it.
            ++offset;
            switch (matType)
            {
              case MaterialType.materialColor:
                byte r = ByteBuffer.ReadByte(buffer, offset++);
                byte g = ByteBuffer.ReadByte(buffer, offset++);
                byte b = ByteBuffer.ReadByte(buffer, offset++);
                Color color =
                    Color.FromRgb(r, g, b);
                currentMaterial.Color = color;
                break;
              case MaterialType.materialEdgeColor:
                byte edgeSr = ByteBuffer.ReadByte(buffer, offset++);
                byte edgeSg = ByteBuffer.ReadByte(buffer, offset++);
                byte edgeSb = ByteBuffer.ReadByte(buffer, offset++);
                Color edgeSColor =
                    Color.FromRgb(edgeSr, edgeSg, edgeSb);
                currentMaterial.EdgeColor = edgeSColor;
                break;
              case MaterialType.materialEdgeWidth:
                int edgeWidth = ByteBuffer.ReadByte(buffer, offset++);
                currentMaterial.EdgeWidth = (byte)edgeWidth;
                break;
              case MaterialType.materialShininess:
                int shininess = ByteBuffer.ReadByte(buffer, offset++);
                currentMaterial.Shininess = (byte)shininess;
                break;
              case MaterialType.materialTransparency:
                int transPercent = ByteBuffer.ReadByte(buffer, offset++);
                currentMaterial.TransparencyPercent = (byte)transPercent;
                break;
              // The payload after the type byte is bytes per pixel, int16 columns, int16 rows,
              // int32 image size, int32 format, then the image bytes.
              case MaterialType.materialTextureMap:
                byte numBytesPerPixel = ByteBuffer.ReadByte(buffer, offset);
                offset += 1;
                short numColumns = ByteBuffer.ReadInt16(buffer, offset);
                offset += 2;
                short numRows = ByteBuffer.ReadInt16(buffer, offset);
                offset += 2;
                int imageSizeInBytes = ByteBuffer.ReadInt32(buffer, offset);
                offset += 4;
                int matFormat = ByteBuffer.ReadInt32(buffer, offset);
                offset += 4;
                // The format int must be 2 or 3, or FixTextureCompressionType throws
                // ArgumentException before any image is allocated.
                var tcType = FixTextureCompressionType(matFormat);
                CheckBufferRange(buffer, offset, imageSizeInBytes);
                byte[] result = new byte[imageSizeInBytes];
                Buffer.BlockCopy(buffer, offset, result, 0, imageSizeInBytes);
                offset += imageSizeInBytes;
                TextureMap texture = null;
                if (tcType == TextureCompressionType.CompressionJPEG)
                {
                  texture = new ArcGIS.Core.Geometry.JPEGTexture(result);
                }
                else
                {
                  // Non-JPEG images keep their raw pixels together with the column, row and
                  // bytes-per-pixel values needed to read them.
                  texture = new ArcGIS.Core.Geometry.UncompressedTexture(result, numColumns, numRows, numBytesPerPixel);
                }
                currentMaterial.TextureResource = new ArcGIS.Core.Geometry.TextureResource(texture);
                break;
              case MaterialType.materialSharedTexture:
                int sharedMatId = ByteBuffer.ReadInt32(buffer, offset);
                offset += 4;
                // The key is the material being built and the value is the material whose texture
                // it reuses.
                sharedMaterials.Add(new KeyValuePair<int, int>(iMaterial, sharedMatId));
                break;
              case MaterialType.materialCullBackFaces:
                currentMaterial.IsCullBackFace = true;
                break;

              // Names and URL textures are skipped: an int32 length followed by that many bytes.
              case MaterialType.materialName:
              case MaterialType.materialURLTexture:
                int stringLen = ByteBuffer.ReadInt32(buffer, offset);
                offset += stringLen + 4;
                break;
            }
          }
        }

        // Second pass: each sharing material gets its source material's texture resource.
        int numShared = sharedMaterials.Count;
        for (int iShared = 0, numShareds = numShared; iShared < numShareds; ++iShared)
        {
          int iOrg = sharedMaterials[iShared].Value;
          var orgBasicMat = list[iOrg] as BasicMaterial;
          var sharedBasicMat = list[sharedMaterials[iShared].Key] as BasicMaterial;
          sharedBasicMat.TextureResource = orgBasicMat.TextureResource;
        }

        return list;
      }

      /// <summary>
      /// Writes a point into a caller-supplied buffer and returns the byte count it needs (20 to 40
      /// bytes). When buffer is null or too short, nothing is written and only the size is
      /// returned, so a caller can ask for the size first and call again. A null point returns 0.
      /// The layout is a general point type with Z, M and ID flag bits, then X, then Y at byte 12,
      /// then Z, M and ID as flagged.
      /// </summary>
      internal static long CreateMapPointBuffer(MapPoint point, ref byte[] buffer, bool writeTrueNaNs = true)
      {
        if (point == null)
          return 0;
        long mapPointBufferSize = GetMapPointBufferSize(point);

        if (buffer == null || buffer.Length < mapPointBufferSize)
          return mapPointBufferSize;

        bool hasz = point.HasZ;
        bool hasm = point.HasM;
        bool hasid = point.HasID;

        uint ctype = (uint)ShapeType.GeneralPoint;
        if (hasz)
          ctype |= 0x80000000u;
        if (hasm)
          ctype |= 0x40000000u;
        if (hasid)
          ctype |= 0x10000000u;
        ByteBuffer.WriteInt32(buffer, 0, (int)ctype);
        // When writeTrueNaNs is true, NaN is written as NaN. When it is false, NaN in any written
        // double becomes double.MinValue, which TranslateFromAVNaN reads back as NaN because it is
        // below -1e38.
        bool hasXYNaNs = !writeTrueNaNs;
        ByteBuffer.WriteDouble(buffer, 4, TranslateToAVNaN(point.X, hasXYNaNs));
        ByteBuffer.WriteDouble(buffer, zOffsetKey, TranslateToAVNaN(point.Y, hasXYNaNs));
        int offset = 20;
        if (hasz)
        {
          double z = point.Z;
          ByteBuffer.WriteDouble(buffer, offset, TranslateToAVNaN(z, hasXYNaNs));
          offset += 8;
        }
        if (hasm)
        {
          double m = point.M;
          ByteBuffer.WriteDouble(buffer, offset, TranslateToAVNaN(m, hasXYNaNs));
          offset += 8;
        }
        if (hasid)
        {
          int id = point.ID;
          ByteBuffer.WriteInt32(buffer, offset, id);
          offset += 4;
        }
        return mapPointBufferSize;
      }

      /// <summary>
      /// Returns an array to arrayPool_. Only arrays rented by the pooled CreateMapPointBuffer or
      /// CreateMultipointBufferFromEnvelope overloads belong here.
      /// </summary>
      internal static void ReturnPooledBuffer(byte[] buffer)
      {
        arrayPool_.Return(buffer);
      }

      /// <summary>
      /// Allocates and fills a point buffer. A pooled array can be longer than the point needs, so
      /// its Length is not the data size. The real size is GetMapPointBufferSize's result, which
      /// this overload does not return. Pooled arrays go back through ReturnPooledBuffer.
      /// </summary>
      internal static byte[] CreateMapPointBuffer(MapPoint point, bool writeTrueNaNs = true, bool useArrayPool = false)
      {
        if (point == null)
          return null;
        long numBytesRequired = GetMapPointBufferSize(point);
        byte[] buffer = useArrayPool ? arrayPool_.Rent((int)numBytesRequired) : new byte[numBytesRequired];
        numBytesRequired = ShapeBufferHelper.CreateMapPointBuffer(point, ref buffer, writeTrueNaNs);
        return buffer;
      }

      /// <summary>
      /// Builds a 40-byte empty multipoint: a general multipoint type with no flags, an envelope
      /// written from an empty envelope, and a point count of 0. The size comes from
      /// GetMultipointBufferSize with 0 points.
      /// </summary>
      internal static byte[] CreateEmptyMultipointBuffer()
      {
        ShapeType shapeType = GetMultipointShapeType(false, false, false);
        int numPoints = 0;

        byte[] buffer = new byte[GetMultipointBufferSize(numPoints, false, false, false)];
        int offset = 0;
      
        ByteBuffer.WriteInt32(buffer, offset, (int)shapeType);
        offset += 4;
        Envelope env = EnvelopeBuilderEx.CreateEnvelope((SpatialReference)null);
        ArcGIS.Core.Internal.Geometry.ShapeBufferHelper.WriteEnvelope(buffer, ref offset, env);
        ByteBuffer.WriteInt32(buffer, offset, numPoints); // #points
        return buffer;
      }

      /// <summary>
      /// Converts a polyline, polygon or other multipart into a multipoint holding the same
      /// vertices in the same order. It copies sections of the source buffer instead of reading
      /// individual points. Part boundaries are dropped, and repeated vertices such as ring closing
      /// points are kept. The envelope, XY block, Z range and values, and M range and values are
      /// copied as they are. IDs are taken from after any curve records, which the multipoint does
      /// not keep.
      /// </summary>
      internal static byte[] CreateMultipointBufferFromMultipart(Multipart multipart)
      {
        if (multipart == null)
          return null;
        // PointCount covers every vertex across all parts, so the multipoint needs no part table.
        int numPoints = multipart.PointCount;
        bool isZAware = multipart.HasZ;
        bool isMAware = multipart.HasM;
        bool isIDAware = multipart.HasID;
        int numParts = multipart.PartCount;

        ShapeType shapeType = GetMultipointShapeType(isZAware, isMAware, isIDAware);

        byte[] buffer = new byte[GetMultipointBufferSize(numPoints, isZAware, isMAware, isIDAware)];
        byte[] geomBuffer = multipart.Buffer;
        // populate the new buffer
        int offset = 0;
        int readOffset;

        ByteBuffer.WriteInt32(buffer, offset, (int)shapeType);
        offset += 4;
        // copy the envelope bounds from original
        readOffset = offset;
        // The envelope is copied unchanged because the set of vertices, and so its extent, stays
        // the same.
        int length = 32;
        Buffer.BlockCopy(geomBuffer, readOffset, buffer, offset, length);
        offset += length;
        readOffset += length;
        // write the number of points
        ByteBuffer.WriteInt32(buffer, offset, numPoints);
        offset += 4;
        // update the read offset past the # of parts
        readOffset += 8 + (numParts * 4);
        // 
        length = numPoints * idOffsetKey;
        // In the source, XY pairs start at 44 + 4 bytes per part, after the header and the part
        // start table. All pairs are copied in one block, 16 bytes per pair (idOffsetKey).
        Buffer.BlockCopy(geomBuffer, readOffset, buffer, offset, length);
        offset += length;
        readOffset += length;
        if (isZAware)
        {
          // Z specific data, write the origin, scale (values (MaxZ - MinZ)), and array of ps (Z / ScaleFactor)
          length = idOffsetKey + (numPoints * 8);
          Buffer.BlockCopy(geomBuffer, readOffset, buffer, offset, length);
          offset += length;
          readOffset += length;
        }

        if (isMAware)
        {
          // M specific data (origin, scale, array of m's / scalefactor)
          length = idOffsetKey + (numPoints * 8);
          Buffer.BlockCopy(geomBuffer, readOffset, buffer, offset, length);
          offset += length;
          readOffset += length;
        }

        if (isIDAware)
        {
          // finally the array of ID's (32 bit).  There is no curv array
          // ID data is int32
          length = numPoints * 4;
          // The source may hold curve records between its M block and its IDs.
          // GetOffsetAfterCurves steps over them and returns the offset unchanged when the curve
          // flag is clear.
          readOffset = ShapeBufferHelper.GetOffsetAfterCurves(geomBuffer, readOffset);
          Buffer.BlockCopy(geomBuffer, readOffset, buffer, offset, length);
        }
        return buffer;
      }

      /// <summary>
      /// Builds a one-point multipoint whose envelope collapses to the point. The Z and M sections
      /// each repeat the value three times: as range minimum, range maximum and the single stored
      /// value.
      /// </summary>
      internal static byte[] CreateMultipointBufferFromMapPoint(MapPoint point)
      {
        if (point == null)
          return null;
        bool isZAware = point.HasZ;
        bool isMAware = point.HasM;
        bool isIDAware = point.HasID;
        ShapeType shapeType = GetMultipointShapeType(isZAware, isMAware, isIDAware);
        byte[] buffer = new byte[GetMultipointBufferSize(1, isZAware, isMAware, isIDAware)];
        int offset = 0;

        ByteBuffer.WriteInt32(buffer, offset, (int)shapeType);
        offset += 4;
        double X = point.X;
        double Y = point.Y;
        Envelope env = EnvelopeBuilderEx.CreateEnvelope(X, Y, X, Y, (SpatialReference)null);
        ArcGIS.Core.Internal.Geometry.ShapeBufferHelper.WriteEnvelope(buffer, ref offset, env);
        ByteBuffer.WriteInt32(buffer, offset, 1); // #points
        offset += 4;
        // XY values
        ByteBuffer.WriteDouble(buffer, offset, X);
        offset += 8;
        ByteBuffer.WriteDouble(buffer, offset, Y);
        offset += 8;
        // Z values
        if (isZAware)
        {
          var z = point.Z;
          ByteBuffer.WriteDouble(buffer, offset, z);
          offset += 8;
          ByteBuffer.WriteDouble(buffer, offset, z);
          offset += 8;
          ByteBuffer.WriteDouble(buffer, offset, z);
          offset += 8;
        }
        if (isMAware)
        {
          var m = point.M;
          ByteBuffer.WriteDouble(buffer, offset, m);
          offset += 8;
          ByteBuffer.WriteDouble(buffer, offset, m);
          offset += 8;
          ByteBuffer.WriteDouble(buffer, offset, m);
          offset += 8;
        }
        // the IDs
        if (isIDAware)
        {
          ByteBuffer.WriteInt32(buffer, offset, point.ID);
        }
        return buffer;
      }

      /// <summary>
      /// Null input gives null, and an empty sequence gives an empty multipoint. This overload
      /// makes the result Z-, M- or ID-aware when any non-null point has that attribute, as found
      /// by CheckZMID; BufferFromPointsHelper then lays out the buffer. The sequence may be
      /// enumerated several times, by Count, CheckZMID and the helper.
      /// </summary>
      internal static byte[] CreateMultipointBufferFromPoints(IEnumerable<MapPoint> points)
      {
        if (points == null)
          return null;
        if (points.Count() == 0)
          return CreateEmptyMultipointBuffer();
        bool isZAware = false;
        bool isMAware = false;
        bool isIDAware = false;
        CheckZMID(points, out isZAware, out isMAware, out isIDAware);
        var tempPoints = new BufferFromPointsHelper(points, isZAware, isMAware, isIDAware);
        return tempPoints.CreateMultipointBufferFromPoints();
      }

      /// <summary>
      /// Same as the overload above, except that awareness comes from attributes instead of from
      /// the points.
      /// </summary>
      internal static byte[] CreateMultipointBufferFromPoints(IEnumerable<MapPoint> points, AttributeFlags attributes)
      {
        if (points == null)
          return null;
        if (points.Count() == 0)
          return ShapeBufferHelper.CreateEmptyMultipointBuffer();
        var tempPoints = new BufferFromPointsHelper(points, attributes);
        return tempPoints.CreateMultipointBufferFromPoints();
      }

      /// <summary>
      /// The coordinate overloads pass the sequence straight to BufferFromPointsHelper, which
      /// decides awareness. Null gives null and an empty sequence gives an empty multipoint.
      /// </summary>
      internal static byte[] CreateMultipointBufferFromPoints(IEnumerable<Coordinate2D> coordinates)
      {
        if (coordinates == null)
          return null;
        if (coordinates.Count() == 0)
          return ShapeBufferHelper.CreateEmptyMultipointBuffer();
        var tempPoints = new BufferFromPointsHelper(coordinates);
        return tempPoints.CreateMultipointBufferFromPoints();
      }

      internal static byte[] CreateMultipointBufferFromPoints(IEnumerable<Coordinate3D> coordinates)
      {
        if (coordinates == null)
          return null;
        if (coordinates.Count() == 0)
          return ShapeBufferHelper.CreateEmptyMultipointBuffer();
        var tempPoints = new BufferFromPointsHelper(coordinates);
        return tempPoints.CreateMultipointBufferFromPoints();
      }

      /// <summary>
      /// Builds a single-point multipoint at the envelope's (XMin, YMin) corner that still records
      /// the full envelope as its bounds. The Z and M sections hold the min, the max and then the
      /// min again as the point's value; the ID section holds IDMin, IDMax, IDMin. The largest size
      /// is 124 bytes, within the pool's 512-byte array limit. Pooled arrays may be longer than
      /// numBytes.
      /// </summary>
      internal static byte[] CreateMultipointBufferFromEnvelope(Envelope envelope, bool useArrayPool)
      {
        if (envelope == null)
          return null;

        bool isZAware = envelope.HasZ;
        bool isMAware = envelope.HasM;
        bool isIDAware = envelope.HasID;
        ShapeType shapeType = ShapeBufferHelper.GetMultipointShapeType(isZAware, isMAware, isIDAware);

        int numBytes = 
            4 + 32 + // shape type and bounds
            4 + 16 +  // XY count and XY values
            (isZAware ? 16 + 8 : 0) +
            (isMAware ? 16 + 8 : 0) +
            (isIDAware ? 20 : 0);
        byte[] buffer = useArrayPool ? arrayPool_.Rent((int)numBytes) : new byte[numBytes];

        int offset = 0;
        ByteBuffer.WriteInt32(buffer, offset, (int)shapeType);
        offset += 4;
        ByteBuffer.WriteDouble(buffer, offset, envelope.XMin);
        offset += 8;
        ByteBuffer.WriteDouble(buffer, offset, envelope.YMin);
        offset += 8;
        ByteBuffer.WriteDouble(buffer, offset, envelope.XMax);
        offset += 8;
        ByteBuffer.WriteDouble(buffer, offset, envelope.YMax);
        offset += 8;

        // XY values
        ByteBuffer.WriteInt32(buffer, offset, 1); // #points
        offset += 4;
        ByteBuffer.WriteDouble(buffer, offset, envelope.XMin);
        offset += 8;
        ByteBuffer.WriteDouble(buffer, offset, envelope.YMin);
        offset += 8;

        // Z values
        if (isZAware)
        {
          // origin, max, and the point
          ByteBuffer.WriteDouble(buffer, offset, envelope.ZMin);
          offset += 8;
          ByteBuffer.WriteDouble(buffer, offset, envelope.ZMax);
          offset += 8;
          ByteBuffer.WriteDouble(buffer, offset, envelope.ZMin);
          offset += 8;
        }

        // M values
        if (isMAware)
        {
          // origin, max, and the point
          ByteBuffer.WriteDouble(buffer, offset, envelope.MMin);
          offset += 8;
          ByteBuffer.WriteDouble(buffer, offset, envelope.MMax);
          offset += 8;
          ByteBuffer.WriteDouble(buffer, offset, envelope.MMin);
          offset += 8;
        }

        if (isIDAware)
        {
          ByteBuffer.WriteInt32(buffer, offset, envelope.IDMin);
          offset += 4;
          ByteBuffer.WriteInt32(buffer, offset, envelope.IDMax);
          offset += 4;
          ByteBuffer.WriteInt32(buffer, offset, envelope.IDMin);
          offset += 4;
        }
        return buffer;
      }

      internal static byte[] CreateMultipointBufferFromBuilderEx(MultipointBuilderEx multipointBuilderEx)
      {
        // creating a new builder is, oddly, less expensive than making a copy of the buffer
        // creating a new builder will in cost in the fact that it has to remove NaN Z's and M
        // which is the most common case.
        MultipointBuilderEx temp = new ArcGIS.Core.Geometry.MultipointBuilderEx(multipointBuilderEx);

        // Extents are computed from the copy's own coordinates and its Z and M values, so the
        // written ranges match the values written.
        var env = new InternalEnvelope();
        foreach (var point in temp.Coordinate2Ds)
          env.MergeXY(point);

        int numPoints = temp.PointCount;
        bool isZAware = temp.HasZ;
        bool isMAware = temp.HasM;
        bool isIDAware = temp.HasID;
        ShapeType shapeType = GetMultipointShapeType(isZAware, isMAware, isIDAware);
        // Attribute lists can differ in length from the point list. They are padded or trimmed in
        // place to exactly numPoints so that each section below holds one value per point. Missing
        // Zs become 0, missing Ms NaN and missing IDs 0.
        if (isZAware)
        {
          // resize the Z array if its off
          int numZ = temp.Zs.Count;
          if (numZ != numPoints)
          {
            var zList = temp.Zs as List<double>;
            if (numZ < numPoints)
            {
              for (int extraZ = 0; extraZ < (numPoints - numZ); ++extraZ)
                zList.Add(0.0);
            }
            else
              zList.RemoveRange(numPoints, numZ - numPoints);
          }
          foreach (var z in temp.Zs)
            env.MergeZ(z);
        }

        if (isMAware)
        {
          // resize the MList if its off
          int numMs = temp.Ms.Count;
          if (numMs != numPoints)
          {
            var msList = temp.Ms as List<double>;
            if (numMs < numPoints)
            {
              for (int extraMs = 0; extraMs < (numPoints - numMs); ++extraMs)
                msList.Add(double.NaN);
            }
            else
              msList.RemoveRange(numPoints, numMs - numPoints);
          }
          foreach (var m in temp.Ms)
            env.MergeM(m);
        }

        if (isIDAware)
        {
          // resize the ID list if its off. We don't actually merge IDs into an envelope.
          int numIDs = temp.IDs.Count;
          if (numIDs != numPoints)
          {
            var idList = temp.IDs as List<int>;
            if (numIDs < numPoints)
            {
              for (int extraId = 0; extraId < (numPoints - numIDs); ++extraId)
                idList.Add(0);
            }
            else
              idList.RemoveRange(numPoints, numIDs - numPoints);
          }
        }

        /*
        Shape type (enum int)
        Bounding box (envelope)      4x double requiring 32 bytes
        Number of points (int)
        Array of x's                 double (n * 8)
        Array of y's                 double (n * 8)

        Optional Z-values
        -----------------
        Z min/max                    2x double requiring 16 bytes
        Array of z's                 double (n * 8)

        Optional M-values
        --------------------
        M min/max                    2x double requiring 16 bytes
        Array of m's                 double (n * 8)
      */

        long offset = 4 + 32 + 4 + (numPoints * 16);
        // The size is accumulated as a long and checked against int.MaxValue before allocation, so
        // an oversized multipoint throws GeometryInvalidBufferSizeException. Example: 3 points
        // with Z and M give 40 + 48 + 40 + 40 = 168 bytes.
        if (isZAware)
          offset += 16 + (numPoints * 8);
        if (isMAware)
          offset += 16 + (numPoints * 8);
        if (isIDAware)
          offset += numPoints * 4;
        if (offset > int.MaxValue)
          throw new GeometryInvalidBufferSizeException();
        byte[] buffer = new byte[(int)offset];

        int p = 0;
        ByteBuffer.WriteInt32(buffer, 0, (int)shapeType);
        p += 4;
        // env.ToXYEnvelope supplies the header bounds; the Z and M ranges are written next to
        // their value blocks instead.
        WriteEnvelope(buffer, ref p, env.ToXYEnvelope());
        ByteBuffer.WriteInt32(buffer, p, numPoints);
        p += 4;
        // XY pairs come first, then each range immediately before its values, as described in the
        // layout comment above.
        WriteCoordinate2Ds(buffer, ref p, temp.Coordinate2Ds);
        if (isZAware)
        {
          ByteBuffer.WriteDouble(buffer, p, env.ZMin);
          p += 8;
          ByteBuffer.WriteDouble(buffer, p, env.ZMax);
          p += 8;
          WriteDoubles(buffer, ref p, temp.Zs);
        }
        if (isMAware)
        {
          ByteBuffer.WriteDouble(buffer, p, env.MMin);
          p += 8;
          ByteBuffer.WriteDouble(buffer, p, env.MMax);
          p += 8;
          WriteDoubles(buffer, ref p, temp.Ms);
        }
        if (isIDAware)
        {
          WriteInts(buffer, ref p, temp.IDs);
        }
        return buffer;
      }

      /// <summary>
      /// Builds a 44-byte empty polyline or polygon: a plain type, an envelope written from an
      /// empty envelope, zero parts, zero points, and no further sections.
      /// </summary>
      internal static byte[] CreateEmptyMultipartBuffer(bool isPolygon)
      {
        const int numParts = 0;
        const int numPoints = 0;

        ShapeType shapeType = ShapeBufferHelper.GetMultipartShapeType(isPolygon, false, false, false, false);
        byte[] buffer = new byte[GetMultipartNoCurvesBufferSize(numPoints, numParts, false, false, false)];
        int offset = 0;

        ByteBuffer.WriteInt32(buffer, offset, (int)shapeType);
        offset += 4;
        Envelope env = EnvelopeBuilder.CreateEnvelope((SpatialReference)null);
        ArcGIS.Core.Internal.Geometry.ShapeBufferHelper.WriteEnvelope(buffer, ref offset, env);
        ByteBuffer.WriteInt32(buffer, offset, numParts);
        offset += 4;
        ByteBuffer.WriteInt32(buffer, offset, numPoints);
        offset += 4;

        return buffer;
      }

      /// <summary>
      /// Converts an envelope into a one-part ring of five points whose last point equals the
      /// first. The result is a polygon, or a polyline when isPolygon is false. An empty envelope
      /// gives the empty multipart buffer, and null gives null.
      /// </summary>
      internal static byte[] CreateMultipartBufferFromEnvelope(Envelope envelope, bool isPolygon)
      {
        if (envelope == null)
          return null;
        if (envelope.IsEmpty)
          return CreateEmptyMultipartBuffer(isPolygon);

        bool isZAware = envelope.HasZ;
        bool isMAware = envelope.HasM;
        bool isIDAware = envelope.HasID;
        const int numPoints = 5;
        const int numParts = 1;

        ShapeType shapeType = ShapeBufferHelper.GetMultipartShapeType(isPolygon, isZAware, isMAware, isIDAware, false);
        // The size comes from the no-curves formula for 5 points and 1 part.
        byte[] buffer = new byte[ShapeBufferHelper.GetMultipartNoCurvesBufferSize(numPoints, numParts, isZAware, isMAware, isIDAware)];
        int offset = 0;

        ByteBuffer.WriteInt32(buffer, offset, (int)shapeType);
        offset += 4;
        WriteEnvelope(buffer, ref offset, envelope);
        ByteBuffer.WriteInt32(buffer, offset, numParts);
        offset += 4;
        ByteBuffer.WriteInt32(buffer, offset, numPoints);
        offset += 4;
        // The single part starts at point 0.
        ByteBuffer.WriteInt32(buffer, offset, 0);
        offset += (numParts * 4);

         // Corners are written as (XMin, YMin), (XMin, YMax), (XMax, YMax), (XMax, YMin), and back
         // to (XMin, YMin).
         var lowX = envelope.XMin;
        var lowY = envelope.YMin;
        var hiX = envelope.XMax;
        var hiY = envelope.YMax;
        // write out the boudaries
        ByteBuffer.WriteDouble(buffer, offset, lowX);
        offset += 8;
        ByteBuffer.WriteDouble(buffer, offset, lowY);
        offset += 8;
        ByteBuffer.WriteDouble(buffer, offset, lowX);
        offset += 8;
        ByteBuffer.WriteDouble(buffer, offset, hiY);
        offset += 8;
        ByteBuffer.WriteDouble(buffer, offset, hiX);
        offset += 8;
        ByteBuffer.WriteDouble(buffer, offset, hiY);
        offset += 8;
        ByteBuffer.WriteDouble(buffer, offset, hiX);
        offset += 8;
        ByteBuffer.WriteDouble(buffer, offset, lowY);
        offset += 8;
        ByteBuffer.WriteDouble(buffer, offset, lowX);
        offset += 8;
        ByteBuffer.WriteDouble(buffer, offset, lowY);
        offset += 8;

        // After the Z range, Z values follow the corners as low, mid, high, mid, low. For ZMin 10
        // and ZMax 30 that is 10, 20, 30, 20, 10. M values below use the same pattern.
        if (isZAware)
        {
          var lowZ = envelope.ZMin;
          var hiZ = envelope.ZMax;
          ByteBuffer.WriteDouble(buffer, offset, lowZ);
          offset += 8;
          ByteBuffer.WriteDouble(buffer, offset, hiZ);
          offset += 8;
          var midZ = (lowZ + hiZ) / 2;
          ByteBuffer.WriteDouble(buffer, offset, lowZ);
          offset += 8;
          ByteBuffer.WriteDouble(buffer, offset, midZ);
          offset += 8;
          ByteBuffer.WriteDouble(buffer, offset, hiZ);
          offset += 8;
          ByteBuffer.WriteDouble(buffer, offset, midZ);
          offset += 8;
          ByteBuffer.WriteDouble(buffer, offset, lowZ);
          offset += 8;
        }

        if (isMAware)
        {
          var lowM = envelope.MMin;
          var hiM = envelope.MMax;
          ByteBuffer.WriteDouble(buffer, offset, lowM);
          offset += 8;
          ByteBuffer.WriteDouble(buffer, offset, hiM);
          offset += 8;
          var midM = (lowM + hiM) / 2;
          ByteBuffer.WriteDouble(buffer, offset, lowM);
          offset += 8;
          ByteBuffer.WriteDouble(buffer, offset, midM);
          offset += 8;
          ByteBuffer.WriteDouble(buffer, offset, hiM);
          offset += 8;
          ByteBuffer.WriteDouble(buffer, offset, midM);
          offset += 8;
          ByteBuffer.WriteDouble(buffer, offset, lowM);
          offset += 8;
        }

        // IDs use the same low, mid, high pattern with an integer midpoint, and no ID range is
        // written. For IDMin 1 and IDMax 4 the midpoint is (1 + 4) / 2 = 2.
        if (isIDAware)
        {
          var lowId = envelope.IDMin;
          var hiId = envelope.IDMax;
          var midId = (lowId + hiId) / 2;
          ByteBuffer.WriteInt32(buffer, offset, lowId);
          offset += 4;
          ByteBuffer.WriteInt32(buffer, offset, midId);
          offset += 4;
          ByteBuffer.WriteInt32(buffer, offset, hiId);
          offset += 4;
          ByteBuffer.WriteInt32(buffer, offset, midId);
          offset += 4;
          ByteBuffer.WriteInt32(buffer, offset, lowId);
          offset += 4;
        }
        return buffer;
      }

      /// <summary>
      /// Turns a multipoint into a one-part polyline or polygon by copying the source's envelope,
      /// XY, Z, M and ID blocks. For a polygon whose first and last points differ in X or Y, the
      /// first point is appended to close the ring, adding one point. Example: 3 unclosed points
      /// give 4; the XY copy moves 48 bytes and then the first pair's 16 bytes again. The Z and M
      /// ranges are copied from the source, and the appended point is already part of that set.
      /// </summary>
      internal static byte[] CreateMultipartBufferFromMultipoint(Multipoint multipoint, bool isPolygon)
      {
        if (multipoint == null)
          return null;
        bool isZAware = multipoint.HasZ;
        bool isMAware = multipoint.HasM;
        bool isIDAware = multipoint.HasID;
        int numParts = 1;
        int numPoints = multipoint.PointCount;

        // if they wanted to create a polygon from a Multipoint, we need to make sure
        // the multipoint is not empty and the start and end points are equal in X and Y
        bool copyPoints = false;
        if ((numPoints > 0) & isPolygon)
        {
          var pt1 = multipoint.Points[0];
          var pt2 = multipoint.Points[numPoints - 1];
          // Only X and Y decide closure; a difference in Z or M alone adds no point.
          if ((pt1.X != pt2.X) || (pt1.Y != pt2.Y))
          {
            copyPoints = true;
            numPoints++;
          }
        }

        ShapeType shapeType = GetMultipartShapeType(isPolygon, isZAware, isMAware, isIDAware, false);

        byte[] buffer = new byte[GetMultipartNoCurvesBufferSize(numPoints, numParts, isZAware, isMAware, isIDAware)];
        byte[] geomBuffer = multipoint.Buffer;
        // populate the new buffer
        int offset = 0;
        int readOffset;

        ByteBuffer.WriteInt32(buffer, offset, (int)shapeType);
        offset += 4;
        // copy the envelope bounds from original
        readOffset = offset;
        int length = 32;
        Buffer.BlockCopy(geomBuffer, readOffset, buffer, offset, length);
        offset += length;

        ByteBuffer.WriteInt32(buffer, offset, numParts);
        offset += 4;
        ByteBuffer.WriteInt32(buffer, offset, numPoints);
        offset += 4;
        ByteBuffer.WriteInt32(buffer, offset, 0);
        offset += (numParts * 4);

        // In a multipoint, XY pairs start at byte 40, after the type, envelope and point count.
        readOffset = 40;
        length = copyPoints ? (numPoints - 1) * idOffsetKey : numPoints * idOffsetKey;
        Buffer.BlockCopy(geomBuffer, readOffset, buffer, offset, length);
        offset += length;
        if (copyPoints)
        {
          // the first point is repeated at the end to close the ring.
          Buffer.BlockCopy(geomBuffer, readOffset, buffer, offset, idOffsetKey);
          offset += idOffsetKey;
        }

        readOffset += length;
        if (isZAware)
        {
          // Z specific data, write the origin, scale (values (MaxZ - MinZ)), and array of ps (Z / ScaleFactor)
          length = copyPoints ? idOffsetKey + ((numPoints - 1) * 8) : idOffsetKey + (numPoints * 8);
          // Copies the 16-byte Z range and the original Z values. When closing, the first Z sits
          // just past the range at readOffset + 16 and is appended next.
          Buffer.BlockCopy(geomBuffer, readOffset, buffer, offset, length);
          offset += length;
          if (copyPoints)
          {
            Buffer.BlockCopy(geomBuffer, readOffset + (idOffsetKey), buffer, offset, 8);
            offset += 8;
          }
          readOffset += length;
        }

        if (isMAware)
        {
          // M specific data (origin, scale, array of m's / scalefactor)
          length = copyPoints ? idOffsetKey + ((numPoints - 1) * 8) : idOffsetKey + (numPoints * 8);
          Buffer.BlockCopy(geomBuffer, readOffset, buffer, offset, length);
          offset += length;
          if (copyPoints)
          {
            Buffer.BlockCopy(geomBuffer, readOffset + (idOffsetKey), buffer, offset, 8);
            offset += 8;
          }
          readOffset += length;
        }

        if (isIDAware)
        {
          // finally the array of ID's (32 bit).  There is no curv array
          // ID data is int32
          length = copyPoints ? (numPoints - 1) * 4 : numPoints * 4;
          // IDs are copied from right after the M block. When closing the ring, the first ID, at
          // the start of that block, is appended.
          Buffer.BlockCopy(geomBuffer, readOffset, buffer, offset, length);
          offset += length;
          if (copyPoints)
          {
            Buffer.BlockCopy(geomBuffer, readOffset, buffer, offset, 4);
            offset += 4;
          }
          readOffset += length;

        }
        return buffer;
      }


      /// <summary>
      /// Multipart counterparts of the multipoint builders above. Null gives null and an empty
      /// sequence gives an empty polyline or polygon. Awareness comes from CheckZMID, or from
      /// attributes in the overload that takes them, and BufferFromPointsHelper writes the buffer.
      /// </summary>
      internal static byte[] CreateMultipartBufferFromPoints(IEnumerable<MapPoint> points, bool isPolygon)
      {
        if (points == null)
          return null;
        if (points.Count() == 0)
          return CreateEmptyMultipartBuffer(isPolygon);
        bool isZAware = false;
        bool isMAware = false;
        bool isIDAware = false;
        CheckZMID(points, out isZAware, out isMAware, out isIDAware);
        var tempPoints = new BufferFromPointsHelper(points, isZAware, isMAware, isIDAware);
        return tempPoints.CreateMultipartBufferFromPoints(isPolygon);
      }

      internal static byte[] CreateMultipartBufferFromPoints(IEnumerable<MapPoint> points, AttributeFlags attributes, bool isPolygon)
      {
        if (points == null)
          return null;
        if (points.Count() == 0)
          return CreateEmptyMultipartBuffer(isPolygon);

        var tempPoints = new BufferFromPointsHelper(points, attributes);
        return tempPoints.CreateMultipartBufferFromPoints(isPolygon);
      }

      internal static byte[] CreateMultipartBufferFromPoints(IEnumerable<Coordinate2D> coordinates, bool isPolygon)
      {
        if (coordinates == null)
          return null;
        if (coordinates.Count() == 0)
          return CreateEmptyMultipartBuffer(isPolygon);

        var tempPoints = new BufferFromPointsHelper(coordinates);
        return tempPoints.CreateMultipartBufferFromPoints(isPolygon);
      }
      internal static byte[] CreateMultipartBufferFromPoints(IEnumerable<Coordinate3D> coordinates, bool isPolygon)
      {
        if (coordinates == null)
          return null;
        if (coordinates.Count() == 0)
          return CreateEmptyMultipartBuffer(isPolygon);

        var tempPoints = new BufferFromPointsHelper(coordinates);
        return tempPoints.CreateMultipartBufferFromPoints(isPolygon);
      }
      /// <summary>
      /// Serialises parts made of segments into a polyline or polygon buffer in two passes.
      /// GetMultipartBufferFromPartsSize first counts parts, points, curves and curve bytes, so the
      /// buffer is allocated once at its exact size. The writer then keeps one cursor per section
      /// in offsets and fills every section while walking the segments, tracking extremes in
      /// minMaxValues. The header envelope and the Z and M ranges are written last. Null and empty
      /// parts are skipped in both passes so that the counts agree.
      /// </summary>
      internal static byte[] CreateMultipartBufferFromParts(IEnumerable<IEnumerable<Segment>> parts, AttributeFlags attributes, bool isPolygon)
      {
        if (parts == null)
          return  null;

        int numParts, numPoints, numCurves, numCurveBytes;
        int buffer_size = GetMultipartBufferFromPartsSize(parts, attributes, isPolygon, out numParts, out numPoints, out numCurves, out numCurveBytes);
        if (buffer_size == 0)
          return null;

        byte[] buffer = new byte[buffer_size];

        // The curve section exists only when some segment is a curve, and its presence also sets
        // the curve flag in the shape type.
        bool hasCurves = (numCurveBytes > 0);

        bool isZAware = (attributes & AttributeFlags.HasZ) != 0;
        bool isMAware = (attributes & AttributeFlags.HasM) != 0;
        bool isIDAware = (attributes & AttributeFlags.HasID) != 0;
        ShapeType shapeType = ShapeBufferHelper.GetMultipartShapeType(isPolygon, isZAware, isMAware, isIDAware, hasCurves);

        // populate the new buffer
        int offset = 0;

        // Only the type is written now; bytes 4 to 35 stay zero until the envelope is known after
        // all points are written.
        ByteBuffer.WriteInt32(buffer, offset,  (int)shapeType);

        // 4: shape type, 32 envelope

        // write out # of parts / # points
        offset = 36;
        // These counts come from the size pass, so they already include the gap, closing and
        // degenerate-case adjustments.
        ByteBuffer.WriteInt32(buffer, offset, numParts);
        offset += 4;
        ByteBuffer.WriteInt32(buffer, offset, numPoints);
        offset += 4;

        // create offset dictionary
        var offsets = new Dictionary<int, int>();
        // Section order: part start table, XY pairs, Z range then Zs, M range then Ms, curve count
        // then curve records, IDs. Each key's entry is a cursor that advances as its section is
        // written. zMinOffsetKey and mMinOffsetKey stay fixed at the range slots for the final
        // write. Example with 2 parts, 10 points and Z only: parts at 44, XY at 52, Z range at
        // 212, Zs at 228.
        offsets.Add(partsOffsetKey, offset);
        offset += (numParts * 4);
        offsets.Add(pointsOffsetKey, offset);
        // skip the number of points ints
        offset += (numPoints * idOffsetKey);
        if (isZAware)
        {
          offsets.Add(zMinOffsetKey, offset);
          offsets.Add(zOffsetKey, offset + idOffsetKey);
          offset += idOffsetKey + (numPoints * 8);
        }

        if (isMAware)
        {
          offsets.Add(mMinOffsetKey, offset);
          offsets.Add(mOffsetKey, offset + idOffsetKey);
          offset += idOffsetKey + (numPoints * 8);
        }

        if (hasCurves)
        {
          // The curve count is written now; curve records are appended through the curvesOffsetKey
          // cursor as curved segments are met.
          ByteBuffer.WriteInt32(buffer, offset, numCurves);

          // the curve data starts after the # of curves int
          offsets.Add(curvesOffsetKey, offset + 4);
          // then move past the # of curves int and the curve data
          offset += 4 + numCurveBytes;
        }

        if (isIDAware)
        {
          // With curves present, IDs follow the curve records, so their cursor starts after them.
          offsets.Add(idOffsetKey, offset);
        }

        // pointIndex is the start index of the next part in the part table, reserved ahead for the
        // whole part. totalPoints counts the points actually written and supplies the start-point
        // index stored in each curve record.
        int pointIndex = 0;

        int totalPoints = 0;
        // Extremes start as NaN. GetNonNanMin and GetNonNanMax treat NaN as absent, so the first
        // real value replaces it, and input that is all NaN leaves NaN.
        var minMaxValues = new Dictionary<int, double>();
        minMaxValues.Add(1, double.NaN); // xmin
        minMaxValues.Add(3, double.NaN); // xmax
        minMaxValues.Add(2, double.NaN); // ymin
        minMaxValues.Add(4, double.NaN); // ymax
        minMaxValues.Add(5, double.NaN); // zmin
        minMaxValues.Add(6, double.NaN); // zmax
        minMaxValues.Add(7, double.NaN); // mmin
        minMaxValues.Add(8, double.NaN); // mmax
        EnvelopeBuilderEx curvesEnvBuilder = null;
        if (hasCurves)
          curvesEnvBuilder = new EnvelopeBuilderEx((SpatialReference)null);

        // One part with one counted point is the degenerate case where the size pass dropped the
        // point segment's end point. The writer then omits the final end point so that it stays
        // within that count.
        bool createDegeneratePointPart = ((numParts == 1) && (numPoints == 1));

        foreach (var part in parts)
        {
          // Skipping must match the size pass, which also drops null and empty parts.
          if (part == null)
            continue;
          int numSegments = part.Count();
          if (numSegments == 0)
            continue;
          // write out the offset
          ByteBuffer.WriteInt32(buffer, offsets[partsOffsetKey], pointIndex);
          offsets[partsOffsetKey] += 4;
          // The next part's start is this part's segment count plus its final end point, plus one
          // more when a polygon ring needs closing. Gap points are added to it later by
          // WriteSegmentToBuffer through partPointIndex.
          pointIndex += numSegments + 1;
          bool closeRing = false;
          // Ring ends are compared on X, Y and, when Z-aware, Z; differences in M or ID alone do
          // not force a closing point.
          if (isPolygon)
          {
            var partStart = part.First().StartPoint;
            var partEnd = part.Last().EndPoint;
            if (!MapPointsXYZAreEqual(partStart, partEnd, isZAware))
            {
              closeRing = true;
              ++pointIndex;
            }
          }

          MapPoint prevEnd = null;
          foreach (var segment in part)
          {
            // Writes the segment's start point, preceded by a bridging point when it does not meet
            // the previous end, plus any curve record. End points are written only as the next
            // segment's start or after the loop.
            ShapeBufferHelper.WriteSegmentToBuffer(buffer, segment, prevEnd, attributes, hasCurves, ref totalPoints, ref pointIndex, offsets, minMaxValues, curvesEnvBuilder);
            // prevEnd lets the next segment detect a gap.
            prevEnd = segment.EndPoint;
            // Counts the start point just written; gap points are counted inside
            // WriteSegmentToBuffer.
            totalPoints++;
          }
          if (!createDegeneratePointPart)
          {
            // The part's final end point, which no later segment writes as its start.
            WritePointToBuffer(buffer, part.Last().EndPoint, attributes, offsets, minMaxValues);
            totalPoints++;
          }
          // The closing point repeats the part's first start point in every section, without
          // updating minMaxValues because that point was already counted.
          if (closeRing)
          {
            totalPoints++;
            var pt = part.First().StartPoint;
            int ptOffset = offsets[pointsOffsetKey];
            ByteBuffer.WriteDouble(buffer, ptOffset, pt.X);
            ptOffset += 8;
            ByteBuffer.WriteDouble(buffer, ptOffset, pt.Y);
            ptOffset += 8;

            offsets[pointsOffsetKey] = ptOffset;
            if (isZAware)
            {
              ByteBuffer.WriteDouble(buffer, offsets[zOffsetKey], pt.Z);
              offsets[zOffsetKey] += 8;
            }

            if (isMAware)
            {
              ByteBuffer.WriteDouble(buffer, offsets[mOffsetKey], pt.M);
              offsets[mOffsetKey] += 8;
            }
            if (isIDAware)
            {
              ByteBuffer.WriteInt32(buffer, offsets[idOffsetKey], pt.ID);
              offsets[idOffsetKey] += 4;
            }
          }
        }

        // Write min/max for x/y
        if (hasCurves)
        {
          // we need to account for the envelope of the curves
          Envelope curvesEnv = EnvelopeBuilderEx.CreateEnvelope(minMaxValues[1], minMaxValues[2], minMaxValues[3], minMaxValues[4], (SpatialReference)null);
          // Curves can extend past their points, so the XY bounds are the union of the point
          // extremes and the curve envelopes gathered in curvesEnvBuilder.
          curvesEnvBuilder.Union(curvesEnv);
          minMaxValues[1] = curvesEnvBuilder.XMin;
          minMaxValues[2] = curvesEnvBuilder.YMin;
          minMaxValues[3] = curvesEnvBuilder.XMax;
          minMaxValues[4] = curvesEnvBuilder.YMax;
        }
        offset = 4;
        ByteBuffer.WriteDouble(buffer, offset, minMaxValues[1]);
        offset += 8;
        ByteBuffer.WriteDouble(buffer, offset, minMaxValues[2]);
        offset += 8;
        ByteBuffer.WriteDouble(buffer, offset, minMaxValues[3]);
        offset += 8;
        ByteBuffer.WriteDouble(buffer, offset, minMaxValues[4]);
        offset += 8;
        // The Z and M ranges go to the fixed slots recorded in zMinOffsetKey and mMinOffsetKey,
        // just ahead of their value blocks.
        if (isZAware)
        {
          offset =  offsets[zMinOffsetKey];
          ByteBuffer.WriteDouble(buffer, offset, minMaxValues[5]);
          offset += 8;
          ByteBuffer.WriteDouble(buffer, offset, minMaxValues[6]);
        }
        if (isMAware)
        {
          offset = offsets[mMinOffsetKey];
          ByteBuffer.WriteDouble(buffer, offset, minMaxValues[7]);
          offset += 8;
          ByteBuffer.WriteDouble(buffer, offset, minMaxValues[8]);
        }

        return buffer;

      }

      /// <summary>
      /// Flattens every part of every non-null multipart into its own segment list, keeping input
      /// order, and passes them with the given attributes to CreateMultipartBufferFromParts.
      /// </summary>
      internal static byte[] CreateMultipartBufferFromMultiparts(IEnumerable<Multipart> multiparts, AttributeFlags attributes, bool isPolygon)
      {
        if (multiparts == null)
          return null;

        var segmentParts = new List<List<Segment>>(multiparts.Count());
       
        foreach (var multipart in multiparts)
        {
          if (multipart == null)
              continue;

          foreach (var part in multipart.Parts)
          {
            segmentParts.Add(part.ToList());
          }
        }

        return ShapeBufferHelper.CreateMultipartBufferFromParts(segmentParts, attributes, isPolygon);
      }
      /// <summary>
      /// Like the overload above, but the attributes are the union of each multipart's Z, M and ID
      /// awareness. With getSpatialReference set, the multiparts' spatial references are compared
      /// through Utilities.CheckForEqualSpatialReferences; its exception is rethrown after the
      /// partial list is dropped. sr receives the resulting reference, or null when none is
      /// checked.
      /// </summary>
      internal static byte[] CreateMultipartBufferFromMultiparts(IEnumerable<Multipart> multiparts, bool isPolygon, bool getSpatialReference, out ArcGIS.Core.Geometry.SpatialReference sr)
      {
          sr = null;
          if (multiparts == null)
              return null;

          AttributeFlags attributes = AttributeFlags.None;
          var segmentParts = new List<List<Segment>>(multiparts.Count());

          foreach (var multipart in multiparts)
          {
              if (multipart == null)
                  continue;

              if (getSpatialReference)
              {
                  try
                  {
                      sr = Utilities.CheckForEqualSpatialReferences(sr, multipart.SpatialReference);
                  }
                  catch (Exception)
                  {
                      segmentParts = null;
                      throw;
                  }
              }
              attributes |= (Utilities.GetAttributeFlags(multipart.HasZ, multipart.HasM, multipart.HasID));

              foreach (var part in multipart.Parts)
              {
                  segmentParts.Add(part.ToList());
              }
          }

          return ShapeBufferHelper.CreateMultipartBufferFromParts(segmentParts, attributes, isPolygon);
      }

      /// <summary>
      /// Polygon and polyline buffers share every byte after the shape type. The polygon buffer is
      /// therefore copied whole, and only the type int is rewritten with the polyline type that
      /// keeps the same Z, M, ID and curve flags.
      /// </summary>
      internal static byte[] CreatePolylineBufferFromPolygon(Polygon polygon)
      {
        if (polygon == null)
          return null;

        byte[] polyBuffer = polygon.Buffer;
        var hasCurves = ShapeBufferHelper.GetHasCurves(polyBuffer);

        // copy the polygon buffer into the polyline and change the shape type
        ShapeType shapeType = GetMultipartShapeType(false, polygon.HasZ, polygon.HasM, polygon.HasID, hasCurves);
        byte[] result = new byte[polyBuffer.Length];
        // populate the new buffer
        int offset = 0;

        ByteBuffer.WriteInt32(result, offset, (int)shapeType);


        offset += 4;
        // After the Type int4, all the rest of the data is the same between
        // Polygon and Polyline except for the shape type.
        Buffer.BlockCopy(polyBuffer, offset, result, offset, polyBuffer.Length - offset);
        return result;
      }

        /// <summary>
        /// Builds a two-point, one-part polyline from a line segment; each attribute is present if
        /// either end point has it. Example without Z, M or ID: 44 + 4 + 32 = 80 bytes.
        /// </summary>
        internal static byte[] CreatePolylineBufferFromLineSegment(LineSegment segment)
        {
          if (segment == null)
            return null;

          var sp = segment.StartPoint;
          var ep = segment.EndPoint;

          const int numParts = 1;
          const int numPoints = 2;
          bool isZAware = (sp.HasZ || ep.HasZ);
          bool isMAware = (sp.HasM || ep.HasM);
          bool isIDAware = (sp.HasID || ep.HasID);

          ShapeType shapeType = ShapeBufferHelper.GetMultipartShapeType(false, isZAware, isMAware, isIDAware, false);

          // calculate bytes needed
          int buffer_size =
            44 +  // type, envelope, numParts, numPoints
            (numParts * 4) +
            (numPoints * ShapeBufferHelper.idOffsetKey);  // XY values
          if (isZAware)
            buffer_size += idOffsetKey + (numPoints * 8);
          if (isMAware)
            buffer_size += idOffsetKey + (numPoints * 8);
          if (isIDAware)
            buffer_size += (numPoints * 4);

          byte[] buffer = new byte[buffer_size];

          // populate the new buffer
          int offset = 0;

          ByteBuffer.WriteInt32(buffer, offset, (int)shapeType);
          offset += 4;
          // write out the bounding box
          var sx = sp.X;
          // Bounds use the NaN-skipping min and max, so a NaN coordinate at one end yields the
          // other end's value.
          var sy = sp.Y;
          var ex = ep.X;
          var ey = ep.Y;
          // Envelope resembles a byte[32] = left, bottom, right, top
          ByteBuffer.WriteDouble(buffer, offset, ShapeBufferHelper.GetNonNanMin(sx, ex));
          offset += 8;
          ByteBuffer.WriteDouble(buffer, offset, ShapeBufferHelper.GetNonNanMin(sy, ey));
          offset += 8;
          ByteBuffer.WriteDouble(buffer, offset, ShapeBufferHelper.GetNonNanMax(sx, ex));
          offset += 8;
          ByteBuffer.WriteDouble(buffer, offset, ShapeBufferHelper.GetNonNanMax(sy, ey));
          offset += 8;

          // write out # of parts / # points
          ByteBuffer.WriteInt32(buffer, offset, numParts);
          offset += 4;
          ByteBuffer.WriteInt32(buffer, offset, numPoints);
          offset += 4;

          ByteBuffer.WriteInt32(buffer, offset, 0); // first part will always equal 0
          offset += 4;

          // write out the start and end points
          ByteBuffer.WriteDouble(buffer, offset, sx);
          offset += 8;
          ByteBuffer.WriteDouble(buffer, offset, sy);
          offset += 8;
          ByteBuffer.WriteDouble(buffer, offset, ex);
          offset += 8;
          ByteBuffer.WriteDouble(buffer, offset, ey);
          offset += 8;

          if (isZAware)
          {
            // The Z range uses the same NaN-skipping min and max; only when both Zs are NaN is the
            // range NaN.
            double sz = sp.Z;
            double ez = ep.Z;
            // we've only got two z values, so min /max approach here is fine
            ByteBuffer.WriteDouble(buffer, offset, ShapeBufferHelper.GetNonNanMin(sz, ez));
            offset += 8;

            ByteBuffer.WriteDouble(buffer, offset, ShapeBufferHelper.GetNonNanMax(sz, ez));
            offset += 8;

            ByteBuffer.WriteDouble(buffer, offset, sz);
            offset += 8;

            ByteBuffer.WriteDouble(buffer, offset, ez);
            offset += 8;
          }

          if (isMAware)
          {
            double sm = sp.M;
            double em = ep.M;
            // we've only got two m values, so min /max approach here is fine
            ByteBuffer.WriteDouble(buffer, offset, ShapeBufferHelper.GetNonNanMin(sm, em));
            offset += 8;

            ByteBuffer.WriteDouble(buffer, offset, ShapeBufferHelper.GetNonNanMax(sm, em));
            offset += 8;

            ByteBuffer.WriteDouble(buffer, offset, sm);
            offset += 8;

            ByteBuffer.WriteDouble(buffer, offset, em);
            offset += 8;
          }

          // the IDs
          if (isIDAware)
          {
            // the start point's id and then the end point's id.
            ByteBuffer.WriteInt32(buffer, offset, sp.ID);
            offset += 4;
            ByteBuffer.WriteInt32(buffer, offset, ep.ID);
            offset += 4;
          }
          return buffer;
        }

        /// <summary>
        /// Encodes an elliptic arc builder in the per-curve layout used inside multipart buffers,
        /// without the leading start-point index. A circular arc takes 24 bytes: type 1, two
        /// doubles and a flags int. Any other arc takes 48 bytes: type 5, center X and Y, rotation,
        /// semi-major axis, minor/major ratio and flags. CreateCurveSegmentFromBuffer copies the
        /// same 24 or 48 bytes back out.
        /// </summary>
        internal static byte[] CreateEllipticArcBuffer(EllipticArcBuilderEx builderEx)
      {
        byte[] EllipticArcSegmentBuffer = new byte[builderEx.IsCircular ? 24 : 48];
        int offset = 0;
        if (builderEx.IsCircular)
        {
          ByteBuffer.WriteInt32(EllipticArcSegmentBuffer, offset, 1); // circular arc
          offset += 4;
          // With zero radius, the two doubles are the start and central angles; otherwise they are
          // a point on the arc.
          bool isZeroRadius = builderEx.SemiMajorAxis == 0d;
          if (isZeroRadius)
          {
            ByteBuffer.WriteDouble(EllipticArcSegmentBuffer, offset, builderEx.StartAngle);
            offset += 8;
            ByteBuffer.WriteDouble(EllipticArcSegmentBuffer, offset, builderEx.CentralAngle);
            offset += 8;
          }
          else
          {
            double r = builderEx.SemiMajorAxis;
            // Half the arc length divided by r is half the central angle, so the stored point sits
            // midway along the arc; clockwise arcs step backwards. Example: center (0, 0), r 2,
            // start angle 0, central angle π/2 and counter-clockwise give angle π/4 and the point
            // (1.414, 1.414).
            var dAngleSp = 0.5 * Math.Abs(builderEx.CentralAngle) * r;
            // the interior point lies half way along the arc, in the direction of the arc
            if (builderEx.Orientation != ArcOrientation.ArcCounterClockwise)
              dAngleSp = -dAngleSp;

            var dOptAngle = builderEx.StartAngle + dAngleSp / r;
            var optPoint1 = builderEx.CenterPoint.X + r * Math.Cos(dOptAngle);
            var optPoint2 = builderEx.CenterPoint.Y + r * Math.Sin(dOptAngle);
            ByteBuffer.WriteDouble(EllipticArcSegmentBuffer, offset, optPoint1);
            offset += 8;
            ByteBuffer.WriteDouble(EllipticArcSegmentBuffer, offset, optPoint2);
            offset += 8;
          }

          // Flag bits: 3 means counter-clockwise, 4 minor, 5 a nonzero radius with a zero central
          // angle, and 6 zero radius. Bit 7 is always set.
          int arcFlags = 0;
          if (builderEx.Orientation == ArcOrientation.ArcCounterClockwise)
            arcFlags |= 1 << 3;
          if (builderEx.IsMinor)
            arcFlags |= 1 << 4;
          if (!isZeroRadius && builderEx.CentralAngle == 0d)
            arcFlags |= 1 << 5;
          if (isZeroRadius)
            arcFlags |= 1 << 6;
          arcFlags |= 1 << 7;
          ByteBuffer.WriteInt32(EllipticArcSegmentBuffer, offset, arcFlags);
        }
        else
        {
          ByteBuffer.WriteInt32(EllipticArcSegmentBuffer, offset, 5); // elliptic arc
          offset += 4;

          ByteBuffer.WriteDouble(EllipticArcSegmentBuffer, offset, builderEx.CenterPoint.X);
          offset += 8;
          ByteBuffer.WriteDouble(EllipticArcSegmentBuffer, offset, builderEx.CenterPoint.Y);
          offset += 8;

          ByteBuffer.WriteDouble(EllipticArcSegmentBuffer, offset, builderEx.RotationAngle);
          offset += 8;

          ByteBuffer.WriteDouble(EllipticArcSegmentBuffer, offset, builderEx.SemiMajorAxis);
          offset += 8;

          ByteBuffer.WriteDouble(EllipticArcSegmentBuffer, offset, builderEx.MinorMajorRatio);
          offset += 8;

          // Flag bits here: 6 means a zero minor/major ratio, 7 a zero semi-major axis, 9 center
          // equals end point, 10 center equals start point, 11 counter-clockwise, 12 minor, and 13
          // start equals end. All comparisons are exact.
          int arcFlags = 0;
          if (builderEx.MinorMajorRatio == 0d)
            arcFlags |= 1 << 6;

          if (builderEx.SemiMajorAxis == 0d)
            arcFlags |= 1 << 7;

          var cp = builderEx.CenterPoint;
          var spLocal = builderEx.StartPoint.Coordinate2D;
          var epLocal = builderEx.EndPoint.Coordinate2D;

          if (cp.X == epLocal.X && cp.Y == epLocal.Y)
            arcFlags |= 1 << 9;

          if (cp.X == spLocal.X && cp.Y == spLocal.Y)
            arcFlags |= 1 << 10;

          if (builderEx.Orientation == ArcOrientation.ArcCounterClockwise)
            arcFlags |= 1 << 11;

          if (builderEx.IsMinor)
            arcFlags |= 1 << 12;

          if (spLocal.X == epLocal.X && spLocal.Y == epLocal.Y)
            arcFlags |= 1 << 13;

          ByteBuffer.WriteInt32(EllipticArcSegmentBuffer, offset, arcFlags);
        }

        return EllipticArcSegmentBuffer;
      }

      /// <summary>
      /// Smallest bag, 12 bytes in all: the type 17 that GetGeometryType maps to GeometryBag, no
      /// attribute flags, and a member count of 0.
      /// </summary>
      internal static byte[] CreateEmptyGeometryBagBuffer()
      {
        byte[] buffer = new byte[ShapeBufferHelper.zOffsetKey];
        ByteBuffer.WriteInt32(buffer, 0, 17);
        // for now, lets null out the Z, M and ID flags
        ByteBuffer.WriteInt32(buffer, 4, 0);
        // and the number of geometries in the bag.
        ByteBuffer.WriteInt32(buffer, 8, 0);
        return buffer;
      }

      /// <summary>
      /// Writes the 12-byte bag header, then each member as an int32 byte length followed by its
      /// shape buffer. Members are first rebuilt with the bag's Z, M and ID awareness, and
      /// envelopes are stored as five-point polygon buffers. The buffer size comes from
      /// GetGeometryBagBufferSize, which converts every member the same way. The two loops must
      /// therefore produce identical member buffers for the copies to fill the array exactly.
      /// </summary>
      internal static byte[] CreateGeometryBagBuffer(GeometryBagBuilderEx builderEx)
      {
        var buffer = new byte[GetGeometryBagBufferSize(builderEx)];
        int offset = 0;
        ByteBuffer.WriteInt32(buffer, offset, 17);
        offset += 4;
        GeometryAttributes gbAttributes = GeometryAttributes.EsriAttributeNone;
        if (builderEx.HasZ)
          gbAttributes |= GeometryAttributes.EsriAttributeZ;
        if (builderEx.HasM)
          gbAttributes |= GeometryAttributes.EsriAttributeM;
        if (builderEx.HasID)
          gbAttributes |= GeometryAttributes.EsriAttributeID;
        ByteBuffer.WriteInt32(buffer, offset, (int)gbAttributes);
        offset += 4;
        ByteBuffer.WriteInt32(buffer, offset, builderEx.GeometryCount);
        offset += 4;
        foreach (var geom in builderEx.Geometries)
        {
          byte[] geomBuffer = null;
          // align the Z, M and ID awareness of each geometry with the bag.
          var geometry = ShapeBufferHelper.CreateGeometryWithAttributes(geom, gbAttributes);

          if (geometry.GeometryType == GeometryType.Envelope)
            geomBuffer = ShapeBufferHelper.CreateMultipartBufferFromEnvelope(geometry as Envelope, true);
          else
          {
            geomBuffer = Utilities.BufferFromGeometry(geometry);
          }
          int geomLength = geomBuffer.Length;
          ByteBuffer.WriteInt32(buffer, offset, geomLength);
          offset += 4;
          Buffer.BlockCopy(geomBuffer, 0, buffer, offset, geomLength);
          offset += geomLength;
        }
        return buffer;
      }

      internal static byte[] CreateMultipatchBuffer(MultipatchBuilderEx builderEx)
      {
        return new BufferFromMultipatchHelper(builderEx).CreateMultipatchBuffer();
      }

      /// <summary>
      /// Reads all XY pairs into a new list sized to the point count.
      /// </summary>
      internal static ICollection<Coordinate2D> GetCoordinate2DCollection(byte[] buffer)
      {
        int pointCount = ShapeBufferHelper.GetCountOfPoints(buffer);
        ICollection<Coordinate2D> coordinates = new List<Coordinate2D>(pointCount);
        GetCoordinate2DCollection(0, pointCount, buffer, ref coordinates);
        return coordinates;
      }

      /// <summary>
      /// Reads pointCount XY pairs starting at startIndex and turns stored values below -1e38 into
      /// NaN. coordinates is cleared first. The argument check rejects a null collection, a
      /// negative count and a range that runs past the last point.
      /// </summary>
      internal static void GetCoordinate2DCollection(int startIndex, int pointCount, byte[] buffer, ref ICollection<Coordinate2D> coordinates)
      {
        ShapeBufferHelper.CheckGetCoordinateCollectionArgs(startIndex, pointCount, buffer, ref coordinates);
        int readOffset = ShapeBufferHelper.GetPointsOffset(buffer) + startIndex * ShapeBufferHelper.idOffsetKey;

        coordinates.Clear();

        for (int index = 0; index < pointCount; index++)
        {
          double x = ShapeBufferHelper.TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, readOffset));
          readOffset += 8;
          var y = ShapeBufferHelper.TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, readOffset));
          readOffset += 8;
          coordinates.Add(new Coordinate2D(x, y));
        }
      }

      internal static ICollection<Coordinate3D> GetCoordinate3DCollection(byte[] buffer)
      {
        int pointCount = ShapeBufferHelper.GetCountOfPoints(buffer);
        ICollection<Coordinate3D> coordinates = new List<Coordinate3D>(pointCount);
        GetCoordinate3DCollection(0, pointCount, buffer, ref coordinates);
        return coordinates;
      }

      /// <summary>
      /// Works like the 2D reader, with each Z read from the block after the XY pairs and the
      /// 16-byte Z range; when the buffer is not Z-aware every Z is 0. Example: one part with 5
      /// points has XY at 48, so the Zs start at 48 + 80 + 16 = 144.
      /// </summary>
      internal static void GetCoordinate3DCollection(int startIndex, int pointCount, byte[] buffer, ref ICollection<Coordinate3D> coordinates)
      {
        ShapeBufferHelper.CheckGetCoordinateCollectionArgs(startIndex, pointCount, buffer, ref coordinates);
        int pntsOffset = ShapeBufferHelper.GetPointsOffset(buffer);
        int totalPoints = ShapeBufferHelper.GetCountOfPoints(buffer);
        bool isZAware = ShapeBufferHelper.GetIsZAware(buffer);
        int zOffset = pntsOffset;
        if (isZAware)
          zOffset += (ShapeBufferHelper.idOffsetKey * totalPoints) + ShapeBufferHelper.idOffsetKey; // skip the xy values and the z range
        // skip
        pntsOffset += startIndex * ShapeBufferHelper.idOffsetKey;
        zOffset += startIndex * 8;
        coordinates.Clear();
        for (int index = 0; index < pointCount; index++)
        {
          var x = ShapeBufferHelper.TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, pntsOffset));
          pntsOffset += 8;
          var y = ShapeBufferHelper.TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, pntsOffset));
          pntsOffset += 8;
          double z = 0.0;
          if (isZAware)
          {
            z = ShapeBufferHelper.TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, zOffset));
            zOffset += 8;
          }
          coordinates.Add(new Coordinate3D(x, y, z));
        }
      }

      /// <summary>
      /// Reads a range of points as MapPoints without a spatial reference. Each attribute cursor is
      /// advanced by startIndex times its element size. Cursors for absent attributes start at -1
      /// but are never read, because the aware flags gate every read.
      /// </summary>
      internal static void GetMapPointCollection(int startIndex, int pointCount, byte[] buffer, ref ICollection<MapPoint> points)
      {
        // we don't care here about the spatial reference
        ShapeBufferHelper.CheckGetCoordinateCollectionArgs(startIndex, pointCount, buffer, ref points);

        int pntsOffset = ShapeBufferHelper.GetPointsOffset(buffer);
        int totalPoints = ShapeBufferHelper.GetCountOfPoints(buffer);

        int zOffset = 0, mOffset = 0, idOffset = 0;
        ShapeBufferHelper.GetAttributeOffsets(buffer, out zOffset, out mOffset, out idOffset);

        // skip
        pntsOffset += startIndex * ShapeBufferHelper.idOffsetKey;
        zOffset += startIndex * 8;
        mOffset += startIndex * 8;
        idOffset += startIndex * 4;

        GetMapPointCollection(buffer, null, ref points, pointCount, pntsOffset, zOffset, mOffset, idOffset);
      }

      /// <summary>
      /// Reads every point, with the given spatial reference, into a new list that is assigned to
      /// points even when it is empty, and returns the count.
      /// </summary>
      internal static int PopulateMapPointCollection(byte[] buffer, SpatialReference sr, out ICollection<MapPoint> points)
      {
        int totalPoints = ShapeBufferHelper.GetCountOfPoints(buffer);
        ICollection<MapPoint> pointsCollection = new List<MapPoint>(totalPoints);
        points = pointsCollection;

        if (totalPoints == 0)
          return 0;

        int pntsOffset = ShapeBufferHelper.GetPointsOffset(buffer);

        int zOffset = 0, mOffset = 0, idOffset = 0;
        ShapeBufferHelper.GetAttributeOffsets(buffer, out zOffset, out mOffset, out idOffset);

        ShapeBufferHelper.GetMapPointCollection(buffer, sr, ref pointsCollection, totalPoints, pntsOffset, zOffset, mOffset, idOffset);

        return totalPoints;
      }

      /// <summary>
      /// Creates one lazy ReadOnlySegmentCollection per non-empty part instead of building
      /// segments. GetSegments receives a null segment collection to select that mode and returns
      /// the number of parts added.
      /// </summary>
      internal static int PopulatePartCollection(byte[] buffer, SpatialReference sr, out List<ReadOnlySegmentCollection> parts)
      {
        GeometryType geomType = GetGeometryType(buffer);
        if (geomType != GeometryType.Polygon && geomType != GeometryType.Polyline)
          throw new ArgumentException(GeometryResources.GeometryWrongType);
        parts = new List<ReadOnlySegmentCollection>(GetCountOfParts(buffer));
        ICollection<Segment> nullSegments = null;
        return GetSegments(buffer, sr, ref nullSegments, ref parts);
      }

      /// <summary>
      /// Appends the segments of one part to segments, one per consecutive pair of points. A
      /// segment becomes a curve when the next curve record's start index equals its start point's
      /// index, and a line otherwise. A closing line is added when forceClose is set. curvesOffset
      /// must point at the start-index int of the part's first curve record, and numCurves caps how
      /// many records are consumed.
      /// </summary>
      internal static void PopulatePart(byte[] buffer, int partNum, int numCurves, int curvesOffset, bool forceClose, SpatialReference sr, ref List<Segment> segments)
      {
        int pntsOffset = 44;
        // The part start-index table begins at byte 44. The part ends at the next part's start or,
        // for the last part, at the total point count.
        int ptStartIndex = ByteBuffer.ReadInt32(buffer, pntsOffset + (partNum * 4));

        int countOfParts = ShapeBufferHelper.GetCountOfParts(buffer);
        int ptEndIndex = ShapeBufferHelper.GetCountOfPoints(buffer);
        if (partNum + 1 < countOfParts)
          ptEndIndex = ByteBuffer.ReadInt32(buffer, pntsOffset + ((partNum + 1) * 4));

        if (segments == null)
          segments = new List<Segment>(ptEndIndex - ptStartIndex);
        int foundCurves = 0;
        bool curvePresent = numCurves > 0;

        for (int segPtIndex = ptStartIndex + 1; segPtIndex < ptEndIndex; segPtIndex++)
        {
          Segment segment = null;
          MapPoint startPt = ShapeBufferHelper.CreateMapPoint(buffer, segPtIndex - 1);
          MapPoint endPt = ShapeBufferHelper.CreateMapPoint(buffer, segPtIndex);
          // The short-circuit order matters: the curve record's index is read only while curves
          // remain. On a match, the cursor moves past the index to the type and then past the
          // record body.
          if (!curvePresent || foundCurves == numCurves || (segPtIndex - 1 != ByteBuffer.ReadInt32(buffer, curvesOffset)))
            segment = new LineSegment(startPt, endPt, sr);
          else
          {
            curvesOffset += 4;
            int added = ShapeBufferHelper.CreateCurveSegmentFromBuffer(buffer, curvesOffset, startPt, endPt, sr, out segment);
            curvesOffset += added;
            foundCurves++;
          }
          segments.Add(segment);
        }

        // The closing segment joins the part's last point back to its first.
        if (forceClose)
        {
          // last point and start point are not equal, add a line segment between the two
          MapPoint lastPoint = ShapeBufferHelper.CreateMapPoint(buffer, ptEndIndex - 1);
          MapPoint firstPoint = ShapeBufferHelper.CreateMapPoint(buffer, ptStartIndex);
          Segment closingSeg = new LineSegment(lastPoint, firstPoint, sr);
          segments.Add(closingSeg);
        }
      }

      /// <summary>
      /// Fills segments with every part's segments in order. A supplied collection is cleared. A
      /// new one is sized to points minus parts, since each part has one segment fewer than it has
      /// points. GetSegments is called with null parts to select the mode that builds segments.
      /// </summary>
      internal static void GetAllSegments(this byte[] buffer, SpatialReference sr, ref ICollection<Segment> segments)
      {
        GeometryType geomType = GetGeometryType(buffer);
        if (geomType != GeometryType.Polygon && geomType != GeometryType.Polyline)
          throw new ArgumentException(GeometryResources.GeometryWrongType);
        if (segments != null)
          segments.Clear();
        else
        {
          int numSegs = ShapeBufferHelper.GetCountOfPoints(buffer) - ShapeBufferHelper.GetCountOfParts(buffer);
          segments = new List<Segment>(numSegs);
        }
        List<ReadOnlySegmentCollection> nullParts = null;
        GetSegments(buffer, sr, ref segments, ref nullParts);
      }

      /// <summary>
      /// Builds each member of a bag as a geometry with the given spatial reference. Each member's
      /// bytes are copied into their own array after CheckBufferRange confirms the length fits.
      /// Members of a type with no case, such as nested bags, are skipped without an entry, so the
      /// list can be shorter than the stored count.
      /// </summary>
      internal static List<ArcGIS.Core.Geometry.Geometry> GetGeometryBagGeometries(byte[] buffer, SpatialReference sr, bool knownSimple)
      {
        GeometryType geomType = GetGeometryType(buffer);
        if (geomType != GeometryType.GeometryBag)
          throw new ArgumentException(GeometryResources.GeometryWrongType);
        int count = ShapeBufferHelper.GetCountOfParts(buffer);
        var geometries = new List<ArcGIS.Core.Geometry.Geometry>(count);
        if (count == 0)
          return geometries;
        
        // move past the header of the geometry bag
        int offset = ShapeBufferHelper.zOffsetKey; // the first length int is here
        int length;
        // The loop's increment adds length, which the body assigns, so each pass lands on the next
        // member's length int.
        for (int geomIndex = 0; geomIndex < count; offset += length, ++geomIndex)
        {
          length = ByteBuffer.ReadInt32(buffer, offset);
          offset += 4;
          CheckBufferRange(buffer, offset, length);
          byte[] geometryBuffer = new byte[length];
          Buffer.BlockCopy(buffer, offset, geometryBuffer, 0, length);
          geomType = ShapeBufferHelper.GetGeometryType(geometryBuffer);
          switch (geomType)
          {
            case GeometryType.Point:
              geometries.Add(new MapPoint(geometryBuffer, sr));
              break;
            case GeometryType.Multipoint:
              geometries.Add(new Multipoint(geometryBuffer, sr, knownSimple));
              break;
            case GeometryType.Polyline:
              geometries.Add(new Polyline(geometryBuffer, sr, knownSimple));
              break;
            case GeometryType.Polygon:
              geometries.Add(new Polygon(geometryBuffer, sr, knownSimple));
              break;
            case GeometryType.Envelope:
              geometries.Add(new Envelope(geometryBuffer, sr, knownSimple));
              break;
            case GeometryType.Multipatch:
              geometries.Add(new Multipatch(geometryBuffer, sr, knownSimple));
              break;
            default:
              break;
          }
        }
        return geometries;
      }

      /// <summary>
      /// Fills per-point Z, M and ID lists for whichever of hasZ, hasM and hasID are requested.
      /// Attributes the buffer holds are read straight from their blocks with BitConverter into new
      /// lists, without translating values below -1e38. Requested attributes the buffer lacks are
      /// set by Utilities.UpdateAttributeList with the defaults 0, NaN and 0.
      /// </summary>
      internal static void GetAttributeLists(byte[] buffer, bool hasZ, bool hasM, bool hasID, ref List<double> zs, ref List<double> ms, ref List<int> ids)
      {
        if (!hasZ && !hasM && !hasID)
          return;

        int zOffset;
        int mOffset;
        int idOffset;
        ShapeBufferHelper.GetAttributeOffsets(buffer, out zOffset, out mOffset, out idOffset);
        // total is the length every list read from the buffer will have.
        int total = ShapeBufferHelper.GetCountOfPoints(buffer);
        // update in place if the incoming list is the right length already.
        if (hasZ)
        {
          bool isZAware = ShapeBufferHelper.GetIsZAware(buffer);
          if (isZAware)
            zs = Enumerable.Range(0, total).Select(x => BitConverter.ToDouble(buffer, zOffset + (x * 8))).ToList();
          else
            Utilities.UpdateAttributeList(ref zs, hasZ, total, 0.0);
        }
        if (hasM)
        {
          bool isMAware = ShapeBufferHelper.GetIsMAware(buffer);
          if (isMAware)
            ms = Enumerable.Range(0, total).Select(x => BitConverter.ToDouble(buffer, mOffset + (x * 8))).ToList();
          else
            Utilities.UpdateAttributeList(ref ms, hasM, total, double.NaN);
        }
        if (hasID)
        {
          bool isIDAware = ShapeBufferHelper.GetIsIDAware(buffer);
          if (isIDAware)
            ids = Enumerable.Range(0, total).Select(x => BitConverter.ToInt32(buffer, idOffset + (x * 4))).ToList();
          else
            Utilities.UpdateAttributeList(ref ids, hasID, total, 0);
        }
      }

      /// <summary>
      /// With translate set, NaN becomes double.MinValue, a finite value below -1e38 that
      /// TranslateFromAVNaN maps back to NaN. All other values pass through unchanged.
      /// </summary>
      internal static double TranslateToAVNaN(double n, bool translate)
      {
        if (translate && double.IsNaN(n))
          return double.MinValue;
        else
          return n;
      }

      /// <summary>
      /// Any value below -1e38 is treated as an encoded NaN, including genuine large negative
      /// values. NaN itself passes through, because any comparison with NaN is false.
      /// </summary>
      internal static double TranslateFromAVNaN(double n)
      {
        if (n < -1e38)
          return double.NaN;
        return n;
      }

      /// <summary>
      /// Bytes for a multipoint: 40 header bytes, 16 per XY pair, a 16-byte range plus 8 per value
      /// for each of Z and M, and 4 per ID. Example: 3 points with Z only give 40 + 48 + 16 + 24 =
      /// 128.
      /// </summary>
      internal static int GetMultipointBufferSize(int numPoints, bool isZAware, bool isMAware, bool isIDAware)
      {
        int bufferSize =
            40 +                          // type, bounds and number of points
            (numPoints * idOffsetKey) +   // xy values
            ((isZAware) ? idOffsetKey + (numPoints * 8) : 0) +
            ((isMAware) ? idOffsetKey + (numPoints * 8) : 0) +
            ((isIDAware) ? numPoints * 4 : 0);
        return bufferSize;
      }

      /// <summary>
      /// Rewrites multipatch patch descriptors so that a Ring patch is retagged with type 4 unless
      /// the most recent non-Ring patch before it is a FirstRing. Example: the types FirstRing,
      /// Ring, another type, Ring leave patch 1 alone and retag patch 3. The input is copied on the
      /// first change only, so the original buffer is never modified, and it is returned as it is
      /// when nothing changes.
      /// </summary>
      internal static byte[] FixPartDescriptors(this byte[] buffer)
      {
        int numParts = ShapeBufferHelper.GetCountOfParts(buffer);
        int descriptorsOffset = 44 + (4 * numParts);
        byte[] dirtyBuffer = null;
        bool lastExteriorRingWasSingleLoop = false;
        for (int part = 0; part < numParts; ++part)
        {
          var pt = ShapeBufferHelper.GetPatchType(buffer, part);
          if (pt == PatchType.FirstRing)
            lastExteriorRingWasSingleLoop = true;
          else if (pt == PatchType.Ring)
          {
            // if we have a dirty edge exterior ring, we need to address this
            if (!lastExteriorRingWasSingleLoop)
            {
              // create a dirty buffer copy if we haven't already done so.
              if (dirtyBuffer == null)
              {
                int length = buffer.Length;
                dirtyBuffer = new byte[length];
                Buffer.BlockCopy(buffer, 0, dirtyBuffer, 0, length);
              }
              int descriptorIndex = descriptorsOffset + (part * 4);
              // Descriptors are read from the original buffer, which still matches the copy at
              // this position because each descriptor is rewritten at most once.
              int descriptor = ByteBuffer.ReadInt32(buffer, descriptorIndex);
              // Clears the low four type bits and sets them to 4, keeping the priority and
              // material bits.
              descriptor = (int)(descriptor & 0xFFFFFFF0L) | 4;
              ByteBuffer.WriteInt32(dirtyBuffer, descriptorIndex, descriptor);
            }
          }
          else
            lastExteriorRingWasSingleLoop = false;
        }
        if (dirtyBuffer == null)
          dirtyBuffer = buffer;
        return dirtyBuffer;
      }

      /// <summary>
      /// Bytes for a multipart without curves: 44 header bytes, 4 per part start, 16 per XY pair, a
      /// range plus values for each of Z and M, and for IDs 16 bytes plus 4 per point. Example: 1
      /// part and 5 points with no attributes give 44 + 4 + 80 = 128.
      /// </summary>
      internal static int GetMultipartNoCurvesBufferSize(int numPoints, int numParts, bool isZAware, bool isMAware, bool isIDAware)
      {
        int bufferSize =
            44 +                          // type, bounds, number of parts and points
             (numParts * 4) +             // part start indexes
             (numPoints * idOffsetKey) +  // xy values
            ((isZAware) ? idOffsetKey + (numPoints * 8) : 0) +
            ((isMAware) ? idOffsetKey + (numPoints * 8) : 0) +
            ((isIDAware) ? idOffsetKey + (numPoints * 4) : 0);
        return bufferSize;
      }

      /// <summary>
      /// Writes XMin, YMin, XMax and YMax as doubles and moves offset past those 32 bytes.
      /// </summary>
      internal static void WriteEnvelope(byte[] buffer, ref int offset, Envelope envelope)
      {
        ByteBuffer.WriteDouble(buffer, offset, envelope.XMin);
        ByteBuffer.WriteDouble(buffer, offset + 8, envelope.YMin);
        ByteBuffer.WriteDouble(buffer, offset + 16, envelope.XMax);
        ByteBuffer.WriteDouble(buffer, offset + 24, envelope.YMax);
        offset = offset + 32;
      }

      /// <summary>
      /// The sequential writers share one pattern: each value is written at offset, and offset is
      /// advanced by the value's size, leaving it just past the last value for the next section.
      /// </summary>
      internal static void WriteDoubles(byte[] buffer, ref int offset, IEnumerable<double> doubles)
      {
        foreach (var i in doubles)
        {
          ByteBuffer.WriteDouble(buffer, offset, i);
          offset = offset + 8;
        }
      }

      internal static void WriteInts(byte[] buffer, ref int offset, IEnumerable<int> ints)
      {
        foreach (var i in ints)
        {
          ByteBuffer.WriteInt32(buffer, offset, i);
          offset = offset + 4;
        }
      }

      /// <summary>
      /// Writes XY pairs as doubles, 16 bytes per point, or as floats, 8 bytes per point, when
      /// asFloats is set.
      /// </summary>
      internal static void WriteCoordinate2Ds(byte[] buffer, ref int offset, IEnumerable<Coordinate2D> coordinate2Ds, bool asFloats = false)
      {
        if (asFloats)
        {
          foreach (var coordinate2 in coordinate2Ds)
          {

            ByteBuffer.WriteFloat(buffer, offset, (float)coordinate2.X);
            offset = offset + 4;
            ByteBuffer.WriteFloat(buffer, offset, (float)coordinate2.Y);
            offset = offset + 4;
          }
        }
        else
        {
          foreach (var coordinate2 in coordinate2Ds)
          {
            ByteBuffer.WriteDouble(buffer, offset, coordinate2.X);
            offset = offset + 8;
            ByteBuffer.WriteDouble(buffer, offset, coordinate2.Y);
            offset = offset + 8;
          }
        }
      }

      /// <summary>
      /// Writes XYZ triples as doubles, 24 bytes each, or as floats, 12 bytes each, which is the
      /// size multipatch normals use.
      /// </summary>
      internal static void WriteCoordinate3Ds(byte[] buffer, ref int offset, IEnumerable<Coordinate3D> coordinate3Ds, bool asFloats = false)
      {
        if (asFloats)
        {
          foreach (var coordinate3 in coordinate3Ds)
          {

            ByteBuffer.WriteFloat(buffer, offset, (float)coordinate3.X);
            offset = offset + 4;
            ByteBuffer.WriteFloat(buffer, offset, (float)coordinate3.Y);
            offset = offset + 4;
            ByteBuffer.WriteFloat(buffer, offset, (float)coordinate3.Z);
            offset = offset + 4;
          }
        }
        else
        {
          foreach (var coordinate3 in coordinate3Ds)
          {
            ByteBuffer.WriteDouble(buffer, offset, coordinate3.X);
            offset = offset + 8;
            ByteBuffer.WriteDouble(buffer, offset, coordinate3.Y);
            offset = offset + 8;
            ByteBuffer.WriteDouble(buffer, offset, coordinate3.Z);
            offset = offset + 8;
          }

        }
      }

      /// <summary>
      /// Overwrites every Z or M of a polyline, polygon or multipatch with value, in place, and
      /// sets the range to value, value. Other geometry types and other attributes throw
      /// ArgumentException. A buffer without the chosen attribute is left alone.
      /// </summary>
      internal static void SetMultipartOrMultipatchAttributeValues(byte[] buffer, double value, AttributeFlags attribute)
      {
        if (!CheckForMultipartOrMultipatch(buffer))
          throw new ArgumentException(GeometryResources.GeometryWrongType);
        if (attribute != AttributeFlags.HasM && attribute != AttributeFlags.HasZ)
          throw new ArgumentException();
        // we're setting the Z value on a non ZAware geometry or M on a non MAware geom - return since there is nothing to do
        if ((attribute == AttributeFlags.HasZ && !ShapeBufferHelper.GetIsZAware(buffer)) ||
               (attribute == AttributeFlags.HasM && !ShapeBufferHelper.GetIsMAware(buffer)))
          return;

        int totalPoints = ShapeBufferHelper.GetCountOfPoints(buffer);
        var mOffset = ShapeBufferHelper.GetAttributeOffsetForMultipartOrMultipatch(buffer, attribute);
        // The range's min and max doubles sit in the 16 bytes just before the first value.
        var minOffsetValue = mOffset - 16;

        // we write the values out first
        int workingOffset = mOffset;
        for (int ptIndex = 0; ptIndex < totalPoints; ptIndex++)
        {
          ByteBuffer.WriteDouble(buffer, workingOffset, value);
          workingOffset += 8;
        }

        double min;
        double max;

        // we check for VC NaN of the new incoming value, if its all NaN we don't need go any further.
        if (double.IsNaN(value))
        {
          min = double.NaN;
          max = double.NaN;
        }
        else
        {
          min = value;
          max = value;
        }

        // we write the min / max values
        ByteBuffer.WriteDouble(buffer, minOffsetValue, min);
        ByteBuffer.WriteDouble(buffer, minOffsetValue + 8, max);
      }

      /// <summary>
      /// Multiplies every M in place and recomputes the M range from the results, skipping NaN. A
      /// NaN factor is passed to SetMultipartOrMultipatchAttributeValues, which sets every M to NaN
      /// and throws for other geometry types. Otherwise, other types and buffers without Ms are
      /// left unchanged.
      /// </summary>
      internal static void MultipartOrMultipatchMultiplyMs(byte[] buffer, double factor)
      {
        if (double.IsNaN(factor))
        {
          ShapeBufferHelper.SetMultipartOrMultipatchAttributeValues(buffer, factor, AttributeFlags.HasM);
          return;
        }
        if (!CheckForMultipartOrMultipatch(buffer))
          return;
        bool isMAware = ShapeBufferHelper.GetIsMAware(buffer);
        if (!isMAware)
          return;
        int totalPoints = ShapeBufferHelper.GetCountOfPoints(buffer);
        var mOffset = ShapeBufferHelper.GetAttributeOffsetForMultipartOrMultipatch(buffer, AttributeFlags.HasM);

        // Because the extremes start at MaxValue and MinValue, any non-NaN result replaces them.
        double min = double.MaxValue;
        double max = double.MinValue;

        int workingOffset = mOffset;
        for (int ptIndex = 0; ptIndex < totalPoints; ptIndex++)
        {
          double value = ByteBuffer.ReadDouble(buffer, workingOffset) * factor;
          ByteBuffer.WriteDouble(buffer, workingOffset, value);
          workingOffset += 8;

          // m's can be Vc NaNs - we ignore these below in generating the min/max since mins and max
          // value must not be VC NaNs
          min = ShapeBufferHelper.GetNonNanMin(min, value);
          max = ShapeBufferHelper.GetNonNanMax(max, value);
        }
        var minOffsetValue = mOffset - 16;
        ByteBuffer.WriteDouble(buffer, minOffsetValue, min);
        ByteBuffer.WriteDouble(buffer, minOffsetValue + 8, max);
      }

      /// <summary>
      /// Adds offsetValue to every M in place, with the same range recomputation as the multiply. A
      /// NaN offset sets every M to NaN through SetMultipartOrMultipatchAttributeValues.
      /// </summary>
      internal static void MultipartOrMultipatchOffsetMs(byte[] buffer, double offsetValue)
      {
        if (double.IsNaN(offsetValue))
        {
          ShapeBufferHelper.SetMultipartOrMultipatchAttributeValues(buffer, offsetValue, AttributeFlags.HasM);
          return;
        }
        if (!CheckForMultipartOrMultipatch(buffer))
          return;
        bool isMAware = ShapeBufferHelper.GetIsMAware(buffer);
        if (!isMAware)
          return;
        int totalPoints = ShapeBufferHelper.GetCountOfPoints(buffer);
        var mOffset = ShapeBufferHelper.GetAttributeOffsetForMultipartOrMultipatch(buffer, AttributeFlags.HasM);

        double min = double.MaxValue;
        double max = double.MinValue;

        int workingOffset = mOffset;
        for (int ptIndex = 0; ptIndex < totalPoints; ptIndex++)
        {
          double value = ByteBuffer.ReadDouble(buffer, workingOffset) + offsetValue;
          ByteBuffer.WriteDouble(buffer, workingOffset, value);
          workingOffset += 8;
          // m's can be Vc NaNs - we ignore these below in generating the min/max since mins and max
          // value must not be VC NaNs
          min = ShapeBufferHelper.GetNonNanMin(min, value);
          max = ShapeBufferHelper.GetNonNanMax(max, value);
        }
        var minOffsetValue = mOffset - 16;
        ByteBuffer.WriteDouble(buffer, minOffsetValue, min);
        ByteBuffer.WriteDouble(buffer, minOffsetValue + 8, max);
      }

      /// <summary>
      /// Reverses the M values of a polyline or polygon in place. A reversed copy is built in
      /// mReversed and then copied over the M value block; the M range is not rewritten. Values are
      /// read backwards from the last M. Each outer pass writes one value, then the part's
      /// remaining values, and for polygons repeats the pass's first value at the end. Every pass
      /// therefore writes exactly the part's point count: 1 + (n - 2) + 1 for rings and 1 + (n - 1)
      /// for lines. Values below -1e38 come out as NaN. Multipatches and buffers without M are left
      /// unchanged.
      /// </summary>
      internal static void MultipartReverseMs(byte[] buffer)
      {
        GeometryType geomType = ShapeBufferHelper.GetGeometryType(buffer);
        switch (geomType)
        {
          case GeometryType.Polyline:
          case GeometryType.Polygon:
            bool isPolygon = (geomType == GeometryType.Polygon);
            bool isMAware = ShapeBufferHelper.GetIsMAware(buffer);
            if (!isMAware)
              return;
            int totalPoints = ShapeBufferHelper.GetCountOfPoints(buffer);
            int numParts = ShapeBufferHelper.GetCountOfParts(buffer);
            var mOffset = ShapeBufferHelper.GetAttributeOffsetForMultipartOrMultipatch(buffer, AttributeFlags.HasM);
            int partIndex = 44;
            // numPartPoints starts as the last part's start index, and lowMLimit is the M slot of
            // that point.
            int numPartPoints = ByteBuffer.ReadInt32(buffer, partIndex + (4 * (numParts - 1)));
            int lowMLimit = mOffset + (numPartPoints * 8);
            byte[] mReversed = new byte[8 * totalPoints];
            int readOffset = mOffset + ((totalPoints - 1) * 8);

            int writeOffset = 0;
            int currentPart = 0;
            // reverse reading of the m's and duplication the head node if its a polygon since its a
            // closed part shape.
            for (int part = numParts - 1; part >= 0; --part)
            {
              // For polygons, when the read cursor reaches the M slot at lowMLimit, it steps one
              // slot further back and moves lowMLimit to the start point of the part at the loop
              // index.
              if (isPolygon && readOffset == lowMLimit)
              {
                readOffset -= 8;
                numPartPoints = ByteBuffer.ReadInt32(buffer, partIndex + (4 * part));
                lowMLimit = mOffset + (numPartPoints * 8);
              }
              double tempM = ShapeBufferHelper.TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, readOffset));
              ByteBuffer.WriteDouble(mReversed, writeOffset, tempM);
              readOffset -= 8;
              writeOffset += 8;
              int countOfPointsInPart = ShapeBufferHelper.GetCountOfPointsInPart(buffer, currentPart);
              int numPointsInPart = isPolygon ? countOfPointsInPart - 2 : countOfPointsInPart - 1;
              for (int index = 0; index < numPointsInPart; index++)
              {
                if (isPolygon && readOffset == lowMLimit)
                {
                  readOffset -= 8;
                  numPartPoints = ByteBuffer.ReadInt32(buffer, partIndex + (4 * (part - 1)));
                  lowMLimit = mOffset + (numPartPoints * 8);
                }
                double nextM = ShapeBufferHelper.TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, readOffset));
                ByteBuffer.WriteDouble(mReversed, writeOffset, nextM);
                readOffset -= 8;
                writeOffset += 8;
              }
              if (isPolygon)
              {
                ByteBuffer.WriteDouble(mReversed, writeOffset, tempM);
                writeOffset += 8;
              }
              ++currentPart;
            }
            // Now write out the reversed values.
            Buffer.BlockCopy(mReversed, 0, buffer, mOffset, 8 * totalPoints);
            break;
          case GeometryType.Multipatch:
            break;
          default:
            break;
        }

      }

      #region helpers
      /// <summary>
      /// 20 bytes for the type, X and Y, plus 8 for Z, 8 for M and 4 for ID, so at most 40.
      /// </summary>
      private static long GetMapPointBufferSize(MapPoint point)
      {
        bool hasz = point.HasZ;
        bool hasm = point.HasM;
        bool hasid = point.HasID;
        long bufferSize = 20;
        if (hasz)
          bufferSize += 8;
        if (hasm)
          bufferSize += 8;
        if (hasid)
          bufferSize += 4;
        return bufferSize;
      }

      /// <summary>
      /// Bytes one curved segment takes in the curve section, including its 4-byte start index. A
      /// cubic Bezier takes 40: index, type and two control points. A circular arc takes 28 and an
      /// elliptic arc 52: the index plus the 24- or 48-byte arc buffer. Other segments give 0.
      /// These totals must match what WriteSegmentToBuffer writes and what GetOffsetAfterCurves
      /// skips.
      /// </summary>
      private static int GetSegmentCurveBytes(Segment segment)
      {
        var segmentType = segment.SegmentType;
        int numBytes = 0;
        if (Utilities.IsCubicBezier(segment))
          numBytes = 40;
        else if (Utilities.IsEllipticArc(segment))
        {
          if ((segment as EllipticArcSegment).IsCircular)
            numBytes = 28;
          else
            numBytes = 52;
        }
        return numBytes;
      }

      /// <summary>
      /// Counts the curve records that belong to a part and their total bytes. Records are walked
      /// from partCurveOffset while their start index is below partEndIndex and the end of the
      /// curve section has not been reached. If the first record's index lies outside
      /// [partStartIndex, partEndIndex), the part has no curves. Each record is a 4-byte index, a
      /// 4-byte type and a body of 20, 32 or 44 bytes for types 1, 4 and 5. Example: one circular
      /// arc and one Bezier give 28 + 40 = 68 bytes and 2 curves.
      /// </summary>
      private static int GetCurveBytesByPart(byte[] buffer, int partStartIndex, int partEndIndex, int partCurveOffset, int endOfAllCurvesOffset, out int partNumCurves)
      {
        partNumCurves = 0;
        if (partCurveOffset >= endOfAllCurvesOffset)
          return 0;
        int segIndex = ByteBuffer.ReadInt32(buffer, partCurveOffset);
        if (segIndex < partStartIndex || segIndex >= partEndIndex)
          return 0;

        int curveOffset = 0;
        while (segIndex < partEndIndex)
        {
          curveOffset += 4; // the index
          int segmentType = ByteBuffer.ReadInt32(buffer, partCurveOffset + curveOffset);
          curveOffset += 4; // the segment type
          if (segmentType == 1) // circular arc
            curveOffset += 20;
          else if (segmentType == 4) // cubic bezier
            curveOffset += 32;
          else if (segmentType == 5) // elliptic arc
            curveOffset += 44;
          partNumCurves = partNumCurves + 1;
          // Stopping at the end of the curve section keeps the next index read inside it.
          if (partCurveOffset + curveOffset >= endOfAllCurvesOffset)
            break;
          segIndex = ByteBuffer.ReadInt32(buffer, partCurveOffset + curveOffset);
        }
        return curveOffset;
      }

      /// <summary>
      /// Length of one material record, including its type byte. Cull-backface takes 1, the
      /// one-byte values take 2, RGB colors take 4 and a shared-texture index takes 5. Texture maps
      /// take 14 plus the image size, and names and URL textures take 5 plus the string length.
      /// Unlisted types give 0.
      /// </summary>
      private static int GetMaterialTypeSize(byte[] buffer, int offset)
      {
        int size = 0;
        MaterialType matType = (MaterialType)ByteBuffer.ReadByte(buffer, offset);
        switch (matType)
        {
          case MaterialType.materialCullBackFaces:
            size = 1;
            break;
          case MaterialType.materialTransparency:
          case MaterialType.materialShininess:
          case MaterialType.materialEdgeWidth:
            size = 2;
            break;
          case MaterialType.materialColor:
          case MaterialType.materialEdgeColor:
            size = 4;
            break;
          case MaterialType.materialSharedTexture:
            size = 5;
            break;
          case MaterialType.materialTextureMap:
            size = ByteBuffer.ReadInt32(buffer, offset + 6) + 14;
            break;
          case MaterialType.materialName:
          case MaterialType.materialURLTexture:
            size = ByteBuffer.ReadInt32(buffer, offset + 1) + 5;
            break;
        }
        return size;
      }

      /// <summary>
      /// Size pass for CreateMultipartBufferFromParts. Each non-null, non-empty part needs one
      /// point per segment plus its final end point. A polygon ring whose ends differ in X, Y or,
      /// when Z-aware, Z needs one more, and so does every gap where a segment does not start at
      /// the previous end. Curved segments add their record bytes. Example: a polygon part of 3
      /// connected line segments whose end misses its start needs 3 + 1 + 1 = 5 points, which with
      /// no attributes is 44 + 4 + 80 = 128 bytes.
      /// </summary>
      private static int GetMultipartBufferFromPartsSize(IEnumerable<IEnumerable<Segment>> parts, AttributeFlags attributes, bool isPolygon, out int numParts, out int numPoints, out int numCurves, out int numCurveBytes)
      {
        numParts = 0;
        numPoints = 0;
        numCurves = 0;
        numCurveBytes = 0;
        bool isZAware = (attributes & AttributeFlags.HasZ) != 0;
        if (parts == null)
          return 0;
        // Starts from the raw count and subtracts one for each null or empty part.
        numParts = parts.Count();
        foreach (var part in parts)
        {
          if (part == null)
          {
            --numParts;
            continue;
          }
          int numSegments = part.Count();
          if (numSegments == 0)
          {
            --numParts;
            continue;
          }
          numPoints += numSegments + 1;

          if (isPolygon)
          {
            var partStart = part.First().StartPoint;
            var partEnd = part.Last().EndPoint;
            // if the start and end points are not equal, add an additional point.
            if (!MapPointsXYZAreEqual(partStart, partEnd, isZAware))
            {
              numPoints++;
            }
          }

          MapPoint prev_end_pt = null;
          foreach (var segment in part)
          {
            // Each segment's start point is compared with the previous segment's end; a mismatch
            // needs a bridging point.
            MapPoint end_pt = segment.StartPoint;

            // a gap between segments needs an extra point
            if ((prev_end_pt != null) && !MapPointsXYZAreEqual(end_pt, prev_end_pt, isZAware))
              numPoints++;
            prev_end_pt = segment.EndPoint;
            if (segment.IsCurve)
            {
              numCurves++;
              numCurveBytes += GetSegmentCurveBytes(segment);
              continue;
            }
          }
        }
        // if the calculated number of parts / points == 1 / 2
        // and the only segment is a point, we degenerate
        // to a single point part.
        if ((numParts == 1) && (numPoints == 2))
        {
          // A single part whose only segment reports IsPoint is reduced to one point. The writer's
          // createDegeneratePointPart test looks for the same one-part, one-point result.
          foreach (var part in parts)
          {
            if (part == null)
              continue;
            if (part.Count() != 1)
              continue;
            Segment first = part.First();
            if (first == null)
              continue;
            if (first.IsPoint)
              --numPoints;
          }
        }

        // now that we've got the totals, calculate the buffer size
        int buffer_size = 44; // shape type and envelope bounds, num parts, num pts
        buffer_size += (numParts * 4) + (numPoints * idOffsetKey);           //4: part start indexes, 16: xy per point
        if (isZAware)
          buffer_size += idOffsetKey + (numPoints * 8);
        if ((attributes & AttributeFlags.HasM) != 0)
          buffer_size += idOffsetKey + (numPoints * 8);
        // The curve section is a 4-byte count plus the records.
        if (numCurveBytes > 0)
          buffer_size += 4 + numCurveBytes;     // number of curves, curve data
        if ((attributes & AttributeFlags.HasID) != 0)
          buffer_size += numPoints * 4;         //4: id per point

        return buffer_size;
      }

      /// <summary>
      /// Bag size: a 12-byte header, 4 bytes per member length, plus each member's buffer length
      /// after the same attribute alignment and envelope conversion that CreateGeometryBagBuffer
      /// applies.
      /// </summary>
      private static int GetGeometryBagBufferSize(GeometryBagBuilderEx builderEx)
      {
        int count = builderEx.GeometryCount;
        int buffer_size =
          zOffsetKey + // shape type + attributes + count
          (count * 4); // represents the byte size of each geometry
        GeometryAttributes gbAttributes = GeometryAttributes.EsriAttributeNone;
        if (builderEx.HasZ)
          gbAttributes |= GeometryAttributes.EsriAttributeZ;
        if (builderEx.HasM)
          gbAttributes |= GeometryAttributes.EsriAttributeM;
        if (builderEx.HasID)
          gbAttributes |= GeometryAttributes.EsriAttributeID;

        // loop over the bag to create the byte size.
        foreach (var geometry in builderEx.Geometries)
        {
          var modGeom = ShapeBufferHelper.CreateGeometryWithAttributes(geometry, gbAttributes);
          if (modGeom.GeometryType == GeometryType.Envelope)
            buffer_size += ShapeBufferHelper.CreateMultipartBufferFromEnvelope(modGeom as Envelope, true).Length;
          else
            buffer_size += Utilities.BufferFromGeometry(modGeom).Length;
        }
        return buffer_size;
      }

      /// <summary>
      /// Offset of the first XY pair: 40 for multipoints, 44 plus 4 per part for polylines and
      /// polygons, and another 4 per part for multipatch descriptors; 0 for any other type.
      /// Example: a multipatch with 3 patches gives 44 + 12 + 12 = 68.
      /// </summary>
      private static int GetPointsOffset(byte[] buffer)
      {
        GeometryType geomType = ShapeBufferHelper.GetGeometryType(buffer);
        int offset = 0;
        if (geomType == GeometryType.Multipoint)
          offset = 40;
        else if (geomType == GeometryType.Polyline ||
            geomType == GeometryType.Polygon ||
            geomType == GeometryType.Multipatch)
        {
          int numParts = ShapeBufferHelper.GetCountOfParts(buffer);
          offset = 44 + (4 * numParts);
          //compute additional offset for the part descriptors
          if (geomType == GeometryType.Multipatch)
          {
            offset += 4 * numParts;
          }
        }
        return offset;
      }

      /// <summary>
      /// Start of the curve section (its count int), after the XY, Z and M blocks, or -1 when the
      /// curve flag is clear. GetSegments relies on the -1 to detect the case without curves.
      /// </summary>
      private static int GetCurvesOffset(byte[] buffer)
      {
        if (!ShapeBufferHelper.GetHasCurves(buffer))
          return -1;
        int offset = ShapeBufferHelper.GetPointsOffset(buffer);
        int count = ShapeBufferHelper.GetCountOfPoints(buffer);
        offset += count * idOffsetKey;
        if (ShapeBufferHelper.GetIsZAware(buffer))
          offset += idOffsetKey + (8 * count);
        if (ShapeBufferHelper.GetIsMAware(buffer))
          offset += idOffsetKey + (8 * count);
        return offset;
      }

      /// <summary>
      /// Computes the offsets of the first Z, M and ID values, or -1 for each attribute that is
      /// absent, by walking past the XY pairs and each present block with its range. General
      /// multipatch buffers hold an int32 count before the M block and another before the ID block.
      /// When M or ID is present, the matching count must equal the point count or
      /// GeometryObjectException is thrown; each count is stepped over either way. Polyline and
      /// polygon IDs sit after any curve records. Example: a polyline with 1 part, 4 points, Z and
      /// M has Zs at 128 and Ms at 176.
      /// </summary>
      private static void GetAttributeOffsets(byte[] buffer, out int zOffset, out int mOffset, out int idOffset)
      {
        // Compute Z, M, and ID offsets
        // if the offset == -1, then there is no ID (or Z or M)
        bool isZAware = ShapeBufferHelper.GetIsZAware(buffer);
        bool isMAware = ShapeBufferHelper.GetIsMAware(buffer);
        bool isIDAware = ShapeBufferHelper.GetIsIDAware(buffer);

        int offset = ShapeBufferHelper.GetPointsOffset(buffer);
        int count = ShapeBufferHelper.GetCountOfPoints(buffer);
        var geomType = ShapeBufferHelper.GetGeometryType(buffer);
        var shapeType = ShapeType.GeneralMultiPatch;
        // The low byte separates the general multipatch type from the fixed ones. Non-multipatch
        // buffers keep the initial value, but the geometry type test excludes them anyway.
        if (geomType == GeometryType.Multipatch)
          shapeType = (ShapeType)(ByteBuffer.ReadInt32(buffer, 0) & 0xff);
        zOffset = mOffset = idOffset = -1;

        offset += idOffsetKey * count;
        int normalsoffset = offset;
        if (isZAware)
        {
          offset += idOffsetKey;
          zOffset = offset;
          normalsoffset = offset + (8 * count);
        }

        if ((geomType == GeometryType.Multipatch) && (shapeType == ShapeType.GeneralMultiPatch))
        {
          int normalscount = ByteBuffer.ReadInt32(buffer, normalsoffset);
          if (isMAware && (normalscount != count))
            throw new GeometryObjectException(-2147188982, null);
          normalsoffset += 4;
        }

        int texturecoordsoffset = normalsoffset;
        if (isMAware)
        {
          normalsoffset += idOffsetKey;
          mOffset = normalsoffset;
          texturecoordsoffset = normalsoffset + (8 * count);
        }

        if ((geomType == GeometryType.Multipatch) && (shapeType == ShapeType.GeneralMultiPatch))
        {
          int texturecoordscount = ByteBuffer.ReadInt32(buffer, texturecoordsoffset);
          if (isIDAware && (texturecoordscount != count))
            throw new GeometryObjectException(-2147188982, null);
          texturecoordsoffset += 4;
        }
        if (isIDAware)
        {
          idOffset = texturecoordsoffset; // IDs are always an Int32
          // polylines and polygons store their curves before the IDs
          if (geomType == GeometryType.Polyline || geomType == GeometryType.Polygon)
            idOffset = GetOffsetAfterCurves(buffer, texturecoordsoffset);
        }
      }

      /// <summary>
      /// Skips the curve section that starts at curve_start_offset: a count int, then for each
      /// record a start index, a type and a 20-, 32- or 44-byte body for types 1, 4 and 5. Without
      /// the curve flag the offset is returned unchanged. Example: one circular arc gives 4 + 28 =
      /// 32 bytes.
      /// </summary>
      private static int GetOffsetAfterCurves(byte[] buffer, int curve_start_offset)
      {
        if (!ShapeBufferHelper.GetHasCurves(buffer))
          return curve_start_offset;
        int offset = curve_start_offset;
        int numCurves = ByteBuffer.ReadInt32(buffer, offset);
        offset += 4;
        for (int curve = 0; curve < numCurves; ++curve)
        {
          offset += 4; // start point index
          // get the curve length indicated by the curve type
          var curveType = ByteBuffer.ReadInt32(buffer, offset);
          offset += 4;
          if (curveType == 1) // circular arc
            offset += 20;
          else if (curveType == 4) // cubic bezier
            offset += 32;
          else if (curveType == 5) // elliptic arc
            offset += 44;
        }
        return offset;
      }

      /// <summary>
      /// Offset of the multipatch normals count, which follows the last attribute block; a missing
      /// Z block throws. When M is absent, the 4-byte int that precedes the M block is still
      /// counted, and the same holds when IDs are absent.
      /// </summary>
      private static int GetNumNormalsOffset(byte[] buffer)
      {
        int zOffset = -1;
        int mOffset = -1;
        int idOffset = -1;
        ShapeBufferHelper.GetAttributeOffsets(buffer, out zOffset, out mOffset, out idOffset);
        if (zOffset < 0)
          throw new GeometryObjectException(-2147188982, null); // multipatches always have z values
        int numPoints = ShapeBufferHelper.GetCountOfPoints(buffer);
        int offsetToNumNormals = zOffset;
        offsetToNumNormals += numPoints * 8;
        if (mOffset > 0)
        {
          offsetToNumNormals = mOffset;
          offsetToNumNormals += numPoints * 8;
        }
        else
        {
          offsetToNumNormals += 4;
        }
        if (idOffset > 0)
        {
          offsetToNumNormals = idOffset;
          offsetToNumNormals += numPoints * 4;
        }
        else
        {
          offsetToNumNormals += 4;
        }
        return offsetToNumNormals;
      }

      /// <summary>
      /// Start of the texture section: past the normals count int and 12 bytes (three floats) per
      /// normal.
      /// </summary>
      private static int GetNumTexturesOffset(byte[] buffer)
      {
        int offset = ShapeBufferHelper.GetNumNormalsOffset(buffer);
        int numNormals = ByteBuffer.ReadInt32(buffer, offset);
        offset += 4 + (numNormals * ShapeBufferHelper.zOffsetKey);
        return offset;
      }

      /// <summary>
      /// Start of the material section: past the texture count and, only when the textures flag is
      /// set, the dimension int, one start index per part and 4 bytes per component of every
      /// texture vertex. Example: 3 parts, 10 vertices and dimension 2 give 4 + 4 + 12 + 80 = 100
      /// bytes past the start of the texture section.
      /// </summary>
      private static int GetNumMaterialsOffset(byte[] buffer)
      {
        int offset = GetNumTexturesOffset(buffer);
        int numTextures = ByteBuffer.ReadInt32(buffer, offset);
        offset += 4;
        if (GetHasTextures(buffer))
        {
          int dimension = ByteBuffer.ReadInt32(buffer, offset);
          offset += 4;
          int numParts = ShapeBufferHelper.GetCountOfParts(buffer);
          offset += (numParts * 4); // patchtcindex
          offset += (4 * dimension * numTextures);
        }
        return offset;
      }

      /// <summary>
      /// Finds a material's block. The material count and a second int come first, then a table of
      /// count + 1 int32 offsets relative to the end of that table. Entry index gives the block
      /// start, and entry index + 1 gives the end, returned in nextMatOffset. Example: a materials
      /// section at N with 2 materials has its table at N + 8 and blocks from N + 20, so material 1
      /// spans from N + 20 plus entry 1 to N + 20 plus entry 2.
      /// </summary>
      private static int GetMaterialBlockOffset(byte[] buffer, int index, out int nextMatOffset)
      {
        int offset = ShapeBufferHelper.GetNumMaterialsOffset(buffer);
        int numMaterials = ByteBuffer.ReadInt32(buffer, offset);
        offset += 4;
        ByteBuffer.ReadInt32(buffer, offset); // skips # names
        offset += 4;
        int initOffset = offset;
        offset += 4 * index;
        int offsetToCurMat = ByteBuffer.ReadInt32(buffer, offset);
        offset += 4;
        nextMatOffset = ByteBuffer.ReadInt32(buffer, offset);
        // the material blocks follow the material offsets
        offset = initOffset + (4 * (numMaterials + 1));
        int absolutOffsetToMat = offsetToCurMat + offset;
        nextMatOffset = nextMatOffset + offset;
        return absolutOffsetToMat;
      }

      /// <summary>
      /// Offset of the texture map record for a material, following one shared-texture reference to
      /// the referenced material's block; -1 when there is none.
      /// </summary>
      private static int GetMaterialTextureMapOffset(byte[] buffer, int materialIndex)
      {
        if (!ShapeBufferHelper.IsMaterialTextured(buffer, materialIndex))
          return -1;
        int nextOffset;
        int matBlockOffset = ShapeBufferHelper.GetMaterialBlockOffset(buffer, materialIndex, out nextOffset);
        int offset = matBlockOffset;
        while (offset < nextOffset)
        {
          MaterialType matType = (MaterialType)ByteBuffer.ReadByte(buffer, offset);
          if (matType == MaterialType.materialSharedTexture)
          {
            ++offset;
            int sharedMat = ByteBuffer.ReadInt32(buffer, offset);
            offset = GetMaterialBlockOffset(buffer, sharedMat, out nextOffset);
            matType = (MaterialType)ByteBuffer.ReadByte(buffer, offset);
          }
          if (matType == MaterialType.materialTextureMap)
          {
            return offset;
          }

          int matSize = GetMaterialTypeSize(buffer, offset);
          offset += matSize;
        }
        return -1;
      }
      /// <summary>
      /// Offset of a patch's first texture coordinate: past the vertex count, the dimension and the
      /// per-part start table, then 4 bytes per component for every earlier vertex. Example: 3
      /// parts, dimension 2 and a patch start index of 10 put it 80 bytes past the end of the
      /// table.
      /// </summary>
      private static int GetPatchTexturePointsOffset(byte[] buffer, int patchIndex)
      {
        int offset = GetNumTexturesOffset(buffer);
        int numPtsInTextures = ByteBuffer.ReadInt32(buffer, offset);
        offset += 4;
        int dimension = ByteBuffer.ReadInt32(buffer, offset);
        offset += 4;
        int patchStart = offset;
        offset += 4 * patchIndex;
        int ptStartIndex = ByteBuffer.ReadInt32(buffer, offset);
        int numParts = GetCountOfParts(buffer);
        offset = patchStart + (4 * numParts);
        offset += (4 * dimension * ptStartIndex);
        return offset;
      }

      /// <summary>
      /// The texture dimension is the int that follows the texture vertex count.
      /// </summary>
      private static int GetTextureDimension(byte[] buffer)
      {
        int offset = ShapeBufferHelper.GetNumTexturesOffset(buffer) + 4;
        return ByteBuffer.ReadInt32(buffer, offset);
      }

      /// <summary>
      /// Offset of a patch's first normal: past the normals count int and 12 bytes for each normal
      /// before the patch's first point, since normals are stored one per point.
      /// </summary>
      private static int GetPatchNormalsOffset(byte[] buffer, int patchIndex)
      {
        int patchStartPtIndex = ShapeBufferHelper.GetPatchStartPointIndex(buffer, patchIndex);
        return ShapeBufferHelper.GetNumNormalsOffset(buffer) +
              (4 +                       // skip the size int
               (ShapeBufferHelper.zOffsetKey * patchStartPtIndex)
               );
      }

      /// <summary>
      /// Offset of the first Z or M value for polylines, polygons and multipatches. Returns -1 for
      /// other geometry types or when the attribute is absent. Attributes other than Z and M throw
      /// ArgumentException.
      /// </summary>
      private static int GetAttributeOffsetForMultipartOrMultipatch(byte[] buffer, AttributeFlags attribute)
      {
        if (attribute != AttributeFlags.HasZ && attribute != AttributeFlags.HasM)
          throw new ArgumentException();

        var geomType = ShapeBufferHelper.GetGeometryType(buffer);
        if (geomType == GeometryType.Polyline || geomType == GeometryType.Polygon)
        {
          if (attribute != AttributeFlags.HasZ)
            return ShapeBufferHelper.GetMOffsetForMultipart(buffer);
          else
            return ShapeBufferHelper.GetZOffsetForMultipartOrMultipatch(buffer);
        }
        else if (geomType == GeometryType.Multipatch)
        {
          if (attribute != AttributeFlags.HasZ)
            return ShapeBufferHelper.GetMOffsetForMultipatch(buffer);
          else
            return ShapeBufferHelper.GetZOffsetForMultipartOrMultipatch(buffer);
        }
        else
          return -1;
      }
      /// <summary>
      /// The first Z comes after the XY pairs and the 16-byte Z range.
      /// </summary>
      private static int GetZOffsetForMultipartOrMultipatch(byte[] buffer)
      {
        if (!ShapeBufferHelper.GetIsZAware(buffer))
          return -1;
        return ShapeBufferHelper.GetPointsOffset(buffer) + (idOffsetKey * ShapeBufferHelper.GetCountOfPoints(buffer)) + idOffsetKey; // skip the z range.
      }

      /// <summary>
      /// The first M of a polyline or polygon comes after the XY pairs, the Z block when present,
      /// and the 16-byte M range.
      /// </summary>
      private static int GetMOffsetForMultipart(byte[] buffer)
      {
        if (!ShapeBufferHelper.GetIsMAware(buffer))
          return -1;
        bool zAware = ShapeBufferHelper.GetIsZAware(buffer);
        int offset = ShapeBufferHelper.GetPointsOffset(buffer);
        int count = ShapeBufferHelper.GetCountOfPoints(buffer);
        offset += idOffsetKey * count;
        if (zAware)
          offset += idOffsetKey + (8 * count);
        offset += idOffsetKey;
        return offset;
      }

      /// <summary>
      /// The first M of a multipatch comes after the XY pairs and the Z block, which is always
      /// counted here, plus the 4-byte count int of general multipatches, then the M range.
      /// </summary>
      private static int GetMOffsetForMultipatch(byte[] buffer)
      {
        if (!ShapeBufferHelper.GetIsMAware(buffer))
          return -1;
        int shapeType = ByteBuffer.ReadInt32(buffer, 0) & 0xff;
        int offset = ShapeBufferHelper.GetPointsOffset(buffer);
        int count = ShapeBufferHelper.GetCountOfPoints(buffer);
        offset += idOffsetKey * count;
        offset += idOffsetKey; // the z range
        offset += 8 * count;
        if (shapeType == (int)ShapeType.GeneralMultiPatch)
          offset += 4;
        offset += idOffsetKey;
        return offset;
      }

      /// <summary>
      /// Extent of a polyline or polygon, with the aware flags taken from what GetAttributesMinMax
      /// found in the buffer.
      /// </summary>
      private static Envelope GetEnvelopeFromMultipartBuffer(byte[] buffer, SpatialReference sr)
      {
        Coordinate minCoord;
        Coordinate maxCoord;
        GetEnvelopeCoordsFromMultipartBuffer(buffer, buffer.Length, out minCoord, out maxCoord);
        return new Envelope(minCoord, maxCoord, sr, minCoord._hasz, minCoord._hasm, minCoord._hasId);
      }

      /// <summary>
      /// Multipatch extent. The part count is at 36 and the point count at 40, followed by 8 bytes
      /// per part for start indexes and descriptors and 16 per XY pair before the attribute ranges.
      /// </summary>
      private static Envelope GetEnvelopeFromMultipatchBuffer(byte[] buffer, SpatialReference sr)
      {
        Coordinate minXYCoord;
        Coordinate maxXYCoord;
        ShapeBufferHelper.GetEnvelopeXYCoordsFromBuffer(buffer, out minXYCoord, out maxXYCoord);
        int offset = 36;
        int numPts = ByteBuffer.ReadInt32(buffer, offset);
        offset += 4;
        int numZs = ByteBuffer.ReadInt32(buffer, offset);
        offset += 4;
        offset += (numPts * 4 * 2) + (numZs * idOffsetKey); // the part indexes and descriptors, + the xy values
        GetAttributesMinMax(buffer, offset, numZs, ref minXYCoord, ref maxXYCoord);
        return new Envelope(minXYCoord, maxXYCoord, sr, minXYCoord._hasz, minXYCoord._hasm, minXYCoord._hasId);
      }

      /// <summary>
      /// Unions the extents of every member of a bag. The envelope builder takes the bag's Z, M and
      /// ID awareness, so an empty bag returns an empty envelope that still reports them. Members
      /// are decoded with knownSimple as given, and types without a case add nothing.
      /// </summary>
      private static Envelope GetEnvelopeFromGeometryBagBuffer(byte[] buffer, SpatialReference sr, bool knownSimple)
      {
        GeometryType geomType = ShapeBufferHelper.GetGeometryType(buffer);
        if (geomType != GeometryType.GeometryBag)
          throw new ArgumentException(GeometryResources.GeometryWrongType);
        var enve = new EnvelopeBuilderEx(sr);
        enve.HasZ = ShapeBufferHelper.GetIsZAware(buffer);
        enve.HasM = ShapeBufferHelper.GetIsMAware(buffer);
        enve.HasID = ShapeBufferHelper.GetIsIDAware(buffer);

        int numGeometries = ShapeBufferHelper.GetCountOfParts(buffer);
        if (numGeometries == 0)
          return enve.ToGeometry();

          int offset = ShapeBufferHelper.zOffsetKey; // the first length int is here
        for (int geomIndex = 0; geomIndex < numGeometries; ++geomIndex)
        {
          int length = ByteBuffer.ReadInt32(buffer, offset);
          offset += 4;
          CheckBufferRange(buffer, offset, length);
          byte[] geometryBuffer = new byte[length];
          Buffer.BlockCopy(buffer, offset, geometryBuffer, 0, length);
          ArcGIS.Core.Geometry.Geometry geometry = null;
          geomType = ShapeBufferHelper.GetGeometryType(geometryBuffer);
          switch (geomType)
          {
            case GeometryType.Point:
              geometry = new MapPoint(geometryBuffer, sr);
              break;
            case GeometryType.Multipoint:
              geometry = new Multipoint(geometryBuffer, sr, knownSimple);
              break;
            case GeometryType.Polyline:
              geometry = new Polyline(geometryBuffer, sr, knownSimple);
              break;
            case GeometryType.Polygon:
              geometry = new Polygon(geometryBuffer, sr, knownSimple);
              break;
            case GeometryType.Envelope:
              geometry = new Envelope(geometryBuffer, sr, knownSimple);
              break;
            case GeometryType.Multipatch:
              geometry = new Multipatch(geometryBuffer, sr, knownSimple);
              break;
            default:
              break;
          }
          if (geometry != null)
          {
            enve.Union(geometry.Extent);
          }
          offset += length;
        }
        return enve.ToGeometry();
      }

      /// <summary>
      /// Multipoint extent: the ranges begin after the point count at 36 and 16 bytes per XY pair.
      /// </summary>
      private static Envelope GetEnvelopeFromMultipointBuffer(byte[] buffer, SpatialReference sr)
      {
        Coordinate minCoord;
        Coordinate maxCoord;
        GetEnvelopeXYCoordsFromBuffer(buffer, out minCoord, out maxCoord);
        int offset = 36;
        int numPoints = ByteBuffer.ReadInt32(buffer, offset);
        offset += 4;
        offset += numPoints * ShapeBufferHelper.idOffsetKey;
        GetAttributesMinMax(buffer, offset, numPoints, ref minCoord, ref maxCoord);
        return new Envelope(minCoord, maxCoord, sr, minCoord._hasz, minCoord._hasm, minCoord._hasId);
      }

      /// <summary>
      /// Reads the 32-byte XY envelope at byte 4 into default coordinates and turns values below
      /// -1e38 into NaN; buffers under 36 bytes throw.
      /// </summary>
      private static void GetEnvelopeXYCoordsFromBuffer(byte[] buffer, out Coordinate minCoord, out Coordinate maxCoord)
      {
        if (buffer.Length < 36)
          throw new GeometryInvalidBufferSizeException();

        minCoord = Coordinate.CreateDefault();
        maxCoord = Coordinate.CreateDefault();

        int offset = 4;

        minCoord.X = ShapeBufferHelper.TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, offset));
        offset += 8;
        minCoord.Y = ShapeBufferHelper.TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, offset));
        offset += 8;
        maxCoord.X = ShapeBufferHelper.TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, offset));
        offset += 8;
        maxCoord.Y = ShapeBufferHelper.TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, offset));
      }

      /// <summary>
      /// A point's extent uses the point itself as both corners.
      /// </summary>
      private static Envelope GetEnvelopeFromPointBuffer(byte[] buffer, SpatialReference sr)
      {
        bool hasz;
        bool hasm;
        bool hasId;
        Coordinate c = ShapeBufferHelper.GetCoordinateFromPointBuffer(buffer, buffer.Length, out hasz, out hasm, out hasId);
        return new Envelope(c, c, sr, hasz, hasm, hasId);
      }

      /// <summary>
      /// Minimum that ignores a NaN argument: GetNonNanMin(NaN, 3) is 3, and only two NaNs give
      /// NaN. Extents and ranges use this and GetNonNanMax, so NaN Zs and Ms do not make them NaN.
      /// </summary>
      private static double GetNonNanMin(double n, double m)
      {
        if (double.IsNaN(n))
          return m;
        if (double.IsNaN(m))
          return n;
        return Math.Min(n, m);
      }

      private static double GetNonNanMax(double n, double m)
      {
        if (double.IsNaN(n))
          return m;
        if (double.IsNaN(m))
          return n;
        return Math.Max(n, m);
      }

      /// <summary>
      /// offset plus a long length is computed in 64 bits, so a huge length cannot wrap around and
      /// pass. A negative offset or length also throws GeometryInvalidBufferSizeException.
      /// </summary>
      private static void CheckBufferRange(byte[] buffer, int offset, long length)
      {
        if (offset < 0 || length < 0 || offset + length > buffer.Length)
          throw new GeometryInvalidBufferSizeException();
      }

      private static bool CheckForMultipartOrMultipatch(byte[] buffer)
      {
        var geomType = ShapeBufferHelper.GetGeometryType(buffer);
        if (geomType == GeometryType.Polyline ||
                geomType == GeometryType.Polygon ||
                  geomType == GeometryType.Multipatch)
          return true;
        return false;
      }

      /// <summary>
      /// Builds one curve from a record whose type int sits at curvesOffset, the start index having
      /// already been passed. Returns the bytes consumed after the index. A Bezier takes 36, with
      /// its two control points as doubles at +4, +12, +20 and +28. A circular arc takes 24 and an
      /// elliptic arc 48; their bytes from the type onward are copied for EllipticArcSegment. Any
      /// other type throws GeometryObjectException.
      /// </summary>
      private static int CreateCurveSegmentFromBuffer(byte[] buffer, int curvesOffset, MapPoint start, MapPoint end, SpatialReference sr, out Segment segment)
      {
        segment = null;
        int segmentBufferSize = 0;
        int type = ByteBuffer.ReadInt32(buffer, curvesOffset);
        if (type == 4) // cubic bezier
        {
          // read in the controlPoints
          var x1 = ShapeBufferHelper.TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, curvesOffset + 4));
          var y1 = ShapeBufferHelper.TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, curvesOffset + ShapeBufferHelper.zOffsetKey));
          var x2 = ShapeBufferHelper.TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, curvesOffset + 20));
          var y2 = ShapeBufferHelper.TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, curvesOffset + 28));
          var controlPoint1 = new Coordinate2D(x1, y1);
          var controlPoint2 = new Coordinate2D(x2, y2);
          segment = new CubicBezierSegment(start, controlPoint1, controlPoint2, end, sr);
          segmentBufferSize = 36;
        }
        else
        {
          byte[] curveBuffer;
          switch (type)
          {
            case 1:
              // circular arc
              segmentBufferSize = 24;
              curveBuffer = new byte[segmentBufferSize];
              Buffer.BlockCopy(buffer, curvesOffset, curveBuffer, 0, segmentBufferSize);
              segment = new EllipticArcSegment(start, end, sr, curveBuffer, true);
              break;
            case 5:
              // elliptic arc
              segmentBufferSize = 48;
              curveBuffer = new byte[segmentBufferSize];
              Buffer.BlockCopy(buffer, curvesOffset, curveBuffer, 0, segmentBufferSize);
              segment = new EllipticArcSegment(start, end, sr, curveBuffer, false);
              break;
            default:
              throw new GeometryObjectException(-2147188982, null);
          }
        }

        return segmentBufferSize;
      }

      /// <summary>
      /// Writes one point at the XY cursor and at the Z, M and ID cursors for the requested
      /// attributes, advancing each cursor, and folds X, Y, Z and M into the running extremes.
      /// Every cursor the attributes need must already exist, or the dictionary lookup throws
      /// KeyNotFoundException.
      /// </summary>
      private static void WritePointToBuffer(byte[] buffer, MapPoint point, AttributeFlags attributes, Dictionary<int, int> offsets, Dictionary<int, double> minMaxValues)
      {
        // write the x y points first
        double x = point.X;
        double y = point.Y;

        // The literal keys 1 to 4 are xMinKey, yMinKey, xMaxKey and yMaxKey; 5 to 8 are the Z and
        // M pairs.
        minMaxValues[1] = GetNonNanMin(minMaxValues[1], x);
        minMaxValues[3] = GetNonNanMax(minMaxValues[3], x);
        minMaxValues[2] = GetNonNanMin(minMaxValues[2], y);
        minMaxValues[4] = GetNonNanMax(minMaxValues[4], y);

        int pointOffset = offsets[ShapeBufferHelper.pointsOffsetKey];
        ByteBuffer.WriteDouble(buffer, pointOffset, x);
        pointOffset += 8;
        ByteBuffer.WriteDouble(buffer, pointOffset, y);
        pointOffset += 8;
        offsets[ShapeBufferHelper.pointsOffsetKey] = pointOffset;

        if ((attributes & AttributeFlags.HasZ) != 0)
        {
          double z = point.Z;
          minMaxValues[5] = GetNonNanMin(minMaxValues[5], z);
          minMaxValues[6] = GetNonNanMax(minMaxValues[6], z);
          ByteBuffer.WriteDouble(buffer, offsets[ShapeBufferHelper.zOffsetKey], z);
          offsets[ShapeBufferHelper.zOffsetKey] += 8;
        }

        if ((attributes & AttributeFlags.HasM) != 0)
        {
          double m = point.M;
          // NaN M values are ignored when calculating the min / max.
          minMaxValues[7] = GetNonNanMin(minMaxValues[7], m);
          minMaxValues[8] = GetNonNanMax(minMaxValues[8], m);
          ByteBuffer.WriteDouble(buffer, offsets[ShapeBufferHelper.mOffsetKey], m);
          offsets[ShapeBufferHelper.mOffsetKey] += 8;
        }

        if ((attributes & AttributeFlags.HasID) != 0)
        {
          ByteBuffer.WriteInt32(buffer, offsets[ShapeBufferHelper.idOffsetKey], point.ID);
          offsets[ShapeBufferHelper.idOffsetKey] += 4;
        }
      }

      /// <summary>
      /// A patch descriptor is the int32 at 44 + 4 per part + 4 per patch index, in the table right
      /// after the part start indexes.
      /// </summary>
      private static int GetPatchDescriptor(byte[] buffer, int patchIndex)
      {
        int totalParts = GetCountOfParts(buffer);
        int descriptorsOffset = 44 + (4 * totalParts);
        descriptorsOffset += 4 * patchIndex;
        return ByteBuffer.ReadInt32(buffer, descriptorsOffset);
      }

      /// <summary>
      /// Reads a single point by index, with no spatial reference. Flags and offsets are recomputed
      /// from the header on every call, so PopulatePart pays that cost twice per segment.
      /// </summary>
      private static MapPoint CreateMapPoint(byte[] buffer, int index)
      {
        bool isZAware = ShapeBufferHelper.GetIsZAware(buffer);
        bool isMAware = ShapeBufferHelper.GetIsMAware(buffer);
        bool isIDAware = ShapeBufferHelper.GetIsIDAware(buffer);
        int zOffset, mOffset, idOffset;
        ShapeBufferHelper.GetAttributeOffsets(buffer, out zOffset, out mOffset, out idOffset);
        int xyOffset = ShapeBufferHelper.GetPointsOffset(buffer);
        xyOffset += index * idOffsetKey;
        double x = ShapeBufferHelper.TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, xyOffset));
        xyOffset += 8;
        double y = ShapeBufferHelper.TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, xyOffset));
        double z = 0.0;
        if (isZAware)
        {
          zOffset += index * 8;
          z = ShapeBufferHelper.TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, zOffset));
        }
        double m = double.NaN;
        if (isMAware)
        {
          mOffset += index * 8;
          m = ShapeBufferHelper.TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, mOffset));
        }
        int id = 0;
        if (isIDAware)
        {
          idOffset += index * 4;
          id = ByteBuffer.ReadInt32(buffer, idOffset);
        }
        return new MapPoint(new Coordinate(x, y, z, m, id, isZAware, isMAware, isIDAware), null);
      }

      /// <summary>
      /// Checks whether a polygon part's last point equals its first; non-polygons count as closed.
      /// X and Y must match exactly. With Z, the two values must both be NaN or be equal, and the
      /// same rule applies to M. IDs do not take part. partEnd is the index of the last point, not
      /// one past it.
      /// </summary>
      private static bool IsRingClosed(byte[] buffer, int partStart, int partEnd)
      {
        if (ShapeBufferHelper.GetGeometryType(buffer) != GeometryType.Polygon)
          return true;
        bool isZAware = ShapeBufferHelper.GetIsZAware(buffer);
        bool isMAware = ShapeBufferHelper.GetIsMAware(buffer);
        bool isIDAware = ShapeBufferHelper.GetIsIDAware(buffer);
        bool hasCurves = ShapeBufferHelper.GetHasCurves(buffer);
        int pts_offset = ShapeBufferHelper.GetPointsOffset(buffer);
        int zOffset, mOffset, idOffset;
        ShapeBufferHelper.GetAttributeOffsets(buffer, out zOffset, out mOffset, out idOffset);
        double ptStartX = ShapeBufferHelper.TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, pts_offset + partStart * idOffsetKey));
        double ptStartY = ShapeBufferHelper.TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, pts_offset + partStart * idOffsetKey + 8));
        double ptStartZ = 0.0;
        double ptStartM = double.NaN;
        if (isZAware)
          ptStartZ = ShapeBufferHelper.TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, zOffset + (partStart * 8)));
        if (isMAware)
          ptStartM = ShapeBufferHelper.TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, mOffset + partStart * 8));
        if (isIDAware)
          ByteBuffer.ReadInt32(buffer, idOffset + partStart * 4);

        double ptEndX = ShapeBufferHelper.TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, pts_offset + partEnd * idOffsetKey));
        double ptEndY = ShapeBufferHelper.TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, pts_offset + partEnd * idOffsetKey + 8));
        double ptEndZ = 0.0;
        double ptEndM = double.NaN;
        if (isZAware)
          ptEndZ = ShapeBufferHelper.TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, zOffset + (partEnd * 8)));
        if (isMAware)
          ptEndM = ShapeBufferHelper.TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, mOffset + partEnd * 8));
        if (isIDAware)
          ByteBuffer.ReadInt32(buffer, idOffset + partEnd * 4);

        if (ptEndX == ptStartX && ptEndY == ptStartY && (isZAware == false ||
                                                          ((double.IsNaN(ptEndZ) && double.IsNaN(ptStartZ)) || ptEndZ == ptStartZ)))
        {
          if (isMAware)
            if (!double.IsNaN(ptEndM) ||
                  !double.IsNaN(ptStartM))
              return ptEndM == ptStartM;
          return true;

        }
        return false;
      }

      /// <summary>
      /// Walks the part start table, checking that it begins at 0 and never decreases. For each
      /// non-empty part it either appends the part's segments to segments or adds a lazy
      /// ReadOnlySegmentCollection to parts, whichever is non-null; both null throws
      /// ArgumentNullException. Unclosed polygon rings get a closing segment. Curve records are
      /// consumed part by part, so currentCurveOffset must advance by exactly the bytes
      /// GetCurveBytesByPart counted. Returns the number of non-empty parts.
      /// </summary>
      private static int GetSegments(byte[] buffer, SpatialReference sr, ref ICollection<Segment> segments, ref List<ReadOnlySegmentCollection> parts)
      {
        if (segments == null && parts == null)
          throw new ArgumentNullException();

        GeometryType geomType = ShapeBufferHelper.GetGeometryType(buffer);
        if (geomType != GeometryType.Polygon && geomType != GeometryType.Polyline)
          throw new ArgumentException(GeometryResources.GeometryWrongType);

        if (segments != null)
          segments.Clear();

        int numParts = ShapeBufferHelper.GetCountOfParts(buffer);
        // if there are no parts, there are no segments to populate
        if (numParts == 0)
          return 0;

        int totalNumPoints = ShapeBufferHelper.GetCountOfPoints(buffer);

        int readOffset = 44;

        int ptsOffset = ShapeBufferHelper.GetPointsOffset(buffer);
        int currentCurveOffset = ShapeBufferHelper.GetCurvesOffset(buffer);
        bool curvePresent = (currentCurveOffset > 0);
        // With no curves, the -1 passes through unchanged and is never used.
        int actualOffsetAfterCurves = ShapeBufferHelper.GetOffsetAfterCurves(buffer, currentCurveOffset);
        // Steps past the curve count int to the first record's start index.
        if (curvePresent)
          currentCurveOffset += 4;

        // validate the first index
        int currentPointIndex = ByteBuffer.ReadInt32(buffer, readOffset);
        if (currentPointIndex != 0)
          throw new GeometryObjectException(-2147188982, null);
        readOffset += 4;

        int partsAdded = 0;
        // For each part, create a list of segments
        for (int partIndex = 0; partIndex < numParts; partIndex++)
        {
          int partPointStart = totalNumPoints;
          // if we're not on the last "part registration spot", read in the next point start value
          if (partIndex + 1 < numParts)
          {
            partPointStart = ByteBuffer.ReadInt32(buffer, readOffset);
            readOffset += 4;
          }

          // A start that is lower than the previous one means a corrupt part table.
          if (partPointStart < currentPointIndex)
            throw new GeometryObjectException(-2147188982, null);

          // if the next part starts where this one starts, the part is empty and is skipped.
          if (partPointStart == currentPointIndex)
            continue;

          // polygon rings that are not closed get a closing line segment.
          bool forceCloseRing = false;
          if (geomType == GeometryType.Polygon)
            forceCloseRing = !ShapeBufferHelper.IsRingClosed(buffer, currentPointIndex, partPointStart - 1);

          int numCurves = 0;
          int currCurveOffsetBytes = 0;
          if (curvePresent)
            currCurveOffsetBytes = ShapeBufferHelper.GetCurveBytesByPart(buffer, currentPointIndex, partPointStart, currentCurveOffset, actualOffsetAfterCurves, out numCurves);
          if (segments != null) // populate the queried segments.
          {
            var inputSegments = segments as List<Segment>;
            ShapeBufferHelper.PopulatePart(buffer, partIndex, numCurves, currentCurveOffset, forceCloseRing, sr, ref inputSegments);
          }
          else
          {
            // A part of n points has n - 1 segments, or n when a closing segment is added.
            int numSegs = forceCloseRing ? partPointStart - currentPointIndex : partPointStart - currentPointIndex - 1;
            parts.Add(new ReadOnlySegmentCollection(buffer, partIndex, numCurves, currentCurveOffset,
                                                      forceCloseRing, numSegs, sr));
          }
          currentCurveOffset += currCurveOffsetBytes;
          currentPointIndex = partPointStart;
          ++partsAdded;
        }
        return partsAdded;  // return the number of parts
      }

      /// <summary>
      /// The stored format 3 maps to JPEG; values other than 2 and 3 throw ArgumentException.
      /// </summary>
      private static TextureCompressionType FixTextureCompressionType(int tcTypeFromBuffer)
      {
        if (tcTypeFromBuffer == 2) // uncompressed
          return TextureCompressionType.CompressionNone;
        else if (tcTypeFromBuffer == 3)
          return TextureCompressionType.CompressionJPEG;
        else
          throw new ArgumentException();
      }

      /// <summary>
      /// Reads the Z range, the M range and the ID extremes starting at offset, the first byte
      /// after the XY pairs, and sets the matching aware flags. Each block's value array is skipped
      /// by pointCount × 8. For general multipatch buffers, a further 4-byte int is skipped after
      /// the Z block and after the M block. Z and M come from the stored ranges, while IDs have no
      /// stored range and are scanned.
      /// </summary>
      private static void GetAttributesMinMax(byte[] buffer, int offset, int pointCount, ref Coordinate minCoord, ref Coordinate maxCoord)
      {
        bool zaware = ShapeBufferHelper.GetIsZAware(buffer);
        bool maware = ShapeBufferHelper.GetIsMAware(buffer);
        bool isAware = ShapeBufferHelper.GetIsIDAware(buffer);
        var uType = (ShapeType)(ByteBuffer.ReadInt32(buffer, 0) & 0xff);
        // Buffers with none of the three attributes keep the default coordinates' values.
        if (zaware || maware || isAware)
        {
          int bufferSize = buffer.Length;

          if (zaware)
          {
            if (bufferSize < offset)
              throw new GeometryInvalidBufferSizeException();
            minCoord.Z = ShapeBufferHelper.TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, offset));
            offset += 8;
            maxCoord.Z = ShapeBufferHelper.TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, offset));
            offset += 8;
            offset += pointCount * 8;
            minCoord._hasz = maxCoord._hasz = true;
          }
          if (uType == ShapeType.GeneralMultiPatch)
            offset += 4;
          if (maware)
          {
            if (bufferSize < offset)
              throw new GeometryInvalidBufferSizeException();
            minCoord.M = ShapeBufferHelper.TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, offset));
            offset += 8;
            maxCoord.M = ShapeBufferHelper.TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, offset));
            offset += 8;
            offset += pointCount * 8;
            minCoord._hasm = maxCoord._hasm = true;
          }
          if (uType == ShapeType.GeneralMultiPatch)
            offset += 4;
          if (isAware)
          {
            if (bufferSize < offset)
              throw new GeometryInvalidBufferSizeException();
            // IDs are copied into an int array and scanned; with zero points the coordinates keep
            // their incoming IDs.
            CheckBufferRange(buffer, offset, (long)pointCount * 4);
            int[] ids = new int[pointCount];
            Buffer.BlockCopy(buffer, offset, ids, 0, pointCount * 4);

            int maxId = pointCount > 0 ? ids[0] : maxCoord.ID;
            int minId = pointCount > 0 ? ids[0] : minCoord.ID;

            // The else-if is enough because min and max start equal, so a single value cannot move
            // both.
            for (int i = 1; i < pointCount; i++)
            {
              int currentValue = ids[i];
              if (currentValue < minId)
                minId = currentValue;
              else if (currentValue > maxId)
                maxId = currentValue;
            }
            minCoord.ID = minId;
            maxCoord.ID = maxId;
            minCoord._hasId = maxCoord._hasId = true;
          }
        }
      }

      /// <summary>
      /// Writes a segment's start point, preceded by the previous end point when the two differ (a
      /// gap). For curves it also writes a curve record whose index is the start point's position.
      /// pointIndex counts the points written so far, and partPointIndex reserves the gap point in
      /// the part start table; both grow by one per gap. Bezier records are written field by field,
      /// while arcs copy the segment's ShapeBuffer bytes as they are. Each curve's 2D envelope is
      /// unioned in because curves can bulge past their points.
      /// </summary>
      private static void WriteSegmentToBuffer(byte[] buffer, Segment segment, MapPoint prevEnd, AttributeFlags attributes, bool hasCurves, ref int pointIndex, ref int partPointIndex, Dictionary<int, int> offsets, Dictionary<int, double> minMaxValues, EnvelopeBuilderEx curvesEnvelopeBuilder)
      {
        int pointOffset = offsets[ShapeBufferHelper.pointsOffsetKey];
        // if this segment does not start where the previous one ended, the previous
        // end point is written too so the gap is bridged.
        MapPoint prevStart = segment.StartPoint;
        if ((prevEnd != null) && !MapPointsXYZAreEqual(prevStart, prevEnd, (attributes & AttributeFlags.HasZ) != 0))
        {
          WritePointToBuffer(buffer, prevEnd, attributes, offsets, minMaxValues);
          ++pointIndex;
          ++partPointIndex;
        }

        // write out the start point
        WritePointToBuffer(buffer, prevStart, attributes, offsets, minMaxValues);

        // write out the curve information
        if (hasCurves && segment.IsCurve)
        {
          int curveOffset = offsets[ShapeBufferHelper.curvesOffsetKey];
          ByteBuffer.WriteInt32(buffer, curveOffset, pointIndex);
          curveOffset += 4;
          if (Utilities.IsCubicBezier(segment))
          {
            ByteBuffer.WriteInt32(buffer, curveOffset, 4); // cubic bezier
            curveOffset += 4;
            var cubicBezierSegment = segment as CubicBezierSegment;
            var cp = cubicBezierSegment.ControlPoint1;
            ByteBuffer.WriteDouble(buffer, curveOffset, cp.X);
            curveOffset += 8;
            ByteBuffer.WriteDouble(buffer, curveOffset, cp.Y);
            curveOffset += 8;
            cp = cubicBezierSegment.ControlPoint2;
            ByteBuffer.WriteDouble(buffer, curveOffset, cp.X);
            curveOffset += 8;
            ByteBuffer.WriteDouble(buffer, curveOffset, cp.Y);
            curveOffset += 8;
            curvesEnvelopeBuilder.Union(cubicBezierSegment.Get2DEnvelope());
          }
          else
          {
            var ellipticArcSegment = segment as EllipticArcSegment;
            var byteBuffer = ellipticArcSegment.ShapeBuffer;
            var byteSize = byteBuffer.Length;
            Buffer.BlockCopy(byteBuffer, 0, buffer, curveOffset, byteSize);
            curveOffset += byteSize;
            curvesEnvelopeBuilder.Union(ellipticArcSegment.Get2DEnvelope());
          }
          offsets[ShapeBufferHelper.curvesOffsetKey] = curveOffset;
        }
      }

      /// <summary>
      /// ORs Z, M and ID awareness over the non-null points and stops early once all three are
      /// found.
      /// </summary>
      private static void CheckZMID(IEnumerable<MapPoint> points, out bool hasZ, out bool hasM, out bool hasID)
      {
        hasZ = hasM = hasID = false;
        foreach (var point in points)
        {
          if (point != null)
          {
            if (!hasZ)
              if (point.HasZ)
                hasZ = true;
            if (!hasM)
              if (point.HasM)
                hasM = true;
            if (!hasID)
              if (point.HasID)
                hasID = true;
          }
          if (hasZ && hasM && hasID)
            break;
        }
      }

      /// <summary>
      /// Rebuilds a geometry through its builder with the requested Z, M and ID awareness.
      /// Multipatches keep their Z setting, and other geometry types are returned unchanged.
      /// </summary>
      private static ArcGIS.Core.Geometry.Geometry CreateGeometryWithAttributes(ArcGIS.Core.Geometry.Geometry geometry, GeometryAttributes attributes)
      {
        bool hasz = (attributes & GeometryAttributes.EsriAttributeZ) != 0;
        bool hasm = (attributes & GeometryAttributes.EsriAttributeM) != 0;
        bool hasid = (attributes & GeometryAttributes.EsriAttributeID) != 0;
        switch (geometry.GeometryType)
        {
          case GeometryType.Point:
            var pointBuilder = new MapPointBuilderEx(geometry as MapPoint);
            pointBuilder.HasZ = hasz;
            pointBuilder.HasM = hasm;
            pointBuilder.HasID = hasid;
            return pointBuilder.ToGeometry();
          case GeometryType.Multipoint:
            var multipointBuilder = new MultipointBuilderEx(geometry as Multipoint);
            multipointBuilder.HasZ = hasz;
            multipointBuilder.HasM = hasm;
            multipointBuilder.HasID = hasid;
            return multipointBuilder.ToGeometry();
          case GeometryType.Polyline:
            var polylineBuilder = new PolylineBuilderEx(geometry as Polyline);
            polylineBuilder.HasZ = hasz;
            polylineBuilder.HasM = hasm;
            polylineBuilder.HasID = hasid;
            return polylineBuilder.ToGeometry();
          case GeometryType.Polygon:
            var polyGonBuilder = new PolygonBuilderEx(geometry as Polygon);
            polyGonBuilder.HasZ = hasz;
            polyGonBuilder.HasM = hasm;
            polyGonBuilder.HasID = hasid;
            return polyGonBuilder.ToGeometry();
          case GeometryType.Multipatch:
            var multiPatchBuilder = new MultipatchBuilderEx(geometry as Multipatch);
            // multipatches always have Z values
            multiPatchBuilder.HasM = hasm;
            multiPatchBuilder.HasID = hasid;
            return multiPatchBuilder.ToGeometry();
          case GeometryType.Envelope:
            var builder = new EnvelopeBuilderEx(geometry as Envelope);
            builder.HasZ = hasz;
            builder.HasM = hasm;
            builder.HasID = hasid;
            return builder.ToGeometry();
          default:
            return geometry;
        }
      }

      /// <summary>
      /// Compares two points on emptiness, exact X and Y, and, when hasZ, Z, with two NaNs counted
      /// as equal through Utilities.DoublesAreEqualOrNaN. Two empty points are equal, and M and ID
      /// are ignored.
      /// </summary>
      private static bool MapPointsXYZAreEqual(MapPoint point1, MapPoint point2, bool hasZ)
      {
        //reason for not using == operator is due to the fact it won't take Z NaN into account
        if (point1.IsEmpty != point2.IsEmpty)
          return false;
        if (point1.IsEmpty && point2.IsEmpty)
          return true;
        if (point1.X != point2.X || point1.Y != point2.Y)
          return false;
        if (hasZ && !Utilities.DoublesAreEqualOrNaN(point1.Z, point2.Z))
          return false;
        return true;
      }

      /// <summary>
      /// Clears points, then reads pointCount points from the given cursors and turns values below
      /// -1e38 into NaN. Absent attributes get Z 0, M NaN and ID 0.
      /// </summary>
      private static void GetMapPointCollection(byte[] buffer, SpatialReference sr, ref ICollection<MapPoint> points, int pointCount, int pointsOffset, int zOffset, int mOffset, int idOffset)
      {
        points.Clear();

        bool isZAware = ShapeBufferHelper.GetIsZAware(buffer);
        bool isMAware = ShapeBufferHelper.GetIsMAware(buffer);
        bool isIDAware = ShapeBufferHelper.GetIsIDAware(buffer);

        // we know the sizes already.  So we're going to generate only MapPoint collections.
        for (int geometryIndex = 0; geometryIndex < pointCount; geometryIndex++)
        {
          var x = ShapeBufferHelper.TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, pointsOffset));
          pointsOffset += 8;
          var y = ShapeBufferHelper.TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, pointsOffset));
          pointsOffset += 8;

          // optional parameters.
          double z = 0.0;
          if (isZAware)
          {
            z = ShapeBufferHelper.TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, zOffset));
            zOffset += 8;
          }

          double m = double.NaN;
          if (isMAware)
          {
            m = ShapeBufferHelper.TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, mOffset));
            mOffset += 8;
          }

          int id = 0;
          if (isIDAware)
          {
            id = ByteBuffer.ReadInt32(buffer, idOffset);
            idOffset += 4;
          }

          // Every point gets the buffer's aware flags, whatever its own values are.
          var point = new MapPoint(new Coordinate(x, y, z, m, id, isZAware, isMAware, isIDAware), sr);
          points.Add(point);
        }
      }

      /// <summary>
      /// Validates a read range. A null collection throws ArgumentNullException, a negative count
      /// throws ArgumentException, and a range ending past the last point throws
      /// ArgumentOutOfRangeException. A count of 0 returns before the range check.
      /// </summary>
      private static void CheckGetCoordinateCollectionArgs<T>(int startIndex, int pointCount, byte[] buffer, ref ICollection<T> coordinates)
      {
        if (coordinates == null)
          throw new ArgumentNullException(string.Format(GeometryResources.RequiredParameterIsNull, "coordinates"));
        if (pointCount < 0)
          throw new ArgumentException();
        if (pointCount == 0)
          return;
        int totalPoints = ShapeBufferHelper.GetCountOfPoints(buffer);
        if (startIndex + pointCount > totalPoints)
          throw new ArgumentOutOfRangeException();
      }

      /// <summary>
      /// Points in one part: the next part's start minus this start, or the total minus this start
      /// for the last part.
      /// </summary>
      private static int GetCountOfPointsInPart(byte[] buffer, int partIndex)
      {
        int pts_offset = 44;
        int totalParts = ShapeBufferHelper.GetCountOfParts(buffer);
        int totalPoints = ShapeBufferHelper.GetCountOfPoints(buffer);
        if (partIndex == totalParts - 1)
          return totalPoints - ByteBuffer.ReadInt32(buffer, pts_offset + (4 * partIndex));
        else
          return ByteBuffer.ReadInt32(buffer, pts_offset + 4 * (partIndex + 1)) - ByteBuffer.ReadInt32(buffer, pts_offset + 4 * partIndex);
      }

      /// <summary>
      /// Shared pool for point and envelope-multipoint buffers, holding arrays up to 512 bytes with
      /// up to 128 per size bucket. Being static, it lasts for the process, and arrays must be
      /// returned through ReturnPooledBuffer.
      /// </summary>
      private static ArrayPool<byte> arrayPool_ = ArrayPool<byte>.Create(512, 128);
      #endregion

      /// <summary>
      /// Material types.
      /// </summary>
      internal enum MaterialType : byte
      {
        /// <summary>
        /// Color:1 (R,G,B channels, 1 byte each)
        /// </summary>
        materialColor = 1,
        /// <summary>
        /// Texture map: 2 (each pixel has 1, 2, or 3 bytes and there are 2 bytes
        /// of column count, 2 bytes of row count, 4 bytes of total
        /// raster size)
        /// </summary>
        materialTextureMap = 2,
        /// <summary>
        /// Transparency: 3 (0-9)
        /// </summary>
        materialTransparency = 3,
        /// <summary>
        /// Shininess: 4 (0-9)
        /// </summary>
        materialShininess = 4,
        /// <summary>
        /// Shared texture: 5 (4-byte Int, value 0 - num materials-1)
        /// </summary>
        materialSharedTexture = 5,
        /// <summary>
        /// Cull backface single byte 6
        /// </summary>
        materialCullBackFaces = 6,
        /// <summary>
        /// Edge Color 9
        /// </summary>
        materialEdgeColor = 9,
        /// <summary>
        /// Edge width 10
        /// </summary>
        materialEdgeWidth = 10,
        /// <summary>
        /// Unused 11
        /// </summary>
        materialUnused11 = 11,
        /// <summary>
        /// Name 12
        /// </summary>
        materialName = 12,
        /// <summary>
        /// URL Texture 13
        /// </summary>
        materialURLTexture = 13,
        /// <summary>
        /// last one
        /// </summary>
        materialLast = 14
      };
    }

}
