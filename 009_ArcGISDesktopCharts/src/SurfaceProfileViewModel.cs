/*
 * Drives the surface profile chart settings pane through five tab view models (data, axes, guides,
 * format and general) that share one map member and chart. InitializeAsync creates the tabs lazily
 * and hooks the data, guides and general tabs to handlers that push changes into the axes, guides
 * and format tabs. It needs SelectedMapMember and SelectedChart set beforehand, and it initializes
 * the tabs only while the member is connected. The constructor subscribes to chart-pane-closed and
 * map-closing events; those handlers and the finalizer all end in Dispose, which releases every
 * tab that exists.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Mapping;
using System;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ArcGIS.Desktop.Charts.LocalResources;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Charts
{
  internal class SurfaceProfileViewModel : ChartViewModelBase
  {
    ChartViewModelBase _surfaceProfileDataVM = null;
    ChartViewModelBase _surfaceProfileAxesVM = null;   
    ChartViewModelBase _surfaceProfileGuidesVM = null;
    ChartViewModelBase _surfaceProfileFormatVM = null;
    ChartViewModelBase _surfaceProfileGeneralVM = null;    

    /// <summary>
    /// Page shown in the dock pane; the pane opens on the data page.
    /// </summary>
    private SurfaceProfileDockPanePage _selectedPage = SurfaceProfileDockPanePage.SurfaceProfileDataPage;

    #region Ribbon Help Buttons

    /// <summary>
    /// The can-execute delegate returns true, so the ribbon help button is always enabled.
    /// </summary>
    RelayCommand _onHelpCmd = new RelayCommand(() => FrameworkApplication.ShowHelpTopic(LocalResources.Local.SurfaceProfileHelpID), () => true);
    public System.Windows.Input.ICommand OnHelpSurfaceProfile => _onHelpCmd;
    #endregion Ribbon Buttons

    #region Properties
    public SurfaceProfileDockPanePage SelectedPage
    {
      get => _selectedPage;
      set
      {
        // Selecting the page already shown returns here, so no change notification is raised.
        if (_selectedPage == value)
          return;

        SetProperty(ref _selectedPage, value, () => SelectedPage);
      }
    }

    
    /// <summary>
    /// The tabs are exposed as the base type. The handlers below cast them with as, so assigning a
    /// different concrete type would make those casts yield null.
    /// </summary>
    public ChartViewModelBase SurfaceProfileDataVM
    {
      get => _surfaceProfileDataVM;
      set => SetProperty(ref _surfaceProfileDataVM, value, () => SurfaceProfileDataVM);
    }
    
    public ChartViewModelBase SurfaceProfileAxesVM
    {
      get => _surfaceProfileAxesVM;
      set => SetProperty(ref _surfaceProfileAxesVM, value, () => SurfaceProfileAxesVM);
    }
    
    public ChartViewModelBase SurfaceProfileGuidesVM
    {
      get => _surfaceProfileGuidesVM;
      set => SetProperty(ref _surfaceProfileGuidesVM, value, () => SurfaceProfileGuidesVM);
    }
    
    public ChartViewModelBase SurfaceProfileFormatVM
    {
      get => _surfaceProfileFormatVM;
      set => SetProperty(ref _surfaceProfileFormatVM, value, () => SurfaceProfileFormatVM);
    }   
    
    public ChartViewModelBase SurfaceProfileGeneralVM
    {
      get => _surfaceProfileGeneralVM;
      set => SetProperty(ref _surfaceProfileGeneralVM, value, () => SurfaceProfileGeneralVM);
    }
    #endregion Properties

    /// <summary>
    /// Neither value is assigned unless both arguments are non-null. If either is missing,
    /// InitializeAsync later throws into its own catch and leaves the view model uninitialized.
    /// </summary>
    public SurfaceProfileViewModel(MapMember activelayer, Chart activechart)
      : base(false)
    {
      // These subscriptions are what route a closing chart pane or map into Dispose; the finalizer
      // removes them.
      ChartPaneClosedEvent.Subscribe(OnChartPaneClosed);

      ArcGISMapClosingEvents.Subscribe(OnMapClosing);

      if (activelayer != null && activechart != null)
      {
        SelectedMapMember = activelayer;
        SelectedChart = activechart;
      }
    }

    ~SurfaceProfileViewModel()
    {
      ChartPaneClosedEvent.Unsubscribe(OnChartPaneClosed);

      ArcGISMapClosingEvents.Unsubscribe(OnMapClosing);

      Dispose(true);
    }

    /// <summary>
    /// The event argument is not inspected, so any chart pane closing disposes this view model.
    /// </summary>
    private void OnChartPaneClosed(ChartPaneClosedEventArgs obj)
    {
      Dispose(true);
    }

    private void OnMapClosing(ArcGISMapClosingEventArgs obj)
    {
      // Only closing the map that owns the selected member matters; other maps, or a close before
      // any member is selected, are ignored.
      if (SelectedMapMember == null || obj.MapView.MapURI != SelectedMapMember.Map.URI)
        return;

      // A cancelled close leaves the map open, so the tabs must stay alive.
      if (obj.Cancel)
        return;

      Dispose(true);
    }

    #region Overrides

    /// <summary>
    /// Once a run completes, the flag set at the end makes later calls return at once. Every
    /// exception, including the two thrown for a missing member or chart, is caught and traced.
    /// Callers never see the failure and can detect it only because ViewModelInitialized stays
    /// false.
    /// </summary>
    public override async Task InitializeAsync()
    {
      try
      {
        if (ViewModelInitialized)
          return;

        if( SelectedMapMember == null)
          throw new Exception("SurfaceProfileViewModel Initialize failed : SelectedLayer is null");

        if (SelectedChart == null)
          throw new Exception("SurfaceProfileViewModel Initialize failed : SelectedChart is null");

        #region Create base tabs

        // Creating the data tab clears _children, so the child list is rebuilt starting from it,
        // and the other tabs are appended in display order. A tab that already exists is kept and
        // not added again.
        if (SurfaceProfileDataVM == null)
        {
          SurfaceProfileDataVM = new SurfaceProfileDataViewModel(SelectedMapMember, SelectedChart);
          _children.Clear();
          _children.Add(SurfaceProfileDataVM);
        }      
        
        if (SurfaceProfileAxesVM == null)
        {
          // Fits the axes tab to a profile: x-axis units can be chosen, y-axis scale options are
          // offered, and the x axis cannot be logarithmic.
          SurfaceProfileAxesVM = new ChartGenericAxesViewModel(SelectedMapMember, SelectedChart, true, true, false);
          (SurfaceProfileAxesVM as ChartGenericAxesViewModel).XAxisUnitsOptionsEnabled = true;
          (SurfaceProfileAxesVM as ChartGenericAxesViewModel).YAxisScaleOptionsEnabled = true;
          (SurfaceProfileAxesVM as ChartGenericAxesViewModel).XAxisOptions.ShowLogAxis = false;
          _children.Add(SurfaceProfileAxesVM);
        }
        
        if (SurfaceProfileGuidesVM == null)
        {
          // Guides start allowing every basic direction; the data handler narrows this to vertical
          // when time intervals are turned on.
          SurfaceProfileGuidesVM = new ChartGenericGuidesViewModel(SelectedMapMember, SelectedChart, GuideDirectionType.enumGuideDirectionType_BasicAll);
          (SurfaceProfileGuidesVM as ChartGenericGuidesViewModel).FieldSettingsVM = new FieldSettingsViewModel();
          _children.Add(SurfaceProfileGuidesVM);
        }
        
        if (SurfaceProfileFormatVM == null)
        {
          SurfaceProfileFormatVM = new ChartGenericFormatViewModel(SelectedMapMember, SelectedChart);
          _children.Add(SurfaceProfileFormatVM);
        }
        
        if (SurfaceProfileGeneralVM == null)
        {
          SurfaceProfileGeneralVM = new ChartGenericGeneralViewModel(SelectedMapMember, SelectedChart, true, true, false, false);
          _children.Add(SurfaceProfileGeneralVM);
        }

        #endregion Create base tabs

        #region subscriptions

        (SurfaceProfileDataVM as SurfaceProfileDataViewModel).OnTabPropertyChange -= DataViewModel_OnTabPropertyChangeAsync;
        (SurfaceProfileGuidesVM as ChartGenericGuidesViewModel).OnTabPropertyChange -= GuideViewModel_OnTabPropertyChangeAsync;
        (SurfaceProfileGeneralVM as ChartGenericGeneralViewModel).OnQueryProperty -= GeneralViewModel_OnQueryProperty;
        (SurfaceProfileDataVM as SurfaceProfileDataViewModel).OnTabPropertyChange += DataViewModel_OnTabPropertyChangeAsync;
        (SurfaceProfileGuidesVM as ChartGenericGuidesViewModel).OnTabPropertyChange += GuideViewModel_OnTabPropertyChangeAsync;
        (SurfaceProfileGeneralVM as ChartGenericGeneralViewModel).OnQueryProperty += GeneralViewModel_OnQueryProperty;

        #endregion subscriptions
        // Each handler was removed before being added above, so repeated calls keep exactly one
        // subscription each. Repeats happen after this return: a disconnected member leaves the
        // tabs created but uninitialized, the flag false, and a later call retries.
        if ( SelectedMapMember.ConnectionStatus != ConnectionStatus.Connected)
          return;

        // Tabs initialize one after another in tab order. If one throws, the later ones are
        // skipped and the flag stays false.
        await SurfaceProfileDataVM.InitializeAsync();
        await SurfaceProfileAxesVM.InitializeAsync(); 
        await SurfaceProfileGuidesVM.InitializeAsync();
        await SurfaceProfileFormatVM.InitializeAsync();        
        await SurfaceProfileGeneralVM.InitializeAsync();        

        ViewModelInitialized = true;
      }
      catch (Exception e)
      {
        // Only the exception message is written, between begin and end markers; the stack trace is
        // not.
        Trace.WriteLine($"--- {nameof(SurfaceProfileViewModel)} InitializeAsync: begin ---");
        Trace.WriteLine(e.Message);
        Trace.WriteLine($"--- {nameof(SurfaceProfileViewModel)} InitializeAsync : end ---");
      }
    }

    public override void Dispose(bool garbageCollector)
    {
      // Tabs created before an incomplete initialization are released as well. The base leaves
      // Disposed unset once the flag below is cleared, so later calls from the events or the
      // finalizer reach the tabs again, and each tab's own guard makes that a no-op.
      if (Disposed)
        return;

      ViewModelInitialized = false;

      // Tabs are released in creation order before the base cleanup runs, and each receives the
      // same flag.
      _surfaceProfileDataVM?.Dispose(garbageCollector);
      _surfaceProfileAxesVM?.Dispose(garbageCollector);
      _surfaceProfileGuidesVM?.Dispose(garbageCollector);
      _surfaceProfileFormatVM?.Dispose(garbageCollector);
      _surfaceProfileGeneralVM?.Dispose(garbageCollector);

      base.Dispose(garbageCollector);
    }

    /// <summary>
    /// Only deactivation does work: the data tab's sketch tool is told to deactivate. That call is
    /// started without being awaited, and a completed task is returned at once.
    /// </summary>
    internal override Task OnActivatedAsync(bool active)
    {
      if( !active )
      {
        SurfaceProfileDataViewModel vm = SurfaceProfileDataVM as SurfaceProfileDataViewModel;
        if (vm != null && vm.SketchToolset != null )
        {
          // make sure we undo any actions on the sketch
          vm.SketchToolset.DeactivateToolAsync();
        }
      }

      return Task.CompletedTask;
    }

    #endregion Overrides

    #region Events
    
    /// <summary>
    /// Applies data-tab changes to the other tabs, fetching the chart definition first for every
    /// property name. Axis-field changes take effect only when canUpdate is true: chart navigation
    /// is reset, then axis properties are reapplied on the QueuedTask worker thread. With time
    /// intervals on, x-axis options are disabled and guides are limited to vertical; turning them
    /// off restores both, and propertyValue must then be a bool. Number-format names expect
    /// NumberFormatPickerProperties, and any other type becomes null through the as cast.
    /// </summary>
    private async Task DataViewModel_OnTabPropertyChangeAsync(string propertyName, object propertyValue, bool canUpdate)
    {
      var vmAxes = SurfaceProfileAxesVM as ChartGenericAxesViewModel;

      var cimChart = await SelectedChart.getCIMChartAsync();
      if (propertyName == "XAxisSelectedIndex")
      {        
        if (canUpdate)
        {          
          ChartUtils.ResetNavigation(cimChart);
          await QueuedTask.Run(() =>
          {
            vmAxes.UpdateChartProperties(false, true);
          });
        }
      }
      else if (propertyName == "YAxisSelectedIndex")
      {
        if (canUpdate)
        {
          // Both y bounds return to automatic, so min and max are recomputed for the newly chosen
          // field.
          vmAxes.YAxisOptions.CalculateAutomaticMin = true;
          vmAxes.YAxisOptions.CalculateAutomaticMax = true;

          ChartUtils.ResetNavigation(cimChart);
          await QueuedTask.Run(() =>
          {
            vmAxes.UpdateChartProperties(false, true);
          });
        }
      }
      else if (propertyName == "UseTimeIntervals")
      {
        (SurfaceProfileAxesVM as ChartGenericAxesViewModel).XAxisOptions.AxisOptionsEnabled = !(bool)propertyValue;
        (SurfaceProfileGuidesVM as ChartGenericGuidesViewModel).AllowGuideDirection = (bool)propertyValue ? GuideDirectionType.enumGuideDirectionType_Vertical : GuideDirectionType.enumGuideDirectionType_BasicAll;
      }
      else if (propertyName == "XNumberFormat")
      {
        (SurfaceProfileAxesVM as ChartGenericAxesViewModel).XAxisOptions.AxisNumberFormatHelper.NumberFormatPickerProps = propertyValue as NumberFormatPickerProperties;
      } 
      else if (propertyName == "YNumberFormat")
      {
        (SurfaceProfileAxesVM as ChartGenericAxesViewModel).YAxisOptions.AxisNumberFormatHelper.NumberFormatPickerProps = propertyValue as NumberFormatPickerProperties;
      }
      
    }

    /// <summary>
    /// A guide count above zero shows guide labels in the format tab and zero hides them.
    /// propertyValue must be a boxed int or the cast throws. Nothing is awaited, so the task
    /// completes synchronously.
    /// </summary>
    private async Task GuideViewModel_OnTabPropertyChangeAsync(string propertyName, object propertyValue, bool canUpdate)
    {
      if (propertyName == "Guide")
      {

        (SurfaceProfileFormatVM as ChartGenericFormatViewModel).SetElementVisibility(FormatElementType.enumElementType_GuideLabels, (int)propertyValue > 0);

      }
    }
    /// <summary>
    /// Supplies the general tab's default titles from the data tab; any name other than the three
    /// titles gets an empty string.
    /// </summary>
    private string GeneralViewModel_OnQueryProperty(string propertyName)
    {
      SurfaceProfileDataViewModel vm = SurfaceProfileDataVM as SurfaceProfileDataViewModel;
      if (propertyName == "ChartTitle")
        return vm.ChartTitleByDefault;
      else if (propertyName == "XAxisTitle")
        return vm.XAxisTitleByDefault;
      else if (propertyName == "YAxisTitle")
        return vm.YAxisTitleByDefault;

      return "";
     }
    
    #endregion Events
  }
}
