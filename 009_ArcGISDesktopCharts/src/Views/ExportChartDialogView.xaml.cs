namespace ArcGIS.Desktop.Charts.Views
{
  /// <summary>
  /// The export browse dialog's panel of the chart's width and height (its view model,
  /// ExportChartDialogViewModel, is its data context).
  /// </summary>
  internal partial class ExportChartDialogView : System.Windows.Controls.UserControl
  {
    public ExportChartDialogView()
    {
      InitializeComponent();
    }
  }
}
