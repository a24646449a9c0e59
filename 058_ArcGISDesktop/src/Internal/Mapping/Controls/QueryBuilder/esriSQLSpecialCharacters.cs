/*
 * Names the roles of SQL special characters, numbered 1 to 6: two wildcards, then prefix and
 * suffix pairs for delimited identifiers and escape keys.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder
{
  internal enum esriSQLSpecialCharacters
  {
    esriSQL_WildcardManyMatch = 1,
    esriSQL_WildcardSingleMatch = 2,
    esriSQL_DelimitedIdentifierPrefix = 3,
    esriSQL_DelimitedIdentifierSuffix = 4,
    esriSQL_EscapeKeyPrefix = 5,
    esriSQL_EscapeKeySuffix = 6,
  }
}
