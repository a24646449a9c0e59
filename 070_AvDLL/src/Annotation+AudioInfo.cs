/*
 * Turns annotation drawing attributes (stroke, line style, fill, hatch, edge visibility, colours
 * and fonts) into CGM binary elements, using the static emitters on Annotation. Each Data method
 * returns a self-contained byte array. Some return an empty array when the attribute needs no
 * element, so callers can concatenate the results without checks. The stroke and colour helpers
 * pick element codes from tables indexed by enum value, so those tables must follow the enums'
 * declaration order.
 */
using System.Drawing;

namespace AvDLL
{
    // Internal helper classes/extensions for CGM Annotation generation.
    static class StrokeTypeExtension
    {
        /// <summary>
        /// Builds the three elements for one stroke and joins them in the order width, style,
        /// colour.
        /// </summary>
        public static byte[] Data(this StrokeType st, CGMLineStyle style, int strokeWidth, Color color)
        {
            byte[] dataLstyle = style.Data(st);
            // The colour element matches the stroke type: edge colour for EDGE, line colour otherwise.
            byte[] col = color.Data(st == StrokeType.EDGE ? CGMColorExtension.CGMColorType.EDGE : CGMColorExtension.CGMColorType.LINE);
            byte[] sw;

            // EDGE and LINE use different width elements, and any value other than EDGE takes the
            // line branch.
            if (st == StrokeType.EDGE)
                sw = Annotation.EmitVDC(5, 28, new int[] { strokeWidth });
            else
                sw = Annotation.EmitVDC(5, 3, new int[] { strokeWidth });

            return Annotation.EmitConcatenated(new byte[][] { sw, dataLstyle, col } );
        }
    }

    static class CGMLineStyleExtension
    {
        /// <summary>
        /// Indexed by (int)StrokeType: LINE (0) picks {5, 2} and EDGE (1) picks {5, 27}.
        /// </summary>
        static int[][] sig = new int[][] { new int[] { 5, 2 } /* Line */, new int[] { 5, 27 } /* Edge */ };

        public static byte[] Data(this CGMLineStyle line, StrokeType st)
        {
            return Annotation.EmitVDC(sig[(int)st][0], sig[(int)st][1], new int[] { (int)line });
        }
    }

    static class CGMFillStyleExtension
    {
        static int[] sig = new int[] { 5, 22 };

        public static byte[] Data(this CGMFillStyle fill)
        {
            return Annotation.EmitVDC(sig[0], sig[1], new int[] { (int)fill });
        }
    }

    static class CGMHatchStyleExtension
    {
        static int[] sig = new int[] { 5, 24 };

        public static byte[] Data(this CGMHatchStyle hatch)
        {
            // NONE writes no element at all, so an unhatched annotation adds zero bytes.
            return hatch == CGMHatchStyle.NONE ? new byte[0] : Annotation.EmitVDC(sig[0], sig[1], new int[] { (int)hatch });
        }
    }

    static class CGMEdgeExtension
    {
        public static byte[] Data(this bool item)
        {
            // Only a visible edge writes an element, carrying the single value 1; false adds
            // nothing.
            return item ? Annotation.EmitVDC(5, 30, new int[] { 1 }) : new byte[0];
        }
    }

    static class CGMColorExtension
    {
        public enum CGMColorType
        {
            AUXILIARY,
            EDGE,
            FILL,
            LINE,
            TEXT
        }

        /// <summary>
        /// Rows follow CGMColorType declaration order, so (int)type selects the row.
        /// </summary>
        static int[][] sigs = new int[][] {
            new int[] { 3, 3 },   // Aux
            new int[] { 5, 29 },  // Edge
            new int[] { 5, 23 },  // Fill
            new int[] { 5, 4 },   // Line
            new int[] { 5, 14 }   // Text
        };
        public static byte[] AuxiliaryData(this Color aux)
        {
            // Transparent yields an empty array. Any other colour gives one element with value 0,
            // then a colour element whose declared length is 3; its fourth, zero byte keeps the
            // element an even number of bytes.
            return aux == Color.Transparent ? new byte[0] : Annotation.EmitConcatenated(new byte[][]
            {
                Annotation.EmitVDC(3, 4, new int[] { 0 }),
                Annotation.EmitConcatenated(new byte[][] 
                {
                    Annotation.EmitSignature(3, 3, 3),
                    new byte[] { aux.R, aux.G, aux.B, 0 }
                })
            });
        }
        public static byte[] Data(this Color color, CGMColorType type)
        {
            // Always six bytes: a two-byte short-form signature (length 3 is under 31), then R, G,
            // B and a zero pad byte. The alpha channel is not written.
            byte[] data = new byte[6];
            byte[] sig = Annotation.EmitSignature(sigs[(int)type][0], sigs[(int)type][1], 3);

            System.Array.Copy(sig, data, sig.Length);
            System.Array.Copy(new byte[] { color.R, color.G, color.B, 0 }, 0, data, 2, 4);

            return data;
        }
    }

    static class CGMFontExtension
    {
        /// <summary>
        /// Returns the 1-based position of the first name in idx whose family, rebuilt at fnt's
        /// size, gives a Font equal to fnt. Returns 1 when nothing matches or idx is empty.
        /// </summary>
        public static int Index(this Font fnt, string[] idx)
        {
            for (int i = 0; i < idx.Length; ++i)
            {
                Font f = null;
                try
                {
                    // Underscores become spaces before lookup. A name that cannot be resolved
                    // throws here, is logged to the console and is skipped.
                    using (FontFamily ff = new FontFamily(idx[i].Replace("_", " ")))
                        f = new Font(ff, fnt.Size);
                }
                catch (System.Exception e)
                {
                    System.Console.WriteLine(e.ToString());
                }
                // The candidate is disposed whether or not it matches.
                if (f != null)
                    using (f)
                        if (f.Equals(fnt))
                            return i + 1;
            }
            return 1;
        }
        public static byte[] Data(this Font fnt, string[] idx)
        {
            int index = fnt.Index(idx);
            return Annotation.EmitVDC(5, 10, new[] { index });    // Text Font Index
        }
    }
}
