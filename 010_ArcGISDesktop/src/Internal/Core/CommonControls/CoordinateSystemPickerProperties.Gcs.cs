namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  public partial class CoordinateSystemPickerProperties
  {
    private bool _showGcs = true;
    private string _showGcsErrorMsg;

    /// <summary>Whether the picker lists geographic coordinate systems (a measured grid takes projected ones only).</summary>
    public bool ShowGcs
    {
      get => _showGcs;
      set => SetProperty(ref _showGcs, value);
    }

    /// <summary>The message that tells why geographic coordinate systems are not offered (when ShowGcs is off).</summary>
    public string ShowGcsErrorMsg
    {
      get => _showGcsErrorMsg;
      set => SetProperty(ref _showGcsErrorMsg, value);
    }
  }
}
