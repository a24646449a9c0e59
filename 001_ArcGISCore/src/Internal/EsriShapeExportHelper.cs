/*
 * Serializes a multipoint builder into a byte buffer. The buffer holds a type word with flag bits,
 * an XY envelope, the point count and the XY pairs, then optional Z and M blocks each led by its
 * range, and an optional ID block. Before writing, the Z, M and ID lists are padded or trimmed to
 * the point count, so every block holds one value per point. The envelope is built from the same
 * values that are written.
 */
using ArcGIS.Core.Geometry.Exceptions;
using ArcGIS.Core.Geometry;
using System.Collections.Generic;
using System.IO;

namespace ArcGIS.Core.Internal
{
    internal static class EsriShapeExportHelper
    {
        internal static byte[] CreateMultipointBuffer(MultipointBuilderEx multipointBuilderEx)
        {
            // Works on a builder made from the argument, and the padding and trimming below act on
            // this builder's lists.
            var multipoint = new MultipointBuilderEx(multipointBuilderEx);
            var internalEnvelope = new InternalEnvelope();
            foreach (var coord in multipoint.Coords)
                internalEnvelope.MergeXY(coord);

            int pointCount = multipoint.PointCount;
            // The type word starts at 53 and gains one high bit per attribute: Z sets 0x80000000,
            // M sets 0x40000000 and IDs set 0x10000000. With Z and M only, it becomes 0xC0000035.
            uint buffSize = 53;

            bool hasZ = multipoint.HasZ;
            bool hasM = multipoint.HasM;
            bool hasID = multipoint.HasID;
            if (hasZ)
            {
                buffSize |= 0x80000000;
                int zCount = multipoint.Zs.Count;
                // Missing Zs are padded with 0 and surplus ones are dropped; for example, 3 points
                // with Zs [5] become [5, 0, 0].
                if (zCount != pointCount)
                {
                    var zList = multipoint.Zs as List<double>;
                    if (zCount < pointCount)
                    {
                        for (int i = 0; i < pointCount - zCount; i++)
                            zList.Add(0);
                    }
                    else
                        zList.RemoveRange(pointCount, zCount - pointCount);
                }
                // The Z range is taken after padding, so padded zeros count toward ZMin and ZMax.
                foreach (var z in multipoint.Zs)
                    internalEnvelope.MergeZ(z);
            }
            if (hasM)
            {
                buffSize |= 0x40000000;
                int mCount = multipoint.Ms.Count;
                if (mCount != pointCount)
                {
                    var mList = multipoint.Ms as List<double>;
                    if (mCount < pointCount)
                    {
                        // Missing Ms are padded with NaN rather than the 0 used for Zs and IDs.
                        for (int i = 0; i < pointCount - mCount; i++)
                            mList.Add(double.NaN);
                    }
                    else
                        mList.RemoveRange(pointCount, mCount - pointCount);
                }
                foreach (var m in multipoint.Ms)
                    internalEnvelope.MergeM(m);
            }
            if (hasID)
            {
                buffSize |= 0x10000000;
                int idCount = multipoint.IDs.Count;
                if (idCount != pointCount)
                {
                    var ids = multipoint.IDs as List<int>;
                    if (idCount < pointCount)
                    {
                        // IDs are padded with 0 and trimmed in the same way as Zs, but they never
                        // enter the envelope.
                        for (int i = 0; i < pointCount - idCount; i++)
                            ids.Add(0);
                    }
                    else
                        ids.RemoveRange(pointCount, idCount - pointCount);
                }
            }
            // The first 40 bytes cover the type word, four envelope doubles and the count, and
            // each point adds 16 bytes for XY. Z and M each add a 16-byte range plus 8 bytes per
            // point, and IDs add 4 bytes per point. For 3 points with Z and M: 40+48+40+40 = 168
            // bytes.
            long length = 40 + pointCount * 16;
            if (hasZ)
                length += 16 + pointCount * 8;
            if (hasM)
                length += 16 + pointCount * 8;
            if (hasID)
                length += pointCount * 4;
            // The size is checked as a long, so a buffer beyond int range throws instead of being
            // cut short by the cast.
            if (length > int.MaxValue)
                throw new GeometryInvalidBufferSizeException();

            // The computed length is only the starting capacity, and ToArray returns exactly the
            // bytes written.
            var bytesMemoryStream = new MemoryStream((int)length);
            var binaryWriter = new BinaryWriter(bytesMemoryStream);
            // BinaryWriter writes little-endian, so the type word, the doubles and the ints all
            // use that byte order.
            binaryWriter.Write(buffSize);
            // The envelope is written as XMin, YMin, XMax, YMax, ahead of the point count.
            WriteEnvelope(binaryWriter, internalEnvelope);
            binaryWriter.Write(pointCount);

            WriteCoordinate2Ds(binaryWriter, multipoint.Coords);

            if (hasZ)
            {
                // The Z range comes before the Z values, matching the 16-byte range term in the
                // length.
                binaryWriter.Write(internalEnvelope.ZMin);
                binaryWriter.Write(internalEnvelope.ZMax);
                WriteDoubles(binaryWriter, multipoint.Zs);
            }

            if (hasM)
            {
                binaryWriter.Write(internalEnvelope.MMin);
                binaryWriter.Write(internalEnvelope.MMax);
                WriteDoubles(binaryWriter, multipoint.Ms);
            }

            if (hasID)
                WriteInts(binaryWriter, multipoint.IDs);

            return bytesMemoryStream.ToArray();
        }

        private static void WriteCoordinate2Ds(BinaryWriter writer, IEnumerable<Coordinate2D> coordinate2Ds)
        {
            foreach (var coordinate2D in coordinate2Ds)
            {
                writer.Write(coordinate2D.X);
                writer.Write(coordinate2D.Y);
            }
        }

        private static void WriteDoubles(BinaryWriter writer, IEnumerable<double> doubles)
        {
            foreach (var d in doubles)
                writer.Write(d);
        }

        private static void WriteInts(BinaryWriter writer, IEnumerable<int> ints)
        {
            foreach (var i in ints)
                writer.Write(i);
        }

        private static void WriteEnvelope(BinaryWriter writer, InternalEnvelope envelope)
        {
            writer.Write(envelope.XMin);
            writer.Write(envelope.YMin);
            writer.Write(envelope.XMax);
            writer.Write(envelope.YMax);
        }
    }
}
