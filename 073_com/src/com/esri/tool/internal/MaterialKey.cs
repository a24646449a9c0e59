/*
 * Describes one material as a hashable key of one of three kinds, chosen by the constructor used:
 * a plain RGBA colour, a texture colour map with optional alpha bytes, or PRT parameters
 * serialised to JSON with an optional rule package. Each constructor fills the other kinds' fields
 * with -1 or null and precomputes hash, and equals compares only the fields of this key's kind.
 * toMPMaterial turns the key into a multipatch material string through
 * MultipatchUtilities.createMultipatchMaterial, passing a flags word, a 16-slot int array and an
 * optional byte buffer; for PRT keys that buffer is a tagged little-endian blob built by encode.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;

namespace com.esri.tool.@internal
{
	[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Super, true)]
	public class MaterialKey : global::java.lang.Object
	{
		/// <summary>
		/// Set to -1 in the colour map and PRT kinds; equals reads the four colour floats only when
		/// both colorMap and prtParams are null.
		/// </summary>
		[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Private | global::IKVM.Attributes.Modifiers.Final)]
		private float red;

		[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Private | global::IKVM.Attributes.Modifiers.Final)]
		private float green;

		[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Private | global::IKVM.Attributes.Modifiers.Final)]
		private float blue;

		[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Private | global::IKVM.Attributes.Modifiers.Final)]
		private float alpha;

		[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Private | global::IKVM.Attributes.Modifiers.Final)]
		private int width;

		[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Private | global::IKVM.Attributes.Modifiers.Final)]
		private int height;

		/// <summary>
		/// Non-null only for texture keys; whether it is set decides the kind in equals, hasColor
		/// and hasColorMap.
		/// </summary>
		[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Private | global::IKVM.Attributes.Modifiers.Final)]
		private byte[] colorMap;

		/// <summary>
		/// Optional alpha bytes that getColorMapAndAlpha appends after colorMap.
		/// </summary>
		[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Private | global::IKVM.Attributes.Modifiers.Final)]
		private byte[] alphaT;

		[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Private | global::IKVM.Attributes.Modifiers.Final)]
		private byte tcType;

		/// <summary>
		/// Computed once in each constructor from that kind's data and returned unchanged by
		/// hashCode.
		/// </summary>
		[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Private | global::IKVM.Attributes.Modifiers.Final)]
		private int hash;

		/// <summary>
		/// UTF-8 bytes of the PRT parameters' JSON; whenever this is set, toMPMaterial takes the
		/// PRT path before checking anything else.
		/// </summary>
		[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Private | global::IKVM.Attributes.Modifiers.Final)]
		private byte[] prtParams;

		/// <summary>
		/// Rule package bytes read from the parameters' URL, or null if reading failed; encode
		/// writes an RPKd section only when this is present.
		/// </summary>
		[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Private | global::IKVM.Attributes.Modifiers.Final)]
		private byte[] rpk;

		/// <summary>
		/// Texture key; colorMap must be non-null because its length is read. The hash XORs
		/// successive 4-byte groups, each byte sign-extended and shifted into lane 0, 8, 16 or 24,
		/// so a negative byte also flips every bit above its lane.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 130, 97, 68, 105, 108, 108, 108, 108, 104,
			104, 105, 105, 104, 104, 104, 99, 107, 106, 108,
			109, 237, 60, 231, 70, 104
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public MaterialKey(int width, int height, byte tcType, byte[] colorMap, byte[] alpha)
		{
			red = -1f;
			green = -1f;
			blue = -1f;
			this.alpha = -1f;
			this.width = width;
			this.height = height;
			this.colorMap = colorMap;
			alphaT = alpha;
			this.tcType = tcType;
			prtParams = null;
			rpk = null;
			int value = 0;
			int i = 0;
			// The loop runs only while i is below Length - 4, so a map of four bytes or fewer
			// leaves the hash at 0.
			while (i < colorMap.Length - 4)
			{
				value ^= (int)((sbyte)colorMap[i]);
				value ^= (int)((sbyte)colorMap[i + 1]) << 8;
				value ^= (int)((sbyte)colorMap[i + 2]) << 16;
				value ^= (int)((sbyte)colorMap[i + 3]) << 24;
				i += 4;
			}
			hash = value;
		}

		/// <summary>
		/// Plain colour key; the hash XORs the raw IEEE bit patterns of the four floats, so it
		/// ignores their order: (1,0,0,1) and (0,0,1,1) both hash to 0.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 135, 130, 105, 105, 105, 105, 106, 104, 104,
			104, 104, 104, 104, 104, 100, 104, 105, 106, 108
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public MaterialKey(float red, float green, float blue, float alpha)
		{
			this.red = red;
			this.green = green;
			this.blue = blue;
			this.alpha = alpha;
			width = -1;
			height = -1;
			colorMap = null;
			alphaT = null;
			tcType = 0;
			prtParams = null;
			rpk = null;
			hash = (java.lang.Float.floatToIntBits(red) ^ java.lang.Float.floatToIntBits(green) ^ java.lang.Float.floatToIntBits(blue)) ^ java.lang.Float.floatToIntBits(alpha);
		}

		/// <summary>
		/// Chooses one of three encodings. PRT keys set flag 4 with slots 7 to 11 and an encode
		/// blob. Colour-map keys set flag 4 with the texture geometry and the raw map bytes. Colour
		/// keys set flag 2 with RGB in slots 1 to 3, plus flag 8 and slot 12 for partial
		/// transparency. currentMaterial is looked up only for PRT keys, to pull extra RGBA and
		/// texture sections into the blob.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 100, 98, 99, 105, 99, 108, 136, 159, 11,
			100, 111, 119, 112, 148, 146, 107, 139, 101, 101,
			102, 103, 102, 102, 121, 102, 108, 123, 101, 151,
			101, 118, 118, 152, 101, 112, 106, 107, 119, 108,
			168
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual string toMPMaterial(string currentMaterial)
		{
			int flags = 0;
			int[] values = new int[16];
			global::java.nio.ByteBuffer data = null;
			if (prtParams != null)
			{
				// May be null; the blob then carries only the PRTp and optional RPKd sections.
				global::com.esri.tool.MultipatchMaterial material = global::com.esri.tool.MultipatchMaterial.getMaterial(currentMaterial);
				// This texture only feeds the size estimate; encode reads the texture again from
				// material.
				byte[] texture = (material != null) ? ((material.getPRTParams() != null) ? material.getXColorMapAndAlpha() : (global::com.esri.filegdb.MultipatchUtilities.hasColorMap(material) ? material.getColorMapAndAlpha() : null)) : null;
				// Size estimate for the blob: an 8-byte MPMX tag and count, an 8-byte tag and count
				// per section, 20 bytes of texture header, and 12 bytes for RGBA.
				int size = 8;
				size += 8 + prtParams.Length;
				if (rpk != null)
				{
					size += 8 + rpk.Length;
				}
				if (texture != null)
				{
					size += 20 + texture.Length;
				}
				if (material != null && material.hasProperty(1))
				{
					size += 12;
				}
				// The byte estimate becomes the side of a square: for 116 bytes, 116/3 is 38 and
				// its square root truncates to 6.
				size = global::IKVM.Runtime.ByteCodeHelper.d2i(global::java.lang.Math.sqrt((double)(size / 3)));
				// Adding 16 and masking with -16 rounds the sum down to a multiple of 16, so side
				// 6 becomes 16 and the buffer holds 16*16*3 = 768 bytes; width and height are
				// always equal.
				int encodedWidth = size + 16 & -16;
				int encodedHeight = size + 16 & -16;
				flags |= 4;
				// Slot 7 is 3 and slot 10 is 0 here, as for a colour map without alpha, and slot
				// 11 is fixed to 1.
				values[7] = 3;
				values[8] = encodedWidth;
				values[9] = encodedHeight;
				values[10] = 0;
				values[11] = 1;
				data = encode(encodedWidth, encodedHeight, prtParams, rpk, material);
			}
			else
			{
				if (colorMap == null)
				{
					// Transparency is emitted only for alpha in [0,1): 0.5 gives 50 in slot 12,
					// while 1 or any value outside the range adds no flag 8.
					if (alpha >= 0f && alpha < 1f)
					{
						flags |= 8;
						values[12] = global::IKVM.Runtime.ByteCodeHelper.f2i(100f * alpha);
					}
					flags |= 2;
					// Components are scaled by 255 and truncated, so 0.5 becomes 127 and 1 becomes
					// 255.
					values[1] = global::IKVM.Runtime.ByteCodeHelper.f2i(255f * red);
					values[2] = global::IKVM.Runtime.ByteCodeHelper.f2i(255f * green);
					values[3] = global::IKVM.Runtime.ByteCodeHelper.f2i(255f * blue);
				}
				else
				{
					flags |= 4;
					// Slot 7 is 4 when alpha bytes follow the map, else 3; slot 10 is then the map
					// length, which is the offset where the alpha bytes start in the buffer from
					// getColorMapAndAlpha.
					values[7] = ((alphaT != null) ? 4 : 3);
					values[8] = width;
					values[9] = height;
					values[10] = ((alphaT != null) ? colorMap.Length : 0);
					// tcType is sign-extended, so a byte above 127 arrives here as a negative int.
					values[11] = (int)((sbyte)tcType);
					data = getColorMapAndAlpha();
				}
			}
			return global::com.esri.filegdb.MultipatchUtilities.createMultipatchMaterial(flags, values, data);
		}

		/// <summary>
		/// Writes the first four characters of val as single bytes, keeping only each char's low 8
		/// bits, then count as an int in the buffer's byte order; val must have at least four
		/// characters.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 102, 162, 103, 48, 135, 105
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void putTag(global::java.nio.ByteBuffer result, string val, int count)
		{
			for (int i = 0; i < 4; i++)
			{
				result.put((byte)((sbyte)global::java.lang.String.instancehelper_charAt(val, i)));
			}
			result.putInt(count);
		}

		/// <summary>
		/// Builds a little-endian blob: an MPMX header whose count is back-patched at the end, a
		/// PRTp section, an optional RPKd section, and then, from mpm, an optional RGBA section and
		/// an optional texture section. Each section is a 4-byte tag and an int length followed by
		/// the payload. The direct buffer has a fixed capacity of width*height*3 bytes, so all
		/// sections must fit or put throws BufferOverflowException.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 119, 130, 108, 109, 104, 109, 110, 105, 101,
			111, 138, 104, 159, 4, 106, 139, 104, 108, 108,
			108, 140, 109, 137, 255, 4, 70, 106, 106, 106,
			106, 107, 140, 106, 106, 106, 107, 138, 147, 114,
			131, 114, 131, 178, 106, 106, 106, 105, 170, 105,
			107, 108
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private global::java.nio.ByteBuffer encode(int width, int height, byte[] prtParams, byte[] rpk, global::com.esri.tool.MultipatchMaterial mpm)
		{
			global::java.nio.ByteBuffer byteBuffer = global::java.nio.ByteBuffer.allocateDirect(width * height * 3);
			byteBuffer.order(global::java.nio.ByteOrder.LITTLE_ENDIAN);
			int start = byteBuffer.position();
			putTag(byteBuffer, "MPMX", 0);
			putTag(byteBuffer, "PRTp", prtParams.Length);
			byteBuffer.put(prtParams);
			if (rpk != null)
			{
				putTag(byteBuffer, "RPKd", rpk.Length);
				byteBuffer.put(rpk);
			}
			if (mpm != null)
			{
				// RGBA comes from the X accessor when mpm has PRT parameters, otherwise from its
				// colour and transparency values, each truncated to one byte.
				if (mpm.hasProperty(1) || (mpm.getPRTParams() != null && mpm.getXRGBA() != null))
				{
					byte[] rgba = (mpm.getPRTParams() != null) ? mpm.getXRGBA() : new byte[]
					{
						(byte)((sbyte)mpm.getRed()),
						(byte)((sbyte)mpm.getGreen()),
						(byte)((sbyte)mpm.getBlue()),
						(byte)((sbyte)mpm.getTransparency())
					};
					putTag(byteBuffer, "RGBA", 4);
					byteBuffer.put(rgba);
				}
				// The texture fields come from the X accessors when mpm has PRT parameters, else
				// from the plain texture accessors.
				if (mpm.hasProperty(2) || (mpm.getPRTParams() != null && mpm.getXColorMapAndAlpha() != null))
				{
					int texTcType;
					int texWidth;
					int texHeight;
					int texBpp;
					byte[] texData;
					if (mpm.getPRTParams() != null)
					{
						texTcType = (int)((sbyte)mpm.getXTextureTcType());
						texWidth = mpm.getXTextureWidth();
						texHeight = mpm.getXTextureHeight();
						texBpp = (int)((sbyte)mpm.getXTextureBpp());
						texData = mpm.getXColorMapAndAlpha();
					}
					else
					{
						texTcType = (int)((sbyte)mpm.getTextureTcType());
						texWidth = mpm.getTextureWidth();
						texHeight = mpm.getTextureHeight();
						texBpp = (int)((sbyte)mpm.getTextureBpp());
						texData = mpm.getColorMapAndAlpha();
					}
					// tcType 3 is tagged JPGc, 4 is tagged JPG+, and any other value RAWc. The
					// length adds 10 for the width, height, bpp and tcType fields (4+4+1+1)
					// written before the data.
					if (texTcType != 3)
					{
						if (texTcType != 4)
						{
							putTag(byteBuffer, "RAWc", 10 + texData.Length);
						}
						else
						{
							putTag(byteBuffer, "JPG+", 10 + texData.Length);
						}
					}
					else
					{
						putTag(byteBuffer, "JPGc", 10 + texData.Length);
					}
					byteBuffer.putInt(texWidth);
					byteBuffer.putInt(texHeight);
					byteBuffer.put((byte)texBpp);
					byteBuffer.put((byte)texTcType);
					byteBuffer.put(texData);
				}
			}
			// The MPMX count becomes the number of bytes after the 8-byte header: with a 20-byte
			// PRTp payload and nothing else, end is 36 and the count is 28.
			int end = byteBuffer.position();
			((global::java.nio.Buffer)byteBuffer).position(start + 4);
			byteBuffer.putInt(end - 8);
			return byteBuffer;
		}

		/// <summary>
		/// Without alpha the buffer wraps colorMap itself and shares that array. With alpha it
		/// wraps a new array holding the map and then the alpha bytes: 12 map bytes and 4 alpha
		/// bytes give 16 bytes, with alpha at offset 12.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 88, 162, 105, 111, 124, 124
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private global::java.nio.ByteBuffer getColorMapAndAlpha()
		{
			if (alphaT == null)
			{
				return global::java.nio.ByteBuffer.wrap(colorMap);
			}
			byte[] combined = global::java.util.Arrays.copyOf(colorMap, colorMap.Length + alphaT.Length);
			global::IKVM.Runtime.ByteCodeHelper.arraycopy_primitive_1(alphaT, 0, combined, colorMap.Length, alphaT.Length);
			return global::java.nio.ByteBuffer.wrap(combined);
		}

		/// <summary>
		/// PRT key; params must be non-null, and its JSON is stored as UTF-8 bytes.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 125, 162, 105, 108, 108, 108, 108, 104, 104,
			104, 104, 104, 119, 99, 127, 18, 104, 100, 111,
			111, 11, 201, 105
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public MaterialKey(PRTParams @params)
		{
			red = -1f;
			green = -1f;
			blue = -1f;
			alpha = -1f;
			width = -1;
			height = -1;
			colorMap = null;
			alphaT = null;
			tcType = 0;
			prtParams = global::java.lang.String.instancehelper_getBytes(@params.toJSON(), global::org.renleza.util.TextUtilities.UTF8);
			byte[] rulePackage = null;
			// Any failure to open or read the rule package URL is swallowed and rpk stays null, so
			// the key is still built and encode just omits the RPKd section.
			try
			{
				rulePackage = global::org.renleza.util.IOUtilities.readFully(new global::java.net.URL(@params.rpkUrlField).openStream());
			}
			catch (global::System.Exception)
			{
			}
			rpk = rulePackage;
			int value = 0;
			// Each byte is sign-extended and XORed in, and the value is then rotated left by one
			// bit. For bytes 1 then 2: 0 XOR 1 is 1, rotated to 2; then 2 XOR 2 is 0, rotated to
			// 0.
			for (int i = 0; i < prtParams.Length; i++)
			{
				value ^= (int)((sbyte)prtParams[i]);
				value = global::java.lang.Integer.rotateLeft(value, 1);
			}
			hash = value;
		}

		[LineNumberTable((ushort)228)]
		public override int hashCode()
		{
			return hash;
		}

		/// <summary>
		/// The kind of this key decides the comparison. Colour keys compare the four floats with
		/// ==, and PRT keys compare the JSON bytes. Colour-map keys require equal width, height and
		/// map bytes plus matching alpha bytes, where two null alpha arrays count as equal. Any
		/// object that is not a MaterialKey, including null, yields false.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 84, 98, 108, 104, 108, 105, 159, 31, 149,
			127, 0, 118, 105, 110, 107, 149
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool equals(object obj)
		{
			bool result;
			if (obj is global::com.esri.tool.@internal.MaterialKey)
			{
				global::com.esri.tool.@internal.MaterialKey materialKey = (global::com.esri.tool.@internal.MaterialKey)obj;
				if (colorMap == null)
				{
					if (prtParams == null)
					{
						result = (materialKey.red == red && materialKey.green == green && materialKey.blue == blue && materialKey.alpha == alpha);
					}
					else
					{
						result = global::java.util.Arrays.equals(materialKey.prtParams, prtParams);
					}
				}
				else if (materialKey.width != width || materialKey.height != height)
				{
					result = false;
				}
				else if (!global::java.util.Arrays.equals(materialKey.colorMap, colorMap))
				{
					result = false;
				}
				else
				{
					if (materialKey.alphaT == null)
					{
						result = (alphaT == null);
					}
					else
					{
						result = (alphaT != null && global::java.util.Arrays.equals(materialKey.alphaT, alphaT));
					}
				}
			}
			else
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// For keys from the shown constructors the three has methods are mutually exclusive, since
		/// each kind leaves the other kinds' distinguishing fields null.
		/// </summary>
		[LineNumberTable(252)]
		public virtual bool hasPRTParams()
		{
			return prtParams != null;
		}

		[LineNumberTable(256)]
		public virtual bool hasColor()
		{
			return colorMap == null && prtParams == null;
		}

		[LineNumberTable(260)]
		public virtual bool hasColorMap()
		{
			return colorMap != null && prtParams == null;
		}

		/// <summary>
		/// Rebuilds a new PRTParams from the stored JSON on each call; returns null for non-PRT
		/// keys and also when construction throws.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 76, 98, 127, 24, 98
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual PRTParams getPRTParams()
		{
			try
			{
				return (prtParams != null) ? new PRTParams(global::java.lang.String.newhelper(prtParams, global::org.renleza.util.TextUtilities.UTF8)) : null;
			}
			catch (global::System.Exception)
			{
				return null;
			}
		}
	}
}
