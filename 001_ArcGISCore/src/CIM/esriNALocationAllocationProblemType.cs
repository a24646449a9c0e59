/*
 * Names seven location-allocation problem kinds; none has an explicit value, so they run from 0
 * for minimize weighted impedance to 6 for maximize capacitated coverage.
 */
using System.Xml.Serialization;
using System.CodeDom.Compiler;
namespace ArcGIS.Core.CIM {
    public enum esriNALocationAllocationProblemType {
        esriNALAPTMinimizeWeightedImpedance,
        esriNALAPTMaximizeCoverage,
        esriNALAPTMaximizeCoverageMinimizeFacilities,
        esriNALAPTMaximizeAttendance,
        esriNALAPTMaximizeMarketShare,
        esriNALAPTTargetMarketShare,
        esriNALAPTMaximizeCapacitatedCoverage,
    }
}
