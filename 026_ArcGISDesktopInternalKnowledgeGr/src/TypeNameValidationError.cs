/*
 * Outcomes of type name validation; None is 0 and the default value.
 */
namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public enum TypeNameValidationError
  {
    None,
    EmptyOrWhiteSpaceOrNull,
    TooLong,
    InvalidChars,
    Invalid,
    TypeDoesNotExist,
  }
}
