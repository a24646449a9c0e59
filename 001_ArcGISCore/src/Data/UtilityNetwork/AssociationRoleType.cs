/*
 * Association roles, None at 0 through SimpleConnectivity at 3.
 */
namespace ArcGIS.Core.Data.UtilityNetwork {
  public enum AssociationRoleType { None, Container, Structure, SimpleConnectivity }
}
