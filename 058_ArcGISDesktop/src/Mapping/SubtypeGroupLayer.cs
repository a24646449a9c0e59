namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A layer that draws one feature class as a group of sublayers, one a subtype.</summary>
  public sealed partial class SubtypeGroupLayer : CompositeLayer
  {
    internal SubtypeGroupLayer() { }
  }
}
