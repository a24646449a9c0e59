/*
 * Provides the table of contents for a report view, built on the layout table of contents. It
 * exposes the hosting view as a report view and saves TOC view settings under a report-specific
 * category key. It supplies report-specific drawing-order and type-order views, and hands
 * map-series and any other view type to the base class. Every non-null view it creates loads its
 * children before being returned. A report section can be selected in the TOC by looking up its
 * view model.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.TOC;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Reports;

namespace ArcGIS.Desktop.Internal.Reports.TOC
{
  internal class ReportTOCControlViewModel : ArcGIS.Desktop.Internal.Layouts.TOC.TOCControlViewModel
  {
    #region constructors
    /// <summary>
    /// Chains to the other constructor, so the base class gets a null layout view.
    /// </summary>
    public ReportTOCControlViewModel() : this(null) { }

    public ReportTOCControlViewModel(LayoutViewInternal layoutView) : base(layoutView)
    {

    }
    #endregion

    #region public properties
    public ReportViewInternal ReportView
    {
      // Null when there is no view, or when the view is a layout view but not a
      // ReportViewInternal.
      get { return this.LayoutViewInternal as ReportViewInternal; }
    }
    #endregion

    #region TOC structure
    /// <summary>
    /// Gets the category key for saving toc view settings.
    /// </summary>
    protected override string TOCViewsCategory
    {
      get { return "esri_reports_tocViews"; }
    }

    /// <summary>
    /// Creates the TOC view for the given view type and loads its children.
    /// </summary>
    /// <param name="layoutView">The layout view.</param>
    /// <param name="viewType">The type of TOC view.</param>
    protected override TOCLayoutViewModelBase CreateView(LayoutViewInternal layoutView, LayoutViewType viewType)
    {
      TOCLayoutViewModelBase view = null;

      switch (viewType)
      {
        case LayoutViewType.DrawingOrder:
          // The `as` cast passes null to the report view model when the layout view is not a
          // report view.
          view = new ReportTOCOrderDrawingViewModel(layoutView as ReportViewInternal);
          break;
        case LayoutViewType.TypeOrder:
          view = new ReportTOCOrderTypeViewModel(layoutView as ReportViewInternal);
          break;
        case LayoutViewType.MapSeries:
        default:
          // MapSeries falls through to default, so the base class builds it exactly as for a plain
          // layout.
          view = base.CreateView(layoutView, viewType);
          break;
      }

      // The base class may return null for an unsupported view type, so children are loaded only
      // on a real view.
      if (view != null)
      {
        view.LoadChildren();
      }

      return view;
    }
    #endregion

    #region public methods
    internal void SelectReportSection(ReportSectionElement reportSection)
    {
      // When the section has no TOC view model, the current selection is left unchanged.
      var vm = TOCControlViewModel.FindTOCViewModel(reportSection);
      if (vm != null)
        this.ItemSelection.SelectItem(vm, true);
    }
    #endregion
  }
}
