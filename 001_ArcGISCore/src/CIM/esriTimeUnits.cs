/*
 * Names fourteen time units, from unknown at 0 through milliseconds up to centuries at 10, then
 * quarters, dekads and pentads at 11 to 13.
 */
using System.Xml.Serialization;
using System.CodeDom.Compiler;
namespace ArcGIS.Core.CIM {
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.esri.com/schemas/ArcGIS/3.7.0")]
    [System.Serializable()]
    public enum esriTimeUnits {
        esriTimeUnitsUnknown,
        esriTimeUnitsMilliseconds,
        esriTimeUnitsSeconds,
        esriTimeUnitsMinutes,
        esriTimeUnitsHours,
        esriTimeUnitsDays,
        esriTimeUnitsWeeks,
        esriTimeUnitsMonths,
        esriTimeUnitsYears,
        esriTimeUnitsDecades,
        esriTimeUnitsCenturies,
        /// <summary>
        /// Quarters, dekads and pentads follow centuries, so past centuries the numbers no longer
        /// rise with unit length.
        /// </summary>
        esriTimeUnitsQuarters,
        esriTimeUnitsDekads,
        esriTimeUnitsPentads,
    }
}
