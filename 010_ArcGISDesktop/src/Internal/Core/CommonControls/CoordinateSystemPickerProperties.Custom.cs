namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  public partial class CoordinateSystemPickerProperties
  {
    /// <summary>True when the system picked is a custom one, to be rebuilt from its WKT rather than a factory code.</summary>
    public bool UseCustomSR { get; set; }
  }
}
