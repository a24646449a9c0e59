/*
 * Produces SpreadsheetML fragments for a generated workbook from fixed XML templates, with each
 * Create method parsing a template string or an XML source into an ExcelNode. The row, cell,
 * merge-cell, shared-string and style templates are parsed once in the static constructor and
 * cloned on each call. The worksheet, column and page-break templates are parsed anew on every
 * call instead. The file and byte readers expect a complete XML document; all but
 * CreateXmlFromFile return the node at index 0 of the parsed result.
 */
using System.IO;
using System.Xml;

namespace HTMLext.Converters.Excel
{
  /// <summary>
  /// Excel code patterns
  /// </summary>
  public static class ExcelPatterns
  {
    #region patterns
    /// <summary>
    /// This is the empty worksheet skeleton, and its children follow the element order the
    /// SpreadsheetML schema requires. New content therefore belongs inside the existing cols,
    /// sheetData, mergeCells, hyperlinks and rowBreaks elements rather than appended after drawing.
    /// The drawing element refers to relationship rId3, which the sheet's relationships part has to
    /// define.
    /// </summary>
    private const string XmlWorksheet =
      "<worksheet xmlns='http://schemas.openxmlformats.org/spreadsheetml/2006/main' xmlns:r='http://schemas.openxmlformats.org/officeDocument/2006/relationships'>" +
      "<dimension ref='A1' />" +
      "<sheetViews>" +
      "<sheetView tabSelected='1' workbookViewId='0'/>" +
      "</sheetViews>" +
      "<sheetFormatPr defaultRowHeight='15'/>" +
      "<cols/>" +
      "<sheetData/>" +
      "<mergeCells count='0'/>" +
      "<hyperlinks count='0'/>" +
      "<pageMargins left='0.7' right='0.7' top='0.75' bottom='0.75' header='0.3' footer='0.3' />" +
      "<pageSetup scale='61' fitToHeight='0' orientation='landscape' horizontalDpi='300'/>" +
      "<rowBreaks/>" +
      "<drawing r:id='rId3'/>" +
      "</worksheet>";

    private const string ColPattern =
      "<col min='1' max='1' width='78' customWidth='1'/>";

    /// <summary>
    /// CreatePageBreak overwrites id with the row number and keeps max and man as written here.
    /// </summary>
    private const string PageBreak =
      "<brk id='97' max='16383' man='1'/>";

    private const string StringValue =
    "<si><t>text</t></si>";

    private const string StyleValue =
      "<xf numFmtId='0' fontId='0' fillId='0' borderId='0' xfId='0'>" +
      "<alignment horizontal='left' wrapText='1'/>" +
      "<font>" +
      "<sz val='10'/>" +
      "<color rgb='00000000'/>" +
      "<name val='Arial'/>" +
      "</font>" +
      "<border>" +
      "<left/>" +
      "<right/>" +
      "<top/>" +
      "<bottom/>" +
      "<diagonal/>" +
      "</border>" +
      "<fill>" +
      "<patternFill patternType='solid'>" +
      "<fgColor rgb='ff000000'/>" +
      "</patternFill>" +
      "</fill>" +
      "</xf>";

    private const string RowPat =
      "<row r='1' ht='24.75' customHeight='1'/>";

    private const string MergeCellPat =
      "<mergeCell ref='B62:C62'/>";

    private const string CellValue =
      "<c><v>someText</v></c>";
    #endregion

    #region Fields
    private static readonly ExcelNode RowPattern;
    private static readonly ExcelNode StylePattern;
    private static readonly ExcelNode CellPattern;
    private static readonly ExcelNode StringPattern;
    private static readonly ExcelNode MergeCellPattern;
    #endregion

    #region API

    /// <summary>
    /// Wraps a reader over the template text in an ExcelNode for the whole parsed document. The
    /// callers below then pick the element they need by SelectBySimpleName or by index 0.
    /// </summary>
    public static ExcelNode CreateNode(string pattern)
    {
      return new ExcelNode(XmlReader.Create(new StringReader(pattern)));  
    }

    /// <summary>
    /// Returns the entry at index 0 of the node that CreateNode builds, not that node itself.
    /// </summary>
    public static ExcelNode CreateNodeFromString(string pattern)
    {
      return CreateNode(pattern)[0];
    }

    public static ExcelNode CreateXmlFromFile(string fileName)
    {
      // CloseInput makes disposing the reader also close the StreamReader and its file. The reader
      // is disposed as soon as the ExcelNode constructor returns, so the node cannot read from it
      // afterwards.
      using (XmlReader reader = XmlReader.Create(new StreamReader(fileName), new XmlReaderSettings { CloseInput = true }))
      {
        return new ExcelNode(reader);
      }
    }

    public static ExcelNode CreateNodeFromFile(string fileName)
    {
      using (XmlReader reader = XmlReader.Create(new StreamReader(fileName), new XmlReaderSettings { CloseInput = true }))
      {
        return new ExcelNode(reader)[0];
      }
    }

    /// <summary>
    /// Parses a byte array holding a full XML document, as WriteSectionsToRxml does with data.xml
    /// and report.xml.
    /// </summary>
    public static ExcelNode CreateNodeFromBytes(byte[] source)
    {
      using (XmlReader reader = XmlReader.Create(new MemoryStream(source)))
      {
        return new ExcelNode(reader)[0];
      }
    }

    /// <summary>
    /// Create worksheet node
    /// </summary>
    /// <returns></returns>
    public static ExcelNode CreateWorksheet()
    {
      // Parsing on every call means each worksheet starts from the unmodified skeleton.
      return CreateNodeFromString(XmlWorksheet);
    }

    /// <summary>
    /// Create new column node
    /// </summary>
    /// <returns></returns>
    public static ExcelNode CreateColumn()
    {
      // Until a caller edits it, the returned column covers only column 1 with width 78.
      return CreateNode(ColPattern).SelectBySimpleName("col");
    }

    /// <summary>
    /// Create page break node
    /// </summary>
    /// <param name="row"></param>
    /// <returns></returns>
    public static ExcelNode CreatePageBreak(int row)
    {
      ExcelNode result = CreateNodeFromString(PageBreak);
      // The row number becomes the break id; for example, CreatePageBreak(40) yields a brk with id
      // 40, max 16383 and man 1.
      result["id"] = row.ToString();
      return result;
    }

    /// <summary>
    /// Create string value
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    public static ExcelNode CreateStringValue(string text)
    {
      ExcelNode result = StringPattern.CreateClone();
      // Only the t child's text changes; for example, CreateStringValue("Total") gives an si whose
      // t holds Total.
      result.SelectBySimpleName("t").Text = text;
      return result;
    }

    /// <summary>
    /// Create style value
    /// </summary>
    /// <returns></returns>
    public static ExcelNode CreateStyleValue()
    {
      ExcelNode result = StylePattern.CreateClone();
      return result;
    }

    /// <summary>
    /// Create row node
    /// </summary>
    /// <returns></returns>
    public static ExcelNode CreateRow()
    {
      return RowPattern.CreateClone();
    }


    /// <summary>
    /// Create merge cell node
    /// </summary>
    /// <returns></returns>
    public static ExcelNode CreateMergeCell()
    {
      return MergeCellPattern.CreateClone();
    }

    /// <summary>
    /// Create cell value node
    /// </summary>
    /// <returns></returns>
    public static ExcelNode CreateCellValue()
    {
      return CellPattern.CreateClone();
    }
    #endregion

    #region Init
    /// <summary>
    /// Static initializer
    /// </summary>
    static ExcelPatterns()
    {
      // The row, cell, merge-cell and string templates are picked by element name, while the style
      // template is taken at index 0 like CreateNodeFromString. These fields are all assigned
      // here, before any Create method that clones them can run.
      RowPattern = CreateNode(RowPat).SelectBySimpleName("row");
      CellPattern = CreateNode(CellValue).SelectBySimpleName("c");
      MergeCellPattern = CreateNode(MergeCellPat).SelectBySimpleName("mergeCell");
      StringPattern = CreateNode(StringValue).SelectBySimpleName("si");
      StylePattern = CreateNodeFromString(StyleValue);
    }
    #endregion
  }
}
