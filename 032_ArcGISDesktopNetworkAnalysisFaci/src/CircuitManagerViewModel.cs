/*
 * Declares two enumerations: CircuitTraceStatus separates not traced, successful and failed
 * traces, and CircuitStatus has four states from Clean to Deleted.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Facility.Tools;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
	internal enum CircuitTraceStatus
	{
		NotTraced,
		SuccessfulTrace,
		FailedTrace
	}

	internal enum CircuitStatus
	{
		Clean,
		Dirty,
		Invalid,
		Deleted
	}
}
