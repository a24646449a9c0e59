using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;
namespace ArcGIS.Core.Internal.CIM
{
  [Serializable()]
  [GeneratedCode("xsd", "2.0.50727.3038")]
  [XmlType(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0")]
  public enum esriNetworkTurnAngleCategory
  {
    esriNTACStraight,
    esriNTACReverse,
    esriNTACRight,
    esriNTACLeft,
    StraightAhead = esriNTACStraight,
    Reverse = esriNTACReverse,
    Right = esriNTACRight,
    Left = esriNTACLeft,
    // The names relative to a drive on the right: a U-turn, the turn across the traffic, straight on
    // and the turn with it.
    UTurn = esriNTACReverse,
    SharpTurn = esriNTACLeft,
    RightTurn = esriNTACRight,
  }
}
