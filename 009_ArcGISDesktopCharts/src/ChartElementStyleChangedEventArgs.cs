/*
 * Describes a style change on a chart element, filling in the target chart from ChartUtils when
 * the caller gives none.
 */
namespace ArcGIS.Desktop.Charts
{
  internal class ChartElementStyleChangedEventArgs : System.EventArgs
  {
    private FormatElement _formatElement;
    private FormatStyleType _formatStyle;
    private bool _paletteChanged;
    private Chart _targetChart;

    /// <summary>
    /// Copies the current format element and active chart only when both are non-null; otherwise
    /// both stay null, and FormatStyle and PaletteChanged keep their default values.
    /// </summary>
    public ChartElementStyleChangedEventArgs()
    {
      if (ChartUtils.GetActiveChart() != null  &&
        ChartUtils.CurrentFormatElement != null)
      {
        _formatElement = ChartUtils.CurrentFormatElement;
        _targetChart = ChartUtils.GetActiveChart();
      }
    }

    public ChartElementStyleChangedEventArgs(FormatElement formatElement,
      FormatStyleType formatStyle, Chart targetChart = null, bool paletteChanged = false)
    {
      _formatElement = formatElement;
      _formatStyle = formatStyle;
      // A null targetChart is replaced by whatever ChartUtils.GetActiveChart() returns at
      // construction time.
      _targetChart = targetChart == null ? ChartUtils.GetActiveChart() : targetChart;
      _paletteChanged = paletteChanged;
    }
    public FormatElement FormatElement => _formatElement;

    public FormatStyleType FormatStyle => _formatStyle;

    public bool PaletteChanged => _paletteChanged;

    public Chart TargetChart => _targetChart;
  }
}
