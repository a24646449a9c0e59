namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The application's measuring settings, shared by the measure tools of every view.
  /// </summary>
  internal sealed class MeasurementEnvironment
  {
    private static readonly MeasurementEnvironment _environment = new MeasurementEnvironment();

    private MeasurementEnvironment() { }

    /// <summary>The one environment of the application.</summary>
    public static MeasurementEnvironment GetEnvironment => _environment;

    /// <summary>
    /// Whether a measure tool measures in the views of every map pane at once (the active view of
    /// each pane measures, the others are cleaned up when the tool ends); on by default.
    /// </summary>
    public bool IsSyncEnabled { get; set; } = true;
  }
}
