/*
 * Internal contract for creating a KnowledgeGraphLayer on a given link chart map.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  internal interface IKGLayerParamCreateInternal
  {
    KnowledgeGraphLayer CreateOnLinkChart(Map linkChart);
  }
}
