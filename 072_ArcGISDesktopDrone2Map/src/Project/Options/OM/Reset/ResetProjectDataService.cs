namespace ArcGIS.Desktop.Drone2Map.Project.Options.OM.Reset
{
  /// <summary>
  /// Resets a project's data; while it works, the project's options dialog can't be closed or saved.
  /// </summary>
  internal class ResetProjectDataService
  {
    public static ResetProjectDataService Instance { get; } = new ResetProjectDataService();

    private ResetProjectDataService()
    {
    }

    /// <summary>
    /// Whether a reset is running.
    /// </summary>
    public bool IsWorking { get; private set; }
  }
}
