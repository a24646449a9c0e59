using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;
namespace ArcGIS.Core.Internal.CIM
{
  [Serializable()]
  [GeneratedCode("xsd", "2.0.50727.3038")]
  [XmlType(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0")]
  public enum esriMergePolicyType
  {
    esriMPTSumValues,
    esriMPTAreaWeighted,
    esriMPTDefaultValue,
    esriMergeSum = esriMPTSumValues,
    esriMergeWeightedSum = esriMPTAreaWeighted,
    esriMergeDefault = esriMPTDefaultValue,
  }
}
