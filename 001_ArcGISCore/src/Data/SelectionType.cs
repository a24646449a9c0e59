/*
 * Selection by object ID is 3 and by global ID 4.
 */
namespace ArcGIS.Core.Data {
  public enum SelectionType { ObjectID = 3, GlobalID }
}
