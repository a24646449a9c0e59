/*
 * Decodes a little-endian multipatch shape buffer into typed arrays, in one pass in the
 * constructor. A single ByteBuffer cursor reads, in a fixed order, the shape type, extent, part
 * and point data, Z values, optional M values, IDs, normals, an optional texture section and an
 * optional material section. checkCount checks each variable-length count against the bytes left
 * before its array is allocated. The material section is an offset table followed by MaterialBlock
 * ranges, and each block parses MaterialProperty entries until its end offset. The getters hand
 * back the stored arrays, and the static helpers load a file into the byte array, stream
 * ByteBuffers to outputs and build the tab-separated dump that toString returns.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using java.io;
using java.nio;
using StringBuilder = java.lang.StringBuilder;

namespace com.esri.filegdbapi
{
	[Modifiers(Modifiers.Super, true)]
	[global::IKVM.Attributes.Implements(new string[]
	{
		"com.esri.filegdb.IMultiPatchShapeBuffer"
	})]
	internal class MultiPatchShapeBufferJ : global::java.lang.Object, global::com.esri.filegdb.IMultiPatchShapeBuffer
	{
		public const byte esriTextureCompressionNever = 1;

		public const byte esriTextureCompressionNone = 2;

		public const byte esriTextureCompressionJPEG = 3;

		public const byte esriTextureCompressionJPEGPlus = 4;

		private const int HEAD = 2;

		private const int TAIL = 2;

		private global::com.esri.filegdb.IShapeBuffer.ShapeType shapeType;

		// Four doubles read straight after the shape type; getExtent returns this array.
		private double[] box = new double[4];

		private int numParts;

		private int numPoints;

		// One int per part, read as stored; these and the descriptors both come before the point
		// data.
		private int[] parts;

		// Packed ints, one per part: getMaterialIndex and format read the material index from the
		// upper 16 bits, and format takes the part type from the low 4 bits.
		private int[] partDescriptors;

		// Interleaved x,y pairs, so its length is numPoints * 2 and point i sits at indexes 2i and
		// 2i+1.
		private double[] points;

		private double[] zMinMax = new double[2];

		private double[] zs;

		private int numMs;

		// Filled only when numMs > 0; otherwise both entries stay 0.0, and getMExtent returns
		// that.
		private double[] mMinMax = new double[2];

		private double[] ms;

		private int numIds;

		private int[] ids;

		private int numNormals;

		private float[] normals;

		private int numTex;

		private int texDim;

		// Stays null unless numTex > 0; when set it holds one int per part.
		private int[] texParts;

		// numTex * texDim floats, grouped texDim per texture coordinate; null when there are no
		// textures.
		private float[] texCoords;

		private int numMaterials;

		private int texCompType;

		// numMaterials + 1 ints, offsets from the end of this table: entry 0 is where block 0
		// begins, which is also the length of extra, and entries i and i+1 bound block i.
		private int[] materials;

		private MultiPatchShapeBufferJ.MaterialBlock[] material;

		// Bytes between the offset table and the first material block; empty when materials[0] is
		// 0.
		private byte[] extra;

		// Index in buffer of the first material block, used by getMaterialBlockSize and
		// getMaterials.
		private int materialPos;

		// The caller's array, held by reference; materialPos is an index into it, and shapeBuffer
		// returns it.
		private byte[] buffer;

		// Material type codes matched by the MaterialProperty switch; type 11 also ends a
		// MaterialBlock.
		public const int MATERIAL_COLOR = 1;

		public const int MATERIAL_TEXTURE_MAP = 2;

		public const int MATERIAL_TRANSPARENCY = 3;

		public const int MATERIAL_SHININESS = 4;

		public const int MATERIAL_SHARED_TEXTURE = 5;

		public const int MATERIAL_CULL_BACKFACES = 6;

		public const int MATERIAL_EDGE_COLOR = 9;

		public const int MATERIAL_EDGE_WIDTH = 10;

		public const int MATERIAL_UNUSED = 11;

		public const int MATERIAL_NAME = 12;

		public const int MATERIAL_URL_TEXTURE = 13;

		public const int MATERIAL_LAST = 14;

		// Chunk size of 1 MiB, matching the literal used by copy(ByteBuffer, OutputStream, bool).
		internal const int BUFFER_SZ = 1048576;

		[LineNumberTable(new byte[]
		{
			159,
			118,
			98,
			233,
			6,
			237,
			76,
			237,
			70,
			237,
			105,
			104,
			104,
			109,
			114,
			109,
			48,
			135,
			109,
			109,
			114,
			109,
			47,
			135,
			114,
			111,
			48,
			137,
			116,
			111,
			49,
			137,
			112,
			112,
			114,
			111,
			49,
			137,
			109,
			106,
			112,
			144,
			114,
			111,
			49,
			137,
			109,
			114,
			111,
			48,
			137,
			109,
			116,
			111,
			48,
			137,
			109,
			109,
			109,
			114,
			111,
			48,
			137,
			121,
			111,
			48,
			169,
			109,
			109,
			109,
			116,
			111,
			105,
			16,
			201,
			105,
			107,
			116,
			144,
			141,
			109,
			114,
			111,
			116,
			30,
			233,
			69
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public MultiPatchShapeBufferJ(byte[] buffer)
		{
			// ByteBuffer.wrap shares this array, so buffer positions equal array indexes, which
			// lets materialPos be used directly against buffer later.
			this.buffer = buffer;
			ByteBuffer byteBuffer = ByteBuffer.wrap(buffer);
			// Every multi-byte field is little-endian; under ByteBuffer's default big-endian order
			// every count and coordinate would be misread.
			byteBuffer.order(global::java.nio.ByteOrder.LITTLE_ENDIAN);
			this.shapeType = new global::com.esri.filegdb.IShapeBuffer.ShapeType(byteBuffer.getInt());
			for (int i = 0; i < this.box.Length; i++)
			{
				this.box[i] = (double)byteBuffer.getDouble();
			}
			this.numParts = byteBuffer.getInt();
			this.numPoints = byteBuffer.getInt();
			// Eight bytes per part covers the parts and partDescriptors arrays together (4 bytes
			// each); for example numParts = 3 needs 24 bytes remaining.
			MultiPatchShapeBufferJ.checkCount(byteBuffer, (long)this.numParts, 8);
			this.parts = new int[this.numParts];
			for (int j = 0; j < this.parts.Length; j++)
			{
				this.parts[j] = byteBuffer.getInt();
			}
			this.partDescriptors = new int[this.numParts];
			for (int k = 0; k < this.partDescriptors.Length; k++)
			{
				this.partDescriptors[k] = byteBuffer.getInt();
			}
			// Sixteen bytes per point is two doubles; the check runs before allocation, so a
			// corrupt count throws BufferUnderflowException instead of allocating a huge array.
			MultiPatchShapeBufferJ.checkCount(byteBuffer, (long)this.numPoints, 16);
			this.points = new double[this.numPoints * 2];
			for (int l = 0; l < this.points.Length; l++)
			{
				this.points[l] = (double)byteBuffer.getDouble();
			}
			// The Z range and one Z per point are read whatever the shape type flags say, and zs
			// has no count check of its own: a short buffer surfaces as BufferUnderflowException
			// from getDouble.
			this.zMinMax[0] = (double)byteBuffer.getDouble();
			this.zMinMax[1] = (double)byteBuffer.getDouble();
			this.zs = new double[this.numPoints];
			for (int m = 0; m < this.zs.Length; m++)
			{
				this.zs[m] = (double)byteBuffer.getDouble();
			}
			this.numMs = byteBuffer.getInt();
			// The M range is stored only when M values follow, so its presence depends on the
			// count read just before.
			if (this.numMs > 0)
			{
				this.mMinMax[0] = (double)byteBuffer.getDouble();
				this.mMinMax[1] = (double)byteBuffer.getDouble();
			}
			MultiPatchShapeBufferJ.checkCount(byteBuffer, (long)this.numMs, 8);
			this.ms = new double[this.numMs];
			for (int n = 0; n < this.ms.Length; n++)
			{
				this.ms[n] = (double)byteBuffer.getDouble();
			}
			this.numIds = byteBuffer.getInt();
			// Each ID is a 4-byte int.
			MultiPatchShapeBufferJ.checkCount(byteBuffer, (long)this.numIds, 4);
			this.ids = new int[this.numIds];
			for (int num = 0; num < this.ids.Length; num++)
			{
				this.ids[num] = byteBuffer.getInt();
			}
			this.numNormals = byteBuffer.getInt();
			// Twelve bytes per normal, three floats, stored flat as x,y,z triples.
			MultiPatchShapeBufferJ.checkCount(byteBuffer, (long)this.numNormals, 12);
			this.normals = new float[this.numNormals * 3];
			for (int num2 = 0; num2 < this.normals.Length; num2++)
			{
				this.normals[num2] = byteBuffer.getFloat();
			}
			this.numTex = byteBuffer.getInt();
			// The texture section exists only when numTex > 0: texDim first, then one texParts int
			// per part, then numTex * texDim floats.
			if (this.numTex > 0)
			{
				this.texDim = byteBuffer.getInt();
				this.texParts = new int[this.numParts];
				for (int num3 = 0; num3 < this.texParts.Length; num3++)
				{
					this.texParts[num3] = byteBuffer.getInt();
				}
				// The product is formed in long so the check itself cannot overflow; e.g. numTex
				// 1000 and texDim 2 need 2000 floats, 8000 bytes.
				MultiPatchShapeBufferJ.checkCount(byteBuffer, (long)this.numTex * (long)this.texDim, 4);
				this.texCoords = new float[this.numTex * this.texDim];
				for (int num4 = 0; num4 < this.texCoords.Length; num4++)
				{
					this.texCoords[num4] = byteBuffer.getFloat();
				}
			}
			this.numMaterials = byteBuffer.getInt();
			// The material section exists only when numMaterials > 0: a compression type int, then
			// the offset table, the extra bytes and the blocks.
			if (this.numMaterials > 0)
			{
				this.texCompType = byteBuffer.getInt();
				// The check covers numMaterials ints, but the table holds one more entry; each int
				// is read only while bytes remain, and any entry not read stays 0.
				MultiPatchShapeBufferJ.checkCount(byteBuffer, (long)this.numMaterials, 4);
				this.materials = new int[this.numMaterials + 1];
				for (int num5 = 0; num5 < this.materials.Length; num5++)
				{
					if (byteBuffer.hasRemaining())
					{
						this.materials[num5] = byteBuffer.getInt();
					}
				}
				// Every material offset in the table is relative to this position, just past the
				// table.
				int position = byteBuffer.position();
				if (this.materials[0] != 0)
				{
					MultiPatchShapeBufferJ.checkCount(byteBuffer, (long)this.materials[0], 1);
					this.extra = new byte[this.materials[0]];
					byteBuffer.get(this.extra);
				}
				else
				{
					this.extra = new byte[0];
				}
				this.materialPos = byteBuffer.position();
				this.material = new MultiPatchShapeBufferJ.MaterialBlock[this.numMaterials];
				for (int num6 = 0; num6 < this.material.Length; num6++)
				{
					// Block i is parsed from base + materials[i] up to base + materials[i+1]; e.g.
					// table {4, 20, 35} gives 4 extra bytes, block 0 over [base+4, base+20) and
					// block 1 over [base+20, base+35).
					byteBuffer.position(position + this.materials[num6]);
					this.material[num6] = new MultiPatchShapeBufferJ.MaterialBlock(byteBuffer, position + this.materials[num6 + 1]);
				}
			}
		}

		// Returns the stored array itself, so changes the caller makes are seen by this object;
		// the other array getters behave the same way.
		[Throws(new string[]
		{
			"com.esri.filegdb.GeodatabaseException"
		})]
		[LineNumberTable(326)]
		public virtual int[] getParts()
		{
			return this.parts;
		}

		[Throws(new string[]
		{
			"com.esri.filegdb.GeodatabaseException"
		})]
		[LineNumberTable(330)]
		public virtual double[] getPoints()
		{
			return this.points;
		}

		[Throws(new string[]
		{
			"com.esri.filegdb.GeodatabaseException"
		})]
		[LineNumberTable(338)]
		public virtual double[] getZs()
		{
			return this.zs;
		}

		[Throws(new string[]
		{
			"com.esri.filegdb.GeodatabaseException"
		})]
		[LineNumberTable(566)]
		public virtual int[] getPartDescriptors()
		{
			return this.partDescriptors;
		}

		[Throws(new string[]
		{
			"com.esri.filegdb.GeodatabaseException"
		})]
		[LineNumberTable(274)]
		public virtual global::com.esri.filegdb.IShapeBuffer.ShapeType getShapeType()
		{
			return this.shapeType;
		}

		// Tests bit 26 of the raw value of the shape type passed in, not of this buffer's own
		// shapeType.
		[LineNumberTable(298)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual bool hasTextures(global::com.esri.filegdb.IShapeBuffer.ShapeType shapeType)
		{
			return (shapeType.getRaw() & 67108864) != 0;
		}

		// The two counts are always written; the arrays are filled only when textures exist and
		// both arrays are non-null. Each copy takes the smaller of the two lengths, so a short
		// destination just gets truncated, with no error.
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			158,
			255,
			130,
			111,
			111,
			113,
			127,
			0,
			159,
			0
		})]
		[Throws(new string[]
		{
			"com.esri.filegdb.GeodatabaseException"
		})]
		public virtual void getTextures(global::com.esri.filegdb.Num numTextures, global::com.esri.filegdb.Num textureDimension, int[] textureParts, float[] textureCoords)
		{
			numTextures.value = (double)this.numTex;
			textureDimension.value = (double)this.texDim;
			if (this.numTex > 0 && textureParts != null && textureCoords != null)
			{
				Array.Copy(this.texCoords, 0, textureCoords, 0, global::System.Math.Min(textureCoords.Length, this.texCoords.Length));
				Array.Copy(this.texParts, 0, textureParts, 0, global::System.Math.Min(textureParts.Length, this.texParts.Length));
			}
		}

		// Counts every byte from the first material block to the end of the buffer; e.g. a
		// 500-byte buffer with materialPos 380 gives 120.
		[LineNumberTable(592)]
		public virtual int getMaterialBlockSize()
		{
			return this.buffer.Length - this.materialPos;
		}

		// Tests bit 24 of the raw value of the shape type passed in.
		[LineNumberTable(302)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual bool hasMaterials(global::com.esri.filegdb.IShapeBuffer.ShapeType shapeType)
		{
			return (shapeType.getRaw() & 16777216) != 0;
		}

		// The counts are always written; when materials exist, materialParts gets the offset
		// table, including its extra last entry, and materials gets the raw bytes from materialPos
		// onward, each truncated to the smaller length.
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			158,
			253,
			162,
			111,
			111,
			113,
			125,
			159,
			6
		})]
		[Throws(new string[]
		{
			"com.esri.filegdb.GeodatabaseException"
		})]
		public virtual void getMaterials(global::com.esri.filegdb.Num numMaterials, global::com.esri.filegdb.Num compressionType, int[] materialParts, byte[] materials)
		{
			numMaterials.value = (double)this.numMaterials;
			compressionType.value = (double)this.texCompType;
			if (this.numMaterials > 0 && materialParts != null && materials != null)
			{
				Array.Copy(this.materials, 0, materialParts, 0, global::System.Math.Min(this.materials.Length, materialParts.Length));
				Array.Copy(this.buffer, this.materialPos, materials, 0, global::System.Math.Min(materials.Length, this.getMaterialBlockSize()));
			}
		}

		[LineNumberTable(596)]
		public virtual MultiPatchShapeBufferJ.MaterialBlock[] getMaterialBlocks()
		{
			return this.material;
		}

		// An arithmetic shift by 16: descriptor 0x00030005 gives material index 3. An index
		// outside the parts throws IndexOutOfRangeException.
		[LineNumberTable(357)]
		public virtual int getMaterialIndex(int partIdx)
		{
			return this.partDescriptors[partIdx] >> 16;
		}

		// The division avoids overflow in count * elemSize: with 10 bytes remaining and elemSize 4
		// the limit is 10 / 4 = 2, so count 3 throws, and so does any negative count.
		[LineNumberTable(new byte[]
		{
			159,
			2,
			66,
			104,
			109
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void checkCount(ByteBuffer bb, long count, int elemSize)
		{
			if (count < 0L || count > (long)bb.remaining() / (long)elemSize)
			{
				throw new BufferUnderflowException();
			}
		}

		// The direct buffer uses native order; texture bytes are copied in raw, so the order does
		// not change them.
		private static ByteBuffer allocateDirect(int size)
		{
			ByteBuffer byteBuffer = global::java.nio.ByteBuffer.allocateDirect(size);
			byteBuffer.order(global::java.nio.ByteOrder.nativeOrder());
			return byteBuffer;
		}

		// The array is sized from f.length() cast to int. A missing file, a read failure or a
		// short read is rethrown as GeodatabaseException carrying the original message. A
		// zero-length file returns an empty array without being opened, and the constructor then
		// fails on its first getInt.
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Throws(new string[]
		{
			"com.esri.filegdb.GeodatabaseException"
		})]
		[LineNumberTable(new byte[]
		{
			159,
			99,
			98,
			105,
			146,
			110,
			102,
			136,
			151,
			104,
			58,
			106,
			151,
			99,
			99
		})]
		private static byte[] readFully(global::java.io.File f)
		{
			byte[] result;
			try
			{
				if (!f.exists())
				{
					string _absolutePath = f.getAbsolutePath();
					throw new global::java.io.FileNotFoundException(_absolutePath);
				}
				result = new byte[(int)f.length()];
				if (result.Length > 0)
				{
					InputStream inputStream = new FileInputStream(f);
					try
					{
						MultiPatchShapeBufferJ.copy(inputStream, result);
					}
					catch (Exception)
					{
						// The stream is closed on both the failure path and the success path
						// below; close errors are printed, not thrown.
						MultiPatchShapeBufferJ.closeWithoutException(inputStream);
						throw;
					}
					MultiPatchShapeBufferJ.closeWithoutException(inputStream);
				}
			}
			catch (global::System.Exception ex)
			{
				throw new global::com.esri.filegdb.GeodatabaseException(global::java.lang.Throwable.instancehelper_getMessage(ex));
			}
			return result;
		}

		// Loops until the array is full. A read returning 0 or -1 throws EOFException, so a source
		// shorter than expected fails instead of leaving zeros. An empty array also throws,
		// because read returns 0 when asked for zero bytes, which is why readFully skips empty
		// files.
		[Throws(new string[]
		{
			"java.io.IOException"
		})]
		[LineNumberTable(new byte[]
		{
			158,
			248,
			66,
			131,
			110,
			101,
			140,
			101,
			102
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void copy(global::java.io.InputStream @in, byte[] buffer)
		{
			int num = 0;
			do
			{
				int num2 = @in.read(buffer, num, buffer.Length - num);
				if (num2 <= 0)
				{
					throw new EOFException();
				}
				num += num2;
			}
			while (num < buffer.Length);
		}

		// Closes the stream and returns the IOException after printing its stack trace, rather
		// than throwing it; null gives null.
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			158,
			237,
			162,
			100,
			163,
			103,
			120,
			98,
			103
		})]
		private static IOException closeWithoutException(InputStream stream)
		{
			if (stream == null)
			{
				return null;
			}
			try
			{
				stream.close();
			}
			catch (global::java.io.IOException ex)
			{
				global::java.lang.Throwable.instancehelper_printStackTrace(ex);
				return ex;
			}
			return null;
		}

		// Writes one dump line: field, a tab, the value, a newline.
		[LineNumberTable(new byte[]
		{
			159,
			78,
			130,
			125
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void append(StringBuilder result, string field, string value)
		{
			result.append(field).append('\t').append(value).append('\n');
		}

		// Compact by default: long arrays are cut to their head and tail groups.
		[LineNumberTable(new byte[]
		{
			159,
			85,
			130,
			109
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void append(StringBuilder result, string field, object values, int elems)
		{
			MultiPatchShapeBufferJ.append(result, field, values, elems, true);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159,
			77,
			130,
			112
		})]
		private static void append(StringBuilder result, string field, int value)
		{
			MultiPatchShapeBufferJ.append(result, field, global::java.lang.Integer.toString(value));
		}

		[LineNumberTable(new byte[]
		{
			159,
			76,
			130,
			113
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void append(StringBuilder result, string field, double value)
		{
			MultiPatchShapeBufferJ.append(result, field, global::java.lang.Double.toString(value));
		}

		// Walks the array in groups of elems and writes each group on one line, with the group
		// index i / elems. In compact mode only the first two and last two groups print: for
		// points with 10 doubles and elems 2, start indexes 0, 2, 6 and 8 print and index 4 is
		// skipped. A null array writes nothing.
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159,
			84,
			129,
			68,
			104,
			106,
			117,
			127,
			11,
			103,
			101,
			138,
			247,
			60,
			231,
			70,
			234,
			55,
			234,
			76
		})]
		private static void append(StringBuilder result, string field, object values, int elems, bool compact)
		{
			if (values == null)
			{
				return;
			}
			bool flag = compact;
			int length = global::java.lang.reflect.Array.getLength(values);
			for (int i = 0; i < length; i++)
			{
				bool flag2 = !flag || i < elems * 2 || i >= length - elems * 2;
				if (flag2)
				{
					result.append(field).append('[').append(i / elems).append("]\t");
					for (int j = 0; j < elems; j++)
					{
						bool flag3 = j > 0;
						if (flag3)
						{
							result.append(',');
						}
						result.append(MultiPatchShapeBufferJ.format(field, global::java.lang.reflect.Array.get(values, i + j)));
					}
					result.append('\n');
				}
				i += elems - 1;
			}
		}

		// partDescriptors values are unpacked into labelled bit fields followed by the hex value;
		// e.g. 0x00020006 gives PartType.values()[6], level of detail 0, priority 0, material 2.
		// Bytes print as unsigned hex, so -1 shows as "ff", and everything else uses its own
		// toString.
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159,
			80,
			130,
			113,
			114,
			159,
			104
		})]
		private static string format(string field, object value)
		{
			bool flag = global::java.lang.String.instancehelper_equals("partDescriptors", field);
			string result;
			if (flag)
			{
				int num = ((global::java.lang.Integer)value).intValue();
				result = new StringBuilder().append("partType=").append(global::com.esri.filegdb.IMultiPatchShapeBuffer.PartType.values()[num & 15]).append(",levelOfDetail=").append(num >> 6 & 63).append(",priority=").append(num >> 10 & 63).append(",material=").append(num >> 16 & 65535).append(" [").append(global::java.lang.Integer.toHexString(num)).append(']').toString();
			}
			else
			{
				result = ((value is global::java.lang.Byte) ? global::java.lang.Integer.toHexString(((global::java.lang.Byte)value).intValue() & 255) : global::java.lang.Object.instancehelper_toString(value));
			}
			return result;
		}

		// Copies from the buffer's current position to its limit in chunks of up to 1 MiB and
		// returns the byte count, moving the input's position to its limit; e.g. 2.5 MiB remaining
		// goes as 1 MiB, 1 MiB and 0.5 MiB. Non-IO failures are wrapped in IOException. When close
		// is true the output is closed in finally, so it is closed on failure too.
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Throws(new string[]
		{
			"java.io.IOException"
		})]
		[LineNumberTable(new byte[]
		{
			158,
			244,
			161,
			67,
			100,
			145,
			100,
			145,
			132,
			108,
			118,
			107,
			106,
			230,
			61,
			244,
			69,
			103,
			252,
			70,
			100,
			136,
			236,
			61,
			100,
			232,
			57,
			104,
			99,
			201,
			100,
			136,
			230,
			58,
			99,
			142,
			100,
			136
		})]
		public static long copy(global::java.nio.ByteBuffer @in, global::java.io.OutputStream @out, bool close)
		{
			bool flag = @in == null;
			if (flag)
			{
				throw new IOException("input is null");
			}
			bool flag2 = @out == null;
			if (flag2)
			{
				throw new IOException("output is null");
			}
			long num = 0L;
			try
			{
				byte[] array = new byte[1048576];
				int num2 = global::java.lang.Math.min(@in.remaining(), 1048576);
				while (num2 > 0)
				{
					@in.get(array, 0, num2);
					@out.write(array, 0, num2);
					num += (long)num2;
					num2 = global::java.lang.Math.min(@in.remaining(), 1048576);
				}
				@out.flush();
				return num;
			}
			catch (global::java.io.IOException)
			{
				throw;
			}
			catch (global::System.Exception ex)
			{
				throw new IOException(ex);
			}
			finally
			{
				if (close)
				{
					MultiPatchShapeBufferJ.closeWithoutException(@out);
				}
			}
		}

		// Same contract as the input-stream overload: print and return any close error, and give
		// null for a null stream.
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			158,
			233,
			66,
			100,
			163,
			103,
			120,
			98,
			103
		})]
		public static IOException closeWithoutException(OutputStream stream)
		{
			if (stream == null)
			{
				return null;
			}
			try
			{
				stream.close();
			}
			catch (global::java.io.IOException ex)
			{
				global::java.lang.Throwable.instancehelper_printStackTrace(ex);
				return ex;
			}
			return null;
		}

		// Reads the whole file first through readFully, then parses it with the byte-array
		// constructor.
		[Throws(new string[]
		{
			"com.esri.filegdb.GeodatabaseException"
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159,
			119,
			98,
			111
		})]
		public MultiPatchShapeBufferJ(global::java.io.File file) : this(MultiPatchShapeBufferJ.readFully(file))
		{
		}

		// Dumps every field in parse order. texParts and texCoords appear only when they were
		// read, and texCoords is grouped by texDim. texCompStyle indexes TexCompStyle.values()
		// with texCompType, which stays 0 when there are no materials. Material blocks print
		// uncompacted.
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159,
			94,
			130,
			103,
			119,
			115,
			114,
			114,
			115,
			115,
			115,
			116,
			116,
			115,
			114,
			116,
			116,
			115,
			114,
			115,
			114,
			115,
			114,
			114,
			105,
			147,
			114,
			152,
			114,
			125,
			115,
			115,
			116
		})]
		public override string toString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			MultiPatchShapeBufferJ.append(stringBuilder, "shapeType", this.shapeType.toString());
			MultiPatchShapeBufferJ.append(stringBuilder, "box", this.box, 1);
			MultiPatchShapeBufferJ.append(stringBuilder, "numParts", this.numParts);
			MultiPatchShapeBufferJ.append(stringBuilder, "numPoints", this.numPoints);
			MultiPatchShapeBufferJ.append(stringBuilder, "parts", this.parts, 1);
			MultiPatchShapeBufferJ.append(stringBuilder, "partDescriptors", this.partDescriptors, 1);
			MultiPatchShapeBufferJ.append(stringBuilder, "points", this.points, 2);
			MultiPatchShapeBufferJ.append(stringBuilder, "zMin", (double)this.zMinMax[0]);
			MultiPatchShapeBufferJ.append(stringBuilder, "zMax", (double)this.zMinMax[1]);
			MultiPatchShapeBufferJ.append(stringBuilder, "zs", this.zs, 1);
			MultiPatchShapeBufferJ.append(stringBuilder, "numMs", this.numMs);
			MultiPatchShapeBufferJ.append(stringBuilder, "mMin", (double)this.mMinMax[0]);
			MultiPatchShapeBufferJ.append(stringBuilder, "mMax", (double)this.mMinMax[1]);
			MultiPatchShapeBufferJ.append(stringBuilder, "ms", this.ms, 1);
			MultiPatchShapeBufferJ.append(stringBuilder, "numIDs", this.numIds);
			MultiPatchShapeBufferJ.append(stringBuilder, "ids", this.ids, 1);
			MultiPatchShapeBufferJ.append(stringBuilder, "numNormals", this.numNormals);
			MultiPatchShapeBufferJ.append(stringBuilder, "normals", this.normals, 3);
			MultiPatchShapeBufferJ.append(stringBuilder, "numTex", this.numTex);
			MultiPatchShapeBufferJ.append(stringBuilder, "texDim", this.texDim);
			bool flag = this.texParts != null;
			if (flag)
			{
				MultiPatchShapeBufferJ.append(stringBuilder, "texParts", this.texParts, 1);
			}
			bool flag2 = this.texCoords != null && this.texDim > 0;
			if (flag2)
			{
				MultiPatchShapeBufferJ.append(stringBuilder, "texCoords", this.texCoords, this.texDim);
			}
			MultiPatchShapeBufferJ.append(stringBuilder, "numMaterials", this.numMaterials);
			MultiPatchShapeBufferJ.append(stringBuilder, "texCompStyle", global::com.esri.filegdb.IMultiPatchShapeBuffer.TexCompStyle.values()[this.texCompType].name());
			MultiPatchShapeBufferJ.append(stringBuilder, "materials", this.materials, 1);
			MultiPatchShapeBufferJ.append(stringBuilder, "extra", this.extra, 1);
			MultiPatchShapeBufferJ.append(stringBuilder, "material", this.material, 1, false);
			return stringBuilder.toString();
		}

		// Always reports non-empty, whatever the parsed counts are.
		[LineNumberTable(270)]
		public virtual bool isEmpty()
		{
			return false;
		}

		// Tests the sign bit, bit 31, of the raw value of the shape type passed in.
		[LineNumberTable(278)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual bool hasZs(global::com.esri.filegdb.IShapeBuffer.ShapeType shapeType)
		{
			return (shapeType.getRaw() & int.MinValue) != 0;
		}

		// Tests bit 30 of the raw value of the shape type passed in.
		[LineNumberTable(282)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual bool hasMs(global::com.esri.filegdb.IShapeBuffer.ShapeType shapeType)
		{
			return (shapeType.getRaw() & 1073741824) != 0;
		}

		// Tests bit 28 of the raw value of the shape type passed in.
		[LineNumberTable(286)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual bool hasIDs(global::com.esri.filegdb.IShapeBuffer.ShapeType shapeType)
		{
			return (shapeType.getRaw() & 268435456) != 0;
		}

		// Tests bit 29 of the raw value of the shape type passed in.
		[LineNumberTable(290)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual bool hasCurves(global::com.esri.filegdb.IShapeBuffer.ShapeType shapeType)
		{
			return (shapeType.getRaw() & 536870912) != 0;
		}

		// Tests bit 27 of the raw value of the shape type passed in.
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(294)]
		public virtual bool hasNormals(global::com.esri.filegdb.IShapeBuffer.ShapeType shapeType)
		{
			return (shapeType.getRaw() & 134217728) != 0;
		}

		// Delegates to the shape type parsed from the first int of the buffer.
		[LineNumberTable(306)]
		[Throws(new string[]
		{
			"com.esri.filegdb.GeodatabaseException"
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual global::com.esri.filegdb.IShapeBuffer.GeometryType getGeometryType()
		{
			return this.getShapeType().getGeometryType();
		}

		[LineNumberTable(310)]
		public virtual byte[] shapeBuffer()
		{
			return this.buffer;
		}

		[Throws(new string[]
		{
			"com.esri.filegdb.GeodatabaseException"
		})]
		[LineNumberTable(314)]
		public virtual double[] getExtent()
		{
			return this.box;
		}

		[Throws(new string[]
		{
			"com.esri.filegdb.GeodatabaseException"
		})]
		[LineNumberTable(318)]
		public virtual int getNumParts()
		{
			return this.numParts;
		}

		[Throws(new string[]
		{
			"com.esri.filegdb.GeodatabaseException"
		})]
		[LineNumberTable(322)]
		public virtual int getNumPoints()
		{
			return this.numPoints;
		}

		// Two entries, min then max, read whether or not the shape type has Zs.
		[LineNumberTable(334)]
		[Throws(new string[]
		{
			"com.esri.filegdb.GeodatabaseException"
		})]
		public virtual double[] getZExtent()
		{
			return this.zMinMax;
		}

		[Throws(new string[]
		{
			"com.esri.filegdb.GeodatabaseException"
		})]
		[LineNumberTable(342)]
		public virtual double[] getMExtent()
		{
			return this.mMinMax;
		}

		[LineNumberTable(346)]
		[Throws(new string[]
		{
			"com.esri.filegdb.GeodatabaseException"
		})]
		public virtual double[] getMs()
		{
			return this.ms;
		}

		[Throws(new string[]
		{
			"com.esri.filegdb.GeodatabaseException"
		})]
		[LineNumberTable(350)]
		public virtual int[] getIDs()
		{
			return this.ids;
		}

		// Has no body, so the extent keeps the values read from the buffer.
		[Throws(new string[]
		{
			"com.esri.filegdb.GeodatabaseException"
		})]
		[LineNumberTable(354)]
		public virtual void calculateExtent()
		{
		}

		[Throws(new string[]
		{
			"com.esri.filegdb.GeodatabaseException"
		})]
		[LineNumberTable(570)]
		public virtual float[] getNormals()
		{
			return this.normals;
		}

		// Wraps the file in a buffered stream and passes close = true, so the file is closed once
		// the copy ends or fails.
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Throws(new string[]
		{
			"java.io.IOException"
		})]
		[LineNumberTable(612)]
		public static long copy(ByteBuffer @in, File file)
		{
			FileOutputStream stream = new FileOutputStream(file);
			BufferedOutputStream output = new BufferedOutputStream(stream);
			bool close = true;
			return MultiPatchShapeBufferJ.copy(@in, output, close);
		}

		// One material entry: a type byte followed by a payload whose layout depends on the type.
		// The constructor leaves the buffer just past the entry, which is what lets MaterialBlock
		// read entries back to back.
		[Modifiers(Modifiers.Super, true)]
		[InnerClass(null, Modifiers.Public | Modifiers.Static)]
		internal class MaterialProperty : global::java.lang.Object
		{
			/// <summary>
			/// Static and shared by every instance; toOBJ increments it to name texture files
			/// texture0.jpg, texture1.jpg and so on, and nothing resets it.
			/// </summary>
			internal static int texCnt;

			public int materialType;

			public byte red;

			public byte green;

			public byte blue;

			public byte bpp;

			public int width;

			public int height;

			public int size;

			public int tcType;

			public java.nio.ByteBuffer texBuff;

			public java.nio.ByteBuffer alphaBuff;

			public int alphaOffset;

			public byte transparency;

			public byte shininess;

			public int materialIndex;

			public bool cullBackFaces;

			public string nameOrTexture;

			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(new byte[]
			{
				159,
				33,
				98,
				105,
				110,
				159,
				40,
				110,
				110,
				110,
				134,
				110,
				109,
				109,
				109,
				109,
				104,
				107,
				143,
				117,
				114,
				110,
				107,
				112,
				141,
				105,
				134,
				110,
				134,
				110,
				134,
				109,
				134,
				104,
				134,
				110,
				110,
				110,
				134,
				116,
				131,
				163,
				104,
				104,
				105,
				114,
				131,
				107,
				105,
				209
			})]
			public MaterialProperty(global::java.nio.ByteBuffer bb)
			{
				// The type byte is read as signed, so values above 127 become negative and fall
				// into default, which reads nothing more.
				this.materialType = (int)((sbyte)bb.get());
				int num = this.materialType;
				int num2;
				byte[] bytes;
				switch (num)
				{
				case 1:
					this.red = (byte)((sbyte)bb.get());
					this.green = (byte)((sbyte)bb.get());
					this.blue = (byte)((sbyte)bb.get());
					break;
				case 2:
				{
					// Texture header: bpp byte, width and height as signed shorts, then size and
					// tcType ints.
					this.bpp = (byte)((sbyte)bb.get());
					this.width = bb.getShort();
					this.height = bb.getShort();
					this.size = bb.getInt();
					this.tcType = bb.getInt();
					int limit = bb.limit();
					// With 4 bytes per pixel the last 4 bytes counted in size hold an alpha
					// offset, so the image takes size - 4 bytes; e.g. size 1004 gives 1000 image
					// bytes followed by the offset.
					bool flag = (int)this.bpp == 4;
					if (flag)
					{
						this.size -= 4;
					}
					// Narrowing the limit makes put(bb) copy exactly size bytes and advance bb
					// past them.
					bb.limit(bb.position() + this.size);
					this.texBuff = MultiPatchShapeBufferJ.allocateDirect(this.size);
					this.texBuff.put(bb);
					// After flip, texBuff holds the image from position 0 to its limit, ready to
					// be written out.
					this.texBuff.flip();
					bool flag2 = (int)this.bpp == 4;
					if (flag2)
					{
						bb.limit(bb.position() + 4);
						this.alphaOffset = bb.getInt();
					}
					// Restoring the saved limit keeps the rest of the buffer readable for later
					// entries and blocks.
					bb.limit(limit);
					break;
				}
				case 3:
					this.transparency = (byte)((sbyte)bb.get());
					break;
				case 4:
					this.shininess = (byte)((sbyte)bb.get());
					break;
				case 5:
					this.materialIndex = bb.getInt();
					break;
				case 6:
					// Type 6 has no payload; its presence alone sets the flag.
					this.cullBackFaces = true;
					break;
				case 9:
					this.red = (byte)((sbyte)bb.get());
					this.green = (byte)((sbyte)bb.get());
					this.blue = (byte)((sbyte)bb.get());
					break;
				case 10:
					// Edge width is one byte, read unsigned as 0 to 255.
					this.width = ((int)((sbyte)bb.get()) & 255);
					break;
				case 11:
					// Type 11 has no payload; MaterialBlock stops reading its block after it.
					break;
				case 12:
				case 13:
					// An int length followed by that many UTF-8 bytes, checked against the bytes
					// left before allocation.
					num2 = bb.getInt();
					MultiPatchShapeBufferJ.checkCount(bb, (long)num2, 1);
					bytes = new byte[num2];
					bb.get(bytes);
					this.nameOrTexture = global::System.Text.Encoding.UTF8.GetString(bytes);
					break;
				default:
					// Types 14 and above carry an int length and are skipped by it; types 7 and 8
					// and negative types consume only their type byte.
					bool flag3 = this.materialType >= 14;
					if (flag3)
					{
						int num3 = bb.getInt();
						bb.position(bb.position() + num3);
					}
					break;
				}
			}

			/// <summary>
			/// Starts with MaterialType.values()[materialType]; colours print as unsigned 0 to 255
			/// components, and types with no case print only the name.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(new byte[]
			{
				159,
				10,
				130,
				103,
				116,
				159,
				28,
				127,
				36,
				134,
				127,
				58,
				134,
				125,
				134,
				125,
				134,
				124,
				131,
				127,
				36,
				131,
				188
			})]
			public override string toString()
			{
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.append(global::com.esri.filegdb.IMultiPatchShapeBuffer.MaterialType.values()[this.materialType]);
				int num = this.materialType;
				switch (num)
				{
				case 1:
				case 9:
					stringBuilder.append('(').append((int)((sbyte)this.red) & 255).append(',').append((int)((sbyte)this.green) & 255).append(',').append((int)((sbyte)this.blue) & 255).append(')');
					break;
				case 2:
					stringBuilder.append('(').append(this.width).append('x').append(this.height).append('x').append((int)((sbyte)this.bpp)).append(',').append(global::com.esri.filegdb.IMultiPatchShapeBuffer.TexCompStyle.values()[this.tcType]).append(')');
					break;
				case 3:
					stringBuilder.append('(').append((int)((sbyte)this.transparency)).append(')');
					break;
				case 4:
					stringBuilder.append('(').append((int)((sbyte)this.shininess)).append(')');
					break;
				case 5:
					stringBuilder.append('(').append(this.materialIndex).append(')');
					break;
				case 10:
					stringBuilder.append('(').append(this.width).append(')');
					break;
				}
				return stringBuilder.toString();
			}

			/// <summary>
			/// Writes MTL lines. Type 1 writes fixed values plus a diffuse colour scaled to 0..1.
			/// Type 2 writes texBuff to the next texture&lt;N&gt;.jpg in the OBJ file's folder and
			/// refers to it with map_Kd. The copy moves texBuff's position to its limit, so copying
			/// the same property again writes zero bytes.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			[Throws(new string[]
			{
				"java.io.IOException"
			})]
			[LineNumberTable(new byte[]
			{
				159,
				16,
				66,
				158,
				108,
				127,
				67,
				108,
				108,
				108,
				108,
				108,
				108,
				134,
				127,
				35,
				110,
				191,
				9
			})]
			public virtual void toOBJ(File obj, PrintWriter @out)
			{
				int num = this.materialType;
				if (num == 1)
				{
					@out.println("Ka 0 0 0");
					@out.println(new StringBuilder().append("Kd ").append(MultiPatchShapeBufferJ.MaterialProperty.col((byte)this.red)).append(" ").append(MultiPatchShapeBufferJ.MaterialProperty.col((byte)this.green)).append(" ").append(MultiPatchShapeBufferJ.MaterialProperty.col((byte)this.blue)).toString());
					@out.println("d 1.0");
					@out.println("Tf 1.0 1.0 1.0");
					@out.println("Ni 1.0");
					@out.println("illum 3");
					@out.println("Ks 0 0 0");
					@out.println("Ns 0");
				}
				else if (num == 2)
				{
					File parentFile = obj.getParentFile();
					File file = new File(parentFile, new StringBuilder().append("texture").append(MultiPatchShapeBufferJ.MaterialProperty.texCnt++).append(".jpg").toString());
					MultiPatchShapeBufferJ.copy(this.texBuff, file);
					@out.println(new StringBuilder().append("map_Kd ").append(file.getName()).toString());
				}
			}

			/// <summary>
			/// Maps the unsigned byte to 0..1: 255 gives 1.0 and 128 gives about 0.50196.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(new byte[]
			{
				159,
				11,
				97,
				68
			})]
			private static string col(byte col)
			{
				int num = (int)((sbyte)col);
				return global::java.lang.Float.toString((float)((num & 255) / 255f));
			}
		}

		// Holds the properties that lie between two consecutive material offsets.
		[Modifiers(Modifiers.Super, true)]
		[InnerClass(null, Modifiers.Public | Modifiers.Static)]
		internal class MaterialBlock : global::java.lang.Object
		{
			[Signature("Ljava/util/List<Lcom/esri/filegdbapi/MultiPatchShapeBufferJ$MaterialProperty;>;")]
			internal global::java.util.List mps;

			[Signature("()Ljava/util/List<Lcom/esri/filegdbapi/MultiPatchShapeBufferJ$MaterialProperty;>;")]
			[LineNumberTable(400)]
			public virtual global::java.util.List getProps()
			{
				return this.mps;
			}

			/// <summary>
			/// Reads properties while the position is below limit and stops early after a type 11
			/// entry. An entry that runs past limit is kept, and the loop ends at the next check.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(new byte[]
			{
				159,
				52,
				162,
				9,
				236,
				69,
				106,
				131,
				104,
				110,
				107
			})]
			public MaterialBlock(global::java.nio.ByteBuffer bb, int limit)
			{
				this.mps = new global::java.util.ArrayList();
				while (bb.position() < limit)
				{
					MultiPatchShapeBufferJ.MaterialProperty materialProperty = new MultiPatchShapeBufferJ.MaterialProperty(bb);
					this.mps.add(materialProperty);
					bool flag = materialProperty.materialType == 11;
					if (flag)
					{
						break;
					}
				}
			}

			/// <summary>
			/// Formats as {a,b,c}, with commas only between entries.
			/// </summary>
			[LineNumberTable(new byte[]
			{
				159,
				48,
				66,
				103,
				106,
				99,
				127,
				2,
				100,
				133,
				138,
				110,
				99,
				106
			})]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public override string toString()
			{
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.append('{');
				bool flag = true;
				global::java.util.Iterator iterator = this.mps.iterator();
				while (iterator.hasNext())
				{
					MultiPatchShapeBufferJ.MaterialProperty materialProperty = (MultiPatchShapeBufferJ.MaterialProperty)iterator.next();
					bool flag2 = flag;
					if (flag2)
					{
						flag = false;
					}
					else
					{
						stringBuilder.append(',');
					}
					stringBuilder.append(materialProperty.toString());
				}
				stringBuilder.append('}');
				return stringBuilder.toString();
			}

			/// <summary>
			/// Writes one newmtl section under the given name, then each property's lines in order.
			/// </summary>
			[LineNumberTable(new byte[]
			{
				159,
				44,
				98,
				127,
				2,
				127,
				2,
				107
			})]
			[Throws(new string[]
			{
				"java.io.IOException"
			})]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public virtual void toOBJ(File obj, PrintWriter @out, string name)
			{
				@out.println(new StringBuilder().append("newmtl ").append(name).toString());
				global::java.util.Iterator iterator = this.mps.iterator();
				while (iterator.hasNext())
				{
					MultiPatchShapeBufferJ.MaterialProperty materialProperty = (MultiPatchShapeBufferJ.MaterialProperty)iterator.next();
					materialProperty.toOBJ(obj, @out);
				}
			}
		}
	}
}
