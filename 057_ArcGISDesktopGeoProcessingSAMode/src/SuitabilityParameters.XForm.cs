namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  internal partial class SuitabilityParameters
  {
    /// <summary>
    /// The continuous transformation curves, by the id that TransformUtil.GetTransformCurve takes
    /// (0..12, in the order it tests them) and that a model file stores.
    /// </summary>
    public enum XForm
    {
      Small,
      Large,
      MSSmall,
      MSLarge,
      Gaussian,
      Near,
      Linear,
      Symmetric_Linear,
      Exponential,
      Logarithm,
      Power,
      Logistic_Growth,
      Logistic_Decay,
      Binary = 4700
    }
  }
}
