/*
 * Directional is 1 and bidirectional 2; zero matches neither member.
 */
namespace ArcGIS.Core.Data.UtilityNetwork {
  public enum Directionality { Directional = 1, Bidirectional }
}
