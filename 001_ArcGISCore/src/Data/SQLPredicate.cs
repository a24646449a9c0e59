/*
 * Each predicate is a distinct power of two, 1 to 131072, so Equal combined with Like by OR gives
 * 1025.
 */
namespace ArcGIS.Core.Data {
  public enum SQLPredicate {
    Equal = 1,
    NotEqual = 2,
    LessThan = 4,
    GreaterThan = 8,
    LessThanEqual = 16,
    GreaterThanEqual = 32,
    Between = 64,
    NotBetween = 128,
    In = 256,
    NotIn = 512,
    Like = 1024,
    NotLike = 2048,
    IsNull = 4096,
    IsNotNull = 8192,
    Exists = 16384,
    NotExists = 32768,
    SimilarTo = 65536,
    NotSimilarTo = 131072,
  }
}
