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
    /// Provides a view model for a combo box control to modify a service area's boundary type value.
    /// </summary>
    internal sealed class OutputGeometryBoundaryTypeComboBoxViewModel : ComboBox, IDisposable
    {
        #region Private Members

        // Standard Dispose() support
        private bool _disposed = false;

        // NA specific
        private bool _initialized = false;

        // Other
        private string _refreshingItemText = string.Empty;

        #endregion

        #region Private Constructors

        /// <summary>
        /// Private class constructor.
        /// </summary>
        private OutputGeometryBoundaryTypeComboBoxViewModel()
        {
        }

        #endregion

        #region IDisposable Implementation

        /// <summary>
        /// This method is automatically called by the CLR when this object
        /// gets garbage collected.
        /// </summary>
        ~OutputGeometryBoundaryTypeComboBoxViewModel()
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
                    // Only an initialized instance attached the handler, so only it detaches it.
                    NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged -= AnalysisContext_PropertyChanged;
                }
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Initializes the view model instance for the possible boundary types value.
        /// </summary>
        internal void Initialize_BoundaryType()
        {
            // Refill the boundary type combo box with the set of possible values to select from...
            Refill_BoundaryType();

            // Refresh the boundary type combo box value using the current service area properties values...
            Refresh_BoundaryType_Properties();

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
                // Re-enters this handler on the UI thread and returns, so the list and selection
                // are only touched on the dispatcher thread outside test mode.
                Application.Current.Dispatcher.Invoke(AnalysisContext_PropertyChanged, System.Windows.Threading.DispatcherPriority.Normal, sender, e);
                return;
            }

            // Take appropriate action which triggered the event...
            switch (e.PropertyName)
            {
                // Boundary choices depend on the geometry type, so any service area property
                // change rebuilds the list before reselecting.
                case (nameof(NetworkAnalysisTransportationModule.AnalysisContext.NAServiceAreaProperties)):
                {
                    // The service area properties changed, so refresh the boundary type value accordingly...
                    this.Refill_BoundaryType();
                    // Must follow the refill, because the refill clears the selection and this
                    // restores it from the current properties.
                    this.Refresh_BoundaryType_Properties();

                    // Schema changes are not handled here, since the boundary list does not depend
                    // on them.
                    break;
                }
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Initialization is deferred to the first framework update; unlike the other two controls
        /// this one is always enabled.
        /// </summary>
        protected override void OnUpdate()
        {
            // Trigger initialization as needed...
            if (_initialized == false)
            {
                this.Initialize_BoundaryType();
            }

            // Set the command state...
            this.Enabled = true;

            // Call base logic...
            base.OnUpdate();
        }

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
            // The refresh marker is consumed by the first selection change after a refresh so
            // later user picks of the same text still go through.
            _refreshingItemText = string.Empty;

            // See whether a change is needed...
            if (isValueChanged == false)
            {
                // A selection set by a refresh matches the marker and is not echoed back to the
                // solver.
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
                    // Determine which boundary type enumeration value which corresponds to the currently selected combo box item...
                    NAServiceAreaBoundaryType selectedBoundaryType = Utility.Converters.NAEnumConverter.ParseBoundaryType(_selectedItemText);
                    // Unparseable text is ignored instead of being sent as Undefined.
                    if (selectedBoundaryType == NAServiceAreaBoundaryType.Undefined)
                    {
                        return;
                    }

                    // Invoke the solver property value change request...
                    AnalysisContext.SetSolverPropertyNotify(NAPropertyType.ServiceArea_BoundaryType, selectedBoundaryType, null);
                }
            }
        }

        /// <summary>
        /// The list is rebuilt each time the drop-down opens so its items and images match the
        /// geometry type at that moment, even if no change event arrived.
        /// </summary>
        protected override void OnDropDownOpened()
        {
            // Trigger conditional refill and selection refresh ...
            this.Refill_BoundaryType();
            // Restores the selection that the refill cleared.
            this.Refresh_BoundaryType_Properties();

            // Invoke base logic...
            base.OnDropDownOpened();
        }

        #endregion

        #region Private Methods

        /// <summary>  
        /// Refresh the boundary type associated with the solver properties.
        /// </summary>  
        private void Refresh_BoundaryType_Properties()
        {
            // Get the corresponding boundary type text value...
            NAServiceAreaProperties naServiceAreaProperties = NetworkAnalysisTransportationModule.AnalysisContext.NAServiceAreaProperties;
            // This text must equal an item's text for the current value to be shown selected; if
            // Dissolve is current but excluded for Line geometry, the control shows no selection.
            string boundaryType = Utility.Converters.NAEnumConverter.BoundaryTypeToString(naServiceAreaProperties.BoundaryType);

            // Refresh the control accordingly...
            this.Refresh_BoundaryType_SelectedItem(boundaryType);
        }

        /// <summary>  
        /// Refreshes the content for the boundary type control selected item.
        /// </summary>  
        private void Refresh_BoundaryType_SelectedItem(string itemText)
        {
            // Make sure that the selected item text isn't null...
            if (string.IsNullOrEmpty(itemText))
            {
                // Normalizes null to empty so the marker compared in OnSelectionChange is never
                // null.
                itemText = String.Empty;
            }

            // Keep track of a corresponding selected item...
            ComboBoxItem selectedComboBoxItem = null;

            // Refresh the currently selected item corresponding to the selected item text...
            _refreshingItemText = itemText;
            // Empty text skips the search and leaves the selection cleared.
            if (String.IsNullOrEmpty(itemText) == false)
            {
                // Get the set of items which have the currently specified boundary type combo box item text...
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
                // Clears the text and index as well so no stale value is shown when nothing
                // matches.
                this.Text = String.Empty;
                this.SelectedIndex = -1;
            }
        }

        /// <summary>  
        /// Clears the content for the boundary type control selected item.
        /// </summary>  
        private void Clear_BoundaryType_SelectedItem()
        {
            // The empty marker makes a resulting null selection event count as a refresh, so
            // nothing is pushed.
            this.Refresh_BoundaryType_SelectedItem(String.Empty);
        }

        /// <summary>
        /// Fills boundary type combo box with the set of values to select from.
        /// </summary>
        private void Refill_BoundaryType()
        {
            // Reset the refreshing text...
            _refreshingItemText = String.Empty;

            // Clear out any existing choices first...
            this.Clear();

            // Re-fill the combo box with the appropriate context specific values...
            NAServiceAreaProperties naServiceAreaProperties = NetworkAnalysisTransportationModule.AnalysisContext.NAServiceAreaProperties;
            // Passed to the factory so each item's image matches the current geometry type.
            NAServiceAreaGeometryType geometryType = naServiceAreaProperties.GeometryType;
            List<NAServiceAreaBoundaryType> excludes = new List<NAServiceAreaBoundaryType> { NAServiceAreaBoundaryType.Undefined };
            // Dissolve is not offered for Line geometry, so Line gives every defined boundary type
            // except Dissolve.
            if (naServiceAreaProperties.GeometryType == NAServiceAreaGeometryType.Line)
            {
                excludes.Add(NAServiceAreaBoundaryType.Dissolve);
            }
            IEnumerable<NAServiceAreaBoundaryType> boundaryTypes = Enum.GetValues<NAServiceAreaBoundaryType>().Where(boundaryType => (excludes.Contains(boundaryType) == false));
            // ToArray fixes the filtered set before the items are built and added.
            IEnumerable<ComboBoxItem> boundaryTypeItems = boundaryTypes.ToArray().Select(boundaryType => BoundaryTypeVMFactory(boundaryType, geometryType)).Where(cbi => cbi != null);
            foreach (ComboBoxItem nextComboBoxItem in boundaryTypeItems)
            {
                // Items are added in the enum's declaration order.
                this.Add(nextComboBoxItem);
            }

            // Clear the currently selected combo box item (i.e., set no current selection)...
            this.Clear_BoundaryType_SelectedItem();
        }

        /// <summary>
        /// Factory method for a new boundary type ComboBoxItem instance.
        /// </summary>
        private static ComboBoxItem BoundaryTypeVMFactory(NAServiceAreaBoundaryType boundaryType, NAServiceAreaGeometryType geometryType = NAServiceAreaGeometryType.Polygon)
        {
            // The display text must round-trip through ParseBoundaryType for a user choice to
            // reach the solver.
            string text = Utility.Converters.NAEnumConverter.BoundaryTypeToString(boundaryType);
            System.Windows.Media.ImageSource image = Utility.Converters.NAEnumConverter.BoundaryTypeToImage(boundaryType, geometryType, "Large");
            string tooltip = Utility.Converters.NAEnumConverter.BoundaryTypeToTooltipString(boundaryType);
            return new ComboBoxItem(text, image, tooltip);
        }

        #endregion
    }
}
