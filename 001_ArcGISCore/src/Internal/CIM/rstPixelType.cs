using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;
namespace ArcGIS.Core.Internal.CIM
{
  [Serializable()]
  [GeneratedCode("xsd", "2.0.50727.3038")]
  [XmlType(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0")]
  public enum rstPixelType
  {
    U1,
    U2,
    U4,
    U8,
    S8,
    U16,
    S16,
    U32,
    S32,
    F32,
    F64,
    C64,
    C128,
    C16,
    C32,
    DATA8,
    DATA10,
    DATA12,
    DATA16,
    DATA20,
    DATA24,
    DATA32,
    DATA36,
    UNKNOWN,
    PT_MIXED,
  }
}
