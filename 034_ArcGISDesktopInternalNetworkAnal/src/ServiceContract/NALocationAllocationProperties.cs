namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Sequential layout; field order must match the native side.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [ComVisible(true)]
  [StructLayout(LayoutKind.Sequential)]
  internal struct NALocationAllocationProperties
  {
    public double CostCutoff;

    public int FacilityCountCutoff;

    public NALocationAllocationProblemType ProblemType;

    public NACompositeFunctionType CostTransformationFunctionType;

    public double CostTransformationFunctionTransformationFactor;

    public double TargetMarketSharePercentage;

    public double Capacity;
  }
}
