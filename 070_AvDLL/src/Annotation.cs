/*
 * Serializes annotations into one binary CGM metafile: CreateMetafileData writes the Header first,
 * then each annotation's Data in array order, then the Footer. Subclasses supply Data and
 * StrokeType, and the constructor sets shared drawing defaults. Every element comes from the
 * static emitters. EmitSignature packs class, id and length into a big-endian header word, EmitVDC
 * appends 16-bit parameters, and EmitConcatenated joins the pieces. Header and Footer are rebuilt
 * on each access, so the header's date is the date of the call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

namespace AvDLL
{
    /// <summary>
    /// The Annotation class represents a generic object that can be
    /// written as a CGM file for use as an overlay.  Other subclasses implement
    /// methods for generating CGM data from the point, line, circle, etc.
    /// </summary>
    abstract class Annotation
    {
        /// <summary>
        /// Defaults give a solid, unfilled, unhatched black stroke one unit wide with a visible
        /// edge. The auxiliary colour starts transparent, which writes no auxiliary element.
        /// </summary>
        protected Annotation(CGMLineStyle es = CGMLineStyle.SOLID, CGMFillStyle fs = CGMFillStyle.EMPTY, CGMHatchStyle hs = CGMHatchStyle.NONE)
        {
            StrokeStyle = es;
            FillStyle = fs;
            HatchStyle = hs;

            AuxiliaryColor = Color.Transparent;
            FillColor = Color.Transparent;
            StrokeColor = Color.Black;
            TextColor = Color.Black;
            StrokeWidth = 1;
            EdgeVisible = true;
        }

        public Color AuxiliaryColor { get; set; }  
        public Color StrokeColor { get; set; }
        public Color FillColor { get; set; }
        public Color TextColor { get; set; }

        public CGMLineStyle StrokeStyle { get; set; }
        public CGMFillStyle FillStyle { get; set; }
        public CGMHatchStyle HatchStyle { get; set; }
        public int StrokeWidth { get; set; }
        public bool EdgeVisible { get; set; }

        abstract protected StrokeType StrokeType { get; }

        public abstract byte[] Data { get; }
        /// <summary>
        /// An empty array yields only header and footer; two annotations give four parts in total.
        /// </summary>
        public static byte[] CreateMetafileData(Annotation[] annots)
        {
            byte[][] classes = new byte[annots.Length + 2][];
            classes[0] = Header;
            classes[classes.Length - 1] = Footer;

            for (int i = 0; i < annots.Length; ++i)
                classes[i + 1] = annots[i].Data;

            return EmitConcatenated(classes);
        }

        public static byte[] Header
        {
            get
            {
                // Holds the current date, so output differs from one day to the next.
                string envId = $"NITF/CGM;ProfileEd:2301-2/Source:DALLARA-IV;Date:{DateTime.Now:yyyyMMdd}";

                // Each font takes two parts, a count byte and the name's bytes, and fdrLength
                // totals both; for example, COURIER adds 7 + 1 = 8.
                byte[][] fdr = new byte[defaultFonts.Length * 2][];
                int fdrLength = 0;

                for (int i = 0; i < defaultFonts.Length; ++i)
                {
                    fdrLength += (defaultFonts[i].Length + 1);
                    fdr[i * 2] = new byte[] { (byte)defaultFonts[i].Length };
                    fdr[i * 2 + 1] = EmitStringAsBytes(defaultFonts[i]);
                }

                // String elements declare their length as characters plus the count byte. They add
                // a zero byte when the character count is even, because that total is then odd.
                // For the 11-character beginMeta the total is 12, so no pad is added. The font
                // records are padded when their summed length is odd.
                return EmitConcatenated(new byte[][]
                {
                    // Metafile Descriptor
                    EmitConcatenated(new byte[][]
                    {
                        // Beginning Signature
                        EmitSignature(0, 1, beginMeta.Length + 1),             // Signature
                        new byte[] { (byte)beginMeta.Length },                 // Parameter length
                        EmitStringAsBytes(beginMeta),                          // Data
                        ((beginMeta.Length % 2 == 0) ? new byte[1] : new byte[0]),  // pad
                    }),
                    
                    EmitVDC(1, 1, new[] { 1 }),                                         // Metafile Version: 1
                    EmitVDC(1, 11, new[] { 1, UInt16.MaxValue, 1 }),                    // Metafile Element List
                    EmitConcatenated(new byte[][]
                    {
                        // Metafile Description
                        EmitSignature(1, 2, envId.Length + 1),                  // Signature
                        new byte[] { (byte)envId.Length },                      // Parameter length
                        EmitStringAsBytes(envId),                               // Data
                        ((envId.Length % 2 == 0) ? new byte[1] : new byte[0]),  // pad
                    }),
                    
                    EmitConcatenated(new byte[][]
                    {
                        // Font Data
                        EmitSignature(1, 13, fdrLength),                        // Signature
                        EmitConcatenated(fdr),                                  // font definition records
                        ((fdrLength % 2 == 1) ? new byte[1] : new byte[0]),     // pad
                    }),

                    EmitConcatenated(new byte[][]
                    {
                        // Beginning Signature
                        EmitSignature(0, 3, beginPicture.Length + 1),                // Signature
                        new byte[] { (byte)beginPicture.Length },                    // Parameter length
                        EmitStringAsBytes(beginPicture),                             // Data
                        ((beginPicture.Length % 2 == 0) ? new byte[1] : new byte[0]),    // pad
                    }),

                    // Picture Descriptor
                    EmitVDC(2, 2, new[] { 1 }),                             // Colour Selection Mode: Direct
                    EmitVDC(2, 5, new int[1]),                              // Edge Width Specification Mode
                    EmitVDC(2, 3, new int[1]),                              // Line Width Specification Mode
                    EmitVDC(2, 6, new[] { 0, 3000, 300, 0 }),               // VDC Extent
                    EmitVDC(0, 4, new int[0]),                              // Begin Picture Body
                });
            }
        }

        public static byte[] Footer
        {
            get
            {
                // Closes the picture and then the metafile, in the reverse of the order the header
                // opened them. Each element is a bare two-byte signature.
                return EmitConcatenated(new[]
                {
                    EmitVDC(0, 5, new int[0]),      // End Picture
                    EmitVDC(0, 2, new int[0]),      // End Metafile                                
                });
            }
        }

        /// <summary>
        /// Written into the header's font data in this order.
        /// </summary>
        protected static string[] defaultFonts = new string[] {
            "TIMES_ROMAN", "TIMES_ITALIC", "TIMES_BOLD", "TIMES_BOLD_ITALIC",
            "HELVETICA", "HELVETICA_ITALIC", "HELVETICA_BOLD", "HELVETICA_BOLD_ITALIC",
            "COURIER", "COURIER_BOLD", "COURIER_ITALIC", "COURIER_BOLD_ITALIC",
            "HERSHEY/CARTOGRAPHIC_ROMAN", "HERSHEY/CARTOGRAPHIC_GREEK",
            "HERSHEY/SIMPLEX_ROMAN", "HERSHEY/SIMPLEX_GREEK", "HERSHEY/SIMPLEX_SCRIPT",
            "HERSHEY/COMPLEX_ROMAN", "HERSHEY/COMPLEX_GREEK", "HERSHEY/COMPLEX_SCRIPT",
            "HERSHEY/COMPLEX_ITALIC", "HERSHEY/COMPLEX_CYRILLIC", "HERSHEY/DUPLEX_ROMAN",
            "HERSHEY/TRIPLEX_ROMAN", "HERSHEY/TRIPLEX_ITALIC", "HERSHEY/GOTHIC_GERMAN",
            "HERSHEY/GOTHIC_ENGLISH", "HERSHEY/GOTHIC_ITALIAN",
        };

        private static string beginMeta = "Created CGM";
        private static string beginPicture = "the picture";

        /// <summary>
        /// The encoder writes no byte-order mark. Callers size length fields by character count,
        /// which equals the byte count for ASCII text.
        /// </summary>
        public static byte[] EmitStringAsBytes(string str)
        {
            UTF8Encoding enc = new UTF8Encoding();
            return enc.GetBytes(str);
        }
        /// <summary>
        /// Places cls in the top 4 bits, id in the next 7 bits, and len in the low 5 bits when len
        /// is under 31, giving two bytes. For len of 31 or more, the low bits hold 31 and two more
        /// bytes carry len, keeping its low 16 bits. Example: (5, 3, 2) gives 0x5000 + 0x60 + 2 =
        /// 0x5062, written as 0x50 0x62.
        /// </summary>
        public static byte[] EmitSignature(int cls, int id, int len)
        {
            int idx = cls << 12;
            idx += id << 5;

            byte[] data = null;

            if (len < 31)
            {
                data = new byte[2];
                idx += len;
            }
            else
            { 
                data = new byte[4];
                idx += 31;
            }

            data[0] = (byte)((idx & 0xFF00) >> 8);
            data[1] = (byte)((idx & 0xFF) >> 0);

            if (data.Length > 2)
            {
                data[2] = (byte)((len & 0xFF00) >> 8);
                data[3] = (byte)((len & 0xFF) >> 0);
            }
            return data;
        }
        public static byte[] EmitAsVDCElement(int item)
        {
            // Splits item into its low 16 bits, big-endian; 3000 becomes 0x0B 0xB8.
            return new byte[] { (byte)((item & 0xFF00) >> 8), (byte)(item & 0xFF) };
        }
        /// <summary>
        /// Each item takes two bytes, so up to 15 items (30 bytes) fit the short signature and 16
        /// or more switch to the four-byte form. An empty array gives a lone two-byte signature.
        /// </summary>
        public static byte[] EmitVDC(int cls, int id, int[] items)
        {
            byte[] sig = EmitSignature(cls, id, items.Length * 2);   // length is measured in bytes, so double the number of VDCs
            byte[] data = new byte[sig.Length + items.Length * 2];

            System.Array.Copy(sig, data, sig.Length);

            for (int i = 0; i < items.Length; ++i)
            {
                // Uses the same big-endian split as EmitAsVDCElement; UInt16.MaxValue becomes 0xFF
                // 0xFF.
                data[sig.Length + i * 2] = (byte)((items[i] & 0xFF00) >> 8);
                data[sig.Length + i * 2 + 1] = (byte)((items[i] & 0xFF) >> 0);
            }

            return data;
        }

        public static byte[] EmitConcatenated(byte[][] classes)
        {
            // Sums every length first so that a single array is allocated, then copies the parts
            // in input order at a running offset. An empty input gives an empty array.
            int size = 0;
            int offset = 0;

            foreach (byte[] c in classes)
                size += c.Length;

            byte[] arr = new byte[size];

            foreach (byte[] c in classes)
            {
                System.Array.Copy(c, 0, arr, offset, c.Length);
                offset += c.Length;
            }
            return arr;
        }
    }
}
