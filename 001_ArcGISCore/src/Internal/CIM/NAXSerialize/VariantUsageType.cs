/*
 * Two kinds of variant use: as a property or for serializing.
 */
namespace ArcGIS.Core.Internal.CIM.NAXSerialize
{
  public enum VariantUsageType
  {
  Property,
    Serialize,
  }
}
