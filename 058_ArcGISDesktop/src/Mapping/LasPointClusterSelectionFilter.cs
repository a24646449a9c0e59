namespace ArcGIS.Desktop.Mapping
{
	/// <summary>
	/// Defines the parameters for selecting points belonging to a spatial cluster.
	/// </summary>
	public class LasPointClusterSelectionFilter : LasPointSelectionFilter
	{
		/// <inheritdoc/>
		public LasPointClusterSelectionFilter() { }

		/// <summary>
		/// Search radius.
		/// Default value is 20 centimeters (or equivalent unit in a projected data space).
		/// </summary>
		public double SearchRadius { get; set; } = 0.2;

		/// <summary>
		/// Limit the number of returned points.
		/// Default value is 1000.
		/// </summary>
		public int MaximumNumberOfPoints { get; set; } = 1000;

		/// <summary>
		/// Validate object.
		/// </summary>
		/// <returns><c>true</c> when all parameters are filled in correctly.</returns>
		internal override bool IsValid()
		{
			// Both values must be strictly positive. For example, a radius of 0 or a point limit
			// of 0 rejects the filter.
			if (SearchRadius <= 0)
				return false;
			if (MaximumNumberOfPoints <= 0)
				return false;
			// The geometry check runs last. It is reached only after the cluster-specific values
			// pass.
			return base.IsValid();
		}
	}
}
