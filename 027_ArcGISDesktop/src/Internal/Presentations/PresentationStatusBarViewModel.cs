/*
 * Keeps a presentation status bar's zoom picker, typed zoom readout and two scrollbars in step
 * with the presentation camera, in both directions. Camera changes arrive through
 * PresentationCameraChanged and update ZoomPercentage and the scroll ranges. User actions go the
 * other way: a picked preset or a typed percentage calls the viewer's SetZoomPercentage, and a
 * scrollbar move sets the camera eye. Two flags stop programmatic property sets from echoing back
 * as user actions. Two counters, each held up for 100 ms after a UI-started change, stop the
 * camera events that follow from overwriting what the user just chose.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Models.Utilities;
using Util = ArcGIS.Desktop.Internal.Models.Utilities.Util;
using ArcGIS.Desktop.Internal.Mapping.DesignView;
using RECT = ArcGIS.Desktop.Internal.Mapping.Win32.RECT;
using Win32Helper = ArcGIS.Desktop.Internal.Mapping.Win32.Win32Helper;

namespace ArcGIS.Desktop.Internal.Presentations
{
    internal class PresentationStatusBarViewModel : ViewModelBase
    {
        #region Zoom

        /// <summary>
        /// The constructor dereferences this right away, so it must be non-null; MapView below is
        /// null if either it or its MapView is null, and the zoom and scroll paths that use MapView
        /// check for that first.
        /// </summary>
        protected PresentationViewModel PresentationViewModel { get; set; }
        protected PresentationViewInternal MapView => PresentationViewModel?.MapView;

        /// <summary>
        /// Stored as a fraction (1 = 100%), although the ZoomPercentage setter takes a percent
        /// value.
        /// </summary>
        protected double _zoomPercentage;
        protected ObservableCollectionFast<string> _zoomPercentages = new ObservableCollectionFast<string>();
        /// <summary>
        /// Index into _zoomPercentages, or -1 when the current zoom is not one of the presets.
        /// </summary>
        protected int _selectedZoomPercentageIndex;
        /// <summary>
        /// Text typed into the readout, held until ZoomPercentCmd runs; cleared on every zoom
        /// change.
        /// </summary>
        protected string _percentReadout = String.Empty;

        private RelayCommand _zoomPercentCmd;

        public PresentationStatusBarViewModel(PresentationViewModel presentationViewModel)
        {
            PresentationViewModel = presentationViewModel;

            PresentationViewModel.PresentationCameraChanged += CameraChanged;

            LoadZoomPercentages();
        }

        private void CameraChanged(double x, double y, double mapScale, double pageScale, double viewScale, double viewportWidth, double viewportHeight)
        {
            // In full screen neither the zoom readout nor the scrollbars are updated.
            if (PresentationViewModel.IsFullScreen)
                return;

            // While a UI-started zoom is in its 100 ms window, camera events leave ZoomPercentage
            // alone so the displayed value does not jump between intermediate scales.
            if (ZoomCounter == 0) //no pending change from the UI
                ZoomPercentage = pageScale * 100;

            UpdateScrollableArea(x, y, mapScale, viewScale, viewportWidth, viewportHeight);
        }

        /// <summary>
        /// Presets run from 400% down to 10%, so index 3 is the 100% entry chosen below.
        /// </summary>
        protected void LoadZoomPercentages()
        {
            _zoomPercentages.Clear();
            List<string> percentages = new();

            percentages.Add(UIHelpers.FormatAsPercent(4));
            percentages.Add(UIHelpers.FormatAsPercent(2));
            percentages.Add(UIHelpers.FormatAsPercent(1.5));
            percentages.Add(UIHelpers.FormatAsPercent(1));
            percentages.Add(UIHelpers.FormatAsPercent(0.75));
            percentages.Add(UIHelpers.FormatAsPercent(0.5));
            percentages.Add(UIHelpers.FormatAsPercent(0.25));
            percentages.Add(UIHelpers.FormatAsPercent(0.1));

            _zoomPercentages.AddRange(percentages);

            // Assigning the field rather than the property keeps SelectedZoomPercentageIndex from
            // calling ZoomPage during setup.
            _selectedZoomPercentageIndex = 3; //direct set
            ZoomPercentage = 100; //fires percent change event

            // Raised here as well because the ZoomPercentage setter returns early when the zoom is
            // already 100%.
            NotifyPropertyChanged("PercentReadout");
        }

        protected void ZoomPage(double percentage)
        {
            // Requests within 0.1 of the current percent are dropped; for example, at 75% a
            // request of 75.05 does nothing.
            if (MapView == null || double.IsNaN(percentage) || percentage <= 0 || Math.Abs(percentage - _zoomPercentage * 100) < .1)
                return;

            try
            {
                // Raised before the viewer is told, so the camera event it triggers does not reset
                // ZoomPercentage.
                IncreaseZoomCounter();

                ZoomPercentage = percentage;
                MapView.PresentationViewer.SetZoomPercentage(percentage, new CameraInfo(), false);
            }
            catch { }
        }

        /// <summary>
        /// Each call adds one and schedules its own decrement after 100 ms, so overlapping changes
        /// keep the counter above zero until 100 ms after the last one.
        /// </summary>
        protected void IncreaseZoomCounter()
        {
            ZoomCounter++;
            Util.NonAwaitCall(
              async () =>
              {
                  await Task.Delay(100);
                  ZoomCounter--;
              },
              nameof(IncreaseZoomCounter));
        }

        public ObservableCollectionFast<string> ZoomPercentages => _zoomPercentages;

        /// <summary>
        /// The getter returns the stored fraction, while the setter takes a percent and clamps it
        /// to 10–400; for example, 500 is stored as 4.
        /// </summary>
        public double ZoomPercentage
        {
            get => _zoomPercentage;
            set
            {
                // Compared before clamping, so an out-of-range value that clamps to the current
                // zoom still goes through the setter body.
                if (_zoomPercentage * 100 == value) return;

                // Set while the readout notification is raised so the PercentReadout setter
                // ignores values pushed back during it.
                IsInternalZoomChange = true;
                using (new AutoClear(() => IsInternalZoomChange = false))
                {
                    if (value > 400)
                        value = 400;
                    else if (value < 10)
                        value = 10;

                    _zoomPercentage = value / 100;
                    _percentReadout = String.Empty;

                    string percentString = UIHelpers.FormatAsPercent(_zoomPercentage);

                    // A non-preset value such as 125% yields -1, which leaves the picker with no
                    // selection.
                    int index = _zoomPercentages.IndexOf(percentString);

                    // Assigned to the field directly so that a programmatic zoom change is not
                    // sent back into ZoomPage.
                    _selectedZoomPercentageIndex = index;
                    NotifyPropertyChanged("SelectedZoomPercentageIndex");

                    NotifyPropertyChanged("PercentReadout");
                }
            }
        }

        public int SelectedZoomPercentageIndex
        {
            get => _selectedZoomPercentageIndex;
            set
            {
                if (!SetProperty(ref _selectedZoomPercentageIndex, value))
                    return;

                // Skips -1 and out-of-range indexes, so clearing the selection never zooms.
                if (value >= 0 && ZoomPercentages.Any() && _selectedZoomPercentageIndex < ZoomPercentages.Count)
                {
                    double percent = Double.NaN;
                    // Parses with the current culture after removing its percent symbol, so "150%"
                    // becomes 150; a failed parse gives NaN, which ZoomPage ignores.
                    if (!Double.TryParse(ZoomPercentages[_selectedZoomPercentageIndex].Replace(CultureInfo.CurrentCulture.NumberFormat.PercentSymbol, ""), out percent))
                        percent = Double.NaN;

                    ZoomPage(percent);
                }
            }
        }

        public string PercentReadout //delegates to zoom percent
        {
            // Always formats the live zoom; the typed text is never returned here.
            get => UIHelpers.FormatAsPercent(_zoomPercentage);

            set
            {
                // Only text entered while no internal zoom change is in progress is kept for
                // ZoomReadout.
                if (IsInternalZoomChange) return;
                _percentReadout = value;
            }
        }

        /// <summary>
        /// Runs from ZoomPercentCmd; does nothing unless text was typed since the last zoom change.
        /// </summary>
        private void ZoomReadout()
        {
            if (string.IsNullOrEmpty(_percentReadout))
                return;

            string entry = _percentReadout.Replace(CultureInfo.CurrentCulture.NumberFormat.PercentSymbol, "");

            double percent = Double.NaN;
            if (!Double.TryParse(entry, out percent))
                percent = Double.NaN;

            if (String.IsNullOrEmpty(entry) || Double.IsNaN(percent))
                return;

            // Values below 3 are raised to 3 before ZoomPage, and ZoomPercentage then clamps the
            // stored value to at least 10.
            if (percent < 3)
                percent = 3;

            ZoomPage(percent);
        }

        public System.Windows.Input.ICommand ZoomPercentCmd
        {
            get
            {
                // Created once on first access; it can always execute.
                return _zoomPercentCmd ?? (_zoomPercentCmd = new RelayCommand(() =>
                {
                    ZoomReadout();
                }, () => true));
            }
        }
        #endregion

        #region Scroll

        /// <summary>
        /// Union of the page extent and the current view, in view units; empty when the whole
        /// extent is visible, which makes ScrollToPosition a no-op.
        /// </summary>
        protected Rect ScrollableArea { get; set; } = Rect.Empty;

        protected Rect CurrentViewArea { get; set; } = Rect.Empty;

        /// <summary>
        /// Above zero for 100 ms after a scrollbar-driven camera move; UpdateScrollableArea skips
        /// while it is, so ranges are not rebuilt mid-drag.
        /// </summary>
        protected int ScrollCounter { get; set; }

        protected int ZoomCounter { get; set; }

        protected bool IsInternalScrollChange { get; set; }
        protected bool IsInternalZoomChange { get; set; }

        private double _vScrollSmallChange = 1;
        public double VScrollSmallChange
        {
            get => _vScrollSmallChange;
            set => SetProperty(ref _vScrollSmallChange, value, nameof(VScrollSmallChange));
        }

        private double _vScrollLargeChange = 10;
        public double VScrollLargeChange
        {
            get => _vScrollLargeChange;
            set => SetProperty(ref _vScrollLargeChange, value, nameof(VScrollLargeChange));
        }

        private double _hScrollSmallChange = 1;
        public double HScrollSmallChange
        {
            get => _hScrollSmallChange;
            set => SetProperty(ref _hScrollSmallChange, value, nameof(HScrollSmallChange));
        }

        private double _hScrollLargeChange = 10;
        public double HScrollLargeChange
        {
            get => _hScrollLargeChange;
            set => SetProperty(ref _hScrollLargeChange, value, nameof(HScrollLargeChange));
        }

        private double _hScrollViewportSize;
        public double HScrollViewportSize
        {
            get => _hScrollViewportSize;
            set => SetProperty(ref _hScrollViewportSize, value, nameof(HScrollViewportSize));
        }

        private double _hScrollMinimum;
        public double HScrollMinimum
        {
            get => _hScrollMinimum;
            set => SetProperty(ref _hScrollMinimum, value, nameof(HScrollMinimum));
        }

        private double _hScrollMaximum = 100;
        public double HScrollMaximum
        {
            get => _hScrollMaximum;
            set => SetProperty(ref _hScrollMaximum, value, nameof(HScrollMaximum));
        }

        private double _hScrollValue;
        public double HScrollValue
        {
            get => _hScrollValue;
            set
            {
                if (SetProperty(ref _hScrollValue, value, nameof(HScrollValue)))
                {
                    // Only user moves scroll the camera; values set inside UpdateScrollableArea
                    // are skipped.
                    if (!IsInternalScrollChange)
                        ScrollToPosition(HScrollValue, VScrollValue);
                }
            }
        }

        private double _vScrollViewportSize;
        public double VScrollViewportSize
        {
            get => _vScrollViewportSize;
            set => SetProperty(ref _vScrollViewportSize, value, nameof(VScrollViewportSize));
        }

        private double _vScrollMinimum;
        public double VScrollMinimum
        {
            get => _vScrollMinimum;
            set => SetProperty(ref _vScrollMinimum, value, nameof(VScrollMinimum));
        }

        private double _vScrollMaximum = 100;
        public double VScrollMaximum
        {
            get => _vScrollMaximum;
            set => SetProperty(ref _vScrollMaximum, value, nameof(VScrollMaximum));
        }

        private double _vScrollValue;
        public double VScrollValue
        {
            get => _vScrollValue;
            set
            {
                if (SetProperty(ref _vScrollValue, value, nameof(VScrollValue)))
                {
                    if (!IsInternalScrollChange)
                        ScrollToPosition(HScrollValue, VScrollValue);
                }
            }
        }

        /// <summary>
        /// View units per device-independent unit; scrollbar values are in device-independent
        /// units.
        /// </summary>
        private double DIUToViewConversion { get; set; } = 1;
        protected void UpdateScrollableArea(double x, double y, double mapScale, double viewScale, double viewportWidth, double viewportHeight)
        {
            if (MapView == null || ScrollCounter > 0)
                return;

            // The view rectangle is centred on the camera x and y.
            CurrentViewArea = new Rect(x - viewportWidth * 0.5, y - viewportHeight * 0.5, viewportWidth, viewportHeight);

            double screenWidth = 1, screenHeight = 1;
            RECT r;

            Win32Helper.GetWindowRect(MapView.GetWindowHandle(IntPtr.Zero), out r);

            screenWidth = r.Right - r.Left;
            screenHeight = r.Bottom - r.Top;

            // Example: 144 DPI gives a factor of 1.5; a 1500-pixel window is then 1000 DIU wide,
            // and a viewport width of 20 gives a conversion of 0.02.
            double dpiFactor = PresentationUtils.GetDPI() / 96;

            DIUToViewConversion = viewportWidth / (screenWidth / dpiFactor);

            // The page extent is computed for the presentation's coordinate system at the window's
            // aspect ratio.
            var extent = PresentationUtils.CalculateZoomExtent(PresentationViewModel.Presentation.CoordinateSystem, screenWidth / screenHeight);
            IsInternalScrollChange = true;
            using (new AutoClear(() => IsInternalScrollChange = false))
            {
                HScrollViewportSize = CurrentViewArea.Width / DIUToViewConversion;
                VScrollViewportSize = CurrentViewArea.Height / DIUToViewConversion;

                // When the view already holds the whole extent, both scrollbars get a zero range
                // and both rectangles are emptied.
                if (CurrentViewArea.Contains(extent))
                {
                    HScrollMinimum = 0;
                    VScrollMinimum = 0;
                    HScrollMaximum = 0;
                    VScrollMaximum = 0;
                    ScrollableArea = Rect.Empty;
                    CurrentViewArea = Rect.Empty;

                    return;
                }

                Rect area = new Rect(extent.X, extent.Y, extent.Width, extent.Height);
                area.Union(CurrentViewArea);

                // Scroll range is the area's excess over the view; example: an area width of 30
                // with a view of 20 gives 10 / 0.02 = 500.
                HScrollMaximum = (area.Width - CurrentViewArea.Width) / DIUToViewConversion;
                VScrollMaximum = (area.Height - CurrentViewArea.Height) / DIUToViewConversion;

                HScrollValue = (CurrentViewArea.Left - area.Left) / DIUToViewConversion;
                // Measured from Bottom, the largest Y, so a value of 0 means the view's top Y
                // meets the area's top Y; ScrollToPosition inverts this with 1 - y / range.
                VScrollValue = (area.Bottom - CurrentViewArea.Bottom) / DIUToViewConversion;

                ScrollableArea = area;

                // A large step is one tenth of the range and a small step one hundredth.
                HScrollLargeChange = HScrollMaximum / 10;
                HScrollSmallChange = HScrollMaximum / 100;
                VScrollLargeChange = VScrollMaximum / 10;
                VScrollSmallChange = VScrollMaximum / 100;
            }
        }

        /// <summary>
        /// Maps scrollbar values to a camera centre kept far enough inside ScrollableArea that the
        /// view never leaves it.
        /// </summary>
        public void ScrollToPosition(double x, double y)
        {
            if (MapView == null || ScrollableArea.IsEmpty)
                return;

            double horizontalPercentage = 0;
            // A range that is empty, NaN or infinite maps to 0 instead of dividing by it.
            if (HScrollMaximum > HScrollMinimum && !double.IsNaN(HScrollMinimum) && !double.IsNaN(HScrollMaximum) && !double.IsInfinity(HScrollMinimum) && !double.IsInfinity(HScrollMaximum))
                horizontalPercentage = x / (HScrollMaximum - HScrollMinimum);

            double verticalPercentage = 0;
            if (VScrollMaximum > VScrollMinimum && !double.IsNaN(VScrollMinimum) && !double.IsNaN(VScrollMaximum) && !double.IsInfinity(VScrollMinimum) && !double.IsInfinity(VScrollMaximum))
                verticalPercentage = 1 - y / (VScrollMaximum - VScrollMinimum);

            // Allowed centre positions lie half a view inside the area's edges; example: an area
            // from 0 to 30 with a view 20 wide gives 10 to 20, so x = 250 of 500 yields ex = 15.
            var left = ScrollableArea.Left + CurrentViewArea.Width * 0.5;
            var right = ScrollableArea.Right - CurrentViewArea.Width * 0.5;

            var top = ScrollableArea.Top + CurrentViewArea.Height * 0.5;
            var bottom = ScrollableArea.Bottom - CurrentViewArea.Height * 0.5;

            var ex = left + (right - left) * horizontalPercentage;
            var ey = top + (bottom - top) * verticalPercentage;

            var eyeXYZ = MapView.Camera;
            // Only the eye position changes, with Z set to 0; the camera object is then assigned
            // back to apply it.
            eyeXYZ.EyeXYZ = new WKSPointZ() { X = ex, Y = ey, Z = 0 };

            // Raised before the camera is set so the camera-changed event this causes does not
            // rebuild the scroll ranges.
            ScrollCounter++;
            MapView.Camera = eyeXYZ;

            Util.NonAwaitCall(
              async () =>
              {
                  await Task.Delay(100);
                  ScrollCounter--;
              },
              nameof(ScrollToPosition));
        }
        #endregion
    }
}
