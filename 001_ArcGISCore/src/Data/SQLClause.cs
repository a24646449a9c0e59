/*
 * The first five clauses are single bits 1 to 16; the rest are plain codes 17 to 21.
 */
namespace ArcGIS.Core.Data {
  public enum SQLClause {
    Distinct = 1,
    All = 2,
    As = 4,
    OrderBy = 8,
    GroupBy = 16,
    SelectList = 17,
    From = 18,
    Where = 19,
    Having = 20,
    Expression = 21,
  }
}
