namespace ArcGIS.Desktop.Charts.ViewModels
{
    using ArcGIS.Desktop.Framework;
    using ArcGIS.Desktop.Framework.Threading.Tasks;
    using ArcGIS.Desktop.Internal.Mapping;
    using ArcGIS.Desktop.Mapping;
    using ArcGIS.Desktop.Mapping.Events;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Linq;

    /// <summary>
    /// Base class for Chart view models.  Provides some common functionality that will relate to all, or most of these tools.
    /// </summary>
    internal abstract class ChartViewModelBase : Framework.Contracts.ViewModelBase
    {
        #region Private members

        /// <summary>
        /// Cancelled and OnActivatedAsync forward to every view model in this list, so child view
        /// models must be added here to follow the parent.
        /// </summary>
        protected List<ChartViewModelBase> _children = new List<ChartViewModelBase>();
        private bool _viewModelInitialzed = false;
        private MapMember _selectedMapMember;
        private Chart _selectedChart;
        private bool _bCancelled;
        private bool _bFieldDescriptionEventRegisterd;
        #endregion

        #region Overrides
        /// <summary>
        /// Pass true to subscribe to field description changes at once; otherwise a subclass can
        /// call RegisterFieldDescriptionChangedEvent later.
        /// </summary>
        public ChartViewModelBase(bool registerFieldDescriptionChangedEvent = false)
        {
            SelectedMapMember = null;
            SelectedChart = null;
            if (registerFieldDescriptionChangedEvent)
                RegisterFieldDescriptionChangedEvent();

        }

        #endregion

        #region Public Properties
        public abstract Task InitializeAsync();

        /// <summary>
        /// The Map Member associated with the current chart.  This can be changed from the provided dropdown list on every view.
        /// </summary>
        public MapMember SelectedMapMember
        {
            get { return _selectedMapMember; }
            set
            {
                SetProperty(ref _selectedMapMember, value, () => SelectedMapMember);
            }
        }

        public Chart SelectedChart
        {
            get { return _selectedChart; }
            set
            {
                SetProperty(ref _selectedChart, value, () => SelectedChart);
            }
        }

        public bool Cancelled
        {
            get { return _bCancelled; }
            set
            {
                SetProperty(ref _bCancelled, value, () => Cancelled);
                // Cancelling cascades to all children with the same value, overwriting whatever
                // each child had.
                _children?.ForEach(c => c.Cancelled = value);
            }
        }

        public bool Disposed { get; set; } = false;

        public bool ViewModelInitialized
        {
            get { return _viewModelInitialzed; }
            set
            {
                SetProperty(ref _viewModelInitialzed, value, () => ViewModelInitialized);
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Runs at most once, and only on an initialized view model; Disposed is set first so a
        /// re-entrant call returns early.
        /// </summary>
        public virtual void Dispose(bool garbageCollector)
        {
            if (Disposed)
                return;
            if (!ViewModelInitialized)
                return;
            Disposed = true;
            ViewModelInitialized = false;
            // Unsubscribe only what RegisterFieldDescriptionChangedEvent subscribed.
            if (_bFieldDescriptionEventRegisterd)
            {
                LayerFieldDescriptionChangedEvents.Unsubscribe(OnLayerFieldDescriptionChanged);
                StandaloneTableFieldDescriptionChangedEvents.Unsubscribe(OnTableFieldDescriptionChanged);
            }
        }

        /// <summary>
        /// Makes an editor's pages in the order of its page enum: its data page (made by the given function; null where
        /// the kind has none written), the axes page, the guides page (null: none), the format and general pages; they are
        /// initialized once the member's source is connected, and the editor with them.
        /// </summary>
        protected async Task InitializePagesAsync(Func<ChartViewModelBase> dataPage, bool axes, GuideDirectionType? guides, bool useYAxis2 = false)
        {
            if (ViewModelInitialized || SelectedMapMember == null || SelectedChart == null)
                return;
            _children.Clear();
            if (dataPage != null)
                _children.Add(dataPage());
            if (axes)
                _children.Add(new ChartGenericAxesViewModel(SelectedMapMember, SelectedChart, true, true, useYAxis2));
            if (guides != null)
                _children.Add(new ChartGenericGuidesViewModel(SelectedMapMember, SelectedChart, guides.Value));
            _children.Add(new ChartGenericFormatViewModel(SelectedMapMember, SelectedChart));
            _children.Add(new ChartGenericGeneralViewModel(SelectedMapMember, SelectedChart, true, true, false, false));
            if (SelectedMapMember.ConnectionStatus != ConnectionStatus.Connected)
                return;
            foreach (var page in _children)
                await page.InitializeAsync();
            ViewModelInitialized = true;
        }

        internal virtual Task OnActivatedAsync(bool active)
        {
            // Child activation tasks are started but not awaited, so the returned task completes
            // without waiting for them.
            _children?.ForEach(c => c.OnActivatedAsync(active));
            return Task.CompletedTask;
        }

        public void RegisterFieldDescriptionChangedEvent()
        {
            // The flag stops a second subscription, which would run each handler twice per event.
            if (_bFieldDescriptionEventRegisterd)
                return;
            _bFieldDescriptionEventRegisterd = true;
            LayerFieldDescriptionChangedEvents.Subscribe(OnLayerFieldDescriptionChanged, false);
            StandaloneTableFieldDescriptionChangedEvents.Subscribe(OnTableFieldDescriptionChanged, false);
        }

        /// <summary>
        /// This event is raised when the field description of the selected layer is changed
        /// </summary>
        /// <param name="obj"></param>
        public virtual void OnTableFieldDescriptionChanged(StandaloneTableFieldDescriptionChangedEventsArgs obj)
        {
            // Events are ignored while the view model is uninitialized, which also covers the time
            // between clearing the flag below and InitializeAsync finishing.
            if (!ViewModelInitialized || SelectedMapMember == null || SelectedChart == null || obj == null)
                return;
            var table = SelectedMapMember as StandaloneTable;
            if (table == null)
                return;
            // Only changes to the table shown in this view matter; events for other tables are
            // ignored.
            if (obj.Table != table)
                return;

            // Cleared before queueing so further events are ignored until InitializeAsync runs;
            // the queued task is not awaited.
            ViewModelInitialized = false; //Pop the update overlay
            Application.Current.Dispatcher.BeginInvoke(     //Reset our control
              new Func<Task>(InitializeAsync));
        }
        /// <summary>
        /// This event is raised when the field description of the selected layer is changed
        /// </summary>
        /// <param name="obj"></param>
        public virtual void OnLayerFieldDescriptionChanged(LayerFieldDescriptionChangedEventsArgs obj)
        {
            if (!ViewModelInitialized || SelectedMapMember == null || SelectedChart == null || obj == null)
                return;
            var layer = SelectedMapMember as Layer;
            if (layer == null)
                return;
            // Only the layer shown in this view triggers a reset; events from other layers are
            // ignored.
            if (obj.ParentLayer != layer)
                return;

            ViewModelInitialized = false; //Pop the update overlay
            Application.Current.Dispatcher.BeginInvoke(     //Reset our control
              new Func<Task>(InitializeAsync));
        }
        #endregion
    }
}
