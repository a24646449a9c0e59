/*
 * Names four backtrack policies, numbered 0 to 3 in declared order, from no backtracking to
 * backtracking at dead ends and intersections.
 */
using System.Xml.Serialization;
using System.CodeDom.Compiler;
namespace ArcGIS.Core.CIM {
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0")]
    [System.Serializable()]
    public enum esriNetworkForwardStarBacktrack {
        esriNFSBNoBacktrack,
        esriNFSBAllowBacktrack,
        esriNFSBAtDeadEndsOnly,
        esriNFSBAtDeadEndsAndIntersections,
    }
}
