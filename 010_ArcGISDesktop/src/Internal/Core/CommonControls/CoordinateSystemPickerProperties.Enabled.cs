namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  public partial class CoordinateSystemPickerProperties
  {
    private bool _isEnabled = true;
    private bool _isImportEnabled;

    /// <summary>Whether the picker takes a choice at all (a read-only page shows it disabled).</summary>
    public bool IsEnabled
    {
      get => _isEnabled;
      set => SetProperty(ref _isEnabled, value);
    }

    /// <summary>Whether a coordinate system can be imported from a dataset or file.</summary>
    public bool IsImportEnabled
    {
      get => _isImportEnabled;
      set => SetProperty(ref _isImportEnabled, value);
    }
  }
}
