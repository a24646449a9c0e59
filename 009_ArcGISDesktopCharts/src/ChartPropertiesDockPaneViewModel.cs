/*
 * Keeps a dockable properties panel in step with whichever chart is active, by reacting to chart
 * activation, chart pane closing and chart property change events. On activation it loads the
 * chart's CIM definition and layer, fills the caption, header text and icon, and picks a
 * chart-type-specific view model, reusing one cached in the charts module by layer URI and chart
 * name or building and caching a new one. A later properties-changed event drops that cached view
 * model and, if it is the one shown, builds and initializes a replacement. Activation, UI-change
 * handling and deactivation all await one single-slot semaphore, so their async bodies run one at
 * a time. Bindable properties expose loading, busy and error state to the view.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Charts;
using ArcGIS.Desktop.Charts.ViewModels;
using System.Threading;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Charts.LocalResources;
using System.Windows.Media;
using System.Windows.Markup;

namespace ArcGIS.Desktop.Charts
{
  class ChartPropertiesDockPaneViewModel : DockPane
  {
    #region Construct
    public ChartPropertiesDockPaneViewModel()
    {
      try
      {
        // The false argument asks for a weak subscription, so these subscriptions do not keep the
        // pane alive by themselves.
        ChartActivatedEvent.Subscribe(OnChartActivated, false);
        ChartPaneClosedEvent.Subscribe(OnChartPaneClosed, false);
        ChartPropertiesChangedUIEvent.Subscribe(OnChartPropertiesChangedUI, false);
      }
      catch (System.Exception ex)
      {
        System.Diagnostics.Trace.WriteLine(ex.Message);
        // A failed subscription does not rethrow; the pane is still created but shows this error
        // text until some later call clears the error state.
        DockPaneErrorState = true;
        DockPaneErrorInfo = "Creating the chart properties dock pane failed.";
      }
    }
    ~ChartPropertiesDockPaneViewModel()
    {
      ChartActivatedEvent.Unsubscribe(OnChartActivated);
      ChartPaneClosedEvent.Unsubscribe(OnChartPaneClosed);
      ChartPropertiesChangedUIEvent.Unsubscribe(OnChartPropertiesChangedUI);
    }
    #endregion

    #region Event handling 
    /// <summary>
    /// Shared by OnChartActivated, OnChartPropertiesChangedUI and Deactivate: its count of 1 lets
    /// only one of them change ActiveChart and ChartBaseViewModel at a time, and each handler
    /// releases it in a finally block or at its end.
    /// </summary>
    SemaphoreSlim _lockActivated = new SemaphoreSlim(1);
    /// <summary>
    /// Handles an activation event in stages: chart definition and type, layer and header, view
    /// model lookup or creation, swapping the shown view model, then the layer connection check.
    /// Any exception is logged and turned into the generic error message, and Loading is cleared in
    /// every case.
    /// </summary>
    async void OnChartActivated(ChartActivatedEventArgs obj)
    {
      if(null == obj)
      {
        return;
      }
      // An inactive event hands off to Deactivate without awaiting it, and Deactivate takes the
      // same lock itself.
      if(false == obj.IsActive)
      {
        Deactivate();
        return;
      }
      try
      {
        // Waiting before Loading is set means a queued second activation only shows the spinner
        // once the first has finished.
        await _lockActivated.WaitAsync();
        this.Loading = true;
        
        this.ActiveChart = obj.ActiveChart;
        CIMChart cimChart = await this.ActiveChart.getCIMChartAsync();
        ChartsModule module = ChartsModule.GetModule();
        // A combo chart is identified by its CIM chart type; every other chart is identified by
        // its first series type name.
        if (cimChart.ChartType == ArcGIS.Core.CIM.ChartType.Combo)
        {
          this.ChartType = "combo";
        }
        else
        {
          string[] serieTypeNames = await this.ActiveChart.getSeriesTypesAsync();
          // A chart with no series types leaves the pane unchanged; the finally block still clears
          // Loading and releases the lock.
          if (null == serieTypeNames || serieTypeNames.Length == 0)
            return;
          this.ChartType = serieTypeNames[0];
        }

        // The layer is resolved from the chart's layer URI; if it comes back null, the property
        // reads below throw and the catch shows the generic error.
        var mapMember = await ChartsModule.MappingInternal.GetMapMemberAsync(this.ActiveChart.LayerURI);        
        this.LayerName = ChartUtils.GetMapMemberDisplayName(mapMember);
        this.ActiveLayer = mapMember;

        // header
        this.Caption = ChartPaneRes.ChartPropertiesMenuItemHeader + " - " + this.LayerName;

        // Tries a 24-pixel resource first by swapping every "16" in the icon key, for example a
        // key "BarChart16" becomes "BarChart24"; if that lookup finds no ImageSource, it falls
        // back to the original key.
        this.ChartIconImage = System.Windows.Application.Current.Resources[ChartUtils.GetIconName(this.ChartType).Replace("16", "24")] as ImageSource ?? System.Windows.Application.Current.Resources[ChartUtils.GetIconName(this.ChartType)] as ImageSource;

        // The CIM title wins as header text; an empty or null title falls back to the chart's
        // name.
        if (!string.IsNullOrEmpty(cimChart.GeneralProperties.Title))
          this.HeaderText = cimChart.GeneralProperties.Title;
        else
          this.HeaderText = this.ActiveChart.ChartName;

        
        
        // A cached view model keeps its state across activations of the same layer and chart pair.
        ChartViewModelBase chartVM = module.FindCachedChartVM(this.ActiveChart.LayerURI, this.ActiveChart.ChartName);
        if (null == chartVM)
        {
          // This check is a separate if: a column chart gets a bar chart view model here, none of
          // the later tests match "column", and so that view model is kept.
          if (this.ChartType.Equals(ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_Column)))
          {
            chartVM = new BarChartViewModel(this.ActiveLayer, this.ActiveChart);
          }
          // Starts the chain that maps the remaining series type names to view model classes; an
          // unmatched name leaves chartVM null, so nothing is cached or shown.
          if (this.ChartType.Equals(ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_Pie)))
          {
            chartVM = new PieChartViewModel(this.ActiveLayer, this.ActiveChart);
          }
          else if (this.ChartType.Equals(ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_Line)))
          {
            chartVM = new LineChartViewModel(this.ActiveLayer, this.ActiveChart);
          }
          else if (this.ChartType.Equals(ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_Scatter)))
          {
            chartVM = new ScatterPlotViewModel(this.ActiveLayer, this.ActiveChart);
          }
          else if (this.ChartType.Equals(ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_ProbabilityPlot)))
          {
            chartVM = new ProbabilityPlotViewModel(this.ActiveLayer, this.ActiveChart);
          }
          else if (this.ChartType.Equals(ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_Histogram)))
          {
            chartVM = new HistogramViewModel(this.ActiveLayer, this.ActiveChart);
          }
          else if (this.ChartType.Equals(ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_ProfileGraph)))
          {
            chartVM = new ProfileGraphViewModel(this.ActiveLayer, this.ActiveChart);
          }
          else if (this.ChartType.Equals(ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_BoxPlot)))
          {
            chartVM = new BoxPlotViewModel(this.ActiveLayer, this.ActiveChart);
          }
          else if (this.ChartType.Equals(ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_DataClock)))
          {
            chartVM = new DataClockViewModel(this.ActiveLayer, this.ActiveChart);
          }
          else if (this.ChartType.Equals(ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_CalendarHeat)))
          {
            chartVM = new CalendarHeatViewModel(this.ActiveLayer, this.ActiveChart);
          }
          else if (this.ChartType.Equals(ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_MatrixHeat)))
          {
            chartVM = new MatrixHeatViewModel(this.ActiveLayer, this.ActiveChart);
          }
          else if (this.ChartType.Equals(ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_SpectralProfile)))
          {
            chartVM = new SpectralProfileViewModel(this.ActiveLayer, this.ActiveChart);
          }
          else if (this.ChartType.Equals(ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_TemporalProfile)))
          {
            chartVM = new DimensionalProfileViewModel(this.ActiveLayer, this.ActiveChart);
          }
          else if (this.ChartType.Equals(ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_ScatterPlotMatrix)))
          {
            chartVM = new ScatterPlotMatrixViewModel(this.ActiveLayer, this.ActiveChart);
          }
          else if (this.ChartType.Equals(ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_ChangeDetection)))
          {
            // Change detection and dimension profile share the dimensional profile view model and
            // are told apart only by its SeriesType.
            DimensionalProfileViewModel dpVM = new DimensionalProfileViewModel(this.ActiveLayer, this.ActiveChart);
            dpVM.SeriesType = SeriesType.enumSeriesType_ChangeDetection;
            chartVM = dpVM;
          }
          else if (this.ChartType.Equals(ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_DimensionProfile)))
          {
            DimensionalProfileViewModel dpVM = new DimensionalProfileViewModel(this.ActiveLayer, this.ActiveChart);
            dpVM.SeriesType = SeriesType.enumSeriesType_DimensionProfile;
            chartVM = dpVM;
          }
          else if (this.ChartType.Equals(ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_SurfaceProfile)))
          {
            chartVM = new SurfaceProfileViewModel(this.ActiveLayer, this.ActiveChart);
          }
          else if (this.ChartType.Equals(ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_TrajectoryProfile)))
          {
            chartVM = new TrajectoryProfileViewModel(this.ActiveLayer, this.ActiveChart);
          }
          else if (this.ChartType.Equals(ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_Combo)))
          {
            chartVM = new ComboChartViewModel(this.ActiveLayer, this.ActiveChart);
          }
          // Only newly built view models are cached; later activations of the same chart find this
          // instance.
          if (null != chartVM)
            module.CacheChartVM(this.ActiveChart.LayerURI, this.ActiveChart.ChartName, chartVM);
        }
        else if ((!chartVM.ViewModelInitialized) && this.ChartType.Equals(ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_TemporalProfile)))
        {
          // A cached temporal profile view model that was never initialized is initialized here,
          // before it is swapped in below.
          await (chartVM as DimensionalProfileViewModel).InitializeAsync();
        }

        // The outgoing view model is told it is no longer active before the new one replaces it.
        if ( ChartBaseViewModel != null)
        {
            await ChartBaseViewModel.OnActivatedAsync(false);
        }
        ChartBaseViewModel = chartVM;
        if (null != ChartBaseViewModel)
        {
          // An initialized view model is only told it is active again; an uninitialized one gets
          // its full initialization instead.
          if (ChartBaseViewModel.ViewModelInitialized)
          {
            await ChartBaseViewModel.OnActivatedAsync(true);
          }
          else
          {
             await ChartBaseViewModel.InitializeAsync();
          }
          
        }

        // Asks the chart pane to publish its events again, so listeners can pick up the chart that
        // was just shown.
        obj.ChartPaneVM?.RepublishEvents();
        // The layer's connection is checked only after the view model is set, so a layer with a
        // broken source still shows its chart properties together with the invalid-source message.
        if (mapMember.ConnectionStatus != ArcGIS.Desktop.Mapping.ConnectionStatus.Connected)
        {
          DisplayErrorMessage(true, Local.LayerInvalidSource);
          return;
        }
        DisplayErrorMessage(false);
        
      }
      catch (System.Exception ex)
      {
        System.Diagnostics.Trace.WriteLine("--- Chart Properties Doc pane : begin ---");
        System.Diagnostics.Trace.WriteLine(ex.Message);
        System.Diagnostics.Trace.WriteLine("--- Chart Properties Doc pane : end ---");
        DisplayErrorMessage(true);
      }
      finally
      {
        // Runs on every path out of the try, including the early returns, so the lock is never
        // left held.
        this.Loading = false;
        _lockActivated.Release();
      }
    }
    /// <summary>
    /// Handles property changes for the active chart: cancel and refresh hints only set the view
    /// model's Cancelled flag; any other change refreshes the header and rebuilds the cached view
    /// model.
    /// </summary>
    async void OnChartPropertiesChangedUI(ChartPropertiesChangedEventArgs obj)
    {
      if (null == obj || null == this.ActiveChart)
      {
        return;
      }
      try
      {
        await _lockActivated.WaitAsync();
        if (null != obj.Hints)
        {
          // These hints return before Loading is set, so no spinner is shown for them.
          if (obj.Hints.Contains(ChartPropertiesChangedHint.chartCancelled) ||
              obj.Hints.Contains(ChartPropertiesChangedHint.chartRefreshed))
          {
            if (null != this.ChartBaseViewModel)
            {
              // Refreshed takes precedence: with only the cancelled hint Cancelled becomes true;
              // with the refreshed hint, alone or with cancelled, it becomes false.
              this.ChartBaseViewModel.Cancelled = !obj.Hints.Contains(ChartPropertiesChangedHint.chartRefreshed);
            }
            return;
          }
        }
        this.Loading = true;
        // Events for any other chart or layer are ignored after the lock is taken; the finally
        // block resets Loading.
        if (this.ActiveChart.ChartName != obj.ChartName ||
            this.ActiveChart.LayerURI != obj.LayerURI)
        {
          return;
        }
       
        // A change without a CIM definition keeps the current header text but still refreshes the
        // caption and icon.
        CIMChart cimChart = obj.ChartCIM;
        if (null != cimChart)
        {
          if (!string.IsNullOrEmpty(cimChart.GeneralProperties.Title))
            this.HeaderText = cimChart.GeneralProperties.Title;
          else
            this.HeaderText = this.ActiveChart.ChartName;
        }

        // header
        this.Caption = ChartPaneRes.ChartPropertiesMenuItemHeader + " - " + this.LayerName;
        this.ChartIconImage = System.Windows.Application.Current.Resources[ChartUtils.GetIconName(this.ChartType).Replace("16", "24")] as ImageSource ?? System.Windows.Application.Current.Resources[ChartUtils.GetIconName(this.ChartType)] as ImageSource;

        ChartsModule module = ChartsModule.GetModule();
        ChartViewModelBase chartVM = module.FindCachedChartVM(this.ActiveChart.LayerURI, this.ActiveChart.ChartName);
        if (null == chartVM)
          return;
        // The cached entry is removed even when it is not the shown view model, so the next
        // activation of that chart builds a new one.
        module.RemoveCachedChartVM(chartVM.SelectedChart.LayerURI, chartVM.SelectedChart.ChartName);
        if (chartVM == this.ChartBaseViewModel)
        {
          var t = ChartBaseViewModel.GetType();
          // Builds a fresh instance of the same concrete class, which must have a constructor
          // taking the layer and the chart.
          this.ChartBaseViewModel = Activator.CreateInstance(t, this.ActiveLayer, this.ActiveChart) as ChartViewModelBase;
          // The series type is copied because one dimensional profile class serves several series
          // types and a new instance would not otherwise know which one it shows.
          if (chartVM is DimensionalProfileViewModel oldDpVM && this.ChartBaseViewModel is DimensionalProfileViewModel newDpVM)
            newDpVM.SeriesType = oldDpVM.SeriesType;
          module.CacheChartVM(this.ActiveChart.LayerURI, this.ActiveChart.ChartName, this.ChartBaseViewModel);
        }

        // The replacement, or the shown view model when it was not the cached one, is initialized
        // again so it reflects the changed properties.
        if (this.ChartBaseViewModel != null)
          await this.ChartBaseViewModel.InitializeAsync();
      }
      catch (System.Exception ex)
      {
        System.Diagnostics.Trace.WriteLine("--- Chart Properties Doc pane : begin update UI ---");
        System.Diagnostics.Trace.WriteLine(ex.Message);
        System.Diagnostics.Trace.WriteLine("--- Chart Properties Doc pane : end update UI ---");
      }
      finally
      {
        this.Loading = false;
        _lockActivated.Release();
      }
    }

    void OnChartPaneClosed(ChartPaneClosedEventArgs obj)
    {
      Deactivate( obj );
    }

    /// <summary>
    /// Called with event arguments when a chart pane closes, and without them when an activation
    /// event reports the chart inactive.
    /// </summary>
    async void Deactivate( ChartPaneClosedEventArgs obj = null)
    {
      // Closing a pane that shows some other chart leaves this panel untouched.
      if (null != obj && obj.CurrentChart != this.ActiveChart)
        return;
      if (this.ActiveChart == null)
        return;

      await _lockActivated.WaitAsync();
      // Clears the panel only when the shown view model belongs to the active chart; otherwise
      // ActiveChart stays set.
      if (null != ChartBaseViewModel && ChartBaseViewModel.SelectedChart.ChartName == ActiveChart.ChartName &&
        ChartBaseViewModel.SelectedChart.LayerURI == ActiveChart.LayerURI)
      {
        await ChartBaseViewModel.OnActivatedAsync(false);
        ChartBaseViewModel = null;
        this.HeaderText = string.Empty;
        this.ChartIconImage = null;

        this.Caption = ChartPaneRes.ChartPropertiesMenuItemHeader;
        this.ActiveChart = null;
      }

      _lockActivated.Release();

    }

    /// <summary>
    /// Updates only the caption, icon and header for the active chart; unlike the UI-change handler
    /// it takes no lock and leaves the view model alone.
    /// </summary>
    void OnChartPropertiesChanged(ChartPropertiesChangedEventArgs obj)
    {
      if (null == this.ActiveChart || obj.ChartName != this.ActiveChart.ChartName ||
          obj.LayerURI != this.ActiveChart.LayerURI)
      {
        return;
      }

      // header
      this.Caption = ChartPaneRes.ChartPropertiesMenuItemHeader + " - " + this.LayerName;
      this.ChartIconImage = System.Windows.Application.Current.Resources[ChartUtils.GetIconName(this.ChartType).Replace("16", "24")] as ImageSource ?? System.Windows.Application.Current.Resources[ChartUtils.GetIconName(this.ChartType)] as ImageSource;

      if (!string.IsNullOrEmpty(obj.ChartCIM.GeneralProperties.Title))
        this.HeaderText = obj.ChartCIM.GeneralProperties.Title;
      else
        this.HeaderText = this.ActiveChart.ChartName;
    }

    #endregion

    #region Overrides
    protected override async Task InitializeAsync()
    {
      await base.InitializeAsync();
      // This handler is subscribed when the pane initializes, not in the constructor, and is
      // unsubscribed in Dispose.
      ChartPropertiesChangedEvent.Subscribe(this.OnChartPropertiesChanged, false);      
    }
    protected override Task UninitializeAsync()
    {
      return base.UninitializeAsync();
    }

    protected override void OnActivate(bool active)
    {
      base.OnActivate(active);      
    }

    protected override void OnUpdate()
    {
      base.OnUpdate();
      // Polled through OnUpdate, so ApplicationNotBusy follows the application's busy state for
      // bindings that disable controls.
      if(FrameworkApplication.IsBusy)
      {
        this.ApplicationNotBusy = false;
        return;
      }
      this.ApplicationNotBusy = true;
    }
    #endregion
    #region Properties
    public ChartViewModelBase ChartBaseViewModel
    {
        get => _chartBaseViewModel;
        set => SetProperty(ref _chartBaseViewModel, value, () => ChartBaseViewModel);
    }

    private ChartViewModelBase _chartBaseViewModel;
    #endregion


    #region map pane management 
    /// <summary>
    /// The DAML ID used to look up the single registered instance of this pane.
    /// </summary>
    private static string _paneTypeId = "esri_charts_ChartsDockPane";
    /// <summary>
    /// Returns null when the pane manager finds no pane with this ID or the pane found is of
    /// another type.
    /// </summary>
    public static ChartPropertiesDockPaneViewModel GetChartPropertiesDockingPane()
    {
      ChartPropertiesDockPaneViewModel dockPane = FrameworkApplication.DockPaneManager.Find(_paneTypeId) as ChartPropertiesDockPaneViewModel;
      return dockPane;
    }
    //shows default docking pane
    public void ShowDefaultDockingPane()
    {
      // Loading is true only while Activate runs, which is a synchronous call.
      this.Loading = true;
      this.Activate();
      this.Loading = false;
    }
    public void ShowDockingPane(string chartType, string chartName)
    {
      this.Loading = true;
      this.ChartType = chartType;
      // Passing true asks the framework to give the pane focus as well as showing it.
      this.Activate(true);
      this.Loading = false;
    }
    public void DisplayLoadingMessage(bool show)
    {
      this.Loading = show;
    }
    /// <summary>
    /// Hiding clears the error text; showing uses the given message, or the generic
    /// operation-failed text when the message is null or empty.
    /// </summary>
    public void DisplayErrorMessage(bool show, string errorMessage = null)
    {
      this.DockPaneErrorState = show;
      if (false == show)
      {
        this.DockPaneErrorInfo = string.Empty;
        return;
      }
      if (false == string.IsNullOrEmpty(errorMessage))
      {
        this.DockPaneErrorInfo = errorMessage;
        return;
      }
      this.DockPaneErrorInfo = ChartPaneRes.ChartOperationFailed;
    }
    #endregion

    #region Binding Properties
    public string HeaderText
    {
      get => _headerText;
      set => SetProperty(ref _headerText, value, () => HeaderText);
    }
    public bool ApplicationNotBusy
    {
      get => _applicationNotBusy;
      set => SetProperty(ref _applicationNotBusy, value, () => ApplicationNotBusy);
    }
    public bool Loading
    {
      get => _loading;
      set => SetProperty(ref _loading, value, () => Loading);
    }
    public bool DockPaneErrorState
    {
      get => _dockPaneErrorState;
      set => SetProperty(ref _dockPaneErrorState, value, () => DockPaneErrorState);
    }
    public string DockPaneErrorInfo
    {
      get => _dockPaneErrorInfo;
      set => SetProperty(ref _dockPaneErrorInfo, value, () => DockPaneErrorInfo);
    }



    //Property of the CIM
    public string ChartName
    {
      get => _chartName;
      set => SetProperty(ref _chartName, value, () => ChartName);
    }
    public string ChartType
    {
      get => _chartType;
      set => SetProperty(ref _chartType, value, () => ChartType);
    }
    public string LayerName
    {
      get => _layerName;
      set => SetProperty(ref _layerName, value, () => LayerName);
    }
    public Chart ActiveChart
    {
      get => _activeChart;
      set => SetProperty(ref _activeChart, value, () => ActiveChart);
    }
    public MapMember ActiveLayer
    {
      get => _activeLayer;
      set => SetProperty(ref _activeLayer, value, () => ActiveLayer);
    }
    public System.Windows.Media.ImageSource ChartIconImage
    {
      get => _chartIconImage;
      set => SetProperty(ref _chartIconImage, value, () => ChartIconImage);
    }
 
    private string _layerName;
    private string _chartName;
    private string _chartType;
    private Chart _activeChart;
    private MapMember _activeLayer;
    private string _headerText;
    /// <summary>
    /// Starts empty rather than null so a binding shows blank text before any error.
    /// </summary>
    private string _dockPaneErrorInfo = string.Empty;

    private bool _disposed;
    private bool _loading;
    /// <summary>
    /// Starts true so controls bound to it are enabled before the first OnUpdate.
    /// </summary>
    private bool _applicationNotBusy = true;
    private bool _dockPaneErrorState;
    private System.Windows.Media.ImageSource _chartIconImage;


    /// <summary>
    /// The _disposed flag keeps the unsubscribe from running more than once.
    /// </summary>
    private void Dispose(bool disposing)
    {
      if (_disposed == false)
      {
        ChartPropertiesChangedEvent.Unsubscribe(this.OnChartPropertiesChanged);
        _disposed = true;
      }
    }
    #endregion
  }

}
