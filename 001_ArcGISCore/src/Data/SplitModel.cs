/*
 * Three split models: None 0, update-insert 1, delete-insert-insert 2.
 */
namespace ArcGIS.Core.Data {
  public enum SplitModel {
    None,
    UpdateInsert,
    DeleteInsertInsert,
  }
}
