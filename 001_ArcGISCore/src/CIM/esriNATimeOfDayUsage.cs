/*
 * Tells whether a time of day is unused, a start time or an end time; 0 means not used.
 */
using System.Xml.Serialization;
using System.CodeDom.Compiler;
namespace ArcGIS.Core.CIM {
    public enum esriNATimeOfDayUsage {
        esriNATimeOfDayNotUsed,
        esriNATimeOfDayUseAsStartTime,
        esriNATimeOfDayUseAsEndTime,
    }
}
