using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.Data.Topology
{
	/// <summary>
	/// What <see cref="Topology.Validate(ValidationDescription)"/> validates: the area, and whether a
	/// service validates it while the caller waits.
	/// </summary>
	public sealed class ValidationDescription
	{
		/// <summary>Creates the description of the validation of an area.</summary>
		/// <param name="extent">The area to validate.</param>
		public ValidationDescription(Geometry.Geometry extent)
		{
			Extent = extent;
		}

		/// <summary>Gets or sets the area to validate.</summary>
		public Geometry.Geometry Extent { get; set; }

		/// <summary>Gets or sets whether a service validates synchronously or asynchronously.</summary>
		public ServiceSynchronizationType ServiceSynchronizationType { get; set; } = ServiceSynchronizationType.Synchronous;
	}
}
