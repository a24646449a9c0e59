/*
 * Special character kinds numbered 1 to 6; zero matches no member.
 */
namespace ArcGIS.Core.Data {
  public enum SQLSpecialCharacter {
    WildcardManyMatch = 1,
    WildcardSingleMatch,
    DelimitedIdentifierPrefix,
    DelimitedIdentifierSuffix,
    EscapeKeyPrefix,
    EscapeKeySuffix,
  }
}
