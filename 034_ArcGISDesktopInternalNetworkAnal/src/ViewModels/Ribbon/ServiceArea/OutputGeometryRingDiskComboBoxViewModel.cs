using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon.ServiceArea
{
    /// <summary>
    /// Provides a view model for a combo box control to modify a service area's topology type value.
    /// </summary>
    internal sealed class OutputGeometryRingDiskComboBoxViewModel : OutputGeometryPropertyComboBoxViewModelBase, IDisposable
    {
        #region Private Members

        // Standard Dispose() support
        private bool _disposed = false;

        // NA specific
        private bool _initialized = false;
        /// <summary>
        /// Only updated by Refresh_TopologyType_Properties: true just for Polygon or PolygonAndLine
        /// geometry. OnUpdate copies it into Enabled.
        /// </summary>
        private bool _enabled = false;

        // Other
        private string _refreshingItemText = string.Empty;

        #endregion

        #region Private Constructors

        /// <summary>
        /// Private class constructor.
        /// </summary>
        private OutputGeometryRingDiskComboBoxViewModel()
        {
        }

        #endregion

        #region IDisposable Implementation

        /// <summary>
        /// This method is automatically called by the CLR when this object
        /// gets garbage collected.
        /// </summary>
        ~OutputGeometryRingDiskComboBoxViewModel()
        {
            // The finalizer may run on the GC thread; it only unsubscribes, and skips the call
            // when Dispose already ran.
            if (_disposed == false)
            {
                Dispose();
            }
        }

        /// <summary>
        /// Called by managed code to release the managed and unmanaged resources
        /// maintained by the CLR Environment instance.
        /// </summary>
        public void Dispose()
        {
            if (_disposed == false)
            {
                // Set first so repeated Dispose calls and the finalizer do nothing further.
                _disposed = true;

                // Remove any existing property change event subscriptions...
                if (_initialized == true)
                {
                    // Only an initialized instance attached the handler.
                    NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged -= AnalysisContext_PropertyChanged;
                }
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Initializes the view model instance for the possible topology types value.
        /// </summary>
        internal void Initialize_TopologyType()
        {
            // Refill the topology type combo box with the set of possible values to select from...
            Refill_TopologyType();

            // Refresh the topology type combo box value using the current service area properties values...
            Refresh_TopologyType_Properties();

            // Listen for property change events on the analysis context component...
            NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged += AnalysisContext_PropertyChanged;

            // Mark initialization complete...
            this._initialized = true;
        }

        #endregion

        #region Event Handler Methods

        /// <summary>
        /// Handle the analysis context manager change event to refresh values as appropriate.
        /// </summary>
        private void AnalysisContext_PropertyChanged(
            object sender,
            PropertyChangedEventArgs e)
        {
            // Pump the event handling to the main UI thread for a UI trigger only if absolutely necessary...
            if (FrameworkApplication.TestMode == false &&
                Application.Current.Dispatcher.CheckAccess() == false)
            {
                // Re-enters this handler on the UI thread and returns, so the control is only
                // changed on the dispatcher thread outside test mode.
                Application.Current.Dispatcher.Invoke(AnalysisContext_PropertyChanged, System.Windows.Threading.DispatcherPriority.Normal, sender, e);
                return;
            }

            // Take appropriate action which triggered the event...
            switch (e.PropertyName)
            {
                // Refill clears the selection, and it is put back from the current service area
                // properties right after.
                case (nameof(NetworkAnalysisTransportationModule.AnalysisContext.ActiveNDXSchemaProperties)):
                {
                    // The topology types could be impacted by the NDX solver schema properties...
                    Refill_TopologyType();

                    // Restore the selection from the current service area properties...
                    Refresh_TopologyType_Properties();

                    break;
                }
                // Only the selection and enabled state change here; the item list is kept.
                case (nameof(NetworkAnalysisTransportationModule.AnalysisContext.NAServiceAreaProperties)):
                {
                    // The service area properties changed, so refresh the topology type value accordingly...
                    Refresh_TopologyType_Properties();

                    // Other property names are ignored.
                    break;
                }
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Initialization is deferred to the first framework update.
        /// </summary>
        protected override void OnUpdate()
        {
            // Trigger initialization as needed...
            if (_initialized == false)
            {
                // Runs once; later updates only reapply the enabled state.
                this.Initialize_TopologyType();
            }

            // Set the command state...
            this.Enabled = _enabled;

            // Call base logic...
            base.OnUpdate();
        }

        /// <summary>
        /// Shares the refresh-marker scheme used by the other service area combo boxes.
        /// </summary>
        protected override void OnSelectionChange(ComboBoxItem item)
        {
            // Call base logic...
            base.OnSelectionChange(item);

            // Get the currently selected text value...
            string itemText = String.Empty;
            // A null item or empty text is treated as no selection.
            if ((String.IsNullOrEmpty(item?.Text) == false))
            {
                itemText = item.Text;
            }

            // Determine whether this selection change is do to pro refreshing...
            bool isValueChanged = (itemText != _refreshingItemText);
            // The marker is consumed by the first selection change after a refresh.
            _refreshingItemText = string.Empty;

            // See whether a change is needed...
            if (isValueChanged == false)
            {
                // A refresh-driven selection is not echoed back to the solver.
                return;
            }

            // See whether solver properties are in flux...
            if (NetworkAnalysisTransportationModule.AnalysisContext.RefreshingSolverProps == false)
            {
                // Writes are skipped while solver properties are being refreshed, and an empty
                // selection is never written.
                string _selectedItemText = itemText;
                if (String.IsNullOrEmpty(_selectedItemText) == false)
                {
                    // Determine which topology type enumeration value which corresponds to the currently selected combo box item...
                    NAServiceAreaTopologyType selectedTopologyType = Utility.Converters.NAEnumConverter.ParseTopologyType(_selectedItemText);
                    // Unparseable text is ignored instead of being sent as Undefined.
                    if (selectedTopologyType == NAServiceAreaTopologyType.Undefined)
                    {
                        return;
                    }

                    // Invoke the solver property value change request...
                    AnalysisContext.SetSolverPropertyNotify(NAPropertyType.ServiceArea_TopologyType, selectedTopologyType, null);
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>  
        /// Refresh the topology type associated with the solver properties.
        /// </summary>  
        private void Refresh_TopologyType_Properties()
        {
            // Get the current values...
            NAServiceAreaProperties naServiceAreaProperties = NetworkAnalysisTransportationModule.AnalysisContext.NAServiceAreaProperties;

            // Manage the topology type enabled state from the service area properties...
            _enabled = ((naServiceAreaProperties.GeometryType == NAServiceAreaGeometryType.Polygon) ||
                        (naServiceAreaProperties.GeometryType == NAServiceAreaGeometryType.PolygonAndLine));

            // Get the formatted topology type text for the current value...
            string topologyType = Utility.Converters.NAEnumConverter.TopologyTypeToString(naServiceAreaProperties.TopologyType);

            // Refresh the control accordingly...
            this.Refresh_TopologyType_SelectedItem(topologyType);
        }

        /// <summary>  
        /// Refreshes the content for the topology type control selected item.
        /// </summary>  
        private void Refresh_TopologyType_SelectedItem(string itemText)
        {
            // Make sure that the selected item text isn't null...
            if (string.IsNullOrEmpty(itemText))
            {
                // Normalizes null to empty so the refresh marker is never null.
                itemText = String.Empty;
            }

            // Keep track of a corresponding selected item...
            ComboBoxItem selectedComboBoxItem = null;

            // Refresh the currently selected item corresponding to the selected item text...
            _refreshingItemText = itemText;
            // Empty text skips the search and leaves the selection cleared.
            if (String.IsNullOrEmpty(itemText) == false)
            {
                // Get the set of items which have the currently specified topology type combo box item text...
                IEnumerable<ComboBoxItem> selectedComboBoxItems = this.ItemCollection.OfType<ComboBoxItem>().Where(cboItem => { return (cboItem.Text == itemText); });

                // Select the first item found, if any...
                foreach (ComboBoxItem cboItem in selectedComboBoxItems)
                {
                    // Only the first item with matching text is selected.
                    selectedComboBoxItem = cboItem;
                    break;
                }
            }

            // Select the specified item in the property window content, on the main UI thread...
            this.SelectedItem = selectedComboBoxItem;

            // Update the combo box control accordingly if no matching item was found...
            if (selectedComboBoxItem == null)
            {
                // Clears the text and index so no stale value is shown when nothing matches.
                this.Text = String.Empty;
                this.SelectedIndex = -1;
            }
        }

        /// <summary>  
        /// Clears the content for the topology type control selected item.
        /// </summary>  
        private void Clear_TopologyType_SelectedItem()
        {
            // The empty marker makes a resulting null selection event count as a refresh.
            this.Refresh_TopologyType_SelectedItem(String.Empty);
        }

        /// <summary>
        /// Fills topology type combo box with the set of values to select from.
        /// </summary>
        private void Refill_TopologyType()
        {
            // Reset the refreshing text...
            _refreshingItemText = String.Empty;

            // Clear out any existing choices first...
            this.Clear();

            // Re-fill the combo box with the appropriate context specific values...
            IEnumerable<NAServiceAreaTopologyType> topologyTypes = Enum.GetValues<NAServiceAreaTopologyType>().Where(topologyType => (topologyType != NAServiceAreaTopologyType.Undefined));
            // Every defined topology type except Undefined is offered, independent of schema or
            // geometry.
            IEnumerable<ComboBoxItem> topologyTypeItems = topologyTypes.Select(TopologyTypeVMFactory).Where(cbi => cbi != null);
            foreach (ComboBoxItem nextComboBoxItem in topologyTypeItems)
            {
                // Items are added in the enum's declaration order.
                this.Add(nextComboBoxItem);
            }

            // Clear the currently selected combo box item (i.e., set no current selection)...
            this.Clear_TopologyType_SelectedItem();
        }

        /// <summary>
        /// Factory method for a new topology type ComboBoxItem instance.
        /// </summary>
        private static ComboBoxItem TopologyTypeVMFactory(NAServiceAreaTopologyType topologyType)
        {
            // The display text must round-trip through ParseTopologyType and match the refreshed
            // value text.
            string text = Utility.Converters.NAEnumConverter.TopologyTypeToString(topologyType);
            System.Windows.Media.ImageSource image = Utility.Converters.NAEnumConverter.TopologyTypeToImage(topologyType, "Large");
            string tooltip = Utility.Converters.NAEnumConverter.TopologyTypeToTooltipString(topologyType);
            return new ComboBoxItem(text, image, tooltip);
        }

        #endregion
    }
}
