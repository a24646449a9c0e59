namespace ArcGIS.Desktop.Charts
{
  /// <summary>
  /// A dock pane that hosts a chart.
  /// </summary>
  public interface IChartPane
  {
    /// <summary>
    /// Name the pane's chart is known by internally, as opposed to its display title.
    /// </summary>
    string InternalChartName { get; }
  }
}
