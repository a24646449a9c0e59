using ArcGIS.Desktop.Internal.Mapping.Ribbon;

namespace ArcGIS.Desktop.Mapping
{
	/// <summary>
	/// Defines the search constraints for selecting points belonging to a plane feature (roof).
	/// </summary>
	public class LasPointPlaneSelectionFilter : LasPointSelectionFilter
	{
		/// <inheritdoc/>
		public LasPointPlaneSelectionFilter() { }

		/// <summary>
		/// Maximum distance from a point to its neighbors.
		/// See <see cref="LasSelectionConsts.Plane_ClusteringDistance_Default"/>.
		/// </summary>
		public double ClusteringDistance { get; set; } = LasSelectionConsts.Plane_ClusteringDistance_Default;

		/// <summary>
		/// The tolerance for points to be considered as being on the same plane.
		/// See <see cref="LasSelectionConsts.Plane_PlaneTolerance_Default"/>.
		/// </summary>
		public double PlaneTolerance { get; set; } = LasSelectionConsts.Plane_PlaneTolerance_Default;

		/// <summary>
		/// Maximum distance on either side of the seed plane to search for neighboring points.
		/// </summary>
		/// <remarks>See <see cref="LasSelectionConsts.Plane_MaximumDistance_Default"/></remarks>
		public double MaximumDistance { get; set; } = LasSelectionConsts.Plane_MaximumDistance_Default;

		/// <summary>
		/// Validate object.
		/// </summary>
		/// <returns><c>true</c> when all parameters are filled in correctly.</returns>
		internal override bool IsValid()
		{
			// NaN is tested explicitly because NaN <= 0 is false and would otherwise pass. Each of
			// the three distances must be strictly positive.
			if (double.IsNaN(ClusteringDistance) || ClusteringDistance <= 0)
				return false;
			if (double.IsNaN(PlaneTolerance) || PlaneTolerance <= 0)
				return false;
			if (double.IsNaN(MaximumDistance) || MaximumDistance <= 0)
				return false;
			// The FilterGeometry check from the base class runs after the plane values pass.
			return base.IsValid();
		}
	}
}
