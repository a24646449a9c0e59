using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;
namespace ArcGIS.Core.Internal.CIM
{
  [Serializable()]
  [GeneratedCode("xsd", "2.0.50727.3038")]
  [XmlType(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0")]
  public enum esriParcelRuleType
  {
    esriPRTNone=0,
    esriPRTNonEmptyRecordId=3,
    esriPRTNonEmptyPolygonRecordId=4,
    esriPRMustCoverBoundaryOfParcel=3640,
  }
}
