/*
 * Identifies a material by one of three kinds of content: a plain RGBA color, a texture with
 * optional alpha, or PRT parameters held as UTF-8 JSON bytes. Hash and equality run over that
 * content, so equal keys can share one material. ToMPMaterial builds a MultipatchMaterial once and
 * keeps it on the key; plain colors go through MultipatchMaterial's string-keyed cache, while
 * other kinds get a new material. For PRT keys, Encode packs the parameters, plus the color and
 * texture of the current material, into tagged little-endian chunks inside a texture-sized buffer.
 */
using System;
using System.Drawing;
using System.Numerics;
using System.Text;
using com.esri.filegdb;
using com.esri.lib3d.buffers;
using com.esri.math;
using com.esri.nio;
using com.esri.prt;
using com.esri.util;

namespace com.esri.tool
{
	sealed class MaterialKey
	{
		/// <summary>
		/// Color channels in 0..1, or -1 when the key is a texture or PRT key, which makes color
		/// comparisons against those keys fail.
		/// </summary>
		readonly float red;
		readonly float green;
		readonly float blue;
		readonly float alpha;
		/// <summary>
		/// Texture size in pixels, or -1 for color and PRT keys.
		/// </summary>
		readonly int width;
		readonly int height;
		readonly byte[] colorMap;
		readonly byte[] alphaT;
		/// <summary>
		/// Texture compression type, copied into props[11] for texture keys.
		/// </summary>
		readonly byte tcType;
		readonly int hash;
		/// <summary>
		/// Non-null only for PRT keys; HasPRTParams, HasColor and HasColorMap test this field and
		/// colorMap to tell the three kinds apart.
		/// </summary>
		readonly byte[] prtParams;
		/// <summary>
		/// Built lazily by ToMPMaterial and returned unchanged on later calls.
		/// </summary>
		MultipatchMaterial mpm;

		internal MaterialKey(Color color)
		{
			red = (float)color.R / 255;
			green = (float)color.G / 255;
			blue = (float)color.B / 255;
			alpha = (float)color.A / 255;
			width = -1;
			height = -1;
			colorMap = null;
			alphaT = null;
			tcType = 0;
			prtParams = null;
			// XOR of the four float hashes, so two keys equal under Equals' field-by-field color
			// test get the same hash.
			hash = red.GetHashCode() ^ green.GetHashCode() ^ blue.GetHashCode() ^ alpha.GetHashCode();
		}

		internal MaterialKey(int width, int height, byte tcType, byte[] colorMap, byte[] alpha)
		{
			red = -1;
			green = -1;
			blue = -1;
			this.alpha = -1;
			this.width = width;
			this.height = height;
			this.colorMap = colorMap;
			this.alphaT = alpha;
			this.tcType = tcType;
			this.prtParams = null;
			int h = 0;
			// XORs each 4-byte group of colorMap as one little-endian int; the loop stops before
			// the last group, so those bytes don't affect the hash, while Equals still compares
			// whole arrays.
			for (int i = 0; i < colorMap.Length - 4; i += 4)
			{
				h ^= colorMap[i];
				h ^= colorMap[i + 1] << 8;
				h ^= colorMap[i + 2] << 16;
				h ^= colorMap[i + 3] << 24;
			}
			hash = h;
		}

		internal MaterialKey(PRTParams prtParams)
		{
			red = -1;
			green = -1;
			blue = -1;
			alpha = -1;
			width = -1;
			height = -1;
			colorMap = null;
			alphaT = null;
			tcType = 0;
			// The JSON text is stored as bytes so equality is a byte comparison and PRTParams can
			// rebuild the object later.
			this.prtParams = TextUtilities.GetBytes(prtParams.ToJSON());
			// Rotating after each XOR makes byte order matter: bytes {1,2} and {2,1} give
			// different hashes.
			uint h = 0;
			for (int i = 0; i < this.prtParams.Length; i++)
			{
				h ^= (uint)this.prtParams[i];
				h = BitOperations.RotateLeft(h, 1);
			}
			hash = (int)h;
		}

		static ByteBuffer Encode(int width, int height, byte[] prtParams, MultipatchMaterial mpm)
		{
			// Three bytes per pixel of the texture ToMPMaterial sizes for this data; the chunks
			// must fit inside it.
			ByteBuffer result = ByteBuffer.Allocate(width * height * 3);
			result.Order = ByteBuffer.ByteOrder.LITTLE_ENDIAN;
			int start = result.Position;
			// The MPMX header's count starts at 0 and is patched with the total length once all
			// chunks are written.
			PutTag(result, "MPMX", 0);
			PutTag(result, "PRTp", prtParams.Length);
			result.Put(prtParams);
			if (mpm != null)
			{
				if (mpm.HasProperty(1) || (mpm.PRTParams != null && mpm.XRGBA != null))
				{
					byte[] RGBA;
					if (mpm.PRTParams != null)
					{
						RGBA = mpm.XRGBA;
					}
					else
					{
						RGBA = new byte[4];
						RGBA[0] = (byte)(mpm.Red);
						RGBA[1] = (byte)(mpm.Green);
						RGBA[2] = (byte)(mpm.Blue);
						// Transparency is a percentage, so 100 minus it gives opacity; a
						// transparency of 30 stores 70.
						RGBA[3] = (byte)(100 - mpm.Transparency);
					}
					PutTag(result, "RGBA", 4);
					result.Put(RGBA);
				}
				// The texture chunk takes its values from the X-prefixed properties when the
				// material carries PRT parameters, and from the plain texture properties
				// otherwise.
				if (mpm.HasProperty(2) || (mpm.PRTParams != null && mpm.XColorMapAndAlpha != null))
				{
					byte texCompType;
					int texWidth, texHeight;
					byte texBpp;
					byte[] texPixels;
					if (mpm.PRTParams != null)
					{
						texCompType = mpm.XTextureTcType;
						texWidth = mpm.XTextureWidth;
						texHeight = mpm.XTextureHeight;
						texBpp = mpm.XTextureBpp;
						texPixels = mpm.XColorMapAndAlpha;
					}
					else
					{
						texCompType = mpm.TextureTcType;
						texWidth = mpm.TextureWidth;
						texHeight = mpm.TextureHeight;
						texBpp = mpm.TextureBpp;
						texPixels = mpm.ColorMapAndAlpha;
					}
					// Type 3 is tagged JPGc, type 4 JPG+, and any other type RAWc.
					switch (texCompType)
					{
						case 3:
							PutTag(result, "JPGc", 10 + texPixels.Length);
							break;
						case 4:
							PutTag(result, "JPG+", 10 + texPixels.Length);
							break;
						default:
							PutTag(result, "RAWc", 10 + texPixels.Length);
							break;
					}
					// The 10 added to the pixel length counts these two 4-byte ints and the two
					// single bytes that follow.
					result.PutInt(texWidth);
					result.PutInt(texHeight);
					result.Put(texBpp);
					result.Put(texCompType);
					result.Put(texPixels);
				}
			}

			int end = result.Position;
			// The header count sits just after its 4-byte tag and excludes the 8 header bytes;
			// writing 120 bytes in total stores 112.
			result.Position = start + 4;
			result.PutInt(end - 8);
			return result;
		}

		/// <summary>
		/// Writes the first four characters of val as single bytes, then count as an int in the
		/// buffer's byte order.
		/// </summary>
		static void PutTag(ByteBuffer result, string val, int count)
		{
			for (int i = 0; i < 4; i++)
				result.Put((byte)val[i]);
			result.PutInt(count);
		}

		/// <summary>
		/// currentMaterial matters only on the first call for a PRT key; once mpm is set it is
		/// returned without looking at the argument.
		/// </summary>
		internal MultipatchMaterial ToMPMaterial(C3DMaterial currentMaterial)
		{
			if (mpm != null)
			{
				return mpm;
			}
			else
			{
				int mask = 0;
				int[] props = new int[16];
				ByteBuffer tex = null;

				// Mask bits as set here: 2 for RGB color, 8 for transparency, 4 for a texture.
				if (prtParams != null)
				{
					MultipatchMaterial current = MultipatchMaterial.GetMaterial(currentMaterial);
					// Texture bytes of the current material, used only to size the buffer that
					// Encode fills from the same material.
					byte[] cpx = current == null ? null : current.PRTParams != null ? current.XColorMapAndAlpha : MultipatchUtilities.HasColorMap(current) ? current.ColorMapAndAlpha : null;
					// Adds up the sizes Encode will write: the 8-byte MPMX header, the PRTp tag
					// plus the parameters, a texture chunk, and a 12-byte RGBA chunk.
					int texCap = 8;
					texCap += 8 + prtParams.Length;
					if (cpx != null)
					{
						texCap += 20 + cpx.Length;
					}
					if (current != null)
					{
						if (current.HasProperty(1) || (current.PRTParams != null && current.XRGBA != null))
							texCap += 12;
					}
					// Divides by three bytes per pixel and takes the side of a square; 100
					// parameter bytes and no current material give 116, then 38, then 6.
					texCap = (int)Math.Sqrt(texCap / 3);
					// Adds 16 and clears the low four bits, so the side becomes the next multiple
					// of 16 and is at least 16; a side of 6 becomes 16.
					int texWidth = texCap + 16 & ~15;
					int texHeight = texCap + 16 & ~15;
					mask |= 4;
					props[7] = 3;
					props[8] = texWidth;
					props[9] = texHeight;
					props[10] = 0;
					props[11] = 1;
					tex = Encode(texWidth, texHeight, prtParams, current);
				}
				else if (colorMap == null)
				{
					// Transparency is recorded only for alpha in [0,1); an opaque color leaves
					// mask at 2.
					if (alpha >= 0 && alpha < 1)
					{
						mask |= 8;
						// Stores transparency as a percentage: alpha 0.5 gives 50.
						props[12] = (int)(100 * (1 - alpha));
					}
					mask |= 2;
					props[1] = (int)(255 * red);
					props[2] = (int)(255 * green);
					props[3] = (int)(255 * blue);

				}
				else
				{
					mask |= 4;
					props[7] = alphaT == null ? 3 : 4;
					props[8] = width;
					props[9] = height;
					// For textures with alpha, props[10] is colorMap's length, which is where
					// ColorMapAndAlpha places the alpha bytes in the combined buffer.
					props[10] = alphaT == null ? 0 : colorMap.Length;
					props[11] = tcType;

					tex = ColorMapAndAlpha;
				}

				// Only the color-only mask 2 and color-with-transparency mask 10 are cached under
				// a string key; textured and PRT materials fall through to the new material below.
				if (mask == 2)
				{
					String key = RGBKey(props);

					if (MultipatchMaterial.IsCachedMaterial(key))
						mpm = MultipatchMaterial.GetMaterial(key);
					else
						mpm = MultipatchMaterial.AddToCache(key, new MultipatchMaterial(null, mask, props, tex));
				}
				else if (mask == 10)
				{
					String key = RGBAKey(props);

					if (MultipatchMaterial.IsCachedMaterial(key))
						mpm = MultipatchMaterial.GetMaterial(key);
					else
						mpm = MultipatchMaterial.AddToCache(key, new MultipatchMaterial(null, mask, props, tex));
				}
				if (mpm == null)
				{
					mpm = new MultipatchMaterial(null, mask, props, tex);
				}
			}
			return mpm;
		}

		/// <summary>
		/// Builds a key such as "RGB:#" followed by the hex of each channel in props[1..3].
		/// </summary>
		internal static string RGBKey(int[] props)
		{
			return "RGB:#" + TextUtilities.ByteToHex(props[1])
											  + TextUtilities.ByteToHex(props[2])
											  + TextUtilities.ByteToHex(props[3]);
		}

		internal static string RGBAKey(int[] props)
		{
			// Turns the transparency percentage back into an 0..255 opacity for the key: 50 gives
			// 255*50/100 = 127.
			return RGBKey(props) + TextUtilities.ByteToHex(255 * (100 - props[12]) / 100);
		}

		/// <summary>
		/// Without alpha the color map is wrapped as it is; otherwise a new array holds colorMap
		/// followed by alphaT.
		/// </summary>
		private ByteBuffer ColorMapAndAlpha
		{
			get
			{
				if (alphaT == null)
				{
					return ByteBuffer.Wrap(colorMap);
				}
				else
				{
					byte[] combined = ArrayUtilities.CopyOf(colorMap, colorMap.Length + alphaT.Length);
					Array.Copy(alphaT, 0, combined, colorMap.Length, alphaT.Length);
					return ByteBuffer.Wrap(combined);
				}
			}
		}

		public override int GetHashCode()
		{
			return hash;
		}

		public override bool Equals(Object obj)
		{
			if (!(obj is MaterialKey))
			{
				return false;
			}
			MaterialKey km = (MaterialKey)obj;
			// Keys without a color map are either PRT keys, compared by parameter bytes, or color
			// keys, compared channel by channel.
			if (colorMap == null)
			{
				if (prtParams != null)
				{
					return km.prtParams != null && ArrayUtilities.Equals(prtParams, km.prtParams);
				}
				return km.red == red && km.green == green && km.blue == blue && km.alpha == alpha;
			}
			// Texture keys are equal when size, color map and alpha all match; tcType is not
			// compared.
			if (km.width != width || km.height != height)
			{
				return false;
			}
			if (!ArrayUtilities.Equals(km.colorMap, colorMap))
			{
				return false;
			}
			// A missing alpha array on either side matches only a missing one on the other.
			if (km.alphaT == null)
			{
				return alphaT == null;
			}
			if (alphaT == null)
			{
				return false;
			}
			return ArrayUtilities.Equals(km.alphaT, alphaT);
		}

		/// <summary>
		/// At most one of HasPRTParams, HasColor and HasColorMap is true, since each constructor
		/// fills only its own kind of content.
		/// </summary>
		internal bool HasPRTParams
		{
			get { return prtParams != null; }
		}
		internal bool HasColor
		{
			get { return colorMap == null && prtParams == null; }
		}
		internal bool HasColorMap
		{
			get { return colorMap != null && prtParams == null; }
		}

		internal PRTParams PRTParams
		{
			get
			{
				try
				{
					// Decodes the stored UTF-8 JSON; any exception from decoding or parsing yields
					// null.
					return prtParams == null ? null : new PRTParams(TextUtilities.CreateString(prtParams, TextUtilities.UTF8));
				}
				catch (Exception)
				{
					return null;
				}
			}
		}
	}
}
