/*
 * Delete behavior: cascade is 0, the default; none 1, restricted 2.
 */
namespace ArcGIS.Core.Data.UtilityNetwork {
  public enum AssociationDeleteType { Cascade, None, Restricted }
}
