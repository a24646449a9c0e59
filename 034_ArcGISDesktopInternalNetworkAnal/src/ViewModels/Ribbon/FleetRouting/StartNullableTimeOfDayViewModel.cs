/*
 * Ribbon control that shows and edits the solve time of day stored in the analysis context's
 * generic properties. Initialize runs lazily from the first OnUpdate: it loads the value with
 * Refresh and then listens to the context's PropertyChanged to reload it whenever
 * NAGenericProperties changes. A TimeOfDay set by the user is sent to the solver as an OLE
 * Automation double, while the IsRefreshing flag set inside Refresh stops loaded values from being
 * sent back.
 */
using System;
using System.ComponentModel;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using ArcGIS.Desktop.Framework;
using Application = System.Windows.Application;


namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon.FleetRouting
{
  internal sealed class StartNullableTimeOfDayViewModel : CustomControl, IDisposable
  {
    #region Private Members

    private bool _initialized = false;
    private bool _disposed = false;
    private DateTime? _timeOfDay;

    #endregion

    #region Constructor

    private StartNullableTimeOfDayViewModel() : base()
    {
      
    }

    #endregion

    #region IDisposable Members

    ~StartNullableTimeOfDayViewModel()
    {
      if (!_disposed)
        this.Dispose();
    }

    public void Dispose()
    {
      if (!_disposed)
      {
        _disposed = true;

        // Detach only when Initialize has attached the handler.
        if (_initialized)
          NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged -= AnalysisContext_PropertyChanged;
      }
    }

    #endregion

    #region New Internal Methods

    internal void Initialize()
    {
      _initialized = true;

      // Refresh
      Refresh();

      // Hook up event
      NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged += AnalysisContext_PropertyChanged;
    }

    #endregion

    #region Implementation

    private void AnalysisContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Test mode skips the thread check; otherwise notifications arriving off the UI thread are
      // re-invoked synchronously on the dispatcher and the original call returns.
      if (!FrameworkApplication.TestMode)
      {
        if (!Application.Current.Dispatcher.CheckAccess())
        {
          // background thread - try again on gui thread
          System.Windows.Application.Current.Dispatcher.Invoke(() => AnalysisContext_PropertyChanged(sender, e), System.Windows.Threading.DispatcherPriority.Normal);
          return;
        }
      }

      // Other property names leave TimeOfDay as it is.
      if (e.PropertyName == nameof(AnalysisContext.NAGenericProperties))
        Refresh();
    }

    protected override void OnUpdate()
    {
      if (!_initialized)
        Initialize();

      // We actually override the Enabled state in the OnUpdate implementation
      // base.OnUpdate will set the disabled ToolTip if Enabled is false
      base.Enabled = true;
      base.OnUpdate();
    }

    #endregion

    #region Public Properties

    public DateTime? TimeOfDay
    {
      get { return _timeOfDay; }
      set
      {
        if (!this.SetProperty(ref _timeOfDay, value, nameof(TimeOfDay)))
          return;

        // While Refresh is assigning, nothing is written to the solver.
        if (!this.IsRefreshing)
        {
          // The full DateTime, date part included, is converted to whole days plus a fraction of a
          // day, so 6 PM adds 0.75; a null value passes through as null.
          double? dateDouble = this.TimeOfDay?.ToOADate();
          AnalysisContext.SetSolverPropertyNotify(NAPropertyType.TimeOfDay, dateDouble);
        }
      }
    }

    #endregion

    #region Internal Properties

    internal bool IsRefreshing { get; set; } = false;

    #endregion

    internal void Refresh()
    {
      try
      {
        this.IsRefreshing = true;

        NAGenericProperties genericProps = NetworkAnalysisTransportationModule.AnalysisContext.NAGenericProperties;
        this.TimeOfDay = NAEnumConverter.GetSolveTimeOfDay(genericProps);
      }
      catch (Exception e)
      {
        Console.WriteLine(e);
        throw;
      }
      finally
      {
        // Cleared even when the read throws, so the next user change is still written to the
        // solver.
        this.IsRefreshing = false;
      }
    }
  }
}
