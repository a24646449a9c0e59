/*
 * Connect at any vertex (0, the default) or at an end vertex (1).
 */
namespace ArcGIS.Core.Data.UtilityNetwork {
  public enum ConnectivityPolicy { AnyVertex, EndVertex }
}
