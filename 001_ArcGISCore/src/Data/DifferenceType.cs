/*
 * Six difference kinds with values 0 to 5, declared out of order, Insert being 0.
 */
namespace ArcGIS.Core.Data {
  public enum DifferenceType {
    DeleteNoChange = 1,
    DeleteUpdate = 5,
    Insert = 0,
    UpdateDelete = 4,
    UpdateNoChange = 2,
    UpdateUpdate = 3,
  }
}
