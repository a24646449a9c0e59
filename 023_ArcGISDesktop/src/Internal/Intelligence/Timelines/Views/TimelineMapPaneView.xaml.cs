/*
 * Decides whether the timeline map pane's status bar controls fit side by side and reports the
 * result to the view model. When the pane or a handled panel changes size, ResizeStatusBarControls
 * records the largest width seen for each of five panels. It sets AreControlsColliding when the
 * parent panel is narrower than their sum. Pane resizes also pass the pane's ActualWidth to the
 * view model.
 */
using System;
using System.Linq;
using System.Windows;
using ArcGIS.Desktop.Core;
using static ArcGIS.Desktop.Framework.Utilities.EventLog;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Views
{
    /// <summary>
    /// Interaction logic for TimelineMapPaneView.xaml
    /// </summary>
    internal partial class TimelineMapPaneView
    {
        private TimelineMapPaneViewModel _vm;


        /// <summary>
        /// These hold the widest ActualWidth seen for each panel. They only grow, apart from the
        /// statistics value, so a panel that later measures narrower still counts at its widest.
        /// </summary>
        private double _maxTimeSpan;
        private double _maxStatistics;
        private double _maxFilter;
        private double _maxSelection;
        private double _maxTimeStamp;



        /// <summary>
        /// The first non-null cast of DataContext is cached. While DataContext is null or of
        /// another type, each access tries the cast again.
        /// </summary>
        internal TimelineMapPaneViewModel VM => _vm ??= this.DataContext as TimelineMapPaneViewModel;



        public TimelineMapPaneView()
        {
            InitializeComponent();
        }



        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            ResizeStatusBarControls();
            // The timeline's view spans the pane: its width sets how far a step to the next feature leaves room.
            if (VM != null)
                VM.TimelineControlWidth = ActualWidth;
        }



        private void ResizeStatusBarControls()
        {
            if (VM == null)
            {
                return;
            }

            _maxTimeSpan = Math.Max(_maxTimeSpan, _timeSpanPanel.ActualWidth);
            // A collapsed statistics panel takes no room, so its stored width drops to zero.
            _maxStatistics = _statisticsPanel.Visibility == Visibility.Collapsed ? 0 : Math.Max(_maxStatistics, _statisticsPanel.ActualWidth);
            _maxFilter = Math.Max(_maxFilter, _filterPanel.ActualWidth);
            _maxSelection = Math.Max(_maxSelection, _selectionCountPanel.ActualWidth);
            _maxTimeStamp = Math.Max(_maxTimeStamp, _refreshPanel.ActualWidth);

            // Example: stored widths of 120, 80, 90, 60 and 100 sum to 450, so a parent 400 wide
            // counts as colliding.
            VM.AreControlsColliding = ParentPanel.ActualWidth < _maxTimeSpan + _maxStatistics + _maxFilter + _maxSelection + _maxTimeStamp;

            ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Info, $"Controls Colliding = {VM.AreControlsColliding}");
        }

        private void _panel_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            ResizeStatusBarControls();
        }
    }
}
