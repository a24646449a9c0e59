/*
 * Two travel directions relative to a facility: from it is 0, toward it is 1.
 */
using System.Xml.Serialization;
using System.CodeDom.Compiler;
namespace ArcGIS.Core.CIM {
    public enum esriNATravelDirection {
        esriNATravelDirectionFromFacility,
        esriNATravelDirectionToFacility,
    }
}
