/*
 * Drives a ribbon combo box for choosing how arrive/depart time is synchronized, mirroring the
 * context's SynchronizeUsageType. On the first update it fills the items, selects the current type
 * and subscribes to context changes; network dataset property changes rebuild the items and
 * analysis property changes re-select the current type. User selections are parsed and written
 * back to the solver, while selections the code makes itself are recognized through
 * _refreshingItemText and are not written back. Disposing removes the subscription.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Windows.Threading;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
    internal sealed class ArriveDepartTimeSynchronizeUsageTypeComboBoxViewModel : ComboBox, IDisposable
    {
        private bool _disposed;
        /// <summary>
        /// True once Initialize has subscribed; OnUpdate runs Initialize lazily once, and Dispose
        /// unsubscribes only when it is set.
        /// </summary>
        private bool _initialized;
        private bool _ndSupportsTimeAware;
        /// <summary>
        /// Text of the item the code itself is selecting; OnSelectionChange compares against it to
        /// tell its own selection from a user's, then empties it.
        /// </summary>
        private string _refreshingItemText = string.Empty;

        #region constructor and deconstructor

        private ArriveDepartTimeSynchronizeUsageTypeComboBoxViewModel() { }

        ~ArriveDepartTimeSynchronizeUsageTypeComboBoxViewModel()
        {
            if (!_disposed)
                Dispose();
        }

        #endregion constructor and deconstructor

        #region IDisposable

        public void Dispose()
        {
            if (!_disposed)
            {
                _disposed = true;
                if (_initialized)
                    NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged -= AnalysisContext_PropertyChanged;
            }
        }

        #endregion IDisposable

        #region methods

        internal void Initialize()
        {
            Refill();
            RefreshProperties();
            NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged += AnalysisContext_PropertyChanged;
            _initialized = true;
        }

        #endregion methods

        #region event handlers

        /// <summary>
        /// handles analysis context property changes
        /// </summary>
        private void AnalysisContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Context changes may come off the UI thread, so the handler re-runs itself
            // synchronously on the application dispatcher before touching items; test mode skips
            // this.
            if (!FrameworkApplication.TestMode && !System.Windows.Application.Current.Dispatcher.CheckAccess())
            {
                System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action<object, PropertyChangedEventArgs>(AnalysisContext_PropertyChanged), sender, e);
                return;
            }

            // NDGenericProperties rebuilds the whole list, which also clears the selection;
            // NAGenericProperties only re-selects the current usage type.
            switch (e.PropertyName)
            {
                case "NDGenericProperties":
                    Refill();
                    break;
                case "NAGenericProperties":
                    RefreshProperties();
                    break;
            }
        }

        /// <summary>
        /// handles combobox selection change
        /// </summary>
        protected override void OnSelectionChange(ComboBoxItem item)
        {
            base.OnSelectionChange(item);
            var itemText = string.Empty;
            if (item != null && !string.IsNullOrEmpty(item.Text))
                itemText = item.Text;
            // Example: RefreshSelectedItem stores "X"; a selection event carrying "X" gives false
            // and writes nothing. The field is emptied either way, so at most one matching event
            // is suppressed.
            var updatePropertyValues = itemText != _refreshingItemText;
            _refreshingItemText = string.Empty;
            if (!updatePropertyValues)
                return;

            // While the context is refreshing solver properties, selections are not written back.
            if (!NetworkAnalysisTransportationModule.AnalysisContext.RefreshingSolverProps)
            {
                var value = itemText;
                if (!string.IsNullOrEmpty(value))
                {
                    var usageType = NAEnumConverter.ParseSynchronizeUsageType(value);
                    // Text that maps to no usage type is ignored rather than written.
                    if (NASynchronizeUsageType.None == usageType)
                        return;

                    NetworkAnalysisTransportationModule.AnalysisContext.SetSolverPropertyNotify(NAPropertyType.SynchronizeUsageType, usageType);
                }
            }
        }

        /// <summary>
        /// handles combobox update
        /// </summary>
        protected override void OnUpdate()
        {
            if (!_initialized)
                Initialize();

            Enabled = true;
            base.OnUpdate();
        }

        #endregion event handlers

        #region private methods

        private void RefreshProperties()
        {
            var synchronizeUsageType = NAEnumConverter.SynchronizeUsageTypeToString(NetworkAnalysisTransportationModule.AnalysisContext.NAGenericProperties.SynchronizeUsageType);
            RefreshSelectedItem(synchronizeUsageType);
        }

        private void RefreshSelectedItem(string itemText)
        {
            // Null and empty are folded to empty so the comparison in OnSelectionChange sees a
            // single value for "no item".
            if (itemText == null || string.IsNullOrEmpty(itemText))
                itemText = string.Empty;
            _refreshingItemText = itemText;

            object item = null;
            // The first item whose text matches becomes selected; empty text or no match leaves
            // the selection null.
            if (!string.IsNullOrEmpty(itemText))
                foreach (var cboItem in ItemCollection.OfType<ComboBoxItem>().Where(cboItem => cboItem.Text == itemText))
                {
                    item = cboItem;
                    break;
                }

            SelectedItem = item;
        }

        private void ClearSelectedItem()
        {
            RefreshSelectedItem(string.Empty);
        }

        private void Refill()
        {
            var properties = NetworkAnalysisTransportationModule.AnalysisContext.NDGenericProperties;
            // Copied from the network dataset properties on every rebuild.
            _ndSupportsTimeAware = properties.SupportsTimeAware;

            _refreshingItemText = string.Empty;
            Clear();

            // Offers each usage type except None and MapDateAndTimeOfDay, in the order
            // Enum.GetValues returns them.
            var itemSource = from usageType in (NASynchronizeUsageType[])Enum.GetValues(typeof(NASynchronizeUsageType))
                             where NASynchronizeUsageType.None != usageType && NASynchronizeUsageType.MapDateAndTimeOfDay != usageType
                             select SynchronizeUsageTypeVMFactory(usageType)
                                 into result
                                 where null != result
                                 select result;
            foreach (var item in itemSource)
                Add(item);
            // The rebuilt list starts with no selection; in Initialize, RefreshProperties runs
            // next to select the current type.
            ClearSelectedItem();
        }

        private static ComboBoxItem SynchronizeUsageTypeVMFactory(NASynchronizeUsageType usageType)
        {
            // Item text comes from SynchronizeUsageTypeToString, the same conversion
            // RefreshProperties uses, so text matching in RefreshSelectedItem finds these items.
            var itemName = NAEnumConverter.SynchronizeUsageTypeToString(usageType);
            var itemImage = NAEnumConverter.SynchronizeUsageTypeToImage(usageType, 32);
            var result = new ComboBoxItem(itemName, itemImage);

            return result;
        }

        #endregion private methods
    }
}
