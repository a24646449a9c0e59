using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Arcade
{
  /// <summary>
  /// The Arcade script engine: it makes evaluators of expressions and tells the versions of the
  /// language. <see cref="ArcadeScriptEngine.Instance"/> is the engine.
  /// </summary>
  public interface IArcadeScriptEngine
  {
    /// <summary>Makes an evaluator of the expression for the profile.</summary>
    ArcadeEvaluator CreateEvaluator(CIMExpressionInfo expressionInfo, ArcadeProfile profile);

    /// <summary>The version of the language that the expression needs.</summary>
    string GetRequiredVersion(CIMExpressionInfo expressionInfo, ArcadeProfile profile);

    /// <summary>The version of the language that the engine runs.</summary>
    string GetVersion();
  }
}
