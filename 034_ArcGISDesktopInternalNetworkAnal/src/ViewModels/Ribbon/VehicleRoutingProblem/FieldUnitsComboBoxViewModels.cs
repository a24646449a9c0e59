/*
 * Provides ribbon combo boxes that show and set the time or distance units of vehicle routing
 * fields. The two sealed classes only fix the units domain, and the shared base does the work. On
 * its first update the base builds its unit descriptors, fills the items, selects the one matching
 * the analysis context and subscribes to context changes. Each later change of the vehicle routing
 * properties repeats those three steps on the UI thread. A user's choice is written back to the
 * context, while selections the refresh makes itself are recognised through a remembered item text
 * and ignored.
 */
using System;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon.VehicleRoutingProblem
{
    /// <summary>
    /// The view model for combo box of time field units.
    /// </summary>
    internal sealed class TimeFieldUnitsComboBoxViewModel : FieldUnitsComboBoxViewModelBase
    {
        public TimeFieldUnitsComboBoxViewModel()
          : base(UnitsDomain.Time)
        { }
    }

    /// <summary>
    /// The view model for combo box of distance field units.
    /// </summary>
    internal sealed class DistanceFieldUnitsComboBoxViewModel : FieldUnitsComboBoxViewModelBase
    {
        public DistanceFieldUnitsComboBoxViewModel()
          : base(UnitsDomain.Distance)
        { }
    }

    /// <summary>
    /// The base class of view models of network attribute units combo boxes.
    /// </summary>
    internal abstract class FieldUnitsComboBoxViewModelBase : ArcGIS.Desktop.Framework.Contracts.ComboBox, IDisposable
    {
        private bool _disposed;
        /// <summary>
        /// Set only after the first Initialize has attached the handler, and Dispose checks it to
        /// decide whether there is a handler to detach.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// Holds the text of the item the code itself is about to select, so OnSelectionChange can
        /// tell such selections from user ones, and it is reset after each comparison.
        /// </summary>
        private string _refreshingItemText = string.Empty;

        protected FieldUnitsComboBoxViewModelBase(UnitsDomain unitsDomain)
        {
            UnitsDomain = unitsDomain;
        }

        ~FieldUnitsComboBoxViewModelBase()
        {
            if (!_disposed)
                Dispose();
        }

        public void Dispose()
        {
            if (_disposed)
                return;

            // The flag is set before unsubscribing, so a repeated call returns at once.
            _disposed = true;
            if (_initialized)
                NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged -= AnalysisContext_PropertyChanged;
        }

        internal void Initialize()
        {
            if (_initialized)
                return;

            // Descriptors must exist before Refill builds items from them, and items must exist
            // before RefreshProperties can find one to select, and the handler is attached only
            // once the list is ready.
            UpdateUnitsDescriptors();
            Refill();
            RefreshProperties();
            NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged += AnalysisContext_PropertyChanged;
            _initialized = true;
        }

        protected UnitsDomain UnitsDomain { get; }

        protected NetworkAttributeUnitsDescriptor[] UnitsDescriptors { get; set; }

        /// <summary>
        /// The time domain maps to the time units property, and every other domain maps to the
        /// distance units property.
        /// </summary>
        protected NAPropertyType PropertyType => UnitsDomain == UnitsDomain.Time
                                                   ? NAPropertyType.FleetRouting_TimeUnits
                                                   : NAPropertyType.FleetRouting_DistanceUnits;

        private void AnalysisContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Check if caller is not the GUI thread
            if (!FrameworkApplication.TestMode && !System.Windows.Application.Current.Dispatcher.CheckAccess())
            {
                // Marshal the Update call to the GUI thread
                System.Windows.Application.Current.Dispatcher.Invoke(
                  System.Windows.Threading.DispatcherPriority.Normal,
                  new Action<object, PropertyChangedEventArgs>(AnalysisContext_PropertyChanged),
                  sender, e);
                return;
            }

            switch (e.PropertyName)
            {
                // Only a change of the whole vehicle routing properties object triggers a rebuild,
                // and other property names are ignored.
                case "NAVehicleRoutingProblemProperties":
                    UpdateUnitsDescriptors();
                    Refill();
                    RefreshProperties();
                    break;
            }
        }

        protected override void OnSelectionChange(ComboBoxItem item)
        {
            base.OnSelectionChange(item);

            string itemText = string.Empty;
            if (!string.IsNullOrEmpty(item?.Text))
                itemText = item.Text;

            // set SelectedItem, and then the selection event raised, the _refreshingItemText value is itemText instead of string.Empty.
            bool refreshing = itemText != _refreshingItemText;
            _refreshingItemText = string.Empty;

            if (refreshing)
            {
                // No need to call HandleSelectionChange while the properties are being refreshed
                var analysisContext = NetworkAnalysisTransportationModule.AnalysisContext;
                // Writing back is also skipped while the context itself is refreshing solver
                // properties.
                if (!analysisContext.RefreshingSolverProps)
                {
                    // The user chose a new item from the combo box to set
                    var unitsName = itemText;
                    if (!string.IsNullOrEmpty(unitsName))
                    {
                        // Find the currently selected item
                        var selected = UnitsDescriptors.FirstOrDefault(
                            ud => ud.LocalizedName == unitsName);
                        // Unknown text, or a descriptor from another units domain, leaves the
                        // solver property unchanged.
                        if (selected == null || selected.DomainEnumValue != UnitsDomain)
                            return;

                        AnalysisContext.SetSolverPropertyNotify(PropertyType, selected, null);
                    }
                }
            }
        }

        /// <summary>
        /// Occurs when button state current description text. This can occur due to changing state.
        /// </summary>
        protected override void OnUpdate()
        {
            // Initialization is lazy, so the first framework update builds the list and attaches
            // the handler.
            if (!_initialized)
                Initialize();

            Enabled = true;
            base.OnUpdate();
        }

        private void RefreshProperties()
        {
            var analysisContext = NetworkAnalysisTransportationModule.AnalysisContext;
            var props = analysisContext.NAVehicleRoutingProblemProperties;

            esriNetworkAttributeUnits units = UnitsDomain == UnitsDomain.Time
                                                ? props.TimeFieldUnits
                                                : props.DistanceFieldUnits;

            // If no descriptor matches the current units, or it belongs to another domain, the
            // empty text clears the selection.
            var unitsDescriptor = UnitsDescriptors.FirstOrDefault(
                ud => ud.EnumValue == units);
            var itemText = string.Empty;
            if (unitsDescriptor != null && unitsDescriptor.DomainEnumValue == UnitsDomain)
                itemText = unitsDescriptor.LocalizedName;

            RefreshSelectedItem(itemText);
        }

        private void RefreshSelectedItem(string itemText)
        {
            // Null becomes empty, so the stored text and the comparison in OnSelectionChange share
            // one value for no selection.
            if (string.IsNullOrEmpty(itemText))
                itemText = string.Empty;

            _refreshingItemText = itemText;

            object selectedItem = null;
            if (!string.IsNullOrEmpty(itemText))
            {
                // The first item whose text matches exactly is chosen, and when none matches
                // SelectedItem becomes null.
                selectedItem = ItemCollection.OfType<ComboBoxItem>().Where(
                  cboItem => cboItem.Text == itemText).FirstOrDefault();
            }
            SelectedItem = selectedItem;
        }

        private void ClearSelectedItem()
        {
            RefreshSelectedItem(string.Empty);
        }

        private void UpdateUnitsDescriptors()
        {
            if (UnitsDomain == UnitsDomain.Distance)
            {
                var analysisContext = NetworkAnalysisTransportationModule.AnalysisContext;
                // Distance units are limited to the candidates the current properties allow, and a
                // null candidate list yields no descriptors instead of failing.
                var candidateUnits = analysisContext.NAVehicleRoutingProblemProperties.CandidateDistanceFieldUnits?.Select(i => (esriNetworkAttributeUnits)i).ToArray() ?? Array.Empty<esriNetworkAttributeUnits>();
                var customUnitsDescriptors = Internal.Catalog.PropertyPages.NetworkDataset
                  .NetworkAttributeUnitsEnumManager
                  .CustomNetworkAttributeUnitsDescriptorsFactory(
                    candidateUnits);
                UnitsDescriptors = customUnitsDescriptors?.ToArray() ?? Array.Empty<NetworkAttributeUnitsDescriptor>();
                return;
            }

            // Time units are every known descriptor of this domain except the unknown value.
            UnitsDescriptors = Internal.Catalog.PropertyPages.NetworkDataset.NetworkAttributeUnitsEnumManager.NetworkAttributeUnitsDescriptors?.Where(
                u => u.DomainEnumValue == UnitsDomain && u.EnumValue != esriNetworkAttributeUnits.esriNAUUnknown)
                .ToArray();
        }

        private void Refill()
        {
            // Resetting first means selection events raised while clearing, whose text is empty,
            // match the stored text and are ignored.
            _refreshingItemText = string.Empty;
            Clear();
            var itemsList = UnitsDescriptors.Select(UnitsVMFactory).ToList();
            // Items without text are dropped, including the null produced for unknown units.
            foreach (var item in itemsList.Where(cbi => !string.IsNullOrWhiteSpace(cbi?.Text)))
                Add(item);
            // The selection starts empty, and RefreshProperties picks the current units
            // afterwards.
            ClearSelectedItem();
        }

        private static ComboBoxItem UnitsVMFactory(
          NetworkAttributeUnitsDescriptor unitsDescriptor)
        {
            var itemText = unitsDescriptor.LocalizedName;
            // Unknown units yield null so that Refill can filter them out.
            return unitsDescriptor.EnumValue != esriNetworkAttributeUnits.esriNAUUnknown
                     ? new ComboBoxItem(itemText)
                     : null;
        }
    }
}
