using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Presentations;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Presentations;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes
{
  internal partial class ExportDockPaneVM
  {
    public RunModeControlViewModel RunModeVM { get; private set; }

    public RelayCommand MoveToTopCmd { get; private set; }
    public RelayCommand MoveUpCmd { get; private set; }
    public RelayCommand MoveDownCmd { get; private set; }
    public RelayCommand MoveToBottomCmd { get; private set; }

    /// <summary>Where the picked run mode runs the export (see <see cref="ExportRunMode"/>).</summary>
    internal int SelectedRunMode => RunModeVM?.SelectedIndex ?? ExportRunMode.Background;

    private string GetToolTipText(int mode) => mode >= 0 && mode < ExportRunModes.Count ? ExportRunModes[mode].mode_desc : "";

    private void RunModeControlVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(RunModeControlViewModel.selected_mode))
        RunModeVM.ToolTip_RunMode = GetToolTipText(RunModeVM.SelectedIndex);
    }

    /// <summary>
    /// Shows the pane for the source of the kind given (a map view, layout, report or presentation, found as the
    /// active one) and, where no file was named yet, names the file after it in the project's home folder.
    /// </summary>
    internal Task ShowPane(string uri, string name, ExportPane pane, bool activate = true)
    {
      _activeExportPane = pane;
      _mapView = pane == ExportPane.Map ? LayoutsModule.MappingInternal?.ActiveMapView : null;
      _map = _mapView?.Map;
      _layout = pane == ExportPane.Layout || pane == ExportPane.Report ? LayoutsModule.ActiveLayoutView?.Layout : null;
      _report = pane == ExportPane.Report ? (FrameworkApplication.Panes.ActivePane as ArcGIS.Desktop.Reports.IReportPane)?.ReportView?.Report : null;
      _presentation = pane == ExportPane.Presentation ? PresentationsModule.ActiveVM?.Presentation : null;
      _mapSeries = _layout?.MapSeries;
      _hasSeries = _mapSeries != null;
      if (string.IsNullOrEmpty(ExportLocation) && !string.IsNullOrEmpty(name))
      {
        var item = GetSelectedTypeItem(pane);
        var folder = Project.Current?.HomeFolderPath ?? "";
        ExportLocation = Path.Combine(folder, name + (item != null ? "." + item.Extension.ToLowerInvariant() : ""));
      }
      InitializeTypeItem(GetSelectedTypeItem(pane));
      InitializeReadingOrderList();
      _shown = true;
      if (activate)
        Activate();
      return Task.CompletedTask;
    }

    /// <summary>Shows the settings of the format (the saved ones when initializing) on the pane and its plug-in.</summary>
    internal void Refresh(bool initialize, ExportFormat exportSettings, bool notify)
    {
      if (exportSettings != null)
      {
        if (!string.IsNullOrEmpty(exportSettings.OutputFileName))
          ExportLocation = exportSettings.OutputFileName;
        ClipToGraphicExtent = exportSettings.DoClipToGraphicExtent;
        ShowSelectionSymbology = exportSettings.DoShowSelectionSymbology;
      }
      PlugInVM?.Refresh(ActiveExportPane, initialize, exportSettings);
      if (notify)
        NotifyPropertyChanged(() => PlugInVM);
    }

    /// <summary>The map series options of a preset: the pages, the file option and the index features' selection.</summary>
    internal void RefreshMapSeriesOptions(bool initialize, MapSeriesExportOptions options)
    {
      if (options == null)
        return;
      _mapseriesOption = options.ExportPages;
      _mapseriesPageRange = options.CustomPages;
      _showSelSymbologyIndexFeatures = options.ShowSelectedSymbology;
      _selectedExportFileOption = options.ExportFileOptions;
      NotifyPropertyChanged(() => SelectedExportFileOption);
    }

    /// <summary>The tabs of the selected format: its properties, a PDF's security and accessibility, a series' pages.</summary>
    private void ResetPanelHeader()
    {
      var type = GetSelectedTypeItem(ActiveExportPane)?.ExportType;
      _panelHeader.Clear();
      _panelHeader.Add(_propertyTab ??= CreateExportPanelHeader(Resources.Properties, "Properties", ExportPaneTabType.Properties));
      if (type == ExportType.PDF)
      {
        _panelHeader.Add(_securityTab ??= CreateExportPanelHeader(Resources.ExportPaneSecurityTab, "Security", ExportPaneTabType.PDFSecurity));
        _panelHeader.Add(_accessibilityTab ??= CreateExportPanelHeader(Resources.ExportPaneAccessibilityTab, "Accessibility", ExportPaneTabType.PDFAccessibility));
      }
      if (ActiveExportPane == ExportPane.Layout && _hasSeries)
        _panelHeader.Add(_mapSeriesTab ??= CreateExportPanelHeader(Resources.MapSeries, "MapSeries", ExportPaneTabType.MapSeries));
      else if (ActiveExportPane == ExportPane.Report || ActiveExportPane == ExportPane.Presentation)
        _panelHeader.Add(_pageSettingsTab ??= CreateExportPanelHeader(Resources.ExportPanePageSettingsTab, "PageSettings", ExportPaneTabType.PageSettings));
      if (!_panelHeader.Contains(_selectedTab))
        _selectedTab = _panelHeader.FirstOrDefault();
    }

    #region Reading order

    /// <summary>The exported layout's elements in its drawing order, as the PDF's reading order starts.</summary>
    private void InitializeReadingOrderList()
    {
      foreach (var item in Items.OfType<ReadingOrderItem>())
        item.Disconnect();
      Items.Clear();
      if (_layout == null)
        return;
      foreach (var element in _layout.GetElements())
        Items.Add(new ReadingOrderItem(element));
    }

    /// <summary>Whether the reading order is still the layout's drawing order.</summary>
    private bool ItemsMatchLayoutDrawingOrder() =>
      _layout == null || Items.OfType<ReadingOrderItem>().Select(i => i.Name).SequenceEqual(_layout.GetElements().Select(e => e.Name));

    private int SelectedIndex => SelectedItems?.Count == 1 ? Items.IndexOf(SelectedItems[0]) : -1;

    private bool CanMoveToTop() => SelectedIndex > 0;
    private bool CanMoveUp() => SelectedIndex > 0;
    private bool CanMoveDown() => SelectedIndex >= 0 && SelectedIndex < Items.Count - 1;
    private bool CanMoveToBottom() => CanMoveDown();

    private void MoveSelected(int to)
    {
      int from = SelectedIndex;
      if (from < 0 || to < 0 || to >= Items.Count || to == from)
        return;
      var item = Items[from];
      Items.Move(from, to);
      SelectedItems.Clear();
      SelectedItems.Add(item);
    }

    private void OnMoveToTop() => MoveSelected(0);
    private void OnMoveUp() => MoveSelected(SelectedIndex - 1);
    private void OnMoveDown() => MoveSelected(SelectedIndex + 1);
    private void OnMoveToBottom() => MoveSelected(Items.Count - 1);

    #endregion

    #region Events

    /// <summary>While the pane shows, it follows the active view (a layout, report, presentation or map).</summary>
    private void FollowActivePane()
    {
      if (!_shown || _projectClosing)
        return;
      var layout = LayoutsModule.ActiveLayoutView?.Layout;
      if (IsReportPane(FrameworkApplication.Panes.ActivePane) && layout != null)
        ShowPane(layout.URI, layout.Name, ExportPane.Report, false);
      else if (layout != null)
        ShowPane(layout.URI, layout.Name, ExportPane.Layout, false);
      else if (PresentationsModule.ActiveVM?.Presentation is Presentation presentation && FrameworkApplication.Panes.ActivePane == PresentationsModule.ActiveVM)
        ShowPane(presentation.URI, presentation.Name, ExportPane.Presentation, false);
      else if (LayoutsModule.MappingInternal?.ActiveMapView?.Map is Map map)
        ShowPane(LayoutsModule.MappingInternal.ActiveMapView.MapURI, map.Name, ExportPane.Map, false);
    }

    private void OnActiveLayoutViewChanged(LayoutViewEventArgs args) => FollowActivePane();

    private void OnActiveMapViewChanged(ActiveMapViewChangedEventArgs args) => FollowActivePane();

    private void ActivePaneChanged(PaneEventArgs args) => FollowActivePane();

    /// <summary>A change of the exported layout's page shows its new size; a series refreshed shows its pages.</summary>
    private void OnLayoutEvent(LayoutEventArgs args)
    {
      if (args?.Layout == null || args.Layout != _layout)
        return;
      if (args.Hint == LayoutEventHint.PageChanged)
        PlugInVM?.UpdateLayoutWidthHeight();
      _mapSeries = _layout.MapSeries;
      _hasSeries = _mapSeries != null;
      ResetPanelHeader();
    }

    /// <summary>Elements added, removed or reordered in the exported layout start the reading order again.</summary>
    private void OnElementEvent(ElementEventArgs args)
    {
      if (_layout != null && args?.Container == _layout && !_modified)
        InitializeReadingOrderList();
    }

    /// <summary>A presentation changed while the pane exports it shows its settings again.</summary>
    private void OnPresentationEventFired(InternalPresentationEventArgs args)
    {
      if (_shown && ActiveExportPane == ExportPane.Presentation)
        PlugInVM?.Refresh(ActiveExportPane, false, null);
    }

    private void OnProjectOpening(ProjectEventArgs args)
    {
      _projectClosing = false;
      PluginsLookup.Clear();
      SelectedTypeItemsLookup.Clear();
      ExportLocation = null;
    }

    /// <summary>The project's sources go when it closes.</summary>
    private Task OnProjectClosing(ProjectClosingEventArgs args)
    {
      _projectClosing = true;
      _layout = null;
      _report = null;
      _presentation = null;
      _map = null;
      _mapView = null;
      _mapSeries = null;
      _hasSeries = false;
      foreach (var item in Items.OfType<ReadingOrderItem>())
        item.Disconnect();
      Items.Clear();
      return Task.CompletedTask;
    }

    #endregion
  }
}
