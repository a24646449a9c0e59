using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;
namespace ArcGIS.Core.Internal.CIM
{
  [Serializable()]
  [GeneratedCode("xsd", "2.0.50727.3038")]
  [XmlType(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0")]
  public enum esriNetworkAttributeUnits2
  {
    Unknown=0,
    Inches=1,
    Feet=3,
    Yards=4,
    Miles=5,
    NauticalMiles=6,
    Millimeters=7,
    Centimeters=8,
    Meters=9,
    Kilometers=10,
    DecimalDegrees=11,
    Decimeters=12,
    Seconds=20,
    Minutes=21,
    Hours=22,
    Days=23,
    MilesPerHour=30,
    KilometersPerHour=31,
    esriNAUUnknown = Unknown,
    esriNAUMinutes = Minutes,
    esriNAUKilometersPerHour = KilometersPerHour,
    esriNAU2Unknown = Unknown,
    esriMinutes = Minutes,
  }
}
