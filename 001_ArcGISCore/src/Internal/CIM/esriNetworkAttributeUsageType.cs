using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;
namespace ArcGIS.Core.Internal.CIM
{
  [Serializable()]
  [GeneratedCode("xsd", "2.0.50727.3038")]
  [XmlType(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0")]
  public enum esriNetworkAttributeUsageType
  {
    esriNAUTCost,
    esriNAUTDescriptor,
    esriNAUTRestriction,
    esriNAUTHierarchy,
    esriNAUT_Cost = esriNAUTCost,
    esriNAUT_Descriptor = esriNAUTDescriptor,
    // the names that the network dataset layer's travel modes page reads the usage types under
    Cost = esriNAUTCost,
    Hierarchy = esriNAUTHierarchy,
    RestrictionEvaluation = esriNAUTRestriction,
  }
}
