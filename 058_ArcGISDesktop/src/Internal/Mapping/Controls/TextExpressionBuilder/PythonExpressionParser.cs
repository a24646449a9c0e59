using QuaneniaSoftware.Text;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder
{
  /// <summary>
  /// The parser of Python expressions: hands the syntax editor the Python language that the expression boxes
  /// (the raster calculator's among them) read their text in. The language itself is drawn by the editor,
  /// which is not rebuilt here; the parser hands out one language per kind it was made for.
  /// </summary>
  public class PythonExpressionParser
  {
    private readonly PythonLanguage _language;

    public PythonExpressionParser(bool isCodeBlock, bool useArcPy)
    {
      _language = new PythonLanguage(isCodeBlock, useArcPy);
    }

    public ISyntaxLanguage SyntaxLanguage => _language;

    private sealed class PythonLanguage : ISyntaxLanguage
    {
      public PythonLanguage(bool isCodeBlock, bool useArcPy)
      {
        IsCodeBlock = isCodeBlock;
        UseArcPy = useArcPy;
      }

      public bool IsCodeBlock { get; }
      public bool UseArcPy { get; }
    }
  }
}
