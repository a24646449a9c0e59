/*
 * Holds a feature id and a little-endian shape byte buffer, and extracts the material bytes that
 * trail the geometry. getRawMaterials walks the buffer's sections once, skipping each one by the
 * counts stored inside it. It caches where the material section begins in materialStart and
 * returns a copy of the bytes from there to the end. Subclasses supply both transform overloads. A
 * buffer must be set before getRawMaterials is called, either through the two-argument constructor
 * or through setBuffer.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using java.nio;
using java.util;

namespace com.esri.tool
{
    public abstract class ShapeBufferWrapper : java.lang.Object
    {
        abstract public float[]  transform(double[]  darr1,  double[]  darr2);

        abstract public void transform(float[]  farr,  double[]  darr1,  double[]  darr2);

        private byte[]  buffer;

        [Modifiers(Modifiers.Private | Modifiers.Final)] private long id;


        /// <summary>
        /// Stays -1 until getRawMaterials has located the material section, then holds that byte
        /// offset for reuse on every later call.
        /// </summary>
        private int materialStart;

        [LineNumberTable(64)]
        public virtual byte[]  getBuffer()
        {
            return buffer;
        }

        [LineNumberTable(81)]
        public virtual long getId()
        {
            return id;
        }

        [LineNumberTable(new byte[] { 159, 124, 98, 104 })]
        public virtual void setBuffer(byte[]  buffer)
        {
            this.buffer = buffer;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 129, 130, 233, 29, 232, 100, 104, 104 })]
        public ShapeBufferWrapper(long featureId, byte[]  buffer)
        {
            materialStart = -1;
            this.buffer = buffer;


            id = featureId;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 131, 98, 107 })]
        public ShapeBufferWrapper(long featureId)
            : this(featureId, (byte[]) null)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[]
        {
            159, 120, 130, 109, 109, 109, 104, 116, 104, 104, 120, 120, 122, 104, 104, 120, 105, 102, 104, 136, 121,
            105, 121, 105, 123, 105, 102, 105, 120, 156, 141, 112, 124
        })]
        public virtual byte[]  getRawMaterials()
        {
            if (materialStart < 0)
            {
                ByteBuffer byteBuffer = ByteBuffer.wrap(buffer);
                // The counts are stored little-endian, while a wrapped ByteBuffer reads big-endian
                // by default.
                byteBuffer.order(ByteOrder.LITTLE_ENDIAN);
                byteBuffer.getInt(); //type
                // Each loop below only advances the position, and the values it reads are dropped.
                // For one part and four points, the position moves by 4 type bytes, 32 for these
                // doubles, 8 for the two counts, 8 for the two per-part ints, 64 for the xy pairs,
                // 16 for the z range and 32 for the z values, ending at 164.
                for (int iIndex = 0; iIndex < 4; ++iIndex)
                    byteBuffer.getDouble();
                int numParts = byteBuffer.getInt();
                int numPts = byteBuffer.getInt();
                for (int iIndex = 0; iIndex < numParts; ++iIndex)
                    byteBuffer.getInt();
                for (int iIndex = 0; iIndex < numParts; ++iIndex)
                    byteBuffer.getInt();
                for (int iIndex = 0; iIndex < numPts * 2; ++iIndex)
                    byteBuffer.getDouble();
                byteBuffer.getDouble(); //z min
                byteBuffer.getDouble(); //z max
                for (int iIndex = 0; iIndex < numPts; ++iIndex)
                    byteBuffer.getDouble();
                int nextMaterialRefOffset = byteBuffer.getInt();
                // The two extra doubles exist only when this count is positive; a zero or negative
                // count skips both them and the loop after.
                if (nextMaterialRefOffset > 0)
                {
                    byteBuffer.getDouble();
                    byteBuffer.getDouble();
                }
                for (int iIndex = 0; iIndex < nextMaterialRefOffset; ++iIndex)
                    byteBuffer.getDouble();
                int numNormals = byteBuffer.getInt();
                for (int iIndex = 0; iIndex < numNormals; ++iIndex)
                    byteBuffer.getInt();
                int numVerts = byteBuffer.getInt();
                for (int iIndex = 0; iIndex < numVerts * 3; ++iIndex)
                    byteBuffer.getFloat();
                int numAdditionalAttributes = byteBuffer.getInt();
                // The attribute block exists only when the attribute count is positive. It holds a
                // byte count, one int per part, and then count times byte count floats.
                if (numAdditionalAttributes > 0)
                {
                    int attributeByteCount = byteBuffer.getInt();
                    for (int iIndex = 0; iIndex < numParts; ++iIndex) byteBuffer.getInt();
                    for (int iIndex = 0; iIndex < numAdditionalAttributes*attributeByteCount; ++iIndex)
                        byteBuffer.getFloat();
                }
                materialStart = byteBuffer.position();
            }
            // An offset at or past the end means there are no material bytes, and a four-byte zero
            // array is returned instead. Otherwise the tail is copied; for example, a length of
            // 200 and a start of 164 give 36 bytes.
            return materialStart >= buffer.Length
                ? new byte[4]
                : Arrays.copyOfRange(buffer, materialStart, buffer.Length);
        }

    }
}
