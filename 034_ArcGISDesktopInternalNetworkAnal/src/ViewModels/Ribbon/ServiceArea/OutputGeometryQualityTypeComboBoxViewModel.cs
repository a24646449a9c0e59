using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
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
    /// Provides a view model for a combo box control to modify a service area's quality type value.
    /// </summary>
    internal sealed class OutputGeometryQualityTypeComboBoxViewModel : OutputGeometryPropertyComboBoxViewModelBase, IDisposable
    {
        #region Private Members

        // Standard Dispose() support
        private bool _disposed = false;

        // NA specific
        private bool _initialized = false;
        /// <summary>
        /// Only updated by Refresh_QualityType_Properties, which sets it true when the geometry
        /// type is Polygon or PolygonAndLine; OnUpdate copies it into Enabled, so the control stays
        /// disabled until the first refresh runs.
        /// </summary>
        private bool _enabled = false;

        // Other
        private string _refreshingItemText = string.Empty;

        #endregion

        #region Private Constructors

        /// <summary>
        /// Private class constructor.
        /// </summary>
        private OutputGeometryQualityTypeComboBoxViewModel()
        {
        }

        #endregion

        #region IDisposable Implementation

        /// <summary>
        /// This method is automatically called by the CLR when this object
        /// gets garbage collected.
        /// </summary>
        ~OutputGeometryQualityTypeComboBoxViewModel()
        {
            // The finalizer may run on the GC thread; it only unsubscribes, and skips the call
            // when Dispose already ran so the handler is never removed twice.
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
                // Set before unsubscribing so a repeated Dispose call, or the finalizer after an
                // explicit Dispose, does nothing.
                _disposed = true;

                // Remove any existing property change event subscriptions...
                if (_initialized == true)
                {
                    // The handler is attached only in Initialize_QualityType, so without
                    // initialization there is nothing to detach.
                    NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged -= AnalysisContext_PropertyChanged;
                }
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Initializes the view model instance for the possible quality types value.
        /// </summary>
        internal void Initialize_QualityType()
        {
            // Refill the quality type combo box with the set of possible values to select from...
            Refill_QualityType();

            // Refresh the quality type combo box value using the current service area properties values...
            Refresh_QualityType_Properties();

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
                // Re-enters this same handler on the UI thread and returns, so the switch below
                // always runs on the dispatcher thread outside test mode. Invoke blocks the
                // raising thread until the UI thread has handled the change.
                Application.Current.Dispatcher.Invoke(AnalysisContext_PropertyChanged, System.Windows.Threading.DispatcherPriority.Normal, sender, e);
                return;
            }

            // Take appropriate action which triggered the event...
            switch (e.PropertyName)
            {
                // A schema change can add or remove the Low choice, so the whole list is rebuilt.
                // The rebuild leaves no selection, so the current value is put back right after it.
                case (nameof(NetworkAnalysisTransportationModule.AnalysisContext.ActiveNDXSchemaProperties)):
                {
                    // The NDX solver schema property values changed, so refresh the quality type values accordingly...
                    Refill_QualityType();
                    Refresh_QualityType_Properties();

                    break;
                }
                // Only the selection and enabled state change here; the item list is kept as it
                // is.
                case (nameof(NetworkAnalysisTransportationModule.AnalysisContext.NAServiceAreaProperties)):
                {
                    // The service area properties changed, so refresh the quality type accordingly...
                    Refresh_QualityType_Properties();

                    break;
                }
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Initialization is deferred to the first update so the analysis context is read only once
        /// the framework starts polling the control.
        /// </summary>
        protected override void OnUpdate()
        {
            // Trigger initialization as needed...
            if (_initialized == false)
            {
                this.Initialize_QualityType();
            }

            // Set the command state...
            this.Enabled = _enabled;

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
            // The marker is consumed by the first selection change after a refresh, whether or not
            // it matched, so a later real user pick of the same text is still pushed.
            _refreshingItemText = string.Empty;

            // See whether a change is needed...
            if (isValueChanged == false)
            {
                // This selection came from a programmatic refresh, so writing it back to the
                // solver would echo the value it was just read from.
                return;
            }

            // See whether solver properties are in flux...
            if (NetworkAnalysisTransportationModule.AnalysisContext.RefreshingSolverProps == false)
            {
                // While solver properties are being refreshed, selection changes are not written
                // back; an empty selection is never written.
                string _selectedItemText = itemText;
                if (String.IsNullOrEmpty(_selectedItemText) == false)
                {
                    // Determine which quality type enumeration value which corresponds to the currently selected combo box item...
                    NAServiceAreaQualityType selectedQualityType = Utility.Converters.NAEnumConverter.ParseQualityType(_selectedItemText);
                    // Text that does not parse to a known quality type is ignored rather than sent
                    // to the solver.
                    if (selectedQualityType == NAServiceAreaQualityType.Undefined)
                    {
                        return;
                    }

                    // Invoke the solver property value change request...
                    AnalysisContext.SetSolverPropertyNotify(NAPropertyType.ServiceArea_QualityType, selectedQualityType, null);
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>  
        /// Refresh the quality type associated with the solver properties.
        /// </summary>  
        private void Refresh_QualityType_Properties()
        {
            // Get the current values...
            NAServiceAreaProperties naServiceAreaProperties = NetworkAnalysisTransportationModule.AnalysisContext.NAServiceAreaProperties;

            // Manage the quality type enabled state from the service area properties...
            _enabled = ((naServiceAreaProperties.GeometryType == NAServiceAreaGeometryType.Polygon) ||
                        (naServiceAreaProperties.GeometryType == NAServiceAreaGeometryType.PolygonAndLine));

            // Get the formatted quality type text for the current value...
            string qualityType = Utility.Converters.NAEnumConverter.QualityTypeToString(naServiceAreaProperties.QualityType);

            // Refresh the control accordingly...
            Refresh_QualityType_SelectedItem(qualityType);
        }

        /// <summary>  
        /// Refreshes the content for the quality type control selected item.
        /// </summary>  
        private void Refresh_QualityType_SelectedItem(string itemText)
        {
            // Make sure that the selected item text isn't null...
            if (string.IsNullOrEmpty(itemText))
            {
                // Normalizes null to empty so the refresh marker compared in OnSelectionChange is
                // never null.
                itemText = String.Empty;
            }

            // Keep track of a corresponding selected item...
            ComboBoxItem selectedComboBoxItem = null;

            // Refresh the currently selected item corresponding to the selected item text...
            _refreshingItemText = itemText;
            // Empty text skips the search and falls through to clearing the selection.
            if (String.IsNullOrEmpty(itemText) == false)
            {
                // Get the set of items which have the currently specified quality type combo box item text...
                IEnumerable<ComboBoxItem> selectedComboBoxItems = this.ItemCollection.OfType<ComboBoxItem>().Where(cboItem => { return (cboItem.Text == itemText); });

                // Select the first item found, if any...
                foreach (ComboBoxItem cboItem in selectedComboBoxItems)
                {
                    // Only the first item with matching text is used; duplicate display texts
                    // would make later ones unreachable.
                    selectedComboBoxItem = cboItem;
                    break;
                }
            }

            // Select the specified item in the property window content, on the main UI thread...
            this.SelectedItem = selectedComboBoxItem;

            // Update the combo box control accordingly if no matching item was found...
            if (selectedComboBoxItem == null)
            {
                // Clearing the text and index as well guarantees no stale text is shown when the
                // value has no item, for example Low after a schema without hierarchy.
                this.Text = String.Empty;
                this.SelectedIndex = -1;
            }
        }

        /// <summary>  
        /// Clears the content for the quality type control selected item.
        /// </summary>  
        private void Clear_QualityType_SelectedItem()
        {
            // Sets the refresh marker to empty, so a resulting null selection event is treated as
            // a refresh and not pushed.
            this.Refresh_QualityType_SelectedItem(String.Empty);
        }

        /// <summary>
        /// Fills quality type combo box with the set of values to select from.
        /// </summary>
        private void Refill_QualityType()
        {
            // Reset the refreshing text...
            _refreshingItemText = String.Empty;

            // Clear out any existing choices first...
            this.Clear();

            // Re-fill the combo box with the appropriate context specific values...
            NDXSchemaProperties ndxSchemaProperties = NetworkAnalysisTransportationModule.AnalysisContext.ActiveNDXSchemaProperties;
            // Undefined is never offered, and Low is offered only when the active schema supports
            // hierarchy.
            IEnumerable<NAServiceAreaQualityType> qualityTypes = Enum.GetValues<NAServiceAreaQualityType>().Where(qualityType => ((qualityType != NAServiceAreaQualityType.Undefined) && ((qualityType != NAServiceAreaQualityType.Low) || ndxSchemaProperties.SupportsHierarchy)));
            // Items the factory returns as null are dropped so only constructed items are added.
            IEnumerable<ComboBoxItem> qualityTypeItems = qualityTypes.Select(QualityTypeVMFactory).Where(cbi => cbi != null);
            foreach (ComboBoxItem nextComboBoxItem in qualityTypeItems)
            {
                // Items are added in the enum's declaration order.
                this.Add(nextComboBoxItem);
            }

            // Clear the currently selected combo box item (i.e., set no current selection)...
            this.Clear_QualityType_SelectedItem();
        }

        /// <summary>
        /// Factory method for a new quality type ComboBoxItem instance.
        /// </summary>
        private static ComboBoxItem QualityTypeVMFactory(NAServiceAreaQualityType qualityType)
        {
            // The display text must match what ParseQualityType accepts and what
            // Refresh_QualityType_Properties produces, since selection matching and write-back
            // both go by text.
            string text = Utility.Converters.NAEnumConverter.QualityTypeToString(qualityType);
            System.Windows.Media.ImageSource image = Utility.Converters.NAEnumConverter.QualityTypeToImage(qualityType, "Large");
            string tooltip = Utility.Converters.NAEnumConverter.QualityTypeToTooltipString(qualityType);
            return new ComboBoxItem(text, image, tooltip);
        }

        #endregion
    }
}
