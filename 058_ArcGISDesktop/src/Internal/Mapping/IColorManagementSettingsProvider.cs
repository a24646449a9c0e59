namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Gives the color management settings (color model and profiles) that a color picker opened from it works in.
  /// </summary>
  public interface IColorManagementSettingsProvider
  {
    ColorManagementSettings GetColorManagementSettings();
  }
}
