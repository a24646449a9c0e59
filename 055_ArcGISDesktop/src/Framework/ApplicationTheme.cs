namespace ArcGIS.Desktop.Framework
{
  /// <summary>The application's color theme.</summary>
  public enum ApplicationTheme
  {
    Default,
    Dark,
    HighContrast,
    Light,
  }
}
