namespace QuaneniaSoftware.Text
{
  /// <summary>
  /// A kind of text that a language's tokens are classified as (comment, keyword, string...), which
  /// the editor draws in the style registered for it. The languages' classification type providers
  /// hand these out.
  /// </summary>
  public interface IClassificationType
  {
  }
}
