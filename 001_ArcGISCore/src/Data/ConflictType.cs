/*
 * Three conflict kinds numbered 3 to 5, the same values as the same-named DifferenceType members.
 */
namespace ArcGIS.Core.Data {
  public enum ConflictType {
    UpdateUpdate = 3,
    UpdateDelete,
    DeleteUpdate,
  }
}
