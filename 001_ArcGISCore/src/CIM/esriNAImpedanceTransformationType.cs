/*
 * Names three impedance transformation kinds, numbered 0, 1 and 2 in declared order.
 */
using System.Xml.Serialization;
using System.CodeDom.Compiler;
namespace ArcGIS.Core.CIM {
    public enum esriNAImpedanceTransformationType {
        esriNAITTLinear,
        esriNAITTPower,
        esriNAITTExponential,
    }
}
