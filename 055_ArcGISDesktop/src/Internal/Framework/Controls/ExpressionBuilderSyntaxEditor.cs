using QuaneniaSoftware.Windows.Controls.SyntaxEditor;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  /// <summary>
  /// The code editor of the framework's expression builders (a script evaluator's return statement
  /// and code block): a syntax editor in a fixed-width font that takes returns and tabs.
  /// </summary>
  public class ExpressionBuilderSyntaxEditor : SyntaxEditor
  {
  }
}
