/*
 * Ribbon combo box that lists every travel direction except None and stays in sync with the travel
 * direction in the module's analysis context. Initialize runs on the first OnUpdate. It fills the
 * items, selects the current direction, then subscribes to context PropertyChanged; Dispose
 * removes that handler. Each time the code sets the selection itself, it records the expected text
 * in _refreshingItemText, and OnSelectionChange ignores the change that matches it. A different
 * text is taken as a user choice and written back to the context.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
    internal sealed class TravelDirectionComboBoxViewModel : ComboBox, IDisposable
    {
        private bool _disposed;
        private bool _initialized;
        /// <summary>
        /// Holds the text of the last selection made by code. It is cleared on the next selection
        /// change, so only that one change is suppressed.
        /// </summary>
        private string _refreshingItemText = string.Empty;
        private TravelDirectionComboBoxViewModel()
        {
        }

        ~TravelDirectionComboBoxViewModel()
        {
            if (!_disposed)
            {
                Dispose();
            }
        }

        /// <summary>
        /// The handler is removed only if Initialize ran, because that is where it is added.
        /// </summary>
        public void Dispose()
        {
            if (!_disposed)
            {
                _disposed = true;
                if (_initialized)
                {
                    NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged -= AnalysisContext_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// Items must exist before RefreshProperties selects one. Subscribing last means no context
        /// event reaches the box before it is filled.
        /// </summary>
        internal void Initialize()
        {
            Refill();
            RefreshProperties();
            NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged += AnalysisContext_PropertyChanged;
            _initialized = true;
        }

        private void AnalysisContext_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Events from other threads are re-dispatched synchronously onto the UI dispatcher,
            // except in test mode, where they are handled on the calling thread.
            if (!FrameworkApplication.TestMode && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(AnalysisContext_PropertyChanged, DispatcherPriority.Normal, sender, e);
                return;
            }

            switch (e.PropertyName)
            {
                // A schema change rebuilds the item list and reselects the current direction; a
                // property change only moves the selection.
                case nameof(AnalysisContext.ActiveNDXSchemaProperties):
                    Refill();
                    RefreshProperties();
                    break;
                case nameof(AnalysisContext.NAGenericProperties):
                    RefreshProperties();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Example: a refresh selects "X", so the change event with text "X" matches and returns. A
        /// user then picking "Y" differs from the now-empty guard, so it is parsed and written. If
        /// a refresh finds no item, the selection becomes null and the empty text passes the guard,
        /// but proposedProceed stops it.
        /// </summary>
        protected override void OnSelectionChange(ComboBoxItem item)
        {
            base.OnSelectionChange(item);

            var proposedTravelDirTypeText = string.Empty;
            if (!string.IsNullOrEmpty(item?.Text))
            {
                proposedTravelDirTypeText = item.Text;
            }

            bool changeInProposedWithPostedItemText =
                proposedTravelDirTypeText != _refreshingItemText;

            _refreshingItemText = string.Empty; // reset

            if (!changeInProposedWithPostedItemText)
            {
                return; // this happens in Analysis Context refresh or when "first" Arcgis main menu (of this project) is selected
            }

            // Nothing is written while the context is refreshing solver properties. The guard was
            // already reset above, so this change is still consumed.
            if (!NetworkAnalysisTransportationModule.AnalysisContext.RefreshingSolverProps)
            {
                bool proposedProceed =
                    proposedTravelDirTypeText is string candidateNewOne &&
                    !string.IsNullOrEmpty(candidateNewOne);

                if (proposedProceed)
                {
                    NATravelDirectionType newDirectionType =
                        Utility.Converters.NAEnumConverter.ParseTravelDirectionType(proposedTravelDirTypeText);
                    // Text that parses to None is never written to the context.
                    if (newDirectionType == NATravelDirectionType.None)
                    {
                        return;
                    }

                    AnalysisContext.SetSolverPropertyNotify(NAPropertyType.TravelDirectionType,
                        newDirectionType);
                }
            }
        }

        protected override void OnUpdate()
        {
            if (!_initialized)
            {
                Initialize();
            }

            // The box is enabled on every update, whatever the context state.
            Enabled = true;
            base.OnUpdate();
        }

        /// <summary>
        /// Uses the same text converter as TravelDirectionVMFactory, so the current direction's
        /// text can match an item's text exactly.
        /// </summary>
        private void RefreshProperties()
        {
            string travelDirType = Utility.Converters.NAEnumConverter.TravelDirectionTypeToString(NetworkAnalysisTransportationModule.AnalysisContext.NAGenericProperties.TravelDirectionType);
            RefreshSelectedItem(travelDirType);
        }

        /// <summary>
        /// Selects the first item whose text equals itemText. With empty or unmatched text the
        /// selection becomes null, while the guard still holds itemText.
        /// </summary>
        private void RefreshSelectedItem(string itemText)
        {
            if (string.IsNullOrEmpty(itemText))
            {
                itemText = string.Empty;
            }

            _refreshingItemText = itemText; // Signals `OnSelectionChange` to no-op if this reference does not match
            object newSelectedItem = null;
            if (!string.IsNullOrEmpty(itemText))
            {
                var candidateItems = ItemCollection.OfType<ComboBoxItem>().
                Where(cboItem => cboItem.Text == itemText);
                foreach (var candidateItem in candidateItems)
                {
                    newSelectedItem = candidateItem; 
                    break;
                }
            }

            SelectedItem = newSelectedItem; 
        }

        /// <summary>
        /// Passing empty text leaves the guard empty, so the null selection it causes has nothing
        /// to parse.
        /// </summary>
        private void ClearSelectedItem()
        {
            RefreshSelectedItem(string.Empty); // "empty" on purpose (to prevent re-entrancy in OnSelectionChange)
        }

        /// <summary>
        /// Resets the guard before Clear, rebuilds one item per enum value other than None, and
        /// ends with nothing selected. The caller then sets the real selection.
        /// </summary>
        private void Refill()
        {
            _refreshingItemText = string.Empty;
            Clear();

            NATravelDirectionType[] candidateArray = Enum.GetValues<NATravelDirectionType>()
                .Where(travelDirection => travelDirection != NATravelDirectionType.None).ToArray();

            // Any null item is dropped before adding.
            ComboBoxItem[] someCBI = candidateArray.Select(TravelDirectionVMFactory).
                Where(cbi => cbi is not null).ToArray();

            foreach (ComboBoxItem cbi in someCBI)
            {
                Add(cbi);
            }

            ClearSelectedItem();
        }

        /// <summary>
        /// Builds the item from the direction's display text, its icon at size 16, and its tooltip.
        /// </summary>
        private static ComboBoxItem TravelDirectionVMFactory(NATravelDirectionType travelDirection)
        {
            string propertyDisplay = Utility.Converters.NAEnumConverter.TravelDirectionTypeToString(travelDirection);
            ImageSource icon = Utility.Converters.NAEnumConverter.TravelDirectionTypeToImage(travelDirection, 16);
            string tooltip = Utility.Converters.NAEnumConverter.TravelDirectionTypeToTooltipString(travelDirection);

            var comboBoxItem = new ComboBoxItem(propertyDisplay, icon, tooltip);

            return comboBoxItem;
        }
    }
}
