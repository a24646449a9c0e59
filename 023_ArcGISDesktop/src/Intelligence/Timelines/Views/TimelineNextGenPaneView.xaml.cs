/*
 * Code-behind for the timeline pane, which hosts a map control and a status bar. The constructor
 * wires three events. A data context change stores the TimelineNextGenViewModel and registers this
 * view as its ViewController. The first Loaded event runs a one-time initialization that shows the
 * map control and keeps it visible. Every map size change recalculates whether the status bar
 * panels collide. OnOpening and OnOpened queue the view model's MapView onto the map control
 * through the UI thread, and two view model references are cached lazily: MapPaneVm from
 * DataContext, and StatusBarVm from that.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Extensions;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Views;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Identify;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.Timelines.Interfaces;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Utilities;
using MessageBox = System.Windows.MessageBox;


namespace ArcGIS.Desktop.Intelligence.Timelines.Views
{
    /// <summary>
    /// TimelineView is the view displayed during the temporal map mode
    /// </summary>
    internal partial class TimelineNextGenPaneView : IDisposable, System.ComponentModel.INotifyPropertyChanged, IMapViewIdentifyHandler, ITimelineNextGenViewController
    {
        #region Private

        /// <summary>
        /// Cached by MapPaneVm on its first non-null read, so a later DataContext change does not
        /// replace it, unlike TimelineViewModel.
        /// </summary>
        private ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels.TimelineNextGenViewModel _mapPaneVm;   // Primary data context
        private ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels.TimelineNextGenStatusBarViewModel _statusBarVm;

        /// <summary>
        /// Largest widths seen so far for each status bar panel. They never decrease, except
        /// _maxStatistics, which drops to 0 while its panel is collapsed, so later shrinking of a
        /// panel does not lower the collision threshold.
        /// </summary>
        private double _maxTimeSpan;
        private double _maxStatistics;
        private double _maxFilter;
        private double _maxSelection;
        private double _maxTimeStamp;

        #endregion

        #region Internal

        #region View Models

        internal ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels.TimelineNextGenViewModel MapPaneVm =>
          _mapPaneVm ?? (_mapPaneVm = DataContext as ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels.TimelineNextGenViewModel);
        /// <summary>
        /// Reads the _mapPaneVm field rather than MapPaneVm, so MapPaneVm must have been read
        /// first; ResizeStatusBarControls orders its null checks that way.
        /// </summary>
        internal ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels.TimelineNextGenStatusBarViewModel StatusBarVm =>
          _statusBarVm ?? (_statusBarVm = _mapPaneVm.StatusBarViewModel);

        #endregion

        #endregion

        #region Constructor

        public TimelineNextGenPaneView()
        {
            InitializeComponent();
            //Use safer loaded event to solve issues with initialization
            DataContextChanged += TimelineView_DataContextChanged;
            Loaded += TimelineView_Loaded;
            //Resize the status bar controls when the map control changes size
            OverlayMapControl.SizeChanged += OverlayMapControl_SizeChanged;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Set once by InitializeView; after that, later calls only handle the redraw workaround.
        /// </summary>
        private bool IsTimelineViewInitialized { get; set; }

        private Panel ViewHost { get; set; }

        /// <summary>
        /// Gets or sets the flag to indicate that the view needs
        /// to update from the given model changes.
        /// </summary>
        private bool NeedsFullProRedraw { get; set; }

        /// <summary>
        /// Gets the timeline view model.
        /// </summary>
        public ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels.TimelineNextGenViewModel TimelineViewModel
        {
            get; private set;
        }

        #endregion

        #region INotifyPropertyChanged

        /// <summary>
        /// Event fires when a property changes
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies the property changed.
        /// </summary>
        /// <param name="propName">Name of the prop.</param>
        private void NotifyPropertyChanged(string propName)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propName));
        }

        #endregion        

        #region Methods

        #region Event Handlers

        private void TimelineView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The as cast gives null for any other DataContext type, and in that case no
            // controller is registered.
            TimelineViewModel = DataContext as ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels.TimelineNextGenViewModel;
            if (TimelineViewModel != null)
                TimelineViewModel.ViewController = this;
        }

        private void TimelineView_Loaded(object sender, RoutedEventArgs e)
        {
            // In test mode the view is never initialized, so the visibility hook is never
            // attached.
            if (FrameworkApplication.TestMode)
                return;

            InitializeView();
        }

        private void InitializeView()
        {
            // The full setup runs only when the control is loaded and not yet initialized; every
            // other call goes into the redraw branch and returns.
            if (IsTimelineViewInitialized || !IsLoaded)
            {
                // Work around for a Direct3D 11 redraw issue
                if (!IsTimelineViewInitialized || !NeedsFullProRedraw)
                {
                    return;
                }
                // The flag is cleared before the toggle, so one redraw request produces one window
                // toggle.
                NeedsFullProRedraw = false;
                if (PresentationUtils.IsDirect11)
                {
                    // Toggle the Main MapView window visibility to get D3D and Native hwnd to sync up
                    Application.Current.MainWindow.Visibility = Visibility.Collapsed;
                    Application.Current.MainWindow.Visibility = Visibility.Visible;
                }

                return;
            }

            IsTimelineViewInitialized = true;

            OverlayMapControl.Visibility = Visibility.Visible;

            // Focus moves to the map's viewer host only when no element holds keyboard focus, so
            // an existing focus is left alone.
            if (Keyboard.FocusedElement == null)
            {
                if (OverlayMapControl.ActiveView?.ViewerHost != null)
                {
                    Keyboard.Focus(OverlayMapControl.ActiveView.ViewerHost);
                }
            }

            // Subscribed here, after the initialized flag is set, so the handler is attached only
            // once.
            OverlayMapControl.IsVisibleChanged += OverlayMapControl_IsVisibleChanged;
        }

        private void OverlayMapControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Any visibility change on the map control forces it back to Visible.
            OverlayMapControl.Visibility = Visibility.Visible;
        }
        #endregion

        #region Private methods

        //Called from here so that the timeline will render and the palette won't come up empty

        // ReSharper disable once VirtualMemberNeverOverridden.Global
        public virtual void OnOpening()
        {
          // The call is not awaited. The assignment runs later on the UI thread at Normal priority
          // and reads TimelineViewModel at that time, so the data context must be set by then.
          ArcGIS.Desktop.Internal.Mapping.Utilities.NonAwaitScheduleUIThread(() =>
          {
            OverlayMapControl.ActiveView = TimelineViewModel.MapView;
          }, System.Windows.Threading.DispatcherPriority.Normal);
        }

        // ReSharper disable once VirtualMemberNeverOverridden.Global
        public virtual void OnOpened()
        {
            // Repeats the deferred assignment from OnOpening once the pane has opened.
            ArcGIS.Desktop.Internal.Mapping.Utilities.NonAwaitScheduleUIThread(() => { OverlayMapControl.ActiveView = TimelineViewModel.MapView; },
                System.Windows.Threading.DispatcherPriority.Normal);
        }

        private void MainWindow_Activated(object sender, EventArgs e)
        {

        }

        private void Scrollbar_SizeChanged(object sender, SizeChangedEventArgs e)
        {

        }

        private void OverlayMapControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ResizeStatusBarControls();
        }

        private void _panel_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            ResizeStatusBarControls();
        }

        private void ResizeStatusBarControls()
        {
            // Returns early if either view model is missing. MapPaneVm is evaluated first so that
            // StatusBarVm can read its cached field.
            if (MapPaneVm == null || StatusBarVm == null)
            {
                return;
            }
            // No measuring happens while the viewer is closing or busy, so the stored maxima keep
            // their last values.
            if (MapPaneVm.IsViewerClosing || MapPaneVm.IsBusy)
            {
                return;
            }

            // Collapsing the statistics panel resets its maximum to 0, which frees its share of
            // the width; when the panel is shown again, the maximum starts from its current width.
            _maxStatistics = _statisticsPanel.Visibility == Visibility.Collapsed ? 0.0d : Math.Max(_maxStatistics, _statisticsPanel.ActualWidth);
            _maxFilter = Math.Max(_maxFilter, _filterPanel.ActualWidth);
            _maxSelection = Math.Max(_maxSelection, _selectionCountPanel.ActualWidth);
            _maxTimeStamp = Math.Max(_maxTimeStamp, _refreshPanel.ActualWidth);

            // Example: maxima of 0, 120, 100, 90 and 110 sum to 420, so a parent 400 wide sets
            // AreControlsColliding to true, and a parent 450 wide sets it to false.
            StatusBarVm.AreControlsColliding = ParentPanel.ActualWidth < (_maxTimeSpan + _maxStatistics + _maxFilter + _maxSelection + _maxTimeStamp);
            ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventLog.EventType.DEBUG, $"Controls Colliding = {StatusBarVm.AreControlsColliding}");
        }
        #endregion

        #region IDisposable

        public void Dispose()
        {

        }

        #endregion

        #region IMapViewIdentifyHandler

        public bool HandleIdentifyResults(MapViewInternal mapView, IEnumerable<InfoWindowItemViewModel> popupItems, bool addToExistingPopups)
        {
            // Always returns false and ignores the popup items.
            return false;
        }

        #endregion

        #endregion
    }
}
