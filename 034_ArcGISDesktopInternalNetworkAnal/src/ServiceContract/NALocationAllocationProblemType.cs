namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  /// <summary>
  /// Each value is stored in the ProblemType field of NALocationAllocationProperties.
  /// </summary>
  internal enum NALocationAllocationProblemType
  {
    Undefined = 0, None = Undefined, Unknown = Undefined, MinimizeWeightedImpedance = 1, MaximizeCoverage = 2, MaximizeCoverageMinimizeFacilities = 3, MaximizeAttendance = 4, MaximizeMarketShare = 5, MaximizeTargetMarketShare = 6, MaximizeCapacitatedCoverage = 7
  }
}
