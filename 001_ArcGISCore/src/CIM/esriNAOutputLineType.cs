/*
 * Names four output line shapes, from None at 0 to true shape with measure at 3.
 */
using System.Xml.Serialization;
using System.CodeDom.Compiler;
namespace ArcGIS.Core.CIM {
    public enum esriNAOutputLineType {
        esriNAOutputLineNone,
        esriNAOutputLineStraight,
        esriNAOutputLineTrueShape,
        esriNAOutputLineTrueShapeWithMeasure,
    }
}
