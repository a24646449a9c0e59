namespace ArcGIS.Desktop.Internal.Mapping
{
  public partial class MapViewInternal
  {
    /// <summary>Refreshes the readouts after the view or its interaction changed (a layout's map frame): the zoom readout
    /// anew and the coordinate readout re-read by what shows it.</summary>
    public void UpdateReadoutVisibility()
    {
      UpdateZoomReadout();
      NotifyPropertyChanged(nameof(CoordinateReadout));
    }
  }
}
