/*
 * Ribbon combo boxes that let the user pick the output linear shape type of the active network
 * analysis and keep that choice in step with the shared analysis context. The four sealed
 * subclasses differ only in two flags: whether item images use the heterogeneous-endpoints
 * variant, and whether the basic list leaves out true shape with measures. The first OnUpdate
 * fills the items, selects the context's current value and subscribes to the context's property
 * changes. After that, a change to network dataset properties refills the list, a change to
 * analysis properties reselects the item, and a user's selection is written back through
 * SetSolverPropertyNotify.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
    internal sealed class OutputLinearShapeTypeStandardViewModel : OutputLinearShapeTypeViewModelBase
    {
        OutputLinearShapeTypeStandardViewModel()
            : base(false, false)
        {
        }
    }

    internal sealed class OutputLinearShapeTypeBasicViewModel : OutputLinearShapeTypeViewModelBase
    {
        OutputLinearShapeTypeBasicViewModel()
            : base(false, true)
        {
        }
    }

    internal sealed class OutputLinearShapeTypeHeterogeneousEndpointsViewModel : OutputLinearShapeTypeViewModelBase
    {
        OutputLinearShapeTypeHeterogeneousEndpointsViewModel()
            : base(true, false)
        {
        }
    }

    internal sealed class OutputLinearShapeTypeHeterogeneousEndpointsBasicViewModel : OutputLinearShapeTypeViewModelBase
    {
        OutputLinearShapeTypeHeterogeneousEndpointsBasicViewModel()
            : base(true, true)
        {
        }
    }

    internal abstract class OutputLinearShapeTypeViewModelBase : ComboBox, IDisposable
    {
        #region Constructors
        protected OutputLinearShapeTypeViewModelBase(bool usageForHeterogeneousEndpoints, bool basicSupport)
        {
            _usageForHeterogeneousEndpoints = usageForHeterogeneousEndpoints;
            _basicSupport = basicSupport;
        }

        ~OutputLinearShapeTypeViewModelBase()
        {
            if (!_disposed)
                Dispose();
        }
        #endregion Constructors

        #region IDisposable Implementation
        public void Dispose()
        {
            if (!_disposed)
            {
                _disposed = true;

                // The handler is attached only in Initialize, so it is detached only when
                // initialization has run.
                if (_initialized)
                {
                    NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged -= AnalysisContext_PropertyChanged;
                }
            }
        }
        #endregion IDisposable Implementation

        #region private vars
        private bool _disposed;
        private bool _initialized;
        /// <summary>
        /// Text of the selection most recently made by code, which lets OnSelectionChange tell that
        /// echo apart from a user's choice.
        /// </summary>
        private string _refreshingItemText = string.Empty;
        #endregion private vars

        #region protected vars
        protected readonly bool _usageForHeterogeneousEndpoints;
        protected readonly bool _basicSupport;
        #endregion protected vars

        #region Private Methods
        internal void Initialize()
        {
            Refill();

            RefreshProperties();


            // Subscribing after Refill and RefreshProperties keeps the first fill out of the
            // handler, and setting _initialized last means Dispose detaches only once the
            // subscription exists.
            NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged += AnalysisContext_PropertyChanged;

            _initialized = true;
        }

        private void AnalysisContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // change code to run the code on the UI thread
            if (!FrameworkApplication.TestMode && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                        new Action<object, PropertyChangedEventArgs>(AnalysisContext_PropertyChanged), sender, e);
                return;
            }

            switch (e.PropertyName)
            {
                case "NDGenericProperties":
                    //Refill before repositioning because Repositioning involves calling onChange.
                    Refill();
                    break;

                case "NAGenericProperties":
                    //Reposition
                    RefreshProperties();
                    break;
            }
        }

        protected override void OnSelectionChange(ComboBoxItem item)
        {
            base.OnSelectionChange(item);

            var itemText = string.Empty;
            if (item != null && !string.IsNullOrEmpty(item.Text))
            {
                itemText = item.Text;
            }

            // A selection made by RefreshSelectedItem that arrives here with the same text echoes
            // the context's value and is not written back; the stored text is reset either way, so
            // only the first matching call counts as an echo. For example, after
            // RefreshSelectedItem("X"), a call whose item text is "X" returns here, while a user's
            // pick of "Y" carries on.
            var updatingItemText = itemText != _refreshingItemText;
            _refreshingItemText = string.Empty;

            if (!updatingItemText)
            {
                return;
            }

            // Nothing is written back while the context itself is refreshing solver properties.
            if (NetworkAnalysisTransportationModule.AnalysisContext.RefreshingSolverProps) return;

            var s = itemText;
            if (string.IsNullOrEmpty(s)) return;

            // Text that parses to Undefined is ignored, so only a known shape type reaches the
            // context.
            var type = NAEnumConverter.ParseLinearShapeType(s);
            if (type == NALinearShapeType.Undefined)
                return;

            AnalysisContext.SetSolverPropertyNotify(NAPropertyType.OutputLinearShapeType, type);
        }

        protected override void OnUpdate()
        {
            // Lazy setup: the first update fills, selects and subscribes.
            if (!_initialized)
                Initialize();

            // The combo is enabled on every update, whatever the state of the analysis.
            Enabled = true;
            base.OnUpdate();
        }

        private void RefreshProperties()
        {
            var svrValue = NAEnumConverter.LinearShapeTypeToString(
                NetworkAnalysisTransportationModule.AnalysisContext.NAGenericProperties.OutputLinearShapeType);

            RefreshSelectedItem(svrValue);
        }

        private void RefreshSelectedItem(string itemText)
        {
            // Null becomes empty, and empty text selects nothing.
            if (itemText == null || string.IsNullOrEmpty(itemText))
                itemText = string.Empty;

            _refreshingItemText = itemText;
            object newSelect = null;
            if (!string.IsNullOrEmpty(itemText))
            {
                // The first item whose text equals the value is chosen; with no match,
                // SelectedItem is set to null.
                foreach (var searchItem in ItemCollection.OfType<ComboBoxItem>().Where(cboItem => cboItem.Text == itemText))
                {
                    newSelect = searchItem;
                    break;
                }
            }

            SelectedItem = newSelect;
        }

        private void ClearSelectedItem()
        {
            RefreshSelectedItem(string.Empty);
        }

        private void Refill()
        {
            _refreshingItemText = string.Empty;
            Clear();

            // Undefined and TrueShapeNoMeasures are never listed, and TrueShapeAndMeasures is
            // dropped only for the basic variants; the remaining items keep the order in which
            // Enum.GetValues returns them.
            foreach (var item in
                ((NALinearShapeType[])Enum.GetValues(typeof(NALinearShapeType)))
                    .Where(linearShapeType =>
                    {
                        switch (linearShapeType)
                        {
                            case NALinearShapeType.Undefined:
                            case NALinearShapeType.TrueShapeNoMeasures:
                                return false;
                        }

                        return (!_basicSupport || linearShapeType != NALinearShapeType.TrueShapeAndMeasures);
                    })
                    .Select(linearShapeType =>
                    {
                        return LinearShapeTypeVMFactory(linearShapeType, _usageForHeterogeneousEndpoints);
                    })
                    .Where(cbi => cbi != null))
            {
                Add(item);
            }

            ClearSelectedItem();
        }

        static ComboBoxItem LinearShapeTypeVMFactory(NALinearShapeType linearShapeType, bool usageForHeterogeneousEndpoints)
        {
            var theText = NAEnumConverter.LinearShapeTypeToString(linearShapeType);
            // The heterogeneous-endpoints flag selects the image variant, at size 32; the item
            // text comes from the same conversion that RefreshProperties uses to find the item to
            // select.
            var theImage = NAEnumConverter.LinearShapeTypeToImage(linearShapeType, usageForHeterogeneousEndpoints, 32);

            var theTooltip = NAEnumConverter.LinearShapeTypeToTooltipString(linearShapeType);

            return new ComboBoxItem(theText, theImage, theTooltip);

        }
        #endregion Private Methods

    }
}
