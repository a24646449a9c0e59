/*
 * Code-behind for the link chart map pane. On every render size change or panel size change, it
 * measures the status bar panels and sets AreControlsColliding on the view model. It also blocks
 * letter, space and tab keys in the zoom readout combo box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.ViewModels;

namespace ArcGIS.Desktop.Intelligence.Views
{
    internal partial class LinkChartMapPaneView
    {
        private LinkChartMapPaneViewModel _vm;
        /// <summary>
        /// Caches the first non-null LinkChartMapPaneViewModel cast from DataContext; later
        /// DataContext changes do not replace it.
        /// </summary>
        internal LinkChartMapPaneViewModel VM => _vm ?? (_vm = DataContext as LinkChartMapPaneViewModel);
        /// <summary>
        /// Largest widths seen for each panel. They never shrink, so the collision threshold can
        /// only rise.
        /// </summary>
        private double _maxLeftReadout;
        private double _maxSelection;
        private double _maxTimeStamp;
        public LinkChartMapPaneView()
        {
            InitializeComponent();
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            ResizeStatusBarControls();
        }

        private void ResizeStatusBarControls()
        {
            if (VM == null)
            {
                return;
            }

            if (!_leftReadoutPanel.IsLoaded)
            {
                // Forces a layout pass so that a panel that is not yet loaded reports a measured
                // ActualWidth.
                _leftReadoutPanel.UpdateLayout();
            }

            _maxLeftReadout = Math.Max(_maxLeftReadout, _leftReadoutPanel.ActualWidth);
            _maxSelection = Math.Max(_maxSelection, _selectionCountPanel.ActualWidth);
            _maxTimeStamp = Math.Max(_maxTimeStamp, _refreshPanel.ActualWidth);

            // Example: maxima of 150, 90 and 110 sum to 350, so a parent 340 wide marks the
            // controls as colliding.
            VM.AreControlsColliding = ParentPanel.ActualWidth < (_maxLeftReadout + _maxSelection + _maxTimeStamp);
            ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventLog.EventType.DEBUG, $"Link Chart status bar controls Colliding = {VM.AreControlsColliding}");
        }

        private void _panel_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            ResizeStatusBarControls();
        }

        private void LinkChartZoomReadoutCombobox_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            //Letters, space and tab turned off
            if (e.Key == Key.Enter || e.Key == Key.Decimal)
            {
                // Enter and the keypad decimal key return here, before the letter check, and are
                // never blocked.
                return;
            }
            bool letterD = e.Key >= Key.A && e.Key <= Key.Z;
            if (letterD || e.Key == Key.Space || e.Key == Key.Tab)
            {
                e.Handled = true;
            }
        }
    }
}
