using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Telecom
{
	/// <summary>
	/// Represents the result of verifying a circuit.
	/// </summary>
	public sealed class CircuitVerifyResult
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CircuitVerifyResult"/> class.
		/// </summary>
		///
		/// <param name="name">Name of circuit.</param>
		/// <param name="hasError">true if verification has an error.</param>
		/// <param name="message">The message.</param>
		/// <param name="geometry">The geometry of circuit or null if not computed.</param>
		///
		/// <remarks> For more information, see <see cref="CircuitManager"/> and <see cref="ArcGIS.Core.Geometry.Geometry"/>.</remarks>
		/// <exception cref="System.Exception">System.Exception</exception>
		///
		/// <since>1.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal CircuitVerifyResult(string name, bool hasError, string message, ArcGIS.Core.Geometry.Geometry geometry)
		{
			// Message is empty when HasError is false, and Geometry is null unless geometries were
			// synthesized.
			Name = name;
			HasError = hasError;
			Message = message;
			Geometry = geometry;
		}

		/// <summary>
		/// Gets the name of the circuit.
		/// </summary>
		///
		/// <remarks> For more information, see <see cref="CircuitVerifyResult"/>.</remarks>
		/// <exception cref="System.Exception">System.Exception</exception>
		///
		/// <since>1.7</since>
		public string Name { get; }

		/// <summary>
		/// true if verification has an error.
		/// </summary>
		///
		/// <remarks> For more information, see <see cref="CircuitVerifyResult"/>.</remarks>
		/// <exception cref="System.Exception">System.Exception</exception>
		///
		/// <since>1.7</since>
		public bool HasError { get; }

		/// <summary>
		/// Gets the message.
		/// </summary>
		///
		/// <remarks> For more information, see <see cref="CircuitVerifyResult"/>.</remarks>
		/// <exception cref="System.Exception">System.Exception</exception>
		///
		/// <since>1.7</since>
		public string Message { get; }

		/// <summary>
		/// Gets the geometry of circuit or null if not computed.
		/// </summary>
		///
		/// <remarks> For more information, see <see cref="ArcGIS.Core.Geometry.Geometry"/>.</remarks>
		/// <exception cref="System.Exception">System.Exception</exception>
		///
		/// <since>1.7</since>
		public ArcGIS.Core.Geometry.Geometry Geometry { get; }
	}
}
