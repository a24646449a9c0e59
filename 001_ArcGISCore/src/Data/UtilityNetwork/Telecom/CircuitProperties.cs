using System;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Telecom
{
	/// <summary>
	/// Circuit properties.
	/// </summary>
	public class CircuitProperties
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CircuitProperties" /> class.
		/// </summary>
		///
		/// <param name="shareCircuitLocations">true if sharing circuit locations across multiple source features.</param>
		/// <param name="importCircuitAsClean">true if importing circuit as clean.</param>
		/// <param name="numPaths">The number paths.</param>
		/// <param name="maxHops">The maximum hops.</param>
		///
		/// <remarks> For more information, see <see cref="CircuitManager"/>.</remarks>
		/// <exception cref="Exception">Exception</exception>
		///
		/// <since>1.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal CircuitProperties(bool shareCircuitLocations, bool importCircuitAsClean, int numPaths, int maxHops)
		{
			// The values come from the native side and cannot change after construction.
			ShareCircuitLocations = shareCircuitLocations;
			ImportCircuitAsClean = importCircuitAsClean;
			NumPaths = numPaths;
			MaxHops = maxHops;
		}

		/// <summary>
		/// True if sharing circuit locations across multiple source features.
		/// </summary>
		///
		/// <remarks> For more information, see <see cref="CircuitManager"/>.</remarks>
		/// <exception cref="Exception">Exception</exception>
		///
		/// <since>1.7</since>
		public bool ShareCircuitLocations { get; }

		/// <summary>
		/// True if importing circuit as clean.
		/// </summary>
		///
		/// <remarks> For more information, see <see cref="CircuitManager"/>.</remarks>
		/// <exception cref="Exception">Exception</exception>
		///
		/// <since>1.7</since>
		public bool ImportCircuitAsClean { get; }

		/// <summary>
		/// The number paths.
		/// </summary>
		///
		/// <remarks> For more information, see <see cref="CircuitManager"/>.</remarks>
		/// <exception cref="Exception">Exception</exception>
		///
		/// <since>1.7</since>
		public int NumPaths { get; }

		/// <summary>
		/// The maximum hops.
		/// </summary>
		///
		/// <remarks> For more information, see <see cref="CircuitManager"/>.</remarks>
		/// <exception cref="Exception">Exception</exception>
		///
		/// <since>1.7</since>
		public int MaxHops { get; }
	}
}
