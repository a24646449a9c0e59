/*
 * Gathers the values of a circuit being created into one value type so they can be held and passed
 * around as a unit. Because it is a struct, copying it copies each property value, but the
 * section, subcircuit and attribute lists and the section order dictionary are reference types, so
 * copies share those same collection instances.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.CommonControls;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
	/// <summary>
	/// A default-constructed instance leaves every string, list and dictionary null and the counter
	/// at zero, so callers must check for null before using them.
	/// </summary>
	internal struct CreateCircuitViewModelState
	{
		#region Properties

		internal string CircuitName { get; set; }

		internal string CircuitType { get; set; }

		internal bool HasMultipleSections { get; set; }

		internal CircuitTraceStatus CircuitTraceStatus { get; set; }

		internal ServiceContracts.TracingMapFeature CircuitStartLocation { get; set; }

		internal ServiceContracts.TracingMapFeature CircuitStopLocation { get; set; }

		internal int CircuitSectionCounter { get; set; }

		internal string TelecomDomainNetworkName { get; set; }

		internal List<CircuitSection> CircuitSections { get; set; }

		internal List<Subcircuit> Subcircuits { get; set; }

		internal Dictionary<int, List<int>> SectionOrder { get; set; }

		internal List<CircuitAttribute> CircuitUserAttributes { get; set; }

		#endregion Properties
	}
}
