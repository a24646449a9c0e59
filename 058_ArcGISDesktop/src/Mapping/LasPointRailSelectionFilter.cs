using ArcGIS.Desktop.Internal.Mapping.Ribbon;

namespace ArcGIS.Desktop.Mapping
{
	/// <summary>
	/// Defines the parameter for selecting points belonging to rails.
	/// </summary>
	public class LasPointRailSelectionFilter : LasPointSelectionFilter
	{
		/// <inheritdoc/>
		public LasPointRailSelectionFilter() { }

		/// <summary>
		/// Search radius to start checking the rail points.
		/// See <see cref="LasSelectionConsts.Rail_SearchRadius_Default"/>.
		/// </summary>
		public double SearchRadius { get; set; } = LasSelectionConsts.Rail_SearchRadius_Default;

		/// <summary>
		/// Maximum distance between the rail's surface and the support surface.
		/// See <see cref="LasSelectionConsts.Rail_RailThickness_Default"/>.
		/// </summary>
		public double RailThickness { get; set; } = LasSelectionConsts.Rail_RailThickness_Default;

		/// <summary>
		/// Maximum length to advance along the rail in one direction.
		/// See <see cref="LasSelectionConsts.Rail_RailMovingLength_Default"/>.
		/// </summary>
		public double RailMovingLength { get; set; } = LasSelectionConsts.Rail_RailMovingLength_Default;

		/// <summary>
		/// The height to consider an additional 'step' when moving along the rail.
		/// See <see cref="LasSelectionConsts.Rail_VerticalTolerance_Default"/>.
		/// </summary>
		public double VerticalTolerance { get; set; } = LasSelectionConsts.Rail_VerticalTolerance_Default;

		/// <summary>
		/// Maximum vertical distance between points.
		/// Points that are too high or too low for their position typically influence the rail detection negatively.
		/// <seealso cref="LasSelectionConsts.Rail_VerticalThreshold_Default"/>.
		/// </summary>
		public double VerticalThreshold { get; set; } = LasSelectionConsts.Rail_VerticalThreshold_Default;

		/// <summary>
		/// Shortest railroad circumference.
		/// See <see cref="LasSelectionConsts.Rail_MaximumLength_Default"/>.
		/// </summary>
		public double MaximumLength { get; set; } = LasSelectionConsts.Rail_MaximumLength_Default;

		/// <summary>
		/// The number of outlier points to exceed the <see cref="VerticalThreshold"/> before the search is stopped.
		/// See <see cref="LasSelectionConsts.Rail_MaximumOutliers_Default"/>.
		/// </summary>
		public int MaximumOutliers { get; set; } = (int)LasSelectionConsts.Rail_MaximumOutliers_Default;
	

		/// <summary>
		/// Starting vertical distance of a point to its neighbor.
		/// </summary>
		internal double InitialVerticalThreshold
		{
			// These two values always come from the constants. They have no setter, so callers
			// cannot change them, and IsValid does not check them.
			get => LasSelectionConsts.Rail_InitialVerticalThreshold_Default;
		}

		/// <summary>
		/// Minimum vertical clearance. See <see cref="LasSelectionConsts.Rail_MinimumVerticalClearance_Default"/>
		/// </summary>
		internal double MinimumVerticalClearance
		{
			get => LasSelectionConsts.Rail_MinimumVerticalClearance_Default;
		}

		/// <summary>
		/// Validate object.
		/// </summary>
		/// <returns><c>true</c> when all parameters are filled in correctly.</returns>
		internal override bool IsValid()
		{
			// NaN is tested explicitly because NaN <= 0 is false and would otherwise pass. Each of
			// the six distances below must be strictly positive. For example, a RailThickness of 0
			// rejects the filter.
			if (double.IsNaN(SearchRadius) || SearchRadius <= 0)
				return false;
			if (double.IsNaN(RailThickness) || RailThickness <= 0)
				return false;
			if (double.IsNaN(RailMovingLength) || RailMovingLength <= 0)
				return false;
			if (double.IsNaN(VerticalTolerance) || VerticalTolerance <= 0)
				return false;
			if (double.IsNaN(VerticalThreshold) || VerticalThreshold <= 0)
				return false;
			if (double.IsNaN(MaximumLength) || MaximumLength <= 0)
				return false;

			// The FilterGeometry check from the base class runs only after all rail values pass.
			return base.IsValid();
		}
	}
}
