using System;
using System.Buffers.Binary;
using System.Runtime.InteropServices;

namespace com.esri.tool
{
    /// <summary>
    /// The multipatch shape buffer of one feature with the transformation between the map's
    /// coordinates (x, y pairs and z values) and the editor's local coordinates.
    /// </summary>
    internal abstract class ShapeBufferWrapper
    {
        private byte[] buffer;
        private readonly long id;

        protected ShapeBufferWrapper(long featureId, byte[] buffer)
        {
            id = featureId;
            this.buffer = buffer;
        }

        protected ShapeBufferWrapper(long featureId) : this(featureId, (byte[])null)
        {
        }

        /// <summary>
        /// Copies size bytes of native memory.
        /// </summary>
        protected ShapeBufferWrapper(long featureId, IntPtr ptr, int size) : this(featureId, Copy(ptr, size))
        {
        }

        private static byte[] Copy(IntPtr ptr, int size)
        {
            byte[] b = new byte[size];
            Marshal.Copy(ptr, b, 0, size);
            return b;
        }

        internal byte[] Buffer
        {
            get => buffer;
            set => buffer = value;
        }

        /// <summary>
        /// The object id of the feature (-1 for one that isn't stored).
        /// </summary>
        internal long OID => id;

        /// <summary>
        /// Whether the shape is written as triangles.
        /// </summary>
        internal bool Triangulate { get; set; }

        /// <summary>
        /// Takes a copy of size bytes of native memory as the buffer.
        /// </summary>
        internal ShapeBufferWrapper SetBuffer(IntPtr ptr, int size)
        {
            buffer = Copy(ptr, size);
            return this;
        }

        /// <summary>
        /// Map x, y pairs and z values to local x, y, z triples.
        /// </summary>
        internal abstract float[] Transform(double[] xy, double[] z);

        /// <summary>
        /// Local x, y, z triples to map x, y pairs and z values.
        /// </summary>
        internal abstract void Transform(float[] xyz, double[] xyInOut, double[] zInOut);

        /// <summary>
        /// Transforms the buffer's x, y pairs and z values in place.
        /// </summary>
        protected abstract void TransformXYZ(Span<double> xyInOut, Span<double> zInOut);

        /// <summary>
        /// Transforms the points of the buffer (x, y after the part tables, z after the z range)
        /// and writes the new xy extent and z range. The layout, little-endian: type, 4 doubles
        /// of extent, part count, point count, part starts, part types, x, y pairs, z min, z max,
        /// z values.
        /// </summary>
        internal void CleanupAndTransform()
        {
            if (buffer == null || buffer.Length < 44)
                return;
            Span<byte> b = buffer;
            int numParts = BinaryPrimitives.ReadInt32LittleEndian(b.Slice(36));
            int numPts = BinaryPrimitives.ReadInt32LittleEndian(b.Slice(40));
            int xyAt = 44 + 8 * numParts;
            int zRangeAt = xyAt + 16 * numPts;
            int zAt = zRangeAt + 16;
            if (numPts <= 0 || zAt + 8 * numPts > buffer.Length)
                return;
            double[] xy = new double[2 * numPts];
            double[] z = new double[numPts];
            for (int i = 0; i < xy.Length; i++)
                xy[i] = BinaryPrimitives.ReadDoubleLittleEndian(b.Slice(xyAt + 8 * i));
            for (int i = 0; i < numPts; i++)
                z[i] = BinaryPrimitives.ReadDoubleLittleEndian(b.Slice(zAt + 8 * i));
            TransformXYZ(xy, z);
            double xmin = double.MaxValue, ymin = double.MaxValue, xmax = double.MinValue, ymax = double.MinValue;
            double zmin = double.MaxValue, zmax = double.MinValue;
            for (int i = 0; i < numPts; i++)
            {
                xmin = Math.Min(xmin, xy[2 * i]);
                xmax = Math.Max(xmax, xy[2 * i]);
                ymin = Math.Min(ymin, xy[2 * i + 1]);
                ymax = Math.Max(ymax, xy[2 * i + 1]);
                zmin = Math.Min(zmin, z[i]);
                zmax = Math.Max(zmax, z[i]);
            }
            for (int i = 0; i < xy.Length; i++)
                BinaryPrimitives.WriteDoubleLittleEndian(b.Slice(xyAt + 8 * i), xy[i]);
            for (int i = 0; i < numPts; i++)
                BinaryPrimitives.WriteDoubleLittleEndian(b.Slice(zAt + 8 * i), z[i]);
            BinaryPrimitives.WriteDoubleLittleEndian(b.Slice(4), xmin);
            BinaryPrimitives.WriteDoubleLittleEndian(b.Slice(12), ymin);
            BinaryPrimitives.WriteDoubleLittleEndian(b.Slice(20), xmax);
            BinaryPrimitives.WriteDoubleLittleEndian(b.Slice(28), ymax);
            BinaryPrimitives.WriteDoubleLittleEndian(b.Slice(zRangeAt), zmin);
            BinaryPrimitives.WriteDoubleLittleEndian(b.Slice(zRangeAt + 8), zmax);
        }
    }
}
