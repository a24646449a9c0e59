using ArcGIS.Desktop.BusinessAnalyst.ReportPlayer.Views;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.BusinessAnalyst.Controls.ReportPlayer
{
  /// <summary>
  /// The report player dock pane: its view bound to its view model.
  /// </summary>
  internal class ReportPlayerDockPane : BADockPaneBase<ReportPlayerDockPaneView, ReportPlayerDockPaneViewModel>
  {
    public const string DockPaneId = "esri_businessAnalyst_reportPlayer_ReportPlayerDockPane";

    private ReportPlayerDockPaneView _view;

    /// <summary>
    /// The pane once the framework has made it; null before, so that asking does not make it.
    /// </summary>
    public static ReportPlayerDockPane Instance =>
      FrameworkApplication.DockPaneManager.IsDockPaneCreated(DockPaneId) ? FrameworkApplication.DockPaneManager.Find(DockPaneId) as ReportPlayerDockPane : null;

    public override ReportPlayerDockPaneView View => _view ?? (_view = new ReportPlayerDockPaneView());

    public override ReportPlayerDockPaneViewModel ViewModel { get; } = new ReportPlayerDockPaneViewModel();
  }
}
