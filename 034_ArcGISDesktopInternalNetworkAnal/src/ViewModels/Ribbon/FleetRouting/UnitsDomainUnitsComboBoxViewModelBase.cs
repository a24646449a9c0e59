/*
 * Shared base for ribbon combo boxes that pick the fleet-routing distance or time units, chosen by
 * the UnitsDomain given to the constructor. On the first OnUpdate, Initialize loads the unit
 * descriptors, fills the items from them, selects the item matching the context's current units
 * and subscribes to PropertyChanged, which repeats those steps for vehicle routing, last mile
 * delivery or waste collection changes. A user's pick is mapped back to a descriptor by localized
 * name and written to the context.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Framework;
using Application = System.Windows.Application;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon.FleetRouting
{
  internal abstract class UnitsDomainUnitsComboBoxViewModelBase : ComboBox, IDisposable
  {
    private bool _disposed;
    private bool _initialized;
    /// <summary>
    /// Text of the item the code last selected itself; OnSelectionChange compares against it once
    /// and then resets it, so a programmatic selection is not written back to the solver.
    /// </summary>
    private string _refreshingItemText = string.Empty;

    #region Constructor

    protected UnitsDomainUnitsComboBoxViewModelBase(UnitsDomain unitsDomain)
    {
      this.UnitsDomain = unitsDomain;
    }

    #endregion

    #region IDisposable Members

    ~UnitsDomainUnitsComboBoxViewModelBase()
    {
      if (!_disposed)
        this.Dispose();
    }

    public void Dispose()
    {
      if (!_disposed)
      {
        _disposed = true;

        // The handler is attached only inside Initialize, so there is nothing to detach before
        // that.
        if (_initialized)
          NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged -= AnalysisContext_PropertyChanged;
      }
    }

    #endregion

    #region Internal Methods

    internal void Initialize()
    {
      if (_initialized)
        return;

      // Order matters: Refill builds items from UnitsDescriptors, and RefreshProperties can only
      // select an item that Refill has already added.
      UpdateUnitsDescriptors();
      Refill();
      RefreshProperties();

      // Hook up event
      NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged += AnalysisContext_PropertyChanged;

      _initialized = true;
    }

    #endregion

    #region Protected Properties

    protected UnitsDomain UnitsDomain { get; }

    protected NetworkAttributeUnitsDescriptor[] UnitsDescriptors { get; set; }

    #endregion

    #region Protected Members

    protected NAPropertyType PropertyType
    {
      get
      {
        // Any domain other than Time maps to the distance units property.
        if (this.UnitsDomain != UnitsDomain.Time)
          return NAPropertyType.FleetRouting_DistanceUnits;
        else
          return NAPropertyType.FleetRouting_TimeUnits;
      }
    }

    #endregion

    #region Implementation

    /// <summary>
    /// Based on the value of <paramref name="e"/>, refresh the view model properties.
    /// </summary>
    /// <param name="sender"> </param>
    /// <param name="e"> The event args to compare with known property names. </param>
    private void AnalysisContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Outside test mode, a call from another thread is re-run synchronously on the UI dispatcher
      // and the original call returns.
      if (!FrameworkApplication.TestMode)
      {
        if (!Application.Current.Dispatcher.CheckAccess())
        {
          // background thread - try again on gui thread
          System.Windows.Application.Current.Dispatcher.Invoke(() => AnalysisContext_PropertyChanged(sender, e), System.Windows.Threading.DispatcherPriority.Normal);
          return;
        }
      }

      switch (e.PropertyName)
      {
        // Schema changes leave the items and the selection untouched.
        case nameof(AnalysisContext.ActiveNDXSchemaProperties):

          // Do nothing
          break;

        // Any of these three property sets rebuilds the descriptors, refills the items and
        // reselects the current units, in the same order as Initialize.
        case nameof(AnalysisContext.NAVehicleRoutingProblemProperties):
        case nameof(AnalysisContext.NALastMileDeliveryProperties):
        case nameof(AnalysisContext.NAWasteCollectionProperties):
          UpdateUnitsDescriptors();
          Refill();
          RefreshProperties();
          break;
      }
    }

    // Set the units when the text changes
    protected override void OnSelectionChange(ComboBoxItem item)
    {
      base.OnSelectionChange(item);

      var currentEntryText = string.Empty;
      if (!string.IsNullOrEmpty(item?.Text))
        currentEntryText = item.Text;

      // Don't allow a change if the value was just changed by solver property or the texts are the same
      bool textChanged = currentEntryText != _refreshingItemText;
      // Reset after a single comparison so that the suppression covers only one selection event.
      _refreshingItemText = string.Empty;
      if (!textChanged)
        return;

      // Nothing is written while the context reports RefreshingSolverProps, and an empty selection
      // is never written.
      if (!NetworkAnalysisTransportationModule.AnalysisContext.RefreshingSolverProps)
      {
        string unitsName = currentEntryText;
        if (!string.IsNullOrEmpty(unitsName))
        {
          // Matching is by LocalizedName, and the first descriptor whose name equals the item text
          // wins.
          NetworkAttributeUnitsDescriptor focusUnits = this.UnitsDescriptors.FirstOrDefault((NetworkAttributeUnitsDescriptor ud) => ud.LocalizedName == unitsName);

          // An unknown name or a descriptor from the other domain leaves the solver property
          // unchanged.
          if (focusUnits == null || focusUnits.DomainEnumValue != this.UnitsDomain)
            return;

          // The descriptor object itself, not its enum value, is passed as the new value for the
          // domain's units property.
          AnalysisContext.SetSolverPropertyNotify(this.PropertyType, focusUnits);
        }
      }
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

    /// <summary>
    /// Refreshes the selected units with their current value.
    /// </summary>
    private void RefreshProperties()
    {
      NAPropertyType propertyType = this.UnitsDomain == UnitsDomain.Time ? NAPropertyType.FleetRouting_TimeUnits : NAPropertyType.FleetRouting_DistanceUnits;
      var units = (esriNetworkAttributeUnits)NetworkAnalysisTransportationModule.AnalysisContext.QueryFleetRoutingProperty(propertyType);
      NetworkAttributeUnitsDescriptor unitDescriptor = this.UnitsDescriptors.FirstOrDefault((NetworkAttributeUnitsDescriptor ud) => ud.EnumValue == units);
      string unitName = string.Empty;
      // If no descriptor has the queried enum value, or it belongs to the other domain, the name
      // stays empty and the selection is cleared.
      if (unitDescriptor!= null && unitDescriptor.DomainEnumValue == this.UnitsDomain)
        unitName = unitDescriptor.LocalizedName;
      RefreshSelectedItem(unitName);
    }

    private void RefreshSelectedItem(string itemText)
    {
      // if null or empty than clear the ComboBox
      if (string.IsNullOrEmpty(itemText))
        itemText = string.Empty;

      // Recorded before SelectedItem changes so that, if setting it raises OnSelectionChange, that
      // call sees matching text and returns without writing.
      _refreshingItemText = itemText;

      // find a ComboBoxItem with the specified Item

      object newItem = null;
      if (!string.IsNullOrEmpty(itemText))
      {
        // Takes the first item whose Text equals the name; with no match newItem stays null and
        // nothing is selected.
        foreach (var cboItem in this.ItemCollection.OfType<ComboBoxItem>().Where(cboItem => cboItem.Text == itemText))
        {
          newItem = cboItem;
          break;
        }
      }

      base.SelectedItem = newItem;
    }

    private void ClearSelectedItem()
    {
      RefreshSelectedItem(string.Empty);
    }

    private void UpdateUnitsDescriptors()
    {
      // Distance units come from the context's candidate list; a null query result or a null
      // factory result becomes an empty array so Refill can iterate it.
      if (this.UnitsDomain == UnitsDomain.Distance)
      {
        esriNetworkAttributeUnits[] units = NetworkAnalysisTransportationModule.AnalysisContext.QueryFleetRoutingCandidateDistanceUnits() ?? Array.Empty<esriNetworkAttributeUnits>();
        NetworkAttributeUnitsDescriptor[] unitsDescriptors = NetworkAttributeUnitsEnumManager.CustomNetworkAttributeUnitsDescriptorsFactory(units)?.ToArray();
        if (unitsDescriptors == null)
          unitsDescriptors = Array.Empty<NetworkAttributeUnitsDescriptor>();
        this.UnitsDescriptors = unitsDescriptors;
      }
      else
      {
        this.UnitsDescriptors = NetworkAttributeUnitsEnumManager.NetworkAttributeUnitsDescriptors?
          .Where(u => u.DomainEnumValue == this.UnitsDomain &&
                      u.EnumValue != esriNetworkAttributeUnits.esriNAUDecimeters)
          .ToArray();
      }
    }

    private void Refill()
    {
      this._refreshingItemText = string.Empty;
      this.Clear();

      var comboBoxContentItems = new List<ComboBoxItem>();
      foreach (NetworkAttributeUnitsDescriptor unitsDescriptor in this.UnitsDescriptors)
      {
        ComboBoxItem comboBoxContentItem = UnitsVMFactory(unitsDescriptor);
        if (comboBoxContentItem != null)
          comboBoxContentItems.Add(comboBoxContentItem);
      }

      // remove empty item, should not happen
      comboBoxContentItems = comboBoxContentItems.Where(cbi => !string.IsNullOrWhiteSpace(cbi?.Text)).ToList();

      foreach (ComboBoxItem comboBoxContentItem in comboBoxContentItems)
        this.Add(comboBoxContentItem);

      // Leaves nothing selected; both callers run RefreshProperties next to pick the current
      // units.
      this.ClearSelectedItem();
    }

    private static ComboBoxItem UnitsVMFactory(NetworkAttributeUnitsDescriptor unitsDescriptor)
    {
      string text = unitsDescriptor.LocalizedName;

      // esriNAUUnknown yields no item; Refill drops that null and also any item whose text is
      // null, empty or whitespace.
      if (unitsDescriptor.EnumValue == esriNetworkAttributeUnits.esriNAUUnknown)
        return null;
      return new ComboBoxItem(text);
    }

    #endregion
  }
}
