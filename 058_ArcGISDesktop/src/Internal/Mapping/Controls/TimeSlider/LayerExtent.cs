namespace ArcGIS.Desktop.Internal.Mapping.Controls.TimeSlider
{
  /// <summary>
  /// The time extent the time slider service reports for a layer, as OLE automation dates (either
  /// end may be NaN); whether it is the layer's visibility extent and whether the layer has live data.
  /// </summary>
  internal class LayerExtent
  {
    public double start;
    public double end;
    public bool visibility;
    public bool live;
  }
}
