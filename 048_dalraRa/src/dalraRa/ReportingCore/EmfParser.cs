/*
 * Converts an Enhanced Metafile stream into drawing calls on an EmfOutput by replaying its records
 * one at a time while keeping the graphics state those records change. Parse checks the header and
 * builds unitToPt from the Dpi setting. It then loops over records: state records update the
 * brush, font and pen tables, the current selections, the text settings and the transform. Drawing
 * records read their coordinates, map them to points through unitToPt, and pass geometry together
 * with the selected pen, brush or font to the output. Record types the switch does not handle are
 * skipped by their declared size, and EMR_EOF ends the loop. Object tables and selections live in
 * fields and are not reset between Parse calls, while unitToPt is rebuilt at the start of each
 * one, so Dpi must be set before Parse.
 */
using System;
using System.Windows.Media;
using System.Windows;
using System.IO;
using System.Collections.Generic;
using System.Text;

namespace dalraRa.ReportingCore
{
    internal class EmfParser
    {
        private enum BackgroundMode : uint
        {
            TRANSPARENT = 1,
            OPAQUE = 2
        }

        /// <summary>
        /// Bits-per-pixel values written in hex: 0x18 is 24 and 0x20 is 32.
        /// </summary>
        private enum BitCount : ushort
        {
            BI_BITCOUNT_0 = 0x00,
            BI_BITCOUNT_1 = 0x01,
            BI_BITCOUNT_2 = 0x04,
            BI_BITCOUNT_3 = 0x08,
            BI_BITCOUNT_4 = 0x10,
            BI_BITCOUNT_5 = 0x18,
            BI_BITCOUNT_6 = 0x20
        }

        private enum CharacterSet : int
        {
            ANSI_CHARSET = 0,
            DEFAULT_CHARSET = 1,
            SYMBOL_CHARSET = 2,
            MAC_CHARSET = 77,
            SHIFTJIS_CHARSET = 128,
            HANGUL_CHARSET = 129,
            JOHAB_CHARSET = 130,
            GB2312_CHARSET = 134,
            CHINESEBIG5_CHARSET = 136,
            GREEK_CHARSET = 161,
            TURKISH_CHARSET = 162,
            VIETNAMESE_CHARSET = 163,
            HEBREW_CHARSET = 177,
            ARABIC_CHARSET = 178,
            BALTIC_CHARSET = 186,
            RUSSIAN_CHARSET = 204,
            THAI_CHARSET = 222,
            EASTEUROPE_CHARSET = 238,
            OEM_CHARSET = 255
        }

        /// <summary>
        /// StretchDIBits accepts only BI_RGB; any other compression value throws.
        /// </summary>
        private enum Compression : uint
        {
            BI_RGB = 0x00,
            BI_RLE8 = 0x01,
            BI_RLE4 = 0x02,
            BI_BITFIELDS = 0x03,
            BI_JPEG = 0x04,
            BI_PNG = 0x05,
            BI_CMYK = 0x0B,
            BI_CMYKRLE8 = 0x0C,
            BI_CMYKRLE4 = 0x0D
        }

        private enum DIBColors : uint
        {
            DIB_RGB_COLORS = 0x00,
            DIB_PAL_COLORS = 0x01,
            DIB_PAL_INDICES = 0x02
        }

        private enum ExtTextOutOptions : uint
        {
            ETO_OPAQUE = 0x0002,
            ETO_CLIPPED = 0x0004,
            ETO_GLYPH_INDEX = 0x0010,
            ETO_RTLREADING = 0x0080,
            ETO_NO_RECT = 0x0100,
            ETO_SMALL_CHARS = 0x0200,
            ETO_NUMERICSLOCAL = 0x0400,
            ETO_NUMERICSLATIN = 0x0800,
            ETO_IGNORELANGUAGE = 0x1000,
            ETO_PDY = 0x2000,
            ETO_REVERSE_INDEX_MAP = 0x10000
        }

        private enum GraphicsMode : uint
        {
            GM_COMPATIBLE = 1,
            GM_ADVANCED = 2
        }

        /// <summary>
        /// Mode values read by ModifyTransform; any value outside these four throws.
        /// </summary>
        private enum ModifyWorldTransformMode : uint
        {
            MWT_IDENTITY = 1,
            MWT_LEFTMULTIPLY = 2,
            MWT_RIGHTMULTIPLY = 3,
            MWT_SET = 4
        }

        private enum PolygonFillMode : int
        {
            ALTERNATE = 1,
            WINDING = 2
        }

        /// <summary>
        /// Record type numbers as stored in the first four bytes of each record; Parse handles a
        /// subset of them and skips the rest by size.
        /// </summary>
        private enum RecordType : uint
        {
            EMR_HEADER = 1,
            EMR_POLYBEZIER = 2,
            EMR_POLYGON = 3,
            EMR_POLYLINE = 4,
            EMR_POLYBEZIERTO = 5,
            EMR_POLYLINETO = 6,
            EMR_POLYPOLYLINE = 7,
            EMR_POLYPOLYGON = 8,
            EMR_SETWINDOWEXTEX = 9,
            EMR_SETWINDOWORGEX = 10,
            EMR_SETVIEWPORTEXTEX = 11,
            EMR_SETVIEWPORTORGEX = 12,
            EMR_SETBRUSHORGEX = 13,
            EMR_EOF = 14,
            EMR_SETPIXELV = 15,
            EMR_SETMAPPERFLAGS = 16,
            EMR_SETMAPMODE = 17,
            EMR_SETBKMODE = 18,
            EMR_SETPOLYFILLMODE = 19,
            EMR_SETROP2 = 20,
            EMR_SETSTRETCHBLTMODE = 21,
            EMR_SETTEXTALIGN = 22,
            EMR_SETCOLORADJUSTMENT = 23,
            EMR_SETTEXTCOLOR = 24,
            EMR_SETBKCOLOR = 25,
            EMR_OFFSETCLIPRGN = 26,
            EMR_MOVETOEX = 27,
            EMR_SETMETARGN = 28,
            EMR_EXCLUDECLIPRECT = 29,
            EMR_INTERSECTCLIPRECT = 30,
            EMR_SCALEVIEWPORTEXTEX = 31,
            EMR_SCALEWINDOWEXTEX = 32,
            EMR_SAVEDC = 33,
            EMR_RESTOREDC = 34,
            EMR_SETWORLDTRANSFORM = 35,
            EMR_MODIFYWORLDTRANSFORM = 36,
            EMR_SELECTOBJECT = 37,
            EMR_CREATEPEN = 38,
            EMR_CREATEBRUSHINDIRECT = 39,
            EMR_DELETEOBJECT = 40,
            EMR_ANGLEARC = 41,
            EMR_ELLIPSE = 42,
            EMR_RECTANGLE = 43,
            EMR_ROUNDRECT = 44,
            EMR_ARC = 45,
            EMR_CHORD = 46,
            EMR_PIE = 47,
            EMR_SELECTPALETTE = 48,
            EMR_CREATEPALETTE = 49,
            EMR_SETPALETTEENTRIES = 50,
            EMR_RESIZEPALETTE = 51,
            EMR_REALIZEPALETTE = 52,
            EMR_EXTFLOODFILL = 53,
            EMR_LINETO = 54,
            EMR_ARCTO = 55,
            EMR_POLYDRAW = 56,
            EMR_SETARCDIRECTION = 57,
            EMR_SETMITERLIMIT = 58,
            EMR_BEGINPATH = 59,
            EMR_ENDPATH = 60,
            EMR_CLOSEFIGURE = 61,
            EMR_FILLPATH = 62,
            EMR_STROKEANDFILLPATH = 63,
            EMR_STROKEPATH = 64,
            EMR_FLATTENPATH = 65,
            EMR_WIDENPATH = 66,
            EMR_SELECTCLIPPATH = 67,
            EMR_ABORTPATH = 68,
            EMR_COMMENT = 70,
            EMR_FILLRGN = 71,
            EMR_FRAMERGN = 72,
            EMR_INVERTRGN = 73,
            EMR_PAINTRGN = 74,
            EMR_EXTSELECTCLIPRGN = 75,
            EMR_BITBLT = 76,
            EMR_STRETCHBLT = 77,
            EMR_MASKBLT = 78,
            EMR_PLGBLT = 79,
            EMR_SETDIBITSTODEVICE = 80,
            EMR_STRETCHDIBITS = 81,
            EMR_EXTCREATEFONTINDIRECTW = 82,
            EMR_EXTTEXTOUTA = 83,
            EMR_EXTTEXTOUTW = 84,
            EMR_POLYBEZIER16 = 85,
            EMR_POLYGON16 = 86,
            EMR_POLYLINE16 = 87,
            EMR_POLYBEZIERTO16 = 88,
            EMR_POLYLINETO16 = 89,
            EMR_POLYPOLYLINE16 = 90,
            EMR_POLYPOLYGON16 = 91,
            EMR_POLYDRAW16 = 92,
            EMR_CREATEMONOBRUSH = 93,
            EMR_CREATEDIBPATTERNBRUSHPT = 94,
            EMR_EXTCREATEPEN = 95,
            EMR_POLYTEXTOUTA = 96,
            EMR_POLYTEXTOUTW = 97,
            EMR_SETICMMODE = 98,
            EMR_CREATECOLORSPACE = 99,
            EMR_SETCOLORSPACE = 100,
            EMR_DELETECOLORSPACE = 101,
            EMR_GLSRECORD = 102,
            EMR_GLSBOUNDEDRECORD = 103,
            EMR_PIXELFORMAT = 104,
            EMR_DRAWESCAPE = 105,
            EMR_EXTESCAPE = 106,
            EMR_SMALLTEXTOUT = 108,
            EMR_FORCEUFIMAPPING = 109,
            EMR_NAMEDESCAPE = 110,
            EMR_COLORCORRECTPALETTE = 111,
            EMR_SETICMPROFILEA = 112,
            EMR_SETICMPROFILEW = 113,
            EMR_ALPHABLEND = 114,
            EMR_SETLAYOUT = 115,
            EMR_TRANSPARENTBLT = 116,
            EMR_GRADIENTFILL = 118,
            EMR_SETLINKEDUFIS = 119,
            EMR_SETTEXTJUSTIFICATION = 120,
            EMR_COLORMATCHTOTARGETW = 121,
            EMR_CREATECOLORSPACEW = 122
        }

        /// <summary>
        /// Raw integer rectangle as stored in a record, before any transform is applied.
        /// </summary>
        private struct RectL
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        private struct SizeL
        {
            public uint cx;
            public uint cy;
        }

        /// <summary>
        /// Stock handles have the high bit set and count up from WHITE_BRUSH; offset 9 is left
        /// undefined, which is why OEM_FIXED_FONT is set explicitly to offset 10.
        /// </summary>
        private enum StockObject : uint
        {
            WHITE_BRUSH = 0x80000000,
            LTGRAY_BRUSH,
            GRAY_BRUSH,
            DKGRAY_BRUSH,
            BLACK_BRUSH,
            NULL_BRUSH,
            WHITE_PEN,
            BLACK_PEN,
            NULL_PEN,
            OEM_FIXED_FONT = 0x80000000 + 10,
            ANSI_FIXED_FONT,
            ANSI_VAR_FONT,
            SYSTEM_FONT,
            DEVICE_DEFAULT_FONT,
            DEFAULT_PALETTE,
            SYSTEM_FIXED_FONT,
            DEFAULT_GUI_FONT,
            DC_BRUSH,
            DC_PEN
        }

        /// <summary>
        /// The flag values overlap: TA_CENTER (6) contains the TA_RIGHT bit, and TA_BASELINE (24)
        /// contains the TA_BOTTOM bit, which DrawText relies on when it masks the mode.
        /// </summary>
        [Flags]
        private enum TextAlignmentMode : uint
        {
            TA_NOUPDATECP = 0,
            TA_LEFT = 0,
            TA_TOP = 0,
            TA_UPDATECP = 1,
            TA_RIGHT = 2,
            TA_CENTER = 6,
            TA_BOTTOM = 8,
            TA_BASELINE = 24,
            TA_RTLREADING = 256,
            VTA_TOP = TA_TOP,
            VTA_RIGHT = TA_TOP,
            VTA_BOTTOM = TA_RIGHT,
            VTA_CENTER = TA_CENTER,
            VTA_LEFT = 8,
            VTA_BASELINE = TA_BASELINE
        }

        /// <summary>
        /// Stored as pixels per point (dpi divided by 72), so 96 dpi gives about 1.333 and the
        /// default pxPerPt of 1 equals 72 dpi. Parse and ModifyTransform read it when they build
        /// the scale.
        /// </summary>
        public double Dpi
        {
            get { return pxPerPt * 72; }
            set { pxPerPt = value / 72; }
        }

        /// <summary>
        /// Stream offset where the current record starts; the loop adds recordSize to it to jump to
        /// the next record, and DrawText and StretchDIBits resolve their record-relative offsets
        /// against it.
        /// </summary>
        private long recordPosition;
        /// <summary>
        /// Declared byte size of the current record, including its 8-byte type and size prefix.
        /// </summary>
        private uint recordSize;
        private EmfOutput output;
        /// <summary>
        /// Assigned by Parse for the duration of one stream; every Read helper goes through it, so
        /// they work only while Parse is running.
        /// </summary>
        private BinaryReader reader;
        private double pxPerPt = 1;
        /// <summary>
        /// Maps record coordinates to points: it starts as a uniform 1/pxPerPt scale and
        /// ModifyTransform composes world transforms into it.
        /// </summary>
        private Matrix unitToPt;

        /// <summary>
        /// Object tables keyed by the handle index that each create record assigns; SelectObject
        /// and DeleteObject search brushes, then fonts, then pens, so a handle present in an
        /// earlier table hides the same handle in a later one.
        /// </summary>
        private Dictionary<uint, EmfBrush> brushes = new Dictionary<uint, EmfBrush>();
        private Dictionary<uint, EmfFont> fonts = new Dictionary<uint, EmfFont>();
        private Dictionary<uint, EmfPen> pens = new Dictionary<uint, EmfPen>();
        /// <summary>
        /// Set by the constructor, and DeleteObject falls back to the system font when the selected
        /// font is deleted, so DrawText can dereference it.
        /// </summary>
        private EmfFont currentFont;
        /// <summary>
        /// Null means NULL_BRUSH is selected; the default matches the stock white brush.
        /// </summary>
        private EmfBrush currentBrush = new EmfBrush
        {
            Color = Colors.White
        };
        /// <summary>
        /// Null means NULL_PEN is selected; the default matches the stock black pen.
        /// </summary>
        private EmfPen currentPen = new EmfPen
        {
            Color = Colors.Black
        };
        private Color textColor = Colors.Black;
        /// <summary>
        /// Last position reached by MoveToEx, LineTo, bezier-to and close-figure records, already
        /// in points.
        /// </summary>
        private Point currentPoint;
        /// <summary>
        /// Target for EMR_CLOSEFIGURE, which draws back to the most recent MoveToEx point instead
        /// of tracking the start of each figure separately.
        /// </summary>
        private Point lastMoveToEXPoint;
        private TextAlignmentMode textAlignmntMode = TextAlignmentMode.TA_LEFT;
        /// <summary>
        /// Nesting depth of BEGINPATH/ENDPATH pairs; DrawPolygon ignores polygon records while it
        /// is non-zero.
        /// </summary>
        private int beginPath = 0;

        public EmfParser(EmfOutput output)
        {
            this.output = output;
            // Selecting the stock system font here gives currentFont a value before any text
            // record arrives.
            SelectObject((uint)StockObject.SYSTEM_FONT);
        }

        public void Parse(string path)
        {
            // The file stream is disposed together with the BinaryReader when Parse(Stream) leaves
            // its using block, including on the early return for a non-header first record and
            // when a handler throws.
            Parse(File.OpenRead(path));
        }

        public void Parse(Stream stream)
        {
            // Unicode encoding makes ReadChars consume two bytes per character, matching the
            // UTF-16 strings in font and text records; disposing the reader also closes the
            // stream.
            using (var reader = new BinaryReader(stream, Encoding.Unicode))
            {
                this.reader = reader;

                // EMR_HEADER
                if (reader.ReadInt32() != 1)
                    return;

                // The header size counts the whole header record, whose first 40 bytes are the
                // type, this size and the bounds and frame rectangles.
                var headerSize = reader.ReadUInt32();
                var bounds = ReadRectL();
                // The frame rectangle is read only to advance the stream.
                ReadRectL();

                var width = (bounds.Right - bounds.Left) / pxPerPt;
                var height = (bounds.Bottom - bounds.Top) / pxPerPt;

                // Rebuilt on every Parse so that a world transform from an earlier stream does not
                // carry over; with pxPerPt 1.333 a logical x of 96 maps to 72 pt.
                unitToPt = new Matrix(1 / pxPerPt, 0, 0, 1 / pxPerPt, 0, 0);

                // Those 40 bytes are already consumed, so this lands on the first record after the
                // header; a 108-byte header skips 68 more bytes.
                stream.Seek(headerSize - 40, SeekOrigin.Current);

                for (;;)
                {
                    // Handlers that read only part of a record, or that jump inside it, depend on
                    // this offset so the position can be reset to recordPosition + recordSize
                    // afterwards; handlers without that reset must consume the record body
                    // exactly, or the next type is read from the wrong offset.
                    recordPosition = stream.Position;

                    var type = (RecordType) reader.ReadInt32();
                    recordSize = reader.ReadUInt32();

                    switch (type)
                    {
                        case RecordType.EMR_SETPOLYFILLMODE:
                            SetPolyFillMode();
                            break;

                        case RecordType.EMR_MOVETOEX:
                            // MoveToEx sets the current point and starts a new figure on the
                            // output; its point is kept for CLOSEFIGURE.
                            currentPoint = ReadPoint32();
                            output.MoveTo(currentPoint);
                            lastMoveToEXPoint = currentPoint;
                            break;

                        case RecordType.EMR_CLOSEFIGURE:
                            CloseFigure(lastMoveToEXPoint);
                            break;

                        case RecordType.EMR_LINETO:
                            LineTo();
                            break;

                        case RecordType.EMR_FILLPATH:
                            // The bounds rectangle in this record is never read, so the position
                            // is reset to reach the next record.
                            EndDraw();
                            stream.Position = recordPosition + recordSize;
                            break;
    
                        case RecordType.EMR_EXTCREATEFONTINDIRECTW:
                            // Records of 332 bytes or fewer are rejected; larger ones carry the
                            // handle index followed by the font description that ReadFont walks.
                            if (recordSize > 332)
                            {
                                var fontId = reader.ReadUInt32();
                                // A font already stored under the same handle is replaced.
                                fonts[fontId] = ReadFont();
                            }
                            else
                                throw new NotSupportedException();
                            break;

                        case RecordType.EMR_SELECTOBJECT:
                            SelectObject(reader.ReadUInt32());
                            break;

                        case RecordType.EMR_DELETEOBJECT:
                            DeleteObject(reader.ReadUInt32());
                            break;

                        case RecordType.EMR_SETTEXTCOLOR:
                            textColor = ReadColor();
                            break;

                        case RecordType.EMR_SETTEXTALIGN:
                            // The raw flag value is stored as is; DrawText interprets its
                            // horizontal and vertical bits.
                            textAlignmntMode = (TextAlignmentMode) reader.ReadUInt32();
                            break;

                        case RecordType.EMR_EXTTEXTOUTW:
                            // DrawText moves the stream to record-relative offsets, so the
                            // position is reset from the record start.
                            DrawText();
                            stream.Position = recordPosition + recordSize;
                            break;
                    
                        case RecordType.EMR_RECTANGLE:
                            DrawRectangle();
                            break;

                        case RecordType.EMR_POLYBEZIERTO16:
                            BezierTo16();
                            break;

                        case RecordType.EMR_POLYLINE16:
                            DrawPolyline();
                            break;

                        case RecordType.EMR_PIE:
                            DrawPie();
                            break;

                        case RecordType.EMR_POLYGON16:
                            DrawPolygon();
                            // The reset is needed because DrawPolygon returns without reading
                            // anything while a path is open.
                            stream.Position = recordPosition + recordSize;
                            break;

                        case RecordType.EMR_CREATEBRUSHINDIRECT:
                            // The handle and a 12-byte brush description are consumed exactly, so
                            // no reset follows.
                            var brushId = reader.ReadUInt32();
                            brushes[brushId] = ReadBrush();
                            break;

                        case RecordType.EMR_CREATEPEN:
                            // ReadPen consumes exactly 16 bytes after the handle, so no reset
                            // follows.
                            var penId = reader.ReadUInt32();
                            pens[penId] = ReadPen();
                            break;

                        case RecordType.EMR_EXTCREATEPEN:
                            // ReadPenEx stops after the style entries, and the reset below skips
                            // anything that follows them in the record.
                            var pen2Id = reader.ReadUInt32();
                            pens[pen2Id] = ReadPenEx();
                            stream.Position = recordPosition + recordSize;
                            break;

                        case RecordType.EMR_STRETCHDIBITS:
                            StretchDIBits();
                            stream.Position = recordPosition + recordSize;
                            break;

                        case RecordType.EMR_MODIFYWORLDTRANSFORM:
                            ModifyTransform();
                            break;

                        case RecordType.EMR_BEGINPATH:
                            // The counter goes up here and down on ENDPATH, so polygon records
                            // between the two are skipped.
                            ++beginPath;
                            BeginPath();
                            break;

                        case RecordType.EMR_ENDPATH:
                            --beginPath;                 
                            EndPath();
                            break;

                        case RecordType.EMR_EOF:
                            return;

                        default:
                            // Any unhandled record type is skipped by its declared size, so
                            // parsing continues past records this class does not interpret.
                            stream.Position = recordPosition + recordSize;
                            break;
                    }
                }
            }
        }

        private void BeginPath()
        {
            // Paths are opened with no pen and with whatever brush is selected at this moment.
            output.BeginPath(null, currentBrush);
        }

        private void EndPath()
        {
            output.EndPath();
        }

        /// <summary>
        /// Reads x then y as signed 16-bit values and maps them through the current transform.
        /// </summary>
        private Point ReadPoint16()
        {
            return unitToPt.Transform(new Point(reader.ReadInt16(), reader.ReadInt16()));
        }

        private Point ReadPoint32()
        {
            return unitToPt.Transform(new Point(reader.ReadInt32(), reader.ReadInt32()));
        }

        private RectL ReadRectL()
        {
            return new RectL
            {
                Left = reader.ReadInt32(),
                Top = reader.ReadInt32(),
                Right = reader.ReadInt32(),
                Bottom = reader.ReadInt32()
            };
        }

        /// <summary>
        /// Both corners are transformed before the Rect is built, and Rect orders its corners
        /// itself, so mirrored transforms still give a rectangle with non-negative size.
        /// </summary>
        private Rect ReadRect()
        {
            var l = ReadRectL();

            return new Rect(
                unitToPt.Transform(new Point(l.Left, l.Top)),
                unitToPt.Transform(new Point(l.Right, l.Bottom)));
        }

        private SizeL ReadSizeL()
        {
            return new SizeL {
                cx = reader.ReadUInt32(),
                cy = reader.ReadUInt32()
            };
        }

        /// <summary>
        /// Walks a fixed-layout font description field by field, keeping the size, angle, weight,
        /// italic and underline flags and the face name, and skipping the other fields by byte
        /// count.
        /// </summary>
        private EmfFont ReadFont()
        {
            var stream = reader.BaseStream;
            var font = new EmfFont();

            var heigh = reader.ReadInt32();

            // Only negative heights are accepted; zero or positive values throw.
            if (heigh >= 0) throw new NotSupportedException();

            // For a height of -16 with pxPerPt 1.333 this gives 12 pt.
            font.Size = LengthToPt(Math.Abs(heigh));
            stream.Seek(4, SeekOrigin.Current); // width

            // Escapement is stored in tenths of a degree, so 900 becomes 90.0.
            font.Angle = (int)reader.ReadInt32() / 10.0; // escapement
            stream.Seek(4, SeekOrigin.Current);

            // Weights of 700 and above count as bold; 400 does not.
            font.Bold = reader.ReadInt32() >= 700;
            font.Italic = reader.ReadByte() > 0;
            font.Underline = reader.ReadByte() > 0;

            stream.Seek(1, SeekOrigin.Current); // StrikeOut

            var charSet = (CharacterSet)reader.ReadByte();
            stream.Seek(4, SeekOrigin.Current); // PitchAndFamily, OutPrecision, ClipPrecision, Quality

            // The face name always occupies 32 UTF-16 characters (64 bytes), whatever its visible
            // length.
            font.Typeface = ReadString(32);

            stream.Seek(260, SeekOrigin.Current); // FullName, Style, Script

            // Attention: difference between file spec and actual file format!
            var numExtOptions = reader.ReadInt32();
            // Skips as many bytes as the value just read, which leaves the stream after the font
            // data.
            stream.Seek(numExtOptions, SeekOrigin.Current);

            return font;
        }

        /// <summary>
        /// Always consumes maxLength characters so the stream stays aligned, then cuts at the first
        /// NUL: "Arial" padded with zeros gives length 5, and a name with no NUL keeps all
        /// maxLength characters.
        /// </summary>
        private string ReadString(int maxLength)
        {
            var chars = reader.ReadChars(maxLength);
            int length;

            for (length = 0; length < maxLength && chars[length] > 0; length++)
                ;

            return new string(chars, 0, length);
        }

        /// <summary>
        /// Uses only the vertical scale M22, so lengths follow the y factor of the current
        /// transform even when x is scaled differently; with M22 0.75, 16 units give 12 pt.
        /// </summary>
        private double LengthToPt(int length)
        {
            return length * unitToPt.M22;
        }

        /// <summary>
        /// Reads the red, green and blue bytes in that order and skips the fourth byte; the color
        /// produced is fully opaque.
        /// </summary>
        private Color ReadColor()
        {
            var color = Color.FromRgb(reader.ReadByte(), reader.ReadByte(), reader.ReadByte());

            reader.BaseStream.Seek(1, SeekOrigin.Current);

            return color;
        }

        /// <summary>
        /// Keeps only the color and skips the 4-byte fields before and after it, 12 bytes in total.
        /// </summary>
        private EmfBrush ReadBrush()
        {
            var brush = new EmfBrush();

            reader.BaseStream.Seek(4, SeekOrigin.Current); // Type

            brush.Color = ReadColor();

            reader.BaseStream.Seek(4, SeekOrigin.Current); // Brush Hatch

            return brush;
        }

        /// <summary>
        /// Consumes 16 bytes: one skipped int, the width, another skipped int, then the color. The
        /// width goes through LengthToPt when the pen is created, so it follows the transform in
        /// effect at creation, not at selection.
        /// </summary>
        private EmfPen ReadPen()
        {
            var pen = new EmfPen();

            reader.BaseStream.Seek(4, SeekOrigin.Current); // Type

            pen.Width = LengthToPt(reader.ReadInt32());

            reader.BaseStream.Seek(4, SeekOrigin.Current); // Style

            pen.Color = ReadColor();

            return pen;
        }

        /// <summary>
        /// Reads the extended pen layout up to and including its style entries; the pen that comes
        /// back carries only a width and a color.
        /// </summary>
        private EmfPen ReadPenEx()
        {
            var stream = reader.BaseStream;
            var pen = new EmfPen();

            reader.ReadUInt32(); // offBmi
            reader.ReadUInt32(); // cbBmi
            reader.ReadUInt32(); // offBits
            reader.ReadUInt32(); // cbBits

            stream.Seek(4, SeekOrigin.Current); // PenStyle

            pen.Width = LengthToPt(reader.ReadInt32());

            stream.Seek(4, SeekOrigin.Current); // BrushStyle

            pen.Color = ReadColor();

            stream.Seek(4, SeekOrigin.Current); // BrushHatch

            var dashing = reader.ReadUInt32();

            // The array length comes from the record; a count of 0 gives an empty array and no
            // further reads.
            var styleEntry = new uint[dashing];

            for (int i = 0; i < dashing; i++)
                styleEntry[i] = reader.ReadUInt32();

            return pen;
        }

        /// <summary>
        /// Handles with the high bit set are stock objects; other handles are looked up in the
        /// tables, and a handle found in none of them is ignored, so the selection stays unchanged.
        /// </summary>
        private void SelectObject(uint id)
        {
            if ((id & 0x80000000) > 0)
            {
                // Stock brushes and pens are created afresh on every selection, so the reference
                // comparisons in DeleteObject never match them.
                var s = (StockObject)id;
                switch (s)
                {
                    case StockObject.WHITE_BRUSH:
                        currentBrush = new EmfBrush
                        {
                            Color = Colors.White
                        };
                        break;

                    case StockObject.LTGRAY_BRUSH:
                        currentBrush = new EmfBrush
                        {
                            Color = Colors.LightGray
                        };
                        break;

                    case StockObject.GRAY_BRUSH:
                        currentBrush = new EmfBrush
                        {
                            Color = Colors.Gray
                        };
                        break;

                    case StockObject.DKGRAY_BRUSH:
                        currentBrush = new EmfBrush
                        {
                            Color = Colors.DarkGray
                        };
                        break;

                    case StockObject.BLACK_BRUSH:
                        currentBrush = new EmfBrush
                        {
                            Color = Colors.Black
                        };
                        break;

                    case StockObject.NULL_BRUSH:
                        // DrawRectangle skips drawing when both the brush and the pen are null.
                        currentBrush = null;
                        break;

                    case StockObject.WHITE_PEN:
                        currentPen = new EmfPen
                        {
                            Color = Colors.White
                        };
                        break;

                    case StockObject.BLACK_PEN:
                        currentPen = new EmfPen
                        {
                            Color = Colors.Black
                        };
                        break;

                    case StockObject.NULL_PEN:
                        currentPen = null;
                        break;

                    case StockObject.SYSTEM_FONT:
                        // Stock fonts other than this one reach the default case and throw.
                        currentFont = new EmfFont()
                        {
                            Typeface = "Arial",
                            Size = 8.0
                        };
                        break;

                    // Selecting the DC brush or DC pen leaves the current objects as they are.
                    case StockObject.DC_BRUSH:
                    case StockObject.DC_PEN:
                        break;

                    default:
                        // Any other stock handle, such as the remaining fonts or the default
                        // palette, stops the parse with an exception.
                        throw new NotSupportedException();
                }
            }
            else if (brushes.ContainsKey(id))
                currentBrush = brushes[id];
            else if (fonts.ContainsKey(id))
                currentFont = fonts[id];
            else if (pens.ContainsKey(id))
                currentPen = pens[id];
        }

        /// <summary>
        /// Before a selected object is removed, the matching stock default is selected (white
        /// brush, system font, black pen), so later drawing stops using it. Selection is compared
        /// by reference, and handles in none of the tables are ignored.
        /// </summary>
        private void DeleteObject(uint id)
        {
            if (brushes.ContainsKey(id))
            {
                if (currentBrush == brushes[id])
                    SelectObject((uint)StockObject.WHITE_BRUSH);

                brushes.Remove(id);
            }
            else if (fonts.ContainsKey(id))
            {
                if (currentFont == fonts[id])
                    SelectObject((uint)StockObject.SYSTEM_FONT);

                fonts.Remove(id);
            }
            else if (pens.ContainsKey(id))
            {
                if (currentPen == pens[id])
                    SelectObject((uint)StockObject.BLACK_PEN);

                pens.Remove(id);
            }
        }

        private void DrawRectangle()
        {
            // The rectangle is read before the early return, so the record is consumed either way.
            var bounds = ReadRect();

            if (currentPen == null && currentBrush == null)
                return;

            output.DrawRectangle(currentPen, currentBrush, bounds);
        }

        /// <summary>
        /// Draws each segment between consecutive points as a separate line with the current pen: 4
        /// points give 3 lines and a single point gives none. The current point is left unchanged.
        /// </summary>
        private void DrawPolyline()
        {
            // Bounds are read only to reach the point count.
            var bounds = ReadRectL();
            var count = reader.ReadUInt32();

            var pt = unitToPt.Transform(new Point(reader.ReadInt16(), reader.ReadInt16()));

            for (int i = 1; i < count; i++)
            {
                var pt2 = unitToPt.Transform(new Point(reader.ReadInt16(), reader.ReadInt16()));
                output.DrawLine(currentPen, pt, pt2);
                pt = pt2;
            }
        }

        /// <summary>
        /// Adds cubic segments to the open figure from groups of three points, two control points
        /// and then an end point, continuing from the current position. Six points give two
        /// segments, and currentPoint ends at the last end point.
        /// </summary>
        private void BezierTo16()
        {
            var bounds = ReadRectL();
            var count = reader.ReadUInt32();

            // Fewer than three points cannot form a segment, so the method returns at this point.
            if (count < 3)
                return;

            for (int i = 0; i < count; i += 3)
            {
                Point p0 = unitToPt.Transform(new Point(reader.ReadInt16(), reader.ReadInt16()));
                Point p1 = unitToPt.Transform(new Point(reader.ReadInt16(), reader.ReadInt16()));
                Point p2 = unitToPt.Transform(new Point(reader.ReadInt16(), reader.ReadInt16()));
                output.CurveTo(p0, p1, p2);
                currentPoint = p2;
            }
        }

        /// <summary>
        /// Opens a polygon figure at the first point and adds one curve for each group of three
        /// points that follows.
        /// </summary>
        private void DrawBezier16()
        {
            var bounds = ReadRectL();
            var count = reader.ReadUInt32();

            if (count < 4)
                return;

            var pt = unitToPt.Transform(new Point(reader.ReadInt16(), reader.ReadInt16()));

            output.MoveTo(pt);
            output.BeginDrawPolygon(currentPen, currentBrush);

            for (int i = 0; i < count; i += 3)
            {
                Point p0 = unitToPt.Transform(new Point(reader.ReadInt16(), reader.ReadInt16()));
                Point p1 = unitToPt.Transform(new Point(reader.ReadInt16(), reader.ReadInt16()));
                Point p2 = unitToPt.Transform(new Point(reader.ReadInt16(), reader.ReadInt16()));
                output.CurveTo(p0, p1, p2);
            }

            output.EndDrawPolygon();
        }

        /// <summary>
        /// Lays out one text record: it reads the fixed fields, fetches the UTF-16 string and the
        /// per-character advances from record-relative offsets, shifts the reference point for
        /// alignment, and emits each character at its own position.
        /// </summary>
        private void DrawText()
        {
            var stream = reader.BaseStream;

            var bounds = ReadRectL();
            var mode = reader.ReadUInt32(); // iGraphicsMode
            var xScale = reader.ReadSingle();
            var yScale = reader.ReadSingle();
            var x = reader.ReadInt32();
            var y = reader.ReadInt32();
            var length = reader.ReadUInt32();
            var stringOffset = reader.ReadUInt32();
            var options = reader.ReadUInt32();
            var rect = ReadRectL();
            var dxOffset = reader.ReadUInt32();

            // Both offsets count from the start of the record, not from the current position.
            stream.Position = recordPosition + stringOffset;

            var str = new string(reader.ReadChars((int)length));

            stream.Position = recordPosition + dxOffset;

            var dx = new int[length];

            // Collects the sum of the advances in logical units; with pxPerPt 1.333, advances of
            // 12, 12 and 12 sum to 36, which the transform below turns into 27 pt.
            var widthPt = 0.0;

            for (int i = 0; i < length; i++)
            {
                dx[i] = reader.ReadInt32();
                widthPt += dx[i];
            }

            // Rotates the total advance by the font angle; the sine is negated because y grows
            // downward, so at 90 degrees the run points up the page.
            var extent = new Vector(Math.Cos(this.currentFont.Angle * Math.PI / 180) * widthPt,
                -Math.Sin(this.currentFont.Angle * Math.PI / 180) * widthPt);

            extent = unitToPt.Transform(extent);

            // Offset of one font size at right angles to the run, already in points; at angle 0 it
            // is (0, -Size).
            var vAlign = new Vector(
                -Math.Sin(this.currentFont.Angle * Math.PI / 180) * currentFont.Size,
                -Math.Cos(this.currentFont.Angle * Math.PI / 180) * currentFont.Size);

            Point textPos = unitToPt.Transform(new Point(x, y));

            // Masking with TA_CENTER (6) keeps only the horizontal bits: 0 is left, 2 is right and
            // 6 is center.
            var horzAlignment = textAlignmntMode & TextAlignmentMode.TA_CENTER;

            switch (horzAlignment)
            {
                case TextAlignmentMode.TA_RIGHT:
                    // Right alignment moves the start back by the whole run and center alignment
                    // by half of it: a 30 pt run centered at x 100 starts at 85.
                    textPos -= extent;
                    break;
                case TextAlignmentMode.TA_CENTER:
                    textPos -= extent / 2;
                    break;
            }

            // The TA_BOTTOM bit is also part of TA_BASELINE, so only top alignment enters here; at
            // angle 0, subtracting vAlign moves the point down by Size.
            if ((textAlignmntMode & TextAlignmentMode.TA_BOTTOM) == 0)
                textPos -= vAlign;

            output.BeginDrawTextRun(currentFont, textColor);

            for (int i = 0; i < length; i++)
            {
                // Characters advance along x only, each by its own advance, so the steps stay
                // horizontal even for rotated text.
                output.DrawChar(str[i], textPos);
                textPos.X += LengthToPt(dx[i]);
            }

            output.EndDrawTextRun();
        }

        /// <summary>
        /// Draws a separate segment with the current pen from the current point, whereas LineTo
        /// extends the output's open figure.
        /// </summary>
        private void DrawLineTo()
        {
            var pt = ReadPoint32();

            output.DrawLine(currentPen, currentPoint, pt);

            currentPoint = pt;
        }

        /// <summary>
        /// Extends the open figure on the output and moves the current point to the end of the
        /// line.
        /// </summary>
        private void LineTo()
        {
            var pt = ReadPoint32();

            output.LineTo(pt);

            currentPoint = pt;
        }

        private void EndDraw()
        {
            output.EndDraw();
        }

        /// <summary>
        /// Closes the figure by drawing a line back to the given point instead of signalling a
        /// close to the output.
        /// </summary>
        private void CloseFigure(Point beginPathPoint)
        {
            output.LineTo(beginPathPoint);
            currentPoint = beginPathPoint;
        }

        private void SetPolyFillMode()
        {
            // The mode value is read so that the record body is consumed; the output then receives
            // the current pen and brush.
            var polyFillMode = reader.ReadUInt32();

            output.SetFill(currentPen, currentBrush);
        }

        /// <summary>
        /// Draws the pie as one curve from the first radial point to the second through a computed
        /// control point, then a line to the center, inside a polygon figure.
        /// </summary>
        private void DrawPie()
        {
            var bounds = ReadRect();

            Point outerBegin = ReadPoint32();
            // Center of the bounding rectangle, in points, because ReadRect has already
            // transformed the corners.
            Point center = new Point((bounds.Right + bounds.Left) / 2, (bounds.Bottom + bounds.Top) / 2);
            Point outerEnd = ReadPoint32();

            // Vectors from each radial point to the center; their lengths normalize the direction
            // terms below.
            Vector c2b = center - outerBegin;
            Vector c2e = center - outerEnd;

            var cxmax = (bounds.Right - bounds.Left) / 2;
            var cymax = (bounds.Bottom - bounds.Top) / 2;

            var lb = Math.Sqrt(c2b.X * c2b.X + c2b.Y * c2b.Y);
            var le = Math.Sqrt(c2e.X * c2e.X + c2e.Y * c2e.Y);

            // Unit components are taken with x and y swapped; cPrime mixes the components of both
            // radials, and the offset below scales the half-axes cxmax and cymax by it.
            var cbx = c2b.Y / lb;
            var cby = c2b.X / lb;
            var cex = c2e.Y / le;
            var cey = c2e.X / le;

            var cPrime = (cex * cby - cey * cbx) / (1 + cey * cby + cex * cbx);

            var outerPointX = c2b.X - cxmax * cbx * cPrime;
            var outerPointY = c2b.Y + cymax * cby * cPrime;

            output.BeginDrawPolygon(currentPen, currentBrush);
            output.MoveTo(outerBegin);
            // The control point is the center minus the offset vector; the figure then runs along
            // the curve to outerEnd and back to the center.
            output.CurveTo(center - new Vector(outerPointX, outerPointY), outerEnd);
            output.LineTo(center);
            output.EndDrawPolygon();
        }

        /// <summary>
        /// Polygons inside an open path are ignored entirely, and the caller's reset skips their
        /// data. Otherwise the figure starts with a move to the first point and draws a line to
        /// each following point, and a count of zero makes no output call at all.
        /// </summary>
        private void DrawPolygon()
        {
            if (beginPath != 0)
                return;

            // Skips the 16-byte bounds rectangle.
            reader.BaseStream.Seek(16, SeekOrigin.Current);
            var count = reader.ReadUInt32();

            if (count == 0)
                return;

            output.BeginDrawPolygon(currentPen, currentBrush);
            output.MoveTo(ReadPoint16());

            for (int i = 1; i < count; i++)
                output.LineTo(ReadPoint16());

            output.EndDrawPolygon();
        }

        /// <summary>
        /// Rebuilds a standalone BMP file from the bitmap info and pixel bits stored in the record,
        /// then hands the bytes to the output with the destination rectangle. Only RGB color usage,
        /// the copy raster operation and uncompressed bitmaps are accepted; anything else throws.
        /// </summary>
        private void StretchDIBits()
        {
            var stream = reader.BaseStream;

            var bounds = ReadRect();
            var xDest = reader.ReadInt32();
            var yDest = reader.ReadInt32();
            var xSrc = reader.ReadInt32();
            var ySrc = reader.ReadInt32();
            var cxSrc = reader.ReadInt32();
            var cySrc = reader.ReadInt32();
            var offBmiSrc = reader.ReadUInt32();
            var cbBmiSrc = reader.ReadUInt32();
            var offBitsSrc = reader.ReadUInt32();
            var cbBitsSrc = reader.ReadUInt32();

            if (reader.ReadUInt32() != (uint)DIBColors.DIB_RGB_COLORS)
                throw new NotSupportedException();

            // SRCCOPY
            if (reader.ReadUInt32() != 0x00CC0020)
                throw new NotSupportedException();

            // read infoheader
            stream.Position = recordPosition + offBmiSrc;

            // A 12-byte info header is rejected; larger headers are read for width, height, bit
            // count and compression.
            if (reader.ReadUInt32() == 12)
                throw new NotSupportedException();

            var width = reader.ReadInt32();
            var height = reader.ReadInt32();

            stream.Seek(2, SeekOrigin.Current); // Planes
            var bitCount = reader.ReadUInt16();

            int headerSize;
            byte[] magic;

            Compression compressionMode = (Compression)reader.ReadUInt32();
            if (compressionMode == Compression.BI_RGB)
            {
                // Length of the BMP file header written in front of the copied info block.
                headerSize = 14;
                magic = new byte[] { (byte)'B', (byte)'M' };
            }
            else
                throw new NotSupportedException();

            // Total size of the file being built, the 14-byte header plus both copied blocks,
            // which is written as the file size field.
            int offBits = headerSize + (int)cbBmiSrc + (int)cbBitsSrc;

            MemoryStream bmpStream = new MemoryStream(offBits);

            using (BinaryWriter bmpWriter = new BinaryWriter(bmpStream))
            {
                bmpWriter.Write(magic);
                bmpWriter.Write((int)offBits);
                bmpWriter.Write((int)0);
                // Offset of the pixel data within the new file, which is correct only when the
                // bits directly follow the info block; with offBmiSrc 80 and offBitsSrc 120 it is
                // 40 + 14 = 54.
                bmpWriter.Write((int)(offBitsSrc - offBmiSrc + headerSize));

                stream.Position = recordPosition + offBmiSrc;
                bmpWriter.Write(reader.ReadBytes((int)cbBmiSrc));

                stream.Position = recordPosition + offBitsSrc;
                bmpWriter.Write(reader.ReadBytes((int)cbBitsSrc));
            }

            // ToArray still returns the contents after the writer's disposal has closed the memory
            // stream.
            output.DrawImage(bmpStream.ToArray(), bounds);
        }

        /// <summary>
        /// Reads an XFORM of six floats and a mode, then recomputes unitToPt. WPF matrices apply
        /// left to right, so xForm * scale maps a point through the record's transform first and
        /// through the pixel-to-point scale last; every case keeps the scale as the final step.
        /// </summary>
        private void ModifyTransform()
        {
            float eM11 = reader.ReadSingle();
            float eM12 = reader.ReadSingle();
            float eM21 = reader.ReadSingle();
            float eM22 = reader.ReadSingle();
            float eDx = reader.ReadSingle();
            float eDy = reader.ReadSingle();

            var xForm = new Matrix(eM11, eM12, eM21, eM22, eDx, eDy);
            var scale = new Matrix(1 / pxPerPt, 0, 0, 1 / pxPerPt, 0, 0);
            // Matrix is a value type, so inverting the copy leaves scale unchanged.
            var inverseScale = scale;
            inverseScale.Invert();
            
            switch ((ModifyWorldTransformMode) reader.ReadUInt32())
            {
                case ModifyWorldTransformMode.MWT_IDENTITY:
                    unitToPt = scale;
                    break;

                case ModifyWorldTransformMode.MWT_SET:
                    // MWT_SET replaces any earlier world transform; with pxPerPt 2 and eDx 100,
                    // logical x 0 maps to 50 pt.
                    unitToPt = xForm * scale;
                    break;

                case ModifyWorldTransformMode.MWT_LEFTMULTIPLY:
                    // result = Arg1 x Arg2
                    unitToPt = xForm * unitToPt;
                    break;

                case ModifyWorldTransformMode.MWT_RIGHTMULTIPLY:
                    // result = Arg2 x Arg1
                    unitToPt = unitToPt * inverseScale * xForm * scale;
                    break;

                default:
                    // Unknown modes throw and end the parse.
                    throw new NotSupportedException();
            }
        }
    }
}
