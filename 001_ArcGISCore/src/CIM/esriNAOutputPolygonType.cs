/*
 * Names three output polygon kinds; None is 0, so a default value means none.
 */
using System.Xml.Serialization;
using System.CodeDom.Compiler;
namespace ArcGIS.Core.CIM {
    public enum esriNAOutputPolygonType {
        esriNAOutputPolygonNone,
        esriNAOutputPolygonSimplified,
        esriNAOutputPolygonDetailed,
    }
}
