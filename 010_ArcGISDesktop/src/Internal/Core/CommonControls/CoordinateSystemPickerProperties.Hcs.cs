namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  public partial class CoordinateSystemPickerProperties
  {
    /// <summary>
    /// Whether the picker lists horizontal coordinate systems, geographic and projected; off, it lists vertical ones only
    /// (a parameter that takes a vertical coordinate system alone).
    /// </summary>
    public bool ShowHcs
    {
      get => ShowGcs || ShowPcs;
      set
      {
        ShowGcs = value;
        ShowPcs = value;
      }
    }

    /// <summary>Whether every horizontal coordinate system is listed, whatever the map's viewing mode (as ShowAllVCSForGlobalScene for the vertical ones).</summary>
    public bool ShowAllHorizontalCSForGlobalScene { get; set; }
  }
}
