/*
 * Serializes a list of 2D coordinates, 3D coordinates or map points into a little-endian shape
 * buffer, either as a multipoint or as a single-part polyline or polygon. A constructor copies the
 * input into one of three lists and records which of Z, M and ID are written. A Create method then
 * sizes the buffer, writes the header and computes the section offsets. It streams each point into
 * the XY, Z, M and ID sections while tracking extents, and finally back-fills the bounding box and
 * the Z and M ranges. A null input yields a null buffer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Core.Internal.Geometry
{
  /// <summary>
  /// Create shape buffers of simple points
  /// </summary>
  class BufferFromPointsHelper
  {
    /// <summary>
    /// Which optional sections are written: the 2D constructor clears all three, the 3D constructor
    /// sets only Z, and the map point constructors take them from the caller.
    /// </summary>
    private bool m_hasZ;
    private bool m_hasM;
    private bool m_hasID;
    /// <summary>
    /// Set for a null input; together with the three lists being null it makes both Create methods
    /// return null.
    /// </summary>
    private bool m_isNull;
    /// <summary>
    /// Point count used for sizing and offsets; for a polygon that needs closing it is raised by
    /// one before the buffer is sized.
    /// </summary>
    private int m_numPoints;
    /// <summary>
    /// Running extents, seeded by InitMinMaxValues with Int32 sentinels and narrowed in
    /// WritePointToBuffer; NaN Z or M values are not counted.
    /// </summary>
    private double m_xmin, m_xmax, m_ymin, m_ymax, m_zmin, m_zmax, m_mmin, m_mmax;

    // offsets for writing to the buffer
    private int m_offset;
    /// <summary>
    /// Write positions of the Z, M and ID value sections and of the Z and M range pairs; each value
    /// pointer advances per point while m_offset walks only the XY pairs.
    /// </summary>
    private int m_zOffset;
    private int m_zMinOffset;
    private int m_mOffset;
    private int m_mMinOffset;
    private int m_idOffset;

    /// <summary>
    /// Output buffer, allocated fresh by each Create call.
    /// </summary>
    private byte[] m_buffer;
    /// <summary>
    /// For a non-null input exactly one of these lists is set, and QueryCoordinate checks them in
    /// this order.
    /// </summary>
    private List<ArcGIS.Core.Geometry.Coordinate2D> list2D;
    private List<ArcGIS.Core.Geometry.Coordinate3D> list3D;
    private List<ArcGIS.Core.Geometry.MapPoint> listMapPoint;

    /// <summary>
    /// Build a BufferFromPointsHelper without any points
    /// Used internally in the case that a null or empty collection is used
    /// </summary>
    private BufferFromPointsHelper()
    {
      m_isNull = true;
    }

    internal BufferFromPointsHelper(IEnumerable<ArcGIS.Core.Geometry.Coordinate2D> coordinates)
    {
      if (coordinates == null)
      {
        m_isNull = true;
        return;
      }

      m_isNull = false;
      m_hasZ = false;
      m_hasM = false;
      m_hasID = false;
      // The input is copied into a list so QueryCoordinate can index it; 2D coordinates have no Z,
      // M or ID to write.
      list2D = coordinates.ToList();
      list3D = null;
      listMapPoint = null;
      m_numPoints = coordinates.Count();
      InitMinMaxValues();
    }

    internal BufferFromPointsHelper(IEnumerable<ArcGIS.Core.Geometry.Coordinate3D> coordinates)
    {
      if (coordinates == null)
      {
        m_isNull = true;
        return;
      }

      m_isNull = false;
      m_hasZ = true;
      m_hasM = false;
      m_hasID = false;
      list2D = null;
      list3D = coordinates.ToList();
      listMapPoint = null;
      m_numPoints = coordinates.Count();
      InitMinMaxValues();
    }


    /// <summary>
    /// Runs the private map point constructor first and then applies the flags; for a null input
    /// the flags are still stored, but IsNull keeps the result null.
    /// </summary>
    internal BufferFromPointsHelper(IEnumerable<ArcGIS.Core.Geometry.MapPoint> points, bool hasZ, bool hasM, bool hasID)
      : this(points)
    {
      m_hasZ = hasZ;
      m_hasM = hasM;
      m_hasID = hasID;
    }

    internal BufferFromPointsHelper(IEnumerable<ArcGIS.Core.Geometry.MapPoint> points, ArcGIS.Core.Geometry.AttributeFlags attributes)
      : this(points)
    {
      // Each flag is tested on its own, so any combination of HasZ, HasM and HasID is honored.
      m_hasZ = ((attributes & ArcGIS.Core.Geometry.AttributeFlags.HasZ) != 0);
      m_hasM = ((attributes & ArcGIS.Core.Geometry.AttributeFlags.HasM) != 0);
      m_hasID = ((attributes & ArcGIS.Core.Geometry.AttributeFlags.HasID) != 0);
    }



    #region MultipointBufferBuilder

    internal byte[] CreateMultipointBufferFromPoints()
    {
      if (IsNull)
        return null;
      // The size is derived from the point count and flags so that the fixed offsets below fit
      // exactly.
      int bufferSize = ShapeBufferHelper.GetMultipointBufferSize(m_numPoints, m_hasZ, m_hasM, m_hasID);
      m_buffer = new byte[bufferSize];


      m_offset = 0;

      ShapeType shapeType = ShapeBufferHelper.GetMultipointShapeType(m_hasZ, m_hasM, m_hasID);

      // Header layout: shape type at byte 0, a 32-byte XY box at byte 4 that WriteBoundingBox
      // fills last, and the point count at byte 36, so point data starts at byte 40.
      ByteBuffer.WriteInt32(m_buffer, m_offset, (int)shapeType, ByteBuffer.ByteOrder.LittleEndian);
      m_offset += 4;

      // Skip bounding box 32 bytes
      m_offset += 32;

      // Total number of points in the shape
      ByteBuffer.WriteInt32(m_buffer, m_offset, m_numPoints, ByteBuffer.ByteOrder.LittleEndian);
      m_offset += 4;


      // Order matters: SetOffsets needs m_offset at the start of the XY data, the points must be
      // written before the extents exist, and the box and ranges come last. Example: 3 points with
      // Z and M give XY at 40, the Z range at 88, Z values at 104, the M range at 128, M values at
      // 144 and IDs at 168.
      SetOffsets();
      WritePointsToBuffer();
      WriteBoundingBox();
      WriteMinMaxZM();


      return m_buffer;
    }

    #endregion MultipointBufferBuilder

    #region MultipartBufferBuilder

    internal byte[] CreateMultipartBufferFromPoints(bool isPolygon)
    {
      if (IsNull)
        return null;

      // A polygon ring must end where it starts. When Z is written, a differing Z (unless both are
      // NaN) is enough to trigger closing; otherwise X and Y are compared. Closing adds one to the
      // count so the repeated first point has room.
      bool addEndPoint = false;
      if (m_numPoints > 0 & isPolygon)
      {
        Coordinate start = QueryCoordinate(0);
        Coordinate end = QueryCoordinate(m_numPoints - 1);

        // if the start and end points differ, add the start point again at the end
        if (m_hasZ && start.Z != end.Z && !(double.IsNaN(start.Z) && double.IsNaN(end.Z)))
        {
          addEndPoint = true;
          m_numPoints += 1;
        }
        else if (start.X != end.X || start.Y != end.Y)
        {
          addEndPoint = true;
          m_numPoints += 1;
        }
      }
      // One part without curves; the header is 48 bytes here because the part count, point count
      // and the part's start index follow the box.
      int sz = ShapeBufferHelper.GetMultipartNoCurvesBufferSize(m_numPoints, 1, m_hasZ, m_hasM, m_hasID);
      m_buffer = new byte[sz];


      m_offset = 0;

      ShapeType shapeType = ShapeBufferHelper.GetMultipartShapeType(isPolygon, m_hasZ, m_hasM, m_hasID, false);
      ByteBuffer.WriteInt32(m_buffer, m_offset, (int)shapeType, ByteBuffer.ByteOrder.LittleEndian);
      m_offset += 4;

      // Skip bounding box 32 bytes
      m_offset += 32;

      // Total number of parts in the shape
      ByteBuffer.WriteInt32(m_buffer, m_offset, 1, ByteBuffer.ByteOrder.LittleEndian);
      m_offset += 4;

      // Total number of points in the shape
      ByteBuffer.WriteInt32(m_buffer, m_offset, m_numPoints, ByteBuffer.ByteOrder.LittleEndian);
      m_offset += 4;

      // Write out the begin point for the part
      ByteBuffer.WriteInt32(m_buffer, m_offset, 0, ByteBuffer.ByteOrder.LittleEndian);
      m_offset += 4;


      SetOffsets();
      WritePointsToBuffer(addEndPoint);
      WriteBoundingBox();
      WriteMinMaxZM();

      return m_buffer;
    }

    #endregion MultipartBufferBuilder


    /// <summary>
    /// Shared by both map point constructors, which set the Z, M and ID flags after it returns.
    /// </summary>
    private BufferFromPointsHelper(IEnumerable<ArcGIS.Core.Geometry.MapPoint> points)
    {
      if (points == null)
      {
        m_isNull = true;
        return;
      }

      m_isNull = false;
      list2D = null;
      list3D = null;
      listMapPoint = points.ToList();
      m_numPoints = points.Count();
      InitMinMaxValues();
    }


    #region private helper functions
    private void InitMinMaxValues()
    {
      // The sentinels let WriteBoundingBox tell whether any value was seen; an empty input leaves
      // them in place.
      m_xmin = m_ymin = m_zmin = m_mmin = Int32.MaxValue;
      m_xmax = m_ymax = m_zmax = m_mmax = Int32.MinValue; // INT_MIN = -2147483648;
    }

    private Coordinate QueryCoordinate(int index)
    {
      // Converts the stored element to the internal Coordinate by explicit cast; a null map point
      // in the list throws NullGeometryObjectException.
      if (list2D != null)
        return (Coordinate)list2D[index];
      if (list3D != null)
        return (Coordinate)list3D[index];
      if (listMapPoint != null)
      {
        if (listMapPoint[index] == null)
          throw new ArcGIS.Core.Geometry.Exceptions.NullGeometryObjectException();
        return (Coordinate)listMapPoint[index];
      }
      // Reached only when no list exists, a case IsNull excludes for both Create methods.
      return Coordinate.CreateDefault();
    }

    private void SetOffsets()
    {
      // Sections follow the 16-byte XY pairs in this order: Z range (16 bytes), Z values (8 per
      // point), M range, M values, then 4-byte IDs. An absent Z or M section takes no space, so
      // the next section starts where the absent one would have begun.
      m_zMinOffset = m_offset + (m_numPoints * 16);
      m_zOffset = m_zMinOffset + 16; // skip zmin and zmax
      m_mMinOffset = (m_hasZ) ? m_zOffset + (m_numPoints * 8) : m_zMinOffset;
      m_mOffset = m_mMinOffset + 16;
      // With no M, the ID section starts where the M range would have been.
      m_idOffset = m_mMinOffset; // for m_hasID==true and m_hasM==false
      if (m_hasM)
        m_idOffset = m_mOffset + (m_numPoints * 8);
    }

    private void WritePointsToBuffer(bool addEndPoint = false)
    {
      // When closing, m_numPoints already includes the extra point, so only the original points
      // are read before the first point is written again.
      int originalPointCount = addEndPoint ? m_numPoints - 1 : m_numPoints;
      for (int i = 0; i < originalPointCount; i++)
        WritePointToBuffer(QueryCoordinate(i));

      // write a copy of the first point as the last point
      if (addEndPoint)
        WritePointToBuffer(QueryCoordinate(0));
    }

    private void WritePointToBuffer(Coordinate coordinate)
    {
      double x = coordinate.X;
      double y = coordinate.Y;
      // The closing copy also passes through here; it repeats the first point, so it cannot widen
      // the extents.
      m_xmin = System.Math.Min(m_xmin, x);
      m_xmax = System.Math.Max(m_xmax, x);
      m_ymin = System.Math.Min(m_ymin, y);
      m_ymax = System.Math.Max(m_ymax, y);


      ByteBuffer.WriteDouble(m_buffer, m_offset, x, ByteBuffer.ByteOrder.LittleEndian);
      m_offset += 8;
      ByteBuffer.WriteDouble(m_buffer, m_offset, y, ByteBuffer.ByteOrder.LittleEndian);
      m_offset += 8;

      // Z, M and ID each write at their own running offset within their section, since m_offset
      // covers only XY.
      if (m_hasZ)
      {
        double z = coordinate.Z;
        // A NaN Z is still written, but it is left out of the Z range.
        if (!double.IsNaN(z))
        {
          m_zmin = System.Math.Min(m_zmin, z);
          m_zmax = System.Math.Max(m_zmax, z);
        }
        ByteBuffer.WriteDouble(m_buffer, m_zOffset, z, ByteBuffer.ByteOrder.LittleEndian);
        m_zOffset += 8;
      }

      if (m_hasM)
      {
        double m = coordinate.M;
        if (!double.IsNaN(m))
        {
          m_mmin = System.Math.Min(m_mmin, m);
          m_mmax = System.Math.Max(m_mmax, m);
        }
        ByteBuffer.WriteDouble(m_buffer, m_mOffset, m, ByteBuffer.ByteOrder.LittleEndian);
        m_mOffset += 8;
      }

      if (m_hasID)
      {
        ByteBuffer.WriteInt32(m_buffer, m_idOffset, coordinate.ID, ByteBuffer.ByteOrder.LittleEndian);
        m_idOffset += 4;
      }
    }

    private void WriteBoundingBox()
    {

      // A sentinel left untouched means no value was seen: the X, Y and M extents become NaN,
      // while the Z range becomes 0. Example: an empty multipoint gets a NaN box, and a Z-aware
      // one gets a zmin and zmax of 0.
      if (m_xmin == Int32.MaxValue)
        m_xmin = Double.NaN;

      if (m_ymin == Int32.MaxValue)
        m_ymin = Double.NaN;

      if (m_zmin == Int32.MaxValue)
        m_zmin = 0;

      if (m_mmin == Int32.MaxValue)
        m_mmin = Double.NaN;
      //
      if (m_xmax == Int32.MinValue)
        m_xmax = Double.NaN;

      if (m_ymax == Int32.MinValue)
        m_ymax = Double.NaN;

      if (m_zmax == Int32.MinValue)
        m_zmax = 0;

      if (m_mmax == Int32.MinValue)
        m_mmax = Double.NaN;
      // The box goes at byte 4, into the space skipped while writing the header, in the order
      // xmin, ymin, xmax, ymax.
      int ptr = 4;
      ByteBuffer.WriteDouble(m_buffer, ptr, m_xmin, ByteBuffer.ByteOrder.LittleEndian);
      ptr += 8;
      ByteBuffer.WriteDouble(m_buffer, ptr, m_ymin, ByteBuffer.ByteOrder.LittleEndian);
      ptr += 8;
      ByteBuffer.WriteDouble(m_buffer, ptr, m_xmax, ByteBuffer.ByteOrder.LittleEndian);
      ptr += 8;
      ByteBuffer.WriteDouble(m_buffer, ptr, m_ymax, ByteBuffer.ByteOrder.LittleEndian);
    }

    private void WriteMinMaxZM()
    {
      // Each range is written as a min then max pair at the offset reserved by SetOffsets.
      if (m_hasZ)
      {
        ByteBuffer.WriteDouble(m_buffer, m_zMinOffset, m_zmin, ByteBuffer.ByteOrder.LittleEndian);
        m_zMinOffset += 8;
        ByteBuffer.WriteDouble(m_buffer, m_zMinOffset, m_zmax, ByteBuffer.ByteOrder.LittleEndian);
      }

      if (m_hasM)
      {
        ByteBuffer.WriteDouble(m_buffer, m_mMinOffset, m_mmin, ByteBuffer.ByteOrder.LittleEndian);
        m_mMinOffset += 8;
        ByteBuffer.WriteDouble(m_buffer, m_mMinOffset, m_mmax, ByteBuffer.ByteOrder.LittleEndian);
      }
    }


    private bool IsNull
    {
      get
      {
        // A non-null input always fills one list, so the list check only matters for an instance
        // whose lists were never set.
        return ((m_isNull == true) || (list2D == null && list3D == null && listMapPoint == null));
      }
    }

    #endregion
  }
}
