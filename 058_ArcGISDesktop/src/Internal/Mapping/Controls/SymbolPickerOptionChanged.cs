namespace ArcGIS.Desktop.Internal.Mapping.Controls
{
  /// <summary>
  /// Indicates the options in the Symbol Picker control that changed
  /// </summary>
  public enum SymbolPickerOptionChanged
  {
    /// <summary>
    /// Reports which option changed: the view option or the group option.
    /// </summary>
    ViewOption,
    GroupOption
  }
}
