using ArcGIS.Desktop.Internal.Mapping.Ribbon;

namespace ArcGIS.Desktop.Mapping
{
	/// <summary>
	/// Defines the search constraints to find points belonging to a pipeline.
	/// </summary>
	public class LasPointPipelineSelectionFilter : LasPointSelectionFilter
	{
		/// <inheritdoc/>
		public LasPointPipelineSelectionFilter() { }

		/// <summary>
		/// Radius to search for neighboring points around the clicked location.
		/// See <see cref="LasSelectionConsts.Pipeline_Tolerance_Default"/>.
		/// </summary>
		public double Tolerance { get; set; } = LasSelectionConsts.Pipeline_Tolerance_Default;

		/// <summary>
		/// The distance between points that are considered not part of the pipeline.
		/// See <see cref="LasSelectionConsts.Pipeline_MaximumGap_Default"/>.
		/// </summary>
		public double MaximumGap { get; set; } = LasSelectionConsts.Pipeline_MaximumGap_Default;

		/// <summary>
		/// The minimum length of the pipeline that is visible in the neighbor points.
		/// See <see cref="LasSelectionConsts.Pipeline_MinimumLength_Default"/>.
		/// </summary>
		public double MinimumLength { get; set; } = LasSelectionConsts.Pipeline_MinimumLength_Default;

		/// <summary>
		/// The maximum allowed angle at which the pipeline can change its course.
		/// See <see cref="LasSelectionConsts.Pipeline_MaximumDeviationAngle_Default"/>.
		/// </summary>
		public double MaximumDeviationAngle { get; set; } = LasSelectionConsts.Pipeline_MaximumDeviationAngle_Default;

		/// <summary>
		/// Stitch together system-introduced discontinuities in short pipelines.
		/// </summary>
		/// <remarks><see cref="LasSelectionConsts.Pipeline_ApplyWindCorrection_Default"/></remarks>
		public bool ApplyWindCorrection { get; set; } = LasSelectionConsts.Pipeline_ApplyWindCorrection_Default;

		/// <summary>
		/// Validate object.
		/// </summary>
		/// <returns><c>true</c> when all parameters are filled in correctly.</returns>
		internal override bool IsValid()
		{
			// NaN is tested explicitly because NaN <= 0 is false and would otherwise pass. The
			// three distances must be strictly positive.
			if (double.IsNaN(Tolerance) || Tolerance <= 0)
				return false;
			if (double.IsNaN(MaximumGap) || MaximumGap <= 0)
				return false;
			if (double.IsNaN(MinimumLength) || MinimumLength <= 0)
				return false;
			// The angle must lie strictly between 0 and 90. For example, 45 is accepted, while 0
			// and 90 are both rejected.
			if (double.IsNaN(MaximumDeviationAngle) || MaximumDeviationAngle <= 0 || MaximumDeviationAngle >= 90)
				return false;
			// The FilterGeometry check from the base class runs after the pipeline values pass.
			return base.IsValid();
		}
	}
}
