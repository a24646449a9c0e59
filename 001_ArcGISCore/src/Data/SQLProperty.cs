/*
 * The five Does properties are 0 to 4; values then jump to 11, 12 and 13 for the case-sensitivity
 * ones.
 */
namespace ArcGIS.Core.Data {
  public enum SQLProperty {
        DoesCurrentDateRequireParentheses,
        DoesExtractRequireCommas,
        DoesPositionRequireCommas,
        DoesSubstringRequireCommas,
        DoesCorrelationNameAllowAsKeyword,
        IsIdentifierCaseSensitive = 11,
        IsDelimitedIdentifierCaseSensitive,
        IsStringComparisonCaseSensitive
  }
}
