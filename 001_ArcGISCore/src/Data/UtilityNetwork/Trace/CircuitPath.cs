using ArcGIS.Core.Data.UtilityNetwork.Telecom;
using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
	/// <summary>
	/// <para>CircuitPath contains a <see cref="ArcGIS.Core.Data.UtilityNetwork.Telecom.Circuit"/> and its corresponding path of network elements - a <see cref="ArcGIS.Core.Data.UtilityNetwork.Trace.TracePath"/>.</para>
	/// </summary>
	public sealed class CircuitPath
	{
		/// <summary>
		/// Every value is stored as given, with no null checks. Geometry may be null when
		/// geometries were not requested.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal CircuitPath(Circuit circuit, TracePath path, IReadOnlyDictionary<int, TracePath> sectionPaths, ArcGIS.Core.Geometry.Geometry geometry)
		{
			Circuit = circuit;
			Path = path;
			// The dictionary is keyed by section ID and kept by reference.
			SectionPaths = sectionPaths;
			Geometry = geometry;
		}

		/// <summary>
		/// The circuit represented by the path.
		/// </summary>
		public Circuit Circuit { get; }

		/// <summary>
		/// The path of network elements resulting from tracing the circuit.
		/// </summary>
		public TracePath Path { get; }

		/// <summary>
		/// A dictionary of the resultant paths for each section that makes up the circuit, keyed by section ID.
		/// </summary>
		public IReadOnlyDictionary<int, TracePath> SectionPaths { get; }

		/// <summary>
		/// The geometry of this circuit path. The returned Point, Line and Polygon are the respective unions of all of the point, line and polygon geometries. This returns null if geometries were not requested by the trace configuration options.
		/// </summary>
		public ArcGIS.Core.Geometry.Geometry Geometry { get; }
	}
}
