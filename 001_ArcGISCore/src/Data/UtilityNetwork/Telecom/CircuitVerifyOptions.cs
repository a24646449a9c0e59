using ArcGIS.Core.Geometry;
using ServiceSynchronizationType = ArcGIS.Core.Data.ServiceSynchronizationType;

namespace ArcGIS.Core.Data.UtilityNetwork.Telecom
{
	/// <summary>
	/// Represents the options for verifying circuits.
	/// </summary>
	public sealed class CircuitVerifyOptions
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CircuitVerifyOptions"/> class.
		/// </summary>
		///
		/// <remarks>
		/// Creates a new instance of <see cref="CircuitVerifyOptions"/> class with default settings.
		/// </remarks>
		///
		/// <since>1.7</since>
		public CircuitVerifyOptions()
		{
			// Verification is synchronous by default, not forced, and without geometries;
			// SpatialReference stays null.
			ServiceSynchronizationType = ServiceSynchronizationType.Synchronous;
			ForceVerify = false;
			SynthesizeGeometries = false;
		}

		/// <summary>
		/// Specifies whether the verify runs synchronously or asynchronously.
		/// </summary>
		///
		/// <remarks> For more information, see <see cref="CircuitVerifyOptions"/>.</remarks>
		/// <exception cref="System.Exception">System.Exception</exception>
		///
		/// <since>1.7</since>
		public ServiceSynchronizationType ServiceSynchronizationType { get; set; }

		/// <summary>
		/// Determine if circuit should always be verified even if verification is not required.
		/// </summary>
		///
		/// <remarks> For more information, see <see cref="CircuitVerifyOptions"/>.</remarks>
		/// <exception cref="System.Exception">System.Exception</exception>
		///
		/// <since>1.7</since>
		public bool ForceVerify { get; set; }

		/// <summary>
		/// Determine if synthesize geometries for the circuits should be returned or circuit attributes.
		/// </summary>
		///
		/// <remarks> For more information, see <see cref="CircuitVerifyOptions"/>.</remarks>
		/// <exception cref="System.Exception">System.Exception</exception>
		///
		/// <since>1.7</since>
		public bool SynthesizeGeometries { get; set; }

		/// <summary>
		/// Spatial reference for the returned geometries.
		/// </summary>
		///
		/// <remarks> For more information, see <see cref="CircuitVerifyOptions"/>.</remarks>
		/// <exception cref="System.Exception">System.Exception</exception>
		///
		/// <since>1.7</since>
		public SpatialReference SpatialReference { get; set; }
	}
}
