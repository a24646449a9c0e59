namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
  /// <summary>
  /// Ordered by severity, so a lower value is more severe. default(S58Category) is Critical, so an
  /// unset value reads as the most severe. Public, so member renames change the public surface.
  /// </summary>
  public enum S58Category
  {
    /// <summary>
    /// Critical: If this error type is flagged, it is a S-57 database violation that causes the inability of the navigation software to properly interpret the
    /// chart database. All conditions to be flagged as Critical are extracted from Annex A and B, had significant impact on providing a successfully navigable chart.
    /// enc, bienc and ienc test type
    /// </summary>
    Critical = 0,
    /// <summary>
    /// Error: If this condition is flagged, the individual checks are with regard to encoding errors, the chart may be navigable yet the chart is incorrectly
    /// encoded and affects the display, download, processing ot other functions.
    ///  enc, bienc and ienc test type
    /// </summary>
    Error = 1,
    /// <summary>
    /// The condition is flagged for review, should not affect navigability or the test result.
    /// enc, bienc and ienc test type
    /// </summary>
    Warning = 2
  }
}
