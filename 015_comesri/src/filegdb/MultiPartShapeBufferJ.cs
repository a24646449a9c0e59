/*
 * Parses a little-endian multipart shape record from a byte array in one pass. The record holds an
 * int shape type, four bounding-box doubles, part and point counts, one int start per part, two
 * doubles per point, and, when the type carries the shapeHasZs flag, a Z range followed by one Z
 * per point. The counts are checked against the buffer length before any arrays are allocated.
 */
using com.esri.collections;
namespace com.esri.filegdb
{
  internal sealed class MultiPartShapeBufferJ
  {
    private readonly ShapeType shapeType;
    private readonly int numParts;
    private readonly int numPoints;
    private readonly int[] parts;
    private readonly double[] points;
    /// <summary>
    /// Null when the shape type has no Z flag, so callers of Zs must check for null.
    /// </summary>
    private readonly double[] zs;
    private readonly double[] box = new double[4];
    private readonly double[] zMinMax = new double[2];
    internal MultiPartShapeBufferJ(byte[] buffer)
    {
      com.esri.nio.ByteBuffer bb = com.esri.nio.ByteBuffer.Wrap(buffer);
      bb.Order = com.esri.nio.ByteBuffer.ByteOrder.LITTLE_ENDIAN;
      shapeType = new ShapeType(bb.GetInt());
      for (int i = 0; i < box.Length; i++)
        box[i] = bb.GetDouble();

      numParts = bb.GetInt();
      numPoints = bb.GetInt();
      // header: shape type, bounding box, part count and point count
      long remaining = (long)buffer.Length - (4 + box.Length * 8 + 4 + 4);
      // The header is 44 bytes, and the check uses longs so that large counts cannot overflow. For
      // example, 2 parts and 3 points need 2*4 + 3*16 = 56 bytes after the header.
      if (numParts < 0 || numPoints < 0 || (long)numParts * 4 + (long)numPoints * 16 > remaining)
        throw new System.ArgumentException("Shape buffer part or point count does not match buffer size", nameof(buffer));
      parts = new int[numParts];
      for (int i = 0; i < parts.Length; i++)
        parts[i] = bb.GetInt();

      // Each point takes two consecutive doubles, so point k starts at index 2k.
      points = new double[numPoints * 2];
      for (int i = 0; i < points.Length; i++)
        points[i] = bb.GetDouble();

      // The Z section follows the points: a min and a max, then numPoints values in point order.
      if (HasZs(shapeType))
      {
        zMinMax[0] = bb.GetDouble();
        zMinMax[1] = bb.GetDouble();
        zs = new double[numPoints];
        for (int i = 0; i < zs.Length; i++)
          zs[i] = bb.GetDouble();
      }
    }
    internal double[] Points
    {
      get { return points; }
    }
    internal int[] Parts { 
      get { return parts; }
    }
    internal double[] Zs
    {
      get { return zs; }
    }
    internal ShapeType ShapeType
    {
      get { return shapeType; }
    }
    internal static bool HasZs(ShapeType shapeType)
    {
      return (shapeType.Raw & IShapeBuffer.shapeHasZs) != 0;
    }
  }
}
