/*
 * A ribbon combo box for the solver's output linear shape type. On the first OnUpdate it fills its
 * items for the current solve type, selects the current value and subscribes to
 * AnalysisContext.PropertyChanged. Dispose and the finalizer remove that subscription. A change to
 * NAGenericProperties refills the items and reselects on the UI thread. A user selection is parsed
 * back to NALinearShapeType and written with SetSolverPropertyNotify. The _isRefilling flag and
 * the _refreshingItemText marker keep selections made by this code from being written back to the
 * solver.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping.NA;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon;

internal sealed class OutputLinearShapeTypeViewModel : ComboBox, IDisposable
{
    private bool _disposed;
    private bool _initialized;
    /// <summary>
    /// True while Refill rebuilds the items; selection events and refresh calls made during that
    /// time are ignored.
    /// </summary>
    private bool _isRefilling;
    /// <summary>
    /// Text of the item this code is about to select; OnSelectionChange skips one selection with
    /// that text and then clears the marker.
    /// </summary>
    private string _refreshingItemText = string.Empty;

    #region Constructors

    public OutputLinearShapeTypeViewModel() : base()
    {
        
    }

    /// <summary>
    /// The finalizer calls Dispose so that the subscription is removed even when Dispose was never
    /// called.
    /// </summary>
    ~OutputLinearShapeTypeViewModel()
    {
        if (!_disposed)
        {
            Dispose();
        }
    }

    public void Dispose()
    {
        if (!_disposed)
        {
            _disposed = true;

            // Only Initialize adds the handler, so the handler is removed only when _initialized
            // is set.
            if (_initialized)
            {
                NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged -= AnalysisContext_PropertyChanged;
            }
        }
    }

    internal void Initialize()
    {
        // The items must be filled before RefreshProperties, because RefreshSelectedItem can only
        // select an item that already exists.
        Refill();
        RefreshProperties();

        //the OutputLinearShapeTypeViewModel will always observe
        NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged += AnalysisContext_PropertyChanged;

        // Because this flag is set, OnUpdate runs Initialize only once.
        _initialized = true;
    }
    #endregion

    #region Event Handlers
    private void AnalysisContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // In TestMode no marshaling is done, so the handler runs on the calling thread. Otherwise
        // Invoke calls this method again on the UI thread, where CheckAccess succeeds and the else
        // branch runs.
        if (!FrameworkApplication.TestMode && !Application.Current.Dispatcher.CheckAccess())
        {
            //called on a background thread, use the dispatcher to update the UI
            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action<object, PropertyChangedEventArgs>(AnalysisContext_PropertyChanged), sender, e);
        }
        else
        {
            // Only a change to the generic properties refills the list and reselects the item.
            if (e.PropertyName == "NAGenericProperties")
            {
                Refill();

                RefreshProperties();
            }
        }
    }
    #endregion

    #region ComboBox

    protected override void OnSelectionChange(ComboBoxItem? item)
    {
        base.OnSelectionChange(item);

        // Clear and Add during Refill can raise selection changes; those are not user choices.
        if (_isRefilling)
        {
            return;
        }

        string itemText = string.Empty;
        if (!String.IsNullOrEmpty(item?.Text))
        {
            itemText = item.Text;
        }

        // For example, RefreshSelectedItem sets the marker to "X" and selects "X"; this handler
        // then sees "X", clears the marker and returns without writing. Any later selection that
        // is different goes on to the solver.
        bool validChange = itemText != _refreshingItemText;
        _refreshingItemText = string.Empty;
        if(!validChange)
        {
            return;
        }

        // No value is written while solver properties are being refreshed, so the refresh is not
        // fed back into the solver.
        if (NetworkAnalysisTransportationModule.AnalysisContext.RefreshingSolverProps == false)
        {
            var newTextValue = itemText;
            if (!String.IsNullOrEmpty(newTextValue))
            {
                //Convert the Display Text into the Solver version
                NALinearShapeType newValue = NAEnumConverter.ParseLinearShapeType(newTextValue);
                // Text that does not parse to a known shape type leaves the solver unchanged.
                if (newValue == NALinearShapeType.Undefined)
                {
                    return;
                }

                AnalysisContext.SetSolverPropertyNotify(NAPropertyType.OutputLinearShapeType, newValue);
            }
        }
    }

    protected override void OnUpdate()
    {
        if (!this._initialized)
        {
            // one time initialization.
            Initialize();
        }

        // The control stays enabled even when the solve type gives it no items.
        Enabled = true;
        base.OnUpdate();
    }

    #endregion

    #region private helper functions

    /// <summary>
    /// Refreshes all the UI elements with the values from the NWAnalysisProperties
    /// </summary>
    private void RefreshProperties()
    {
        if (_isRefilling)
        {
            return;
        }

        var linearShapeType = NAEnumConverter.LinearShapeTypeToString(NetworkAnalysisTransportationModule.AnalysisContext.NAGenericProperties.OutputLinearShapeType);
        RefreshSelectedItem(linearShapeType);
    }

    private void RefreshSelectedItem(string itemText)
    {
        //note: Do NOT set the SelectedItem member variable
        if (_isRefilling)
        {
            return;
        }

        // An empty text is allowed and clears the selection, as ClearSelectedItem does.
        Debug.Assert(!string.IsNullOrEmpty(itemText), "RefreshSelectedItem invalid value");

        if (string.IsNullOrEmpty(itemText))
        {
            itemText = string.Empty;
        }

        _refreshingItemText = itemText;

        Object selectedItem = null;
        if (!string.IsNullOrEmpty(itemText))
        {
            // The first item whose text matches is selected; if none matches, SelectedItem becomes
            // null.
            foreach (ComboBoxItem cboItem in ItemCollection.OfType<ComboBoxItem>().Where(cboItem => cboItem.Text == itemText))
            {
                //sets the first found item or null
                selectedItem = cboItem;
                break;
            }
        }

        SelectedItem = selectedItem;
    }

    private void ClearSelectedItem()
    {
        RefreshSelectedItem(string.Empty);
    }

    /// <summary>
    /// Fills the ComboBox with the NALinearShapeTypes filtering based on the current solver type
    /// </summary>
    private void Refill()
    {
        if (_isRefilling)
        {
            return;
        }

        _isRefilling = true;
        // A stale marker from before the refill would otherwise swallow the next real selection.
        _refreshingItemText = string.Empty;

        Clear();

        //query the current analysis type
        AnalysisContext context = AnalysisContext.Current;
        NASolveType solveType = context.SolveType;
        bool isFromAGOLOrPortal = context.UsesAGOL || context.UsesPortal;

        bool canShowItems;
        // For any solve type not listed, the combo box stays empty.
        switch (solveType)
        {
            case NASolveType.ClosestFacility:
            case NASolveType.ServiceArea:
            case NASolveType.VehicleRoutingProblem:
            case NASolveType.LocationAllocation:
            case NASolveType.LastMileDelivery:
            case NASolveType.WasteCollection:
                canShowItems = true;
                break;
            default:
                canShowItems = false;
                break;
        }

        // This flag only changes the image chosen for each item.
        bool usageForHeterogeneousEndpoints = solveType == NASolveType.ClosestFacility
            || solveType == NASolveType.VehicleRoutingProblem
            || solveType == NASolveType.LocationAllocation;

        //exclude NALinearShapeType.Undefined and NALinearShapeType.TrueShapeNoMeasures
        HashSet<NALinearShapeType> excludeOptions = new HashSet<NALinearShapeType>(new[] { NALinearShapeType.Undefined, NALinearShapeType.TrueShapeNoMeasures });
        // For fleet routing types, Straight is dropped only for generic fleet routing that uses
        // ArcGIS Online or Portal. Otherwise VehicleRoutingProblem and LocationAllocation also
        // drop TrueShapeAndMeasures; for LocationAllocation, if it is not a fleet routing type,
        // three values are excluded.
        if (solveType.IsAnyFleetRoutingAnalysisType())
        {
            if (solveType.IsGenericFleetRoutingAnalysisType() && isFromAGOLOrPortal)
            {
                //only available for desktop
                excludeOptions.Add(NALinearShapeType.Straight);
            }
        }
        else if (solveType == NASolveType.VehicleRoutingProblem || solveType == NASolveType.LocationAllocation)
        {
            excludeOptions.Add(NALinearShapeType.TrueShapeAndMeasures);
        }

        if (canShowItems)
        {
            // Items appear in enum declaration order, minus the excluded values.
            var items = Enum.GetValues<NALinearShapeType>()
                .Where(shptype => !excludeOptions.Contains(shptype))
                .Select(
                    linearShapeType => LinearShapeTypeVMFactory(linearShapeType, usageForHeterogeneousEndpoints))
                .Where(cbi => cbi is not null);

            foreach (ComboBoxItem cbi in items)
            {
                Add(cbi);
            }
        }

        // The flag is reset before ClearSelectedItem, because RefreshSelectedItem returns early
        // while refilling.
        _isRefilling = false;

        //Clear the selected item to ensure
        ClearSelectedItem();
    }

    /// <summary>
    /// Builds an item from the converter's display text, a 32-pixel image and a tooltip; the
    /// display text must be the same text that ParseLinearShapeType accepts in OnSelectionChange.
    /// </summary>
    private static ComboBoxItem LinearShapeTypeVMFactory(NALinearShapeType linearShapeType, bool usageForHeterogeneousEndpoints)
    {
        string text = NAEnumConverter.LinearShapeTypeToString(linearShapeType);
        object image = NAEnumConverter.LinearShapeTypeToImage(linearShapeType, usageForHeterogeneousEndpoints, 32);
        string tooltip = NAEnumConverter.LinearShapeTypeToTooltipString(linearShapeType);

        return new ComboBoxItem(text, image, tooltip);
    }
    #endregion
}
