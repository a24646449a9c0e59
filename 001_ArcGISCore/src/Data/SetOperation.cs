/*
 * Union 1, intersection 2, difference 3, symmetric difference 4, declared out of order.
 */
namespace ArcGIS.Core.Data {
  public enum SetOperation {
    Difference = 3,
    Intersection = 2,
    SymmetricDifference = 4,
    Union = 1,
  }
}
