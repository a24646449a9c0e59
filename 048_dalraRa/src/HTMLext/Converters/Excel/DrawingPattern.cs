/*
 * Builds the one drawing anchor used to place a picture in a sheet's drawing part. The static
 * constructor parses the full drawing document once and keeps only its twoCellAnchor element.
 * CreateTwoCellAnchor then gives callers a clone of that cached element. The picture inside the
 * anchor embeds relationship rId1, so the drawing part it goes into needs a relationship with that
 * id for the image.
 */
namespace HTMLext.Converters.Excel
{
  /// <summary>
  /// Patterns for working with drawings.xml
  /// </summary>
  internal static class DrawingPattern
  {
    #region patterns

    /// <summary>
    /// The template is the whole wsDr document rather than the bare anchor because the xdr and a
    /// prefixes are declared on the wsDr root. The anchor element alone would not parse with those
    /// prefixes undeclared.
    /// </summary>
    private const string TwoCellAnchor =
      "<?xml version='1.0' encoding='UTF-8' standalone='yes'?>" +
      "<xdr:wsDr xmlns:xdr='http://schemas.openxmlformats.org/drawingml/2006/spreadsheetDrawing' xmlns:a='http://schemas.openxmlformats.org/drawingml/2006/main'>" +
      "<xdr:twoCellAnchor editAs='oneCell'>" +
        "<xdr:from>" +
        "  <xdr:col>0</xdr:col>" +
        "  <xdr:colOff>28575</xdr:colOff>" +
        "  <xdr:row>0</xdr:row>" +
        "  <xdr:rowOff>28575</xdr:rowOff>" +
        "</xdr:from>" +
        "<xdr:to>" +
        "  <xdr:col>0</xdr:col>" +
        "  <xdr:colOff>657225</xdr:colOff>" +
        "  <xdr:row>2</xdr:row>" +
        "  <xdr:rowOff>28575</xdr:rowOff>" +
        "</xdr:to>" +
        "<xdr:pic>" +
        "  <xdr:nvPicPr>" +
        "    <xdr:cNvPr id='1025' name='Draw 1'/>" +
        "    <xdr:cNvPicPr>" +
        "      <a:picLocks noChangeAspect='1' noChangeArrowheads='1'/>" +
        "    </xdr:cNvPicPr>" +
        "  </xdr:nvPicPr>" +
        "  <xdr:blipFill>" +
        "    <a:blip xmlns:r='http://schemas.openxmlformats.org/officeDocument/2006/relationships' r:embed='rId1' cstate='print'/>" +
        "    <a:srcRect/>" +
        "    <a:stretch>" +
        "      <a:fillRect/>" +
        "    </a:stretch>" +
        "  </xdr:blipFill>" +
        "  <xdr:spPr bwMode='auto'>" +
        "    <a:xfrm>" +
        "      <a:off x='28575' y='28575'/>" +
        "      <a:ext cx='628650' cy='628650'/>" +
        "    </a:xfrm>" +
        "    <a:prstGeom prst='rect'>" +
        "      <a:avLst/>" +
        "    </a:prstGeom>" +
        "    <a:noFill/>" +
        "    <a:ln w='1'>" +
        "      <a:noFill/>" +
        "      <a:miter lim='800000'/>" +
        "      <a:headEnd/>" +
        "      <a:tailEnd/>" +
        "    </a:ln>" +
        "  </xdr:spPr>" +
        "</xdr:pic>" +
        "<xdr:clientData fLocksWithSheet='0'/>" +
        "</xdr:twoCellAnchor>" +
        "</xdr:wsDr>";
    #endregion

    #region Fields
    /// <summary>
    /// Holds the cached anchor element. It is set once in the static constructor and is never
    /// handed out directly.
    /// </summary>
    private static readonly ExcelNode TwoCellAnchorPattern;
    #endregion

    #region APIs
    /// <summary>
    /// Create twoCellAnchor node
    /// </summary>
    /// <returns></returns>
    public static ExcelNode CreateTwoCellAnchor()
    {
      // A fresh clone per call lets one parsed template serve every picture without exposing the
      // cached field.
      return TwoCellAnchorPattern.CreateClone();
    }
    #endregion

    #region Init
    /// <summary>
    /// Static initializer
    /// </summary>
    static DrawingPattern()
    {
      // Calling ExcelPatterns.CreateNode here runs the ExcelPatterns static constructor first if
      // it has not run yet.
      TwoCellAnchorPattern = ExcelPatterns.CreateNode(TwoCellAnchor);
      // Reassigning the field keeps the anchor element as the pattern, so the field no longer
      // refers to the wsDr wrapper or its XML declaration.
      TwoCellAnchorPattern = TwoCellAnchorPattern.SelectBySimpleName("xdr:twoCellAnchor");
    }
    #endregion
  }
}
