using System.ComponentModel;
using ArcGIS.Core.Data.UtilityNetwork.Trace;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom
{
	/// <summary>
	/// The result of circuit segment verification.
	/// </summary>
	public sealed class VerifyCircuitResult
	{
		#region Internal methods (not CLS-compliant)

		/// <summary>
		/// Every argument is stored unchecked, so Message and Geometry may be null when HasError is
		/// false.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal VerifyCircuitResult(string name, bool hasError, string message, ArcGIS.Core.Geometry.Geometry geometry)
		{
			// Name identifies the segment under verification rather than the circuit.
			Name = name;
			HasError = hasError;
			Message = message;
			Geometry = geometry;
		}

		#endregion

		/// <summary>
		/// The name of the segment under verification.
		/// </summary>
		public string Name { get; }

		/// <summary>
		/// Error status result of circuit verification. This is <see langword="true"/> if an error was encountered.
		/// </summary>
		public bool HasError { get; }

		/// <summary>
		/// Error message result of circuit verification.
		/// </summary>
		public string Message { get; }

		/// <summary>
		/// The geometry of the segment under verification.
		/// </summary>
		public ArcGIS.Core.Geometry.Geometry Geometry { get; }
	}
}
