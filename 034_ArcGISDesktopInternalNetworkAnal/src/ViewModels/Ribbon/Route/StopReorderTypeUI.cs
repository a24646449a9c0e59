/*
 * Ribbon combo box for the route stop reorder type, plus an item type that pairs a reorder type
 * with its display text. The combo box follows the same pattern as the other solver combo boxes.
 * The first ribbon update fills the list with every type except Undefined, selects the solver's
 * current value and subscribes to the analysis context. Route property changes reselect the item,
 * and a user's pick is parsed back and written through AnalysisContext.SetSolverPropertyNotify.
 * _refreshingItemText lets OnSelectionChange skip the selection that a refresh itself causes.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using static ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon.Route
{
  #region StopReorderTypeComboBoxItem

  /// <summary>
  /// The combo box item keeps the reorder type as Model, so the enum is available without parsing
  /// the text back. Its text comes from RouteStopReorderTypeToString.
  /// </summary>
  internal sealed class StopReorderTypeComboBoxItem : ComboBoxItem
  {

    #region Internal Constructors

    internal StopReorderTypeComboBoxItem(NARouteStopReorderType reorderType) : base(NAEnumConverter.RouteStopReorderTypeToString(reorderType))
    {
      Model = reorderType;
    }

    #endregion

    #region Internal Properties

    internal NARouteStopReorderType Model
    {
      get
      {
        return _model;
      }
      private set
      {
        _model = value;
      }
    }

    #endregion

    #region Private Fields

    private NARouteStopReorderType _model;

    #endregion

  }

  #endregion

  internal sealed class StopReorderTypeComboBoxViewModel : ComboBox, IDisposable
  {

    #region Public Constructors

    #endregion

    #region Private Constructors

    private StopReorderTypeComboBoxViewModel()
    {

    }

    #endregion

    #region Public Finalizers

    /// <summary>
    /// The finalizer only runs Dispose when it has not run yet, and Dispose only removes the
    /// subscription Initialize made.
    /// </summary>
    ~StopReorderTypeComboBoxViewModel()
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
      // Populate items
      Refill();

      // Refresh
      RefreshProperties();

      NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged += AnalysisContext_PropertyChanged;
      _initialized = true;
    }

    #endregion

    #region Private Methods / Events

    /// <summary>
    /// Only route property changes are handled, marshalled synchronously to the UI thread when not
    /// in test mode.
    /// </summary>
    private void AnalysisContext_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (!TestMode && !Application.Current.Dispatcher.CheckAccess())
      {
        Application.Current.Dispatcher.Invoke(new Action<object, System.ComponentModel.PropertyChangedEventArgs>(AnalysisContext_PropertyChanged), DispatcherPriority.Normal, sender, e);
        return;
      }

      // Case: solver Changed
      if (e.PropertyName == nameof(AnalysisContext.NARouteProperties))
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
      // The stored refresh text is cleared on every selection change, so at most one selection
      // that equals it is treated as a refresh echo and not written.
      _refreshingItemText = string.Empty;
      if (!__notACall)
        return;

      // Case: Refresh solver values skip
      if (!NetworkAnalysisTransportationModule.AnalysisContext.RefreshingSolverProps)
      {
        string __text = __newItemText;
        if (!string.IsNullOrEmpty(__text))
        {
          NARouteStopReorderType __value = NAEnumConverter.ParseRouteStopReorderType(__text);
          // Text that parses to Undefined, which is not in the list, is ignored instead of being
          // written to the solver.
          if (__value == NARouteStopReorderType.Undefined)
            return;
          AnalysisContext.SetSolverPropertyNotify(NAPropertyType.Route_StopReorderType, __value);
        }
      }
    }

    /// <summary>
    /// Focus events that arrive before initialization are dropped. After that, losing focus runs
    /// OnEnter in place of the base focus handling.
    /// </summary>
    protected override void OnLostKeyboardFocus(System.Windows.Input.KeyboardFocusChangedEventArgs e)
    {
      // Bail if not initialized - async vent
      if (!_initialized)
        return;
      OnEnter();
    }

    /// <summary>
    /// _enabled is set by RefreshProperties during Initialize, so the ribbon gets its state only
    /// after the solver has been read.
    /// </summary>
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

    private void RefreshProperties()
    {
      // Refresh value from solver
      NARouteProperties __routeProperties = NetworkAnalysisTransportationModule.AnalysisContext.NARouteProperties;
      _enabled = true;
      string __selText = NAEnumConverter.RouteStopReorderTypeToString(__routeProperties.StopReorderType);
      RefreshSelectedItem(__selText);
    }

    /// <summary>
    /// The text is stored as pending before SelectedItem is set, so the selection change this
    /// causes can be recognised as a refresh.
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
        foreach (ComboBoxItem __item in this.ItemCollection.OfType<ComboBoxItem>().Where(cboItem => cboItem.Text == itemText))
        {
          __matchingItem = __item;
          break;
        }
      }

      // Mark item
      SelectedItem = __matchingItem;

      // Handle no matching item
      if (__matchingItem == null)
      {
        Text = string.Empty;
        SelectedIndex = -1;
      }
    }

    private void ClearSelectedItem()
    {
      RefreshSelectedItem(string.Empty);
    }

    /// <summary>
    /// The guard is reset with the old items. The list is rebuilt from every enum value except
    /// Undefined and left with no selection until RefreshProperties runs.
    /// </summary>
    private void Refill()
    {
      // Reinit pending refresh
      _refreshingItemText = string.Empty;

      Clear();

      // Add Items
      foreach (ComboBoxItem __item in System.Enum.GetValues<NARouteStopReorderType>().Where(reorderType => reorderType != NARouteStopReorderType.Undefined).Select(ReorderTypeVMFactory).Where(cbi => cbi != null))
        Add(__item);

      ClearSelectedItem();
    }

    private static ComboBoxItem ReorderTypeVMFactory(NARouteStopReorderType reorderType)
    {
      string __description = NAEnumConverter.RouteStopReorderTypeToString(reorderType);
      // Each item gets the "Large" image for its type along with text and tooltip. The text must
      // match RouteStopReorderTypeToString so refresh matching works.
      ImageSource __imageSource = NAEnumConverter.RouteStopReorderTypeToImage(reorderType, "Large");
      string __tooltip = NAEnumConverter.RouteStopReorderTypeToTooltipString(reorderType);
      return new ComboBoxItem(__description, __imageSource, __tooltip);
    }

    #endregion

    #region Private Fields

    private bool _disposed;
    private bool _initialized;
    /// <summary>
    /// This is false until the first RefreshProperties call.
    /// </summary>
    private bool _enabled;
    private string _refreshingItemText = string.Empty;

    #endregion

  }

}
