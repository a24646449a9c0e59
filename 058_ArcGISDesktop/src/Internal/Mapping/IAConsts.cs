/*
 * Compile-time defaults for the interactive analysis tools: edit overlay switches, line-of-sight
 * line width and flags, and the profile chart's statistics.
 */
namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The settings the interactive analysis tools start with.
  /// </summary>
  internal static class IAConsts
  {
    /// <summary>
    /// These two lack the Default prefix that the line-of-sight overlay flag below carries.
    /// </summary>
    internal const bool ShowViewshedEditOverlay = true;
    internal const bool ShowThreatDomeEditOverlay = true;

    internal const double DefaultLineOfSightLineWidth = 2d;
    internal const bool DefaultLineOfSightExtendLines = false;
    internal const bool DefaultLineOfSightShowEditOverlay = true;
    internal const bool DefaultLineOfSightShowIntersectionDistance = false;

    /// <summary>
    /// All six profile chart statistics start shown.
    /// </summary>
    internal const bool DefaultProfileChartShowMaxElevation = true;
    internal const bool DefaultProfileChartShowMinElevation = true;
    internal const bool DefaultProfileChartShowAverageElevation = true;
    internal const bool DefaultProfileChartShowElevationChange = true;
    internal const bool DefaultProfileChartShowMaxSlope = true;
    internal const bool DefaultProfileChartShowAverageSlope = true;
  }
}
