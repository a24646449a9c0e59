/*
 * Ribbon combo box that lists the location-allocation cost transformation function types and keeps
 * its selection in step with the solver. On the first ribbon update it fills the items, selects
 * the solver's current type and subscribes to the analysis context's PropertyChanged event. A
 * schema change refills and reselects, while a solver change only reselects. A user's choice is
 * parsed back to the enum and written through AnalysisContext.SetSolverPropertyNotify. The
 * _refreshingItemText field links RefreshSelectedItem to OnSelectionChange so that a selection
 * made by a refresh is not written back to the solver.
 */
using ArcGIS.Desktop.Framework;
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

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon.LocationAllocation
{
  internal sealed class CostTransformationFunctionTypeComboBoxViewModel : ComboBox, IDisposable
  {

    #region Public Constructors

    #endregion

    #region Private Constructors

    private CostTransformationFunctionTypeComboBoxViewModel()
    {

    }

    #endregion

    #region Public Finalizers

    /// <summary>
    /// The finalizer only runs Dispose when it has not run yet. Dispose touches no unmanaged
    /// resource; it only removes the event subscription.
    /// </summary>
    ~CostTransformationFunctionTypeComboBoxViewModel()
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
        // Initialize is the only place that subscribes, so the handler is removed only when
        // Initialize ran. _disposed is set either way, so a second call does nothing.
        if (_initialized)
          NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged -= AnalysisContext_PropertyChanged;
      }
    }

    #endregion

    #region Internal Methods

    internal void Initialize()
    {
      // Populate items
      Refill();

      // Refresh
      RefreshProperties();

      // The subscription is made after the list is filled and selected, so a context change can
      // only reach a combo box that already has items.
      NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged += AnalysisContext_PropertyChanged;
      _initialized = true;
    }

    #endregion

    #region Private Methods / Events

    private void AnalysisContext_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // Outside test mode, a call on a background thread is passed synchronously to the UI
      // dispatcher. It re-enters this method, which then passes CheckAccess and runs the switch on
      // the UI thread.
      if (!FrameworkApplication.TestMode && !Application.Current.Dispatcher.CheckAccess())
      {
        Application.Current.Dispatcher.Invoke(new Action<object, System.ComponentModel.PropertyChangedEventArgs>(AnalysisContext_PropertyChanged), DispatcherPriority.Normal, sender, e);
        return;
      }

      // Case: source model changed
      switch (e.PropertyName)
      {
        // A schema change rebuilds the list, then selects the solver's current value again.
        case nameof(AnalysisContext.ActiveNDXSchemaProperties):
          Refill();
          RefreshProperties();
          break;
      }
      // Case: solver Changed
      if (e.PropertyName == nameof(AnalysisContext.NALocationAllocationProperties))
        RefreshProperties();
    }

    protected override void OnSelectionChange(ComboBoxItem item)
    {
      base.OnSelectionChange(item);

      // Get new item text (handle null as empty)
      string __newItemText = string.Empty;
      if (!string.IsNullOrEmpty(item?.Text))
        __newItemText = item.Text;

      // Bail if this button-click initiated refresh
      bool __notACall = __newItemText != _refreshingItemText;
      // The guard is cleared on every selection change, so it suppresses at most one matching
      // echo. Example: a refresh stores "X", the resulting change with text "X" returns early, and
      // a later user pick of "Y" differs and is handled.
      _refreshingItemText = string.Empty;
      if (!__notACall)
        return;

      // Case: Refresh solver values skip
      if (!NetworkAnalysisTransportationModule.AnalysisContext.RefreshingSolverProps)
      {
        // Selections that arrive while the context is pushing solver values are not sent back,
        // which avoids writing a value the solver just supplied.
        string __text = __newItemText;
        if (!string.IsNullOrEmpty(__text))
        {
          NACompositeFunctionType __value = NAEnumConverter.ParseCompositeFunctionType(__text);
          // Text that does not parse to a known type, such as an empty selection, is dropped
          // instead of writing Unknown to the solver.
          if (__value == NACompositeFunctionType.Unknown)
            return;
          AnalysisContext.SetSolverPropertyNotify(NAPropertyType.LocationAllocation_CostTransformationFunction_Type, __value);
        }
      }
    }

    /// <summary>
    /// Initialization is lazy: the first ribbon update fills, selects and subscribes. The control
    /// is always enabled.
    /// </summary>
    protected override void OnUpdate()
    {
      if (!_initialized)
        Initialize();

      // Setup ribbon's enabled
      base.Enabled = true;
      base.OnUpdate();
    }

    #endregion

    #region Private Methods

    private void RefreshProperties()
    {
      // Refresh value from solver
      string __selText = NAEnumConverter.CompositeFunctionTypeToString(NetworkAnalysisTransportationModule.AnalysisContext.NALocationAllocationProperties.CostTransformationFunctionType);
      RefreshSelectedItem(__selText);
    }

    /// <summary>
    /// The text is stored as the pending refresh before SelectedItem is set, so OnSelectionChange
    /// can recognise the change this assignment raises.
    /// </summary>
    private void RefreshSelectedItem(string itemText)
    {
      // Handle pending refresh
      if (string.IsNullOrEmpty(itemText))
        itemText = string.Empty;
      _refreshingItemText = itemText;

      // Find corresponding item
      ComboBoxItem __matchingItem = null;
      if (!string.IsNullOrEmpty(itemText))
      {
        // Matching uses exact, case-sensitive string equality and takes the first hit. Empty text
        // or no match leaves SelectedItem null.
        foreach (ComboBoxItem __item in this.ItemCollection.OfType<ComboBoxItem>().Where(cboItem => cboItem.Text == itemText))
        {
          __matchingItem = __item;
          break;
        }
      }

      // Mark item
      SelectedItem = __matchingItem;
    }

    private void ClearSelectedItem()
    {
      RefreshSelectedItem(string.Empty);
    }

    /// <summary>
    /// The pending guard is reset first because the old items are discarded. The list is rebuilt
    /// with every enum value except Unknown, in the order Enum.GetValues returns.
    /// </summary>
    private void Refill()
    {
      // Reinit pending refresh
      _refreshingItemText = string.Empty;

      Clear();

      // Add Items
      foreach (ComboBoxItem __item in System.Enum.GetValues<NACompositeFunctionType>().Where(transformationType => transformationType != NACompositeFunctionType.Unknown).Select(CostTransformationTypeVMFactory).Where(cbi => cbi != null))
        Add(__item);

      // After a rebuild nothing is selected. Callers that need the solver's value must call
      // RefreshProperties next, as both callers do.
      ClearSelectedItem();
    }

    private static ComboBoxItem CostTransformationTypeVMFactory(NACompositeFunctionType costTransformationType)
    {
      // The display text must be the same string CompositeFunctionTypeToString gives in
      // RefreshProperties and one that ParseCompositeFunctionType accepts; otherwise refresh
      // matching or write-back would fail.
      string __description = NAEnumConverter.CompositeFunctionTypeToString(costTransformationType);
      string __tooltip = NAEnumConverter.CompositeFunctionTypeToTooltipString(costTransformationType);
      return new ComboBoxItem(__description, (string)null, __tooltip);
    }

    #endregion

    #region Private Fields

    private bool _disposed;
    private bool _initialized;
    /// <summary>
    /// This holds the text of the selection most recently requested by a refresh; it is empty when
    /// no refresh echo is expected.
    /// </summary>
    private string _refreshingItemText = string.Empty;

    #endregion

  }
}
