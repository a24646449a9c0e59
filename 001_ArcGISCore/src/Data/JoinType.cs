/*
 * Left outer join is 0, the default; inner join is 1.
 */
namespace ArcGIS.Core.Data {
  public enum JoinType { LeftOuterJoin, InnerJoin }
}
