/*
 * Ribbon edit box for the service area cost cutoffs, shown and entered as a delimited list of
 * doubles. On the first ribbon update it shows the solver's cutoffs, sets its enabled state from
 * the active cost attribute and subscribes to the analysis context. Each service area property
 * change does both again. Enter or focus loss parses the text and writes the values to the solver
 * only when the parsed list differs from the current one. _enteredText records the last committed
 * text, so committing the same text twice does nothing.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using static ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon.ServiceArea
{
  internal sealed class TravelModeCostCutoffsEditBoxViewModel : EditBox, IDisposable
  {

    #region Public Constructors

    #endregion

    #region Private Constructors

    private TravelModeCostCutoffsEditBoxViewModel()
    {

    }

    #endregion

    #region Public Finalizers

    ~TravelModeCostCutoffsEditBoxViewModel()
    {
      if (!_disposed)
        Dispose();
    }

    #endregion

    #region Public Methods / Events

    public void Dispose()
    {
      if (!_disposed)
      {
        _disposed = true;
        if (_initialized)
          NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged -= AnalysisContext_PropertyChanged;
      }
    }

    #endregion

    #region Internal Methods

    internal void Initialize()
    {
      Refresh();
      NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged += AnalysisContext_PropertyChanged;
      _initialized = true;
    }

    #endregion

    #region Private Methods / Events

    private void AnalysisContext_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (!TestMode && !Application.Current.Dispatcher.CheckAccess())
      {
        Application.Current.Dispatcher.Invoke(new Action<object, System.ComponentModel.PropertyChangedEventArgs>(AnalysisContext_PropertyChanged), DispatcherPriority.Normal, sender, e);
        return;
      }

      if (e.PropertyName == nameof(AnalysisContext.NAServiceAreaProperties))
        Refresh();
    }

    /// <summary>
    /// Losing focus commits the text the same way pressing Enter does.
    /// </summary>
    protected override void OnLostKeyboardFocus(System.Windows.Input.KeyboardFocusChangedEventArgs e)
    {
      base.OnLostKeyboardFocus(e);
      OnEnter();
    }

    protected override void OnEnter()
    {
      string __enteredText = this.Text;

      // Empty __enteredText Check
      if (string.IsNullOrEmpty(__enteredText))
        __enteredText = string.Empty;
      // post-empty __enteredText Check: bail if no change
      if (!string.IsNullOrEmpty(_enteredText) &&
          __enteredText == _enteredText)
        return;
      // Text is skipped only when it equals the last committed, non-empty text. Because Refresh
      // clears _enteredText, the first commit after a refresh is always parsed.
      _enteredText = __enteredText;

      double[] __existingValues = NetworkAnalysisTransportationModule.AnalysisContext.NAServiceAreaProperties.CostCutoffs ?? [];
      double[] __newValues = DelimitedComparableValuesConverter<double>.Parse(__enteredText, true).ToArray();
      // Case: No valid values entered
      if (!__newValues.Any())
      {
        // Feb-25-2015: Bug-000035477: Refresh solver values so that pro grid can revert back to valid solver value.
        Refresh();
        // When nothing valid parses, the box shows the solver's values again instead of keeping
        // the invalid text.
        return;
      }
      // SequenceEqual compares in order, so the same values in a different order count as a change
      // and are written. If "5, 10" parses to the existing [5, 10], nothing is written.
      if (!__existingValues.SequenceEqual(__newValues))
      {
        AnalysisContext.SetSolverPropertyNotify(NAPropertyType.ServiceArea_CostCutoffValues, __newValues);
      }
    }

    protected override void OnUpdate()
    {
      if (!_initialized)
        Initialize();

      // Setup ribbon's enabled
      base.Enabled = _enabled;
      base.OnUpdate();
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// The box is enabled for any known unit type. With Unknown units it is enabled only if the
    /// cost attribute has a name, and with Undefined units it is disabled.
    /// </summary>
    private void Refresh()
    {
      // Determine enabled status
      _enabled = false;
      NDXAttribute __accumulater = NetworkAnalysisTransportationModule.AnalysisContext.ActiveCost;
      switch (__accumulater.Units)
      {
        case NDAttributeUnitsType.Unknown:
          _enabled = !string.IsNullOrEmpty(__accumulater.Name);
          break;
        case NDAttributeUnitsType.Undefined:
          _enabled = false;
          break;
        default:
          _enabled = true;
          break;
      }

      // Show values
      string __text = DelimitedComparableValuesConverter<double>.Describe(NetworkAnalysisTransportationModule.AnalysisContext.NAServiceAreaProperties.CostCutoffs, true);
      if (string.IsNullOrEmpty(__text))
        __text = string.Empty;
      // Clearing the last committed text means the next Enter is parsed even if the user retypes
      // the shown text.
      _enteredText = string.Empty;
      Text = __text;
    }

    #endregion

    #region Private Fields

    private bool _disposed;
    private bool _initialized;
    private bool _enabled;
    /// <summary>
    /// This holds the text from the last commit that passed the no-change check. It is empty after
    /// each Refresh.
    /// </summary>
    private string _enteredText = string.Empty;

    #endregion

  }
}
