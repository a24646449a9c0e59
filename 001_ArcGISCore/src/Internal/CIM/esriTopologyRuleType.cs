using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;
namespace ArcGIS.Core.Internal.CIM
{
  [Serializable()]
  [GeneratedCode("xsd", "2.0.50727.3038")]
  [XmlType(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0")]
  public enum esriTopologyRuleType
  {
    esriTRTAny=-1,
    esriTRTFeatureLargerThanClusterTolerance=0,
    esriTRTAreaNoGaps=1,
    esriTRTAreaNoOverlap=3,
    esriTRTAreaCoveredByAreaClass=4,
    esriTRTAreaAreaCoverEachOther=5,
    esriTRTAreaCoveredByArea=7,
    esriTRTAreaNoOverlapArea=8,
    esriTRTLineCoveredByAreaBoundary=10,
    esriTRTLineInsideArea=11,
    esriTRTPointCoveredByAreaBoundary=13,
    esriTRTPointProperlyInsideArea=15,
    esriTRTAreaContainOnePoint=16,
    esriTRTLineNoOverlap=19,
    esriTRTLineNoIntersection=20,
    esriTRTLineNoDangles=21,
    esriTRTLineNoPseudos=22,
    esriTRTLineCoveredByLineClass=26,
    esriTRTLineNoOverlapLine=28,
    esriTRTPointCoveredByLine=29,
    esriTRTPointCoveredByLineEndpoint=31,
    esriTRTPointDisjoint=34,
    esriTRTPointCoincidePoint=35,
    esriTRTAreaBoundaryCoveredByLine=37,
    esriTRTAreaBoundaryCoveredByAreaBoundary=38,
    esriTRTLineNoSelfOverlap=39,
    esriTRTLineNoSelfIntersect=40,
    esriTRTLineNoIntersectOrInteriorTouch=41,
    esriTRTLineEndpointCoveredByPoint=42,
    esriTRTAreaContainPoint=43,
    esriTRTLineNoMultipart=44,
    esriTRTLineNoIntersectLine=45,
    esriTRTLineNoIntersectOrInteriorTouchLine=46,
    esriInternalTRTParcel=63,
  }
}
