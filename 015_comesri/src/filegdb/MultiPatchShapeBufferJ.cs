/*
 * Parses a little-endian multipatch shape buffer, all in the constructor, into arrays of parts,
 * points, Zs, Ms, IDs, normals, texture coordinates and material blocks, which the getters then
 * return as the stored arrays themselves. The constructor reads the sections in a fixed order, and
 * before allocating an array it checks most declared counts against the bytes left with
 * CheckCount. The material section is an offset table followed by MaterialBlock objects, each a
 * run of MaterialProperty records read from the same ByteBuffer. ToString builds a tab-separated
 * dump through the Append overloads, shortening long arrays, while Format decodes the bit fields
 * of each part descriptor.
 */
using System;
using System.Collections.Generic;
using System.Text;
using com.esri.nio;
using com.esri.util;

namespace com.esri.filegdb
{
    /// <summary>
    /// Multipatch
    /// </summary>
    internal sealed class MultiPatchShapeBufferJ
    {
        /// <summary>
        /// Texture compression codes kept as bytes; this file itself never compares texCompType
        /// against them.
        /// </summary>
        internal const byte esriTextureCompressionNever   = 1;
        internal const byte esriTextureCompressionNone    = 2;
        internal const byte esriTextureCompressionJPEG    = 3;
        internal const byte esriTextureCompressionJPEGPlus = 4;


        private const int HEAD = 2;
        private const int TAIL = 2;
        private readonly ShapeType shapeType;
        private readonly int numParts;
        private readonly int numPoints;
        private readonly int[] parts;
        private readonly int[] partDescriptors;
        private readonly double[] points;
        private readonly double[] zs;
        private readonly int numMs;
        private readonly double[] ms;
        private readonly int numIds;
        private readonly int[] ids;
        private readonly int numNormals;
        private readonly float[] normals;
        private readonly int numTex;
        private readonly int texDim;
        private readonly int[] texParts;
        private readonly float[] texCoords;
        private readonly int numMaterials;
        private readonly int texCompType;
        private readonly int[] materials;
        private readonly MaterialBlock[] material;
        /// <summary>
        /// Raw bytes that sit between the material offset table and the first material block; their
        /// count equals the first offset, materials[0].
        /// </summary>
        private readonly byte[] extra;
        /// <summary>
        /// Extent read from the header as four doubles, in the order the buffer stores them.
        /// </summary>
        private readonly double[] box = new double[4];
        private readonly double[] zMinMax = new double[2];
        private readonly double[] mMinMax = new double[2];
        /// <summary>
        /// Absolute buffer position where the first material block starts, just past the extra
        /// bytes; GetMaterials and MaterialBlockSize copy and measure from here to the buffer end.
        /// </summary>
        private readonly int materialPos;
        private readonly byte[] buffer;

        /// <summary>
        /// Property type codes found in the first byte of each MaterialProperty record;
        /// MATERIAL_UNUSED ends a block and any code from MATERIAL_LAST upward carries a length so
        /// it can be skipped.
        /// </summary>
        internal const int MATERIAL_COLOR = 1;
        internal const int MATERIAL_TEXTURE_MAP = 2;
        internal const int MATERIAL_TRANSPARENCY = 3;
        internal const int MATERIAL_SHININESS = 4;
        internal const int MATERIAL_SHARED_TEXTURE = 5;
        internal const int MATERIAL_CULL_BACKFACES = 6;
        internal const int MATERIAL_EDGE_COLOR = 9;
        internal const int MATERIAL_EDGE_WIDTH = 10;
        internal const int MATERIAL_UNUSED = 11;
        internal const int MATERIAL_NAME = 12;
        internal const int MATERIAL_URL_TEXTURE = 13;
        internal const int MATERIAL_LAST = 14;

        /// <summary>
        /// Each read moves the buffer position forward, so the statements must stay in this order;
        /// a count that is negative or larger than the bytes left throws ArgumentException, and
        /// running out of data part way through falls to ByteBuffer's own behaviour.
        /// </summary>
        internal MultiPatchShapeBufferJ(byte[] buffer)
        {
            this.buffer = buffer;
            ByteBuffer bb = ByteBuffer.Wrap(buffer);
            // All integers and floating point values in the shape buffer are little-endian.
            bb.Order = ByteBuffer.ByteOrder.LITTLE_ENDIAN;

            // ----------------- HEAD -----------------
            this.shapeType = new ShapeType(bb.GetInt());
            for (int c = 0; c < box.Length; c++) {
                box[c] = bb.GetDouble();
            }
            this.numParts = bb.GetInt();
            this.numPoints = bb.GetInt();
            // Each part takes 8 bytes here, one int in parts and one int in partDescriptors; for
            // example 3 parts need at least 24 bytes left.
            CheckCount(bb, numParts, 8);
            // Each point takes 16 bytes for its x and y doubles; for example 1000 points need
            // 16000 bytes left.
            CheckCount(bb, numPoints, 16);

            this.parts = new int[numParts];
            for (int c = 0; c < parts.Length; c++)
            {
                this.parts[c] = bb.GetInt();
            }

            // One descriptor per part; Format and GetMaterialIndex unpack its bit fields.
            this.partDescriptors = new int[numParts];
            for (int c = 0; c < partDescriptors.Length; c++)
            {
                this.partDescriptors[c] = bb.GetInt();
            }

            // Points are stored interleaved as x0,y0,x1,y1, so the array holds twice numPoints
            // doubles.
            this.points = new double[numPoints * 2];
            for (int c = 0; c < points.Length; c++)
            {
                this.points[c] = bb.GetDouble();
            }

            // The Z range is read even when numPoints is zero, so these two doubles are always
            // consumed.
            this.zMinMax[0] = bb.GetDouble();
            this.zMinMax[1] = bb.GetDouble();
            this.zs = new double[numPoints];
            for (int c = 0; c < zs.Length; c++)
            {
                this.zs[c] = bb.GetDouble();
            }

            this.numMs = bb.GetInt();
            // The M count is read separately from numPoints and checked at 8 bytes per value.
            CheckCount(bb, numMs, 8);
            // The M range is present only when there is at least one M; otherwise mMinMax stays
            // 0,0 and ToString prints zeros.
            if (this.numMs > 0)
            {
                this.mMinMax[0] = bb.GetDouble();
                this.mMinMax[1] = bb.GetDouble();
            }
            this.ms = new double[numMs];
            for (int c = 0; c < ms.Length; c++)
            {
                this.ms[c] = bb.GetDouble();
            }

            // IDs are 4-byte ints, so the check uses an element size of 4.
            this.numIds = bb.GetInt();
            CheckCount(bb, numIds, 4);
            this.ids = new int[numIds];
            for (int c = 0; c < ids.Length; c++)
            {
                this.ids[c] = bb.GetInt();
            }

            // Each normal is three floats, 12 bytes, and the array is flattened as x,y,z per
            // normal.
            this.numNormals = bb.GetInt();
            CheckCount(bb, numNormals, 12);
            this.normals = new float[numNormals * 3];
            for (int c = 0; c < normals.Length; c++)
            {
                this.normals[c] = bb.GetFloat();
            }

            // With zero textures nothing is read here: texDim stays 0 and texParts and texCoords
            // stay null, which ToString and GetTextures test for.
            this.numTex = bb.GetInt();
            if (this.numTex > 0)
            {
                this.texDim = bb.GetInt();
                // One texture part index per geometry part, so its length is numParts and not
                // numTex.
                this.texParts = new int[numParts];
                for (int c = 0; c < texParts.Length; c++)
                {
                    this.texParts[c] = bb.GetInt();
                }
                // The product is widened to long so the size check does not overflow; for example
                // 10 coordinates of dimension 2 need 80 bytes.
                CheckCount(bb, (long) numTex * this.texDim, 4);
                this.texCoords = new float[numTex * this.texDim];
                for (int c = 0; c < texCoords.Length; c++)
                {
                    this.texCoords[c] = bb.GetFloat();
                }
            }

            // ----------------- END OF HEAD -----------------

            // ----------------- FILE SPECIFIC PART -----------------

            this.numMaterials = bb.GetInt();
            // With no materials, texCompType stays 0, materials stays null, and extra and material
            // are never assigned; ToString tests materials for null before printing them.
            if (numMaterials > 0)
            {
                this.texCompType = bb.GetInt();
                CheckCount(bb, numMaterials, 1);
                // The table holds numMaterials plus one offsets, so block c runs from offset c to
                // offset c+1 relative to the table's end; for example {6,20,35} gives 6 extra
                // bytes, block 0 at 6 to 20 and block 1 at 20 to 35.
                this.materials = new int[numMaterials + 1];
                for (int c = 0; c < materials.Length; c++)
                {
                    // Once the buffer is exhausted the remaining offsets are left at zero instead
                    // of reading past the end.
                    if (bb.HasRemaining)
                    {
                        this.materials[c] = bb.GetInt();
                    }
                }

            // ----------------- TAIL -----------------
                int materialBlocksOffset = bb.Position;
                // The first offset doubles as the length of the extra bytes, since the first block
                // begins right after them.
                if (materials[0] != 0) {
                    CheckCount(bb, materials[0], 1);
                    extra = new byte[materials[0]];
                    bb.Get(extra);
                } else {
                    extra = Array.Empty<byte>();
                }

                // At this point the position equals materialBlocksOffset plus materials[0], the
                // start of the first block.
                materialPos = bb.Position;
                material = new MaterialBlock[numMaterials];
                for (int c = 0; c < material.Length; c++)
                {
                    // Each block is located by seeking to its offset, so blocks are parsed from
                    // where the table says they start, not from wherever the previous block
                    // stopped.
                    bb.Position = materialBlocksOffset + materials[c];
                    material[c] = new MaterialBlock(bb, materialBlocksOffset + materials[c + 1]);
                }
            }
        }

        /// <summary>
        /// Serializes this multipatch into a string representation.
        /// </summary>
        public override String ToString()
        {
            // Fields print in buffer order, one per line as name, tab, value; arrays print one
            // element group per line with an index.
            StringBuilder result = new StringBuilder();

            Append(result, "shapeType", shapeType.ToString());
            Append(result, "box", box, 1);
            Append(result, "numParts", numParts);
            Append(result, "numPoints", numPoints);
            Append(result, "parts", parts, 1);
            Append(result, "partDescriptors", partDescriptors, 1);
            Append(result, "points", points, 2);
            Append(result, "zMin", zMinMax[0]);
            Append(result, "zMax", zMinMax[1]);
            Append(result, "zs", zs, 1);
            Append(result, "numMs", numMs);
            // These print as zero when there are no Ms, because mMinMax is filled only when numMs
            // is positive.
            Append(result, "mMin", mMinMax[0]);
            Append(result, "mMax", mMinMax[1]);
            Append(result, "ms", ms, 1);
            Append(result, "numIDs", numIds);
            Append(result, "ids", ids, 1);
            Append(result, "numNormals", numNormals);
            Append(result, "normals", normals, 3);
            Append(result, "numTex", numTex);
            Append(result, "texDim", texDim);
            if (texParts != null) {
                Append(result, "texParts", texParts, 1);
            }
            if (texCoords != null && texDim > 0) {
                Append(result, "texCoords", texCoords, texDim);
            }
            Append(result, "numMaterials", numMaterials);
            // texCompType is cast to an enum for display; when no materials were read it is 0.
            Append(result, "texCompStyle", ((TexCompStyle) texCompType).ToString());
            if (materials != null) {
                Append(result, "materialsView", materials, 1);
                Append(result, "extra", extra, 1);
                // Material blocks are printed in full because compact is false, so every block
                // appears.
                Append(result, "material", material, 1, false);
            }
            return result.ToString();
        }

        /// <summary>
        /// Rejects a negative count or one whose total size is larger than the bytes between
        /// position and limit; count is long so count times elemSize cannot overflow for int
        /// inputs.
        /// </summary>
        private static void CheckCount(ByteBuffer bb, long count, int elemSize)
        {
            if (count < 0 || count * elemSize > bb.Limit - bb.Position)
            {
                throw new ArgumentException("Element count exceeds shape buffer size: " + count);
            }
        }

        private static void Append(StringBuilder result, String field, Object values, int elems)
        {
            Append(result, field, values, elems, true);
        }

        /// <summary>
        /// Prints an array in groups of elems values, one group per line; values must be an array,
        /// and with compact set only the first two and last two groups are kept.
        /// </summary>
        private static void Append(StringBuilder result, String field, Object values, int elems, bool compact)
        {
            int num = ((Array) values).Length;
            for (int c = 0; c < num; c += elems)
            {
                // For example 10 values with elems 1 print indices 0, 1, 8 and 9; 20 values with
                // elems 2 print groups 0, 1, 8 and 9, skipping c from 4 to 15.
                if (compact && c >= elems * 2 && c < num - elems * 2)
                {
                    continue;
                }
                result.Append(field).Append('[').Append(c / elems).Append("]\t");
                for (int d = 0; d < elems; d++) {
                    if (d > 0)
                    {
                        result.Append(',');
                    }
                    // If the array length is not a multiple of elems, the last group reads past
                    // the end and GetValue throws.
                    result.Append(Format(field, ((Array) values).GetValue(c + d)));
                }
                result.Append('\n');
            }
        }

        private static String Format(String field, Object value)
        {
            // Part descriptors are decoded into bit fields: bits 0 to 3 part type, bits 4 to 9
            // level of detail, bits 10 to 15 priority, bits 16 to 31 material, followed by the raw
            // value in hex.
            if ("partDescriptors".Equals(field, StringComparison.Ordinal))
            {
                int partDescriptor = (int) value;
                // For example 0x00020013 gives part type 3, level of detail 1, priority 0 and
                // material 2.
                return 
                    "partType=" + ((PartType) (partDescriptor & 0xF ))+
                    ",levelOfDetail=" + ((partDescriptor >> 4 ) & 0x3F) +
                    ",priority=" + ((partDescriptor >> 10) & 0x3F) +
                    ",material=" + ((partDescriptor >> 16) & 0xFFFF) +
                    " [" + partDescriptor.ToString("x", TextUtilities.EN_US) + "]";
            }


            if (value is byte?)
            {
                // The value is masked to 0 to 255 so it prints as at most two hex digits,
                // not a sign-extended value.
                return (((byte?) value).Value & 0xFF).ToString("x", TextUtilities.EN_US);
            }

            return value.ToString();
        }

        private static void Append(StringBuilder result, String field, String value)
        {
            result.Append(field).Append('\t').Append(value).Append('\n');
        }

        private static void Append(StringBuilder result, String field, int value)
        {
            // Numbers are formatted with TextUtilities.EN_US so the decimal separator does not
            // depend on the current culture.
            Append(result, field, Convert.ToString(value, TextUtilities.EN_US));
        }

        private static void Append(StringBuilder result, String field, double value)
        {
            Append(result, field, Convert.ToString(value, TextUtilities.EN_US));
        }

        internal ShapeType ShapeType
        {
            get
            {
                return shapeType;
            }
        }
        /// <summary>
        /// Each Has test checks one flag bit of the raw shape type and is static, so it works on
        /// any ShapeType without a parsed buffer.
        /// </summary>
        internal static bool HasZs(ShapeType shapeType)
        {
            return (shapeType.Raw & IShapeBuffer.shapeHasZs) != 0;
        }
        internal static bool HasMs(ShapeType shapeType)
        {
            return (shapeType.Raw & IShapeBuffer.shapeHasMs) != 0;
        }
        internal static bool HasIDs(ShapeType shapeType)
        {
            return (shapeType.Raw & IShapeBuffer.shapeHasIDs) != 0;
        }
        internal static bool HasCurves(ShapeType shapeType) {
            return (shapeType.Raw & IShapeBuffer.shapeHasCurves) != 0;
        }
        internal static bool HasNormals(ShapeType shapeType) {
            return (shapeType.Raw & IShapeBuffer.shapeHasNormals) != 0;
        }
        internal static bool HasTextures(ShapeType shapeType) {
            return (shapeType.Raw & IShapeBuffer.shapeHasTextures) != 0;
        }
        internal static bool HasMaterials(ShapeType shapeType) {
            return (shapeType.Raw & IShapeBuffer.shapeHasMaterials) != 0;
        }

        internal ArcGIS.Core.CIM.mitaDorType GeometryType
        {
            get
            {
                return ShapeType.GeometryType;
            }
        }
        internal byte[] ShapeBuffer
        {
            get
            {
                return buffer;
            }
        }

        internal double[] Extent
        {
            get
            {
                return box;
            }
        }
        internal int NumParts
        {
            get
            {
                return numParts;
            }
        }
        internal int NumPoints
        {
            get
            {
                return numPoints;
            }
        }
        internal int[] Parts
        {
            get
            {
                return parts;
            }
        }
        internal double[] Points
        {
            get
            {
                return points;
            }
        }
        internal double[] ZExtent
        {
            get
            {
                return zMinMax;
            }
        }
        internal double[] Zs
        {
            get
            {
                return zs;
            }
        }
        internal double[] MExtent
        {
            get
            {
                return mMinMax;
            }
        }
        internal double[] Ms
        {
            get
            {
                return ms;
            }
        }
        internal int[] IDs
        {
            get
            {
                return ids;
            }
        }
        /// <summary>
        /// Returns the descriptor shifted right by 16, the material field that Format shows, but
        /// without Format's 0xFFFF mask.
        /// </summary>
        internal int GetMaterialIndex(int partIdx)
        {
            return partDescriptors[partIdx] >> 16;
        }
        internal int[] PartDescriptors
        {
            get
            {
                return partDescriptors;
            }
        }
        internal float[] Normals
        {
            get
            {
                return normals;
            }
        }
        /// <summary>
        /// The two counts are always set, while the arrays are filled only when textures exist and
        /// both arrays are non-null; each copy stops at the shorter of the source and the
        /// destination, so a short caller array receives a prefix.
        /// </summary>
        internal void GetTextures(out int numTextures, out int textureDimension, int[] textureParts, float[] textureCoords)
        {
            numTextures = numTex;
            textureDimension = texDim;
            if (this.numTex > 0 && textureParts != null && textureCoords != null)
            {
                Array.Copy(texCoords, 0, textureCoords, 0, Math.Min(textureCoords.Length, this.texCoords.Length));
                Array.Copy(texParts, 0, textureParts, 0, Math.Min(textureParts.Length, this.texParts.Length));
            }
        }
        /// <summary>
        /// Copies the offset table into materialParts and the raw block bytes, starting at
        /// materialPos, into materials, each trimmed to the shorter length; with no materials only
        /// the two out values are set.
        /// </summary>
        internal void GetMaterials(out int numMaterials, out int compressionType, int[] materialParts, byte[] materials)
        {
            numMaterials = this.numMaterials;
            compressionType = texCompType;
            if (this.numMaterials > 0 && materialParts != null && materials != null)
            {
                Array.Copy(this.materials, 0, materialParts, 0, Math.Min(this.materials.Length, materialParts.Length));
                Array.Copy(buffer, materialPos, materials, 0, Math.Min(materials.Length, MaterialBlockSize));
            }
        }
        /// <summary>
        /// Counts every byte from the first material block to the end of the buffer, including any
        /// bytes that follow the last block.
        /// </summary>
        internal int MaterialBlockSize
        {
            get
            {
                return buffer.Length - materialPos;
            }
        }
        internal MaterialBlock[] MaterialBlocks
        {
            get
            {
                return material;
            }
        }
        /// <summary>
        /// Holds the properties of one material in the order they appear in the buffer.
        /// </summary>
        internal sealed class MaterialBlock
        {
            internal List<MaterialProperty> mps = new List<MaterialProperty>();

            /// <summary>
            /// Reads properties until the position reaches limit or a MATERIAL_UNUSED record has
            /// been read, which is kept in the list; a block that starts at or past limit stays
            /// empty.
            /// </summary>
            internal MaterialBlock(ByteBuffer bb, int limit)
            {
                MaterialProperty mp;

                do
                {
                    if (bb.Position >= limit)
                    {
                        break;
                    }
                    mp = new MaterialProperty(bb);
                    mps.Add(mp);
                } while (mp.materialType != MATERIAL_UNUSED);
            }

            public override String ToString()
            {
                StringBuilder result = new StringBuilder();
                result.Append('{');
                bool first = true;
                foreach (MaterialProperty mp in mps)
                {
                    if (first) {
                        first = false;
                    } else {
                        result.Append(',');
                    }
                    result.Append(mp.ToString());
                }
                result.Append('}');
                return result.ToString();
            }
            internal List<MaterialProperty> Props
            {
                get
                {
                    return mps;
                }
            }
        }
        internal sealed class MaterialProperty
        {
            internal int materialType;
            internal byte red;
            internal byte green;
            internal byte blue;
            internal byte bpp;
            internal int width;
            internal int height;
            internal int size;
            internal int tcType;
            internal ByteBuffer texBuff;
            internal ByteBuffer alphaBuff;
            internal int alphaOffset;
            internal byte transparency;
            internal byte shininess;
            internal int materialIndex;
            internal bool cullBackFaces;
            internal String nameOrTexture;

            /// <summary>
            /// Reads one type byte and then a payload whose layout depends on the type; codes 7 and
            /// 8 and other unknown codes below MATERIAL_LAST read nothing more.
            /// </summary>
            internal MaterialProperty(ByteBuffer bb)
            {
                this.materialType = bb.Get();
                switch (materialType)
                {
                    case MATERIAL_COLOR:
                        this.red = bb.Get();
                        this.green = bb.Get();
                        this.blue = bb.Get();
                        break;
                    case MATERIAL_TEXTURE_MAP:
                        this.bpp = bb.Get();
                        // Width and height are read as 16-bit values and widened to int.
                        this.width = bb.GetShort();
                        this.height = bb.GetShort();
                        this.size = bb.GetInt();
                        this.tcType = bb.GetInt();
                        int saveLimit = bb.Limit;
                        // For 4-byte pixels the stored size includes a trailing 4-byte alpha
                        // offset, so it is taken out of the texture byte count; for example a size
                        // of 1028 gives 1024 texture bytes.
                        if (bpp == 4)
                        {
                            this.size -= 4;
                        }
                        CheckCount(bb, size, 1);
                        // The limit is shrunk for the moment so that copying into texBuff stops
                        // after exactly size bytes.
                        bb.Limit = bb.Position + size;
                        this.texBuff = ByteBuffer.Allocate(size);
                        this.texBuff.Put(bb);

                        // The limit is narrowed to the four alpha offset bytes that follow the
                        // texture bytes.
                        if (bpp == 4)
                        {
                            bb.Limit = bb.Position + 4;
                            this.alphaOffset = bb.GetInt();
                        }
                        // The saved limit is restored so the parsing that follows sees the rest of
                        // the buffer again.
                        bb.Limit = saveLimit;

                        break;
                    case MATERIAL_TRANSPARENCY:
                        this.transparency = bb.Get();
                        break;
                    case MATERIAL_SHININESS:
                        this.shininess = bb.Get();
                        break;
                    case MATERIAL_SHARED_TEXTURE:
                        this.materialIndex = bb.GetInt();
                        break;
                    case MATERIAL_CULL_BACKFACES:
                        this.cullBackFaces = true;
                        break;
                    case MATERIAL_EDGE_COLOR:
                        this.red = bb.Get();
                        this.green = bb.Get();
                        this.blue = bb.Get();
                        break;
                    case MATERIAL_EDGE_WIDTH:
                        // Edge width is one unsigned byte stored in the width field, giving 0 to
                        // 255.
                        this.width = bb.Get() & 255;
                        break;
                    case MATERIAL_NAME:
                    case MATERIAL_URL_TEXTURE:
                        // Name and URL records share a layout: an int byte length followed by that
                        // many UTF-8 bytes.
                        int nameLength = bb.GetInt();
                        CheckCount(bb, nameLength, 1);
                        byte[] bytes = new byte[nameLength];
                        bb.Get(bytes);
                        this.nameOrTexture = TextUtilities.CreateString(bytes, Encoding.UTF8);
                        break;
                    case MATERIAL_UNUSED:
                        break;
                    default:
                        // Codes from MATERIAL_LAST upward carry an int length, so their payload is
                        // skipped and parsing stays aligned with the next record.
                        if ((materialType >= MATERIAL_LAST))
                        {
                            // the next field will be the size of the value - from the current position skip over that number of bytes
                            int extraSize = bb.GetInt();
                            CheckCount(bb, extraSize, 1);
                            bb.Position += extraSize;
                        }
                        break;
                }
            }

            /// <summary>
            /// Maps a colour byte from 0 to 255 onto 0 to 1; for example 51 gives 0.2 and 255 gives
            /// 1.
            /// </summary>
            internal static String Byte2float(byte col)
            {
                return Convert.ToString((col & 255) / 255.0f, TextUtilities.EN_US);
            }

            /// <summary>
            /// Prints the type name and, for types with a payload, its values in brackets; name,
            /// URL, cull-backfaces and unused records print only the type name.
            /// </summary>
            public override String ToString()
            {
                StringBuilder result = new StringBuilder();
                result.Append(((MaterialType) materialType).ToString());
                switch (materialType)
                {
                    case MATERIAL_COLOR:
                        result.Append('(').Append(red).Append(',').Append(green).Append(',').Append(blue).Append(')');
                        break;
                    case MATERIAL_TEXTURE_MAP:
                        result.Append('(').Append(width).Append('x').Append(height).Append('x').Append(bpp).Append(',').Append(((TexCompStyle) tcType).ToString()).Append(')');
                        break;
                    case MATERIAL_TRANSPARENCY:
                        result.Append('(').Append(transparency).Append(')');
                        break;
                    case MATERIAL_SHININESS:
                        result.Append('(').Append(shininess).Append(')');
                        break;
                    case MATERIAL_SHARED_TEXTURE:
                        result.Append('(').Append(materialIndex).Append(')');
                        break;
                    case MATERIAL_EDGE_COLOR:
                        result.Append('(').Append(red).Append(',').Append(green).Append(',').Append(blue).Append(')');
                        break;
                    case MATERIAL_EDGE_WIDTH:
                        result.Append('(').Append(width).Append(')');
                        break;
                }
                return result.ToString();
            }
        }
    }
}
