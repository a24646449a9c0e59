/*
 * Registration kinds: nonversioned 0, versioned 1, versioned with move to base 2.
 */
namespace ArcGIS.Core.Data {
  public enum RegistrationType { Nonversioned, Versioned, VersionedWithMoveToBase }
}
