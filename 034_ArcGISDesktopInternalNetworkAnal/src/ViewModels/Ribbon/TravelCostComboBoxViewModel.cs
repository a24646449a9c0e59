/*
 * Keeps a ribbon combo box of network cost attributes in step with the analysis context and sends
 * the user's choice back as the Impedance solver property. The first OnUpdate calls Initialize,
 * which fills the items, selects the active cost and subscribes to
 * AnalysisContext.PropertyChanged; Dispose and the finalizer unsubscribe only if that subscription
 * happened. A change to NDGenericProperties refills the list, and a change to NAGenericProperties
 * reselects the active cost. _refreshingItemText marks a selection made by the code itself, so
 * OnSelectionChange does not send it back to the context.
 */
using System;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using System.Windows;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Properties;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
    internal sealed class TravelCostComboBoxViewModel : ArcGIS.Desktop.Framework.Contracts.ComboBox, IDisposable
    {
        private bool _disposed;
        private bool _initialized;
        /// <summary>
        /// Holds the text of the item the code is about to select; OnSelectionChange compares the
        /// incoming text with it and clears it on every call.
        /// </summary>
        private string _refreshingItemText = string.Empty;
        private TravelCostComboBoxViewModel()
        { }

        ~TravelCostComboBoxViewModel()
        {
            if (_disposed)
                return;

            Dispose();
        }

        public void Dispose()
        {
            if (_disposed)
                return;

            _disposed = true;

            // The handler is removed only if Initialize added it.
            if (_initialized)
                NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(this.AnalysisContext_PropertyChanged);
        }

        internal void Initialize()
        {
            // Items are filled before the selection is refreshed, so the active cost can be found
            // among them.
            this.Refill();
            this.RefreshProperties();

            NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.AnalysisContext_PropertyChanged);
            _initialized = true;
        }

        private void AnalysisContext_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Off the UI thread, the handler re-runs itself synchronously on the dispatcher and
            // returns; test mode skips this step.
            if (!FrameworkApplication.TestMode && (!Application.Current.Dispatcher.CheckAccess()))
            {
                Application.Current.Dispatcher.Invoke((Action)(() => { this.AnalysisContext_PropertyChanged(sender, e); }));
                return;
            }

            switch (e.PropertyName)
            {
                case "NDGenericProperties":
                    this.Refill();
                    break;

                case "NAGenericProperties":
                    this.RefreshProperties();
                    break;
                default:
                    return;
            }
        }

        protected override void OnSelectionChange(ComboBoxItem item)
        {
            base.OnSelectionChange(item);

            var itemText = string.Empty;

            if (!string.IsNullOrEmpty(item?.Text))
            {
                itemText = item.Text;
            }

            // E.g. RefreshSelectedItem("Minutes") sets the marker to "Minutes", and the resulting
            // change with "Minutes" matches and returns; a user choosing "Length" does not match
            // and continues.
            var isItemSelectionTriggeredBySelf = itemText != _refreshingItemText;

            // Clearing the marker here means only the next change is treated as self-made.
            _refreshingItemText = string.Empty;

            if (!isItemSelectionTriggeredBySelf)
            {
                return;
            }

            // Nothing is sent while the context is refreshing solver properties, and an empty text
            // (a cleared selection) sets nothing.
            if (!NetworkAnalysisTransportationModule.AnalysisContext.RefreshingSolverProps)
            {
                var txt = itemText;
                if (!string.IsNullOrEmpty(txt))
                {
                    AnalysisContext.SetSolverPropertyNotify(
                        NAPropertyType.Impedance,
                        txt,
                        null);
                }
            }
        }

        protected override void OnUpdate()
        {
            // Initialization happens lazily on the first update, and the box stays enabled.
            if (!_initialized)
                this.Initialize();

            this.Enabled = true;

            base.OnUpdate();
        }

        private void RefreshProperties()
        {
            // The active cost's name is matched against item texts to pick the selection.
            var netImpConditionClassName = NetworkAnalysisTransportationModule.AnalysisContext.ActiveCost.Name;

            this.RefreshSelectedItem(netImpConditionClassName);
        }


        private void RefreshSelectedItem(string itemText)
        {
            if (string.IsNullOrEmpty(itemText))
                itemText = string.Empty;

            _refreshingItemText = itemText;
            ComboBoxItem selectedItem = null;

            if (!string.IsNullOrEmpty(itemText))
            {
                // The first item whose text is exactly equal wins; if none matches, the selection
                // becomes null.
                foreach (var cboItem in this.ItemCollection.OfType<ComboBoxItem>().Where(cboItem => { return cboItem.Text == itemText; }))
                {
                    selectedItem = cboItem;
                    break;
                }
            }

            this.SelectedItem = selectedItem;
        }

        private void Refill()
        {
            // The marker is reset so a value left from a previous refresh cannot cause the next
            // user selection to be ignored.
            _refreshingItemText = string.Empty;
            this.Clear();

            //add new items
            foreach (var item in NetworkAnalysisTransportationModule.AnalysisContext.GetCostAttributes()
                .Select(TravelCostVMFactory)
                .Where(cbi => cbi != null))
            {
                this.Add(item);
            }

            // After a refill nothing is selected until RefreshProperties runs, either in
            // Initialize or on an NAGenericProperties change.
            this.SelectedItem = null;
        }

        private static ComboBoxItem TravelCostVMFactory(NDXAttribute cost)
        {
            // Only named attributes of type Cost become items; all others return null and are
            // filtered out by Refill.
            if (string.IsNullOrEmpty(cost.Name) ||
                cost.ItemType != NDAttributeItemType.Cost)
                return null;

            string toolTip;
            var name = cost.Name;

            {
                string units, unitsDomain;
                units = NAEnumConverter.UnitTypeToString(cost.Units);
                unitsDomain = NAEnumConverter.UnitDomainToString(cost.UnitsDomain);

                // The tooltip formats name, units domain and units into one string, then applies
                // bidirectional punctuation adornment.
                toolTip = Utility.NAStringExtensions.AdornBidirectionalPunctuation(
                    string.Format(
                        Properties.Resources.TipText_CostAttributeFormat3ArgNameAndDomainAndUnits,
                        name,
                        unitsDomain,
                        units),
                    false);
            }

            var item = new ComboBoxItem(name)
            {
                Tooltip = toolTip
            };

            return item;
        }
    }
}
