namespace ArcGIS.Desktop.Framework
{
  /// <summary>The application's properties that the parts read (FrameworkApplication.ApplicationProperties).</summary>
  public sealed class ApplicationProperties
  {
  }
}
