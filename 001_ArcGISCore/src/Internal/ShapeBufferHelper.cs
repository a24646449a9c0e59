/*
 * Reads and writes the flat byte-array shape encodings used for points, multipoints, polylines,
 * polygons, multipatches and geometry bags. The leading 32-bit type word carries the base type in
 * its low byte and Z, M, ID, curve, normal, texture and material flags in higher bits. The getters
 * test that word, and offset helpers such as GetPointsOffset, GetAttributeOffsets and
 * GetNumMaterialsOffset build on one another to find each section in order: header and extent,
 * part tables, XY pairs, Z and M blocks, curve records and IDs, then normals, textures and
 * materials for multipatches. Writers size the array first, fill it through moving cursors, and
 * write the extent and min/max pairs last. The class holds no state besides two lookup arrays, so
 * a change to one layout rule must be carried into the matching size, reader and writer methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Media;
using ArcGIS.Core.Geometry;

using GT = ArcGIS.Core.Geometry.GeometryType;
using RES = ArcGIS.Core.Geometry.GeometryResources;
using EX = ArcGIS.Core.Geometry.Exceptions.GeometryObjectException;
using G = ArcGIS.Core.Geometry;

namespace ArcGIS.Core.Internal
{
	/// <summary>
	/// Static helpers that take a shape buffer and compute offsets from it on each call. No offsets
	/// are cached, so several getters re-read the type word and counts every time they run.
	/// </summary>
	internal static class ShapeBufferHelper
	{
    /// <summary>
    /// Keys 1 to 8 name slots in the minMaxValues dictionary of CreateMultipartBufferFromParts, and
    /// keys 9 to 16 name cursors in its offsets dictionary. Elsewhere the file also uses
    /// idOffsetKey (16) as the byte size of one XY pair or one min/max pair, and zOffsetKey (12) as
    /// the size of one normal or as the first member offset in a geometry bag. Changing these
    /// values therefore changes layout arithmetic as well as keys.
    /// </summary>
    private const int xMinKey = 1;
    private const int yMinKey = 2;
    private const int xMaxKey = 3;
    private const int yMaxKey = 4;
    private const int zMinKey = 5;
    private const int zMaxKey = 6;
    private const int mMinKey = 7;
    private const int mMaxKey = 8;
    private const int partsOffsetKey = 9;
    private const int pointsOffsetKey = 10;
    private const int zMinOffsetKey = 11;
    private const int zOffsetKey = 12;
    private const int mMinOffsetKey = 13;
    private const int mOffsetKey = 14;
    private const int curvesOffsetKey = 15;
    private const int idOffsetKey = 16;

    #region typedefs, enums, and structs
    /// <summary>
    /// Bit flags read from the attribute word at offset 4 of a geometry bag buffer by GetIsZAware,
    /// GetIsMAware and GetIsIDAware. Buffers other than bags carry the equivalent flags in the high
    /// bits of their type word instead.
    /// </summary>
    private enum GeometryAttributes
    {
      EsriAttributeNone = 0,
      EsriAttributeZ = 0x80,
      EsriAttributeM = 0x40,
      EsriAttributeID = 0x10,
      EsriAttributeAll = 0xff
    }

    /// <summary>
    /// Tag byte that starts each entry in a multipatch material block; GetMaterialSize gives each
    /// entry's length with the tag included. The values run from 1 to 6 and then jump to 9, and
    /// IsMaterialCullBackface compares against the literal 6, which is materialCullBackFaces here.
    /// </summary>
    internal enum MaterialType : byte
    {
      materialColor = 1,
      materialTextureMap,
      materialTransparency,
      materialShininess,
      materialSharedTexture,
      materialCullBackFaces,
      materialEdgeColor = 9,
      materialEdgeWidth,
      materialUnused11,
      materialName,
      materialURLTexture,
      materialLast
    };
    #endregion

    #region globals
    /// <summary>
    /// Indexed by GetMultipointShapeType, with bit 0 for Z, bit 1 for M and bit 2 for ID. The first
    /// four entries are the plain multipoint types. Combinations with IDs use the general type plus
    /// flag bits; for example, index 5 (Z and ID) gives GeneralMultiPoint | HasZ | HasID.
    /// </summary>
    private static int[] multipointTypes = { 
                                           (int)ShapeType.MultiPoint,
                                           (int)ShapeType.MultiPointZ,
                                           (int)ShapeType.MultiPointM,
                                           (int)ShapeType.MultiPointZM,
                                           (int)(ShapeType.GeneralMultiPoint | ShapeType.HasID),
                                           (int)(ShapeType.GeneralMultiPoint | ShapeType.HasZ | ShapeType.HasID),
                                           (int)(ShapeType.GeneralMultiPoint | ShapeType.HasM | ShapeType.HasID),
                                           (int)(ShapeType.GeneralMultiPoint | ShapeType.HasZ | ShapeType.HasM | ShapeType.HasID)
                                         };
    /// <summary>
    /// Indexed by GetMultipartShapeType, with bit 0 for Z, bit 1 for M and bit 2 for polygon, so
    /// entries 0 to 3 are polylines and entries 4 to 7 are polygons. The table is used only when
    /// the shape has neither IDs nor curves.
    /// </summary>
    private static ShapeType[] multipartGenericTypes = {
                                                              ShapeType.PolyLine,
                                                              ShapeType.PolyLineZ,
                                                              ShapeType.PolyLineM,
                                                              ShapeType.PolyLineZM,
                                                              ShapeType.Polygon,
                                                              ShapeType.PolygonZ,
                                                              ShapeType.PolygonM,
                                                              ShapeType.PolygonZM
                                                           };
    #endregion

		#region Utils

    /// <summary>
    /// Reads the part count. Geometry bags store it at offset 8, after the type and attribute
    /// words. Multipart and multipatch buffers store it at offset 36, after the type word and the
    /// four extent doubles. The word at 36 is read whatever the type is; in a multipoint buffer
    /// that word holds the point count.
    /// </summary>
    internal static int GetCountOfParts(byte[] buffer)
    {
      // A null buffer counts as zero parts instead of being read.
      if (buffer == null)
      {
        return 0;
      }

      int nPartCountOffset = (GetGeometryType(buffer, 0) == GT.GeometryBag ? 8 : 36);
      int result = ByteBuffer.ReadInt32(buffer, nPartCountOffset);
      return result;
    }

    /// <summary>
    /// Counts the parts that own at least one vertex by walking the part start table at offset 44.
    /// Each part ends where the next one begins, and the last part ends at the total point count; a
    /// part whose end equals its start is empty. Example: starts [0,3,3,7] with 10 points give
    /// parts of 3, 0, 4 and 3 vertices, so 3 is returned. It throws for types other than polygon
    /// and polyline, for a first start other than 0, and for a start that decreases.
    /// </summary>
    internal static int GetCountOfNonEmptyParts(byte[] buffer)
    	{
      GT geomType = GetGeometryType(buffer, 0);
      if (!((geomType == GT.Polygon) || (geomType == GT.Polyline)))
      {
        throw new ArgumentException(RES.GeometryWrongType);
      }

      if (buffer == null)
      {
        return 0;
      }

      int partCountOffset = 36;
      // Holds the total point count read at offset 40, which serves as the end index of the last
      // part.
      int pointCountOffset = GetCountOfPoints(buffer);
      int partCount = ByteBuffer.ReadInt32(buffer, partCountOffset);

      if (partCount == 0)
      {
        return 0;
      }

      int partStartOffsetStart = 44;

      // For this function, returning 0 means that all the parts are empty.
      // Initialize part start to 0
      int prevPartStart = ByteBuffer.ReadInt32(buffer, partStartOffsetStart);
      if (prevPartStart != 0)
      {
        // Non-zero value of the first part start, the buffer is illegal
        throw new EX(unchecked((int)0x8004020A), null);
      }
      partStartOffsetStart += 4;

      int numNonEmptyParts = 0;
      // At step i, prevPartStart is the start of the last non-empty part seen, and partStart
      // becomes the end of part i: the next entry in the table, or the total point count for the
      // final part.
      for (int i = 0; i < partCount; i++)
      {
        int partStart = pointCountOffset;
        if ((i + 1) < partCount)
        {
          partStart = ByteBuffer.ReadInt32(buffer, partStartOffsetStart);
          partStartOffsetStart += 4;
        }
        if (partStart < prevPartStart)
        {
          // Current part has a smaller start value then the previous part.
          throw new EX(unchecked((int)0x8004020A), null);
        }
        else if (partStart != prevPartStart)
        {
          prevPartStart = partStart;
          numNonEmptyParts++;
        }
        // else this part is empty. jump to the next start section and compare the parts
      }
      return numNonEmptyParts;
    }

    /// <summary>
    /// Returns the point count of the shape that begins at offset. A point gives 1. A multipoint
    /// gives the word at offset + 36, after its type and extent. Polylines, polygons and
    /// multipatches give the word at offset + 40, after the part count. The offset parameter lets
    /// geometry bag members be read in place. Other types, including a bag itself, throw
    /// InvalidOperationException.
    /// </summary>
    internal static int GetCountOfPoints(byte[] buffer, int offset = 0)
    {
			GT geomType = GetGeometryType(buffer, offset);
			switch (geomType)
			{
			// A point buffer has no count field and holds one coordinate, so 1 is returned even
			// when its X and Y are NaN.
			case GT.Point:
				return 1;
			case GT.Multipoint:
				if (buffer == null)
					return 0;
				offset += 36;
				break;
			case GT.Polygon:
			case GT.Polyline:
			case GT.Multipatch:
				if (buffer == null) return 0;
				offset += 40;
				break;
			default:
				throw new InvalidOperationException();
			}

			int result = ByteBuffer.ReadInt32(buffer, offset);
			return result;
    }

    /// <summary>
    /// Sums the point counts of a bag's members. Members start at byte 12 (the value of
    /// zOffsetKey), each after a 4-byte length word. The loop reads the length, counts the member's
    /// points in place, then skips the member. Example: a first member of 24 bytes sits at 16, so
    /// the second length word is at 40 and the second member at 44. A member that is itself a bag
    /// makes GetCountOfPoints throw.
    /// </summary>
    internal static int GetGeometryBagCountOfPoints(byte[] buffer)
    {
      int countOfParts = GetCountOfParts(buffer);
      int partOffset = zOffsetKey;
      int result = 0;
      for (int i = 0; i < countOfParts; i++)
      {
        int partBufferSize = ByteBuffer.ReadInt32(buffer, partOffset);
        partOffset += 4;
        result += GetCountOfPoints(buffer, partOffset);
        partOffset += partBufferSize;
      }
      return result;
    }

    /// <summary>
    /// Returns 0 when the type word lacks the HasMaterials flag. Otherwise it reads the count that
    /// opens the material section, whose offset comes from walking past the normals and textures in
    /// GetNumMaterialsOffset.
    /// </summary>
    internal static int GetMaterialCount(byte[] buffer)
    {
      if (!GetHasMaterials(buffer))
      {
        return 0;
      }
      int materialCountOffset = GetNumMaterialsOffset(buffer);
      int result = ByteBuffer.ReadInt32(buffer, materialCountOffset);
      return result;
    }

    /// <summary>
    /// Total texture-coordinate count across all patches, read from the first word of the texture
    /// section. It returns 0 when the HasTextures flag is clear.
    /// </summary>
    internal static int GetTextureVertexCount(byte[] buffer)
    {
      if (!GetHasTextures(buffer))
      {
        return 0;
      }
      int result = 0;
      int texturePointCountOffset = GetNumTexturesOffset(buffer);
      int texturePointCount = ByteBuffer.ReadInt32(buffer, texturePointCountOffset);
      result = texturePointCount;
      return result;
    }

    /// <summary>
    /// The texture section as read here holds the total texture point count, then the dimension,
    /// then one start index per patch. A patch's count is the next patch's start minus its own; the
    /// total is the end of the last patch. Example: starts [0,4] with a total of 10 give 4 for
    /// patch 0 and 6 for patch 1. Unlike GetTextureVertexCount, this method does not test
    /// HasTextures first.
    /// </summary>
    internal static int GetPatchTextureVertexCount(byte[] buffer, int patchIndex)
    {
      int texturePointCountOffset = GetNumTexturesOffset(buffer);
      int texturePointCount = ByteBuffer.ReadInt32(buffer, texturePointCountOffset);

      // Steps past the total-count word and then the dimension word to reach the per-patch start
      // table.
      texturePointCountOffset += 4;
      ByteBuffer.ReadInt32(buffer, texturePointCountOffset);
      texturePointCountOffset += 4;

      texturePointCountOffset += 4 * patchIndex;
      int beginPointIndex = ByteBuffer.ReadInt32(buffer, texturePointCountOffset);

      int endPointIndex;
      int countOfPatches = GetCountOfParts(buffer);
      if (patchIndex < (countOfPatches - 1))
      {
        texturePointCountOffset += 4;
        endPointIndex = ByteBuffer.ReadInt32(buffer, texturePointCountOffset);
      }
      else
      {
        // The last patch runs to the total texture point count, since the table has no entry after
        // it.
        endPointIndex = texturePointCount;
      }

      return (endPointIndex - beginPointIndex);
    }

    /// <summary>
    /// Vertex count of one multipatch patch, taken from the part start table at offset 44. It is
    /// the next start minus this start, or the total points minus this start for the last patch.
    /// Example: starts [0,4,9] with 12 points give 4, 5 and 3.
    /// </summary>
    internal static int GetPatchPointCount(byte[] buffer, int patchIndex)
    {
      int patchBeginPointOffset = 44 + 4 * patchIndex;
      int patchBeginPoint = ByteBuffer.ReadInt32(buffer, patchBeginPointOffset);
      int countOfPatches = GetCountOfParts(buffer);

      int patchEndPoint;
      if (patchIndex < (countOfPatches - 1))
      {
        patchBeginPointOffset += 4;
        patchEndPoint = ByteBuffer.ReadInt32(buffer, patchBeginPointOffset);
      }
      else
      {
        patchEndPoint = GetCountOfPoints(buffer);
      }

      return (patchEndPoint - patchBeginPoint);
    }

    /// <summary>
    /// Offset of the first XY pair. A multipoint's pairs start at 40 (0x28), after type, extent and
    /// count. Polylines and polygons start at 44 (0x2c) plus 4 bytes per part-start entry, and
    /// multipatches add a 4-byte part descriptor per part. Example: a 2-part multipatch has its
    /// points at 44 + 8 + 8 = 60. Other types, including points, give 0.
    /// </summary>
    internal static int GetPointsOffset(byte[] buffer)
    {
      GT geomType = GetGeometryType(buffer, 0);
      int result = 0;
      if (geomType == GT.Multipoint)
      {
        result = 0x28;
      }
      else if (geomType == GT.Polygon ||
                geomType == GT.Polyline ||
                geomType == GT.Multipatch)
      {
        int numParts = GetCountOfParts(buffer);
        result = 0x2c + 4 * numParts;
        if (geomType == GT.Multipatch)
        {
          result += 4 * numParts; // 4 bytes per part for multipatches for the data buffer
        }
      }
      return result;
    }


    /// <summary>
    /// Size of a multipoint buffer: a 40-byte header and 16 bytes per XY pair (idOffsetKey). Z and
    /// M each add a 16-byte min/max pair plus 8 bytes per point. IDs add 4 bytes per point, with no
    /// ID min/max. Example: 3 points with Z give 40 + 48 + 16 + 24 = 128.
    /// </summary>
    internal static int GetMultipointBufferSize(int numPoints, bool isZAware,
                                                      bool isMAware, bool isIDAware)
    {
      int result = 40 + numPoints * idOffsetKey;
      if (isZAware)
      {
        result += idOffsetKey + numPoints * 8;
      }
      if (isMAware)
      {
        result += idOffsetKey + numPoints * 8;
      }
      if (isIDAware)
      {
        result += numPoints * 4;
      }
      return result;
    }

    /// <summary>
    /// Offset of the first M value in a multipatch, or -1 when it is not M-aware. The offset is the
    /// points offset, plus 16 per XY pair, plus the 16-byte Z min/max and 8 per Z value. A general
    /// multipatch adds 4 for the count word stored before its M block. The 16-byte M min/max comes
    /// last.
    /// </summary>
    private static int GetMValuesOffsetForMultipatch(byte[] buffer)
    {
      if (!GetIsMAware(buffer))
      {
        return -1;
      }
      // Only the low byte of the type word is kept, so a general multipatch buffer matches
      // whatever flag bits it carries.
      int shapeType = ByteBuffer.ReadInt32(buffer, 0) & 0xff;
      int pointsOffset = GetPointsOffset(buffer);
      int countOfPoints = GetCountOfPoints(buffer);

      int offset = pointsOffset + idOffsetKey * countOfPoints
                                        + idOffsetKey
                                        + (8 * countOfPoints);
      if (shapeType == (int)ShapeType.GeneralMultiPatch)
      {
        offset += 4;
      }
      offset += idOffsetKey;
      return offset;
    }

    /// <summary>
    /// Offset of the curve section, or -1 when the HasCurves flag is clear. Curves follow the XY
    /// pairs, then the Z block, then the M block; each block is 16 bytes of min/max plus 8 per
    /// point. Example: a Z-aware polyline with 1 part and 4 points gives 48 + 64 + 16 + 32 = 160.
    /// </summary>
    internal static int GetCurvesOffset(byte[] buffer)
    {
      if (!GetHasCurves(buffer))
      {
        return -1;
      }
      int offset = GetPointsOffset(buffer);
      int countOfPoints = GetCountOfPoints(buffer);
      offset += countOfPoints * idOffsetKey;
      if (GetIsZAware(buffer))
      {
        offset += idOffsetKey + countOfPoints * 8;
      }
      if (GetIsMAware(buffer))
      {
        offset += idOffsetKey + countOfPoints * 8;
      }
      return offset;
    }

    /// <summary>
    /// Finds where the per-point Z values, M values and IDs start, and gives -1 for any that are
    /// absent. It walks from the end of the XY pairs and skips the Z min/max to reach the Z values.
    /// In a general multipatch, a 4-byte count word comes before the M block and another before the
    /// ID block, and each count must equal the point count when its attribute is present. It then
    /// skips the M min/max to reach the M values. IDs follow with no min/max, except in polylines
    /// and polygons, where they lie after the curve records.
    /// </summary>
    private static void GetAttributeOffsets(       byte[] buffer,
                                                   out int zOffset,
                                                   out int mOffset,
                                                   out int idOffset)
    {
      bool hasZ = GetIsZAware(buffer);
      bool hasM = GetIsMAware(buffer);
      bool hasId = GetIsIDAware(buffer);
      int pointsOffset = GetPointsOffset(buffer);
      int pointCount = GetCountOfPoints(buffer);
      GT geomType = GetGeometryType(buffer, 0);
      // This default matters only for multipatches; the two multipatch branches below also test
      // the geometry type, so other types never use it.
      ShapeType shapeType = ShapeType.GeneralMultiPatch;
      if (geomType == GT.Multipatch)
      {
        shapeType = (ShapeType)(ByteBuffer.ReadInt32(buffer, 0) & 0xff);
      }
      // set defaults
      zOffset = mOffset = idOffset = -1;

      // End of the XY pairs, 16 bytes per point, where the Z block would begin.
      int curBase = pointsOffset + idOffsetKey * pointCount;

      // bufferOffset tracks the end of the Z values, or the end of the XY pairs when there is no
      // Z; the M block or the multipatch count word starts there.
      int bufferOffset = curBase;
      if (hasZ)
      {
        curBase += idOffsetKey; // jump over the zMin and zMax values
        zOffset = curBase;
        bufferOffset = curBase + 8 * pointCount;
      }

      if ((geomType == GT.Multipatch) &&
           (shapeType == ShapeType.GeneralMultiPatch))
      {
        // The count word is read and skipped even when M is absent; only the comparison with the
        // point count depends on hasM.
        int countOfAttributes = ByteBuffer.ReadInt32(buffer, bufferOffset);
        if (hasM && (countOfAttributes != pointCount))
        {
          throw new EX(unchecked((int)0x8004020A), null);
        }
        bufferOffset += 4;
      }

      int bufferOffset2 = bufferOffset; // this is the base if M is not present
      if (hasM)
      {
        bufferOffset += idOffsetKey; // jump over the mMin and mMax values
        mOffset = bufferOffset;
        bufferOffset2 = bufferOffset + 8 * pointCount;
      }

      if ((geomType == GT.Multipatch) &&
           (shapeType == ShapeType.GeneralMultiPatch))
      {
        int countOfAttributes = ByteBuffer.ReadInt32(buffer, bufferOffset2);
        if (hasId && (countOfAttributes != pointCount))
        {
          throw new EX(unchecked((int)0x8004020A), null);
        }
        bufferOffset2 += 4;
      }

      if (hasId)
      {
        idOffset = bufferOffset2;

        if ((geomType == GT.Polyline) ||
             (geomType == GT.Polygon))
        {
          // ID values, if they exist, will be after the curves in a buffer
          idOffset = GetOffsetAfterCurves(buffer, bufferOffset2);
        }
      }
    }

    internal static int GetMultipartNoCurvesBufferSize(int numPoints, int numParts,
                                                               bool isZAware,
                                                               bool isMAware,
                                                               bool isIDAware)
    {
      int result = 44 + numParts * 4 + numPoints * idOffsetKey;
      if (isZAware)
      {
        result += idOffsetKey + numPoints * 8;
      }
      if (isMAware)
      {
        result += idOffsetKey + numPoints * 8;
      }
      if (isIDAware)
      {
        result += idOffsetKey + numPoints * 4;
      }
      return result;
    }

    /// <summary>
    /// Returns the first byte after the curve section that begins at curve_start_offset, or that
    /// offset unchanged when HasCurves is clear. Each record has an index and a type (8 bytes) plus
    /// type data: 20 bytes for type 1, 32 for type 4, 44 for type 5, and none for other types.
    /// Example: one bezier and one circular arc end at start + 4 + 40 + 28 = start + 72.
    /// </summary>
    private static int GetOffsetAfterCurves(byte[] buffer, int curve_start_offset)
    {
      // curve buffer format:                 offset:
      // nCurves (4 bytes for int)            curve_start_offset
      // curve_index (4 bytes for int)        curve_start_offset + 4
      // curve_type (4 bytes for int)         curve_start_offset + 8

      if (!GetHasCurves(buffer))
      {
        return curve_start_offset;
      }

      int result = curve_start_offset;

      // read number of different curves
      int curveCount = ByteBuffer.ReadInt32(buffer, result);
      result += 4; // go to beginning of curve data

      for (int iCrv = 0; iCrv < curveCount; ++iCrv)
      {
        result += 4; // skip current index
        int crvType = ByteBuffer.ReadInt32(buffer, result);
        result += 4; // skip and read curve type
        if (crvType == 1)
        {
          result += 20; // skip (2 double + 1 int) for a circle curve defn
        }
        else if (crvType == 4)     // cubic bezier curve
        {
          result += 32; // skip (4 double) for a cubic bezier curve
        }
        else if (crvType == 5) // ellipse arc
        {
          result += 44; // for sizeof(double) * 5 + sizeof(int);
        }
      } //	for iCrv = 0 to num - 1

      return result;
    }

    /// <summary>
    /// Bytes one curve record takes in a multipart buffer: 40 for a cubic bezier, 28 for a circular
    /// arc, 52 for a general elliptic arc, and 0 for any other segment. These figures match the
    /// skips in GetOffsetAfterCurves and GetCurveBytesByPart, and GetMultipartBufferFromPartsSize
    /// sums them.
    /// </summary>
    private static int GetSegmentCurveBytes(Segment segment)
    {
      SegmentType segType = segment.SegmentType;
      int result = 0;
      if (Utilities.IsCubicBezier(segment))
      {
        result = 4 // point index
               + 4 // segment type
               + 4 * 8; // 4 doubles
      }
      else if (Utilities.IsEllipticArc(segment))
      {
        EllipticArcSegment ellipSegment = segment as EllipticArcSegment;
        if (ellipSegment.IsCircular)
        {
          result = 4 // point index
                 + 4 // segment type
                 + 2 * 8 // 2 doubles
                 + 4; // 1 int
        }
        else
        {
          result = 4 // point index
                 + 4 // segment type
                 + 5 * 8 // 5 doubles
                       + 4;  // 1 int
        }
      }
      return result;
    }

    /// <summary>
    /// Measures the run of curve records that belong to one part. Starting at partCurveOffset,
    /// which points at a record's point index, it consumes records while the index stays below
    /// partEndIndex. It returns their total bytes and puts the record count in partNumCurves. It
    /// returns 0 at once if the offset has already reached the end of all curves, or if the first
    /// index lies outside [partStartIndex, partEndIndex), as it does for a part with no curves.
    /// Records must be sorted by point index for the run to stop at the right place.
    /// </summary>
    private static int GetCurveBytesByPart(     byte[] buffer, int partStartIndex, int partEndIndex,
                                                int partCurveOffset, int endOfAllCurvesOffset, 
                                        	 out int partNumCurves)
    {
      partNumCurves = 0;
      if (partCurveOffset >= endOfAllCurvesOffset)
      {
        return 0;
      }

      int curveIndex = ByteBuffer.ReadInt32(buffer, partCurveOffset);
      if (curveIndex < partStartIndex ||
          curveIndex >= partEndIndex)
      {
        return 0;
      }

      int result = 0;
      while (curveIndex < partEndIndex)
      {
        result += 4; // increment by sizeof(int) for the point index that we just read above
        int curveType = ByteBuffer.ReadInt32(buffer, partCurveOffset + result);
        result += 4; // increment by sizeof(int), now we've read the curveType above

        if (curveType == 1)
        {
          result += 20; // increment by sizeof(double) * 2 + sizeof(int), circle arcs
        }
        else if (curveType == 4)
        {
          result += 32; // increment by sizeof(double) * 4, cubic beziers
        }
        else if (curveType == 5)
        {
          result += 44; // increment by sizeof(double) * 5 + sizeof(int), ellipse arcs
        }
        ++partNumCurves;

        // Stops at the end of the section so that no index is read past the last record.
        if (partCurveOffset + result >= endOfAllCurvesOffset)
        {
          break;
        }

        curveIndex = ByteBuffer.ReadInt32(buffer, partCurveOffset + result);
      }
      return result;
    }

    /// <summary>
    /// Offset of the normals count word in a multipatch. It starts from the end of the Z values,
    /// then moves to the end of the M values or past a 4-byte empty M length field, then to the end
    /// of the IDs or past a 4-byte empty ID length field. Z values are required, and the method
    /// throws when there are none.
    /// </summary>
    private static int GetNumNormalsOffset(byte[] buffer)
    {
      int zMinOffset, mMinOffset, idOffset;
      GetAttributeOffsets(buffer, out zMinOffset, out mMinOffset, out idOffset);
      if (zMinOffset < 0)
      {
        throw new EX(unchecked((int)0x8004020A), null);
      }

      int countOfPoints = GetCountOfPoints(buffer);

      // Start with the z values
      int offsetCheck = zMinOffset;
      offsetCheck += 8 * countOfPoints;

      // Add m offset
      if (mMinOffset > 0)
      {
        // A present M block replaces the running offset with the end of the M values, which
        // already lie past the Z values.
        offsetCheck = mMinOffset;
        offsetCheck += 8 * countOfPoints;
      }
      else
      {
        offsetCheck += 4; // space for the m buffer length field
      }

      // Add id offset
      if (idOffset > 0)
      {
        // Likewise, present IDs move the offset to the end of the ID array, 4 bytes per point.
        offsetCheck = idOffset;
        offsetCheck += 4 * countOfPoints;
      }
      else
      {
        offsetCheck += 4; // space for the id buffer length field
      }

      return offsetCheck;
    }

    /// <summary>
    /// The texture section begins after the normals: a count word, then 12 bytes (three floats,
    /// zOffsetKey) per normal. Example: 8 normals place it 4 + 96 bytes after the normals offset.
    /// </summary>
    private static int GetNumTexturesOffset(byte[] buffer)
    {
      int result = GetNumNormalsOffset(buffer);
      int normalCount = ByteBuffer.ReadInt32(buffer, result);
      result += 4 + normalCount * zOffsetKey;
      return result;
    }

    /// <summary>
    /// The material section follows the texture section. Without HasTextures, only the single
    /// texture point count word is skipped. With HasTextures, the method also skips the word after
    /// it (which GetTextureDimension reads as the dimension), one start index per part, and 4 bytes
    /// per float coordinate (dimension × point count).
    /// </summary>
    private static int GetNumMaterialsOffset(byte[] buffer)
    {
      int result = GetNumTexturesOffset(buffer);
      int texturePointCount = ByteBuffer.ReadInt32(buffer, result);
      result += 4;

      if (GetHasTextures(buffer))
      {
        int textureCount = ByteBuffer.ReadInt32(buffer, result);
        result += 4;
        int partCount = GetCountOfParts(buffer);
        result += 4 * partCount;
        result += 4 * textureCount * texturePointCount;
      }
      return result;
    }

    // stores the beginning of the next material block in nextOffset
    private static int GetMaterialBlockOffset(byte[] buffer, int index, out int nextOffset)
    {
      // The material section holds the count, a total length, then materialCount + 1 start offsets
      // measured from the data that follows the table. Entries index and index + 1 bound one
      // material. Example: 2 materials with the table at byte 100 put the data at 112, so material
      // 1 spans 112 + table[1] up to 112 + table[2].
      int matCountOffset = GetNumMaterialsOffset(buffer);
      int materialCount = ByteBuffer.ReadInt32(buffer, matCountOffset);
      matCountOffset += 4;
      int materialBufferLength = ByteBuffer.ReadInt32(buffer, matCountOffset);
      matCountOffset += 4;

      int matOffOffset = matCountOffset;
      matCountOffset += 4 * index;
      int matStartOffset = ByteBuffer.ReadInt32(buffer, matCountOffset);
      matCountOffset += 4;
      nextOffset = ByteBuffer.ReadInt32(buffer, matCountOffset);

      // The data starts right after the materialCount + 1 table entries, and both returned offsets
      // are moved onto that base.
      matCountOffset = matOffOffset + 4 * (materialCount + 1);
      int result = matStartOffset + matCountOffset;
      nextOffset += matCountOffset;
      return result;
    }

    /// <summary>
    /// Offset of the texture-map entry for a material, or -1. It walks the material's tagged
    /// entries. A shared-texture entry carries another material's index; the walk jumps to that
    /// material's block, takes its first entry, and continues through that block, so the returned
    /// entry may belong to a different material.
    /// </summary>
    private static int GetMaterialTextureMapOffset(byte[] buffer, int materialIndex)
    {
      if (!IsMaterialTextured(buffer, materialIndex))
      {
        return -1;
      }

      int nextIndex;
      int startIndex = GetMaterialBlockOffset(buffer, materialIndex, out nextIndex);
      while (startIndex < nextIndex)
      {
        MaterialType curType = (MaterialType)ByteBuffer.ReadByte(buffer, startIndex);
        if (curType == MaterialType.materialSharedTexture)
        {
          ++startIndex;
          int texIdx = ByteBuffer.ReadInt32(buffer, startIndex);
          startIndex = GetMaterialBlockOffset(buffer, texIdx, out nextIndex);
          curType = (MaterialType)ByteBuffer.ReadByte(buffer, startIndex);
        }
        if (curType == MaterialType.materialTextureMap)
        {
          return startIndex;
        }
        // Other entries are passed over by their encoded size; GetMaterialSize returns 0 for tags
        // it does not list.
        int materialSize = GetMaterialSize(buffer, startIndex);
        startIndex += materialSize;
      }
      return -1;
    }

    /// <summary>
    /// Byte length of the tagged entry at offset, tag included: 1 for cull back faces, 2 for a
    /// one-byte value, 4 for an RGB triple, and 5 for a shared-texture index. A texture map takes
    /// 14 plus the pixel byte count stored at offset + 6. A name or URL takes 5 plus the length
    /// word at offset + 1. Example: a texture map holding 300 pixel bytes takes 314. Unknown tags
    /// give 0.
    /// </summary>
    private static int GetMaterialSize(byte[] buffer, int offset)
    {
      int result = 0;
      switch ((MaterialType)(ByteBuffer.ReadByte(buffer, offset)))
      {
        case MaterialType.materialCullBackFaces:
          result = 1;
          break;
        case MaterialType.materialTransparency:
        case MaterialType.materialShininess:
        case MaterialType.materialEdgeWidth:
          result = 2;
          break;
        case MaterialType.materialColor:
        case MaterialType.materialEdgeColor:
          result = 4;
          break;
        case MaterialType.materialSharedTexture:
          result = 5;
          break;
        case MaterialType.materialTextureMap:
          result = ByteBuffer.ReadInt32(buffer, offset + 6) + 0x0e;
          break;
        case MaterialType.materialName:
        case MaterialType.materialURLTexture:
          result = ByteBuffer.ReadInt32(buffer, offset + 1) + 5;
          break;
        default:
          break;
      }
      return result;
    }

    /// <summary>
    /// Offset of a patch's first texture coordinate. After the count, the dimension and the
    /// per-part start table, it skips 4 bytes per float for every coordinate before the patch's
    /// start index, which the variable pointCount holds. Example: dimension 2 and start index 10
    /// skip 80 bytes into the coordinate array.
    /// </summary>
    private static int GetPatchTexturePointsOffset(byte[] buffer, int patchIndex)
    {
      int result = GetNumTexturesOffset(buffer);
      ByteBuffer.ReadInt32(buffer, result);
      result += 4;
      int dimensions = ByteBuffer.ReadInt32(buffer, result);
      result += 4;
      int restorePoint = result;
      result += 4 * patchIndex;
      int pointCount = ByteBuffer.ReadInt32(buffer, result);
      int countOfParts = GetCountOfParts(buffer);
      result = restorePoint + 4 * countOfParts;
      result += 4 * dimensions * pointCount;
      return result;
    }

    /// <summary>
    /// Number of floats per texture coordinate, stored right after the texture point count.
    /// </summary>
    private static int GetTextureDimension(byte[] buffer)
    {
      int textureDimOffset = GetNumTexturesOffset(buffer) + 4;
      int dimCount = ByteBuffer.ReadInt32(buffer, textureDimOffset);
      return dimCount;
    }

    /// <summary>
    /// Normals are stored one per vertex in vertex order, so a patch's normals start past the count
    /// word by 12 bytes times the patch's first vertex index.
    /// </summary>
    private static int GetPatchNormalsOffset(byte[] buffer, int patchIndex)
    {
      int patchStart = GetPatchStartPointIndex(buffer, patchIndex);
      int result = GetNumNormalsOffset(buffer) + (4 + zOffsetKey * patchStart);
      return result;
    }

    /// <summary>
    /// Computes the byte size that CreateMultipartBufferFromParts needs and the counts it writes.
    /// Null or empty parts are removed from numParts. Each part contributes one vertex per segment
    /// plus one. A polygon ring whose end differs from its start (in XY, or in Z when Z-aware) gets
    /// one more, and each segment flagged IsPoint takes one away. Example: an open three-segment
    /// polygon ring with no attributes counts 5 points, giving 44 + 4 + 80 = 128 bytes.
    /// </summary>
    internal static int GetMultipartBufferFromPartsSize(IEnumerable<IEnumerable<Segment>> parts,
                                                        AttributeFlags attributes, bool isPolygon,
                                                        out int numParts, out int numPoints, out int numCurves,
                                                        out int numCurveBytes)
    {
      numParts = 0;
      numPoints = 0;
      numCurves = 0;
      numCurveBytes = 0;
      bool hasZ = (attributes & AttributeFlags.HasZ) != 0;
      if (parts == null)
      {
        return 0;
      }
      // Count() enumerates the outer sequence once and the loop enumerates it again, so parts must
      // give the same items each time it is enumerated.
      numParts = parts.Count();
      foreach (IEnumerable<Segment> enumerablePart in parts)
      {
        if (enumerablePart == null)
        {
          --numParts;
          continue;
        }
        int countOfSegments = enumerablePart.Count();
        if (countOfSegments == 0)
        {
          --numParts;
          continue;
        }
        numPoints += countOfSegments + 1;

        // polygon parts must be closed
        if (isPolygon)
        {
          MapPoint start = enumerablePart.First().StartPoint;
          MapPoint end = enumerablePart.Last().EndPoint;
          if (start.X != end.X || start.Y != end.Y)
          {
            ++numPoints;
          }
          else if (hasZ && start.Z != end.Z)
          {
            ++numPoints;
          }
        }
        foreach (Segment curSegment in enumerablePart)
        {
          if (curSegment.IsPoint)
          {
            --numPoints;
          }
          if (curSegment.IsCurve)
          {
            ++numCurves;
            numCurveBytes += GetSegmentCurveBytes(curSegment);
          }
        }
      }

      int result = 4 + 32 + 8; // shapeType + 4 * xyminmax + 2 * ints
      result += numParts * 4;  // part index buffer
      result += numPoints * sizeof(double) * 2; // x and y of each point
      if (hasZ)
      {
        // The Z and M blocks each add a 16-byte min/max pair before their per-point values.
        result += sizeof(double) * 2 + numPoints * sizeof(double);
      }
      if ((attributes & AttributeFlags.HasM) != 0)
      {
        result += sizeof(double) * 2 + numPoints * sizeof(double);
      }
      
      // now compute curve buffer sizes (header, data)
      if (numCurveBytes > 0) // if we're storing any curves
      {
        // One count word comes before the curve records, whose sizes were summed per segment
        // above.
        result += (sizeof(int) + numCurveBytes);
      }

      if ((attributes & AttributeFlags.HasID) != 0)
      {
        // IDs have no min/max pair, only 4 bytes per point.
        result += numPoints * sizeof(int);
      }

      return result;
    }

  	#endregion

    #region getters
    /// <summary>
    /// Maps the leading type word to a GeometryType. The whole word 17 marks a geometry bag.
    /// Otherwise only the low byte is matched, so flag bits in the upper bytes do not change the
    /// result. A Null type throws GeometryObjectException, and an unknown one throws
    /// GeometryException naming the masked value.
    /// </summary>
    internal static GT GetGeometryType(byte[] buffer, int offset = 0)
		{
      int nShapeType = ByteBuffer.ReadInt32(buffer, offset);

      if (nShapeType == 17) // geometry bag shape type
      {
        return GT.GeometryBag;
      }
			var shapeType = (ShapeType)((int)nShapeType & 0xFF);
			switch (shapeType)
			{
				case ShapeType.Null:
          throw new EX(unchecked((int)0x8004021D), null);
				case ShapeType.Point:
				case ShapeType.PointZ:
        case ShapeType.PointZM:
				case ShapeType.PointM:
				    return GT.Point;

				case ShapeType.MultiPoint:
				case ShapeType.MultiPointZM:
				case ShapeType.MultiPointZ:
				case ShapeType.MultiPointM:
				    return GT.Multipoint;

				case ShapeType.PolyLine:
				case ShapeType.PolyLineZ:
				case ShapeType.PolyLineZM:
				case ShapeType.PolyLineM:
					return GT.Polyline;

				case ShapeType.Polygon:
				case ShapeType.PolygonZM:
				case ShapeType.PolygonZ:
				case ShapeType.PolygonM:
					return GT.Polygon;

				case ShapeType.MultiPatchM:
				case ShapeType.MultiPatch:
				    return GT.Multipatch;

				case ShapeType.GeneralPolyline:
				    return GT.Polyline;

				case ShapeType.GeneralPolygon:
        return GT.Polygon;

				case ShapeType.GeneralPoint:
        return GT.Point;

				case ShapeType.GeneralMultiPoint:
				    return GT.Multipoint;

				case ShapeType.GeneralMultiPatch:
             return GT.Multipatch;

				default:
					throw new GeometryException(string.Format("Unknown shape type {0}", (int)shapeType), 0, null);
			}
		}

    /// <summary>
    /// Z-awareness from the type word. Bags test bit 0x80 of their attribute word at offset 4. The
    /// fixed Z types answer true, multipatch types included. General types test bit 0x80000000.
    /// Anything else, and a null buffer, answers false.
    /// </summary>
    internal static bool GetIsZAware(byte[] buffer)
    {
      if (buffer == null) return false;

      if (GetGeometryType(buffer, 0) == GeometryType.GeometryBag)
      {
        return (0 != (ByteBuffer.ReadInt32(buffer, 4) & (int)GeometryAttributes.EsriAttributeZ));
      }
      
			// Read as unsigned so that the top bit can be tested against a uint mask without sign
			// issues.
			uint nShapeType = unchecked((uint)ByteBuffer.ReadInt32(buffer, 0));
			var shapeType = (ShapeType)((int)nShapeType & 0xFF);
			switch (shapeType)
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
					return (nShapeType & 0x80000000) != 0;
          
        default:
					return false;
			}
    }

    /// <summary>
    /// Works like GetIsZAware but for M: bags test bit 0x40, the fixed M types answer true, and
    /// general types test bit 0x40000000. For the two fixed multipatch types, M-awareness is worked
    /// out from length. The M values would start after the XY pairs, the Z min/max and Z values,
    /// and the M min/max, and the buffer must be long enough to hold one double per point there.
    /// </summary>
    internal static bool GetIsMAware(byte[] buffer)
    {
      if (buffer == null) return false;
      
      if (GetGeometryType(buffer, 0) == GeometryType.GeometryBag)
      {
        return (0 != (ByteBuffer.ReadInt32(buffer, 4) & (int)GeometryAttributes.EsriAttributeM));
      }

			int nShapeType = ByteBuffer.ReadInt32(buffer, 0);
			var shapeType = (ShapeType)((int)nShapeType & 0xFF);
			switch (shapeType)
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
          int pointsOffset = GetPointsOffset(buffer);
          int pointCount = GetCountOfPoints(buffer);
          int offset = pointsOffset + idOffsetKey * pointCount
                                           + idOffsetKey
                                           + (8 * pointCount)
                                           + idOffsetKey;
          // Example: a points offset of 60 and 4 points put the M values at 60 + 64 + 16 + 32 + 16
          // = 188, so the buffer needs at least 188 − 1 + 32 = 219 bytes.
          if (buffer.Length < (offset - 1 + 8 * pointCount))
          {
            return false;
          }
          return true;
        
				case ShapeType.GeneralPolyline:
				case ShapeType.GeneralPolygon:
				case ShapeType.GeneralPoint:
				case ShapeType.GeneralMultiPoint:
				case ShapeType.GeneralMultiPatch:
					return (nShapeType & 0x40000000) != 0;
        
        default:
					return false;
			}
    }

    /// <summary>
    /// ID-awareness. Bags test bit 0x10 of their attribute word. Every other type tests bit
    /// 0x10000000 of the type word, so fixed types without that bit never report IDs.
    /// </summary>
    internal static bool GetIsIDAware(byte[] buffer)
    {
      if (buffer == null) return false;
      
      if (GetGeometryType(buffer, 0) == GeometryType.GeometryBag)
      {
        return (0 != (ByteBuffer.ReadInt32(buffer, 4) & (int)GeometryAttributes.EsriAttributeID));
      }

			int nShapeType = ByteBuffer.ReadInt32(buffer, 0);
			var shapeType = (ShapeType)((int)nShapeType & 0xFF);
			switch (shapeType)
			{
				default:
					return (nShapeType & 0x10000000) != 0;
			}
    }

    /// <summary>
    /// Tests the HasCurves flag bit of the raw type word, with no special handling for geometry
    /// bags.
    /// </summary>
    internal static bool GetHasCurves(byte[] buffer)
    {
      int nShapeType = ByteBuffer.ReadInt32(buffer, 0);
      return (nShapeType & (int)ShapeType.HasCurves) != 0;
    }

    /// <summary>
    /// Reports whether bit 0x00800000 of the type word is set.
    /// </summary>
    internal static bool IsCompressed(byte[] buffer)
    {
      int nShapeType = ByteBuffer.ReadInt32(buffer, 0);
      return (nShapeType & 0x00800000) != 0;
    }

    /// <summary>
    /// These three tests read the raw type word; the cast to ShapeType and back leaves the bits
    /// unchanged.
    /// </summary>
    internal static bool GetHasNormals(byte[] buffer)
    {
      var shapeType = (ShapeType)ByteBuffer.ReadInt32(buffer, 0);
      return (((int)shapeType) & (int)ShapeType.HasNormals) != 0;
    }

    internal static bool GetHasTextures(byte[] buffer)
    {
      var shapeType = (ShapeType)ByteBuffer.ReadInt32(buffer, 0);
      return (((int)shapeType) & (int)ShapeType.HasTextures) != 0;
    }

    internal static bool GetHasMaterials(byte[] buffer)
    {
      var shapeType = (ShapeType)ByteBuffer.ReadInt32(buffer, 0);
      return (((int)shapeType) & (int)ShapeType.HasMaterials) != 0;
    }

    /// <summary>
    /// Patch type from the low 4 bits of the patch descriptor. The values 2 and 3 map explicitly to
    /// FirstRing and Ring, and any other value is cast directly.
    /// </summary>
    internal static esriPatchType GetPatchType(byte[] buffer, int patchIndex)
    {
      int desc = (GetPatchDescriptor(buffer, patchIndex) & 0x0000000f);
      if (2 == desc) // firstring
      {
        return esriPatchType.FirstRing;
      }
      else if (3 == desc) // ring
      {
        return esriPatchType.Ring;
      }
      return (esriPatchType)desc;
    }

    /// <summary>
    /// Material index from the high 16 bits of the patch descriptor, or -1 when those bits are all
    /// ones. Example: descriptor 0x00030802 gives material 3, priority 2 and type 2 (FirstRing).
    /// </summary>
    internal static int GetPatchMaterialIndex(byte[] buffer, int patchIndex)
    {
      int result = (GetPatchDescriptor(buffer, patchIndex) >> 16) & 0x0000ffff;
      if (result == 0x0000ffff) // 2**16 - 1, which is a sentinel of going unused
      {
        result = -1;
      }
      return result;
    }

    /// <summary>
    /// Priority is the 6 bits from bit 10 to bit 15 of the descriptor, so it ranges from 0 to 63.
    /// </summary>
    internal static int GetPatchPriority(byte[] buffer, int patchIndex)
    {
      int result = (GetPatchDescriptor(buffer, patchIndex) >> 10) & 0x3f;
      return result;
    }

    /// <summary>
    /// First vertex index of a patch, read straight from the part start table at offset 44;
    /// patchIndex must be below the part count.
    /// </summary>
    internal static int GetPatchStartPointIndex(byte[] buffer, int patchIndex)
    {
      int offset = 44 + 4 * patchIndex;
      int result = ByteBuffer.ReadInt32(buffer, offset);
      return result;
    }

    /// <summary>
    /// Reads one vertex normal as three floats widened to doubles. pointIndex counts from the
    /// patch's first vertex, and HasNormals is not tested first.
    /// </summary>
    internal static Coordinate3D GetPatchNormal(byte[] buffer, int patchIndex, int pointIndex)
    {
      int offset = GetPatchNormalsOffset(buffer, patchIndex) + zOffsetKey * pointIndex;
      double nx = ByteBuffer.ReadFloat(buffer, offset);
      offset += sizeof(float);
      double ny = ByteBuffer.ReadFloat(buffer, offset);
      offset += sizeof(float);
      double nz = ByteBuffer.ReadFloat(buffer, offset);
      offset += sizeof(float);
      return new Coordinate3D(nx, ny, nz);
    }

    /// <summary>
    /// Fills normals with the patch's per-vertex normals. An existing collection is cleared first.
    /// Without the HasNormals flag the method returns early, so a null argument stays null. A new
    /// list is created only when needed, sized to the patch's vertex count.
    /// </summary>
    internal static void GetPatchNormals(byte[] buffer, int patchIndex, ref ICollection<Coordinate3D> normals)
    {
      if (normals != null)
      {
        normals.Clear();
      }

      if (!GetHasNormals(buffer))
      {
        return;
      }

      int pointCount = GetPatchPointCount(buffer, patchIndex);

      if (normals == null)
      {
        normals = new List<Coordinate3D>(pointCount);
      }

      int offset = GetPatchNormalsOffset(buffer, patchIndex);

      // normals are stored in float32's in the buffer;
      // need to copy each individually to a double
      for (int i = 0; i < pointCount; i++)
      {
        double nx = ByteBuffer.ReadFloat(buffer, offset);
        offset += sizeof(float);

        double ny = ByteBuffer.ReadFloat(buffer, offset);
        offset += sizeof(float);

        double nz = ByteBuffer.ReadFloat(buffer, offset);
        offset += sizeof(float);

        normals.Add(new Coordinate3D(nx, ny, nz));
      }
    }

    /// <summary>
    /// True when the material's block holds a texture-map entry or a shared-texture reference. The
    /// reference itself is not followed, so the shared material is not checked.
    /// </summary>
    internal static bool IsMaterialTextured(byte[] buffer, int materialIndex)
    {
      int endOffset;
      int startOffset = GetMaterialBlockOffset(buffer, materialIndex, out endOffset);
      while (startOffset < endOffset)
      {
        MaterialType curType = (MaterialType)ByteBuffer.ReadByte(buffer, startOffset);
        if (curType == MaterialType.materialTextureMap ||
             curType == MaterialType.materialSharedTexture)
        {
          return true;
        }
        int materialSize = GetMaterialSize(buffer, startOffset);
        startOffset += materialSize;
      }
      return false;
    }

    /// <summary>
    /// Copies a material's texture bytes. The texture-map entry holds the tag, bytes per pixel,
    /// then width and height (2 bytes each); the byte count sits at +6 and a compression word at
    /// +10, with the pixels from +14. Untextured materials give an empty array, and the copy range
    /// is checked against the buffer.
    /// </summary>
    internal static byte[] GetMaterialTexture(byte[] buffer, int materialIndex)
    {
      if (!IsMaterialTextured(buffer, materialIndex))
      {
        return new byte[0];
      }

      int offset = GetMaterialTextureMapOffset(buffer, materialIndex);
      if (offset < 0)
      {
        return new byte[0];
      }

      offset += 6;

      // buffer size
      int bufferSize = ByteBuffer.ReadInt32(buffer, offset);
      offset += 4;

      // texture type
      offset += 4;

      // buffer
      CheckBufferRange(buffer, offset, bufferSize);
      byte[] result = new byte[bufferSize];
      Buffer.BlockCopy(buffer, offset, result, 0, bufferSize);

      return result;
    }

    /// <summary>
    /// Reports JPEG when the texture bytes at entry + 14 begin with the JPEG start-of-image marker
    /// FF D8, and none otherwise; the entry's compression word is not read here.
    /// </summary>
    internal static esriTextureCompressionType GetMaterialTextureCompressionType(       byte[] buffer,
                                                                                        int materialIndex)
    {
      if (!IsMaterialTextured(buffer, materialIndex))
      {
        return esriTextureCompressionType.CompressionNone;
      }

      int offset = GetMaterialTextureMapOffset(buffer, materialIndex);
      if (offset < 0)
      {
        return esriTextureCompressionType.CompressionNone;
      }

      offset += 0x0e;
      var byte1 = ByteBuffer.ReadByte(buffer, offset);
      var byte2 = ByteBuffer.ReadByte(buffer, offset + 1);
      if (byte1 != 0xff || byte2 != 0xd8)
      {
        return esriTextureCompressionType.CompressionNone;
      }

      return esriTextureCompressionType.CompressionJPEG;
    }

    /// <summary>
    /// Returns the RGB of the material's first color entry as an opaque color, or opaque black when
    /// there is none. Shared-texture entries are skipped by size, not followed.
    /// </summary>
    internal static Color GetMaterialColor(byte[] buffer, int materialIndex)
    {
      int nextIndex;
      int startIndex = GetMaterialBlockOffset(buffer, materialIndex, out nextIndex);
      while (startIndex < nextIndex)
      {
        if (ByteBuffer.ReadByte(buffer, startIndex) == (int)MaterialType.materialColor)
        {
          ++startIndex;
          byte r = ByteBuffer.ReadByte(buffer, startIndex++);
          byte g = ByteBuffer.ReadByte(buffer, startIndex++);
          byte b = ByteBuffer.ReadByte(buffer, startIndex++);
          return Color.FromRgb(r, g, b);
        }
        int materialSize = GetMaterialSize(buffer, startIndex);
        startIndex += materialSize;
      }
      return Color.FromArgb(255, 0, 0, 0);
    }

    /// <summary>
    /// True when the block holds a tag-6 entry (materialCullBackFaces). It throws ArgumentException
    /// for buffers that are not multipatches and for buffers without the HasMaterials flag.
    /// </summary>
    internal static bool IsMaterialCullBackface(byte[] buffer, int materialIndex)
    {
      if (GetGeometryType(buffer, 0) != GeometryType.Multipatch)
      {
        throw new ArgumentException(RES.GeometryWrongType);
      }
      if (!GetHasMaterials(buffer))
      {
        throw new ArgumentException("No materials");
      }

      int nextIndex;
      int startIndex = GetMaterialBlockOffset(buffer, materialIndex, out nextIndex);
      while (startIndex < nextIndex)
      {
        if (ByteBuffer.ReadByte(buffer, startIndex) == 6) // CullBackFace
        {
          return true;
        }
        int materialSize = GetMaterialSize(buffer, startIndex);
        startIndex += materialSize;
      }
      return false;
    }

    /// <summary>
    /// Bytes per pixel is the byte right after the texture-map tag. Shared-texture references are
    /// followed into the referenced block as in GetMaterialTextureMapOffset, and 0 means no texture
    /// map was found.
    /// </summary>
    internal static int GetMaterialTextureBytesPerPixel(byte[] buffer, int materialIndex)
    {
      int nextIndex;
      int startIndex = GetMaterialBlockOffset(buffer, materialIndex, out nextIndex);
      while (startIndex < nextIndex)
      {
        MaterialType curType = (MaterialType)ByteBuffer.ReadByte(buffer, startIndex);
        if (curType == MaterialType.materialSharedTexture)
        {
          ++startIndex;
          int texIdx = ByteBuffer.ReadInt32(buffer, startIndex);
          startIndex = GetMaterialBlockOffset(buffer, texIdx, out nextIndex);
          curType = (MaterialType)ByteBuffer.ReadByte(buffer, startIndex);
        }
        if (curType == MaterialType.materialTextureMap)
        {
          ++startIndex;
          return ByteBuffer.ReadByte(buffer, startIndex);
        }
        int materialSize = GetMaterialSize(buffer, startIndex);
        startIndex += materialSize;
      }
      return 0;
    }

    /// <summary>
    /// Width is the Int16 two bytes after the texture-map tag, just after the bytes-per-pixel byte;
    /// shared textures are followed the same way.
    /// </summary>
    internal static int GetMaterialTextureColumnCount(byte[] buffer, int materialIndex)
    {
      int nextIndex;
      int startIndex = GetMaterialBlockOffset(buffer, materialIndex, out nextIndex);
      while (startIndex < nextIndex)
      {
        MaterialType curType = (MaterialType)ByteBuffer.ReadByte(buffer, startIndex);
        if (curType == MaterialType.materialSharedTexture)
        {
          ++startIndex;
          int texIdx = ByteBuffer.ReadInt32(buffer, startIndex);
          startIndex = GetMaterialBlockOffset(buffer, texIdx, out nextIndex);
          curType = (MaterialType)ByteBuffer.ReadByte(buffer, startIndex);
        }
        if (curType == MaterialType.materialTextureMap)
        {
          startIndex += 2;
          return ByteBuffer.ReadInt16(buffer, startIndex);
        }
        int materialSize = GetMaterialSize(buffer, startIndex);
        startIndex += materialSize;
      }
      return 0;
    }

    /// <summary>
    /// Height is the Int16 four bytes after the texture-map tag, right after the width.
    /// </summary>
    internal static int GetMaterialTextureRowCount(byte[] buffer, int materialIndex)
    {
      int nextIndex;
      int startIndex = GetMaterialBlockOffset(buffer, materialIndex, out nextIndex);
      while (startIndex < nextIndex)
      {
        MaterialType curType = (MaterialType)ByteBuffer.ReadByte(buffer, startIndex);
        if (curType == MaterialType.materialSharedTexture)
        {
          ++startIndex;
          int texIdx = ByteBuffer.ReadInt32(buffer, startIndex);
          startIndex = GetMaterialBlockOffset(buffer, texIdx, out nextIndex);
          curType = (MaterialType)ByteBuffer.ReadByte(buffer, startIndex);
        }
        if (curType == MaterialType.materialTextureMap)
        {
          startIndex += 4;
          return ByteBuffer.ReadInt16(buffer, startIndex);
        }
        int materialSize = GetMaterialSize(buffer, startIndex);
        startIndex += materialSize;
      }
      return 0;
    }

    /// <summary>
    /// The value is the byte after the transparency tag. It returns 0 when the material has no such
    /// entry, which cannot be told apart from a stored 0.
    /// </summary>
    internal static int GetMaterialTransparencyPercent(byte[] buffer, int materialIndex)
    {
      int nextIndex;
      int startIndex = GetMaterialBlockOffset(buffer, materialIndex, out nextIndex);
      while (startIndex < nextIndex)
      {
        if (ByteBuffer.ReadByte(buffer, startIndex) == (int)MaterialType.materialTransparency)
        {
          ++startIndex;
          return ByteBuffer.ReadByte(buffer, startIndex);
        }
        int materialSize = GetMaterialSize(buffer, startIndex);
        startIndex += materialSize;
      }
      return 0;
    }

    /// <summary>
    /// Shininess is the byte after its tag, with the same 0 result when the entry is missing.
    /// </summary>
    internal static int GetMaterialShininess(byte[] buffer, int materialIndex)
    {
      int nextIndex;
      int startIndex = GetMaterialBlockOffset(buffer, materialIndex, out nextIndex);
      while (startIndex < nextIndex)
      {
        if (ByteBuffer.ReadByte(buffer, startIndex) == (int)MaterialType.materialShininess)
        {
          ++startIndex;
          return ByteBuffer.ReadByte(buffer, startIndex);
        }
        int materialSize = GetMaterialSize(buffer, startIndex);
        startIndex += materialSize;
      }
      return 0;
    }

    /// <summary>
    /// Edge width is the byte after its tag, with the same 0 result when the entry is missing.
    /// </summary>
    internal static int GetMaterialEdgeWidth(byte[] buffer, int materialIndex)
    {
      int nextIndex;
      int startIndex = GetMaterialBlockOffset(buffer, materialIndex, out nextIndex);
      while (startIndex < nextIndex)
      {
        if (ByteBuffer.ReadByte(buffer, startIndex) == (int)MaterialType.materialEdgeWidth)
        {
          ++startIndex;
          return ByteBuffer.ReadByte(buffer, startIndex);
        }
        int materialSize = GetMaterialSize(buffer, startIndex);
        startIndex += materialSize;
      }
      return 0;
    }

    /// <summary>
    /// Edge color is read as three RGB bytes after its tag, and is opaque black when missing, as in
    /// GetMaterialColor.
    /// </summary>
    internal static Color GetMaterialEdgeColor(byte[] buffer, int materialIndex)
    {
      int nextIndex;
      int startIndex = GetMaterialBlockOffset(buffer, materialIndex, out nextIndex);
      while (startIndex < nextIndex)
      {
        if (ByteBuffer.ReadByte(buffer, startIndex) == (int)MaterialType.materialEdgeColor)
        {
          ++startIndex;
          byte r = ByteBuffer.ReadByte(buffer, startIndex++);
          byte g = ByteBuffer.ReadByte(buffer, startIndex++);
          byte b = ByteBuffer.ReadByte(buffer, startIndex++);
          return Color.FromRgb(r, g, b);
        }
        int materialSize = GetMaterialSize(buffer, startIndex);
        startIndex += materialSize;
      }
      return Color.FromArgb(255, 0, 0, 0);
    }

    /// <summary>
    /// Reads one texture coordinate. The patch's coordinates begin at GetPatchTexturePointsOffset,
    /// and each takes 4 bytes per dimension. The first float is u; v is read only when the
    /// dimension exceeds 1 and is 0 otherwise. A third float, if present, is not read.
    /// </summary>
    internal static Coordinate2D GetPatchTextureCoordinate(byte[] buffer, int patchIndex, int pointIndex)
    {
      int dimensions = GetTextureDimension(buffer);
      int offset = GetPatchTexturePointsOffset(buffer, patchIndex);
      offset += (4 * dimensions * pointIndex);
      double x = ByteBuffer.ReadFloat(buffer, offset);
      double y = 0.0;
      if (dimensions > 1)
      {
        offset += 4;
        y = ByteBuffer.ReadFloat(buffer, offset);
      }
      return new Coordinate2D(x, y);
    }

    /// <summary>
    /// Reads all of a patch's texture coordinates as (u, v) pairs, stepping 4 bytes for each stored
    /// float. An existing collection is cleared, the method returns early without HasTextures, and
    /// it allocates only when needed.
    /// </summary>
    internal static void GetPatchTextureCoordinates(byte[] buffer, int patchIndex, ref ICollection<Coordinate2D> textureCoordinates)
    {
      if (textureCoordinates != null)
      {
        textureCoordinates.Clear();
      }

      if (!GetHasTextures(buffer))
      {
        return;
      }

      int offset = GetPatchTexturePointsOffset(buffer, patchIndex);
      int dimensions = GetTextureDimension(buffer);
			int textureVertexCount = GetPatchTextureVertexCount(buffer, patchIndex);

      if (textureCoordinates == null)
      {
        textureCoordinates = new List<Coordinate2D>(textureVertexCount);
      }

      // each coordinate is represented by floats in the buffer,
      // so copy over each u, v coordinate one at a time
      for (int i = 0; i < textureVertexCount; i++)
      {
        double x = ByteBuffer.ReadFloat(buffer, offset);
        offset += 4;

        double y = 0.0;
        if (dimensions > 1)
        {
          y = ByteBuffer.ReadFloat(buffer, offset);
          offset += 4;
        }
        // A third dimension is stepped over but not kept, so the stride stays right for
        // three-float coordinates.
        if (dimensions == 3)
        {
          offset += 4; // float
        }
        textureCoordinates.Add(new Coordinate2D(x, y));
      }
    }

    /// <summary>
    /// Decodes every material into a BasicMaterial by walking each block's tagged entries once.
    /// Color and edge color take three bytes, and the one-byte properties take one. A texture map's
    /// header and pixels become a JPEGTexture or an UncompressedTexture, and names or URLs are
    /// skipped by their length. Shared-texture entries are recorded as (sharer, source) pairs and
    /// resolved after all materials exist, so a material can share a texture from one that comes
    /// later.
    /// </summary>
    internal static List<Material> GetMaterialList(byte[] buffer)
    {
      int numMaterials = ByteBuffer.ReadInt32(buffer, GetNumMaterialsOffset(buffer));
      var result = new List<Material>(numMaterials);
      var sharedTexturers = new List<KeyValuePair<int, int>>();
      for (int i = 0; i < numMaterials; ++i)
      {
        BasicMaterial curMat = new BasicMaterial();
        result.Add(curMat);
        int nextIdx;
        int startIdx = GetMaterialBlockOffset(buffer, i, out nextIdx);
        while (startIdx < nextIdx)
        {
          MaterialType curType = (MaterialType)ByteBuffer.ReadByte(buffer, startIdx);
          // The tag byte is consumed here, so each case below reads only its own data.
          startIdx += 1;
          switch (curType)
          {
            case MaterialType.materialColor:
              {
                byte r = ByteBuffer.ReadByte(buffer, startIdx++);
                byte g = ByteBuffer.ReadByte(buffer, startIdx++);
                byte b = ByteBuffer.ReadByte(buffer, startIdx++);
                Color c = Color.FromRgb(r, g, b);
                curMat.Color = c;
                break;
              }
            case MaterialType.materialEdgeColor:
              {
                byte r = ByteBuffer.ReadByte(buffer, startIdx++);
                byte g = ByteBuffer.ReadByte(buffer, startIdx++);
                byte b = ByteBuffer.ReadByte(buffer, startIdx++);
                Color c = Color.FromRgb(r, g, b);
                curMat.EdgeColor = c;
                break;
              }
            case MaterialType.materialEdgeWidth:
              {
                byte eWidth = ByteBuffer.ReadByte(buffer, startIdx++);
                curMat.EdgeWidth = eWidth;
                break;
              }
            case MaterialType.materialShininess:
              {
                byte shiny = ByteBuffer.ReadByte(buffer, startIdx++);
                curMat.Shininess = shiny;
                break;
              }
            case MaterialType.materialTransparency:
              {
                byte trans = ByteBuffer.ReadByte(buffer, startIdx++);
                curMat.TransparencyPercent = trans;
                break;
              }
            case MaterialType.materialTextureMap:
              {
                byte bpp = ByteBuffer.ReadByte(buffer, startIdx);
                startIdx += 1;
                short width = ByteBuffer.ReadInt16(buffer, startIdx);
                startIdx += 2;
                short height = ByteBuffer.ReadInt16(buffer, startIdx);
                startIdx += 2;
                int textureSize = ByteBuffer.ReadInt32(buffer, startIdx);
                startIdx += 4;
                int flags = ByteBuffer.ReadInt32(buffer, startIdx);
                startIdx += 4;
                // The flags word picks the wrapper: 2 means uncompressed and 3 means JPEG;
                // FixTextureCompressionType throws on any other value.
                esriTextureCompressionType tcType = FixTextureCompressionType(flags);
                CheckBufferRange(buffer, startIdx, textureSize);
                byte[] texturePixels = new byte[textureSize];
                Buffer.BlockCopy(buffer, startIdx, texturePixels, 0, textureSize);
                startIdx += textureSize;
                TextureMap textureWrapper = null;
                if (tcType == esriTextureCompressionType.CompressionJPEG)
                {
                  textureWrapper = new JPEGTexture(texturePixels);
                }
                else // uncompressed
                {
                  textureWrapper = new UncompressedTexture(texturePixels, width, height, bpp);
                }
                curMat.TextureResource = new TextureResource(textureWrapper);
                break;
              }
            case MaterialType.materialSharedTexture:
              {
                int shareTexIndex = ByteBuffer.ReadInt32(buffer, startIdx);
                startIdx += 4;
                sharedTexturers.Add(new KeyValuePair<int,int>(i, shareTexIndex));
                break;
              }
            case MaterialType.materialCullBackFaces:
              {
                curMat.CullBackFace = true;
                break;
              }
            case MaterialType.materialName:
            case MaterialType.materialURLTexture:
              {
                int dataSize = ByteBuffer.ReadInt32(buffer, startIdx);
                // Skips the 4-byte length word and the data it counts.
                startIdx += dataSize + 4;
                break;
              }
            // Unknown tags consume only their tag byte.
            default:
              break;
          }
        }
      }
      // Second pass: each sharer gets the same TextureResource object as its source material, so
      // both refer to one texture.
      int texCount = sharedTexturers.Count;
      for (int i = 0; i < texCount; ++i)
      {
        int sourceMatForTex = sharedTexturers[i].Value;
        BasicMaterial textureMaterial = result[sourceMatForTex] as BasicMaterial;
        BasicMaterial sharerMat = result[sharedTexturers[i].Key] as BasicMaterial;
        sharerMat.TextureResource = textureMaterial.TextureResource;
      }
      return result;
    }

    
    #endregion

    #region Create buffer from type methods

    #region Private helper methods

    /// <summary>
    /// Packs the three flags into an index into multipointTypes; for example, M alone gives index
    /// 2, MultiPointM.
    /// </summary>
    private static ShapeType GetMultipointShapeType(bool isZAware, bool isMAware, bool isIDAware)
    {
      int result = 0;
      result |= (isZAware ? 1 : 0);
      result |= (isMAware ? 1 : 0) << 1;
      result |= (isIDAware ? 1 : 0) << 2;

      return (ShapeType)multipointTypes[result];
    }

    /// <summary>
    /// Example: a polygon with M and no IDs or curves gives index 2 + 4 = 6, PolygonM. With IDs or
    /// curves, the general polyline or polygon type is combined with a flag bit for each attribute
    /// and for curves.
    /// </summary>
    private static ShapeType GetMultipartShapeType(
                                            bool isPolygon, bool isZAware, bool isMAware,
                                            bool isIDAware, bool hasCurves)
    {
      // Generic poly(line/gon) shape types are used only if 
      // hasID is false and hasCurves is false.
      // Otherwise, there can be no generic equivalent.
      ShapeType result;
      if (!(isIDAware || hasCurves))
      {
        int resultIndex = 0;
          resultIndex |= (isZAware ? 1 : 0);
          resultIndex |= (isMAware ? 1 : 0) << 1;
          resultIndex |= (isPolygon ? 1 : 0) << 2;

          result = multipartGenericTypes[resultIndex];
      }
      else
      {
        int resultInt = isPolygon ? (int)ShapeType.GeneralPolygon : (int)ShapeType.GeneralPolyline;
        if (isZAware)
          resultInt |= (int)ShapeType.HasZ;
        if (isMAware)
          resultInt |= (int)ShapeType.HasM;
        if (isIDAware)
          resultInt |= (int)ShapeType.HasID;
        if (hasCurves)
          resultInt |= (int)ShapeType.HasCurves;

        result = (ShapeType)resultInt;
      }
      return result;
    }

    #endregion

    #region MultiPoints

    /// <summary>
    /// Builds a 40-byte empty multipoint: the plain MultiPoint type, a NaN extent and a zero count.
    /// </summary>
    internal static byte[] CreateEmptyMultipointBuffer()
    {
      ShapeType shapeType = GetMultipointShapeType(false, false, false);
      int numPoints = 0;
      byte[] result = new byte[GetMultipointBufferSize(numPoints, false, false, false)];

      int offset = 0;
      ByteBuffer.WriteInt32(result, offset, (int)shapeType);
      offset += sizeof(int);
      ByteBuffer.WriteDouble(result, offset, double.NaN);
      offset += sizeof(double);
      ByteBuffer.WriteDouble(result, offset, double.NaN);
      offset += sizeof(double);
      ByteBuffer.WriteDouble(result, offset, double.NaN);
      offset += sizeof(double);
      ByteBuffer.WriteDouble(result, offset, double.NaN);
      offset += sizeof(double);
      ByteBuffer.WriteInt32(result, offset, numPoints);
      offset += sizeof(int);

      return result;
    }

    /// <summary>
    /// Copies a polyline's or polygon's vertices into a multipoint buffer, dropping the part table
    /// and curve records. The extent, the XY pairs and the Z and M blocks (min/max included) are
    /// block-copied. The source offset skips the part and point counts (8 bytes) and the part table
    /// (4 bytes per part), which a multipoint does not have.
    /// </summary>
    internal static byte[] CreateMultipointBufferFromMultipart(Multipart multipart)
    {
      if (multipart == null)
      {
        return null;
      }

      int numPoints = multipart.PointCount;
      bool hasZ = multipart.HasZ;
      bool hasM = multipart.HasM;
      bool hasID = multipart.HasID;
      int numParts = multipart.PartCount;
      ShapeType shapeType = GetMultipointShapeType(hasZ, hasM, hasID);
      byte[] result = new byte[GetMultipointBufferSize(numPoints, hasZ, hasM, hasID)];
      int offset = 0;
      byte[] multipartBuffer = multipart.Buffer;
      int multipartBufferOffset = 0;

      ByteBuffer.WriteInt32(result, offset, (int)shapeType);
      offset += sizeof(int);

      // Copy over extents (32 bytes - 4 doubles)
      multipartBufferOffset = offset;
      int numBytes = 32;
      Buffer.BlockCopy(multipartBuffer, multipartBufferOffset, result, offset, numBytes);
      offset += numBytes;
      multipartBufferOffset += numBytes;
    
      // Write out number of points, and skip to the datum being in the multipart
      ByteBuffer.WriteInt32(result, offset, numPoints);
      offset += sizeof(int);
      multipartBufferOffset += (8 + (numParts * 4));

      // Copy over datum
      numBytes = numPoints * 16;  // Datum 
      Buffer.BlockCopy(multipartBuffer, multipartBufferOffset, result, offset, numBytes);
      offset += numBytes;
      multipartBufferOffset += numBytes;

      if (hasZ)
      {
        numBytes = 16 + (numPoints * 8);  // { Z extents, Z datum } 
        Buffer.BlockCopy(multipartBuffer, multipartBufferOffset, result, offset, numBytes);
        offset += numBytes;
        multipartBufferOffset += numBytes;
      }
      if (hasM)
      {
        numBytes = 16 + (numPoints * 8);  // { M extents, M datum }
        Buffer.BlockCopy(multipartBuffer, multipartBufferOffset, result, offset, numBytes);
        offset += numBytes;
        multipartBufferOffset += numBytes;
      }
      if (hasID)
      {
        numBytes = numPoints * 4;  // ID datum
        // In the source, the IDs follow the curve records, so the offset is moved past those
        // records before copying.
        multipartBufferOffset = GetOffsetAfterCurves(multipartBuffer, multipartBufferOffset);
        Buffer.BlockCopy(multipartBuffer, multipartBufferOffset, result, offset, numBytes);
      }
      return result;
    }

    /// <summary>
    /// Builds a one-point multipoint whose extent collapses to the point, and whose Z and M min,
    /// max and value all equal the point's.
    /// </summary>
    internal static byte[] CreateMultipointBufferFromMapPoint(MapPoint point)
    {
      if (point == null)
      {
        return null;
      }

      bool hasZ = point.HasZ;
      bool hasM = point.HasM;
      bool hasID = point.HasID;
      ShapeType shapeType = GetMultipointShapeType(hasZ, hasM, hasID);
      byte[] result = new byte[GetMultipointBufferSize(1, hasZ, hasM, hasID)];
      int offset = 0;

      ByteBuffer.WriteInt32(result, offset, (int)shapeType);
      offset += sizeof(int);

      // extents
      double x = point.X;
      double y = point.Y;
      ByteBuffer.WriteDouble(result, offset, x);
      offset += sizeof(double);
      ByteBuffer.WriteDouble(result, offset, y);
      offset += sizeof(double);
      ByteBuffer.WriteDouble(result, offset, x);
      offset += sizeof(double);
      ByteBuffer.WriteDouble(result, offset, y);
      offset += sizeof(double);
      
      // number of points
      ByteBuffer.WriteInt32(result, offset, 1);
      offset += sizeof(int);

      // datum
      ByteBuffer.WriteDouble(result, offset, x);
      offset += sizeof(double);
      ByteBuffer.WriteDouble(result, offset, y);
      offset += sizeof(double);

      if (hasZ)
      {
        double z = point.Z;
        ByteBuffer.WriteDouble(result, offset, z);
        offset += sizeof(double);  // min
        ByteBuffer.WriteDouble(result, offset, z);
        offset += sizeof(double);  // max
        ByteBuffer.WriteDouble(result, offset, z);
        offset += sizeof(double);  // value
      }

      if (hasM)
      {
        double m = point.M;
        ByteBuffer.WriteDouble(result, offset, m);
        offset += sizeof(double);  // min
        ByteBuffer.WriteDouble(result, offset, m);
        offset += sizeof(double);  // max
        ByteBuffer.WriteDouble(result, offset, m);
        offset += sizeof(double);  // value
      }

      if (hasID)
      {
        int id = point.ID;
        ByteBuffer.WriteInt32(result, offset, id);  // point id
      }

      return result;
    }

    /// <summary>
    /// The attributes are the union over the non-null points, worked out by CheckZMID;
    /// BufferFromPointsHelper then writes the buffer.
    /// </summary>
    internal static byte[] CreateMultipointBufferFromPoints(IEnumerable<MapPoint> points)
    {
      if (points == null)
      {
        return null;
      }
      // Count() enumerates the points in full here, and they are enumerated again later.
      if (points.Count() == 0)
      {
        return CreateEmptyMultipointBuffer();
      }

      // First find out if the points have the attributes or not by cycling through all of them;
      // only consider the HasM, HasZ, and HasID flags when cycling (to save a little calculation at the expense of a second cycle through).
      bool hasZ = false;
      bool hasM = false;
      bool hasID = false;
      CheckZMID(points, out hasZ, out hasM, out hasID);
      BufferFromPointsHelper bufferFromPointsHelper = new BufferFromPointsHelper(points, hasZ, hasM, hasID);
      return bufferFromPointsHelper.CreateMultipointBufferFromPoints();
    }

    /// <summary>
    /// The attribute flags come from the caller here, not from the points.
    /// </summary>
    internal static byte[] CreateMultipointBufferFromPoints(IEnumerable<MapPoint> points, AttributeFlags attributes)
    {
      if (points == null)
      {
        return null;
      }
      if (points.Count() == 0)
      {
        return CreateEmptyMultipointBuffer();
      }

      BufferFromPointsHelper bufferFromPointsHelper = new BufferFromPointsHelper(points, attributes);
      return bufferFromPointsHelper.CreateMultipointBufferFromPoints();
    }

    /// <summary>
    /// Coordinate overloads carry no per-point flags, so BufferFromPointsHelper decides the
    /// attributes from the coordinate type.
    /// </summary>
    internal static byte[] CreateMultipointBufferFromPoints(IEnumerable<Coordinate2D> coordinates)
    {
      if (coordinates == null)
      {
        return null;
      }
      if (coordinates.Count() == 0)
      {
        return CreateEmptyMultipointBuffer();
      }

      BufferFromPointsHelper bufferFromPointsHelper = new BufferFromPointsHelper(coordinates);
      return bufferFromPointsHelper.CreateMultipointBufferFromPoints();
    }

    internal static byte[] CreateMultipointBufferFromPoints(IEnumerable<Coordinate3D> coordinates)
    {
      if (coordinates == null)
      {
        return null;
      }
      if (coordinates.Count() == 0)
      {
        return CreateEmptyMultipointBuffer();
      }

      BufferFromPointsHelper bufferFromPointsHelper = new BufferFromPointsHelper(coordinates);
      return bufferFromPointsHelper.CreateMultipointBufferFromPoints();
    }

    /// <summary>
    /// Builds a one-point multipoint at the envelope's lower-left corner. The header holds the
    /// envelope's XY extent, and each attribute is written as its min, its max and then the min
    /// again as the point's value. The allocation is 56 bytes (type, extent, count and one XY pair)
    /// plus 24 for Z, 24 for M and 20 for ID.
    /// </summary>
    internal static byte[] CreateMultipointBufferFromEnvelope(Envelope envelope)
    {
      if (envelope == null)
      {
        return null;
      }

      bool hasZ = envelope.HasZ;
      bool hasM = envelope.HasM;
      bool hasID = envelope.HasID;

      ShapeType shapeType = ShapeType.GeneralMultiPoint;

      // now look for the z/m flags
      if (hasZ)
      {
        shapeType |= ShapeType.HasZ;
      }
      if (hasM)
      {
        shapeType |= ShapeType.HasM;
      }
      if (hasID)
      {
        shapeType |= ShapeType.HasID;
      }

      // layout of the multipoint buffer is shape type, followed by four doubles for xy min and max,
      // followed by the number of points, followed by the dataset buffer
      byte[] result = new byte[56 + (hasZ ? 24 : 0) + (hasM ? 24 : 0) + (hasID ? 20 : 0)];

      int offset = 0;
      ByteBuffer.WriteInt32(result, offset, (int)shapeType);
      offset += sizeof(int);

      ByteBuffer.WriteDouble(result, offset, envelope.XMin);
      offset += sizeof(double);
      ByteBuffer.WriteDouble(result, offset, envelope.YMin);
      offset += sizeof(double);
      ByteBuffer.WriteDouble(result, offset, envelope.XMax);
      offset += sizeof(double);
      ByteBuffer.WriteDouble(result, offset, envelope.YMax);
      offset += sizeof(double);

      ByteBuffer.WriteInt32(result, offset, 1);
      offset += sizeof(int);

      ByteBuffer.WriteDouble(result, offset, envelope.XMin);
      offset += sizeof(double);
      ByteBuffer.WriteDouble(result, offset, envelope.YMin);
      offset += sizeof(double);

      if (hasZ)
      {
        ByteBuffer.WriteDouble(result, offset, envelope.ZMin);
        offset += sizeof(double);
        ByteBuffer.WriteDouble(result, offset, envelope.ZMax);
        offset += sizeof(double);
        ByteBuffer.WriteDouble(result, offset, envelope.ZMin);
        offset += sizeof(double);
      }

      if (hasM)
      {
        ByteBuffer.WriteDouble(result, offset, envelope.MMin);
        offset += sizeof(double);
        ByteBuffer.WriteDouble(result, offset, envelope.MMax);
        offset += sizeof(double);
        ByteBuffer.WriteDouble(result, offset, envelope.MMin);
        offset += sizeof(double);
      }

      if (hasID)
      {
        ByteBuffer.WriteInt32(result, offset, envelope.IDMin);
        offset += sizeof(int);
        ByteBuffer.WriteInt32(result, offset, envelope.IDMax);
        offset += sizeof(int);
        ByteBuffer.WriteInt32(result, offset, envelope.IDMin);
        offset += sizeof(int);
      }

      return result;
    }

    /// <summary>
    /// Writes the builder's points through a BinaryWriter. It works on a copy of the builder and
    /// pads or trims the Z, M and ID lists to the point count, filling with 0.0, NaN and 0. Every
    /// coordinate, Z and M is merged into an InternalEnvelope for the extent and the min/max pairs.
    /// The general multipoint type 53 (0x35) gets 0x80000000, 0x40000000 and 0x10000000 added for
    /// Z, M and ID.
    /// </summary>
    internal static byte[] CreateMultipointBufferFromBuilderEx(MultipointBuilderEx multipointBuilderEx)
    {
      // We want to treat null Ms and Zs as being filled with whatever the default and NanValues 
      // respectively are, so begin by adding points until all lists have the correct number of elements.
      MultipointBuilderEx builder = new MultipointBuilderEx(multipointBuilderEx);
      InternalEnvelope extent = new InternalEnvelope();      
      foreach (Coordinate2D coordinate in builder.Coords)
      {
        extent.MergeXY(coordinate);
      }

      int pointCount = builder.PointCount;
      uint shapeType = 53;  // 0x35 is the general multipoint shape type
      bool hasZ = builder.HasZ;
      bool hasM = builder.HasM;
      bool hasID = builder.HasID;
      if (hasZ)
      {
        shapeType += 0x80000000;
        int zCount = builder.Zs.Count;
        if (zCount != pointCount)
        {
          // The Zs collection must be a List<double> for this as-cast to give a list to pad or
          // trim; the M and ID branches rely on the same thing.
          List<double> ZsList = builder.Zs as List<double>;
		  if (zCount < pointCount)
		  {
            for (int i = 0; i < pointCount - zCount; ++i)
            {
              ZsList.Add(0.0);
            }
		  }
		  else
		  {
            ZsList.RemoveRange(pointCount, zCount - pointCount);
		  }
        }
        foreach (double z in builder.Zs)
        {
          extent.MergeZ(z);
        }
      }
      if (hasM)
      {
        shapeType += 0x40000000;
        int mCount = builder.Ms.Count;
        if (mCount != pointCount)
        {
          List<double> MsList = builder.Ms as List<double>;
		  if (mCount < pointCount)
		  {
            for (int i = 0; i < pointCount - mCount; ++i)
            {
              MsList.Add(double.NaN);
            }
		  }
		  else
		  {
            MsList.RemoveRange(pointCount, mCount - pointCount);
		  }
        }
        foreach (double m in builder.Ms)
        {
            extent.MergeM(m);
        }
      }
      if (hasID)
      {
        shapeType += 0x10000000;
        int idCount = builder.IDs.Count;
        if (idCount != pointCount)
        {
          List<int> IDList = builder.IDs as List<int>;
		  if (idCount < pointCount)
		  {
            for (int i = 0; i < pointCount - idCount; ++i)
            {
              IDList.Add(0);
            }
		  }
		  else
		  {
            IDList.RemoveRange(pointCount, idCount - pointCount);
		  }
        }
      }

      // The size is computed as a long so that large counts are caught before the int-sized
      // MemoryStream is made: 40 + 16n, plus 16 + 8n each for Z and M, plus 4n for IDs.
      long bufferSize = 40 + ( pointCount*16 );
	    if ( hasZ )
	    {
        bufferSize += 16 + ( pointCount * 8);
	    }
	    if ( hasM )
	    {
        bufferSize += 16 + ( pointCount * 8);
      }
      if ( hasID )
      {
        bufferSize += pointCount*4;
      }

      if (bufferSize > int.MaxValue)
      {
        throw new GeometryInvalidBufferSizeException();
      }

      MemoryStream memoryStream = new MemoryStream((int)bufferSize);
      BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
      binaryWriter.Write(shapeType);
      WriteEnvelope(binaryWriter, extent);
      binaryWriter.Write(pointCount);
      WriteCoordinate2Ds(binaryWriter, builder.Coords);
      if (hasZ)
      {
        binaryWriter.Write(extent.ZMin);
        binaryWriter.Write(extent.ZMax);
        WriteDoubles(binaryWriter, builder.Zs);
      }
      if (hasM)
      {
        binaryWriter.Write(extent.MMin);
        binaryWriter.Write(extent.MMax);
        WriteDoubles(binaryWriter, builder.Ms);
      }
      if (hasID)
      {
        WriteInts(binaryWriter, builder.IDs);
      }
      
      // ToArray returns only the bytes written, whatever the stream's capacity.
      return memoryStream.ToArray();
    }

    #endregion

    #region MultiPatches, Polylines, Polygons

    /// <summary>
    /// Builds a 48-byte empty polyline or polygon: the generic type, a NaN extent and zero part and
    /// point counts, with no part table.
    /// </summary>
    internal static byte[] CreateEmptyMultipartBuffer(bool isPolygon)
    {
      ShapeType shapeType = GetMultipartShapeType(isPolygon, false, false, false, false);
      int numPoints = 0;
      int numParts = 0;
      byte[] result = new byte[GetMultipartNoCurvesBufferSize(numPoints, numParts, false, false, false)];
      int offset = 0;

      ByteBuffer.WriteInt32(result, offset, (int)shapeType);
      offset += sizeof(int);
      ByteBuffer.WriteDouble(result, offset, double.NaN);
      offset += sizeof(double);
      ByteBuffer.WriteDouble(result, offset, double.NaN);
      offset += sizeof(double);
      ByteBuffer.WriteDouble(result, offset, double.NaN);
      offset += sizeof(double);
      ByteBuffer.WriteDouble(result, offset, double.NaN);
      offset += sizeof(double);
      ByteBuffer.WriteInt32(result, offset, numParts);
      offset += sizeof(int);
      ByteBuffer.WriteInt32(result, offset, numPoints);
      offset += sizeof(int);

      return result;
    }

    /// <summary>
    /// Writes the envelope as one closed part of 5 vertices: (XMin,YMin), (XMin,YMax), (XMax,YMax),
    /// (XMax,YMin), then back to (XMin,YMin). The attribute values follow the same walk through
    /// min, midpoint, max, midpoint and min; for Z from 0 to 10 they are 0, 5, 10, 5 and 0. The
    /// same ring is written for a polyline.
    /// </summary>
    internal static byte[] CreateMultipartBufferFromEnvelope(Envelope envelope, bool isPolygon)
    {
      if (envelope == null)
      {
        return null;
      }

      bool hasZ = envelope.HasZ;
      bool hasM = envelope.HasM;
      bool hasID = envelope.HasID;
      int numPoints = 5;
      int numParts = 1;
      ShapeType shapeType = GetMultipartShapeType(isPolygon, hasZ, hasM, hasID, false);
      byte[] result = new byte[GetMultipartNoCurvesBufferSize(numPoints, numParts, hasZ, hasM, hasID)];
      int offset = 0;

      // Write header (shape type, extent, part and point counts).
      ByteBuffer.WriteInt32(result, offset, (int)shapeType);
      offset += sizeof(int);
      ByteBuffer.WriteDouble(result, offset, envelope.XMin);
      offset += sizeof(double);
      ByteBuffer.WriteDouble(result, offset, envelope.YMin);
      offset += sizeof(double);
      ByteBuffer.WriteDouble(result, offset, envelope.XMax);
      offset += sizeof(double);
      ByteBuffer.WriteDouble(result, offset, envelope.YMax);
      offset += sizeof(double);
      ByteBuffer.WriteInt32(result, offset, numParts);
      offset += sizeof(int);
      ByteBuffer.WriteInt32(result, offset, numPoints);
      offset += sizeof(int);

      // Write part data.
      ByteBuffer.WriteInt32(result, offset, 0);
      // The single part starts at vertex 0.
      offset += (numParts * 4);

      // Write dataset (5 points).

      // Min
      double XMin = envelope.XMin;
      double YMin = envelope.YMin;
      double XMax = envelope.XMax;
      double YMax = envelope.YMax;
      ByteBuffer.WriteDouble(result, offset, XMin);
      offset += sizeof(double);
      ByteBuffer.WriteDouble(result, offset, YMin);
      offset += sizeof(double);

      // Base
      ByteBuffer.WriteDouble(result, offset, XMin);
      offset += sizeof(double);
      ByteBuffer.WriteDouble(result, offset, YMax);
      offset += sizeof(double);

      // Max
      ByteBuffer.WriteDouble(result, offset, XMax);
      offset += sizeof(double);
      ByteBuffer.WriteDouble(result, offset, YMax);
      offset += sizeof(double);
      ByteBuffer.WriteDouble(result, offset, XMax);
      offset += sizeof(double);
      ByteBuffer.WriteDouble(result, offset, YMin);
      offset += sizeof(double);

      // Min
      ByteBuffer.WriteDouble(result, offset, XMin);
      offset += sizeof(double);
      ByteBuffer.WriteDouble(result, offset, YMin);
      offset += sizeof(double);

      if (hasZ)
      {
        // min z
        double ZMin = envelope.ZMin;
        double ZMax = envelope.ZMax;

        ByteBuffer.WriteDouble(result, offset, ZMin);
        offset += sizeof(double);
        ByteBuffer.WriteDouble(result, offset, ZMax);
        offset += sizeof(double);

        // Base
        double ZBase = (ZMin + ZMax) / 2;

        // Write datums
        ByteBuffer.WriteDouble(result, offset, ZMin);
        offset += sizeof(double);
        ByteBuffer.WriteDouble(result, offset, ZBase);
        offset += sizeof(double);
        ByteBuffer.WriteDouble(result, offset, ZMax);
        offset += sizeof(double);
        ByteBuffer.WriteDouble(result, offset, ZBase);
        offset += sizeof(double);
        ByteBuffer.WriteDouble(result, offset, ZMin);
        offset += sizeof(double);
      }

      if (hasM)
      {
        // min m
        double MMin = envelope.MMin;
        double MMax = envelope.MMax;

        ByteBuffer.WriteDouble(result, offset, MMin);
        offset += sizeof(double);
        ByteBuffer.WriteDouble(result, offset, MMax);
        offset += sizeof(double);

        // Base
        double MBase = (MMin + MMax) / 2;

        // Write datums
        ByteBuffer.WriteDouble(result, offset, MMin);
        offset += sizeof(double);
        ByteBuffer.WriteDouble(result, offset, MBase);
        offset += sizeof(double);
        ByteBuffer.WriteDouble(result, offset, MMax);
        offset += sizeof(double);
        ByteBuffer.WriteDouble(result, offset, MBase);
        offset += sizeof(double);
        ByteBuffer.WriteDouble(result, offset, MMin);
        offset += sizeof(double);
      }

      if (hasID)
      {
        // min -> max
        int IDMin = (int)envelope.IDMin;
        int IDMax = (int)envelope.IDMax;

        ByteBuffer.WriteInt32(result, offset, IDMin);
        offset += sizeof(int);
        ByteBuffer.WriteInt32(result, offset, IDMax);
        offset += sizeof(int);

        // middle id
        int IDMid = (IDMin + IDMax) / 2;

        // The per-vertex IDs follow the same min, mid, max, mid, min walk as Z and M. The midpoint
        // uses integer division, so IDs 1 and 4 give 2.
        ByteBuffer.WriteInt32(result, offset, IDMin);
        offset += sizeof(int);
        ByteBuffer.WriteInt32(result, offset, IDMid);
        offset += sizeof(int);
        ByteBuffer.WriteInt32(result, offset, IDMax);
        offset += sizeof(int);
        ByteBuffer.WriteInt32(result, offset, IDMid);
        offset += sizeof(int);
        ByteBuffer.WriteInt32(result, offset, IDMin);
        offset += sizeof(int);
      }

      return result;
    }

    /// <summary>
    /// Turns a multipoint into a one-part polyline or polygon in vertex order by block-copying its
    /// extent, XY pairs and attribute blocks. For a polygon whose first and last XY differ, a copy
    /// of the first vertex (XY, Z, M and ID) is added at the end to close the ring. Z and M play no
    /// part in that test.
    /// </summary>
    internal static byte[] CreateMultipartBufferFromMultipoint(Multipoint multipoint, bool isPolygon)
    {
      if (multipoint == null)
      {
        return null;
      }
      
      var hasZ = multipoint.HasZ;
      var hasM = multipoint.HasM;
      var hasID = multipoint.HasID;
      var numParts = 1;
      var numPoints = multipoint.PointCount;

      bool needFinalPoint = false;
      // `&` evaluates both operands, but the vertex reads are inside the body and run only when
      // there is at least one point.
      if ((numPoints > 0) & isPolygon)
      {
        MapPoint firstPoint = multipoint.Points[0];
        MapPoint lastPoint = multipoint.Points[numPoints - 1];
        if ((firstPoint.X != lastPoint.X) || (firstPoint.Y != lastPoint.Y))
        {
          needFinalPoint = true;
          ++numPoints;
        }
      }

      var shapeType = GetMultipartShapeType(isPolygon, hasZ, hasM, hasID, false);
      var result = new byte[GetMultipartNoCurvesBufferSize(numPoints, numParts, hasZ, hasM, hasID)];
      var multipointBuffer = multipoint.Buffer;

      int offset = 0;
      #region Headers
      ByteBuffer.WriteInt32(result, offset, (int)shapeType);
      offset += sizeof(int);

      // copy over the extent
      int multipointBufferOffset = offset;
      // The extent is the 32 bytes after the type word in both layouts, so it copies directly.
      var numBytes = 4 * sizeof(double);
      Buffer.BlockCopy(multipointBuffer, multipointBufferOffset, result, offset, numBytes);
      offset += numBytes;
      multipointBufferOffset += numBytes;

      ByteBuffer.WriteInt32(result, offset, numParts);
      offset += sizeof(int);
      ByteBuffer.WriteInt32(result, offset, numPoints);
      offset += sizeof(int);

      // Skip over numPoints
      multipointBufferOffset += sizeof(int);

      // write the part index
      ByteBuffer.WriteInt32(result, offset, 0);
      offset += sizeof(int);
      #endregion
      #region Datums
      // Now, copy over the x's and y's: 16 bytes per point
      if (needFinalPoint)
      {
        numBytes = (numPoints - 1) * 16;
      }
      else
      {
        numBytes = numPoints * 16;
      }

      Buffer.BlockCopy(multipointBuffer, multipointBufferOffset, result, offset, numBytes);
      offset += numBytes;
      if (needFinalPoint)
      {
        // Write out the first point as the last point
        Buffer.BlockCopy(multipointBuffer, multipointBufferOffset, result, offset, 16);
        offset += 16;
      }
      // The source offset moves only by the bytes copied; the added closing vertex exists only in
      // the result.
      multipointBufferOffset += numBytes;
      #endregion
      #region Attributes
      // copy over Z's if necessary
      if (hasZ)
      {
        numBytes = 16 + (needFinalPoint ? numPoints - 1 : numPoints) * 8;  // z min, z max, data
        Buffer.BlockCopy(multipointBuffer, multipointBufferOffset, result, offset, numBytes);
        offset += numBytes;
        if (needFinalPoint)
        {
          // Write out the first Z as the last Z
          Buffer.BlockCopy(multipointBuffer, multipointBufferOffset + 16, result, offset, 8);
          offset += 8;
        }
        multipointBufferOffset += numBytes;
      }
      // copy over M's if necessary
      if (hasM)
      {
        numBytes = 16 + (needFinalPoint ? numPoints - 1 : numPoints) * 8; // m min, m max, data
        Buffer.BlockCopy(multipointBuffer, multipointBufferOffset, result, offset, numBytes);
        offset += numBytes;
        if (needFinalPoint)
        {
          // Write out the first M as the last M
          Buffer.BlockCopy(multipointBuffer, multipointBufferOffset + 16, result, offset, 8);
          offset += 8;
        }

        multipointBufferOffset += numBytes;
      }

      // copy over ID's if necessary
      if (hasID)
      {
        numBytes = ( needFinalPoint ? numPoints - 1 : numPoints ) * 4;
        Buffer.BlockCopy(multipointBuffer, multipointBufferOffset, result, offset, numBytes);
        offset += numBytes;
        if (needFinalPoint)
        {
          // Write out the first ID as the last ID
          Buffer.BlockCopy(multipointBuffer, multipointBufferOffset, result, offset, sizeof(int));
          offset += sizeof(int);
        }

        multipointBufferOffset += numBytes;
      }
      #endregion
      return result;
    }

    /// <summary>
    /// Empty input gives an empty buffer rather than null, in this overload and in the ones below.
    /// </summary>
    internal static byte[] CreateMultipartBufferFromPoints(IEnumerable<MapPoint> points, bool isPolygon)
    {
      if (points == null)
      {
        return null;
      }
      if (points.Count() == 0)
      {
        return CreateEmptyMultipartBuffer(isPolygon);
      }

      bool hasZ = false;
      bool hasM = false;
      bool hasID = false;
      CheckZMID(points, out hasZ, out hasM, out hasID);
      BufferFromPointsHelper bufferFromPointsHelper = new BufferFromPointsHelper(points, hasZ, hasM, hasID);
      return bufferFromPointsHelper.CreateMultipartBufferFromPoints(isPolygon);
    }

    internal static byte[] CreateMultipartBufferFromPoints(IEnumerable<MapPoint> points, AttributeFlags attributes, bool isPolygon)
    {
      if (points == null)
      {
        return null;
      }
      if (points.Count() == 0)
      {
        return CreateEmptyMultipartBuffer(isPolygon);
      }
      BufferFromPointsHelper bufferFromPointsHelper = new BufferFromPointsHelper(points, attributes);
      return bufferFromPointsHelper.CreateMultipartBufferFromPoints(isPolygon);
    }

    internal static byte[] CreateMultipartBufferFromPoints(IEnumerable<Coordinate2D> coordinates, bool isPolygon)
    {
      if (coordinates == null)
      {
        return null;
      }
      if (coordinates.Count() == 0)
      {
        return CreateEmptyMultipartBuffer(isPolygon);
      }

      BufferFromPointsHelper bufferFromPointsHelper = new BufferFromPointsHelper(coordinates);
      return bufferFromPointsHelper.CreateMultipartBufferFromPoints(isPolygon);
    }
    
    internal static byte[] CreateMultipartBufferFromPoints(IEnumerable<Coordinate3D> coordinates, bool isPolygon)
    {
      if (coordinates == null)
      {
        return null;
      }
      if (coordinates.Count() == 0)
      {
        return CreateEmptyMultipartBuffer(isPolygon);
      }

      BufferFromPointsHelper bufferFromPointsHelper = new BufferFromPointsHelper(coordinates);
      return bufferFromPointsHelper.CreateMultipartBufferFromPoints(isPolygon);
    }

    /// <summary>
    /// Writes polyline or polygon parts made of segments into a new buffer in one pass. The size
    /// and counts come from GetMultipartBufferFromPartsSize. The offsets dictionary holds moving
    /// cursors for the part table, XY pairs, Z, M and ID values and curve records, each advanced as
    /// data is written. Each part writes its start index, each segment's start point (with a curve
    /// record if curved), the last segment's end point and, for an open polygon ring, the first
    /// point again. The extent and attribute min/max are written last.
    /// </summary>
    internal static byte[] CreateMultipartBufferFromParts(IEnumerable<IEnumerable<Segment>> parts, AttributeFlags attributes, bool isPolygon)
    {
      if (parts == null)
      {
        return null;
      }
      int numParts;
      int numPoints;
      int numCurves;
      int numCurveBytes;
      int bufferSize = GetMultipartBufferFromPartsSize( parts, attributes, isPolygon, out numParts,
                                                        out numPoints, out numCurves, out numCurveBytes );
      // Zero size comes only from null parts; a list whose parts are all empty still gives a
      // 44-byte header with zero counts.
      if (bufferSize == 0)
      {
        return null;
      }

      byte[] buffer = new byte[bufferSize];

      bool hasCurves = (numCurveBytes > 0); // this is what we want to represent the "has curves" tag in the geometries
      bool hasZ = (attributes & AttributeFlags.HasZ) != 0;
      bool hasM = (attributes & AttributeFlags.HasM) != 0;
      bool hasID = (attributes & AttributeFlags.HasID) != 0;
      ShapeType shapeType = GetMultipartShapeType(isPolygon, hasZ, hasM, hasID, hasCurves);
      int bufferOffset = 0;

      // Write out the shape type
      ByteBuffer.WriteInt32(buffer, bufferOffset, (int)shapeType);

      // Skip over the bounding box, and then write out the number of parts and points
      bufferOffset = 0x24; // sizeof(ShapeType) + sizeof(double) * 4;
      ByteBuffer.WriteInt32(buffer, bufferOffset, numParts);
      bufferOffset += sizeof(int);
      ByteBuffer.WriteInt32(buffer, bufferOffset, numPoints);
      bufferOffset += sizeof(int);

      // Set offsets --- note that we're leaving the bufferOffset pointing to the points offset when we're done
      Dictionary<int, int> offsets = new Dictionary<int, int>();
      // The cursors are laid out in buffer order: part table, XY pairs, Z min/max then values, M
      // min/max then values, curve count then records, and IDs.
      offsets.Add(partsOffsetKey, bufferOffset);
      bufferOffset += numParts * 4;
      
      offsets.Add(pointsOffsetKey, bufferOffset);
      // Here idOffsetKey is the 16-byte size of one XY pair.
      bufferOffset += idOffsetKey * numPoints;
      if (hasZ)
      {
        offsets.Add(zMinOffsetKey, bufferOffset);
        offsets.Add(zOffsetKey, bufferOffset + idOffsetKey);
        bufferOffset += idOffsetKey + 8 * numPoints;
      }
      if (hasM)
      {
        offsets.Add(mMinOffsetKey, bufferOffset);
        offsets.Add(mOffsetKey, bufferOffset + idOffsetKey);
        bufferOffset += idOffsetKey + 8 * numPoints;
      }
      if (hasCurves)
      {
        ByteBuffer.WriteInt32(buffer, bufferOffset, numCurves);
        // The curve count is written now, and the cursor points at the first record.
        offsets.Add(curvesOffsetKey, bufferOffset + 4);
        bufferOffset += 4 + numCurveBytes;
      }
      if (hasID)
      {
        offsets.Add(idOffsetKey, bufferOffset);
      }

      // numPointsWritten is the running start index written into the part table. numCurvesWritten
      // counts every vertex written and is passed as the point index of each curve record.
      int numPointsWritten = 0;
      int numCurvesWritten = 0;
      // X, Y, Z and M start as NaN, so the first real value replaces them.
      Dictionary<int, double> minMaxValues = new Dictionary<int, double>();
      minMaxValues.Add(xMinKey, double.NaN);
      minMaxValues.Add(xMaxKey, double.NaN);
      minMaxValues.Add(yMinKey, double.NaN);
      minMaxValues.Add(yMaxKey, double.NaN);
      minMaxValues.Add(zMinKey, double.NaN);
      minMaxValues.Add(zMaxKey, double.NaN);
      minMaxValues.Add(mMinKey, double.NaN);
      minMaxValues.Add(mMaxKey, double.NaN);
      EnvelopeBuilderEx curvesEnvelopeBuilder = null;
      if (hasCurves)
      {
        // Collects the 2D envelopes of curved segments, which can bulge past their end vertices.
        curvesEnvelopeBuilder = new EnvelopeBuilderEx((ArcGIS.Core.Geometry.SpatialReference)null);
      }
      foreach (IEnumerable<Segment> enumerablePart in parts)
      {
        if (enumerablePart == null)
        {
          continue;
        }
        int countOfSegments = enumerablePart.Count();
        if (countOfSegments == 0)
        {
          continue;
        }

        // Write out the part start index
        ByteBuffer.WriteInt32(buffer, offsets[partsOffsetKey], numPointsWritten);
        offsets[partsOffsetKey] += (4);

        // Advances the running start index by the number of vertices this part will hold, matching
        // the size pass.
        numPointsWritten += (countOfSegments + 1);

        // check to see if we need to force close the polygon
        bool needForceClose = false;
        // This closing test must match the one in GetMultipartBufferFromPartsSize, or the point
        // count and the data written would disagree.
        if (isPolygon)
        {
          MapPoint start = enumerablePart.First().StartPoint;
          MapPoint end = enumerablePart.Last().EndPoint;
          if (start.X != end.X || start.Y != end.Y)
          {
            needForceClose = true;
            ++numPointsWritten;
          }
          else if (hasZ && start.Z != end.Z)
          {
            needForceClose = true;
            ++numPointsWritten;
          }
        }

        foreach (Segment curSegment in enumerablePart)
        {
          WriteSegmentToBuffer(buffer, curSegment, attributes, hasCurves, numCurvesWritten, offsets, minMaxValues, curvesEnvelopeBuilder);
          ++numCurvesWritten;
        }
        Segment lastSegment = enumerablePart.Last();
        // A part that ends in a point-like segment gets no separate end vertex.
        if (!lastSegment.IsPoint)
        {
          WritePointToBuffer(lastSegment.EndPoint, buffer, attributes, offsets, minMaxValues);
          ++numCurvesWritten;
          if (needForceClose)
          {
            ++numCurvesWritten;

            MapPoint start = enumerablePart.First().StartPoint;
            int currentOffset = offsets[pointsOffsetKey];
            // The closing vertex copies the first start point; it is not merged into minMaxValues,
            // which already include that same point.
            ByteBuffer.WriteDouble(buffer, currentOffset, (double)start.X);
            currentOffset += 8;
            ByteBuffer.WriteDouble(buffer, currentOffset, (double)start.Y);
            currentOffset += 8;
            offsets[pointsOffsetKey] = currentOffset;
            if (hasZ)
            {
              ByteBuffer.WriteDouble(buffer, offsets[zOffsetKey], (double)start.Z);
              offsets[zOffsetKey] += 8;
            }
            if (hasM)
            {
              ByteBuffer.WriteDouble(buffer, offsets[mOffsetKey], (double)start.M);
              offsets[mOffsetKey] += 8;
            }
            if (hasID)
            {
              ByteBuffer.WriteInt32(buffer, offsets[idOffsetKey], start.ID);
              offsets[idOffsetKey] += 4;
            }
          }
        }
      }

      #region Write the header min and max, and the extremal z and m values if required
      // Unions the vertex extent with the curve envelopes so that the header covers arcs and
      // beziers.
      if (hasCurves)
      {
        Envelope curvesEnvelope = EnvelopeBuilderEx.CreateEnvelope(minMaxValues[xMinKey], minMaxValues[yMinKey],
                                                                   minMaxValues[xMaxKey], minMaxValues[yMaxKey]);
          curvesEnvelopeBuilder.Union(curvesEnvelope);
          minMaxValues[xMinKey] = curvesEnvelopeBuilder.XMin;
          minMaxValues[yMinKey] = curvesEnvelopeBuilder.YMin;
          minMaxValues[xMaxKey] = curvesEnvelopeBuilder.XMax;
          minMaxValues[yMaxKey] = curvesEnvelopeBuilder.YMax;
      }

      // First write out header min and max
      bufferOffset = 4;
      ByteBuffer.WriteDouble(buffer, bufferOffset, minMaxValues[xMinKey]);
      bufferOffset += 8;
      ByteBuffer.WriteDouble(buffer, bufferOffset, minMaxValues[yMinKey]);
      bufferOffset += 8;
      ByteBuffer.WriteDouble(buffer, bufferOffset, minMaxValues[xMaxKey]);
      bufferOffset += 8;
      ByteBuffer.WriteDouble(buffer, bufferOffset, minMaxValues[yMaxKey]);
      if (hasZ)
      {
        bufferOffset = offsets[zMinOffsetKey];
        ByteBuffer.WriteDouble(buffer, bufferOffset, minMaxValues[zMinKey]);
        bufferOffset += 8;
        ByteBuffer.WriteDouble(buffer, bufferOffset, minMaxValues[zMaxKey]);
      }
      if (hasM)
      {
        bufferOffset = offsets[mMinOffsetKey];
        ByteBuffer.WriteDouble(buffer, bufferOffset, minMaxValues[mMinKey]);
        bufferOffset += 8;
        ByteBuffer.WriteDouble(buffer, bufferOffset, minMaxValues[mMaxKey]);
      }
      #endregion
      return buffer;
    }

    /// <summary>
    /// Flattens the parts of every non-null multipart into one segment list and writes them as a
    /// single buffer. The attributes argument, not each input, decides which blocks are written.
    /// </summary>
    internal static byte[] CreateMultipartBufferFromMultiparts(IEnumerable<Multipart> multiparts, AttributeFlags attributes, bool isPolygon)
    {
      if (multiparts == null)
      {
        return null;
      }

      //Foreach multipart, get its parts, and copy them to allParts
      List<List<Segment>> allParts = new List<List<Segment>>(multiparts.Count());
      foreach (Multipart mp in multiparts)
      {
        if (mp != null)
        {
          foreach (ReadOnlySegmentCollection part in mp.Parts)
          {
            allParts.Add(part.ToList<Segment>());
          }
        }
      }

      return CreateMultipartBufferFromParts(allParts, attributes, isPolygon);
    }

    /// <summary>
    /// Reuses the polygon layout byte for byte and replaces only the type word with the matching
    /// polyline type, keeping the Z, M, ID and curve flags. The rings stay closed in the result
    /// because their closing vertices are stored.
    /// </summary>
    internal static byte[] CreatePolylineBufferFromPolygon(Polygon polygon)
    {
      if (polygon == null)
      {
        return null;
      }
      byte[] polygonBuffer = polygon.Buffer;
      bool hasCurves = GetHasCurves(polygonBuffer);
      ShapeType lineType = GetMultipartShapeType(false, polygon.HasZ, polygon.HasM, polygon.HasID, hasCurves);
      byte[] result = new byte[polygonBuffer.Length];
      int offset = 0;
      ByteBuffer.WriteInt32(result, offset, (int)lineType);
      offset += sizeof(int);
      Buffer.BlockCopy(polygonBuffer, offset, result, offset, polygonBuffer.Length - offset);
      return result;
    }

    /// <summary>
    /// Builds a one-part polyline with two vertices. An attribute is written when either end point
    /// has it. The extent and the Z and M min/max ignore NaN values through GetNonNanMin and
    /// GetNonNanMax; for example, Z values of NaN and 4 give a min and max of 4.
    /// </summary>
    internal static byte[] CreatePolylineBufferFromLineSegment(LineSegment segment)
    {
      if (segment == null)
      {
        return null;
      }
      MapPoint start = segment.StartPoint;
      MapPoint end = segment.EndPoint;

      int numParts = 1;
      int numPoints = 2;

      bool isZAware = start.HasZ || end.HasZ;
      bool isMAware = start.HasM || end.HasM;
      bool isIDAware = start.HasID || end.HasID;
      ShapeType shapeType = GetMultipartShapeType(false, isZAware, isMAware, isIDAware, false);

      // With no attributes this is 44 + 4 + 32 = 80 bytes; Z and M add 16 + 16 each, and IDs add
      // 8.
      int bufferSize = 44     // shapetype, 4 * double extent, numParts, numPts
                     + numParts * 4  // start index of part
                     + numPoints * idOffsetKey; // x and y of each point

      if (isZAware) // zMin, zMax, data
      {
        bufferSize += idOffsetKey + numPoints * 8;
      }
      if (isMAware) // mMin, mMax, data
      {
        bufferSize += idOffsetKey + numPoints * 8;
      }
      if (isIDAware) // data
      {
        bufferSize += numPoints * 4;
      }

      byte[] buffer = new byte[bufferSize];

      int offset = 0;
      ByteBuffer.WriteInt32(buffer, offset, (int)shapeType);
      offset += sizeof(int);

      double x1 = start.X;
      double y1 = start.Y;
      double x2 = end.X;
      double y2 = end.Y;
      ByteBuffer.WriteDouble(buffer, offset, GetNonNanMin(x1, x2));
      offset += sizeof(double);
      ByteBuffer.WriteDouble(buffer, offset, GetNonNanMin(y1, y2));
      offset += sizeof(double);
      ByteBuffer.WriteDouble(buffer, offset, GetNonNanMax(x1, x2));
      offset += sizeof(double);
      ByteBuffer.WriteDouble(buffer, offset, GetNonNanMax(y1, y2));
      offset += sizeof(double);

      ByteBuffer.WriteInt32(buffer, offset, numParts);
      offset += sizeof(int);
      ByteBuffer.WriteInt32(buffer, offset, numPoints);
      offset += sizeof(int);
      ByteBuffer.WriteInt32(buffer, offset, 0);
      offset += sizeof(int);

      // Write the points
      ByteBuffer.WriteDouble(buffer, offset, x1);
      offset += sizeof(double);
      ByteBuffer.WriteDouble(buffer, offset, y1);
      offset += sizeof(double);
      ByteBuffer.WriteDouble(buffer, offset, x2);
      offset += sizeof(double);
      ByteBuffer.WriteDouble(buffer, offset, y2);
      offset += sizeof(double);

      if (isZAware)
      {
        double z1 = start.Z;
        double z2 = end.Z;
        ByteBuffer.WriteDouble(buffer, offset, GetNonNanMin(z1, z2));
        offset += sizeof(double);
        ByteBuffer.WriteDouble(buffer, offset, GetNonNanMax(z1, z2));
        offset += sizeof(double);
        ByteBuffer.WriteDouble(buffer, offset, z1);
        offset += sizeof(double);
        ByteBuffer.WriteDouble(buffer, offset, z2);
        offset += sizeof(double);
      }
      if (isMAware)
      {
        double m1 = start.M;
        double m2 = end.M;
        ByteBuffer.WriteDouble(buffer, offset, GetNonNanMin(m1, m2));
        offset += sizeof(double);
        ByteBuffer.WriteDouble(buffer, offset, GetNonNanMax(m1, m2));
        offset += sizeof(double);
        ByteBuffer.WriteDouble(buffer, offset, m1);
        offset += sizeof(double);
        ByteBuffer.WriteDouble(buffer, offset, m2);
        offset += sizeof(double);
      }
      if (isIDAware)
      {
        ByteBuffer.WriteInt32(buffer, offset, start.ID);
        offset += sizeof(int);
        ByteBuffer.WriteInt32(buffer, offset, end.ID);
        offset += sizeof(int);
      }
      return buffer;
    }

    #endregion
    
    #region Ellipse

    /// <summary>
    /// Encodes an elliptic arc's curve data, starting with its type word. Circular arcs take 24
    /// bytes: type 1, two doubles and a flag word. General arcs take 48: type 5, the center,
    /// rotation, semi-major axis, minor/major ratio and a flag word.
    /// </summary>
    internal static byte[] CreateEllipticArcBuffer(EllipticArcBuilderEx builderEx)
    {
      byte[] result = new byte[builderEx.IsCircular ? 24 : 48];
      int offset = 0;
      if (builderEx.IsCircular)
      {
        ByteBuffer.WriteInt32(result, offset, 1);
        offset += sizeof(int);
        // A zero radius stores the start and central angles instead of a point.
        bool degenerateCase = (builderEx.SemiMajorAxis == 0);
        if (degenerateCase)
        {
          ByteBuffer.WriteDouble(result, offset, builderEx.StartAngle);
          offset += sizeof(double);
          ByteBuffer.WriteDouble(result, offset, builderEx.CentralAngle);
          offset += sizeof(double);
        }
        else
        {
          // Otherwise the stored point is the arc's midpoint, at the start angle plus or minus
          // half the central angle (arcLen / a). Example: center (0,0), radius 2, start 0 and a
          // central angle of π/2 counter-clockwise give angle π/4 and the point (1.414, 1.414).
          double a = builderEx.SemiMajorAxis;
          double arcLen = 0.5 * Math.Abs(builderEx.CentralAngle) * a;
          if (builderEx.Orientation != esriArcOrientation.esriArcCounterClockwise)
          {
            arcLen = -arcLen;
          }
          double angle = builderEx.StartAngle + arcLen / a;
          double xpnt = builderEx.CenterPoint.X + a * Math.Cos(angle);
          double ypnt = builderEx.CenterPoint.Y + a * Math.Sin(angle);
          ByteBuffer.WriteDouble(result, offset, xpnt);
          offset += sizeof(double);
          ByteBuffer.WriteDouble(result, offset, ypnt);
          offset += sizeof(double);
        }  
        // Circular flags: 0x8 for counter-clockwise, 0x10 for minor, 0x20 for a zero central angle
        // on a nonzero radius, 0x40 for a zero radius, and 0x80 set in every case.
        int flags = 0x0000;
        if (builderEx.Orientation == esriArcOrientation.esriArcCounterClockwise)
        {
          flags |= 0x0008;
        }
        if (builderEx.IsMinor)
        {
          flags |= 0x0010;
        }
        if (!degenerateCase && builderEx.CentralAngle == 0.0)
        {
          flags |= 0x0020;
        }
        if (degenerateCase)
        {
          flags |= 0x0040;
        }
        flags |= 0x0080; // always set

        ByteBuffer.WriteInt32(result, offset, flags);        
      }
      else // General elliptic arcs
      {
        ByteBuffer.WriteInt32(result, offset, 5);
        offset += sizeof(int);
        ByteBuffer.WriteDouble(result, offset, builderEx.CenterPoint.X);
        offset += sizeof(double);
        ByteBuffer.WriteDouble(result, offset, builderEx.CenterPoint.Y);
        offset += sizeof(double);
        ByteBuffer.WriteDouble(result, offset, builderEx.RotationAngle);
        offset += sizeof(double);
        ByteBuffer.WriteDouble(result, offset, builderEx.SemiMajorAxis);
        offset += sizeof(double);
        ByteBuffer.WriteDouble(result, offset, builderEx.MinorMajorRatio);
        offset += sizeof(double);
        // General flags: 0x40 for a zero ratio, 0x80 for a zero semi-major axis, 0x200 when the
        // end is at the center, 0x400 when the start is at the center, 0x800 for
        // counter-clockwise, 0x1000 for minor, and 0x2000 when start equals end.
        int flags = 0;
        if (builderEx.MinorMajorRatio == 0.0)
        {
          flags |= 0x0040;
        }
        if (builderEx.SemiMajorAxis == 0.0)
        {
          flags |= 0x0080;
        }
        Coordinate2D center = builderEx.CenterPoint;
        Coordinate2D start = builderEx.StartPoint.Coordinate2D;
        Coordinate2D end = builderEx.EndPoint.Coordinate2D;
        if (center.X == end.X && center.Y == end.Y)
        {
          flags |= 0x0200;
        }
        if (center.X == start.X && center.Y == start.Y)
        {
          flags |= 0x0400;
        }
        if (builderEx.Orientation == esriArcOrientation.esriArcCounterClockwise)
        {
          flags |= 0x0800;
        }
        if (builderEx.IsMinor)
        {
          flags |= 0x1000;
        }
        if (start.X == end.X && start.Y == end.Y)
        {
          flags |= 0x2000;
        }
        ByteBuffer.WriteInt32(result, offset, flags);        
      }
      return result;
    }

    #endregion

    #region GeometryBag

    /// <summary>
    /// Builds a 12-byte empty bag: type 17, an attribute word of 0 (no Z, M or ID) and a part count
    /// of 0. Members would follow from byte 12.
    /// </summary>
    internal static byte[] CreateEmptyGeometryBagBuffer()
    {
      int bufferSize = 12;
      byte[] result = new byte[bufferSize];
      ByteBuffer.WriteInt32(result, 0, 17); // geometry bag shape type
      ByteBuffer.WriteInt32(result, 4, 0);
      ByteBuffer.WriteInt32(result, 8, 0); // numParts
      return result;
    }
  #endregion

    #endregion

    #region GetExtent for different GeometryTypes

    /// <summary>
    /// Sends the buffer to the extent reader for its type; unlisted types fall through to
    /// ArgumentException.
    /// </summary>
    internal static Envelope GetExtent(byte[] buffer, ArcGIS.Core.Geometry.SpatialReference sr)
    {
      GeometryType geomType = GetGeometryType(buffer, 0x00000000);
      
      switch (geomType)
      {
        case GeometryType.Point:
          return GetEnvelopeFromPointBuffer(buffer, sr);
        case GeometryType.Multipoint:
          return GetEnvelopeFromMultipointBuffer(buffer, sr);
        case GeometryType.Polyline:
        case GeometryType.Polygon:
          return GetEnvelopeFromMultipartBuffer(buffer, sr);
        case GeometryType.Multipatch:
          return GetEnvelopeFromMultipatchBuffer(buffer, sr);
        case GeometryType.GeometryBag:
          return GetEnvelopeFromGeometryBagBuffer(buffer, sr, false);
        default: break;
      }
      throw new ArgumentException(RES.GeometryWrongType);
    }

    /// <summary>
    /// Takes XY from the header extent. Z and M come from the min/max pairs that open their blocks,
    /// after the part table and the XY pairs, and ID bounds come from scanning the values that
    /// follow. The bufferSize test only makes sure the header is present up to the end of the
    /// extent.
    /// </summary>
    internal static void GetEnvelopeCoordsFromMultipartBuffer( 
                                            byte[] buffer, long bufferSize,
                                            out Coordinate minCoord, out Coordinate maxCoord)
    {
      if (bufferSize < 36)
      {
        throw new GeometryInvalidBufferSizeException();
      }

      // Nonempty multipart buffers have the same base extent offsets.
      GetEnvelopeXYCoordsFromBuffer(buffer, out minCoord, out maxCoord);

      // We need the number of parts and the number of points first
      int offset = 36;
      int partCount = ByteBuffer.ReadInt32(buffer, offset);
      offset += sizeof(int);
      int pointCount = ByteBuffer.ReadInt32(buffer, offset);
      offset += sizeof(int);
      offset += (partCount * 4) + (pointCount * 16); // skip to the attributes

      GetAttributesMinMax(buffer, offset, pointCount, ref minCoord, ref maxCoord);
    }

    private static Envelope GetEnvelopeFromMultipartBuffer(byte[] buffer, 
                                                           ArcGIS.Core.Geometry.SpatialReference sr)
    {
      Coordinate minCoord;
      Coordinate maxCoord;
      GetEnvelopeCoordsFromMultipartBuffer(buffer, buffer.Length,
        out minCoord, out maxCoord);

      return new Envelope(minCoord, maxCoord, sr,
                          minCoord._hasz, minCoord._hasm, minCoord._hasId);
    }

    /// <summary>
    /// Works like the multipart version but skips 8 bytes per part, for the start-index and
    /// descriptor tables.
    /// </summary>
    private static Envelope GetEnvelopeFromMultipatchBuffer(byte[] buffer,
                                                            ArcGIS.Core.Geometry.SpatialReference sr)
    {
      Coordinate minCoord;
      Coordinate maxCoord;
      GetEnvelopeXYCoordsFromBuffer(buffer, out minCoord, out maxCoord);

      // multipatches always have a Z extent; get it
      int offset = 36;
      int partCount = ByteBuffer.ReadInt32(buffer, offset);
      offset += sizeof(int);
      int pointCount = ByteBuffer.ReadInt32(buffer, offset);
      offset += sizeof(int);
      offset += (partCount * 8) + (pointCount * 16); // skip to the attributes

      GetAttributesMinMax(buffer, offset, pointCount, ref minCoord, ref maxCoord);

      return new Envelope(minCoord, maxCoord, sr,
                          minCoord._hasz, minCoord._hasm, minCoord._hasId);
    }
  
    /// <summary>
    /// Unions the extents of the bag's members. Each length-prefixed member from byte 12 is
    /// range-checked, copied to its own array and built as its geometry type; member types with no
    /// case are skipped. The builder's Z, M and ID flags come from the bag's attribute word.
    /// </summary>
    private static Envelope GetEnvelopeFromGeometryBagBuffer(byte[] buffer, 
                                                             ArcGIS.Core.Geometry.SpatialReference sr,
                                                             bool knownSimple)
    {
      GeometryType geomType = GetGeometryType(buffer, 0x00000000);
      if (geomType != GeometryType.GeometryBag)
      {
        throw new ArgumentException(RES.GeometryWrongType);
      }

      EnvelopeBuilderEx builder = new EnvelopeBuilderEx(sr);
      builder.HasZ = GetIsZAware(buffer);
      builder.HasM = GetIsMAware(buffer);
      builder.HasID = GetIsIDAware(buffer);

      int countOfParts = GetCountOfParts(buffer);
      if (countOfParts == 0)
      {
        return builder.ToGeometry() as Envelope;
      }

      int partOffset = zOffsetKey;
      for (int i = 0; i < countOfParts; i++)
      {
        int partBufferSize = ByteBuffer.ReadInt32(buffer, partOffset);
        partOffset += 4;

        CheckBufferRange(buffer, partOffset, partBufferSize);
        var partBuffer = new byte[partBufferSize];
        Buffer.BlockCopy(buffer, partOffset, partBuffer, 0, partBufferSize);

        G.Geometry partGeom = null;
        geomType = GetGeometryType(partBuffer, 0);
        switch (geomType)
        {
          case GeometryType.Point:
            partGeom = new MapPoint(partBuffer, sr);
            break;
          case GeometryType.Multipoint:
            partGeom = new Multipoint(partBuffer, sr, knownSimple);
            break;
          case GeometryType.Polyline:
            partGeom = new Polyline(partBuffer, sr, knownSimple);
            break;
          case GeometryType.Polygon:
            partGeom = new Polygon(partBuffer, sr, knownSimple);
            break;
          case GeometryType.Envelope:
            partGeom = new Envelope(partBuffer, sr);
            break;
          case GeometryType.Multipatch:
            partGeom = new Multipatch(partBuffer, sr, knownSimple);
            break;
          default: break;
        }
        if (partGeom != null)
        {
          builder.Union(partGeom.Extent);
        }

        partOffset += partBufferSize;
      }
      return builder.ToGeometry() as Envelope;
    }

    /// <summary>
    /// The Z block starts after the 4-byte count at offset 36 and 16 bytes per point.
    /// </summary>
    private static Envelope GetEnvelopeFromMultipointBuffer(byte[] buffer, 
                                                            ArcGIS.Core.Geometry.SpatialReference sr)
    {
      Coordinate minCoord;
      Coordinate maxCoord;
      GetEnvelopeXYCoordsFromBuffer(buffer, out minCoord, out maxCoord);

      int offset = 36;
      int countOfPoints = ByteBuffer.ReadInt32(buffer, offset);
      offset += sizeof(int);
      offset += countOfPoints * idOffsetKey;

      GetAttributesMinMax(buffer, offset, countOfPoints, ref minCoord, ref maxCoord);
      return new Envelope(minCoord, maxCoord, sr,
                          minCoord._hasz, minCoord._hasm, minCoord._hasId);
    }

    /// <summary>
    /// Reads xmin, ymin, xmax and ymax from bytes 4 to 35. Values below -1e38 become NaN, so an
    /// empty geometry's extent reads as NaN.
    /// </summary>
    private static void GetEnvelopeXYCoordsFromBuffer(    byte[] buffer,
                                                          out Coordinate minCoord, 
                                                          out Coordinate maxCoord)
    {
      if (buffer.Length < 36)
      {
        throw new GeometryInvalidBufferSizeException();
      }

      minCoord = Coordinate.CreateDefault();
      maxCoord = Coordinate.CreateDefault();

      int offset = 4;
      minCoord.X = TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, offset));
      offset += sizeof(double);
      minCoord.Y = TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, offset));
      offset += sizeof(double);
      maxCoord.X = TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, offset));
      offset += sizeof(double);
      maxCoord.Y = TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, offset));
      offset += sizeof(double);
    }

    /// <summary>
    /// A point's envelope has equal min and max at the point, with the point buffer's attribute
    /// flags.
    /// </summary>
    private static Envelope GetEnvelopeFromPointBuffer(byte[] buffer, 
                                                       ArcGIS.Core.Geometry.SpatialReference sr)
    {
      bool hasz;
      bool hasm;
      bool hasId;
      Coordinate coord = GetCoordinateFromPointBuffer(buffer, buffer.Length,
        out hasz, out hasm, out hasId);
      return new Envelope(coord, coord, sr, hasz, hasm, hasId);
    }
  #endregion

    #region buffers to geometries
    /// <summary>
    /// Point layout: the type, X, Y, then Z, M and ID in that order when flagged. When X or Y is
    /// NaN the point is empty and the stored attributes are not read; the defaults Z 0, M NaN and
    /// ID 0 are returned with the awareness flags still set. Each attribute read first checks that
    /// bufferSize covers it.
    /// </summary>
    internal static Coordinate GetCoordinateFromPointBuffer(byte[] buffer, long bufferSize,
                                                                      out bool hasz, 
                                                                      out bool hasm, 
                                                                      out bool hasId )
    {
      if (GetGeometryType(buffer, 0x00000000) != GeometryType.Point)
      {
        throw new ArgumentException(RES.GeometryWrongType);
      }

      if (bufferSize < 20) // shapetype + two doubles for xy = 20 bytes
      {
        throw new GeometryInvalidBufferSizeException();
      }

      int offset = 4;
      double x = TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, offset));
      offset += sizeof(double);
      double y = TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, offset));
      offset += sizeof(double);

      int isEmpty;
      if (!double.IsNaN(x) && !double.IsNaN(y))
      {
        isEmpty = 0;
      }
      else
      {
        isEmpty = 1;
      }

      hasz = GetIsZAware(buffer);
      hasm = GetIsMAware(buffer);
      hasId = GetIsIDAware(buffer);

      double znan = 0.0;    // default values
      double mnan = double.NaN;
      int idnan = 0;

      // Look for the z/m/id values in the buffer
      if (isEmpty == 0)
      {
        if (hasz)
        {
          if (bufferSize < offset + 8)
          {
            throw new GeometryInvalidBufferSizeException();
          }
          znan = TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, offset));
          offset += sizeof(double);
        }

        if (hasm)
        {
          if (bufferSize < offset + 8)
          {
            throw new GeometryInvalidBufferSizeException();
          }
          mnan = TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, offset));
          offset += sizeof(double);
        }

        if (hasId)
        {
          if (bufferSize < offset + 4)
          {
            throw new GeometryInvalidBufferSizeException();
          }
          idnan = ByteBuffer.ReadInt32(buffer, offset);
          offset += sizeof(int);
        }
      }
      return new Coordinate(x, y, znan, mnan, idnan, hasz, hasm, hasId);
    }

    /// <summary>
    /// Follows a two-call pattern: it returns the required size and writes only when buffer is
    /// non-null and large enough, so a caller can pass null first to learn the size. A null point
    /// sets buffer to null and returns 0. Type 0x34 gets the Z, M and ID flag bits added. With
    /// writeTrueNaNs false, NaN coordinates are stored as double.MinValue, which TranslateFromAVNaN
    /// reads back as NaN.
    /// </summary>
    internal static long ConvertMapPointToBuffer(MapPoint point, ref byte[] buffer, bool writeTrueNaNs = true)
    {
      if (point == null)
      {
        buffer = null;
        return 0;
      }
      long bufferSize = GetMapPointBufferSize(point);
      if (buffer == null || buffer.Length < bufferSize)
      {
        return bufferSize;
      }

      bool hasZ = point.HasZ;
      bool hasM = point.HasM;
      bool hasID = point.HasID;
      bool translateNaNs = !writeTrueNaNs;

      uint shapeType = 0x34;
      if (hasZ)
      {
        shapeType += 0x80000000;
      }
      if (hasM)
      {
        shapeType += 0x40000000;
      }
      if (hasID)
      {
        shapeType += 0x10000000;
      }

      ByteBuffer.WriteInt32(buffer, 0, (int)shapeType);
      ByteBuffer.WriteDouble(buffer, 4, TranslateToAVNaN(point.X, translateNaNs));
      ByteBuffer.WriteDouble(buffer, 12, TranslateToAVNaN(point.Y, translateNaNs));

      int offset = 20;
      if (hasZ)
      {
        ByteBuffer.WriteDouble(buffer, offset, TranslateToAVNaN(point.Z, translateNaNs));
        offset += sizeof(double);
      }
      if (hasM)
      {
        ByteBuffer.WriteDouble(buffer, offset, TranslateToAVNaN(point.M, translateNaNs));
        offset += sizeof(double);
      }
      if (hasID)
      {
        ByteBuffer.WriteInt32(buffer, offset, point.ID);
        offset += sizeof(int);
      }

      return bufferSize;
    }

    /// <summary>
    /// Allocates the exact size, so the inner call passes its size check and writes.
    /// </summary>
    internal static byte[] ConvertMapPointToBuffer(MapPoint point, bool writeTrueNaNs = true)
    {
      if (point == null)
      {
        return null;
      }
      long bufferSize = GetMapPointBufferSize(point);
      byte[] buffer = new byte[bufferSize];
      ConvertMapPointToBuffer(point, ref buffer, writeTrueNaNs);
      return buffer;
    }

    /// <summary>
    /// 20 bytes, plus 8 for Z, 8 for M and 4 for ID; a point with Z, M and ID takes 40.
    /// </summary>
    private static long GetMapPointBufferSize(MapPoint point)
    {
      bool hasZ = point.HasZ;
      bool hasM = point.HasM;
      bool hasID = point.HasID;

      long result = sizeof(int) + sizeof(double) * 2; // empty
      if (hasZ)
      {
        result += sizeof(double);
      }
      if (hasM)
      {
        result += sizeof(double);
      }
      if (hasID)
      {
        result += sizeof(int);
      }
      return result;
    }

    /// <summary>
    /// Reads all XY pairs after checking that the point array lies within the buffer; the size
    /// product is computed as a long.
    /// </summary>
    internal static ICollection<Coordinate2D> GetCoordinate2DCollection(byte[] buffer)
    {
      int pointCount = GetCountOfPoints(buffer);
      CheckBufferRange(buffer, GetPointsOffset(buffer), (long)pointCount * 16);
      ICollection<Coordinate2D> coordinates = new List<Coordinate2D>(pointCount);
      GetCoordinate2DCollection( 0, pointCount,
                                 buffer, ref coordinates );
      return coordinates;
    }

    /// <summary>
    /// Reads pointCount XY pairs into a cleared collection, starting at vertex startIndex, and
    /// turns values below -1e38 into NaN.
    /// </summary>
    internal static void GetCoordinate2DCollection(int startIndex, int pointCount, 
                                                          byte[] buffer, 
                                                          ref ICollection<Coordinate2D> coordinates)
    {
      CheckGetCoordinateCollectionArgs<Coordinate2D>(startIndex, pointCount, buffer, ref coordinates);

      int offset = GetPointsOffset(buffer) + startIndex * idOffsetKey;

      coordinates.Clear();
      for (int i = 0; i < pointCount; i++)
      {
        double x = TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, offset));
        offset += sizeof(double);
        double y = TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, offset));
        offset += sizeof(double);

        coordinates.Add(new Coordinate2D(x, y));
      }
    }
    /// <summary>
    /// Like the 2D version, but also reads Z when the buffer is Z-aware.
    /// </summary>
    internal static ICollection<Coordinate3D> GetCoordinate3DCollection(byte[] buffer)
    {
      int pointCount = GetCountOfPoints(buffer);
      CheckBufferRange(buffer, GetPointsOffset(buffer), (long)pointCount * 16);
      ICollection<Coordinate3D> coordinates = new List<Coordinate3D>(pointCount);
      GetCoordinate3DCollection( 0, pointCount,
                                 buffer, ref coordinates );
      return coordinates;
    }

    internal static void GetCoordinate3DCollection(int startIndex, int pointCount, byte[] buffer, ref ICollection<Coordinate3D> coordinates)
    {
      CheckGetCoordinateCollectionArgs<Coordinate3D>(startIndex, pointCount, buffer, ref coordinates);

      int datumOffset = GetPointsOffset(buffer);
      int countOfPoints = GetCountOfPoints(buffer);
      bool isZAware = GetIsZAware(buffer);

      // The Z values start after the XY pairs and the 16-byte Z min/max. Without Z this offset is
      // never read, and Z is 0.
      int zMinOffset = datumOffset;
      if (isZAware)
      {
        zMinOffset += idOffsetKey * countOfPoints + idOffsetKey;
      }

      datumOffset += startIndex * idOffsetKey;
      zMinOffset += startIndex * 8;

      coordinates.Clear();
      for (int i = 0; i < pointCount; i++)
      {
        double x = TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, datumOffset));
        datumOffset += sizeof(double);
        double y = TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, datumOffset));
        datumOffset += sizeof(double);

        double z = 0;
        if (isZAware)
        {
          z = TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, zMinOffset));
          zMinOffset += sizeof(double);
        }

        coordinates.Add(new Coordinate3D(x, y, z));
      }
    }

    /// <summary>
    /// Moves each attribute start forward by startIndex elements. The offsets of absent attributes
    /// become -1 plus that shift, but they are never read, because the awareness flags gate every
    /// read.
    /// </summary>
    internal static void GetMapPointCollection(int startIndex, int pointCount, byte[] buffer, 
                                                      ref ICollection<MapPoint> points)
    {
      CheckGetCoordinateCollectionArgs<MapPoint>(startIndex, pointCount, buffer, ref points);

      int pointsOffset = GetPointsOffset(buffer);
      int countOfPoints = GetCountOfPoints(buffer);
      int zMinOffset, mMinOffset, idOffset;
      GetAttributeOffsets(buffer, out zMinOffset, out mMinOffset, out idOffset);

      pointsOffset += startIndex * idOffsetKey;
      zMinOffset += startIndex * 8;
      mMinOffset += startIndex * 8;
      idOffset += startIndex * 4;

      GetMapPointCollection(buffer, null, ref points, pointCount, pointsOffset, zMinOffset, mMinOffset, idOffset);
    }

    /// <summary>
    /// Returns an empty list and 0 for a buffer with no points; otherwise it reads every point with
    /// the given spatial reference.
    /// </summary>
    internal static int PopulateMapPointCollection(byte[] buffer, ArcGIS.Core.Geometry.SpatialReference sr, 
                                                      out ICollection<MapPoint> points)
    {
      int pointCount = GetCountOfPoints(buffer);
      CheckBufferRange(buffer, GetPointsOffset(buffer), (long)pointCount * 16);
      ICollection<MapPoint> innerPoints = new List<MapPoint>(pointCount);
      points = innerPoints;

      if (pointCount == 0)
      {
        return 0;
      }

      int pointsOffset = GetPointsOffset(buffer);
      int zMinOffset, mMinOffset, idOffset;
      GetAttributeOffsets(buffer, out zMinOffset, out mMinOffset, out idOffset);

      GetMapPointCollection(buffer, sr, ref innerPoints, pointCount, pointsOffset, zMinOffset, mMinOffset, idOffset);

      return pointCount;
    }

    /// <summary>
    /// Builds one ReadOnlySegmentCollection per non-empty part, by calling GetSegments with a null
    /// segment list, and returns how many there are. The list capacity is the stored part count,
    /// empty parts included.
    /// </summary>
    internal static int PopulatePartCollection(byte[] buffer, ArcGIS.Core.Geometry.SpatialReference sr, 
                                                      out List<ReadOnlySegmentCollection> parts)
    {
      GeometryType geometryType = GetGeometryType(buffer, 0x00000000);
      if (geometryType != GeometryType.Polygon && geometryType != GeometryType.Polyline)
      {
        throw new ArgumentException(RES.GeometryWrongType);
      }
      int partCount = GetCountOfParts(buffer);
      parts = new List<ReadOnlySegmentCollection>(partCount);
      ICollection<Segment> segments = null;
      return GetSegments(buffer, sr, ref segments, ref parts);
    }

    /// <summary>
    /// Appends the segments of part partNum, one for each pair of consecutive vertices between the
    /// part's start and end indices. While curves remain, the next record's point index is compared
    /// with the segment's start vertex. On a match the record becomes a curve and curvesOffset
    /// moves past it; otherwise a line is made. forceClose adds a line from the last vertex back to
    /// the first.
    /// </summary>
    internal static void PopulatePart(    byte[] buffer, int partNum,
                                          int numCurves, int curvesOffset,
                                          bool forceClose, 
                                          ArcGIS.Core.Geometry.SpatialReference sr, 
                                          ref List<Segment> segments)
    {
      // Get various offsets
      int partsStartOffset = 44;
      int startPointIndex = ByteBuffer.ReadInt32(buffer, partsStartOffset + partNum * 4);
      int numParts = GetCountOfParts(buffer);
      int endPointIndex = GetCountOfPoints(buffer);
      if (partNum + 1 < numParts)
      {
        endPointIndex = ByteBuffer.ReadInt32(buffer, partsStartOffset + (partNum + 1) * 4);
      }

      if (segments == null)
      {
        segments = new List<Segment>(endPointIndex - startPointIndex);
      }

      int numCurvesParsed = 0;
      bool hasCurves = numCurves > 0;
      // create the segments
      for (int i = startPointIndex + 1; i < endPointIndex; i++)
      {
        Segment curSegment = null;
        MapPoint startPoint = CreateMapPoint(buffer, i - 1);
        MapPoint endPoint = CreateMapPoint(buffer, i);
        if (hasCurves && numCurvesParsed != numCurves)
        {
          // Records are consumed in order, so within the part they must be sorted by point index.
          int buffCurveStart = ByteBuffer.ReadInt32(buffer, curvesOffset);
          if( ( i - 1 ) == buffCurveStart )
          {
            curvesOffset += 4;
            // curvesOffset now points at the record's type word, and the value returned is the
            // size of the type plus its data.
            int bufferOffset = CreateCurveSegmentFromBuffer(buffer, curvesOffset, startPoint, endPoint, sr, out curSegment);
            curvesOffset += bufferOffset;
            ++numCurvesParsed;
          }
          else
          {
            curSegment = new LineSegment(startPoint, endPoint, sr, false);
          }
        }
        else
        {
          curSegment = new LineSegment(startPoint, endPoint, sr, false);
        }
        segments.Add(curSegment);
      }

      // add force close segment if we need it
      if (forceClose)
      {
        MapPoint start = CreateMapPoint(buffer, endPointIndex - 1);
        MapPoint end = CreateMapPoint(buffer, startPointIndex);
        Segment curSegment = new LineSegment(start, end, sr, false);
        segments.Add(curSegment);
      }
    }

    /// <summary>
    /// The capacity, points minus parts, equals the segment count when every part is non-empty and
    /// already closed in storage.
    /// </summary>
    internal static void GetAllSegments(byte[] buffer, ArcGIS.Core.Geometry.SpatialReference sr, ref ICollection<Segment> segments)
    {
      GeometryType geometryType = GetGeometryType(buffer, 0x00000000);
      if (geometryType != GeometryType.Polygon && geometryType != GeometryType.Polyline)
      {
        throw new ArgumentException(RES.GeometryWrongType);
      }

      if (segments != null)
      {
        segments.Clear();
      }
      else
      {
        segments = new List<Segment>(GetCountOfPoints(buffer) - GetCountOfParts(buffer));
      }

      // A non-null segments list makes GetSegments fill it instead of building part collections.
      List<ReadOnlySegmentCollection> foo = null;
      GetSegments(buffer, sr, ref segments, ref foo);
    }

    /// <summary>
    /// Builds one geometry per bag member, reading the length-prefixed members from byte 12 as
    /// GetEnvelopeFromGeometryBagBuffer does. Member types without a case are left out of the
    /// result.
    /// </summary>
    internal static List<G.Geometry> GetGeometryBagGeometries(byte[] buffer, ArcGIS.Core.Geometry.SpatialReference sr,
                                                                   bool knownSimple)
    {
      GeometryType geomType = GetGeometryType(buffer, 0);
      if (geomType != GeometryType.GeometryBag)
      {
        throw new ArgumentException(RES.GeometryWrongType);
      }
      int countOfParts = GetCountOfParts(buffer);
      List<G.Geometry> result = new List<G.Geometry>(countOfParts);
      if (countOfParts == 0)
      {
        return result;
      }

      int partOffset = zOffsetKey;
      for (int i = 0; i < countOfParts; i++)
      {
        int partBufferSize = ByteBuffer.ReadInt32(buffer, partOffset);
        partOffset += 4;

        CheckBufferRange(buffer, partOffset, partBufferSize);
        byte[] partBuffer = new byte[partBufferSize];
        Buffer.BlockCopy(buffer, partOffset, partBuffer, 0, partBufferSize);

        geomType = GetGeometryType(partBuffer, 0);
        switch (geomType)
        {
          case GeometryType.Point:
            result.Add(new MapPoint(partBuffer, sr));
            break;
          case GeometryType.Multipoint:
            result.Add(new Multipoint(partBuffer, sr, knownSimple));
            break;
          case GeometryType.Polyline:
            result.Add(new Polyline(partBuffer, sr, knownSimple));
            break;
          case GeometryType.Polygon:
            result.Add(new Polygon(partBuffer, sr, knownSimple));
            break;
          case GeometryType.Envelope:
            result.Add(new Envelope(partBuffer, sr));
            break;
          case GeometryType.Multipatch:
            result.Add(new Multipatch(partBuffer, sr, knownSimple));
            break;
          default: break;
        }
        partOffset += partBufferSize;
      }
      return result;
    }

    /// <summary>
    /// Fills the requested attribute lists. A list is read from the buffer when that attribute is
    /// stored there. A requested attribute that is not stored goes to Utilities.UpdateAttributeList
    /// with a default of 0.0 for Z, NaN for M and 0 for ID. The reads here use BitConverter and
    /// skip the below -1e38 NaN translation.
    /// </summary>
    internal static void GetAttributeLists( byte[] buffer,
                                            bool hasZ, bool hasM, bool hasID,
                                            ref List<double> zs, ref List<double> ms, ref List<int> ids)
    {
      if (!(hasZ || hasM || hasID))
      {
        return;
      }

      int zOffset, mOffset, idOffset;
      GetAttributeOffsets(buffer, out zOffset, out mOffset, out idOffset);

      int pointCount = GetCountOfPoints(buffer);

      if (hasZ)
      {
        if (GetIsZAware(buffer))
        {
          zs = Enumerable.Range(0, pointCount).Select(x => BitConverter.ToDouble(buffer, zOffset + x * 8)).ToList();
        }
        else
        {
          Utilities.UpdateAttributeList(ref zs, hasZ, pointCount, 0.0);
        }
      }

      if (hasM)
      {
        if (GetIsMAware(buffer))
        {
          ms = Enumerable.Range(0, pointCount).Select(x => BitConverter.ToDouble(buffer, mOffset + x * 8)).ToList();
        }
        else
        {
          Utilities.UpdateAttributeList(ref ms, hasM, pointCount, double.NaN);
        }
      }

      if (hasID)
      {
        if (GetIsIDAware(buffer))
        {
          ids = Enumerable.Range(0, pointCount).Select(x => BitConverter.ToInt32(buffer, idOffset + x * 4)).ToList();
        }
        else
        {
          Utilities.UpdateAttributeList(ref ids, hasID, pointCount, 0);
        }
      }
    }

    /// <summary>
    /// With translate set, NaN becomes double.MinValue so that the stored value is a finite number;
    /// otherwise the value passes through unchanged.
    /// </summary>
    internal static double TranslateToAVNaN(double n, bool translate)
    {
      if (translate && double.IsNaN(n))
      {
        return double.MinValue; // below the -1e38 threshold that is read back as NaN
      }
      return n;
    }

    /// <summary>
    /// Example: -1e39 and double.MinValue both give NaN, while -1e37 is returned as is.
    /// </summary>
    internal static double TranslateFromAVNaN(double n)
    {
      if (n < -1e38)
      {
        return double.NaN;
      }
      return n;
    }

    /// <summary>
    /// A min that ignores NaN: a NaN operand is dropped, so a NaN seed is replaced by the first
    /// real value, and two NaNs give NaN. Example: (NaN, 3) gives 3 and (2, 3) gives 2.
    /// </summary>
    private static double GetNonNanMin(double n, double m)
    {
      if (double.IsNaN(n))
      {
        return m;
      }
      if (double.IsNaN(m))
      {
        return n;
      }
      return Math.Min(n, m);
    }

    /// <summary>
    /// The max counterpart; for example, (NaN, 3) gives 3 and (2, 3) gives 3.
    /// </summary>
    private static double GetNonNanMax(double n, double m)
    {
      if (double.IsNaN(n))
      {
        return m;
      }
      if (double.IsNaN(m))
      {
        return n;
      }
      return Math.Max(n, m);
    }

    /// <summary>
    /// Builds a curved segment from the record data at curvesOffset, which points at the type word,
    /// and returns the bytes consumed. A bezier takes 36 (type and two control points), a circular
    /// or degenerate arc 24, and a general arc 48. Arc data is copied, type included, into a
    /// separate array that is handed to EllipticArcSegment. Other types throw.
    /// </summary>
    private static int CreateCurveSegmentFromBuffer(    byte[] buffer, int curvesOffset,
                                                        MapPoint start, MapPoint end, 
                                                        ArcGIS.Core.Geometry.SpatialReference sr, 
                                                        out Segment segment)
    {
      segment = null;
      int offset = 0;
      int curveType = ByteBuffer.ReadInt32(buffer, curvesOffset);
      if (curveType == 4)
      {
        double x1 = TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, curvesOffset + 4));
        double y1 = TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, curvesOffset + 12));
        double x2 = TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, curvesOffset + 20));
        double y2 = TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, curvesOffset + 28));
        Coordinate2D c1 = new Coordinate2D(x1, y1);
        Coordinate2D c2 = new Coordinate2D(x2, y2);
        segment = new CubicBezierSegment(start, c1, c2, end, sr);
        offset = 4 + 4 * 8; // type + 4 doubles
      }
      else if (curveType == 1) // degenerate and circular ellipses
      {
        offset = 4 + 2 * 8 + 4; // type, 2 doubles and 1 int
        byte[] curveBuffer = new byte[offset];
        Buffer.BlockCopy(buffer, curvesOffset, curveBuffer, 0, offset);
        segment = new EllipticArcSegment(start, end, sr, curveBuffer, true);
      }
      else if (curveType == 5) // General elliptic arc
      {
        offset = 4 + 5 * 8 + 4; // type, 5 doubles and 1 int
        byte[] curveBuffer = new byte[offset];
        Buffer.BlockCopy(buffer, curvesOffset, curveBuffer, 0, offset);
        segment = new EllipticArcSegment(start, end, sr, curveBuffer, false);
      }
      else
      {
        throw new EX(unchecked((int)0x8004020A), null);
      }
      return offset;
    }

    /// <summary>
    /// Writes one vertex at the current XY, Z, M and ID cursors, advances each cursor and widens
    /// minMaxValues. X, Y, Z and M go through GetNonNanMin and GetNonNanMax, so NaN values leave
    /// the extent unchanged.
    /// </summary>
    private static void WritePointToBuffer(
                            MapPoint point, byte[] buffer,
                            AttributeFlags attributes,
                            Dictionary<int, int> offsets,
                            Dictionary<int, double> minMaxValues)
    {
      double x = (double)point.X;
      double y = (double)point.Y;
      // update the min and max x's and y's
      minMaxValues[xMinKey] = GetNonNanMin(minMaxValues[xMinKey], x);
      minMaxValues[xMaxKey] = GetNonNanMax(minMaxValues[xMaxKey], x);
      minMaxValues[yMinKey] = GetNonNanMin(minMaxValues[yMinKey], y);
      minMaxValues[yMaxKey] = GetNonNanMax(minMaxValues[yMaxKey], y);

      int currentOffset = offsets[pointsOffsetKey];
      ByteBuffer.WriteDouble(buffer, currentOffset, x);
      currentOffset += 8;
      ByteBuffer.WriteDouble(buffer, currentOffset, y);
      currentOffset += 8;
      offsets[pointsOffsetKey] = currentOffset;
      if ((attributes & AttributeFlags.HasZ) != 0)
      {
        double z = (double)point.Z;
        minMaxValues[zMinKey] = GetNonNanMin(minMaxValues[zMinKey], z);
        minMaxValues[zMaxKey] = GetNonNanMax(minMaxValues[zMaxKey], z);
        ByteBuffer.WriteDouble(buffer, offsets[zOffsetKey], z);
        offsets[zOffsetKey] += 8;
      }
      if ((attributes & AttributeFlags.HasM) != 0)
      {
        double m = (double)point.M;
        minMaxValues[mMinKey] = GetNonNanMin(minMaxValues[mMinKey], m);
        minMaxValues[mMaxKey] = GetNonNanMax(minMaxValues[mMaxKey], m);
        ByteBuffer.WriteDouble(buffer, offsets[mOffsetKey], m);
        offsets[mOffsetKey] += 8;
      }
      if ((attributes & AttributeFlags.HasID) != 0)
      {
        int id = point.ID;
        ByteBuffer.WriteInt32(buffer, offsets[idOffsetKey], id);
        offsets[idOffsetKey] += 4;
      }
    }

    /// <summary>
    /// Reads pointCount points from the given start offsets. Each attribute is read only when the
    /// buffer holds it; missing ones default to Z 0, M NaN and ID 0.
    /// </summary>
    private static void GetMapPointCollection(byte[] buffer, ArcGIS.Core.Geometry.SpatialReference sr, 
                                                     ref ICollection<MapPoint> points, int pointCount, 
                                                     int pointsOffset, int zOffset, int mOffset, int idOffset)
    {
      points.Clear();
      bool isZAware = GetIsZAware(buffer);
      bool isMAware = GetIsMAware(buffer);
      bool isIDAware = GetIsIDAware(buffer);

      for (int count = 0; count < pointCount; count++)
      {
        double x = TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, pointsOffset));
        pointsOffset += (int)sizeof(double);
        double y = TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, pointsOffset));
        pointsOffset += (int)sizeof(double);

        double z = 0.0;
        if (isZAware)
        {
          z = TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, zOffset));
          zOffset += (int)sizeof(double);
        }

        double m = double.NaN;
        if (isMAware)
        {
          m = TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, mOffset));
          mOffset += (int)sizeof(double);
        }

        int id = 0;
        if (isIDAware)
        {
          id = ByteBuffer.ReadInt32(buffer, idOffset);
          idOffset += sizeof(int);
        }
        MapPoint point = new MapPoint(new Coordinate(x, y, z, m, id, isZAware, isMAware, isIDAware), sr);
        points.Add(point);
      }
    }

    /// <summary>
    /// Checks the arguments of the coordinate-collection readers. A null collection or a negative
    /// count throws, and zero points skips the range check. Otherwise startIndex + pointCount must
    /// not exceed the buffer's point count; for example, 10 points with start 8 and count 3 throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    private static void CheckGetCoordinateCollectionArgs<T>(int startIndex, int pointCount, byte[] buffer, ref ICollection<T> coordinates )
    {
      if( coordinates == null )
      {
        throw new ArgumentNullException( string.Format( RES.RequiredParameterIsNull, "coordinates" ) );
      }
      if( pointCount < 0 )
      {
        throw new ArgumentException();
      }
      if( pointCount == 0 )
      {
        return;
      }
      int numPoints = GetCountOfPoints( buffer );
      if( startIndex + pointCount > numPoints )
      {
        throw new ArgumentOutOfRangeException();
      }
    }

    /// <summary>
    /// Throws unless [offset, offset + count) lies inside the buffer. Comparing count with Length -
    /// offset avoids computing offset + count. count is a long so that callers can pass products
    /// such as pointCount * 16.
    /// </summary>
    private static void CheckBufferRange(byte[] buffer, int offset, long count)
    {
      if (offset < 0 || count < 0 || offset > buffer.Length || count > buffer.Length - offset)
      {
        throw new GeometryInvalidBufferSizeException();
      }
    }

    /// <summary>
    /// Descriptors follow the part start table at 44 + 4 × parts, one word per patch.
    /// </summary>
    private static int GetPatchDescriptor(byte[] buffer, int patchIndex)
    {
      int numParts = GetCountOfParts(buffer);
      int offset = 44 + 4 * numParts;
      offset += 4 * patchIndex;
      int desc = ByteBuffer.ReadInt32(buffer, offset);
      return desc;
    }

    /// <summary>
    /// Relabels Ring patches that do not belong to a run begun by a FirstRing: the low 4 bits of
    /// such a descriptor become 4, and the other bits are kept. A run continues through Ring
    /// patches and ends at any other patch type. The buffer is copied only at the first change, so
    /// the input is returned as is when nothing needs changing. Example: types [Ring, FirstRing,
    /// Ring] change only the first.
    /// </summary>
    internal static byte[] FixPartDescriptors(byte[] buffer)
    {
      int countOfParts = GetCountOfParts(buffer);
      int partDescriptorOffset = 44 + 4 * countOfParts;
      byte[] result = null;
      bool sawFirstRing = false;
      for (int i = 0; i < countOfParts; i++)
      {
        esriPatchType patchType = ShapeBufferHelper.GetPatchType(buffer, i);
        if (patchType == esriPatchType.FirstRing)
        {
          sawFirstRing = true;
          continue;
        }
        else if (patchType == esriPatchType.Ring)
        {
          if (sawFirstRing)
          {
            continue;
          }
          if (result == null)
          {
            int size = buffer.Length;
            result = new byte[size];
            Buffer.BlockCopy(buffer, 0x00000000, result, 0x00000000, size);
          }
          int offset = partDescriptorOffset + 4 * i;
          int desc = ByteBuffer.ReadInt32(buffer, offset);
          desc = (desc & unchecked((int)0xfffffff0)) | 0x4;
          ByteBuffer.WriteInt32(result, offset, desc);
        }
        else // non-Ring patch, so reset the 'saw first ring' flag
        {
          sawFirstRing = false;
        }
      }

      if (result == null)
      {
        result = buffer;
      }
      return result;
    }

    /// <summary>
    /// Reads the vertex at index with all its stored attributes, working out the section offsets
    /// again on each call, and returns a MapPoint with no spatial reference.
    /// </summary>
    private static MapPoint CreateMapPoint(byte[] buffer, int index)
    {
      bool hasZ = GetIsZAware(buffer);
      bool hasM = GetIsMAware(buffer);
      bool hasID = GetIsIDAware(buffer);
      int zOffset, mOffset, idOffset;
      GetAttributeOffsets(buffer, out zOffset, out mOffset, out idOffset);
      int pointsOffset = GetPointsOffset(buffer);

      pointsOffset += index * idOffsetKey;
      double x = TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, pointsOffset));
      pointsOffset += sizeof(double);
      double y = TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, pointsOffset));
      double z = 0;
      if (hasZ)
      {
        zOffset += index * 8;
        z = TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, zOffset));
      }
      double m = double.NaN;
      if (hasM)
      {
        mOffset += (index * 8); // sizeof(double) == 8
        m = TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, mOffset));
      }
      int id = 0;
      if (hasID)
      {
        idOffset += index * 4;
        id = ByteBuffer.ReadInt32(buffer, idOffset);
      }
      return new MapPoint(new Coordinate(x, y, z, m, id, hasZ, hasM, hasID), (ArcGIS.Core.Geometry.SpatialReference)null);
    }

    /// <summary>
    /// Tells whether a polygon part's first vertex (partStart) equals its last (partEnd) exactly in
    /// X and Y, and in Z and M when present, with NaN matching NaN. Other types count as closed, so
    /// no closing segment is ever added to them.
    /// </summary>
    private static bool IsRingClosed(byte[] buffer, int partStart, int partEnd)
    {
      if (GetGeometryType(buffer, 0) != GeometryType.Polygon)
      {
        return true;
      }

      bool hasZ = GetIsZAware(buffer);
      bool hasM = GetIsMAware(buffer);
      bool hasId = GetIsIDAware(buffer);

      bool hasCurves = GetHasCurves(buffer);

      int pointsOffset = GetPointsOffset(buffer);
      int zMinOffset, mMinOffset, idOffset;
      GetAttributeOffsets(buffer, out zMinOffset, out mMinOffset, out idOffset);

      double xfirst = TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, pointsOffset + partStart * idOffsetKey));
      double yfirst = TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, pointsOffset + partStart * idOffsetKey + 8));
      double zfirst = 0.0;
      double mfirst = double.NaN;
      int idfirst = 0;
      if (hasZ)
      {
        zfirst = TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, (zMinOffset + partStart * 8)));
      }
      if (hasM)
      {
        mfirst = TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, (mMinOffset + partStart * 8)));
      }
      if (hasId)
      {
        idfirst = ByteBuffer.ReadInt32(buffer, idOffset + partStart * 4);
      }

      double xlast = TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, pointsOffset + partEnd * idOffsetKey));
      double ylast = TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, pointsOffset + partEnd * idOffsetKey + 8));
      double zlast = 0.0;
      double mlast = double.NaN;
      int idlast = 0;
      if (hasZ)
      {
        zlast = TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, (zMinOffset + partEnd * 8)));
      }
      if (hasM)
      {
        mlast = TranslateFromAVNaN(ByteBuffer.ReadDouble(buffer, (mMinOffset + partEnd * 8)));
      }
      if (hasId)
      {
        idlast = ByteBuffer.ReadInt32(buffer, idOffset + partEnd * 4);
      }
      if (xlast == xfirst && ylast == yfirst)
      {
        if (!hasZ || ((double.IsNaN(zlast) && double.IsNaN(zfirst)) || (zlast == zfirst)))
        {
          if (hasM)
          {
            if ((double.IsNaN(mlast) && double.IsNaN(mfirst)) || (mlast == mfirst))
            {
              return true;
            }
          }
          else
          {
            return true;
          }
        }
      }
      return false;
    }

    #region GetSegments
    /// <summary>
    /// Walks the part start table the way GetCountOfNonEmptyParts does and checks it the same way.
    /// For each non-empty part it works out whether a polygon ring needs a closing segment and how
    /// many curve bytes the part owns. With a segments list, it adds the part's segments through
    /// PopulatePart; otherwise it adds a ReadOnlySegmentCollection for the part. curvesOffset moves
    /// forward by each part's curve bytes so that the next part starts at its first record. It
    /// returns the count of non-empty parts.
    /// </summary>
    private static int GetSegments(byte[] buffer,
                                   ArcGIS.Core.Geometry.SpatialReference sr,
                                   ref ICollection<Segment> segments,
                                   ref List<ReadOnlySegmentCollection> parts)
    {
      if (segments == null && parts == null) throw new ArgumentNullException();

      GeometryType geometryType = GetGeometryType(buffer, 0x00000000);
      if (geometryType != GeometryType.Polygon && geometryType != GeometryType.Polyline)
      {
        throw new ArgumentException(RES.GeometryWrongType);
      }

      if (segments != null)
      {
        segments.Clear();
      }
      
      int partCount = GetCountOfParts(buffer);
      if (partCount == 0)
      {
        return 0;
      }
      int pointCount = GetCountOfPoints(buffer);

      int partStartOffset = 44;
      int pointsOffset = GetPointsOffset(buffer);
      int curvesOffset = GetCurvesOffset(buffer);
      // GetCurvesOffset returns -1 when there are no curves, and GetOffsetAfterCurves then returns
      // that -1 unchanged.
      bool hasCurves = curvesOffset > 0;
      int endOfAllCurvesOffset = GetOffsetAfterCurves(buffer, curvesOffset);

      if (hasCurves)
      {
        // Steps past the curve count to the first record.
        curvesOffset += 4;
      }
      
      int prevPartStart = ByteBuffer.ReadInt32(buffer, partStartOffset);
      if (prevPartStart != 0)
      {
        throw new EX(unchecked((int)0x8004020A), null);
      }
      partStartOffset += 4;
      int numValidParts = 0;
      for (int i = 0; i < partCount; i++)
      {
        int partStart = pointCount;
        if ((i + 1) < partCount)
        {
          partStart = ByteBuffer.ReadInt32(buffer, partStartOffset);
          partStartOffset += 4;
        }
        if (partStart < prevPartStart)
        {
          // Current part has a smaller start value then the previous part.
          throw new EX(unchecked((int)0x8004020A), null);
        }
        else if (partStart != prevPartStart)
        {
          bool forceClose = false;
          // If the geometry is a polygon the rings are expected to be closed:
          // if the last node is different than the first one a force close
          // completes the geometry with an additional line
          if (geometryType == GeometryType.Polygon)
          {
            forceClose = !IsRingClosed(buffer, prevPartStart, partStart - 1);
          }

          int numCurves = 0;
          int numCurveBytes = 0;
          if (hasCurves)
          {
            numCurveBytes = GetCurveBytesByPart(buffer, prevPartStart, partStart,
              curvesOffset, endOfAllCurvesOffset, out numCurves);
          }

          if (segments != null)
          {
            List<Segment> innerSegments = segments as List<Segment>;
            PopulatePart(buffer, i, numCurves, curvesOffset, forceClose, sr, ref innerSegments);
          }
          else
          {
            // pointEnd is the part's segment count: vertices minus one, or the vertex count when a
            // closing segment is added. Example: 5 vertices give 4, or 5 when the ring is closed
            // this way.
            int pointEnd = forceClose ? (partStart - prevPartStart) :
              (partStart - prevPartStart - 1);
            parts.Add(new ReadOnlySegmentCollection(buffer, i, numCurves,
                                                    curvesOffset, forceClose,
                                                    pointEnd, sr));
          }
          curvesOffset += numCurveBytes;
          prevPartStart = partStart;
          ++numValidParts;
        }
        // else this part is empty. jump to the next start section and compare the parts
      }
      return numValidParts;
    }

    #endregion

    #region Material parsing helpers

    /// <summary>
    /// Maps the stored texture flags word to a compression type: 2 means none and 3 means JPEG.
    /// Other values throw ArgumentException with an empty message.
    /// </summary>
    private static esriTextureCompressionType FixTextureCompressionType(int tcTypeFromBuffer)
    {
      if (tcTypeFromBuffer == 2)
      {
        return esriTextureCompressionType.CompressionNone;
      }
      if (tcTypeFromBuffer == 3)
      {
        return esriTextureCompressionType.CompressionJPEG;
      }

      throw new ArgumentException("");
    }

    #endregion

    #region GetAttributesMinMax
    /// <summary>
    /// Fills the Z, M and ID bounds of the two coordinates, starting at offset, which must be the
    /// end of the XY pairs. Z and M take the min/max pair that opens each block and then skip its
    /// values. IDs have no stored bounds, so all pointCount values are scanned; for example, IDs
    /// [5, 2, 9] give 2 and 9, and no points give 0 and 0. Each section only checks that offset
    /// lies within the buffer before reading.
    /// </summary>
    private static void GetAttributesMinMax(   byte[] buffer, int offset, int pointCount,
                                               ref Coordinate minCoord, ref Coordinate maxCoord )
    {
      bool hasZ = GetIsZAware(buffer);
	    bool hasM = GetIsMAware(buffer);
      bool hasId = GetIsIDAware(buffer);

	    if(hasZ || hasM || hasId )
	    {
        int bufferSize =  buffer.Length;

        if(hasZ)
        {
           if( bufferSize < offset)
           {
             throw new GeometryInvalidBufferSizeException();
           }
           minCoord.Z = TranslateFromAVNaN( ByteBuffer.ReadDouble( buffer, offset ));
           offset += sizeof( double );
           maxCoord.Z = TranslateFromAVNaN( ByteBuffer.ReadDouble( buffer, offset ));
           offset += sizeof( double );
           offset += (pointCount * sizeof(double));
           minCoord._hasz = true;
           maxCoord._hasz = true;
        }

        if(hasM)
        {
           if( bufferSize < offset)
           {
             throw new GeometryInvalidBufferSizeException();
           }

           minCoord.M = TranslateFromAVNaN( ByteBuffer.ReadDouble( buffer, offset ));
           offset += sizeof( double );
           maxCoord.M = TranslateFromAVNaN( ByteBuffer.ReadDouble( buffer, offset ));
           offset += sizeof( double );
           offset += (pointCount * sizeof(double));
           minCoord._hasm = true;
           maxCoord._hasm = true;
        }

        if(hasId)
        {
          if( bufferSize < offset)
          {
             throw new GeometryInvalidBufferSizeException();
          }
          CheckBufferRange(buffer, offset, (long)pointCount * sizeof(int));
          int[] ids = new int[pointCount];
          Buffer.BlockCopy( buffer, offset, ids, 0, pointCount * sizeof(int) );

          int IDmin = pointCount > 0 ? ids[0] : 0;
          int IDmax = pointCount > 0 ? ids[0] : 0;
	        for(int i = 1; i < pointCount; i++)
	        {
	          int curVal = ids[i];
            if(curVal < IDmin)
              IDmin = curVal;
            else if( curVal > IDmax)
              IDmax = curVal;
          }

          minCoord.ID = IDmin;
          maxCoord.ID = IDmax;
          minCoord._hasId = true;
          maxCoord._hasId = true;
        }  
	    } // end HasZ HasM
    }
		#endregion

    #region Segment to buffer conversions
    /// <summary>
    /// Writes a segment's start vertex the way WritePointToBuffer does. If the buffer has curves
    /// and the segment is curved, it adds a record at the curve cursor: pointIndex, then either
    /// type 4 and both control points for a bezier, or the arc's ShapeBuffer, which starts with its
    /// own type. The segment's 2D envelope is unioned into curvesEnvelopeBuilder so that the header
    /// extent covers the bulge.
    /// </summary>
    private static void WriteSegmentToBuffer(
                            byte[] buffer, Segment segment,
                            AttributeFlags attributes,
                            bool hasCurves,
                            int pointIndex,
                            Dictionary<int, int> offsets,
                            Dictionary<int, double> minMaxValues,
                            EnvelopeBuilderEx curvesEnvelopeBuilder)
    {    
      int currentOffset = offsets[pointsOffsetKey];
      MapPoint startPoint = segment.StartPoint;
      double x = (double)startPoint.X;
      ByteBuffer.WriteDouble(buffer, currentOffset, x);
      currentOffset += (int)sizeof(double);
      minMaxValues[xMinKey] = GetNonNanMin(minMaxValues[xMinKey], x);
      minMaxValues[xMaxKey] = GetNonNanMax(minMaxValues[xMaxKey], x);
      double y = (double)startPoint.Y;
      ByteBuffer.WriteDouble(buffer, currentOffset, y);
      currentOffset += (int)sizeof(double);
      offsets[pointsOffsetKey] = currentOffset;
      minMaxValues[yMinKey] = GetNonNanMin(minMaxValues[yMinKey], y);
      minMaxValues[yMaxKey] = GetNonNanMax(minMaxValues[yMaxKey], y);

      if ((attributes & AttributeFlags.HasZ) != 0)
      {
        double z = (double)startPoint.Z;
        ByteBuffer.WriteDouble(buffer, offsets[zOffsetKey], z);
        offsets[zOffsetKey] += (int)sizeof(double);
        minMaxValues[zMinKey] = GetNonNanMin(minMaxValues[zMinKey], z);
        minMaxValues[zMaxKey] = GetNonNanMax(minMaxValues[zMaxKey], z);
      }
      if ((attributes & AttributeFlags.HasM) != 0)
      {
        double m = (double)startPoint.M;
        ByteBuffer.WriteDouble(buffer, offsets[mOffsetKey], m);
        offsets[mOffsetKey] += (int)sizeof(double);
        minMaxValues[mMinKey] = GetNonNanMin(minMaxValues[mMinKey], m);
        minMaxValues[mMaxKey] = GetNonNanMax(minMaxValues[mMaxKey], m);
      }
      if ((attributes & AttributeFlags.HasID) != 0)
      {
        int id = startPoint.ID;
        ByteBuffer.WriteInt32(buffer, offsets[idOffsetKey], id);
        offsets[idOffsetKey] += (int)sizeof(int);
      }

      // Write out curve data to the curve buffer if we need to.
      if (hasCurves && segment.IsCurve)
      {
        int curCurveOffset = offsets[curvesOffsetKey];
        ByteBuffer.WriteInt32(buffer, curCurveOffset, pointIndex);
        curCurveOffset += 4;

        if (Utilities.IsCubicBezier(segment))
        {
          ByteBuffer.WriteInt32(buffer, curCurveOffset, 4);
          curCurveOffset += 4;
          CubicBezierSegment bezier = segment as CubicBezierSegment;
          Coordinate2D controlPoint = bezier.ControlPoint1;
          ByteBuffer.WriteDouble(buffer, curCurveOffset, controlPoint.X);
          curCurveOffset += 8;
          ByteBuffer.WriteDouble(buffer, curCurveOffset, controlPoint.Y);
          curCurveOffset += 8;
          controlPoint = bezier.ControlPoint2;
          ByteBuffer.WriteDouble(buffer, curCurveOffset, controlPoint.X);
          curCurveOffset += 8;
          ByteBuffer.WriteDouble(buffer, curCurveOffset, controlPoint.Y);
          curCurveOffset += 8;
          curvesEnvelopeBuilder.Union(bezier.Get2DEnvelope());
        }
        else // Ellipse
        {
          EllipticArcSegment ellipse = segment as EllipticArcSegment;
          byte[] curveBuffer = ellipse.ShapeBuffer;
          int curveBufferLength = curveBuffer.Length;
          Buffer.BlockCopy(curveBuffer, 0, buffer, curCurveOffset, curveBufferLength);
          curCurveOffset += curveBufferLength;
          curvesEnvelopeBuilder.Union(ellipse.Get2DEnvelope());
        }
        offsets[curvesOffsetKey] = curCurveOffset;
      }
    }
    #endregion

    #region Write InternalEnvelope to buffer methods 

    /// <summary>
    /// These writers serve CreateMultipointBufferFromBuilderEx; BinaryWriter writes each value in
    /// little-endian order.
    /// </summary>
    private static void WriteCoordinate2Ds(BinaryWriter writer, IEnumerable<Coordinate2D> coordinate2Ds)
    {
      foreach (Coordinate2D coordinate2D in coordinate2Ds)
      {
        writer.Write(coordinate2D.X);
        writer.Write(coordinate2D.Y);
      }
    }

    private static void WriteDoubles(BinaryWriter writer, IEnumerable<double> doubles)
    {
      foreach (double dbl in doubles)
      {
        writer.Write(dbl);
      }
    }

    private static void WriteInts(BinaryWriter writer, IEnumerable<int> ints)
    {
      foreach (int integer in ints)
      {
        writer.Write(integer);
      }
    }

    /// <summary>
    /// Writes only the XY extent; the Z and M min/max are written separately at the start of their
    /// blocks.
    /// </summary>
    private static void WriteEnvelope(BinaryWriter writer, InternalEnvelope envelope)
    {
      writer.Write(envelope.XMin);
      writer.Write(envelope.YMin);
      writer.Write(envelope.XMax);
      writer.Write(envelope.YMax);
    }

    #endregion

    #region CheckZMID to ensure the consistency of attributes

    /// <summary>
    /// Takes the union of the attributes over the points. Each flag turns true once any non-null
    /// point has it, and the scan stops early when all three are found. Null points are skipped,
    /// and an empty sequence leaves all three false.
    /// </summary>
    private static void CheckZMID(IEnumerable<MapPoint> points, out bool hasZ, out bool hasM, out bool hasID)
    {
      hasZ = hasM = hasID = false;
      
      foreach (MapPoint point in points)
      {
        if (point != null)
        {
          if (!hasZ)
          {
            if (point.HasZ)
            {
              hasZ = true;
            }
          }

          if (!hasM)
          {
            if (point.HasM)
            {
              hasM = true;
            }
          }

          if (!hasID)
          {
            if (point.HasID)
            {
              hasID = true;
            }
          }
        }

        if (hasZ && hasM && hasID)
        {
          return;
        }
      }
    }
    #endregion
    #endregion
    	}
}
