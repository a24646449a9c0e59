/*
 * Names three cost matrix options, with None at 0 as the enum's default value.
 */
using System.Xml.Serialization;
using System.CodeDom.Compiler;
namespace ArcGIS.Core.CIM {
    public enum esriNAODCostMatrixType {
        esriNAODCostMatrixNone,
        esriNAODCostMatrixFull,
        esriNAODCostMatrixUpdate,
    }
}
