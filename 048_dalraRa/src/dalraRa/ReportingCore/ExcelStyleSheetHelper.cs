/*
 * Builds a SpreadsheetML stylesheet step by step and hands out cell-format indices for a Cell's
 * StyleIndex. A request can be a report table cell, a colour, a border or an explicit parameter
 * set. Each request is split into font, fill, border and number-format parts. Each part is looked
 * up by hash and, when missing, appended to its own collection, with its position becoming its id.
 * The resulting ids form a CellFormatKey, and the key's cache produces the final cellXfs index.
 * The constructor seeds the zero entries that unset ids fall back to, and ApplyStyles writes the
 * collections into the stylesheet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Spreadsheet;
using dalraRa.ReportingCoreBase;
using Color = System.Drawing.Color;

namespace dalraRa.ReportingCore;

public class ExcelStyleSheetHelper
{
    /// <summary>
    /// Style request for GetStyleIdx. Text is black and there is no fill unless set. Border equal
    /// to Thick.Zero adds no border, and BorderStyle only matters when Border has a non-zero side.
    /// </summary>
    public class ExcelStyleParameters
    {
        public string FontName;
        public float FontSize;
        public bool IsBold;
        public bool IsItalic;
        public bool IsUnderlined;
        public TextAlignment HAlign;
        public VerticalAlignment VAlign;
        public string NumberFormat;
        public Thick Border;
        public Color TextColor = Color.Black;
        public Color FillColor = Color.Transparent;
        public BorderStyleValues BorderStyle = BorderStyleValues.Thick;
    }

    private Stylesheet m_stylesheet = null!;

    public ExcelStyleSheetHelper(Stylesheet stylesheet)
    {
        m_stylesheet = stylesheet;

        // Font 0 is the default that any key with FontId 0 points at, so the first font added
        // later gets id 1.
        m_fonts.Append(
            new Font[]
            {
                new Font(
                    new FontSize() { Val = 10.0 },
                    new DocumentFormat.OpenXml.Spreadsheet.Color() { Theme = 1U },
                    new FontName() { Val = "Arial" }
                ),
            }
        );

        // Fills 0 and 1 are the two entries SpreadsheetML reserves (none and gray125), so the
        // first solid fill added later gets id 2.
        m_fills.Append(
            new Fill[]
            {
                new Fill(new PatternFill() { PatternType = PatternValues.None }),
                new Fill(new PatternFill() { PatternType = PatternValues.Gray125 }),
            }
        );

        // Border 0 has every side empty and is used wherever a key leaves BorderId at 0.
        m_borders.Append(
            new Border[]
            {
                new Border(
                    new LeftBorder(),
                    new RightBorder(),
                    new TopBorder(),
                    new BottomBorder(),
                    new DiagonalBorder()
                ),
            }
        );

        // Cell format 0 is the plain default, and its FormatId 0 refers to the single cellStyleXfs
        // entry that ApplyStyles writes.
        m_cellFormats.Append(
            new CellFormat[]
            {
                new CellFormat()
                {
                    NumberFormatId = 0,
                    FontId = 0,
                    FillId = 0,
                    BorderId = 0,
                    FormatId = 0,
                },
            }
        );

        // CreateNumberingFormat and CreateCellFormatId are given to these caches as factories for
        // keys they have not seen.
        m_numberingFormat2Idx = new Cache<string, uint>(CreateNumberingFormat);
        m_cellFormat2Idx = new Cache<CellFormatKey, uint>(CreateCellFormatId);
    }

    public void SetCellStyle(Cell excelCell, TableCell tableCell, string numberFormat = null)
    {
        excelCell.StyleIndex = GetCellFormatID(tableCell, numberFormat);
    }

    public void SetCellStyle(Cell excelCell, global::System.Drawing.Color color)
    {
        excelCell.StyleIndex = GetCellFormatID(color);
    }

    public void SetCellStyle(Cell excelCell, Thick border)
    {
        excelCell.StyleIndex = GetCellFormatID(border);
    }

    public void SetCellStyle(Cell excelCell, uint styleIdx)
    {
        excelCell.StyleIndex = styleIdx;
    }

    /// <summary>
    /// Resolves each part to its id and then looks up the combined key. Parts that are not
    /// requested stay 0, which means the seeded defaults and the General number format. Indent is
    /// never set on this path.
    /// </summary>
    public uint GetStyleIdx(ExcelStyleParameters parameters)
    {
        CellFormatKey cellKey = new CellFormatKey();

        cellKey.FontId = GetFontID(
            parameters.FontName,
            parameters.FontSize,
            parameters.TextColor,
            parameters.IsBold,
            parameters.IsItalic,
            parameters.IsUnderlined
        );

        Thick border = parameters.Border;
        if (border != Thick.Zero)
        {
            cellKey.BorderId = GetBorderID(border, parameters.BorderStyle);
        }

        if (parameters.FillColor != Color.Transparent)
        {
            cellKey.FillId = GetFillID(parameters.FillColor);
        }

        cellKey.Align = parameters.HAlign;
        cellKey.VAlign = parameters.VAlign;

        if (!string.IsNullOrEmpty(parameters.NumberFormat))
        {
            cellKey.NumberFormatId = m_numberingFormat2Idx[parameters.NumberFormat];
        }

        return m_cellFormat2Idx[cellKey];
    }

    /// <summary>
    /// Appends in the order SpreadsheetML requires: numFmts, fonts, fills, borders, cellStyleXfs,
    /// cellXfs. It adds the helper's own collection elements, so a second call would try to insert
    /// them again.
    /// </summary>
    public void ApplyStyles()
    {
        m_stylesheet.Append(m_numberingFormats);
        m_stylesheet.Append(m_fonts);
        m_stylesheet.Append(m_fills);
        m_stylesheet.Append(m_borders);
        m_stylesheet.Append(
            new CellStyleFormats(
                new CellFormat()
                {
                    NumberFormatId = 0,
                    FontId = 0,
                    FillId = 0,
                    BorderId = 0,
                }
            )
        );
        m_stylesheet.Append(m_cellFormats);
    }

    #region private methods

    /// <summary>
    /// Value key for a cell format. Two requests with equal ids, alignments and indent map to the
    /// same cellXfs index. The default value, with all members zero, stands for the default format.
    /// </summary>
    private struct CellFormatKey : IEquatable<CellFormatKey>
    {
        public uint NumberFormatId { get; set; }
        public uint FontId { get; set; }
        public uint BorderId { get; set; }
        public uint FillId { get; set; }
        public TextAlignment Align { get; set; }
        public VerticalAlignment VAlign { get; set; }
        public int Indent { get; set; }

        public override bool Equals(object? obj) =>
            obj is CellFormatKey key && Equals((CellFormatKey)obj);

        public bool Equals(CellFormatKey other) =>
            NumberFormatId == other.NumberFormatId
            && FontId == other.FontId
            && BorderId == other.BorderId
            && FillId == other.FillId
            && Align == other.Align
            && VAlign == other.VAlign
            && Indent == other.Indent;

        /// <summary>
        /// Combines the members in a fixed order, so swapping two ids gives a different hash.
        /// </summary>
        public override int GetHashCode() =>
            GetHash(
                (int)NumberFormatId,
                (int)FontId,
                (int)BorderId,
                (int)FillId,
                Align.GetHashCode(),
                VAlign.GetHashCode(),
                Indent
            );
    }

    /// <summary>
    /// Maps a font hash to the font's index in m_fonts. It is filled only by the parameter overload
    /// of GetFontID.
    /// </summary>
    private Dictionary<uint, uint> m_font2Idx = new Dictionary<uint, uint>();

    /// <summary>
    /// Properties read from a TableCell to hash its font. Their order must stay fixed, because
    /// GetHash depends on position.
    /// </summary>
    private ReportProperty[] m_fontProperties = new ReportProperty[]
    {
        StyledElement.FontFamilyProperty,
        StyledElement.FontSizeProperty,
        StyledElement.IsBoldProperty,
        StyledElement.IsItalicProperty,
        StyledElement.IsUnderlinedProperty,
        StyledElement.ForeColorProperty,
    };

    /// <summary>
    /// Shared by both GetBorderID overloads, each keying it with its own hash scheme.
    /// </summary>
    private Dictionary<uint, uint> m_border2Idx = new Dictionary<uint, uint>();
    private ReportProperty[] m_borderProperties = new ReportProperty[]
    {
        StyledElement.BorderProperty,
    };

    private Dictionary<uint, uint> m_fill2Idx = new Dictionary<uint, uint>();
    private ReportProperty[] m_fillProperties = new ReportProperty[]
    {
        StyledElement.BackColorProperty,
    };

    private ReportProperty[] m_alignProperties = new ReportProperty[]
    {
        TableCell.AlignProperty,
        TableCell.VAlignProperty,
        TableCell.IndentProperty,
    };

    private Cache<string, uint> m_numberingFormat2Idx;
    /// <summary>
    /// Ids below 164 belong to built-in number formats. The counter is incremented before use, so
    /// the first custom format gets 165.
    /// </summary>
    private uint m_lastNumberingFormatId = 164;

    private Cache<CellFormatKey, uint> m_cellFormat2Idx;

    /// <summary>
    /// These live collections are filled as ids are handed out. ApplyStyles attaches them to the
    /// stylesheet.
    /// </summary>
    NumberingFormats m_numberingFormats = new NumberingFormats();
    Fonts m_fonts = new Fonts();
    Borders m_borders = new Borders();
    Fills m_fills = new Fills();
    CellFormats m_cellFormats = new CellFormats();

    private uint GetFontID(
        string name,
        float size,
        Color color,
        bool isBold,
        bool isItalic,
        bool isUnderlined
    )
    {
        // Hashes all six font attributes in order. A font differing in any of them, such as bold
        // alone, gets its own entry.
        uint fontHash = GetHash(
            new uint[]
            {
                (uint)(name.GetHashCode()),
                (uint)size.GetHashCode(),
                (uint)color.GetHashCode(),
                (uint)isBold.GetHashCode(),
                (uint)isItalic.GetHashCode(),
                (uint)isUnderlined.GetHashCode(),
            }
        );

        uint id;
        if (!m_font2Idx.TryGetValue(fontHash, out id))
        {
            var font = new Font();
            // Bold, italic and underline go before size, colour and name, matching the element
            // order the schema expects inside a font.
            if (isBold)
            {
                var bold = new Bold();
                font.Append(bold);
            }
            if (isItalic)
            {
                var italic = new Italic();
                font.Append(italic);
            }
            if (isUnderlined)
            {
                var underline = new Underline();
                font.Append(underline);
            }

            var fontSize = new FontSize() { Val = (double)size };
            var fontName = new FontName() { Val = name };
            var fontColor = new DocumentFormat.OpenXml.Spreadsheet.Color() { Rgb = GetExcelColor(color) };

            font.Append(fontSize);
            font.Append(fontColor);
            font.Append(fontName);

            // The count before the append becomes the new font's index. With only the seeded font
            // present, this gives 1.
            id = (uint)(m_fonts.ChildElements.Count);
            m_font2Idx[fontHash] = id;
            m_fonts.Append(font);
        }

        return id;
    }

    private uint GetFontID(TableCell tableCell)
    {
        // Values that are null on the cell contribute 0 to the hash.
        var hash = GetHash(tableCell, m_fontProperties);

        uint id;
        // On a miss, it falls to the parameter overload, which caches under its own hash rather
        // than this one. Repeated calls therefore depend on that overload's cache.
        if (!m_font2Idx.TryGetValue(hash, out id))
        {
            id = GetFontID(
                tableCell.FontFamily,
                tableCell.FontSize,
                tableCell.ForeColor,
                tableCell.IsBold,
                tableCell.IsItalic,
                tableCell.IsUnderlined
            );
        }

        return id;
    }

    /// <summary>
    /// Only sides with non-zero thickness are written, each as a black line in the given style, or
    /// thick when none is given. The amount of thickness does not change the output.
    /// </summary>
    private Border CreateBorder(Thick cellBorder, BorderStyleValues? style = null)
    {
        Border border = new Border();

        var left = new LeftBorder();
        var right = new RightBorder();
        var top = new TopBorder();
        var bottom = new BottomBorder();

        void AppendBorder(BorderPropertiesType borderSide, int thick)
        {
            if (thick != 0)
            {
                borderSide.Style = style ?? BorderStyleValues.Thick;
                borderSide.Append(new DocumentFormat.OpenXml.Spreadsheet.Color() { Rgb = "FF000000" });
                border.Append(borderSide);
            }
        }

        AppendBorder(left, cellBorder.Left);
        AppendBorder(right, cellBorder.Right);
        AppendBorder(top, cellBorder.Top);
        AppendBorder(bottom, cellBorder.Bottom);

        return border;
    }

    /// <summary>
    /// Unlike the font and fill versions, this stores the new border under the TableCell hash
    /// itself.
    /// </summary>
    private uint GetBorderID(TableCell tableCell)
    {
        var hash = GetHash(tableCell, m_borderProperties);

        uint id;
        if (!m_border2Idx.TryGetValue(hash, out id))
        {
            Border border = CreateBorder(tableCell.Border);

            id = (uint)(m_borders.ChildElements.Count);
            m_border2Idx[hash] = id;
            m_borders.Append(border);
        }

        return id;
    }

    private uint GetBorderID(Thick cellBorder, BorderStyleValues? style = null)
    {
        // A null style hashes as 0, so a call without a style and a call with a style whose hash
        // is 0 share an entry.
        var hash = GetHash(new uint[] { (uint)cellBorder.GetHashCode(), (uint)style.GetHashCode() });

        uint id;
        if (!m_border2Idx.TryGetValue(hash, out id))
        {
            Border border = CreateBorder(cellBorder, style);

            id = (uint)(m_borders.ChildElements.Count);
            m_border2Idx[hash] = id;
            m_borders.Append(border);
        }

        return id;
    }

    private uint GetFillID(Color color)
    {
        // The key is the Color's own hash code, so two colours with equal hash codes share a fill.
        var hash = (uint)color.GetHashCode();

        uint id = 0;
        if (!m_fill2Idx.TryGetValue(hash, out id))
        {
            var excelColor = GetExcelColor(color);

            Fill? fill = null;

            // White or a fully transparent colour produces no fill entry and returns 0, the default
            // no-fill id. Nothing is cached for these, so every such lookup comes back here.
            if (excelColor != "FFFFFFFF" && color.A != 0)
            {
                fill = new Fill();

                var patternFill = new PatternFill()
                {
                    PatternType = PatternValues.Solid,
                };
                var foregroundColor = new ForegroundColor() { Rgb = excelColor };

                patternFill.Append(foregroundColor);
                fill.Append(patternFill);
            }

            if (fill != null)
            {
                id = (uint)(m_fills.ChildElements.Count);
                m_fill2Idx[hash] = id;
                m_fills.Append(fill);
            }
        }

        return id;
    }

    /// <summary>
    /// On a miss, it defers to GetFillID(Color), which caches under the colour hash. White and
    /// transparent backgrounds come back as 0 on every call.
    /// </summary>
    private uint GetFillID(TableCell tableCell)
    {
        var hash = GetHash(tableCell, m_fillProperties);

        uint id = 0;
        if (!m_fill2Idx.TryGetValue(hash, out id))
        {
            id = GetFillID(tableCell.BackColor);
        }

        return id;
    }

    /// <summary>
    /// Only FillId is set. Font, border, number format and alignment stay at their defaults.
    /// </summary>
    private uint GetCellFormatID(global::System.Drawing.Color color)
    {
        var key = new CellFormatKey();
        key.FillId = GetFillID(color);

        return m_cellFormat2Idx[key];
    }

    private uint GetCellFormatID(Thick border)
    {
        var key = new CellFormatKey();
        key.BorderId = GetBorderID(border);

        return m_cellFormat2Idx[key];
    }

    /// <summary>
    /// Font, border and fill ids are written only when non-zero, and an absent attribute falls back
    /// to entry 0. NumberFormatId is always written, with 0 meaning General.
    /// </summary>
    private uint CreateCellFormatId(CellFormatKey key)
    {
        CellFormat cellFormat = new CellFormat();

        if (key.FontId != 0)
        {
            cellFormat.FontId = key.FontId;
        }

        if (key.BorderId != 0)
        {
            cellFormat.BorderId = key.BorderId;
        }

        if (key.FillId != 0)
        {
            cellFormat.FillId = key.FillId;
        }

        cellFormat.NumberFormatId = key.NumberFormatId;

        // Every format gets wrapped text. An alignment value outside the listed cases leaves that
        // direction unset.
        var alignment = new Alignment() { WrapText = true };
        switch (key.Align)
        {
            case TextAlignment.Center:
                alignment.Horizontal = HorizontalAlignmentValues.Center;
                break;
            case TextAlignment.Right:
                alignment.Horizontal = HorizontalAlignmentValues.Right;
                break;
            case TextAlignment.Left:
                alignment.Horizontal = HorizontalAlignmentValues.Left;
                break;
            case TextAlignment.Justify:
                alignment.Horizontal = HorizontalAlignmentValues.Justify;
                break;
        }

        switch (key.VAlign)
        {
            case VerticalAlignment.Top:
                alignment.Vertical = VerticalAlignmentValues.Top;
                break;
            case VerticalAlignment.Center:
                alignment.Vertical = VerticalAlignmentValues.Center;
                break;
            case VerticalAlignment.Bottom:
                alignment.Vertical = VerticalAlignmentValues.Bottom;
                break;
        }

        if (key.Indent != 0)
        {
            // Divides the indent by 100 and truncates. For example, 300 becomes 3 and 150 becomes
            // 1, while anything below 100 writes indent 0.
            alignment.Indent = (uint)(key.Indent / 20.0 / 5);
        }

        cellFormat.Append(alignment);
        m_cellFormats.Append(cellFormat);

        // The format was just appended, so its index is the last position in the list.
        return (uint)(m_cellFormats.ChildElements.Count - 1);
    }

    /// <summary>
    /// Combines the optional number format with the TableCell's font, border, fill, alignment and
    /// indent. Cells with identical styling resolve to the same cellXfs index.
    /// </summary>
    private uint GetCellFormatID(TableCell tableCell, string numberFormat)
    {
        var key = new CellFormatKey();

        if (!string.IsNullOrEmpty(numberFormat))
        {
            key.NumberFormatId = m_numberingFormat2Idx[numberFormat];
        }

        key.FontId = GetFontID(tableCell);
        key.BorderId = GetBorderID(tableCell);
        key.FillId = GetFillID(tableCell);
        key.Align = tableCell.Align;
        key.VAlign = tableCell.VAlign;
        key.Indent = tableCell.Indent;

        return m_cellFormat2Idx[key];
    }

    /// <summary>
    /// Each new format string gets the next free custom id. The first gets 165 and the second 166.
    /// </summary>
    private uint CreateNumberingFormat(string format)
    {
        m_lastNumberingFormatId++;

        var numberingFormat = new NumberingFormat()
        {
            NumberFormatId = m_lastNumberingFormatId,
            FormatCode = format,
        };
        m_numberingFormats.Append(numberingFormat);

        return m_lastNumberingFormatId;
    }

    /// <summary>
    /// Builds a position-by-position hash array from the listed properties, leaving 0 for each null
    /// value before combining.
    /// </summary>
    private uint GetHash(TableCell tableCell, ReportProperty[] properties)
    {
        uint[] hashes = new uint[properties.Length];

        for (int i = 0; i < hashes.Length; i++)
        {
            var value = tableCell.GetValue(properties[i]);
            if (value != null)
            {
                hashes[i] = (uint)value.GetHashCode();
            }
        }

        return GetHash(hashes);
    }

    /// <summary>
    /// Multiply-and-add over each value in order. The uint arithmetic wraps silently on overflow.
    /// </summary>
    private static uint GetHash(uint[] hashes)
    {
        uint hash = 2585122491;

        foreach (var hc in hashes)
        {
            hash = 2773833001 * hash + hc;
        }

        return hash;
    }

    /// <summary>
    /// Same scheme over signed ints, used by CellFormatKey.GetHashCode.
    /// </summary>
    private static int GetHash(params int[] hashes)
    {
        int hash = -1709844805;

        foreach (var hc in hashes)
        {
            hash = -1521134295 * hash + hc;
        }

        return hash;
    }

    internal static string GetExcelColor(Color color)
    {
        // Excel expect the ARGB format, where the alpha is ignored
        var argb = color.ToArgb();
        // Formats the 32-bit ARGB value as eight uppercase hex digits, so Color.Red becomes
        // FFFF0000 and white becomes FFFFFFFF.
        return argb.ToString("X8");
    }

    #endregion
}
