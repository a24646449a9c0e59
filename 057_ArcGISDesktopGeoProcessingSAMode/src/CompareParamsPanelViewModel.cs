/*
 * Pane view model for a compare-parameters panel built on a map-view-derived pane. The constructor
 * creates one view model per parameter section and a tab header array that holds only the overview
 * section. Initialization impersonates the map pane type and, when the compare-model dock pane has
 * a compare map view, binds to that view's map URI. Closing the pane asks the dock pane's
 * CompareParams to update the ribbon button states. ParametersComparisonViewModel supplies the Tag
 * and Title that each tab header reads.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    internal class CompareParamsPanelViewModel : TOCActiveMapViewProviderPane
    {
        #region Private members

        /// <summary>
        /// Holds the CIMView given to the constructor; ViewState takes its InstanceID when it is
        /// not null.
        /// </summary>
        private CIMView _compareParamsCIMView;
        private WeakReference<MapMember> _mapMember = new WeakReference<MapMember>(null);

        /// <summary>
        /// Set once by Dispose; later calls return at once.
        /// </summary>
        private bool _disposed = false;

        #endregion Private

        #region Overrides

        /// <summary>
        /// Each section view model is created before its change notification is raised. _cpTabs is
        /// always null at this point, so the header array is built on every construction.
        /// </summary>
        internal CompareParamsPanelViewModel(CIMView cimView) : base(cimView)
        {
            _compareParamsCIMView = cimView;
            _overviewParametersVM = new OverviewParametersViewModel();
            NotifyPropertyChanged(() => OverviewParametersVM);
            _criteriaParametersVM = new CriteriaParametersViewModel();
            NotifyPropertyChanged(() => CriteriaParametersVM);
            _transformParametersVM = new TransformParametersViewModel();
            NotifyPropertyChanged(() => TransformParametersVM);
            _suitabilityParametersVM = new SuitabilityParametersViewModel();
            NotifyPropertyChanged(() => SuitabilityParametersVM);
            _locateParametersVM = new LocateParametersViewModel();
            NotifyPropertyChanged(() => LocateParametersVM);
   
            if (_cpTabs == null)
            {
                _cpTabs = new CompareParametersHeader[]
                {
                   new CompareParametersHeader(_overviewParametersVM)
                };
                NotifyPropertyChanged(() => CPTabs);
            }
        }

        /// <summary>
        /// Runs Dispose(false), which only sets _disposed unless UninitializeAsync already did so.
        /// </summary>
        ~CompareParamsPanelViewModel()
        {
            Dispose(false);
        }

        public CIMView CompareParamsCIMView
        {
            get { return _compareParamsCIMView; }
            set { SetProperty(ref _compareParamsCIMView, value, () => CompareParamsCIMView); }
        }

        /// <summary>
        /// save pane state
        /// </summary>
        public override CIMView ViewState
        {
            get
            {
                // Save the pane Id with the view state
                _cimView.InstanceID = (int)(_compareParamsCIMView != null ? (uint)_compareParamsCIMView.InstanceID : (uint)this.InstanceID);
                return _cimView;
            }
        }

        /// <summary>
        /// can't be detached (docked only)
        /// </summary>
        public sealed override bool Secondary
        {
            get { return true; }
        }

        protected override async Task InitializeAsync()
        {
            await base.InitializeAsync();
            // Runs after base initialization and before the map URI is set. If the dock pane or
            // its CompareMapView is missing, no map URI is assigned.
            this.Impersonate(Constants.MapPaneTypeId);
            SACompareUtil utlC = new SACompareUtil();
            CompareModelDockPaneViewModel cmpDockPnlVM = utlC.GetCompareModelPaneVM();
            if (cmpDockPnlVM != null && cmpDockPnlVM.CompareMapView != null)
            {
                await this.SetMapURI(cmpDockPnlVM.CompareMapView.URI);
            }
        }

        protected override async Task UninitializeAsync()
        {
            await base.UninitializeAsync();
            // Runs after base uninitialization; marking disposed here turns a later finalizer call
            // into a no-op.
            Dispose(true);
        }

        protected override void OnClosed()
        {
            base.OnClosed();
            // A new SACompareUtil is used just to find the compare-model dock pane; when that pane
            // or its CompareParams is null, the ribbon states are left as they are.
            SACompareUtil utlC = new SACompareUtil();
            CompareModelDockPaneViewModel cmpDockPnlVM = utlC.GetCompareModelPaneVM();
            if (cmpDockPnlVM != null && cmpDockPnlVM.CompareParams != null)
            {
                cmpDockPnlVM.CompareParams.SetRibbonCompareParamsButtonStates();
            }
        }

        private void Dispose(bool disposing)
        {
            // Only flips the flag, so repeated calls are harmless and nothing is released.
            if (_disposed)
                return;
            _disposed = true;
        }
        #endregion Overrides

        #region Panel Data

        /// <summary>
        /// Section view models set in the constructor; replacing one through its setter raises
        /// change notification via SetProperty.
        /// </summary>
        private OverviewParametersViewModel _overviewParametersVM = null;
        public OverviewParametersViewModel OverviewParametersVM
        {
            get { return _overviewParametersVM; }
            set { SetProperty(ref _overviewParametersVM, value, () => OverviewParametersVM); }
        }
    
        private CriteriaParametersViewModel _criteriaParametersVM = null;
        public CriteriaParametersViewModel CriteriaParametersVM
        {
            get { return _criteriaParametersVM; }
            set { SetProperty(ref _criteriaParametersVM, value, () => CriteriaParametersVM); }
        }

        private TransformParametersViewModel _transformParametersVM = null;
        public TransformParametersViewModel TransformParametersVM
        {
            get { return _transformParametersVM; }
            set { SetProperty(ref _transformParametersVM, value, () => TransformParametersVM); }
        }

        private SuitabilityParametersViewModel _suitabilityParametersVM = null;
        public SuitabilityParametersViewModel SuitabilityParametersVM
        {
            get { return _suitabilityParametersVM; }
            set { SetProperty(ref _suitabilityParametersVM, value, () => SuitabilityParametersVM); }
        }

        private LocateParametersViewModel _locateParametersVM = null;
        public LocateParametersViewModel LocateParametersVM
        {
            get { return _locateParametersVM; }
            set { SetProperty(ref _locateParametersVM, value, () => LocateParametersVM); }
        }

        #endregion // Panel Data

        #region Panel TABS headers

        /// <summary>
        /// -1 means no tab is selected until the view sets an index.
        /// </summary>
        int _selectedCompareParamsIndex = -1;
        public int SelectedCompareParamsIndex
        {
            get { return _selectedCompareParamsIndex; }
            set { SetProperty(ref _selectedCompareParamsIndex, value, () => SelectedCompareParamsIndex);}
        }

        /// <summary>
        /// Adapts a section view model to a panel tab: Text is read live from Item.Title, and
        /// assignments to Text are discarded.
        /// </summary>
        public class CompareParametersHeader : PanelHeader
        {
            public CompareParametersHeader(ParametersComparisonViewModel it)
            {
                Item = it;
            }
            public ParametersComparisonViewModel Item { get; private set; }
            public override string Text
            {
                get { return Item.Title; }
                set { return; }
            }
            public override string Tooltip
            {
                get
                {
                    // Ordinal string comparison of the section's Tag; a tag matching none of the
                    // five gives an empty tooltip.
                    if (Item.Tag == "CPO")
                        return SaModelsResources.OverviewCompareParamsTip;
                    else if (Item.Tag == "CPC")
                        return SaModelsResources.CriteriaCompareParamsTip;
                    else if (Item.Tag == "CPT")
                        return SaModelsResources.TransformCompareParamsTip;
                    else if (Item.Tag == "CPS")
                        return SaModelsResources.SuitabilityCompareParamsTip;
                    else if (Item.Tag == "CPL")
                        return SaModelsResources.LocateCompareParamsTip;
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Filled once in the constructor; CPTabs returns this same array, so bindings see exactly
        /// the headers built there.
        /// </summary>
        CompareParametersHeader[] _cpTabs = null;
        public IEnumerable<CompareParametersHeader> CPTabs { get { return _cpTabs; } }

        CompareParametersHeader _compareParamsTab = null;
        /// <summary>
        /// Accepts any object from the binding; values that are not a CompareParametersHeader are
        /// stored as null.
        /// </summary>
        public object CompareParamsTab
        {
            get { return _compareParamsTab; }
            set
            {
                SetProperty(ref _compareParamsTab, value as CompareParametersHeader, nameof(CompareParamsTab));
                _compareParamsTab = value as CompareParametersHeader;
            }
        }

        #endregion //Panel TABS headers
    }

    /// <summary>
    /// Base for each section view model: Tag selects the header tooltip and Title supplies the
    /// header text.
    /// </summary>
    internal abstract class ParametersComparisonViewModel : ViewModelBase, IDisposable
    {
        public abstract string Tag { get; }

        public abstract string Title { get; }

        #region IDisposable Support

        /// <summary>
        /// Makes the disposal body run at most once, whether it is reached from Dispose or the
        /// finalizer.
        /// </summary>
        private bool disposed;

        public void Dispose()
        {
            // Passes false here and true from the finalizer; the base body ignores the flag and
            // only marks the object disposed, and suppressing finalization prevents a second run.
            Dispose(false);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool garbageCollector)
        {
            if (disposed)
                return;

            disposed = true;
        }

        ~ParametersComparisonViewModel()
        {
            Dispose(true);
        }

        #endregion IDisposable Support
    }
}
