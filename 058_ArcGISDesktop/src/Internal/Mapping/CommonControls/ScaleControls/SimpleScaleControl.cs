namespace ArcGIS.Desktop.Internal.Mapping.CommonControls.ScaleControls
{
  /// <summary>
  /// A scale box of a page (the annotation wizard's reference scale): the editable list of common scales of
  /// <see cref="ScaleControl"/>, without a view to follow.
  /// </summary>
  public class SimpleScaleControl : ScaleControl
  {
  }
}
