/*
 * Two authentication modes, OSA as 0, the default, and DBMS as 1.
 */
namespace ArcGIS.Core.Data {
  public enum AuthenticationMode { OSA, DBMS }
}
