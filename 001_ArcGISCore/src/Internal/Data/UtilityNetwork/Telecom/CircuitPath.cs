using System.Collections.Generic;
using System.ComponentModel;
using ArcGIS.Core.Data.UtilityNetwork.Trace;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom
{
	/// <summary>
	/// A path that is part of a circuit.
	/// </summary>
	public sealed class CircuitPath
	{
		#region Internal methods (not CLS-compliant)

		/// <summary>
		/// The section dictionary is stored by reference, and its int keys are used only as given
		/// by the caller.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal CircuitPath(Circuit circuit, Path path, IReadOnlyDictionary<int, Path> sectionPaths, ArcGIS.Core.Geometry.Geometry geometry)
		{
			// Circuit and Path are stored independently, so nothing here ties Path back to this
			// Circuit.
			Circuit = circuit;
			Path = path;
			SectionPaths = sectionPaths;
			Geometry = geometry;
		}

		#endregion

		/// <summary>
		/// The circuit to which the path belongs.
		/// </summary>
		public Circuit Circuit { get; }

		/// <summary>
		/// The path structure that encompasses the overall path for the circuit.
		/// </summary>
		public Path Path { get; }

		/// <summary>
		/// The subpaths that make up this path.
		/// </summary>
		public IReadOnlyDictionary<int, Path> SectionPaths { get; }

		/// <summary>
		/// The overall geometry that describe this path.
		/// </summary>
		public ArcGIS.Core.Geometry.Geometry Geometry { get; }
	}
}
