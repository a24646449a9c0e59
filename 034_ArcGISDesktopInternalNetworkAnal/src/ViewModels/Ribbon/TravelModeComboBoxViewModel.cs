using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.NA;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
    /// <summary>
    /// View model for the travel mode combo box.
    /// </summary>
    internal sealed class TravelModeComboBoxViewModel : ComboBox, IDisposable
    {
        #region constructors
        /// <summary>
        /// Create a ViewModel instance used to popluate the travel mode combo box control.
        ///   Note: For the combo box to appopriately function, this class's Initialize method must be called immediately after ArcGIS initialization is complete.
        /// </summary>
        public TravelModeComboBoxViewModel()
        {
        }

        /// <summary>
        /// Finalizer. Called by the runtime sometime after the last reference to an instance of this class is released.
        /// </summary>
        ~TravelModeComboBoxViewModel()
        {
            // The finalizer and Dispose share one path, so the _disposed check here and in Dispose
            // keeps the unsubscribe from running twice.
            if (_disposed) return;
            Dispose();
        }
        #endregion constructors


        #region methods
        /// <summary>
        /// Dispose of resources.
        /// </summary>
        public void Dispose()
        {
            // Dispose is idempotent: a second call, whether explicit or from the finalizer,
            // returns before touching the module context.
            if (_disposed) return;
            _disposed = true;
            // The handler is only attached in Initialize, so an instance that was never
            // initialized has nothing to detach.
            if (_initialized)
            {
                NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged -= AnalysisContext_PropertyChanged;
            }
        }

        /// <summary>
        /// Initialize the travel mode combo box, custom tool part one!
        /// Note: This method must be called immediately after ArcGIS initialization is complete.
        /// </summary>
        internal void Initialize()
        {
            // The tooltip is captured before Refill runs, because Refill and RefreshProperties
            // reset Tooltip back to this value.
            _baseTooltip = Tooltip;
            Refill();
            RefreshProperties();
            // The subscription comes after the first fill and selection, so a change event cannot
            // arrive for a combo box that is still empty.
            NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged += AnalysisContext_PropertyChanged;
            _initialized = true;
        }

        //.NET might call this method on the UI thread or a BG thread.
        //PLUGIN WRITE -> UI code executed here isn't necessarily on the UI thread.
        private void AnalysisContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Off the UI thread the handler re-enters itself through the dispatcher and returns,
            // so the item list and selection are only touched on the UI thread. In test mode it
            // runs inline on whatever thread raised the event.
            if (!FrameworkApplication.TestMode && Application.Current.Dispatcher.CheckAccess() == false)
            {
                Application.Current.Dispatcher.Invoke(AnalysisContext_PropertyChanged, System.Windows.Threading.DispatcherPriority.Normal, sender, e);
                return;
            }

            switch (e.PropertyName)
            {
                #region schema definition properties
                // A schema change rebuilds the item list. Refill ends with no selection, so
                // RefreshProperties then reselects the applied travel mode.
                case nameof(AnalysisContext.ActiveNDXSchemaProperties): //aka network dataset schema (and the tool is operating against a solve result, meaning it has an associated network dataset active and opened)
                {
                    Refill();
                    RefreshProperties();
                    break;
                }
                #endregion

                #region solver specific properties
                // Solver properties can change the solve type and the applied travel mode, so the
                // list is rebuilt first and the selection is then restored against the new items.
                case nameof(AnalysisContext.NAGenericProperties):
                {
                    Refill();
                    RefreshProperties();
                    break;
                }
                #endregion
            }
        }

        protected override void OnSelectionChange(ComboBoxItem item)
        {
            base.OnSelectionChange(item);

            TravelModeComboBoxItem travelModeComboBoxItem = item as TravelModeComboBoxItem;
            string selectedItemText = string.Empty;
            if (!string.IsNullOrEmpty(item?.Text))
                selectedItemText = item.Text;

            // A selection made by RefreshSelectedItem echoes back through this override. Comparing
            // against the stored text tells that echo apart from a user pick, so the same mode is
            // not written back to the solver.
            bool wasCausedByProgrammaticChange = (selectedItemText == _refreshingItemText);
            // The marker must be cleared on every call. Otherwise a later user pick of the same
            // text would be mistaken for a programmatic change and ignored.
            _refreshingItemText = string.Empty; //MUST remember to reset it.
            if (wasCausedByProgrammaticChange)
                return;

            // While the context is pushing solver properties into the controls, selection changes
            // are not written back, which avoids a feedback loop.
            if (NetworkAnalysisTransportationModule.AnalysisContext.RefreshingSolverProps)
                return;

            string itemText = selectedItemText;
            // Only real travel mode items carry a Model, so a null or blank item, such as the
            // cleared selection, never reaches the solver.
            if (travelModeComboBoxItem == null || string.IsNullOrEmpty(itemText))
                return;

            AnalysisContext.SetSolverPropertyNotify(NAPropertyType.TravelMode, travelModeComboBoxItem.Model);
        }

        protected override void OnUpdate()
        {
            DoUpdate();
        }

        private void RefreshProperties()
        {
            NDXSchemaProperties ndxSchemaProperties = NetworkAnalysisTransportationModule.AnalysisContext.ActiveNDXSchemaProperties;
            NAGenericProperties naGenericProperties = NetworkAnalysisTransportationModule.AnalysisContext.NAGenericProperties;
            Tooltip = _baseTooltip; //Clear out default or previously set tooltip.  We might set this with a friendlier name below...

            //Located Selected Travel Mode And Associated Friendly Name
            NDXNativeBasedTravelMode appliedNDXNativeBasedTravelMode = TravelModeConverter.NDXNativeBasedTravelModeFromNativeJson(naGenericProperties.AppliedTravelModeJSON);
            NDXNativeBasedTravelMode[] ndxNativeBasedTravelModes = ndxSchemaProperties.NativeBasedTravelModes;
            string srchItemText = string.Empty;
            // If the applied mode has no name, the search text stays empty and the combo box ends
            // up with nothing selected.
            if (!string.IsNullOrEmpty(appliedNDXNativeBasedTravelMode.Name))
            {
                srchItemText = appliedNDXNativeBasedTravelMode.Name; //A little more descriptive than the empty/no value text selection

                //Search for travel mode and assign friendly name if we can locate it.
                foreach (NDXNativeBasedTravelMode ndxNativeBasedTravelMode in ndxNativeBasedTravelModes)
                {
                    if (string.IsNullOrEmpty(ndxNativeBasedTravelMode.Name))
                        continue;
                    if (ndxNativeBasedTravelMode.Name != appliedNDXNativeBasedTravelMode.Name)
                        continue;
                    // The match is by name, so the found schema entry gives the same text as the
                    // applied mode. The TravelMode_Default fallback cannot be reached here,
                    // because empty names are skipped above.
                    srchItemText = ndxNativeBasedTravelMode.Name;
                    if (string.IsNullOrEmpty(srchItemText))
                        srchItemText = CommandsRes.TravelMode_Default;
                    break;
                }
            }
            
            RefreshSelectedItem(srchItemText);
        }

        private void RefreshSelectedItem(string itemText)
        {
            if (string.IsNullOrEmpty(itemText))
                itemText = string.Empty;

            //I'm having to keep this state info for the duration of the guest side's execution of OnSelectionChange which is actually still on the same thread & just a bit later in the code path..
            //..and I'm not able to just set SelectedItem = -1 (or null) and then another item directly after.. (2015-08-28)
            _refreshingItemText = itemText;

            object selectedItem = null;
            if (!string.IsNullOrEmpty(itemText))
            {
                var selItems = ItemCollection.OfType<ComboBoxItem>().Where(cboItem =>
                    cboItem.Text == itemText
                );
                // Only the first item whose Text matches exactly is taken. Duplicate names after
                // Refill would always resolve to the earliest one in sorted order.
                foreach (var selItem in selItems)
                {
                    selectedItem = selItem;
                    break;
                }
            }
            // Assigning null clears the selection. That happens when the text is empty or no item
            // matches.
            SelectedItem = selectedItem;
        }

        internal void DoUpdate()
        {
            // Initialization is done lazily here because the framework calls OnUpdate once the
            // application is up. That is the earliest point where the module context can be read.
            if (!_initialized)
                Initialize();

            //Off unless there is more than one item or native travel modes are defined in the network dataset schema.
            bool comboBoxEnabled = false;
            // With one item or fewer, the box stays enabled only if the schema defines native
            // travel modes. Those modes may have been filtered out of the list by solve type or a
            // missing impedance.
            if (ItemCollection.Count > 1 || NetworkAnalysisTransportationModule.AnalysisContext.ActiveNDXSchemaProperties.NativeBasedTravelModes.Any())
                comboBoxEnabled = true;
            Enabled = comboBoxEnabled;
            NotifyPropertyChanged(() => Enabled);

            base.OnUpdate();
        }

        private void ClearSelectedItem()
        {
            RefreshSelectedItem(string.Empty);
        }

        private void Refill()
        {
            // The stale marker is cleared before Clear(), because clearing may raise a selection
            // change that must not be matched against old text.
            _refreshingItemText = string.Empty;
            Tooltip = _baseTooltip;
            Clear();

            NDXSchemaProperties ndxSchemaProperties = NetworkAnalysisTransportationModule.AnalysisContext.ActiveNDXSchemaProperties;
            NASolveType solveType = NetworkAnalysisTransportationModule.AnalysisContext.SolveType;
            string appliedTravelModeJSON = NetworkAnalysisTransportationModule.AnalysisContext.NAGenericProperties.AppliedTravelModeJSON;

            //Collect the items for the travel modes
            List<ComboBoxItem> comboBoxItemsForTravelModes = new List<ComboBoxItem>();

            //If there is a travel mode JSON whose travel mode name isn't present in the network dataset schema, add an item for it.
            //  NOTE: Otherwise the combo box would default to the empty value
            //        (...which isn't very descriptive for the user while the underlying travel mode is intact)..
            if (!string.IsNullOrWhiteSpace(appliedTravelModeJSON))
            {
                NDXNativeBasedTravelMode appliedNDXNativeBasedTravelMode = TravelModeConverter.NDXNativeBasedTravelModeFromNativeJson(appliedTravelModeJSON);
                // An applied mode whose name is absent from the schema gets its own item, so a
                // custom mode shows by name instead of a blank selection.
                if (!string.IsNullOrWhiteSpace(appliedNDXNativeBasedTravelMode.Name) && ndxSchemaProperties.NativeBasedTravelModes.All(travelMode => travelMode.Name != appliedNDXNativeBasedTravelMode.Name))
                {
                    // TravelModeVMFactory returns null when the mode has no impedance attribute,
                    // so this item can be skipped even though the name is present.
                    ComboBoxItem travelModeCBI = TravelModeVMFactory(appliedNDXNativeBasedTravelMode);
                    if (travelModeCBI != null)
                        comboBoxItemsForTravelModes.Add(travelModeCBI);
                }
            }

            //Add travel modes from the schema definition
            comboBoxItemsForTravelModes.AddRange(ndxSchemaProperties.NativeBasedTravelModes
                .Where(ndxNativeBasedTravelMode =>
                    ndxSchemaProperties.CanApplyTravelModeToSolver(ndxNativeBasedTravelMode, solveType)
                    )
                .Select(TravelModeVMFactory)
            );

            // Nulls from the factory and items with blank text are dropped here, so the sort
            // comparer and the later text matching never see them.
            comboBoxItemsForTravelModes = comboBoxItemsForTravelModes
                .Where(cbi => !string.IsNullOrWhiteSpace(cbi?.Text))
                .ToList();

            //Sort by value
            comboBoxItemsForTravelModes.Sort(
                (itemA, itemB) =>
                    string.Compare(itemA.Text, itemB.Text, StringComparison.Ordinal)
            );

            //Finally add the items to the combobox...
            foreach (ComboBoxItem cboItem in comboBoxItemsForTravelModes)
            {
                Add(cboItem);
            }

            // Refill always leaves nothing selected. The caller decides whether RefreshProperties
            // restores a selection.
            ClearSelectedItem();
        }

        private static ComboBoxItem TravelModeVMFactory(NDXNativeBasedTravelMode ndxNativeBasedTravelMode)
        {
            // A mode without an impedance attribute name gets no item at all.
            if (string.IsNullOrEmpty(ndxNativeBasedTravelMode.ImpedanceAttributeName))
                return null;
            TravelModeComboBoxItem travelModeCBI = new TravelModeComboBoxItem(ndxNativeBasedTravelMode);
            if (!string.IsNullOrWhiteSpace(ndxNativeBasedTravelMode.Description))
                travelModeCBI.Tooltip = ndxNativeBasedTravelMode.Description;
            return travelModeCBI;
        }
        #endregion methods


        #region backing fields
        private bool _disposed;
        private bool _initialized;
        private string _refreshingItemText = string.Empty;
        private string _baseTooltip = string.Empty;
        #endregion backing fields
    }
}
