/*
 * Serializes a list of 2D coordinates, 3D coordinates or map points into a little-endian byte
 * array that describes either a multipoint or a single-part polyline or polygon. A constructor
 * captures the points and the Z, M and ID awareness. One of the two Create methods then sizes the
 * buffer from the point count and writes the header. It lays out the regions with SetOffsets,
 * writes each point while tracking the ranges, and finally back-fills the bounding box and the Z
 * and M ranges. The buffer, the write cursors and the running ranges are instance state shared by
 * these steps, and the ranges are initialised only in the constructor.
 */
using ArcGIS.Core.Internal.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Geometry;
using static System.Linq.Enumerable;
using static System.Math;

namespace ArcGIS.Core.Internal
{
	class BufferFromPointsHelper
	{
		/// <summary>
		/// Used only for a null instance: with every list left null, IsNull is true and both Create
		/// methods return null.
		/// </summary>
		private BufferFromPointsHelper()
		{
			m_isNull = true;
		}

		/// <summary>
		/// Keeps a copy of the 2D coordinates with Z, M and ID all off, so the buffer holds only X
		/// and Y per point; a null sequence produces a null instance.
		/// </summary>
		internal BufferFromPointsHelper(IEnumerable<Coordinate2D> coordinates)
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
			list2D = coordinates.ToList();
			list3D = null;
			listMapPoint = null;
			m_numPoints = coordinates.Count();
			InitMinMaxValues();
		}

		/// <summary>
		/// Same as the 2D form but with Z on, so each point's Z goes into the Z region; M and ID
		/// stay off.
		/// </summary>
		internal BufferFromPointsHelper(IEnumerable<Coordinate3D> coordinates)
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
		/// Awareness comes from the caller rather than from the points. It is applied after the
		/// chained constructor, so it is set even when points is null, which still leaves IsNull
		/// true.
		/// </summary>
		internal BufferFromPointsHelper(IEnumerable<MapPoint> points, bool hasZ, bool hasM, bool hasID)
			: this(points)
		{
			m_hasZ = hasZ;
			m_hasM = hasM;
			m_hasID = hasID;
		}

		/// <summary>
		/// Reads Z, M and ID awareness from the flag bits; any other bits in attributes are
		/// ignored.
		/// </summary>
		internal BufferFromPointsHelper(IEnumerable<MapPoint> points, AttributeFlags attributes)
			: this(points)
		{
			m_hasZ = (attributes & AttributeFlags.HasZ) != 0;
			m_hasM = (attributes & AttributeFlags.HasM) != 0;
			m_hasID = (attributes & AttributeFlags.HasID) != 0;
		}

		/// <summary>
		/// Creates a buffer that represents a MultipointShape.
		/// The points in this BufferFromPointsHelper form the points in the Multipoint.
		/// </summary>
		internal byte[] CreateMultipointBufferFromPoints()
		{
			if (IsNull)
				return null;
			// Layout: a 4-byte type, a 32-byte box and a 4-byte count, then the XY pairs and the
			// optional regions placed by SetOffsets.
			int bufferSize = MultipointBufferSize;
			m_buffer = new byte[bufferSize];
			m_offset = 0;

			ShapeType type = MultipointShapeType;
			ByteBuffer.WriteInt32(m_buffer, m_offset, (int)type, ByteBuffer.ByteOrder.LittleEndian);
			m_offset += 4;

			m_offset += 32; // Skip bounding box, it gets filled in later

			ByteBuffer.WriteInt32(m_buffer, m_offset, m_numPoints, ByteBuffer.ByteOrder.LittleEndian);
			m_offset += 4;

			// SetOffsets must run after the header is written so that the XY region starts at the
			// current cursor.
			SetOffsets();
			WritePointsToBuffer();

			// The box and ranges are written last because they are only known after every point
			// has gone through WritePointToBuffer.
			WriteBoundingBox();
			WriteMinMaxZM();

			return m_buffer;
		}

		/// <summary>
		/// Creates a byte array that represents either a Polyline or a Polygon.
		/// </summary>
		internal byte[] CreateMultipartBufferFromPoints(bool isPolygon)
		{
			if (IsNull)
				return null;
			// For polygons, an open ring gets one extra point that repeats the first. m_numPoints
			// is raised before sizing, so the buffer, the count and the offsets all include it.
			// With Z on, a Z mismatch alone is enough; otherwise a differing X or Y closes the
			// ring. For example, 4 points whose last differs from the first are written as 5.
			bool closeAdded = false;
			if (m_numPoints > 0 & isPolygon)
			{
				Coordinate first = QueryCoordinate(0);
				Coordinate last = QueryCoordinate(m_numPoints - 1);
				if (m_hasZ && first.Z != last.Z)
				{
					closeAdded = true;
					m_numPoints++;
				}
				else if (first.X != last.X || first.Y != last.Y)
				{
					closeAdded = true;
					m_numPoints++;
				}
			}
			// Single part: the header is 44 bytes plus one 4-byte value per part.
			int bufferSize = MultipartBufferSize;
			m_buffer = new byte[bufferSize];
			m_offset = 0;

			ShapeType type = GetMultipartShapeType(isPolygon);
			ByteBuffer.WriteInt32(m_buffer, m_offset, (int)type, ByteBuffer.ByteOrder.LittleEndian);
			m_offset += 4;

			m_offset += 32; // Skip bounding box, it gets filled in later

			// This method doesn't support multipart shapes, just write in 1 part.
			ByteBuffer.WriteInt32(m_buffer, m_offset, 1, ByteBuffer.ByteOrder.LittleEndian);
			m_offset += 4;

			ByteBuffer.WriteInt32(m_buffer, m_offset, m_numPoints, ByteBuffer.ByteOrder.LittleEndian);
			m_offset += 4;

			// The single per-part Int32, written as 0, fills the 4 bytes that MultipartBufferSize
			// reserves per part.
			ByteBuffer.WriteInt32(m_buffer, m_offset, 0, ByteBuffer.ByteOrder.LittleEndian);
			m_offset += 4;

			SetOffsets();
			// Passing closeAdded makes the writer emit the first point again in the extra slot.
			WritePointsToBuffer(closeAdded);

			WriteBoundingBox();
			WriteMinMaxZM();

			return m_buffer;
		}

		/// <summary>
		/// Privately, we want to be able to aggregate list types.
		/// </summary>
		/// <param name="points"></param>
		private BufferFromPointsHelper(IEnumerable<MapPoint> points)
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

		/// <summary>
		/// Sentinels: the first point written replaces them through Min and Max, and
		/// WriteBoundingBox treats any left untouched as an empty range.
		/// </summary>
		private void InitMinMaxValues()
		{
			m_xmin = m_ymin = m_zmin = m_mmin = double.MaxValue;
			m_xmax = m_ymax = m_zmax = m_mmax = double.MinValue;
		}

		/// <summary>
		/// Reads from whichever list the constructor filled. A null map point throws, and with no
		/// list it returns a default coordinate (X, Y and M NaN, Z and ID 0).
		/// </summary>
		private Coordinate QueryCoordinate(int index)
		{
			if (list2D != null)
				return list2D[index];
			if (list3D != null)
				return list3D[index];
			if (listMapPoint != null)
			{
				if (listMapPoint[index] == null)
					throw new ArcGIS.Core.Geometry.Exceptions.NullGeometryObjectException();
				return (Coordinate)listMapPoint[index];
			}
			return Coordinate.CreateDefault();
		}

		private ShapeType MultipointShapeType
		{
			get
			{
				// The index comes from the awareness bits: bit 0 for Z, bit 1 for M and bit 2 for
				// ID, so each of the eight combinations selects one entry. For example, Z and M
				// without ID gives index 3.
				int[] shapeTypes = { 8,
																	 20,
																	 28,
																	 18,
																	 0x10000035,
																	 unchecked((int)0x90000035),
																	 0x50000035,
																	 unchecked((int)0xD0000035)};
				int index = 0;
				index |= Convert.ToInt32(m_hasZ);
				index |= Convert.ToInt32(m_hasM) << 1;
				index |= Convert.ToInt32(m_hasID) << 2;
				return (ShapeType)shapeTypes[index];
			}
		}

		private ShapeType GetMultipartShapeType(bool isPolygon)
		{
			// Without ID, the index uses bit 0 for Z, bit 1 for M and bit 2 for polygon, so the
			// first four entries are polylines and the last four polygons. For example, a polygon
			// with M only gives index 6, PolygonM.
			ShapeType[] polylineShapeTypes = { ShapeType.PolyLine,
																	 ShapeType.PolyLineZ,
																	 ShapeType.PolyLineM,
																	 ShapeType.PolyLineZM,
																	 ShapeType.Polygon,
																	 ShapeType.PolygonZ,
																	 ShapeType.PolygonM,
																	 ShapeType.PolygonZM};
			ShapeType shapeType;
			if (!m_hasID)
			{
				int index = 0;
				index |= Convert.ToInt32(m_hasZ);
				index |= Convert.ToInt32(m_hasM) << 1;
				index |= Convert.ToInt32(isPolygon) << 2;
				shapeType = polylineShapeTypes[index];
			}
			else
			{
				// With ID, the type is built from a base value with separate high bits OR-ed in
				// for Z, M and ID.
				int type = isPolygon ? 51 : 50;
				if (m_hasZ)
					type |= unchecked((int)0x80000000);
				if (m_hasM)
					type |= 0x40000000;
				if (m_hasID)
					type |= 0x10000000;
				shapeType = (ShapeType)type;
			}
			return shapeType;
		}

		private int MultipointBufferSize
		{
			get
			{
				// Each point takes 16 bytes for X and Y. Z and M each add a 16-byte min/max pair
				// plus 8 bytes per point, and ID adds 4 bytes per point. For example, 3 points
				// with Z only need 40 + 48 + 16 + 24 = 128 bytes.
				int size = 40 + (m_numPoints * 16); // in all cases
				if (m_hasZ)
				{
					size += 16 + (m_numPoints * sizeof(double));
				}
				if (m_hasM)
				{
					size += 16 + (m_numPoints * sizeof(double));
				}
				if (m_hasID)
				{
					size += m_numPoints * 4;
				}
				return size;
			}
		}

		private int MultipartBufferSize
		{
			get
			{
				int numParts = 1;
				// For example, a closed XY polygon of 5 points needs 44 + 4 + 80 = 128 bytes.
				int size = 44 + (numParts * 4) + (m_numPoints * 16);
				if (m_hasZ)
				{
					size += 16 + (m_numPoints * sizeof(double));
				}
				if (m_hasM)
				{
					size += 16 + (m_numPoints * sizeof(double));
				}
				if (m_hasID)
				{
					size += m_numPoints * 4;
				}
				return size;
			}
		}

		private void SetOffsets()
		{
			// Region starts follow the XY block in this order: Z min/max pair, Z values, M pair, M
			// values, then IDs, and absent regions take no space. For 2 points with Z and M after
			// a 40-byte header, the starts are: Z pair 72, Z values 88, M pair 104, M values 120,
			// IDs 136.
			m_zMinOffset = m_offset + (m_numPoints * 16);
			m_zOffset = m_zMinOffset + 16;
			m_mMinOffset = m_hasZ ? m_zOffset + (m_numPoints * 8) : m_zMinOffset;
			m_mOffset = m_mMinOffset + 16;
			m_idOffset = m_mMinOffset;
			if (m_hasM)
				m_idOffset = m_mOffset + m_numPoints * 8;
		}

		/// <summary>
		/// Write any points that should be in the buffer to the buffer.
		/// </summary>
		private void WritePointsToBuffer(bool addEndPoint = false)
		{
			// When closing, the loop writes the original points and the final slot repeats point
			// 0.
			int numPoints = addEndPoint ? m_numPoints - 1 : m_numPoints;
			for (int i = 0; i < numPoints; i++)
			{
				WritePointToBuffer(QueryCoordinate(i));
			}
			if (addEndPoint)
				WritePointToBuffer(QueryCoordinate(0));
		}

		private void WritePointToBuffer(Coordinate coordinate)
		{
			// X and Y go sequentially at m_offset, while Z, M and ID go into their own regions
			// through separate cursors, so every region fills in point order in one pass.
			double x = coordinate.X;
			double y = coordinate.Y;
			m_xmin = Min(m_xmin, x);
			m_xmax = Max(m_xmax, x);
			m_ymin = Min(m_ymin, y);
			m_ymax = Max(m_ymax, y);
			ByteBuffer.WriteDouble(m_buffer, m_offset, x, ByteBuffer.ByteOrder.LittleEndian);
			m_offset += 8;
			ByteBuffer.WriteDouble(m_buffer, m_offset, y, ByteBuffer.ByteOrder.LittleEndian);
			m_offset += 8;
			if (m_hasZ)
			{
				double z = coordinate.Z;
				// NaN values are written but left out of the range, so a Z region holding only NaN
				// keeps its sentinels.
				if (!double.IsNaN(z))
				{
					m_zmin = Min(m_zmin, z);
					m_zmax = Max(m_zmax, z);
				}
				ByteBuffer.WriteDouble(m_buffer, m_zOffset, z, ByteBuffer.ByteOrder.LittleEndian);
				m_zOffset += 8;
			}
			if (m_hasM)
			{
				double m = coordinate.M;
				if (!double.IsNaN(m))
				{
					m_mmin = Min(m_mmin, m);
					m_mmax = Max(m_mmax, m);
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

		/// <summary>
		/// Writes the bounding box to the buffer.
		/// </summary>
		private void WriteBoundingBox()
		{
			// A range that no point widened is written as NaN for X, Y and M, and as 0 for Z.
			if (m_xmin == double.MaxValue)
				m_xmin = double.NaN;
			if (m_ymin == double.MaxValue)
				m_ymin = double.NaN;
			if (m_zmin == double.MaxValue)
				m_zmin = 0.0;
			if (m_mmin == double.MaxValue)
				m_mmin = double.NaN;
			if (m_xmax == double.MinValue)
				m_xmax = double.NaN;
			if (m_ymax == double.MinValue)
				m_ymax = double.NaN;
			if (m_zmax == double.MinValue)
				m_zmax = 0.0;
			if (m_mmax == double.MinValue)
				m_mmax = double.NaN;

			// The box follows the 4-byte type in the order xmin, ymin, xmax, ymax.
			int offset = 4;
			ByteBuffer.WriteDouble(m_buffer, offset, m_xmin, ByteBuffer.ByteOrder.LittleEndian);
			offset += 8;
			ByteBuffer.WriteDouble(m_buffer, offset, m_ymin, ByteBuffer.ByteOrder.LittleEndian);
			offset += 8;
			ByteBuffer.WriteDouble(m_buffer, offset, m_xmax, ByteBuffer.ByteOrder.LittleEndian);
			offset += 8;
			ByteBuffer.WriteDouble(m_buffer, offset, m_ymax, ByteBuffer.ByteOrder.LittleEndian);
		}

		/// <summary>
		/// Writes the mix and max zm values
		/// </summary>
		private void WriteMinMaxZM()
		{
			// m_zMinOffset and m_mMinOffset still point at the pair slots reserved by SetOffsets,
			// since only the value cursors advanced during writing.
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
			// True for null input or for the private no-argument constructor.
			get { return m_isNull || (list2D == null && list3D == null && listMapPoint == null); }
		}

		/// <summary>
		/// These awareness flags decide which regions exist and how the BufferSize properties size
		/// them.
		/// </summary>
		private bool m_hasZ;
		private bool m_hasM;
		private bool m_hasID;
		private bool m_isNull;
		private int m_numPoints;
		private double m_xmin;
		private double m_xmax;
		private double m_ymin;
		private double m_ymax;
		private double m_zmin;
		private double m_zmax;
		private double m_mmin;
		private double m_mmax;
		/// <summary>
		/// Write cursor for the header and the XY block; the per-region cursors below are set by
		/// SetOffsets and advanced per point.
		/// </summary>
		private int m_offset;
		private int m_zOffset;
		private int m_zMinOffset;
		private int m_mOffset;
		private int m_mMinOffset;
		private int m_idOffset;
		private byte[] m_buffer;
		/// <summary>
		/// At most one list is non-null, chosen by the constructor, and QueryCoordinate reads from
		/// it.
		/// </summary>
		private List<Coordinate2D> list2D;
		private List<Coordinate3D> list3D;
		private List<MapPoint> listMapPoint;
	}
}
