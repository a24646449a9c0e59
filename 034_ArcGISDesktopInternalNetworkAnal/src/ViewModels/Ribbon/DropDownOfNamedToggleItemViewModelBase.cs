/*
 * Keeps a ribbon drop-down of named tri-state toggle items in sync with one solver property,
 * stored as an array of encoded name strings. The first OnUpdate initializes the control: it fills
 * Items through the subclass and subscribes to the shared analysis context. Opening the drop-down
 * sets IsUpdating, and the next OnUpdate then decodes the property back into the items. Closing
 * the drop-down encodes any changed items and writes them under PropertyType. Context change
 * events can refill the items or re-read their states at any time, and Dispose removes the
 * subscription.
 */
using ArcGIS.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
    public abstract class DropDownOfNamedToggleItemViewModelBase<TItem> : global::ArcGIS.Desktop.Framework.Contracts.CustomControl, IDisposable
        where TItem : NamedToggleItemViewModelBase
    {
        private bool _disposed;

        #region Constructors

        /// <summary>
        /// The control stays disabled until RefreshItemsIsActiveStatus finds that CanShowItems is
        /// true.
        /// </summary>
        internal DropDownOfNamedToggleItemViewModelBase(NAPropertyType propertyType) : base()
        {
            Enabled = false;
            PropertyType = propertyType;
        }

        ~DropDownOfNamedToggleItemViewModelBase()
        {
            Dispose(false);
        }

        #endregion

        #region Properties

        // Top-level properties:

        public abstract bool CanShowItems { get; }

        // Collections items:

        public ObservableCollection<TItem> Items { get; } = new ObservableCollection<TItem>();
        /// <summary>
        /// Subclasses rebuild Items here. This runs on first initialization and again whenever the
        /// active schema properties change, so any item states it sets are replaced on the next
        /// refresh.
        /// </summary>
        protected internal abstract void RefillItems();

        // State properties:

        private bool _isInitialized = false;
        public bool IsInitialized
        {
            get => _isInitialized;
            set => SetProperty(ref _isInitialized, value);
        }

        /// <summary>
        /// Set when the drop-down opens and cleared by OnUpdate after a successful refresh. This
        /// defers reading solver state to the update cycle.
        /// </summary>
        protected internal bool IsUpdating { get; set; } = false;

        // Solver Properties:

        internal NAPropertyType PropertyType { get; }
        /// <summary>
        /// Returns the current encoded names for PropertyType. RefreshItemsIsActiveStatus decodes
        /// each one into a name and a tri-state flag.
        /// </summary>
        protected internal abstract string[] QueryAnalysisEncodedNames();

        #endregion

        #region Events

        private void AnalysisContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Context events can be raised off the UI thread, so the handler re-enters itself
            // synchronously on the dispatcher, and the original call does nothing more. In test
            // mode it runs on the calling thread.
            if (!FrameworkApplication.TestMode && !System.Windows.Application.Current.Dispatcher.CheckAccess())
            {
                System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action<object, PropertyChangedEventArgs>)AnalysisContext_PropertyChanged, sender, e);
                return;
            }

            string propName = e.PropertyName;

            if (propName == nameof(NetworkAnalysisTransportationModule.AnalysisContext.ActiveNDXSchemaProperties))
            {
                RefillItems();
            }
            else if (propName == nameof(NetworkAnalysisTransportationModule.AnalysisContext.NAGenericProperties))
            {
                // Here is a good spot do to anything that needs to be queried after an update request for solver properties from the service is finished or after a task has been successfully loaded:
                RefreshItemsIsActiveStatus();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Guarded by IsInitialized, so the context handler is attached only once no matter how
        /// often OnUpdate or callers invoke this.
        /// </summary>
        internal void Initialize()
        {
            if (!IsInitialized)
            {
                IsInitialized = true;
                IsUpdating = false;
                Enabled = false;

                RefillItems();

                /// Add PropertyChanged event handlers:

                NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged += AnalysisContext_PropertyChanged;
            }
        }

        /// <summary>
        /// _disposed makes repeated calls harmless. The handler is removed only when Initialize had
        /// attached it. The finalizer path passes false, which still unsubscribes but skips
        /// SuppressFinalize.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                _disposed = true;
                if (IsInitialized)
                {
                    /// Remove PropertyChanged event handlers:

                    NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged -= AnalysisContext_PropertyChanged;
                    IsInitialized = false;
                }
                if (disposing)
                {
                    GC.SuppressFinalize(this);
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected internal void RefreshItemsIsActiveStatus()
        {
            // While solver properties are being refreshed, Enabled and item states are left as
            // they are. A pending IsUpdating stays set, so OnUpdate retries later.
            if (NetworkAnalysisTransportationModule.AnalysisContext.RefreshingSolverProps)
            {
                return;
            }

            Enabled = CanShowItems;

            if (!Enabled)
            {
                return;
            }

            // Consume encoded names array:

            string[] encodedNames = QueryAnalysisEncodedNames();

            HashSet<string> nextActiveNames = new HashSet<string>();
            HashSet<string> nextIndeterminatedNames = new HashSet<string>();

            // A decoded name that is blank is skipped. A null state goes to the indeterminate set,
            // true goes to the active set, and false is dropped because absence already means
            // inactive. The lock flag is not used here.
            foreach (string encodedName in encodedNames)
            {
                NAStringExtensions.ToggleItemStateFlagUtility.Decode(encodedName, out string name, out bool? isActive, out bool stateIsLocked);

                if (string.IsNullOrWhiteSpace(name))
                {
                    continue;
                }

                if (!isActive.HasValue)
                {
                    nextIndeterminatedNames.Add(name);
                    continue;
                }

                if (isActive.Value)
                {
                    nextActiveNames.Add(name);
                }
            }

            // Every item is reset from the decoded sets, and the active set takes precedence. For
            // example, if the names decode to ("A", true) and ("B", null), items A, B and C become
            // true, null and false. Setting WasActive and IsActive to the same value makes each
            // item clean again.
            foreach (TItem itemViewModel in Items)
            {
                bool? wasActive = false;

                if (nextActiveNames.Contains(itemViewModel.Name))
                {
                    wasActive = true;
                }
                else if (nextIndeterminatedNames.Contains(itemViewModel.Name))
                {
                    wasActive = null;
                }

                itemViewModel.WasActive = wasActive;
                itemViewModel.IsActive = wasActive;
            }
        }

        /// <summary>
        /// Writes back only when the control is enabled, no solver refresh is in progress, and at
        /// least one item differs from its WasActive snapshot. Otherwise closing the drop-down
        /// leaves the property untouched.
        /// </summary>
        protected internal void ApplyItemsIsActiveStatus()
        {
            if (!Enabled)
            {
                return;
            }

            if (!NetworkAnalysisTransportationModule.AnalysisContext.RefreshingSolverProps)
            {
                if (Items.Any(i => i.IsDirty))
                {
                    List<string> nextEncodedNames = new List<string>();

                    foreach (TItem itemViewModel in Items)
                    {
                        if (itemViewModel == null)
                        {
                            continue;
                        }

                        // For example, if A is true, B is null and C is false, only A and B are
                        // encoded. This mirrors how RefreshItemsIsActiveStatus reads missing names
                        // back as false.
                        if (itemViewModel.IsActive == false)
                        {
                            // Exclude false values, which are the default. Null, which is not false nor true, represents indeterminate state, and is also serialized.
                            continue;
                        }

                        string encodedName = NAStringExtensions.ToggleItemStateFlagUtility.Encode(itemViewModel.Name, itemViewModel.IsActive);

                        if (!string.IsNullOrWhiteSpace(encodedName))
                        {
                            nextEncodedNames.Add(encodedName);
                        }
                    }

                    // The whole array replaces the property value, so items left out are cleared
                    // in the solver property.
                    AnalysisContext.SetSolverPropertyNotify(PropertyType, nextEncodedNames.ToArray());
                }
            }
        }

        #endregion

        #region Overrides

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // The first update only initializes the control. The state refresh waits for a later
            // update.
            if (!IsInitialized)
            {
                Initialize();
                return;
            }

            if (IsUpdating && !NetworkAnalysisTransportationModule.AnalysisContext.RefreshingSolverProps)
            {
                RefreshItemsIsActiveStatus();
                IsUpdating = false;
            }
        }

        protected override void OnDropDownOpened()
        {
            if (IsInitialized)
            {
                // This only flags the refresh. The items are re-read on the next OnUpdate, not
                // immediately.
                IsUpdating = true;
            }
        }

        protected override void OnDropDownClosed()
        {
            if (IsInitialized)
            {
                ApplyItemsIsActiveStatus();
            }
        }

        #endregion
    }
}
