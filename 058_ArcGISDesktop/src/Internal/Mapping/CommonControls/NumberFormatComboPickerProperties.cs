namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
  /// <summary>
  /// A number format picker shown as a combo box: what the picker offers and picked, and whether it shows the
  /// sample value beside the format and makes the sample itself from the format's kind.
  /// </summary>
  public class NumberFormatComboPickerProperties : NumberFormatPickerProperties
  {
    private bool _showSample;
    private bool _autoGenerateSample;

    public NumberFormatComboPickerProperties(bool isForDate)
      : base(isForDate)
    {
    }

    public bool ShowSample
    {
      get => _showSample;
      set => SetProperty(ref _showSample, value);
    }

    public bool AutoGenerateSample
    {
      get => _autoGenerateSample;
      set => SetProperty(ref _autoGenerateSample, value);
    }
  }
}
