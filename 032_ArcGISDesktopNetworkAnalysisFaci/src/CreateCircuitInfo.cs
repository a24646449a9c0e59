/*
 * Bundles telecom domain network names with three CircuitAttribute arrays, for circuits, circuit
 * sections and subcircuits, as public struct fields.
 */
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
	internal struct CreateCircuitInfo
	{
		public string[] telecomDomainNetworkNames;
		public CircuitAttribute[] circuitAttributes;
		public CircuitAttribute[] circuitSectionAttributes;
		public CircuitAttribute[] subcircuitAttributes;
	}
}
