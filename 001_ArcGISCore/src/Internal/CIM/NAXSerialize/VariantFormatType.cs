/*
 * Names the two text formats a variant can be handled in: XML and JSON.
 */
namespace ArcGIS.Core.Internal.CIM.NAXSerialize
{
  public enum VariantFormatType
  {
  Xml,
    Json,
  }

}
