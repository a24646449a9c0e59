/*
 * Names four time relations, numbered 0 to 3; the XML serializer writes each by its member name in
 * the attribute's schema namespace.
 */
using System.Xml.Serialization;
using System.CodeDom.Compiler;
namespace ArcGIS.Core.CIM {
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0")]
    [System.Serializable()]
    public enum esriTimeRelation {
        esriTimeRelationOverlaps,
        esriTimeRelationOverlapsStartWithinEnd,
        esriTimeRelationAfterStartOverlapsEnd,
        esriTimeRelationWithin,
    }
}
