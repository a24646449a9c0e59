namespace QuaneniaSoftware.Text
{
  /// <summary>
  /// A language that the syntax editor reads its text in (its lexer, classification and outlining);
  /// an expression parser hands its language to the editors that show its expressions.
  /// </summary>
  public interface ISyntaxLanguage
  {
  }
}
