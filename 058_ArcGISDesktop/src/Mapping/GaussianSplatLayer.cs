namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Represntation of a Gaussian Splat Layer.
  /// </summary>
  public sealed class GaussianSplatLayer : Layer
  {
    internal bool InvalidRenderingMode { get; set; }
    /// <summary>
    /// Defaults to true, so a new layer draws until this is cleared.
    /// </summary>
    internal bool CanDraw { get; set; } = true;
  }
}
