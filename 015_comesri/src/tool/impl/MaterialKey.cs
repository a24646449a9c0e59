/*
 * Builds a value key for a material and turns it into a MultipatchMaterial. A key takes one of
 * three forms, chosen by constructor: a plain RGBA colour, a texture (colour map with optional
 * alpha), or PRT parameters serialised as JSON bytes with optional rule-package bytes. Fields not
 * used by a form hold -1 or null, and Equals and the Has* properties tell the forms apart by which
 * of colorMap and prtParams are null. ToMPMaterial builds the material once and caches it in mpm.
 * For the PRT form, Encode packs the parameters, rules and the current material's colour and
 * texture into a tagged little-endian buffer, which is stored as a texture.
 */
using System.Numerics;
using com.esri.lib3d.buffers;
using com.esri.math;
using com.esri.util;

namespace com.esri.tool.impl;

internal sealed class MaterialKey
{
    /// <summary>
    /// Rule-package bytes shared by all keys, keyed by the URI string, so each package file is read
    /// from disk at most once after a successful read.
    /// </summary>
    private static readonly Dictionary<string, byte[]> rpkCache = new();
    private readonly float red;
    private readonly float green;
    private readonly float blue;
    private readonly float alpha;
    private readonly int width;
    private readonly int height;
    private readonly byte[]? colorMap;
    private readonly byte[]? alphaT;
    private readonly byte tcType;
    private readonly int hash;
    private readonly byte[]? prtParams;
    private readonly byte[]? rpk;
    /// <summary>
    /// Filled lazily by ToMPMaterial and returned on every later call.
    /// </summary>
    private MultipatchMaterial? mpm;

    internal MaterialKey(float red, float green, float blue, float alpha)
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
        // The hash XORs the four component hashes, so keys that are equal under Equals hash alike.
        hash = red.GetHashCode() ^ green.GetHashCode() ^ blue.GetHashCode() ^ alpha.GetHashCode();
    }

    internal MaterialKey(int width, int height, byte tcType, byte[] colorMap, byte[]? alpha)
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

        // Folds the colour map into one int by XORing groups of four bytes, shifted into the four
        // byte lanes of the int; only the colour map feeds the hash, not the alpha or the size.
        int val = 0;

        for (int i = 0; i < colorMap.Length - 4; i += 4)
        {
            val ^= colorMap[i];
            val ^= colorMap[i + 1] << 8;
            val ^= colorMap[i + 2] << 16;
            val ^= colorMap[i + 3] << 24;
        }
        hash = val;
    }

    internal MaterialKey(com.esri.prt.PRTParams prtParams)
    {
        red = -1f;
        green = -1f;
        blue = -1f;
        alpha = -1f;
        width = -1;
        height = -1;
        colorMap = null;
        alphaT = null;
        this.tcType = 0;
        this.prtParams = TextUtilities.GetBytes(prtParams.ToJSON());
        rpk = prtParams.HasRpkURI && prtParams.RpkURI.Length > 0 ? GetRPK(prtParams.RpkURI) : null;
        
        // Rotating left by one after each XOR makes the hash depend on byte order, unlike a plain
        // XOR.
        uint val = 0;
        
        for (int i = 0; i < this.prtParams.Length; i++)
        {
            val ^= this.prtParams[i];
            val = BitOperations.RotateLeft(val, 1);
        }
        hash = (int) val;
    }

    /// <summary>
    /// Returns the cached bytes, or reads the file at the URI's local path. A failed read is not
    /// cached, so it returns null and is tried again on the next call.
    /// </summary>
    private static byte[]? GetRPK(string rpkURI)
    {
        byte[]? rules = rpkCache.GetValueOrNull(rpkURI);
        
        if (rules == null)
        {
            try
            {
                rules = File.ReadAllBytes(new Uri(rpkURI).LocalPath);
                rpkCache[rpkURI] = rules;
            } 
            catch (Exception)
            {
                // ignored
            }
        }
        return rules;
    }

    /// <summary>
    /// Writes a sequence of 8-byte headers (4 ASCII tag bytes plus an int length), each followed by
    /// its data. The MPMX header is written with length 0 and patched at the end with the total
    /// size less 8, the size of that header. The buffer is sized width*height*3, the byte count of
    /// a three-byte-per-pixel texture of that size, so the caller must pick dimensions large enough
    /// for all sections.
    /// </summary>
    private static com.esri.nio.ByteBuffer Encode(int width, int height, byte[]? prtParams, byte[]? rpk, MultipatchMaterial mpm)
    {
        com.esri.nio.ByteBuffer result = com.esri.nio.ByteBuffer.Allocate(width * height * 3);
        result.Order = com.esri.nio.ByteBuffer.ByteOrder.LITTLE_ENDIAN;
        int start = result.Position;
        PutTag(result, "MPMX", 0);
        PutTag(result, "PRTp", prtParams!.Length);
        result.Put(prtParams);

        if (rpk != null)
        {
            PutTag(result, "RPKd", rpk.Length);
            result.Put(rpk);
        }

        if (mpm != null)
        {
            // When the material has PRT parameters, its X* values are read instead of the ordinary
            // colour and texture properties.
            if (mpm.HasProperty(MaterialProperty.Color) || mpm.PRTParams != null && mpm.XRGBA != null)
            {
                byte[]? rgba;
                if (mpm.PRTParams != null)
                {
                    rgba = mpm.XRGBA;
                }
                else
                {
                    // Colour components are cast straight to bytes, so values outside 0..255 wrap.
                    rgba = new byte[4];
                    rgba[0] = (byte) mpm.Red;
                    rgba[1] = (byte) mpm.Green;
                    rgba[2] = (byte) mpm.Blue;
                    rgba[3] = (byte) mpm.Transparency;
                }

                PutTag(result, "RGBA", 4);
                result.Put(rgba);
            }

            if (mpm.HasProperty(MaterialProperty.Texture) || mpm.PRTParams != null && mpm.XColorMapAndAlpha != null)
            {
                byte tcType;
                int texWidth;
                int texHeight;
                byte bpp;
                byte[]? tex;
                if (mpm.PRTParams != null)
                {
                    tcType = mpm.XTextureTcType;
                    texWidth = mpm.XTextureWidth;
                    texHeight = mpm.XTextureHeight;
                    bpp = mpm.XTextureBpp;
                    tex = mpm.XColorMapAndAlpha;
                }
                else
                {
                    tcType = mpm.TextureTcType;
                    texWidth = mpm.TextureWidth;
                    texHeight = mpm.TextureHeight;
                    bpp = mpm.TextureBpp;
                    tex = mpm.ColorMapAndAlpha;
                }
                // The tag names the texture encoding by tcType (3, 4 or other). Its length counts
                // the 10 bytes of width, height, bpp and tcType written before the data.
                if (tcType == 3)
                {
                    PutTag(result, "JPGc", tex!.Length + 10);
                } else if (tcType == 4)
                {
                    PutTag(result, "JPG+", tex!.Length + 10);
                }
                else
                {
                    PutTag(result, "RAWc", tex!.Length + 10);
                }
    
                result.PutInt(texWidth);
                result.PutInt(texHeight);
                result.Put(bpp);
                result.Put(tcType);
                result.Put(tex!);
            }
        }
        int end = result.Position;
        result.Position = start + 4;
        result.PutInt(end - 8);
        return result;
    }

    /// <summary>
    /// Only the first four characters of the tag are written, each cast to a byte.
    /// </summary>
    private static void PutTag(com.esri.nio.ByteBuffer result, string val, int count)
    {
        for (int i = 0; i < 4; ++i)
            result.Put((byte) val[i]);
        result.PutInt(count);
    }

    /// <summary>
    /// Builds a mask of property groups and a 16-slot property array for the MultipatchMaterial
    /// constructor. currentMaterial matters only for the PRT form, which copies its colour and
    /// texture into the encoded buffer.
    /// </summary>
    internal MultipatchMaterial ToMPMaterial(C3DMaterial currentMaterial)
    {
        if (mpm != null)
        {
            return mpm;
        }

        int mask = 0;
        int[] properties = new int[16];
        com.esri.nio.ByteBuffer? buffer = null;
        if (prtParams != null)
        {
            MultipatchMaterial? oldMPM = MultipatchMaterial.GetMaterial(currentMaterial);
            // Takes the texture bytes from the X* fields when the old material has PRT parameters,
            // otherwise from its colour map if it has one.
            byte[]? tex = oldMPM == null ? null : oldMPM.PRTParams != null ? oldMPM.XColorMapAndAlpha : com.esri.filegdb.MultipatchUtilities.HasColorMap(oldMPM) ? oldMPM.ColorMapAndAlpha : null;
            // encode... it is now <8:MPMX><8:PRTp><prt params><8:RPKd><rpk rules><12:RGBA><20:Texture><texture data>
            int guess = 8;
            guess += 8 + prtParams.Length;
            if (rpk != null)
            {
                guess += 8 + rpk.Length;
            }
            if (tex != null)
            {
                guess += 20 + tex.Length;
            }
            if (oldMPM != null && (oldMPM.HasProperty(MaterialProperty.Color) || oldMPM.PRTParams != null && oldMPM.XRGBA != null))
            {
                guess += 12;
            }

            // Turns the byte total into the side of a square three-byte texture, then rounds up to
            // the next multiple of 16. For example 300 bytes gives sqrt(100) = 10, and (10 + 16) &
            // -16 = 16, so a 16 by 16 texture of 768 bytes. An exact multiple still moves up, so
            // 16 becomes 32.
            guess = (int) System.Math.Sqrt(guess / 3);
            // pad for scanline
            int textureWidth = guess + 16 & -16;
            int textureHeight = guess + 16 & -16;

            mask |= 4;
            properties[7] = 3; // TC_XRGB
            properties[8] = textureWidth;
            properties[9] = textureHeight;
            properties[10] = 0;
            properties[11] = 1; // BPP_ZERO
            buffer = Encode(textureWidth, textureHeight, prtParams, rpk, oldMPM!);
        } else
        {
            if (colorMap == null)
            {
                bool transparent = false;
                // Alpha is treated as transparency only inside [0, 1). The -1 sentinel of the
                // other forms and a fully opaque 1 both skip it. For example, 0.5 gives
                // properties[12] = 50.
                if (alpha >= 0f && alpha < 1f)
                {
                    mask |= 8;
                    properties[12] = (int) (100.0f * alpha);
                    transparent = true;
                }
                mask |= 2;
                properties[1] = (int) (255f * red);
                properties[2] = (int) (255f * green);
                properties[3] = (int) (255f * blue);
                // Only opaque colours reuse a cached material named by hex RGB, for example red 1,
                // green 0, blue 0 gives "RGB:#" plus the hex of 255, 0 and 0. When found, it is
                // stored in mpm and no new material is built.
                if (!transparent)
                {
                    string noMapXRGB = "RGB:#" + TextUtilities.ByteToHex(properties[1])
                                              + TextUtilities.ByteToHex(properties[2])
                                              + TextUtilities.ByteToHex(properties[3]);
                    if (MultipatchMaterial.IsCachedMaterial(noMapXRGB))
                    {
                        mpm = MultipatchMaterial.GetMaterial(noMapXRGB)!;
                        return mpm;
                    }
                }
            }
            else
            {
                // with texture
                mask |= 4;
                properties[7] = alphaT == null ? 3 : 4;
                properties[8] = width;
                properties[9] = height;
                // With alpha, ColorMapAndAlpha appends the alpha bytes after the colour map, so
                // the colour map length is where the alpha bytes begin in the buffer.
                properties[10] = alphaT == null ? 0 : colorMap.Length;
                properties[11] = tcType;
                buffer = ColorMapAndAlpha;
            }
        }

        mpm = new MultipatchMaterial(null, mask, properties, buffer);
        return mpm;
    }
    
    /// <summary>
    /// Without alpha the colour map array is wrapped as is. With alpha, a new array holds the
    /// colour map followed by the alpha bytes.
    /// </summary>
    private com.esri.nio.ByteBuffer ColorMapAndAlpha
    {
        get
        {
            if (alphaT == null)
            {
                return com.esri.nio.ByteBuffer.Wrap(colorMap);
            }
            byte[] tmp = ArrayUtilities.CopyOf(colorMap!, colorMap!.Length + alphaT.Length);
            Array.Copy(alphaT, 0, tmp, colorMap.Length, alphaT.Length);
            
            return com.esri.nio.ByteBuffer.Wrap(tmp);
        }
    }
    
    public override int GetHashCode() => hash;

    /// <summary>
    /// Colour keys compare components with float ==, PRT keys compare JSON bytes, and texture keys
    /// compare size, colour map and alpha, where two null alphas match.
    /// </summary>
    public override bool Equals(object? obj)
    {
        if (obj is MaterialKey key)
        {
            if (colorMap == null)
            {
                if (prtParams == null)
                {
                    return key.red == red && key.green == green && key.blue == blue && key.alpha == alpha;
                }
                // A colour or texture key has null prtParams and never matches.
                return key.prtParams != null && key.prtParams.SequenceEqual(prtParams);
            }
            if (key.width != width || key.height != height)
            {
                return false;
            }
            if (!key.colorMap!.SequenceEqual(colorMap))
            {
                return false;
            }
            if (key.alphaT == null)
            {
                return alphaT == null;
            }
            return alphaT != null && key.alphaT.SequenceEqual(alphaT);
        }
        return false;
    }

    internal bool HasPRTParams => prtParams != null;
    
    internal bool HasColor => colorMap == null && prtParams == null;

    internal bool HasColorMap => colorMap != null && prtParams == null;

    /// <summary>
    /// Rebuilds the parameters by decoding the stored JSON bytes as UTF-8, and returns null if that
    /// construction throws.
    /// </summary>
    internal com.esri.prt.PRTParams? GetPRTParams()
    {
        try
        {
            return prtParams == null ? null : new com.esri.prt.PRTParams(TextUtilities.CreateString(prtParams, TextUtilities.UTF8));
        }
        catch (Exception)
        {
            return null;
        }
    }

}
