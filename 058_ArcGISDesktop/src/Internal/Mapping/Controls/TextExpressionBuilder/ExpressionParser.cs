using ArcGIS.Core.CIM;
using ServiceContracts;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder
{
  /// <summary>
  /// The parser of a text expression: the expression engine (Arcade, Python, VBScript, JScript) and the kind of
  /// expression it reads. The report's dynamic text makes one for its Arcade expressions and hands its engine to
  /// <see cref="TextExpressionUtils.QueryFieldNamesInExpression"/>.
  /// </summary>
  public class ExpressionParser
  {
    private ExpressionParser(LabelExpressionEngine expressionEngine, ExpressionType expressionType)
    {
      ExpressionEngine = expressionEngine;
      ExpressionType = expressionType;
    }

    /// <summary>Makes the parser of the given engine's expressions of the given kind.</summary>
    public static ExpressionParser CreateExpressionParser(LabelExpressionEngine expressionEngine, ExpressionType expressionType)
      => new ExpressionParser(expressionEngine, expressionType);

    /// <summary>The engine whose language the expressions are written in.</summary>
    public LabelExpressionEngine ExpressionEngine { get; }

    /// <summary>The kind of expression read.</summary>
    public ExpressionType ExpressionType { get; }
  }
}
