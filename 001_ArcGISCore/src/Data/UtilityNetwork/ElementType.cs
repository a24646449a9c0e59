/*
 * Internal element kinds: none 0, junction 1, edge 2.
 */
namespace ArcGIS.Core.Data.UtilityNetwork {
  internal enum ElementType { None = 0, Junction = 1, Edge = 2 }
}
