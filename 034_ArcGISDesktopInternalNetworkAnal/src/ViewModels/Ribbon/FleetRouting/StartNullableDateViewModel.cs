/*
 * Ribbon control that shows and edits the solve calendar date held in the analysis context's
 * generic properties. The first OnUpdate calls Initialize, which loads the date through Refresh
 * and subscribes to the context's PropertyChanged so that later NAGenericProperties changes reload
 * it. Setting CalendarDate from the UI writes the value back to the solver as an OLE Automation
 * date, while Refresh raises IsRefreshing around its own assignment so that loading never writes
 * back.
 */
using System;
using System.ComponentModel;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using Application = System.Windows.Application;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon.FleetRouting
{
  internal sealed class StartNullableDateViewModel : CustomControl, IDisposable
  {
    #region Private Members

    private bool _initialized = false;
    private bool _disposed = false;
    private DateTime? _calendarDate;

    #endregion

    #region Constructor

    private StartNullableDateViewModel() : base()
    {
      
    }

    #endregion

    #region IDisposable Members

    ~StartNullableDateViewModel()
    {
      if (!_disposed)
        this.Dispose();
    }

    public void Dispose()
    {
      if (!_disposed)
      {
        _disposed = true;

        // Only an initialized instance has the handler attached, so only then is there something
        // to detach.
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
      // Outside test mode, a call from a non-UI thread is re-run synchronously on the UI
      // dispatcher before any property is touched, and the original call then returns.
      if (!FrameworkApplication.TestMode)
      {
        if (!Application.Current.Dispatcher.CheckAccess())
        {
          // background thread - try again on gui thread
          System.Windows.Application.Current.Dispatcher.Invoke(() => AnalysisContext_PropertyChanged(sender, e), System.Windows.Threading.DispatcherPriority.Normal);
          return;
        }
      }

      string propertyName = e.PropertyName;
      // Only NAGenericProperties changes reload the date; other context property names are
      // ignored.
      if (propertyName == nameof(AnalysisContext.NAGenericProperties))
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

    public DateTime? CalendarDate
    {
      get { return _calendarDate; }
      set
      {
        if (!this.SetProperty(ref _calendarDate, value, nameof(CalendarDate)))
          return;

        // Skipped during Refresh, so a value just loaded from the solver is not written straight
        // back to it.
        if (!this.IsRefreshing)
        {
          // A null date stays null; otherwise ToOADate gives days as the whole part and the time
          // of day as the fraction, so noon adds 0.5 to the day count.
          double? oaDate = this.CalendarDate?.ToOADate();
          AnalysisContext.SetSolverPropertyNotify(NAPropertyType.CalendarDate, oaDate);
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
        this.CalendarDate = NAEnumConverter.GetSolveCalendarDate(genericProps);
      }
      catch (Exception e)
      {
        Console.WriteLine(e);
        throw;
      }
      finally
      {
        // Reset in finally so an exception from the read cannot leave later user edits suppressed.
        this.IsRefreshing = false;
      }
    }
  }


}
