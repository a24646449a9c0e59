using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;
namespace ArcGIS.Core.Internal.CIM
{
  [Serializable()]
  [GeneratedCode("xsd", "2.0.50727.3038")]
  [XmlType(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0")]
  public enum esriReplicaModelType
  {
    esriModelTypeFullGeodatabase,
    esriModelTypeSimple,
    // The replica model types that the catalog's replica pages read and show.
    TwoWay,
    OneWayFromChild,
    esriReplicaModelFull,
    esriReplicaModelSimple,
  }
}
