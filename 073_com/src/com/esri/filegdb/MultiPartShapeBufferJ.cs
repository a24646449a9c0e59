/*
 * Parses a little-endian multipart shape buffer into a shape type, a four-value box, a part array,
 * a flat point array and, when the type's top bit is set, a z range and one z value per point. All
 * parsing happens in the byte-array constructor. The file constructor loads the whole file through
 * readFully and hands the bytes to it. The getters return the parsed arrays themselves, so callers
 * share them with this object.
 */
using System;

using System.Runtime.CompilerServices;

using IKVM.Attributes;

using IKVM.Runtime;

using com.esri.filegdb;

using java.io;

using java.lang;

using java.nio;

namespace com.esri.filegdb
{
	internal class MultiPartShapeBufferJ : java.lang.Object
	{
		private IShapeBuffer.ShapeType shapeType;

		private double[] box;

		private int numParts;

		private int numPoints;

		private int[] parts;

		private double[] points;

		private double[] zs;

		/// <summary>
		/// Stays at zero, and zs stays null, when the shape type has no zs.
		/// </summary>
		private double[] zMinMax;

		// Methods

		[Throws(new string[] { "com.esri.filegdb.GeodatabaseException" })]
		[LineNumberTable(new byte[] { 159, 135, 66, 109, 110, 104, 103, 120, 99 })]
		private static byte[] readFully(File file)
		{
			try
			{
				RandomAccessFile f = new RandomAccessFile(file, "r");
				try
				{
					byte[] buffer = new byte[(int)f.length()];
					f.readFully(buffer);
					return buffer;
				}
				finally
				{
					f.close();
				}
			}
			catch (System.Exception e)
			{
				// Any failure while opening, sizing or reading the file is rethrown as
				// GeodatabaseException with only the original message.
				throw new GeodatabaseException(Throwable.instancehelper_getMessage(e));
			}
		}

		[LineNumberTable(new byte[]
		{
			159, 133, 162, 233, 37, 237, 70, 237, 86, 104, 
			141, 114, 109, 48, 135, 109, 141, 114, 109, 47, 
			135, 116, 111, 49, 137, 110, 112, 112, 114, 111, 
			49, 169
		})]
		public MultiPartShapeBufferJ(byte[] buffer)
		{
			box = new double[4];
			zMinMax = new double[2];
			ByteBuffer bb = ByteBuffer.wrap(buffer);
				bb.order(ByteOrder.LITTLE_ENDIAN);
				shapeType = new IShapeBuffer.ShapeType(bb.getInt());
				for (int i = 0; i < box.Length; i += 1)
				{
					box[i] = bb.getDouble();
				}
				numParts = bb.getInt();
				numPoints = bb.getInt();
				// Each part entry takes 4 bytes, so a count above the remaining bytes divided by 4
				// is rejected before allocating; with 40 bytes left, at most 10 parts pass.
				if (numParts < 0 || numParts > bb.remaining() / 4)
				{
					throw new BufferUnderflowException();
				}
				parts = new int[numParts];
				for (int i_2 = 0; i_2 < parts.Length; i_2 += 1)
				{
					parts[i_2] = bb.getInt();
				}
				// Each point is two doubles (16 bytes), which also bounds the numPoints * 2
				// allocation below by the buffer size.
				if (numPoints < 0 || numPoints > bb.remaining() / 16)
				{
					throw new BufferUnderflowException();
				}
				// Values are read in sequence, so point k's two doubles sit at indices 2k and
				// 2k+1.
				points = new double[numPoints * 2];
				for (int i_3 = 0; i_3 < points.Length; i_3 += 1)
				{
					points[i_3] = bb.getDouble();
				}
				// The z range and z values follow the points; if the buffer ends early, getDouble
				// throws BufferUnderflowException.
				if (hasZs(shapeType))
				{
					zMinMax[0] = bb.getDouble();
					zMinMax[1] = bb.getDouble();
					zs = new double[numPoints];
					for (int i_4 = 0; i_4 < zs.Length; i_4 += 1)
					{
						zs[i_4] = bb.getDouble();
					}
				}
		}

		[LineNumberTable(65)]
		public virtual double[] getPoints()
		{
			return points;
		}

		[LineNumberTable(69)]
		public virtual int[] getParts()
		{
			return parts;
		}

		[LineNumberTable(73)]
		public virtual double[] getZs()
		{
			return zs;
		}

		[LineNumberTable(77)]
		public virtual IShapeBuffer.ShapeType getShapeType()
		{
			return shapeType;
		}

		[LineNumberTable(81)]
		public static bool hasZs(IShapeBuffer.ShapeType shapeType)
		{
			// -2147483648 is only the sign bit, so any negative raw type value counts as having
			// zs.
			return ((shapeType.getRaw() & -2147483648) != 0) ? true : false;
		}

		[Throws(new string[] { "com.esri.filegdb.GeodatabaseException" })]
		[LineNumberTable(new byte[] { 159, 137, 162, 111 })]
		public MultiPartShapeBufferJ(File file) : this(readFully(file))
		{
		}
	}
}
