/*
 * Ribbon edit box that shows and sets the analysis time of day. The first OnUpdate calls
 * Initialize, which fills the box through Refresh and subscribes to
 * AnalysisContext.PropertyChanged. Refresh works out the enabled state and display text from
 * NAGenericProperties. OnEnter, which also runs when focus is lost, parses the typed text and
 * writes a changed time to the solver. Dispose removes the subscription only when Initialize has
 * run.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
  internal sealed class ArriveDepartTimeOfDayEditBoxViewModel : EditBox, IDisposable
  {
    #region Member variables

    private bool _disposed = false;
    /// <summary>
    /// Set by Initialize; Dispose checks it so it unsubscribes only when a subscription was made.
    /// </summary>
    private bool _initialized = false;
    /// <summary>
    /// Computed by Refresh and copied to Enabled on every OnUpdate.
    /// </summary>
    private bool _enabled = false;
    /// <summary>
    /// Last text OnEnter handled; Refresh resets it to empty so the next OnEnter is never skipped.
    /// </summary>
    private string _enteredText = string.Empty;

    #endregion

    #region Public methods

    //
    // Constructors
    //
    internal ArriveDepartTimeOfDayEditBoxViewModel() : base()
    {
    }

    //
    // Destructor
    //
    ~ArriveDepartTimeOfDayEditBoxViewModel()
    {
      if (!_disposed)
        this.Dispose();
    }

    //
    // IDisposable
    //
    public void Dispose()
    {
      if (!_disposed)
      {
        _disposed = true;

        if (_initialized)
        {
          // unhook events that have not been already unhooked
          //
          NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(AnalysisContext_PropertyChanged);
        }
      }
    }

    #endregion

    #region Event Handlers

    private void AnalysisContext_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // check to see if this thread has access to change the info.
      //
      // if not we can use the Dispatcher object to post a delegate to the dispatcher
      // object of the owning thread
      //
      if (!FrameworkApplication.TestMode && !Application.Current.Dispatcher.CheckAccess())
      {
        // place this method call on the owner thread which will invoke again we we know we can.
        Application.Current.Dispatcher.Invoke((Action<object, System.ComponentModel.PropertyChangedEventArgs>)AnalysisContext_PropertyChanged, System.Windows.Threading.DispatcherPriority.Normal, sender, e);
        return;
      }
      // Only a change to NAGenericProperties refreshes the box; other property changes are
      // ignored.
      if (e.PropertyName == "NAGenericProperties")
      {
        Refresh();
      }
    }

    protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
    {
      base.OnLostKeyboardFocus(e);

      // Commits typed text when focus leaves the box, not only when Enter is pressed.
      OnEnter();
    }

    protected override void OnEnter()
    {
      string newText = Text;
      if (string.IsNullOrEmpty(newText))
        newText = string.Empty;

      // no need to process since didn't change text
      //
      if (!string.IsNullOrEmpty(_enteredText) && newText == _enteredText)
        return;
      // The unchanged-text check above applies only when this is non-empty, so the first entry
      // after a Refresh is always processed.
      _enteredText = newText;

      var sourceVal = NetworkAnalysisTransportationModule.AnalysisContext.ActiveElapsedTimeOfDay;
      TimeSpan? destVal = null;

      if (!string.IsNullOrEmpty(newText))
      {
        // Only the clock part is kept: "2:30 PM" gives 14:30:00, the date and any milliseconds are
        // dropped.
        if (DateTime.TryParse(newText, out var newDateTime))
          destVal = new TimeSpan(newDateTime.Hour, newDateTime.Minute, newDateTime.Second);
      }

      // Empty or unparsable text puts the current value from NAGenericProperties back in the box.
      if (!destVal.HasValue)
      {
        Refresh();
        return;
      }

      // Equal values write nothing, so re-entering the active time does not notify the solver.
      if (sourceVal != destVal)
      {
        // A TimeSpan under one day becomes a DateTime on the first day of year 1, and ToOADate
        // returns just the day fraction: 14:30 gives about 0.604167.
        var destDate = new DateTime(destVal.Value.Ticks);
        var doubleVal = destDate.ToOADate();
        AnalysisContext.SetSolverPropertyNotify(NAPropertyType.TimeOfDay, doubleVal);     
      }
    }

    protected override void OnUpdate()
    {
      if (!_initialized)
        Initialize();

      Enabled = _enabled;

      base.OnUpdate();
    }

    #endregion

    #region Private methods

    internal void Initialize()
    {
      Refresh();

      NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(AnalysisContext_PropertyChanged);

      _initialized = true;
    }
 
    private void Refresh()
    {
      var naGenericProperties = NetworkAnalysisTransportationModule.AnalysisContext.NAGenericProperties;

      // enabled
      _enabled = false;
      // Disabled unless time of day is supported and the usage type is TimeOfDay, TimeOfWeek or
      // DayOfWeek.
      if (naGenericProperties.CanSupportTimeOfDay)
      {
        var type = naGenericProperties.SynchronizeUsageType;
        switch (type)
        {
          case NASynchronizeUsageType.TimeOfDay:
          case NASynchronizeUsageType.TimeOfWeek:
          case NASynchronizeUsageType.DayOfWeek:
            _enabled = true;
            break;
          default:
            _enabled = false;
            break;
        }
      }

      var text = Internal.NetworkAnalysis.Transportation.Utility.Converters.NAEnumConverter.GetArriveDepartTimeOfDayString(naGenericProperties);

      // Reset so the next OnEnter compares against nothing and processes the text.
      _enteredText = string.Empty;

      Text = text;
    }
    #endregion
  }
}
