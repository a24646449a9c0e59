namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  /// <summary>
  /// Default search constraints of the LAS point selection tools and filters (plane, rail and
  /// pipeline). Distances are in meters, the pipeline's also in feet for views whose elevation
  /// unit is feet; angles are in degrees.
  /// </summary>
  internal static class LasSelectionConsts
  {
    /// <summary>The projection engine code of the international foot.</summary>
    internal const int LINEARUNIT_FT_PECODE = 9002;

    // Plane (roof) selection.
    internal const double Plane_ClusteringDistance_Default = 0.5;
    internal const double Plane_PlaneTolerance_Default = 0.15;
    internal const double Plane_MaximumDistance_Default = 50.0;

    // Rail selection.
    internal const double Rail_SearchRadius_Default = 0.2;
    internal const double Rail_RailThickness_Default = 0.05;
    internal const double Rail_RailMovingLength_Default = 1.0;
    internal const double Rail_VerticalTolerance_Default = 0.02;
    internal const double Rail_VerticalThreshold_Default = 0.1;
    internal const double Rail_MaximumLength_Default = 500.0;
    internal const uint Rail_MaximumOutliers_Default = 10;
    internal const double Rail_InitialVerticalThreshold_Default = 0.3;
    internal const double Rail_MinimumVerticalClearance_Default = 0.1;

    // Pipeline (catenary curve) selection.
    internal const double Pipeline_Tolerance_Default = 0.3;
    internal const double Pipeline_MaximumGap_Default = 5.0;
    internal const double Pipeline_MinimumLength_Default = 3.0;
    internal const double Pipeline_Tolerance_DefaultFt = 1.0;
    internal const double Pipeline_MaximumGap_DefaultFt = 16.0;
    internal const double Pipeline_MinimumLength_DefaultFt = 10.0;
    internal const double Pipeline_MaximumDeviationAngle_Default = 30.0;
    internal const bool Pipeline_ApplyWindCorrection_Default = false;
  }
}
