namespace ArcGIS.Desktop.Internal.Mapping.Controls.TimeSlider
{
  /// <summary>
  /// How often the time slider refreshes a layer: the rate in milliseconds, the tick counts
  /// (Environment.TickCount) of the last refresh and of the last extent query, and the layer's
  /// time fields the extent query uses.
  /// </summary>
  internal class LayerRefreshRate
  {
    public int rate;
    public int lastRefresh;
    public int lastExtentRefresh;
    public bool refreshExtent;
    public bool live;
    public int layerID;
    public string layerURI;
    public string startFieldName;
    public string endFieldName;
    public string dimensionName;
  }
}
